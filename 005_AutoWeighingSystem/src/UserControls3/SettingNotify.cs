/*
 * Holds observable state for WPF views: a feeder object that owns twelve bucket objects, plus
 * three numbered sets of FillNo, BucketSetting, ClientHandle, SuctionState and Pause values, and a
 * container of twelve tank objects. Every scalar property keeps a backing field, and its setter
 * raises PropertyChanged with the property's own name on every assignment, even when the value is
 * unchanged, so a binding re-reads the value each time it is written. The containers create the
 * bucket and tank instances once, in their constructors. Those instances are reached through plain
 * auto-properties, so only changes inside them are announced. No class here holds anything for
 * Dispose to release.
 */
using System;
using System.ComponentModel;
using AutoWeighingSystem.UserControls2;
using System.Windows;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// Pairs twelve buckets, grouped in fours by FanNo, with three numbered sets of feeder values.
    /// Only the suffixes _1 to _3 on the scalar properties tie a value to its set, so code that
    /// reads them must choose the property name itself.
    /// </summary>
    public class FeederSettingNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Creates every bucket up front, so the twelve properties are not null after construction:
        /// buckets 01–04 get FanNo 1, 05–08 get FanNo 2 and 09–12 get FanNo 3. The FanNo set inside
        /// each bucket's constructor raises its event before anyone can subscribe, so that
        /// notification reaches no handler.
        /// </summary>
        public FeederSettingNotify()
        {
            this.BucketSettingNotify_01 = new BucketSettingNotify(1);
            this.BucketSettingNotify_02 = new BucketSettingNotify(1);
            this.BucketSettingNotify_03 = new BucketSettingNotify(1);
            this.BucketSettingNotify_04 = new BucketSettingNotify(1);

            this.BucketSettingNotify_05 = new BucketSettingNotify(2);
            this.BucketSettingNotify_06 = new BucketSettingNotify(2);
            this.BucketSettingNotify_07 = new BucketSettingNotify(2);
            this.BucketSettingNotify_08 = new BucketSettingNotify(2);

            this.BucketSettingNotify_09 = new BucketSettingNotify(3);
            this.BucketSettingNotify_10 = new BucketSettingNotify(3);
            this.BucketSettingNotify_11 = new BucketSettingNotify(3);
            this.BucketSettingNotify_12 = new BucketSettingNotify(3);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. The name passed must
        /// match the property name exactly, because a WPF binding matches on that string and a
        /// misspelt name quietly stops its updates.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Plain auto-properties: assigning a new bucket here raises no PropertyChanged, so a view
        /// bound through a path such as BucketSettingNotify_01.TankNo is not told of the swap. Only
        /// changes made inside the existing instance are announced.
        /// </summary>
        public BucketSettingNotify BucketSettingNotify_01 { get; set; }
        public BucketSettingNotify BucketSettingNotify_02 { get; set; }
        public BucketSettingNotify BucketSettingNotify_03 { get; set; }
        public BucketSettingNotify BucketSettingNotify_04 { get; set; }

        public BucketSettingNotify BucketSettingNotify_05 { get; set; }
        public BucketSettingNotify BucketSettingNotify_06 { get; set; }
        public BucketSettingNotify BucketSettingNotify_07 { get; set; }
        public BucketSettingNotify BucketSettingNotify_08 { get; set; }

        public BucketSettingNotify BucketSettingNotify_09 { get; set; }
        public BucketSettingNotify BucketSettingNotify_10 { get; set; }
        public BucketSettingNotify BucketSettingNotify_11 { get; set; }
        public BucketSettingNotify BucketSettingNotify_12 { get; set; }

        /// <summary>
        /// Each numbered set starts with FillNo equal to its own suffix (1, 2, 3) and with
        /// BucketSetting true. Handle, suction state and pause start at 0 or false.
        /// </summary>
        int _FillNo_1 = 1;
        public int FillNo_1
        {
            get { return _FillNo_1; }
            set
            {
                // The comparison only skips a redundant store. The notification below runs on
                // every assignment, so writing 5 when FillNo_1 is already 5 still makes bound
                // views re-read it. Every setter in these classes follows this pattern.
                if (_FillNo_1 != value)
                {
                    _FillNo_1 = value;
                }
                OnPropertyChanged("FillNo_1");
            }
        }

        bool _BucketSetting_1 = true;
        public bool BucketSetting_1
        {
            get { return _BucketSetting_1; }
            set
            {
                if (_BucketSetting_1 != value)
                {
                    _BucketSetting_1 = value;
                }
                OnPropertyChanged("BucketSetting_1");
            }
        }

        int _ClientHandle_1 = 0;
        public int ClientHandle_1
        {
            get { return _ClientHandle_1; }
            set
            {
                if (_ClientHandle_1 != value)
                {
                    _ClientHandle_1 = value;
                }
                OnPropertyChanged("ClientHandle_1");
            }
        }

        int _SuctionState_1 = 0;
        public int SuctionState_1
        {
            get { return _SuctionState_1; }
            set
            {
                if (_SuctionState_1 != value)
                {
                    _SuctionState_1 = value;
                }
                OnPropertyChanged("SuctionState_1");
            }
        }

        bool _Pause_1 = false;
        public bool Pause_1
        {
            get { return _Pause_1; }
            set
            {
                if (_Pause_1 != value)
                {
                    _Pause_1 = value;
                }
                OnPropertyChanged("Pause_1");
            }
        }

        int _FillNo_2 = 2;
        public int FillNo_2
        {
            get { return _FillNo_2; }
            set
            {
                if (_FillNo_2 != value)
                {
                    _FillNo_2 = value;
                }
                OnPropertyChanged("FillNo_2");
            }
        }

        bool _BucketSetting_2 = true;
        public bool BucketSetting_2
        {
            get { return _BucketSetting_2; }
            set
            {
                if (_BucketSetting_2 != value)
                {
                    _BucketSetting_2 = value;
                }
                OnPropertyChanged("BucketSetting_2");
            }
        }

        int _ClientHandle_2 = 0;
        public int ClientHandle_2
        {
            get { return _ClientHandle_2; }
            set
            {
                if (_ClientHandle_2 != value)
                {
                    _ClientHandle_2 = value;
                }
                OnPropertyChanged("ClientHandle_2");
            }
        }

        int _SuctionState_2 = 0;
        public int SuctionState_2
        {
            get { return _SuctionState_2; }
            set
            {
                if (_SuctionState_2 != value)
                {
                    _SuctionState_2 = value;
                }
                OnPropertyChanged("SuctionState_2");
            }
        }

        bool _Pause_2 = false;
        public bool Pause_2
        {
            get { return _Pause_2; }
            set
            {
                if (_Pause_2 != value)
                {
                    _Pause_2 = value;
                }
                OnPropertyChanged("Pause_2");
            }
        }

        int _FillNo_3 = 3;
        public int FillNo_3
        {
            get { return _FillNo_3; }
            set
            {
                if (_FillNo_3 != value)
                {
                    _FillNo_3 = value;
                }
                OnPropertyChanged("FillNo_3");
            }
        }

        bool _BucketSetting_3 = true;
        public bool BucketSetting_3
        {
            get { return _BucketSetting_3; }
            set
            {
                if (_BucketSetting_3 != value)
                {
                    _BucketSetting_3 = value;
                }
                OnPropertyChanged("BucketSetting_3");
            }
        }

        int _ClientHandle_3 = 0;
        public int ClientHandle_3
        {
            get { return _ClientHandle_3; }
            set
            {
                if (_ClientHandle_3 != value)
                {
                    _ClientHandle_3 = value;
                }
                OnPropertyChanged("ClientHandle_3");
            }
        }

        int _SuctionState_3 = 0;
        public int SuctionState_3
        {
            get { return _SuctionState_3; }
            set
            {
                if (_SuctionState_3 != value)
                {
                    _SuctionState_3 = value;
                }
                OnPropertyChanged("SuctionState_3");
            }
        }

        bool _Pause_3 = false;
        public bool Pause_3
        {
            get { return _Pause_3; }
            set
            {
                if (_Pause_3 != value)
                {
                    _Pause_3 = value;
                }
                OnPropertyChanged("Pause_3");
            }
        }

        /// <summary>
        /// Releases nothing and detaches no handlers, so the object stays fully usable after the
        /// call.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// FanNo holds the group number the feeder gives each bucket (1 to 3). Every other value keeps
    /// its field default until code writes it.
    /// </summary>
    public class BucketSettingNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Leaves FanNo at 0, a value the feeder never passes, so a bucket made this way sits
        /// outside the feeder's three groups.
        /// </summary>
        public BucketSettingNotify()
        {
        }

        /// <summary>
        /// Assigns through the property rather than the field, which raises PropertyChanged for
        /// FanNo. No handler can be attached yet, so that event has no effect.
        /// </summary>
        public BucketSettingNotify(int iFanNo)
        {
            FanNo = iFanNo;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        string _TankNo = "";
        public string TankNo
        {
            get { return _TankNo; }
            set
            {
                // String != compares by value, so writing the same text again only re-raises the
                // event. Assigning null stores null, because null differs from the empty default,
                // and bindings then see null rather than an empty string.
                if (_TankNo != value)
                {
                    _TankNo = value;
                }
                OnPropertyChanged("TankNo");
            }
        }


        int _BucketNo = 0;
        public int BucketNo
        {
            get { return _BucketNo; }
            set
            {
                if (_BucketNo != value)
                {
                    _BucketNo = value;
                }
                OnPropertyChanged("BucketNo");
            }
        }

        /// <summary>
        /// Starts false here, whereas the feeder's BucketSetting_1 to _3 start true. These are
        /// separate values, and nothing in these classes copies one into the other.
        /// </summary>
        bool _BucketSetting = false;
        public bool BucketSetting
        {
            get { return _BucketSetting; }
            set
            {
                if (_BucketSetting != value)
                {
                    _BucketSetting = value;
                }
                OnPropertyChanged("BucketSetting");
            }
        }

        int _ClientHandle = 0;
        public int ClientHandle
        {
            get { return _ClientHandle; }
            set
            {
                if (_ClientHandle != value)
                {
                    _ClientHandle = value;
                }
                OnPropertyChanged("ClientHandle");
            }
        }

        /// <summary>
        /// Defaults to true, so each bucket counts as shown until code clears it.
        /// </summary>
        bool _ShowBucket = true;
        public bool ShowBucket
        {
            get { return _ShowBucket; }
            set
            {
                if (_ShowBucket != value)
                {
                    _ShowBucket = value;
                }
                OnPropertyChanged("ShowBucket");
            }
        }

        string _MaterialNo = "";
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                if (_MaterialNo != value)
                {
                    _MaterialNo = value;
                }
                OnPropertyChanged("MaterialNo");
            }
        }

        int _PLCBucketNo = 0;
        public int PLCBucketNo
        {
            get { return _PLCBucketNo; }
            set
            {
                if (_PLCBucketNo != value)
                {
                    _PLCBucketNo = value;
                }
                OnPropertyChanged("PLCBucketNo");
            }
        }

        int _AreaNo = 0;
        public int AreaNo
        {
            get { return _AreaNo; }
            set
            {
                if (_AreaNo != value)
                {
                    _AreaNo = value;
                }
                OnPropertyChanged("AreaNo");
            }
        }

        /// <summary>
        /// HighLevel and LowLevel are independent flags. No setter clears one when the other is
        /// set, so both can be true at once.
        /// </summary>
        bool _HighLevel = false;
        public bool HighLevel
        {
            get { return _HighLevel; }
            set
            {
                if (_HighLevel != value)
                {
                    _HighLevel = value;
                }
                OnPropertyChanged("HighLevel");
            }
        }

        bool _LowLevel = false;
        public bool LowLevel
        {
            get { return _LowLevel; }
            set
            {
                if (_LowLevel != value)
                {
                    _LowLevel = value;
                }
                OnPropertyChanged("LowLevel");
            }
        }

        bool _BucketDraw = false;
        public bool BucketDraw
        {
            get { return _BucketDraw; }
            set
            {
                if (_BucketDraw != value)
                {
                    _BucketDraw = value;
                }
                OnPropertyChanged("BucketDraw");
            }
        }

        #region
        /// <summary>
        /// The constructor writes this once for buckets the feeder creates. The setter stays
        /// public, so code can move a bucket to another group later, and the grouping from the
        /// feeder's constructor is not checked again.
        /// </summary>
        int _FanNo = 0;
        public int FanNo
        {
            get { return _FanNo; }
            set
            {
                if (_FanNo != value)
                {
                    _FanNo = value;
                }
                OnPropertyChanged("FanNo");
            }
        }
        #endregion

        /// <summary>
        /// Empty, like the feeder's Dispose, so subscribers stay attached after the call.
        /// </summary>
        public void Dispose()
        {
        }
    }

    #region TankNotify
    /// <summary>
    /// Does not implement INotifyPropertyChanged, so replacing a tank instance is invisible to
    /// bindings. Only each tank's own properties notify.
    /// </summary>
    public class ArrTankNotify
    {
        /// <summary>
        /// IndexNo runs from 1 to 12, matching the property suffix. Tanks 6 and 12, the last of
        /// each run of six, are set to Left alignment, and the others keep TankNotify's Center
        /// default. That alignment write raises its event before any view has subscribed, so it
        /// only changes the stored value.
        /// </summary>
        public ArrTankNotify()
        {
            this.TankNotify_01 = new TankNotify(1);
            this.TankNotify_02 = new TankNotify(2);
            this.TankNotify_03 = new TankNotify(3);
            this.TankNotify_04 = new TankNotify(4);
            this.TankNotify_05 = new TankNotify(5);

            this.TankNotify_06 = new TankNotify(6);
            this.TankNotify_06.Horizontal = HorizontalAlignment.Left;

            this.TankNotify_07 = new TankNotify(7);
            this.TankNotify_08 = new TankNotify(8);
            this.TankNotify_09 = new TankNotify(9);
            this.TankNotify_10 = new TankNotify(10);
            this.TankNotify_11 = new TankNotify(11);

            this.TankNotify_12 = new TankNotify(12);
            this.TankNotify_12.Horizontal = HorizontalAlignment.Left;
        }

        public TankNotify TankNotify_01 { get; set; }
        public TankNotify TankNotify_02 { get; set; }
        public TankNotify TankNotify_03 { get; set; }
        public TankNotify TankNotify_04 { get; set; }
        public TankNotify TankNotify_05 { get; set; }

        public TankNotify TankNotify_06 { get; set; }
        public TankNotify TankNotify_07 { get; set; }
        public TankNotify TankNotify_08 { get; set; }
        public TankNotify TankNotify_09 { get; set; }
        public TankNotify TankNotify_10 { get; set; }
        public TankNotify TankNotify_11 { get; set; }

        public TankNotify TankNotify_12 { get; set; }
    }

    /// <summary>
    /// TankNotify的通知类
    /// </summary>
    public class TankNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The parameter shares the property's name, so this.IndexNo is needed to reach the
        /// property. Without it, the assignment would write the parameter to itself and IndexNo
        /// would stay 0. The set raises an event that no handler can hear yet.
        /// </summary>
        public TankNotify(int IndexNo)
        {
            this.IndexNo = IndexNo;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        int _IndexNo = 0;
        public int IndexNo
        {
            get { return _IndexNo; }
            set
            {
                if (_IndexNo != value)
                {
                    _IndexNo = value;
                }
                OnPropertyChanged("IndexNo");
            }
        }

        string _ShowMsg = "";
        public string ShowMsg
        {
            get { return _ShowMsg; }
            set
            {
                if (_ShowMsg != value)
                {
                    _ShowMsg = value;
                }
                OnPropertyChanged("ShowMsg");
            }
        }

        string _TankNo = "";
        public string TankNo
        {
            get { return _TankNo; }
            set
            {
                if (_TankNo != value)
                {
                    _TankNo = value;
                }
                OnPropertyChanged("TankNo");
            }
        }

        /// <summary>
        /// MRuning and ARuning are separate flags with no shared logic, so setting one leaves the
        /// other unchanged and both can be true.
        /// </summary>
        bool _MRuning = false;
        public bool MRuning
        {
            get { return _MRuning; }
            set
            {
                if (_MRuning != value)
                {
                    _MRuning = value;
                }
                OnPropertyChanged("MRuning");
            }
        }

        bool _ARuning = false;
        public bool ARuning
        {
            get { return _ARuning; }
            set
            {
                if (_ARuning != value)
                {
                    _ARuning = value;
                }
                OnPropertyChanged("ARuning");
            }
        }

        /// <summary>
        /// Starts Collapsed, so a view element bound to it is hidden and takes no layout space
        /// until code sets Visible. Hidden would keep the space instead.
        /// </summary>
        Visibility _ShowTank = Visibility.Collapsed;
        public Visibility ShowTank
        {
            get { return _ShowTank; }
            set
            {
                if (_ShowTank != value)
                {
                    _ShowTank = value;
                }
                OnPropertyChanged("ShowTank");
            }
        }

        /// <summary>
        /// Defaults to Center. ArrTankNotify changes it to Left only for tanks 6 and 12.
        /// </summary>
        HorizontalAlignment _Horizontal = HorizontalAlignment.Center;
        public HorizontalAlignment Horizontal
        {
            get { return _Horizontal; }
            set
            {
                if (_Horizontal != value)
                {
                    _Horizontal = value;
                }
                OnPropertyChanged("Horizontal");
            }
        }

        /// <summary>
        /// Empty, so nothing is released and handlers stay attached.
        /// </summary>
        public void Dispose()
        {
        }
    }
    #endregion
}
