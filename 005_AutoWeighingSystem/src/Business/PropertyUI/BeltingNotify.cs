/*
 * Mirrors belt, valve and bag-sensor states plus a few mode flags as bindable properties, raising
 * PropertyChanged only when a value actually changes. IsDischarging also recomputes IsFeeding on
 * SystemClass.RealTimeValue.currentProductionNotify from its own value and the host's isDischarge.
 * Dispose frees nothing; it resets every property to false or empty, notifying listeners for each
 * value that changes. The class is serializable, with the event field left out of serialization.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// Marked serializable. The event field below is excluded, so handlers are not serialized along
    /// with the state.
    /// </summary>
    [Serializable]
    public class BeltingNotify : INotifyPropertyChanged,IDisposable
    {
        #region 变量

        private bool _BeltBagSensor = false;
        private bool _BeltPositionSensor = false;
        private bool _FeedValveAction = false;
        private bool _FeedValveOpen = false;
        private bool _FeedValveClose = false;
        private bool _DischargeValveAction = false;
        private bool _DischargeValveOpen = false;
        private bool _DischargeValveClose = false;
        private bool _TankBagSensor = false;
        private bool _BeltingMotorRun = false;
        private bool _IsManualMode = false;
        private bool _UseBelting = false;
        private bool _IsDischarging = false;

        #endregion

        #region 属性

        /// <summary>
        /// 皮带口袋就绪
        /// </summary>
        public bool BeltBagSensor
        {
            get { return _BeltBagSensor; }
            set
            {
                // Equality guard: writing an unchanged value raises no event, so repeated writes
                // of the same state cause no binding refresh.
                if (_BeltBagSensor != value)
                {
                    _BeltBagSensor = value;
                    OnPropertyChanged("BeltBagSensor");
                }
            }
        }
        /// <summary>
        /// 皮带口袋位置
        /// </summary>
        public bool BeltPositionSensor
        {
            get { return _BeltPositionSensor; }
            set
            {
                if (_BeltPositionSensor != value)
                {
                    _BeltPositionSensor = value;
                    OnPropertyChanged("BeltPositionSensor");
                }
            }
        }

        /// <summary>
        /// 接袋开关阀状态
        /// </summary>
        public bool FeedValveAction
        {
            get { return _FeedValveAction; }
            set
            {
                // FeedValveAction, FeedValveOpen and FeedValveClose are independent flags. Nothing
                // here keeps them consistent with one another, so any combination can be set, and
                // the same holds for the three discharge valve flags.
                if (_FeedValveAction != value)
                {
                    _FeedValveAction = value;
                    OnPropertyChanged("FeedValveAction");
                }
            }
        }
        /// <summary>
        /// 接袋开关阀开
        /// </summary>
        public bool FeedValveOpen
        {
            get { return _FeedValveOpen; }
            set
            {
                if (_FeedValveOpen != value)
                {
                    _FeedValveOpen = value;
                    OnPropertyChanged("FeedValveOpen");
                }
            }
        }
        /// <summary>
        /// 接袋开关阀关
        /// </summary>
        public bool FeedValveClose
        {
            get { return _FeedValveClose; }
            set
            {
                if (_FeedValveClose != value)
                {
                    _FeedValveClose = value;
                    OnPropertyChanged("FeedValveClose");
                }
            }
        }

        /// <summary>
        /// 放袋开关阀
        /// </summary>
        public bool DischargeValveAction
        {
            get { return _DischargeValveAction; }
            set
            {
                if (_DischargeValveAction != value)
                {
                    _DischargeValveAction = value;
                    OnPropertyChanged("DischargeValveAction");
                }
            }
        }
        /// <summary>
        /// 放袋开关阀开
        /// </summary>
        public bool DischargeValveOpen
        {
            get { return _DischargeValveOpen; }
            set
            {
                if (_DischargeValveOpen != value)
                {
                    _DischargeValveOpen = value;
                    OnPropertyChanged("DischargeValveOpen");
                }
            }
        }
        /// <summary>
        /// 放袋开关阀关
        /// </summary>
        public bool DischargeValveClose
        {
            get { return _DischargeValveClose; }
            set
            {
                if (_DischargeValveClose != value)
                {
                    _DischargeValveClose = value;
                    OnPropertyChanged("DischargeValveClose");
                }
            }
        }
        /// <summary>
        /// 投料料斗口袋就绪
        /// </summary>
        public bool TankBagSensor
        {
            get { return _TankBagSensor; }
            set
            {
                if (_TankBagSensor != value)
                {
                    _TankBagSensor = value;
                    OnPropertyChanged("TankBagSensor");
                }
            }
        }
        /// <summary>
        /// 皮带电机运行
        /// </summary>
        public bool BeltingMotorRun
        {
            get { return _BeltingMotorRun; }
            set
            {
                if (_BeltingMotorRun != value)
                {
                    _BeltingMotorRun = value;
                    OnPropertyChanged("BeltingMotorRun");
                }
            }
        }

        /// <summary>
        /// IsManualMode and UseBelting only store and notify, with no effect on other state.
        /// </summary>
        public bool IsManualMode
        {
            get { return _IsManualMode; }
            set
            {
                if (_IsManualMode != value)
                {
                    _IsManualMode = value;
                    OnPropertyChanged("IsManualMode");
                }
            }
        }

        public bool UseBelting
        {
            get { return _UseBelting; }
            set
            {
                if (_UseBelting != value)
                {
                    _UseBelting = value;
                    OnPropertyChanged("UseBelting");
                }
            }
        }

        public bool IsDischarging
        {
            get { return _IsDischarging; }
            set
            {
                // IsFeeding is updated on every set, even when IsDischarging itself does not
                // change. It is true when either this value or HostRealTimeValue.isDischarge is
                // true. Example: setting false while isDischarge is true leaves IsFeeding true.
                if (value || SystemClass.RealTimeValue.HostRealTimeValue.isDischarge)
                {
                    SystemClass.RealTimeValue.currentProductionNotify.IsFeeding = true;
                }
                else
                {
                    SystemClass.RealTimeValue.currentProductionNotify.IsFeeding = false;
                }

                // The change guard runs after the IsFeeding update, so an unchanged value only
                // skips this class's own notification.
                if (_IsDischarging != value)
                {
                    _IsDischarging = value;
                    OnPropertyChanged("IsDischarging");
                }
            }
        }

        /// <summary>
        /// 化学品料斗名
        /// </summary>
        private string _ChemicalBagName;

        /// <summary>
        /// Starts as null, so the first assignment of any string, even an empty one, counts as a
        /// change and raises a notification.
        /// </summary>
        public string ChemicalBagName
        {
            get { return _ChemicalBagName; }
            set
            {
                if (_ChemicalBagName != value)
                {
                    _ChemicalBagName = value;
                    OnPropertyChanged("ChemicalBagName");
                }
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// The field: target applies NonSerialized to the event's delegate field, so subscribers
        /// are left out when the object is serialized and the event is null after deserialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the value is still stored; only the notification is skipped.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Implemented Member

        /// <summary>
        /// Resets state instead of releasing anything, and the object stays usable with its
        /// subscribers attached. Every reset goes through a property setter, so listeners get one
        /// notification for each property that was not already false or empty.
        /// </summary>
        public void Dispose()
        {
           BeltBagSensor = false;

           BeltPositionSensor = false;

           FeedValveAction = false;

           FeedValveOpen = false;

           FeedValveClose = false;

           DischargeValveAction = false;

           DischargeValveOpen = false;

           DischargeValveClose = false;

           TankBagSensor = false;

           BeltingMotorRun = false;

           IsManualMode = false;

           UseBelting = false;

           // Going through the setter also sets IsFeeding from the host's isDischarge alone, since
           // this value is now false.
           IsDischarging = false;

           // Resets to String.Empty rather than null, so a later null assignment still counts as a
           // change and notifies.
           ChemicalBagName = String.Empty;

        }
        #endregion
    }
}
