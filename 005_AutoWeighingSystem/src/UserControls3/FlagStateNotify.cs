/*
 * Wraps one boolean as a bindable Value that raises PropertyChanged on every assignment. Dispose
 * sets it back to false, which also notifies.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.UserControls3
{
    public class FlagStateNotify : INotifyPropertyChanged, IDisposable
    {
        private bool _Value = false;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool Value
        {
            get { return _Value; }
            // Like the bucket signals, this notifies even when the new value equals the old one.
            // Repeated writes therefore always refresh the bindings.
            set
            {
                if (_Value != value)
                {
                    _Value = value;
                }
                this.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Resets through the setter, so listeners see the false value.
        /// </summary>
        public void Dispose()
        {
            this.Value = false;
        }
    }
}
