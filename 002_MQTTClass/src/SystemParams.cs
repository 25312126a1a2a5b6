/*
 * Holds the tank system's status flags (Ready, Pause, Measurement, PLCError, Auto, Manual) with
 * change notification and reduces them to one SRunEnum value. Each setter raises PropertyChanged
 * only when the value actually changes. GetSmallSystem reads the backing fields in a fixed
 * priority order. The result therefore depends on which flags are set, not on the order in which
 * they were set.
 */
using System.ComponentModel;

namespace MQTTClass
{
    /// <summary>
    /// 当前料罐系统状态
    /// </summary>
    public class SystemParams : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _Ready = false;
        /// <summary>
        /// 就绪
        /// </summary>
        public bool Ready
        {
            get { return _Ready; }
            set
            {
                // An unchanged assignment raises nothing, so listeners see only real transitions.
                // Every setter in this class uses the same guard.
                if (_Ready != value)
                {
                    _Ready = value;
                    OnPropertyChanged("Ready");
                }
            }
        }
        private bool _Pause = false;
        /// <summary>
        /// 暂停
        /// </summary>
        public bool Pause
        {
            get { return _Pause; }
            set
            {
                if (_Pause != value)
                {
                    _Pause = value;
                    OnPropertyChanged("Pause");
                }
            }
        }
        private bool _Measurement = false;
        /// <summary>
        /// 计量中
        /// </summary>
        public bool Measurement
        {
            get { return _Measurement; }
            set
            {
                if (_Measurement != value)
                {
                    _Measurement = value;
                    OnPropertyChanged("Measurement");
                }
            }
        }
        /// <summary>
        /// Starts true, so a new instance reports SRunEnum.Error from GetSmallSystem until PLCError
        /// is set false.
        /// </summary>
        private bool _PLCError = true;
        /// <summary>
        /// 错误
        /// </summary>
        public bool PLCError
        {
            get { return _PLCError; }
            set
            {
                if (_PLCError != value)
                {
                    _PLCError = value;
                    OnPropertyChanged("PLCError");
                }
            }
        }
        /// <summary>
        /// Starts true: once PLCError is cleared and no other flag is set, GetSmallSystem returns
        /// SRunEnum.Auto.
        /// </summary>
        private bool _Auto = true;
        /// <summary>
        /// 自动
        /// </summary>
        public bool Auto
        {
            get { return _Auto; }
            set
            {
                if (_Auto != value)
                {
                    _Auto = value;
                    OnPropertyChanged("Auto");
                }
            }
        }
        /// <summary>
        /// GetSmallSystem does not read this flag. It returns SRunEnum.Manual only when Auto is
        /// false and every higher-priority flag is false.
        /// </summary>
        private bool _Manual = false;
        /// <summary>
        /// 手动
        /// </summary>
        public bool Manual
        {
            get { return _Manual; }
            set
            {
                if (_Manual != value)
                {
                    _Manual = value;
                    OnPropertyChanged("Manual");
                }
            }
        }

        /// <summary>
        /// The first true flag decides, in this order: PLCError gives Error, Pause gives Pause,
        /// Measurement gives Running, Ready gives Ready, Auto gives Auto, and otherwise Manual.
        /// Example: PLCError and Pause false with Measurement and Ready both true gives Running,
        /// because Measurement is checked before Ready.
        /// </summary>
        public SRunEnum GetSmallSystem()
        {
            // This starting value is replaced on every branch below, so it never reaches the
            // return on its own.
            SRunEnum S_Run = SRunEnum.Error;
            if (_PLCError)
            {
                S_Run = SRunEnum.Error;
            }
            else if (_Pause)
            {
                S_Run = SRunEnum.Pause;
            }
            else if (_Measurement)
            {
                S_Run = SRunEnum.Running;
            }
            else if (_Ready)
            {
                S_Run = SRunEnum.Ready;
            }
            else if (_Auto)
            {
                S_Run = SRunEnum.Auto;
            }
            else
            {
                S_Run = SRunEnum.Manual;
            }
            return S_Run;
        }
    }
}
