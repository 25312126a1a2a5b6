/*
 * Turns on/off bin-level signals into entries in the shared important-alarm table held in
 * RealTimeValue.MachineAlarm. When a property changes to true, it adds an entry keyed by its own
 * name, with text looked up from the application resources, and passes the resource code to
 * AddMachineAlarm. When it changes back to false, it removes that entry. Each setter ignores a
 * write that equals the stored value, writes its own name into ImportantMassage on both edges, and
 * stores the new value last. The properties differ only in their key, resource code and backing
 * field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 过程屏蔽

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_06
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_06
        {
            // The getter returns the stored flag, and that flag changes only at the end of a
            // setter that saw a real change.
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_06;
            }
            set
            {
                // The body runs only on a real change. Writing true while the flag is already
                // true, or false while it is false, leaves the table, the AddMachineAlarm handlers
                // and ImportantMassage untouched.
                if (_DeputySpiralStorageBucketHighbinlevel_06 != value)
                {
                    // True is the raise edge. Since the value is a bool and only a change gets
                    // here, the else branch covers every change back to false.
                    if (value == true)
                    {
                        // The key is the property name spelled out. ContainsKey, Add and Remove must
                        // all use exactly the same string, or the alarm can never be cleared.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_06") == false)
                        {

                            // The text comes from application resource A623 at the moment of
                            // raising. FindResource throws when no resource has that key. Because
                            // the field is assigned last, the flag then stays false and the next
                            // write of true tries again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_06", Application.Current.FindResource("A623").ToString());
                            // Handlers are told once per raise, and only when the entry was really
                            // added; if the key was already listed, neither Add nor this call
                            // runs. With no handler attached, the null-conditional call does
                            // nothing.
                            AddMachineAlarm?.Invoke("1", "A623");
                        }
                    }
                    else
                    {
                        // Clearing is guarded the same way, so a false edge for a key that is not
                        // listed leaves the table as it was.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_06") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_06");
                        }
                    }
                    // This runs on both edges, after the list has been updated, so the summary is
                    // rebuilt from the alarms still listed, whether one was raised or cleared.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_06";
                    // Until this line runs, the getter still returns the old value, even though
                    // the table and ImportantMassage already reflect the new one.
                    _DeputySpiralStorageBucketHighbinlevel_06 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_07
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_07
        {
            // Plain read of the bin 07 flag.
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_07;
            }
            set
            {
                // Same pattern as bin 06, with the key DeputySpiralStorageBucketHighbinlevel_07
                // and resource A624. Among these deputy high-level properties, the code rises by
                // one per bin: bin 06 uses A623, so bin 07 uses A624.
                if (_DeputySpiralStorageBucketHighbinlevel_07 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_07") == false)
                        {

                            // The text is copied into the table when the alarm is raised. A later
                            // change to resource A624 does not alter an entry that is already
                            // listed.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_07", Application.Current.FindResource("A624").ToString());
                            AddMachineAlarm?.Invoke("1", "A624");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_07") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_07");
                        }
                    }
                    // This property's name is written on the raise edge, on the clear edge, and
                    // also when the raise was skipped because the key was already present.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_07";
                    _DeputySpiralStorageBucketHighbinlevel_07 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_08
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_08
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_08;
            }
            set
            {
                // Change guard for bin 08. Following the one-per-bin step from A623 at bin 06, bin
                // 08 uses A625.
                if (_DeputySpiralStorageBucketHighbinlevel_08 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_08") == false)
                        {

                            // Add runs only after ContainsKey has reported the key absent, so the
                            // same key is never added twice through this setter.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_08", Application.Current.FindResource("A625").ToString());
                            AddMachineAlarm?.Invoke("1", "A625");
                        }
                    }
                    else
                    {
                        // Removing on the false edge ends the alarm's presence in the table. No
                        // second notification goes through AddMachineAlarm when an alarm clears.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_08") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_08");
                        }
                    }
                    // Rebuilds the summary after bin 08 changes, on either edge.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_08";
                    // The flag is stored after the ImportantMassage write, on either edge.
                    _DeputySpiralStorageBucketHighbinlevel_08 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_09
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_09
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_09;
            }
            set
            {
                // Bin 09 follows the same steps with resource A626, which is A623 plus three,
                // since bin 09 is three steps past bin 06.
                if (_DeputySpiralStorageBucketHighbinlevel_09 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_09") == false)
                        {

                            // If another path has already listed this key, this branch is skipped
                            // entirely, and A626 is neither looked up nor reported.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_09", Application.Current.FindResource("A626").ToString());
                            AddMachineAlarm?.Invoke("1", "A626");
                        }
                    }
                    else
                    {
                        // A false edge with no entry present changes nothing in the table, but the
                        // ImportantMassage write and the field update below still run.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_09") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_09");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_09";
                    // Assigning the field last means an exception thrown earlier in the setter
                    // leaves the flag unchanged.
                    _DeputySpiralStorageBucketHighbinlevel_09 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_10
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_10
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_10;
            }
            set
            {
                // Bin 10 uses resource A627, following the deputy high-level sequence of A623 to
                // A629.
                if (_DeputySpiralStorageBucketHighbinlevel_10 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_10") == false)
                        {

                            // The key string here must stay identical to the ContainsKey and
                            // Remove strings in this setter for the alarm to be cleared on the
                            // false edge.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_10", Application.Current.FindResource("A627").ToString());
                            AddMachineAlarm?.Invoke("1", "A627");
                        }
                    }
                    else
                    {
                        // The clear branch reads the same key name as the raise branch, so a raise
                        // and a later clear of bin 10 remove exactly the entry that was added.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_10") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_10");
                        }
                    }
                    // The value written is this property's name, not the alarm text or the
                    // resource code.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_10";
                    _DeputySpiralStorageBucketHighbinlevel_10 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_11
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_11
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_11;
            }
            set
            {
                // Bin 11 maps to resource A628. Only a change of value reaches the branches below.
                if (_DeputySpiralStorageBucketHighbinlevel_11 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_11") == false)
                        {

                            // The entry's value is the resource object's ToString result, so the
                            // table holds text, not the resource itself.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_11", Application.Current.FindResource("A628").ToString());
                            AddMachineAlarm?.Invoke("1", "A628");
                        }
                    }
                    else
                    {
                        // Clear edge for bin 11, guarded by ContainsKey like every other clear in
                        // this region.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_11") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_11");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_11";
                    // The getter reports the new bin 11 state only from here on.
                    _DeputySpiralStorageBucketHighbinlevel_11 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓高bin_12
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_12
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_12;
            }
            set
            {
                // Bin 12 is the last deputy high-level property and uses A629, the end of the A623
                // to A629 run.
                if (_DeputySpiralStorageBucketHighbinlevel_12 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_12") == false)
                        {

                            // The resource lookup happens before Add is called, so if FindResource
                            // throws, nothing is added and AddMachineAlarm is not invoked for
                            // A629.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_12", Application.Current.FindResource("A629").ToString());
                            AddMachineAlarm?.Invoke("1", "A629");
                        }
                    }
                    else
                    {
                        // This check and the Remove below use the same literal as the raise
                        // branch, keeping one key per bin.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_12") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_12");
                        }
                    }
                    // Rebuilds the summary after bin 12 changes, on either edge.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_12";
                    // The field is stored after the table and ImportantMassage have been updated,
                    // as in every setter here.
                    _DeputySpiralStorageBucketHighbinlevel_12 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_01
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_01
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_01;
            }
            set
            {
                // Host-side low-level alarms use the same pattern with resources A567 to A578 for
                // bins 01 to 12. Bin n maps to A(566 + n), so bin 01 uses A567.
                if (_HostSpiralStorageBucketLowbinlevel_01 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_01") == false)
                        {

                            // The key names the host low-level bin 01 property, separate from the
                            // deputy keys, so host and deputy alarms for the same bin number never
                            // collide in the table.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_01", Application.Current.FindResource("A567").ToString());
                            // The first argument is the same "1" literal passed by every setter in
                            // this region. Only the resource code varies.
                            AddMachineAlarm?.Invoke("1", "A567");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_01") == true)
                        {
                            // Clearing host bin 01 removes only its own key and leaves any other
                            // listed alarm in place.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_01");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_01";
                    // Host bin 01's flag becomes the new value after the shared updates above.
                    _HostSpiralStorageBucketLowbinlevel_01 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_02
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_02
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_02;
            }
            set
            {
                // Host bin 02 maps to A568 (566 + 2) and follows the same raise and clear steps.
                if (_HostSpiralStorageBucketLowbinlevel_02 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_02") == false)
                        {

                            // If A568 is missing from the application resources, FindResource
                            // throws before Add, and the flag stays false.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_02", Application.Current.FindResource("A568").ToString());
                            AddMachineAlarm?.Invoke("1", "A568");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_02") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_02");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_02";
                    _HostSpiralStorageBucketLowbinlevel_02 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_03
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_03
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_03;
            }
            set
            {
                // Host bin 03 uses A569. Writing the same value twice in a row has no effect after
                // the first write.
                if (_HostSpiralStorageBucketLowbinlevel_03 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_03") == false)
                        {

                            // The ContainsKey guard above means a raise for a key that is already
                            // listed neither adds it again nor reports A569 again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_03", Application.Current.FindResource("A569").ToString());
                            AddMachineAlarm?.Invoke("1", "A569");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_03") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_03");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_03";
                    _HostSpiralStorageBucketLowbinlevel_03 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_04
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_04
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_04;
            }
            set
            {
                // Host bin 04 maps to A570.
                if (_HostSpiralStorageBucketLowbinlevel_04 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_04") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_04", Application.Current.FindResource("A570").ToString());
                            AddMachineAlarm?.Invoke("1", "A570");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_04") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_04");
                        }
                    }
                    // On a clear of host bin 04, this line still runs even when the key was absent
                    // and nothing was removed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_04";
                    _HostSpiralStorageBucketLowbinlevel_04 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_05
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_05
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_05;
            }
            set
            {
                // Host bin 05 uses A571, which is 566 + 5.
                if (_HostSpiralStorageBucketLowbinlevel_05 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_05") == false)
                        {

                            // The text stored for host bin 05 is fixed at raise time and does not
                            // follow later changes to resource A571.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_05", Application.Current.FindResource("A571").ToString());
                            AddMachineAlarm?.Invoke("1", "A571");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_05") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_05");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_05";
                    _HostSpiralStorageBucketLowbinlevel_05 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_06
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_06
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_06;
            }
            set
            {
                // Host bin 06 uses A572. Note that deputy high-level bin 06 above uses A623, so
                // the same bin number maps to different codes on different sides.
                if (_HostSpiralStorageBucketLowbinlevel_06 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_06") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_06", Application.Current.FindResource("A572").ToString());
                            AddMachineAlarm?.Invoke("1", "A572");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_06") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_06");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_06";
                    _HostSpiralStorageBucketLowbinlevel_06 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_07
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_07
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_07;
            }
            set
            {
                // Host bin 07 uses A573.
                if (_HostSpiralStorageBucketLowbinlevel_07 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_07") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_07", Application.Current.FindResource("A573").ToString());
                            // AddMachineAlarm fires here at most once per false-to-true change of
                            // this property.
                            AddMachineAlarm?.Invoke("1", "A573");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_07") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_07");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_07";
                    _HostSpiralStorageBucketLowbinlevel_07 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_08
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_08
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_08;
            }
            set
            {
                // Host bin 08 uses A574.
                if (_HostSpiralStorageBucketLowbinlevel_08 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_08") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_08", Application.Current.FindResource("A574").ToString());
                            AddMachineAlarm?.Invoke("1", "A574");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_08") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_08");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_08";
                    _HostSpiralStorageBucketLowbinlevel_08 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_09
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_09
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_09;
            }
            set
            {
                // Host bin 09 uses A575.
                if (_HostSpiralStorageBucketLowbinlevel_09 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_09") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_09", Application.Current.FindResource("A575").ToString());
                            AddMachineAlarm?.Invoke("1", "A575");
                        }
                    }
                    else
                    {
                        // If the key is not listed, the clear branch skips Remove and goes
                        // straight to the ImportantMassage write.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_09") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_09");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_09";
                    _HostSpiralStorageBucketLowbinlevel_09 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_10
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_10
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_10;
            }
            set
            {
                // Host bin 10 uses A576.
                if (_HostSpiralStorageBucketLowbinlevel_10 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_10") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_10", Application.Current.FindResource("A576").ToString());
                            AddMachineAlarm?.Invoke("1", "A576");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_10") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_10");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_10";
                    _HostSpiralStorageBucketLowbinlevel_10 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_11
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_11
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_11;
            }
            set
            {
                // Host bin 11 uses A577.
                if (_HostSpiralStorageBucketLowbinlevel_11 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_11") == false)
                        {

                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_11", Application.Current.FindResource("A577").ToString());
                            AddMachineAlarm?.Invoke("1", "A577");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_11") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_11");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_11";
                    _HostSpiralStorageBucketLowbinlevel_11 = value;
                }
            }
        }

        /// <summary>
        /// 主_螺旋下料器暂存仓低bin_12
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_12
        {
            get
            {
                return _HostSpiralStorageBucketLowbinlevel_12;
            }
            set
            {
                // Host bin 12 uses A578, the last code of the host low-level run from A567.
                if (_HostSpiralStorageBucketLowbinlevel_12 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_12") == false)
                        {

                            // Renaming this property without updating this literal and the two
                            // matching ones would leave raises and clears working on a key that no
                            // longer matches the name.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_12", Application.Current.FindResource("A578").ToString());
                            AddMachineAlarm?.Invoke("1", "A578");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_12") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_12");
                        }
                    }
                    // Rebuilds the summary after main-side bin 12 changes, on either edge.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketLowbinlevel_12";
                    // Host bin 12's flag is stored only after the table, any notification and
                    // ImportantMassage have been handled.
                    _HostSpiralStorageBucketLowbinlevel_12 = value;
                }
            }
        }

        /// <summary>
        /// 备_螺旋下料器备料仓低bin_01
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_01
        {
            get
            {
                return _DeputySpiralStorageBucketLowbinlevel_01;
            }
            set
            {
                // The deputy low-level run starts here with A579, the code right after host bin
                // 12's A578. The key again matches the property name exactly.
                if (_DeputySpiralStorageBucketLowbinlevel_01 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_01") == false)
                        {

                            // The text for deputy low-level bin 01 is read from resource A579. If
                            // the key is already listed, nothing is added or reported.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_01", Application.Current.FindResource("A579").ToString());
                            AddMachineAlarm?.Invoke("1", "A579");
                        }
                    }
                    else
                    {
                        // The clear edge removes only the deputy low-level bin 01 entry and leaves
                        // high-level and host entries listed.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_01") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_01");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_01";
                    // As in every setter in this region, the new value is stored last, so a
                    // failure earlier in the setter leaves the previous state readable through the
                    // getter.
                    _DeputySpiralStorageBucketLowbinlevel_01 = value;
                }
            }
        }
        #endregion
    }
}
