/*
 * Keeps live signal state for twelve buckets and summarises it for the screens.
 * BucketRealValueNotify creates one BucketRealTimeValueNotify per bucket, numbered 1 to 12. It
 * counts how many buckets are running, and how many have their suction valve open under a given
 * fan's setting flag. Each bucket object raises PropertyChanged whenever one of its signal or
 * setting properties is assigned, so WPF bindings refresh. Its Dispose clears the three live
 * signals but keeps the fan settings and numbers. Callers write the signals and settings; this
 * code only stores, counts and notifies.
 */
using System;
using System.ComponentModel;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// Container for the twelve bucket objects. The counting methods read every slot directly, so
    /// all twelve must be non-null when they run.
    /// </summary>
    public class BucketRealValueNotify
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Slots 01 to 12 are filled by the constructor with the matching bucket number. The
        /// setters are public, so a caller may swap in another instance.
        /// </summary>
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_01 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_02 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_03 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_04 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_05 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_06 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_07 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_08 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_09 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_10 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_11 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_12 { get; set; }

        /// <summary>
        /// Gives each slot a new instance whose BucketNo equals its slot number, from 1 to 12.
        /// AreaNo and PLCBucketNo stay 0 and every flag stays false until a caller writes them.
        /// </summary>
        public BucketRealValueNotify()
        {
            this.BucketRealTimeValueNotify_NO_01 = new BucketRealTimeValueNotify(1);
            this.BucketRealTimeValueNotify_NO_02 = new BucketRealTimeValueNotify(2);
            this.BucketRealTimeValueNotify_NO_03 = new BucketRealTimeValueNotify(3);
            this.BucketRealTimeValueNotify_NO_04 = new BucketRealTimeValueNotify(4);
            this.BucketRealTimeValueNotify_NO_05 = new BucketRealTimeValueNotify(5);
            this.BucketRealTimeValueNotify_NO_06 = new BucketRealTimeValueNotify(6);
            this.BucketRealTimeValueNotify_NO_07 = new BucketRealTimeValueNotify(7);
            this.BucketRealTimeValueNotify_NO_08 = new BucketRealTimeValueNotify(8);
            this.BucketRealTimeValueNotify_NO_09 = new BucketRealTimeValueNotify(9);
            this.BucketRealTimeValueNotify_NO_10 = new BucketRealTimeValueNotify(10);
            this.BucketRealTimeValueNotify_NO_11 = new BucketRealTimeValueNotify(11);
            this.BucketRealTimeValueNotify_NO_12 = new BucketRealTimeValueNotify(12);
        }

        /// <summary>
        /// Adds one for each bucket whose RunSignal is true, so the result lies between 0 and 12.
        /// For example, if only buckets 2, 5 and 11 are running, the method returns 3. It reads the
        /// current property values, so two calls can differ if signals change between them.
        /// </summary>
        public int GetRunStateTrueCount()
        {
            int TrueCount = 0;
            if (this.BucketRealTimeValueNotify_NO_01.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_02.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_03.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_04.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_05.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_06.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_07.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_08.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_09.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_10.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_11.RunSignal)
            {
                TrueCount++;
            }
            if (this.BucketRealTimeValueNotify_NO_12.RunSignal)
            {
                TrueCount++;
            }

            return TrueCount;
        }

        /// <summary>
        /// FanNo chooses which of the three setting flags to test. A bucket counts only when that
        /// flag and its SuctionValveSignal are both true. For example, with FanNo 2, bucket 3 has
        /// setting_02 and suction true, and bucket 7 has setting_02 true but suction false: the
        /// result is 1. A bucket with several setting flags set is counted under each of those
        /// fans.
        /// </summary>
        public int GetSuctionValveStateTrueCount(int FanNo)
        {
            int TrueCount = 0;

            // Any FanNo other than 1, 2 or 3 matches no case, so the method returns 0 without
            // reading any bucket.
            switch (FanNo)
            {
                // Fan 1 tests AbsorbingMaterialValveSetting_01 on all twelve buckets, giving a
                // result from 0 to 12.
                case 1:
                    if (this.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_01.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_02.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_03.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_04.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_05.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_06.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_07.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_08.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_09.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_10.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_11.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 && this.BucketRealTimeValueNotify_NO_12.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    break;
                // Fan 2 uses the same bucket-by-bucket test, with
                // AbsorbingMaterialValveSetting_02.
                case 2:
                    if (this.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_01.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_02.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_03.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_04.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_05.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_06.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_07.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_08.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_09.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_10.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_11.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 && this.BucketRealTimeValueNotify_NO_12.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    break;
                // Fan 3 uses the same test with AbsorbingMaterialValveSetting_03.
                case 3:
                    if (this.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_01.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_02.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_03.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_04.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_05.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_06.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_07.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_08.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_09.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_10.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_11.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    if (this.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 && this.BucketRealTimeValueNotify_NO_12.SuctionValveSignal)
                    {
                        TrueCount++;
                    }
                    break;
            }
            return TrueCount;
        }
    }


    /// <summary>
    /// State for one bucket. It holds its numbers, three live signals and three setting flags, one
    /// for each fan 1 to 3. Every property with a backing field raises PropertyChanged on
    /// assignment.
    /// </summary>
    public class BucketRealTimeValueNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Only BucketNo is set here. AreaNo and PLCBucketNo remain 0 until a caller assigns them,
        /// and the auto-properties raise no notification when they change.
        /// </summary>
        public BucketRealTimeValueNotify(int BucketNo)
        {
            this.BucketNo = BucketNo;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 斗号(自动称量系统配置的斗号)
        /// </summary>
        public int BucketNo { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int AreaNo { get; set; }

        /// <summary>
        /// 斗号（PLC上的斗号，暂停时分配失败，需要用原料斗截取的号码进行绑定读取）
        /// </summary>
        public int PLCBucketNo { get; set; }

        /// <summary>
        /// 运行信号
        /// </summary>
        private bool _RunSignal = false;
        /// <summary>
        /// Read by GetRunStateTrueCount in the container.
        /// </summary>
        public bool RunSignal
        {
            get { return _RunSignal; }
            // The guard only skips a redundant store. PropertyChanged is raised on every
            // assignment, even when the value is unchanged, so writing the same value on each
            // polling pass still refreshes the bindings every time.
            set
            {
                if (_RunSignal != value)
                {
                    _RunSignal = value;
                }

                this.OnPropertyChanged("RunSignal");
            }
        }

        /// <summary>
        /// 吸料阀信号
        /// </summary>
        private bool _SuctionValveSignal = false;
        /// <summary>
        /// Counts toward GetSuctionValveStateTrueCount only together with a set fan setting flag.
        /// </summary>
        public bool SuctionValveSignal
        {
            get { return _SuctionValveSignal; }
            // Like RunSignal, this raises PropertyChanged whether or not the stored value changed.
            set
            {
                if (_SuctionValveSignal != value)
                {
                    _SuctionValveSignal = value;
                }

                this.OnPropertyChanged("SuctionValveSignal");
            }
        }

        /// <summary>
        /// 振动信号
        /// </summary>
        private bool _VibrationSignal = false;
        /// <summary>
        /// Not read by either counting method, but reset by Dispose like the other two signals.
        /// </summary>
        public bool VibrationSignal
        {
            get { return _VibrationSignal; }
            // Notifies on every assignment, the same as the other signal setters.
            set
            {
                if (_VibrationSignal != value)
                {
                    _VibrationSignal = value;
                }

                this.OnPropertyChanged("VibrationSignal");
            }
        }

        /// <summary>
        /// The setting flag that ties this bucket to fan 1. Both GetFanNo and the container's fan-1
        /// count read it.
        /// </summary>
        private bool _AbsorbingMaterialValveSetting_01 = false;
        public bool AbsorbingMaterialValveSetting_01
        {
            get { return _AbsorbingMaterialValveSetting_01; }
            // Raises PropertyChanged on every write. Dispose does not reset this flag, so it
            // survives Dispose.
            set
            {
                if (_AbsorbingMaterialValveSetting_01 != value)
                {
                    _AbsorbingMaterialValveSetting_01 = value;
                }
                this.OnPropertyChanged("AbsorbingMaterialValveSetting_01");
            }
        }

        private bool _AbsorbingMaterialValveSetting_02 = false;
        /// <summary>
        /// The setting flag for fan 2. GetFanNo checks it only when the fan-1 flag is false.
        /// </summary>
        public bool AbsorbingMaterialValveSetting_02
        {
            get { return _AbsorbingMaterialValveSetting_02; }
            set
            {
                if (_AbsorbingMaterialValveSetting_02 != value)
                {
                    _AbsorbingMaterialValveSetting_02 = value;
                }
                this.OnPropertyChanged("AbsorbingMaterialValveSetting_02");
            }
        }

        private bool _AbsorbingMaterialValveSetting_03 = false;
        /// <summary>
        /// The setting flag for fan 3, which has the lowest priority in GetFanNo.
        /// </summary>
        public bool AbsorbingMaterialValveSetting_03
        {
            get { return _AbsorbingMaterialValveSetting_03; }
            set
            {
                if (_AbsorbingMaterialValveSetting_03 != value)
                {
                    _AbsorbingMaterialValveSetting_03 = value;
                }
                this.OnPropertyChanged("AbsorbingMaterialValveSetting_03");
            }
        }

        /// <summary>
        /// Returns the first fan whose setting flag is set, checking in the order 1, 2, 3. It
        /// returns 0 when none is set. For example, with setting_02 and setting_03 both true, the
        /// result is 2. This differs from GetSuctionValveStateTrueCount, which counts such a bucket
        /// under both fan 2 and fan 3.
        /// </summary>
        public int GetFanNo()
        {
            int FanNo = 0;
            if (this.AbsorbingMaterialValveSetting_01)
                FanNo = 1;
            else if (this.AbsorbingMaterialValveSetting_02)
                FanNo = 2;
            else if (this.AbsorbingMaterialValveSetting_03)
                FanNo = 3;

            return FanNo;
        }

        /// <summary>
        /// Sets the three live signals to false through their setters, so each raises
        /// PropertyChanged and the bound views show the idle state. The setting flags, BucketNo,
        /// AreaNo and PLCBucketNo keep their values, and the object stays usable after this call.
        /// </summary>
        public void Dispose()
        {
            this.RunSignal = false;
            this.SuctionValveSignal = false;
            this.VibrationSignal = false;
        }
    }
}
