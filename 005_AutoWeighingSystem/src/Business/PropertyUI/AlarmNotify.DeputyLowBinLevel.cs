/*
 * Turns twenty-one boolean alarm inputs into entries in a shared table of active important alarms.
 * There are eleven inputs numbered 02 to 12 and ten numbered 1 to 10. A setter does work only when
 * the value changes. On a rise it adds an entry keyed by the property name, whose text comes from
 * an application resource named by an alarm code, and then invokes the AddMachineAlarm callback
 * with a group marker and that code. On a fall it removes the entry by the same key. In both cases
 * it then writes the property name to RealTimeValue.MachineAlarm.ImportantMassage and stores the
 * new value in the backing field last.
 */
namespace AutoWeighingSystem.Business.PropertyUI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using AutoWeighingSystem.Business.Common.SystemClass;

    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises or clears alarm code A580 for input 02. In this group the code is 578 plus the
        /// numeric suffix, so 02 gives A580 and 12 gives A590. A new input here must use the same
        /// key string in the ContainsKey, Add, Remove and ImportantMassage calls, and the same code
        /// in both the resource lookup and the callback.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_02
        {
            // Returns only the value this setter last stored. It does not consult the shared
            // table, so it can read false while the table holds this key because another writer
            // added it.
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_02;
            }
            set
            {
                // Repeated writes of the same value, such as a poll loop that sets true on every
                // cycle, skip the whole body. The table, the callback and ImportantMassage are
                // untouched. For example, the sequence false, true, true, false runs the body
                // twice: once on the rise and once on the fall.
                if (this._DeputySpiralStorageBucketLowbinlevel_02 != value)
                {
                    if (value == true)
                    {
                        // Add is reached only when the key is absent. If the key is already
                        // present, the rise adds nothing and the callback is skipped, but the
                        // backing field still becomes true further down.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_02") == false)
                        {
                            // The stored text comes from WPF's Application.FindResource, which
                            // throws if no resource has that key. In that case the callback, the
                            // ImportantMassage write and the field update are all skipped. The
                            // field stays false, so the next true write sees a change and tries
                            // again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_02", System.Windows.Application.Current.FindResource("A580").ToString());
                            // AddMachineAlarm may have no handler attached. The null check lets
                            // the table entry stand alone when nothing is listening.
                            if (AddMachineAlarm != null)
                            {
                                // The group marker goes first and the code second. Every input in
                                // this group passes "1", and the OneArea inputs below pass "0".
                                AddMachineAlarm("1", "A580");
                            }
                        }
                    }
                    else
                    {
                        // The clear path only removes the entry and makes no callback. Handlers of
                        // AddMachineAlarm therefore hear about raises from this setter but not
                        // about clears.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_02") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_02");
                        }
                    }
                    // This runs on both the raise and the clear edge. The setter ignores the name
                    // and rebuilds the summary from the alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_02";
                    // The field is written after the table and ImportantMassage. A read of the
                    // property during those steps still returns the old value, and an exception in
                    // any earlier step leaves the field unchanged.
                    this._DeputySpiralStorageBucketLowbinlevel_02 = value;
                }
            }
        }

        /// <summary>
        /// Code A581, which is 578 plus 3. The edge logic matches input 02: add with a callback on
        /// the rise, remove silently on the fall.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_03
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_03;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_03 != value)
                {
                    if (value == true)
                    {
                        // If another path already put this key in the table, the rise adds nothing
                        // and fires no callback. A later false still removes that entry, because
                        // removal goes by key alone.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_03") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_03", System.Windows.Application.Current.FindResource("A581").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A581");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_03") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_03");
                        }
                    }
                    // Set on every change, including the clear, so the summary is rebuilt, and is
                    // empty when no alarm remains.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_03";
                    this._DeputySpiralStorageBucketLowbinlevel_03 = value;
                }
            }
        }

        /// <summary>
        /// Code A582. One full cycle runs as follows. false to true adds the key
        /// DeputySpiralStorageBucketLowbinlevel_04 with the resource text for A582 and calls
        /// AddMachineAlarm("1", "A582"). true to false removes that key. Each of the two writes
        /// also rewrites ImportantMassage.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_04
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_04;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_04 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_04") == false)
                        {
                            // The text is read from the resource once, at the rise. A later change
                            // to that resource does not reach the stored entry until the input
                            // clears and rises again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_04", System.Windows.Application.Current.FindResource("A582").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A582");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_04") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_04");
                        }
                    }
                    // The value written is this property's own name, the same string used as the
                    // table key above, and it is written on both edges.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_04";
                    this._DeputySpiralStorageBucketLowbinlevel_04 = value;
                }
            }
        }

        /// <summary>
        /// Code A583 for input 05, with the same raise and clear pattern.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_05
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_05;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_05 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_05") == false)
                        {
                            // The lookup goes through Application.Current, so this setter needs a
                            // running WPF application. If there is no current application, the
                            // dereference fails before anything is added and the field keeps its
                            // old value.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_05", System.Windows.Application.Current.FindResource("A583").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A583");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_05") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_05");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_05";
                    this._DeputySpiralStorageBucketLowbinlevel_05 = value;
                }
            }
        }

        /// <summary>
        /// Code A584 for input 06, with the same raise and clear pattern.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_06
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_06;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_06 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_06") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_06", System.Windows.Application.Current.FindResource("A584").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A584");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_06") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_06");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_06";
                    this._DeputySpiralStorageBucketLowbinlevel_06 = value;
                }
            }
        }

        /// <summary>
        /// Code A585 for input 07.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_07
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_07;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_07 != value)
                {
                    // Only the rising edge performs the resource lookup and the callback. The
                    // falling edge needs neither, so a clear cannot fail on a missing resource.
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_07") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_07", System.Windows.Application.Current.FindResource("A585").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A585");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_07") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_07");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_07";
                    this._DeputySpiralStorageBucketLowbinlevel_07 = value;
                }
            }
        }

        /// <summary>
        /// Code A586 for input 08.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_08
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_08;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_08 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_08") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_08", System.Windows.Application.Current.FindResource("A586").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A586");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_08") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_08");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_08";
                    this._DeputySpiralStorageBucketLowbinlevel_08 = value;
                }
            }
        }
        
        /// <summary>
        /// Code A587 for input 09.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_09
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_09;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_09 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_09") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_09", System.Windows.Application.Current.FindResource("A587").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A587");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_09") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_09");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_09";
                    this._DeputySpiralStorageBucketLowbinlevel_09 = value;
                }
            }
        }

        /// <summary>
        /// Code A588 for input 10.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_10
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_10;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_10 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_10") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_10", System.Windows.Application.Current.FindResource("A588").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A588");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_10") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_10");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_10";
                    this._DeputySpiralStorageBucketLowbinlevel_10 = value;
                }
            }
        }

        /// <summary>
        /// Code A589 for input 11.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_11
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_11;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_11 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_11") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_11", System.Windows.Application.Current.FindResource("A589").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A589");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_11") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_11");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_11";
                    this._DeputySpiralStorageBucketLowbinlevel_11 = value;
                }
            }
        }

        /// <summary>
        /// Code A590 for input 12, the last of this group. Across 02 to 12 the codes run from A580
        /// to A590 with no gaps.
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_12
        {
            get
            {
                return this._DeputySpiralStorageBucketLowbinlevel_12;
            }
            set
            {
                if (this._DeputySpiralStorageBucketLowbinlevel_12 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_12") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_12", System.Windows.Application.Current.FindResource("A590").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A590");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_12") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_12");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketLowbinlevel_12";
                    this._DeputySpiralStorageBucketLowbinlevel_12 = value;
                }
            }
        }

        /// <summary>
        /// First of the second group, raising code A107. Here the code is 106 plus the suffix, so
        /// NO_1 gives A107 and NO_10 gives A116. The callback's first argument is "0" instead of
        /// "1". The key handling, the guards and the write order otherwise match the first group.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_1
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_1;
            }
            set
            {
                // Writing false to an input that is already false does nothing. An initial false
                // at startup therefore never removes an entry or rewrites ImportantMassage.
                if (this._OneAreaLowDataLevel_NO_1 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_1") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_1", System.Windows.Application.Current.FindResource("A107").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Apart from the code range, this "0" marker is the only
                                // difference from the first group in what reaches AddMachineAlarm.
                                AddMachineAlarm("0", "A107");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_1") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_1");
                        }
                    }
                    // Written on both edges, so the summary is rebuilt from the alarms still
                    // listed after a raise or a clear.
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_1";
                    this._OneAreaLowDataLevel_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// Code A108 for NO_2.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_2
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_2;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_2 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_2") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_2", System.Windows.Application.Current.FindResource("A108").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A108");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_2") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_2");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_2";
                    this._OneAreaLowDataLevel_NO_2 = value;
                }
            }
        }

        /// <summary>
        /// Code A109 for NO_3.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_3
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_3;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_3 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_3") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_3", System.Windows.Application.Current.FindResource("A109").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A109");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_3") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_3");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_3";
                    this._OneAreaLowDataLevel_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// Code A110 for NO_4.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_4
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_4;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_4 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_4") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_4", System.Windows.Application.Current.FindResource("A110").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A110");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_4") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_4");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_4";
                    this._OneAreaLowDataLevel_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// Code A111 for NO_5.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_5
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_5;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_5 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_5") == false)
                        {
                            // The entry value is the resource converted with ToString at the
                            // moment of the rise, so the table holds that string rather than the
                            // resource object.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_5", System.Windows.Application.Current.FindResource("A111").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A111");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_5") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_5");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_5";
                    this._OneAreaLowDataLevel_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// Code A112 for NO_6.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_6
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_6;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_6 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_6") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_6", System.Windows.Application.Current.FindResource("A112").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A112");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_6") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_6");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_6";
                    this._OneAreaLowDataLevel_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// Code A113 for NO_7.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_7
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_7;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_7 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_7") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_7", System.Windows.Application.Current.FindResource("A113").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A113");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_7") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_7");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_7";
                    this._OneAreaLowDataLevel_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// Code A114 for NO_8.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_8
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_8;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_8 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_8") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_8", System.Windows.Application.Current.FindResource("A114").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A114");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_8") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_8");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_8";
                    this._OneAreaLowDataLevel_NO_8 = value;
                }
            }
        }

        /// <summary>
        /// Code A115 for NO_9.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_9
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_9;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_9 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_9") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_9", System.Windows.Application.Current.FindResource("A115").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A115");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_9") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_9");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_9";
                    this._OneAreaLowDataLevel_NO_9 = value;
                }
            }
        }

        /// <summary>
        /// Code A116 for NO_10, the last input in the class. The codes for NO_1 to NO_10 run from
        /// A107 to A116 with no gaps.
        /// </summary>
        public bool OneAreaLowDataLevel_NO_10
        {
            get
            {
                return this._OneAreaLowDataLevel_NO_10;
            }
            set
            {
                if (this._OneAreaLowDataLevel_NO_10 != value)
                {
                    if (value == true)
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_10") == false)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaLowDataLevel_NO_10", System.Windows.Application.Current.FindResource("A116").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A116");
                            }
                        }
                    }
                    else
                    {
                        // Removal is guarded by ContainsKey. Clearing an input whose entry was
                        // never added, or was already removed by another writer, leaves the table
                        // as it is but still rewrites ImportantMassage below.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_10") == true)
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaLowDataLevel_NO_10");
                        }
                    }
                    // Set on every change, including the clear, so the summary is rebuilt, and is
                    // empty when no alarm remains.
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaLowDataLevel_NO_10";
                    // As in every setter here, the field is stored last. A failure in any earlier
                    // step leaves it unchanged, so the same write is treated as a change and
                    // repeated next time.
                    this._OneAreaLowDataLevel_NO_10 = value;
                }
            }
        }
    }
}
