/*
 * Holds the state of twelve suction devices, one BucketValueNotify per bucket number 1 to 12, and
 * answers lookups across them. The constructor fills the twelve properties in order, and the query
 * methods read DeviceState or DeviceAddress from them, either all together or for one bucket
 * chosen by number through a switch. Each BucketValueNotify raises PropertyChanged on every
 * property write, so views bound to its name, title number, address or state refresh whenever a
 * value is written.
 */
using System;
using System.ComponentModel;
namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// 吸料生产线设备状态集合
    /// </summary>
    public class SuctionSettingNotify
    {
        /// <summary>
        /// These twelve properties have public setters; the constructor fills each with a non-null
        /// instance, and the query methods below dereference them without null checks, so assigning
        /// null to one makes those methods throw NullReferenceException.
        /// </summary>
        public BucketValueNotify BucketValueNotify_01 { get; set; }
        public BucketValueNotify BucketValueNotify_02 { get; set; }
        public BucketValueNotify BucketValueNotify_03 { get; set; }
        public BucketValueNotify BucketValueNotify_04 { get; set; }
        public BucketValueNotify BucketValueNotify_05 { get; set; }
        public BucketValueNotify BucketValueNotify_06 { get; set; }
        public BucketValueNotify BucketValueNotify_07 { get; set; }
        public BucketValueNotify BucketValueNotify_08 { get; set; }
        public BucketValueNotify BucketValueNotify_09 { get; set; }
        public BucketValueNotify BucketValueNotify_10 { get; set; }
        public BucketValueNotify BucketValueNotify_11 { get; set; }
        public BucketValueNotify BucketValueNotify_12 { get; set; }
        /// <summary>
        /// Each instance gets its own bucket number, so BucketValueNotify_03 has BucketNo 3; the
        /// property suffix and BucketNo match only because of this constructor.
        /// </summary>
        public SuctionSettingNotify()
        {
            BucketValueNotify_01 = new BucketValueNotify(1);
            BucketValueNotify_02 = new BucketValueNotify(2);
            BucketValueNotify_03 = new BucketValueNotify(3);
            BucketValueNotify_04 = new BucketValueNotify(4);
            BucketValueNotify_05 = new BucketValueNotify(5);
            BucketValueNotify_06 = new BucketValueNotify(6);
            BucketValueNotify_07 = new BucketValueNotify(7);
            BucketValueNotify_08 = new BucketValueNotify(8);
            BucketValueNotify_09 = new BucketValueNotify(9);
            BucketValueNotify_10 = new BucketValueNotify(10);
            BucketValueNotify_11 = new BucketValueNotify(11);
            BucketValueNotify_12 = new BucketValueNotify(12);
        }
        /// <summary>
        /// 获取设备状态真的个数
        /// </summary>
        /// <returns></returns>
        public int GetDeviceStateTrueCount()
        {
            // Counts the buckets whose DeviceState is true, so the result ranges from 0 to 12; for
            // example it is 3 when only buckets 1, 4 and 12 are on.
            int DeviceStateTrueCount = 0;
            if (this.BucketValueNotify_01.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_02.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_03.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_04.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_05.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_06.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_07.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_08.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_09.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_10.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_11.DeviceState) { DeviceStateTrueCount++; }
            if (this.BucketValueNotify_12.DeviceState) { DeviceStateTrueCount++; }
            return DeviceStateTrueCount;
        }
        /// <summary>
        /// Maps a bucket number to that bucket's DeviceState; numbers outside 1 to 12, such as 0 or
        /// 13, fall to the default case and return false, the same as a device that is off, so the
        /// result alone cannot tell the two apart.
        /// </summary>
        public bool GetDeviceStateByBucketNo(int BucketNo)
        {
            bool Isture = false;
            switch (BucketNo)
            {
                case 1:
                    if (this.BucketValueNotify_01.DeviceState) { Isture = true; }
                    break;
                case 2:
                    if (this.BucketValueNotify_02.DeviceState) { Isture = true; }
                    break;
                case 3:
                    if (this.BucketValueNotify_03.DeviceState) { Isture = true; }
                    break;
                case 4:
                    if (this.BucketValueNotify_04.DeviceState) { Isture = true; }
                    break;
                case 5:
                    if (this.BucketValueNotify_05.DeviceState) { Isture = true; }
                    break;
                case 6:
                    if (this.BucketValueNotify_06.DeviceState) { Isture = true; }
                    break;
                case 7:
                    if (this.BucketValueNotify_07.DeviceState) { Isture = true; }
                    break;
                case 8:
                    if (this.BucketValueNotify_08.DeviceState) { Isture = true; }
                    break;
                case 9:
                    if (this.BucketValueNotify_09.DeviceState) { Isture = true; }
                    break;
                case 10:
                    if (this.BucketValueNotify_10.DeviceState) { Isture = true; }
                    break;
                case 11:
                    if (this.BucketValueNotify_11.DeviceState) { Isture = true; }
                    break;
                case 12:
                    if (this.BucketValueNotify_12.DeviceState) { Isture = true; }
                    break;
                default:
                    break;
            }
            return Isture;
        }
        /// <summary>
        /// Returns the DeviceAddress of bucket 1 to 12, or an empty string for any other number; a
        /// bucket whose address was never written also yields an empty string, because the field
        /// starts empty.
        /// </summary>
        public string GetDeviceAddressByBucketNo(int BucketNo)
        {
            string address = "";
            switch (BucketNo)
            {
                case 1:
                    address = this.BucketValueNotify_01.DeviceAddress;
                    break;
                case 2:
                    address = this.BucketValueNotify_02.DeviceAddress;
                    break;
                case 3:
                    address = this.BucketValueNotify_03.DeviceAddress;
                    break;
                case 4:
                    address = this.BucketValueNotify_04.DeviceAddress;
                    break;
                case 5:
                    address = this.BucketValueNotify_05.DeviceAddress;
                    break;
                case 6:
                    address = this.BucketValueNotify_06.DeviceAddress;
                    break;
                case 7:
                    address = this.BucketValueNotify_07.DeviceAddress;
                    break;
                case 8:
                    address = this.BucketValueNotify_08.DeviceAddress;
                    break;
                case 9:
                    address = this.BucketValueNotify_09.DeviceAddress;
                    break;
                case 10:
                    address = this.BucketValueNotify_10.DeviceAddress;
                    break;
                case 11:
                    address = this.BucketValueNotify_11.DeviceAddress;
                    break;
                case 12:
                    address = this.BucketValueNotify_12.DeviceAddress;
                    break;
                default:
                    break;
            }
            return address;
        }
    }
    /// <summary>
    /// 吸料开关切换状态
    /// </summary>
    public class BucketValueNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check so that a subscriber removing
        /// itself between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 吸料设备批次
        /// </summary>
        private string _DeviceName = "";
        /// <summary>
        /// 吸料设备的编号名称
        /// </summary>
        private string _DeviceTitleNo = "";
        /// <summary>
        /// 吸料设备的modbus地址
        /// </summary>
        private string _DeviceAddress = "";
        /// <summary>
        /// 吸料设备状态
        /// </summary>
        private bool _DeviceState = false;
        /// <summary>
        /// 吸料设备的编号
        /// </summary>
        public int BucketNo { get; set; }
        /// <summary>
        /// BucketNo is set here by the owner but keeps a public setter that raises no
        /// PropertyChanged, so later changes to it are not seen by bindings.
        /// </summary>
        public BucketValueNotify(int BucketNo)
        {
            this.BucketNo = BucketNo;
        }
        public string DeviceName
        {
            set
            {
                if (_DeviceName != value)
                {
                    _DeviceName = value;
                }
                // Raised outside the if, so every write notifies listeners even when the value did
                // not change; DeviceTitleNo, DeviceAddress and DeviceState follow the same
                // pattern.
                OnPropertyChanged("DeviceName");
            }
            get
            {
                return _DeviceName;
            }
        }
        public string DeviceTitleNo
        {
            set
            {
                if (_DeviceTitleNo != value)
                {
                    _DeviceTitleNo = value;
                }
                OnPropertyChanged("DeviceTitleNo");
            }
            get
            {
                return _DeviceTitleNo;
            }
        }
        /// <summary>
        /// GetDeviceAddressByBucketNo in SuctionSettingNotify returns this value as stored; the
        /// setter does no checking, so a null written here is kept and returned.
        /// </summary>
        public string DeviceAddress
        {
            set
            {
                if (_DeviceAddress != value)
                {
                    _DeviceAddress = value;
                }
                OnPropertyChanged("DeviceAddress");
            }
            get
            {
                return _DeviceAddress;
            }
        }
        /// <summary>
        /// This is the value GetDeviceStateTrueCount and GetDeviceStateByBucketNo read when
        /// counting or looking up devices that are on.
        /// </summary>
        public bool DeviceState
        {
            set
            {
                if (_DeviceState != value)
                {
                    _DeviceState = value;
                }
                OnPropertyChanged("DeviceState");
            }
            get
            {
                return _DeviceState;
            }
        }

        /// <summary>
        /// The body is empty, so Dispose releases nothing and does not detach PropertyChanged
        /// subscribers; the object remains usable afterwards.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
