/*
 * Provides a bindable clock for the screen. The constructor starts a background task that reads
 * the current time once a second, formats it into date and time strings and assigns them to two
 * properties. Each setter raises PropertyChanged, so bound labels refresh every second. The loop
 * has no exit condition, so it runs for the life of the process.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace AutoWeighingSystem.WindowClass
{
    public class WinDateTime : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _EquipDate;
        private string _EquipTime;

        public WinDateTime()
        {
            try
            {
                Task task = new Task(() => 
                {
                    try
                    {
                        while (true)
                        {
                            // One DateTime read feeds both strings, so the date and time always
                            // match, even when the second crosses midnight.
                            DateTime dt = DateTime.Now;
                            // In .NET format strings '/' is the culture's date separator, so the
                            // output can differ from a literal slash.
                            this.EquipDate = dt.ToString("yyyy/MM/dd");
                            this.EquipTime = dt.ToString("HH:mm:ss");
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch
                    {
                    }
                });
                task.Start();
            }
            catch
            { }
        }

        public string EquipDate 
        {
            get
            {
                return this._EquipDate;
            }
            set
            {
                this._EquipDate = value;
                this.OnPropertyChanged("EquipDate");
            }
        }
        public string EquipTime
        {
            get
            {
                return this._EquipTime;
            }
            set
            {
                this._EquipTime = value;
                this.OnPropertyChanged("EquipTime");
            }
        }
    }
}
