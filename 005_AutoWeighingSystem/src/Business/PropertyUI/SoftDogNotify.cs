/*
 * Holds the soft-dog display and status flags as bindable properties for the user interface. Each
 * setter that raises PropertyChanged does so only when its value actually changes, and Dispose
 * hides the picture and message by switching their flags off.
 */
using System;
using System.ComponentModel;
namespace AutoWeighingSystem.Business.PropertyUI
{
    public class SoftDogNotify : INotifyPropertyChanged, IDisposable
    {
        #region 属性
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name passed must exactly match the property's name, or bound views will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private bool _isSoftDogPicShow = false;
        public bool isSoftDogPicShow
        {
            get
            {
                return _isSoftDogPicShow;
            }
            set
            {
                // Assigning the value the property already holds raises no event, so repeated
                // assignments do not re-notify listeners.
                if (_isSoftDogPicShow != value)
                {
                    _isSoftDogPicShow = value;
                    OnPropertyChanged("isSoftDogPicShow");
                }
            }
        }


        private bool _isMsgShow = false;
        public bool isMsgShow
        {
            get
            {
                return _isMsgShow;
            }
            set
            {
                if (_isMsgShow != value)
                {
                    _isMsgShow = value;
                    OnPropertyChanged("isMsgShow");
                }
            }
        }

        private bool _isInitLoad = false;
        /// <summary>
        /// 初始化完毕
        /// </summary>
        public bool isInitLoad
        {
            get
            {
                return _isInitLoad;
            }
            set
            {
                if (_isInitLoad != value)
                {
                    _isInitLoad = value;
                    OnPropertyChanged("isInitLoad");
                }
            }

        }

        private bool _DogLoginFail = false;
        /// <summary>
        /// 软件狗登录失败
        /// </summary>
        public bool DogLoginFail
        {
            // DogLoginFail is an auto-property, so setting it raises no PropertyChanged and bound
            // views are not told of changes.
            get;
            set;
        }
        #endregion 属性
        /// <summary>
        /// Only the two display flags are cleared. Each raises PropertyChanged if it was true,
        /// while isInitLoad and DogLoginFail keep their values.
        /// </summary>
        public void Dispose()
        {
            isSoftDogPicShow = false;
            isMsgShow = false;
        }

    }
}
