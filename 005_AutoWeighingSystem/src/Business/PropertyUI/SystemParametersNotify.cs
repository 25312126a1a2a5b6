/*
 * Holds the machine's mode and status flags for binding: local or remote control, ready, pause,
 * measuring, PLC and PC error, auto, manual and an enable flag. The three control-mode setters
 * raise PropertyChanged on every write, while the rest raise only when the value actually changes.
 * Nothing here keeps pairs such as Auto and Manual, or MainLocal and MainRemote, mutually
 * exclusive; the caller must set both sides.
 */
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class SystemParametersNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// MainLocal, MainRemote and Remote notify even when the value is unchanged, so a poll
        /// writing false each cycle raises an event each time.
        /// </summary>
        private bool _MainLocal = false;
        /// <summary>
        /// 控制模式-就地
        /// </summary>
        public bool MainLocal
        {
            get { return _MainLocal; }
            set { _MainLocal = value; OnPropertyChanged("MainLocal"); }
        }

        private bool _MainRemote = false;
        /// <summary>
        /// 控制模式-远程
        /// </summary>
        public bool MainRemote
        {
            get { return _MainRemote; }
            set { _MainRemote = value; OnPropertyChanged("MainRemote"); }
        }

        private bool _Remote = false;
        /// <summary>
        /// 远程模式
        /// </summary>
        public bool Remote
        {
            get { return _Remote; }
            set { _Remote = value; OnPropertyChanged("Remote"); }
        }

        private bool _Ready = false;
        /// <summary>
        /// 准备
        /// </summary>
        public bool Ready
        {
            get { return _Ready; }
            set { if (_Ready != value) { _Ready = value; OnPropertyChanged("Ready"); } }
        }

        private bool _Pause = false;
        /// <summary>
        /// 暂停
        /// </summary>
        public bool Pause
        {
            get { return _Pause; }
            set { if (_Pause != value) { _Pause = value; OnPropertyChanged("Pause"); } }
        }

        private bool _Measurement = false;
        /// <summary>
        /// 计量中
        /// </summary>
        public bool Measurement
        {
            get { return _Measurement; }
            set { if (_Measurement != value) { _Measurement = value; OnPropertyChanged("Measurement"); } }
        }

        /// <summary>
        /// Both error flags start true, so until the first update clears them the view shows an
        /// error state; writing true again raises nothing.
        /// </summary>
        private bool _PLCError = true;
        /// <summary>
        /// PLC错误
        /// </summary>
        public bool PLCError
        {
            get { return _PLCError; }
            set { if (_PLCError != value) { _PLCError = value; OnPropertyChanged("PLCError"); } }
        }

        private bool _PCError = true;
        /// <summary>
        /// PC错误
        /// </summary>
        public bool PCError
        {
            get { return _PCError; }
            set { if (_PCError != value) { _PCError = value; OnPropertyChanged("PCError"); } }
        }

        /// <summary>
        /// Starts true while Manual starts false, so the initial mode shown is automatic.
        /// </summary>
        private bool _Auto = true;
        /// <summary>
        /// 自动模式
        /// </summary>
        public bool Auto
        {
            get { return _Auto; }
            set { if (_Auto != value) { _Auto = value; OnPropertyChanged("Auto"); } }
        }

        private bool _Manual = false;
        /// <summary>
        /// 手动模式
        /// </summary>
        public bool Manual
        {
            get { return _Manual; }
            set { if (_Manual != value) { _Manual = value; OnPropertyChanged("Manual"); } }
        }

        /// <summary>
        /// Starts true; like the status flags, its setter notifies only when the value changes.
        /// </summary>
        private bool _rEnable = true;
        public bool rEnable
        {
            get { return _rEnable; }
            set { if (_rEnable != value) { _rEnable = value; OnPropertyChanged("rEnable"); } }
        }

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
