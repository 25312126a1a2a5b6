/*
 * Holds the status text, progress range and value, four GridLength sizes and a save flag as
 * bindable properties, and raises PropertyChanged from every setter so WPF bindings refresh.
 */
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// Unlike BeltingNotify, its setters raise PropertyChanged even when the new value equals the
    /// old one.
    /// </summary>
    public class AbnormalRepairNotify : INotifyPropertyChanged
    {
        #region 变量

        private string _ARMassage = "";
        private int _MinProgressNum = 0;
        /// <summary>
        /// Default maximum of 100 until a caller sets a range. AbnormalRepairData sets it to its
        /// device count and the minimum to 0.
        /// </summary>
        private int _MaxProgressNum = 100;
        private int _ProgressValue = 0;
        #endregion

        #region 属性

        public string ARMassage
        {
            get { return _ARMassage; }
            set
            {
                _ARMassage = value;
                OnPropertyChanged("ARMassage");
            }
        }

        public int MinProgressNum
        {
            get { return _MinProgressNum; }
            set
            {
                _MinProgressNum = value;
                OnPropertyChanged("MinProgressNum");
            }
        }

        public int MaxProgressNum
        {
            get { return _MaxProgressNum; }
            set
            {
                _MaxProgressNum = value;
                OnPropertyChanged("MaxProgressNum");
            }
        }

        public int ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Star-sized lengths: 0* gives the bound row or column no share of the space, while 1*
        /// takes what remains. SaveLength therefore starts collapsed and RepairLength expanded.
        /// </summary>
        private GridLength _SaveLength = new GridLength(0, GridUnitType.Star);

        public GridLength SaveLength
        {
            get { return _SaveLength; }
            set
            {
                _SaveLength = value;
                OnPropertyChanged("SaveLength");
            }
        }

        private GridLength _RepairLength = new GridLength(1, GridUnitType.Star);

        public GridLength RepairLength
        {
            get { return _RepairLength; }
            set
            {
                _RepairLength = value;
                OnPropertyChanged("RepairLength");
            }
        }
        /// <summary>
        /// RepairC starts collapsed at 0* and RepairH expanded at 1*, in the same way as SaveLength
        /// and RepairLength.
        /// </summary>
        private GridLength _RepairC = new GridLength(0, GridUnitType.Star);

        public GridLength RepairC
        {
            get { return _RepairC; }
            set
            {
                _RepairC = value;
                OnPropertyChanged("RepairC");
            }
        }

        private GridLength _RepairH = new GridLength(1, GridUnitType.Star);

        public GridLength RepairH
        {
            get { return _RepairH; }
            set
            {
                _RepairH = value;
                OnPropertyChanged("RepairH");
            }
        }

        private bool _SaveCompleteEnable = false;
        /// <summary>
        /// 保存按钮提示
        /// </summary>
        public bool SaveCompleteEnable
        {
            get { return _SaveCompleteEnable; }
            set
            {
                _SaveCompleteEnable = value;
                OnPropertyChanged("SaveCompleteEnable");
            }
        }
        #endregion

        #region 事件

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the value is still stored; only the notification is skipped.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
