/*
 * Exposes one bindable flag, MeteringState, for the current hopper's weighing status; it starts
 * false and raises PropertyChanged on every set, including writes of the same value.
 */
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class CurrentMeteringNotify : INotifyPropertyChanged
    {
        private bool _MeteringState = false;
        /// <summary>
        /// 当前料斗称量状态
        /// </summary>
        public bool MeteringState
        {
            get { return _MeteringState; }
            set { _MeteringState = value; OnPropertyChanged("MeteringState"); }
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
