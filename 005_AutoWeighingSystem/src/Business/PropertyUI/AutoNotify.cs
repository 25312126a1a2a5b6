/*
 * Holds one bindable flag, AutoModel, which starts true and raises PropertyChanged on every
 * assignment, even when the written value equals the stored one, so bound views refresh on each
 * write.
 */
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class AutoNotify : INotifyPropertyChanged
    {
        private bool _AutoModel = true;
        /// <summary>
        /// 是否为自动模式
        /// </summary>
        public bool AutoModel
        {
            get { return _AutoModel; }
            set { _AutoModel = value; OnPropertyChanged("AutoModel"); }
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
