/*
 * Holds the mixer's live readings (pressure, speed, temperature, current, power and time) plus
 * lower limits for temperature, time and current, all decimals starting at 0, for binding. Each of
 * these setters raises PropertyChanged on every write. OrderRank and OrderRankTimeSpan are plain
 * auto-properties and never notify, so views bound to them do not refresh when they change.
 * Dispose has an empty body.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.PropertyUI
{
    //加载密炼机实时参数
    //避免使用静态变量项目留后患
    public class MixerRealTimeParameterNotify : INotifyPropertyChanged, IDisposable
    {
        #region 属性
        /// <summary>
        /// Auto-properties without notification: a bound view shows the value read at binding time
        /// and misses later writes.
        /// </summary>
        public TimeSpan OrderRankTimeSpan { get; set; }
        public int OrderRank { get; set; }

        /// <summary>
        /// 压力
        /// </summary>
        public decimal Pressure
        {
            get { return _Pressure; }
            set { _Pressure = value; OnPropertyChanged("Pressure"); }
        }
        private decimal _Pressure = 0;

        /// <summary>
        /// 密炼机转速
        /// </summary>
        public decimal Speed
        {
            get { return _Speed; }
            set { _Speed = value; OnPropertyChanged("Speed"); }
        }
        private decimal _Speed = 0;

        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature
        {
            get { return _Temperature; }
            set { _Temperature = value; OnPropertyChanged("Temperature"); }
        }
        private decimal _Temperature = 0;

        /// <summary>
        /// 密炼机电流
        /// </summary>
        public decimal Current
        {
            get { return _Current; }
            set { _Current = value; OnPropertyChanged("Current"); }
        }
        private decimal _Current = 0;

        /// <summary>
        /// 能量
        /// </summary>
        public decimal Power
        {
            get { return _Power; }
            set { _Power = value; OnPropertyChanged("Power"); }
        }
        private decimal _Power = 0;

        /// <summary>
        /// 处理时间
        /// </summary>
        public decimal Time
        {
            get { return _Time; }
            set { _Time = value; OnPropertyChanged("Time"); }
        }
        private decimal _Time = 0;

        /// <summary>
        /// 温度下限
        /// </summary>
        public decimal LowTemperature
        {
            get { return _LowTemperature; }
            set { _LowTemperature = value; OnPropertyChanged("LowTemperature"); }
        }
        /// <summary>
        /// The lower limits are stored beside the readings but nothing here compares them; a
        /// reading below its limit raises only the normal property change.
        /// </summary>
        private decimal _LowTemperature = 0;

        /// <summary>
        /// 时间下限
        /// </summary>
        public decimal LowTime
        {
            get { return _LowTime; }
            set { _LowTime = value; OnPropertyChanged("LowTime"); }
        }
        private decimal _LowTime = 0;

        /// <summary>
        /// 电流下限
        /// </summary>
        public decimal LowCurrent
        {
            get { return _LowCurrent; }
            set { _LowCurrent = value; OnPropertyChanged("LowCurrent"); }
        }
        private decimal _LowCurrent = 0;
        #endregion

        #region INotifyPropertyChanged成员

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDispose成员
        /// <summary>
        /// Empty body, so calling it leaves every reading and subscriber in place and reuse
        /// afterwards shows the last values.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
