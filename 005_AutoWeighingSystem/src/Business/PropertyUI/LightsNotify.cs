/*
 * Holds eight indicator flags for two sides, A and B (call, metering, discharge and
 * discharge-ready), each starting false, for binding by the view. Setters store the value and
 * raise PropertyChanged on every assignment without comparing to the old value, so writing the
 * same state on each poll still refreshes bound lights. There is no reset method; to clear the
 * lights each flag must be set to false.
 */
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public class LightsNotify : INotifyPropertyChanged
    {
        private bool _ACall = false;
        public bool ACall
        {
            get { return _ACall; }
            set { _ACall = value; OnPropertyChanged("ACall"); }
        }

        private bool _BCall = false;
        public bool BCall
        {
            get { return _BCall; }
            set { _BCall = value; OnPropertyChanged("BCall"); }
        }

        private bool _AMetering = false;
        public bool AMetering
        {
            get { return _AMetering; }
            set { _AMetering = value; OnPropertyChanged("AMetering"); }
        }

        private bool _BMetering = false;
        public bool BMetering
        {
            get { return _BMetering; }
            set { _BMetering = value; OnPropertyChanged("BMetering"); }
        }

        private bool _ADischarge = false;
        public bool ADischarge
        {
            get { return _ADischarge; }
            set { _ADischarge = value; OnPropertyChanged("ADischarge"); }
        }

        private bool _BDischarge = false;
        public bool BDischarge
        {
            get { return _BDischarge; }
            set { _BDischarge = value; OnPropertyChanged("BDischarge"); }
        }

        /// <summary>
        /// The A and B flags are independent; nothing here prevents, for example, ADischarge and
        /// ADischargeReady from both being true at once.
        /// </summary>
        private bool _ADischargeReady = false;
        public bool ADischargeReady
        {
            get { return _ADischargeReady; }
            set { _ADischargeReady = value; OnPropertyChanged("ADischargeReady"); }
        }

        private bool _BDischargeReady = false;
        public bool BDischargeReady
        {
            get { return _BDischargeReady; }
            set { _BDischargeReady = value; OnPropertyChanged("BDischargeReady"); }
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
