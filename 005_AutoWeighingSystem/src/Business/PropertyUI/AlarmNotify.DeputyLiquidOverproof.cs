/*
 * Turns boolean overload readings for feeder scales 3 to 12 and liquid metering sensors 1 to 9
 * into entries in the shared alarm state held by RealTimeValue. A setter acts only when the value
 * changes. On a raise it lists a keyed entry in MachineAlarm.ImportantAlarm, using message text
 * from the application resources, and passes the resource key to AddMachineAlarm when a handler is
 * attached. On a clear it removes that entry. After either, the setter updates its group's flag
 * (DeputyRealTimeValue.ScaleAlarm for feeders, LiquidRealTimeValue.ScaleAlarm for liquid sensors),
 * writes the property name to ImportantMassage and stores the new value in its backing field last.
 * The two groups update their flag by different rules, so a new property should follow the pattern
 * of its own group.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 报警信息界面提示类
    /// </summary>
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 上料器过载报警
        /// <summary>
        /// This is the overload alarm of feeder scale 3. Feeder resource keys follow A(128 + n):
        /// NO_3 uses A131, NO_7 uses A135 and NO_12 uses A140. All feeder properties write the same
        /// DeputyRealTimeValue.ScaleAlarm, so that flag stays true while any feeder overload is
        /// still listed.
        /// </summary>
        public bool DeputyMeteringOverproof_NO_3
        {
            // The getter returns the last value written, not whether the key is listed. If other
            // code removes this entry from ImportantAlarm, the property still reads true until
            // false is written to it.
            get
            {
                return _DeputyMeteringOverproof_NO_3;
            }
            set
            {
                // Writing the current value again does nothing at all: no entry is added, nothing
                // is forwarded and ImportantMassage is not touched. A caller that writes the same
                // reading on every poll therefore causes work only on a change from false to true
                // or back.
                if (_DeputyMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        // The key is the property name, so the list holds at most one entry for
                        // this scale. If the key is already listed, the add, the forward and the
                        // flag write are all skipped, yet the backing field still becomes true at
                        // the end.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_3"))
                        {
                            // The message text is resolved here, at the moment of the raise. WPF
                            // FindResource throws when A131 is not found, and that happens before
                            // Add runs, so the list, the flag and the backing field all keep their
                            // earlier state.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_3", System.Windows.Application.Current.FindResource("A131").ToString());
                            // With no handler attached the entry is still listed and the flag
                            // still set; only the forward is skipped. The handler receives the
                            // resource key, not the resolved text.
                            if (AddMachineAlarm != null)
                            {
                                // Every feeder overload in this file passes "2" as the first
                                // argument; the liquid overloads pass "3".
                                AddMachineAlarm("2", "A131");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_3"))
                        {
                            // The entry is removed before the flag is recomputed on the next line,
                            // so DeputyScaleHasAlarm runs only after this key has gone from the
                            // list.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_3");
                            // The feeder flag is updated only when this setter actually removes
                            // its own entry, and stays true while another feeder overload is
                            // still listed. If the key was already absent,
                            // DeputyRealTimeValue.ScaleAlarm keeps its current value.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    // This runs on raise and on clear alike, and only after the list has been
                    // updated. The setter ignores the name and rebuilds the summary from the
                    // alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_3";
                    // The backing field is written last, so the getter reports the new state only
                    // after every step above has run. If one of them throws, for example an
                    // AddMachineAlarm handler, the old value stays stored and the next write of
                    // the same value passes the change check again; the add is then skipped
                    // because the key is already listed.
                    _DeputyMeteringOverproof_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 4 overload, message key A132 (128 + 4). Its steps and their order match
        /// scale 3, so a change to one feeder setter has to be made in the nine others as well.
        /// </summary>
        public bool DeputyMeteringOverproof_NO_4
        {
            get
            {
                return _DeputyMeteringOverproof_NO_4;
            }
            set
            {
                // Example: with the field false and the key absent, writing true lists the A132
                // text under "DeputyMeteringOverproof_NO_4", calls AddMachineAlarm("2", "A132"),
                // sets the feeder flag to true, writes ImportantMassage and stores true, in that
                // order.
                if (_DeputyMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_4", System.Windows.Application.Current.FindResource("A132").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A132");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_4");
                            // Example: with scales 4 and 7 both raised, clearing scale 4 removes
                            // only its own key and recomputes the flag from DeputyScaleHasAlarm;
                            // the flag is not simply set to false.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_4";
                    _DeputyMeteringOverproof_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 5 overload, message key A133 (128 + 5).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_5
        {
            get
            {
                return _DeputyMeteringOverproof_NO_5;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        // This check keeps Add from being called with a key already in the list,
                        // for instance one left from an earlier raise whose handler threw before
                        // the backing field was stored.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_5"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_5", System.Windows.Application.Current.FindResource("A133").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A133");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_5"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_5");
                            // DeputyScaleHasAlarm is asked only on this path, after a real
                            // removal; the raise path sets the flag to true directly without
                            // asking it.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    // ImportantMassage is written on every change, even when neither branch
                    // touched the list, such as a raise while the key is already listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_5";
                    _DeputyMeteringOverproof_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 6 overload, message key A134 (128 + 6).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_6
        {
            get
            {
                return _DeputyMeteringOverproof_NO_6;
            }
            set
            {
                // Because of this check, a clear reaches the removal code only after a raise has
                // been stored; a false reading while the field is already false never looks at the
                // list.
                if (_DeputyMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_6"))
                        {
                            // The listed text is a snapshot: it is the string A134 gives at this
                            // moment, and a later change to that resource does not alter an entry
                            // already in the list.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_6", System.Windows.Application.Current.FindResource("A134").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A134");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_6"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_6");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_6";
                    _DeputyMeteringOverproof_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 7 overload, message key A135.
        /// </summary>
        public bool DeputyMeteringOverproof_NO_7
        {
            get
            {
                return _DeputyMeteringOverproof_NO_7;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_7", System.Windows.Application.Current.FindResource("A135").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The forward sits inside the branch that lists a new entry, so a
                                // raise for a key that is already listed is not forwarded a second
                                // time.
                                AddMachineAlarm("2", "A135");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_7");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_7";
                    _DeputyMeteringOverproof_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 8 overload, message key A136 (128 + 8).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_8
        {
            get
            {
                return _DeputyMeteringOverproof_NO_8;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_8", System.Windows.Application.Current.FindResource("A136").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A136");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_8");
                            // Example: if scale 8 is the only feeder entry listed, clearing it
                            // removes that entry and the flag takes whatever DeputyScaleHasAlarm
                            // returns for a list with no feeder overload left in it.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_8";
                    _DeputyMeteringOverproof_NO_8 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 9 overload, message key A137 (128 + 9).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_9
        {
            get
            {
                return _DeputyMeteringOverproof_NO_9;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_9 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_9"))
                        {
                            // The property name is the key here and in the ContainsKey and Remove
                            // calls, so all three strings must stay identical or a clear would no
                            // longer find the entry a raise listed.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_9", System.Windows.Application.Current.FindResource("A137").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A137");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_9"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_9");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_9";
                    _DeputyMeteringOverproof_NO_9 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 10 overload, message key A138 (128 + 10).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_10
        {
            get
            {
                return _DeputyMeteringOverproof_NO_10;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_10"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_10", System.Windows.Application.Current.FindResource("A138").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The second argument is the same key passed to FindResource
                                // above, so the forwarded key and the listed text refer to the
                                // same resource.
                                AddMachineAlarm("2", "A138");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_10"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_10");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_10";
                    _DeputyMeteringOverproof_NO_10 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 11 overload, message key A139 (128 + 11).
        /// </summary>
        public bool DeputyMeteringOverproof_NO_11
        {
            get
            {
                return _DeputyMeteringOverproof_NO_11;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_11"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_11", System.Windows.Application.Current.FindResource("A139").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A139");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_11"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_11");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_11";
                    _DeputyMeteringOverproof_NO_11 = value;
                }
            }
        }

        /// <summary>
        /// Feeder scale 12 overload and the last feeder property, message key A140 (128 + 12). The
        /// liquid keys that follow start at A162, not A141.
        /// </summary>
        public bool DeputyMeteringOverproof_NO_12
        {
            get
            {
                return _DeputyMeteringOverproof_NO_12;
            }
            set
            {
                if (_DeputyMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_12"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_12", System.Windows.Application.Current.FindResource("A140").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A140");
                            }
                            //异常报警
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_12"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_12");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_12";
                    // By the time this write runs, the list and the feeder flag already reflect
                    // scale 12's new state.
                    _DeputyMeteringOverproof_NO_12 = value;
                }
            }
        }

        #endregion

        #region 液体定量传感器过载报警

        /// <summary>
        /// Liquid metering sensor 1 overload. Liquid message keys follow A(161 + n): NO_1 uses
        /// A162, NO_5 uses A166 and NO_9 uses A170. All nine liquid properties write the same
        /// LiquidRealTimeValue.ScaleAlarm.
        /// </summary>
        public bool LiquidMeteringOverproof_NO_1
        {
            get
            {
                return _LiquidMeteringOverproof_NO_1;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        // Unlike the feeder setters, the raise branch does not write the flag. The
                        // single assignment after both branches does, so the flag becomes true
                        // even when the key was already listed.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_1"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_1", System.Windows.Application.Current.FindResource("A162").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Liquid overloads pass "3" as the first argument, against "2" for
                                // the feeders.
                                AddMachineAlarm("3", "A162");
                            }
                        }
                    }
                    else
                    {
                        // Clearing an absent key leaves the list unchanged. The flag below is
                        // still updated.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_1"))
                        {
                            // The removal happens before the flag line below, so
                            // AnyMeteringOverproof is evaluated only after this entry has gone.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_1");
                        }
                    }

                    // The liquid flag works differently from the feeder flag. It follows every
                    // change of this property directly, whether or not this setter added or
                    // removed a list entry. A write of false therefore sets
                    // LiquidRealTimeValue.ScaleAlarm to false unless another liquid overload is
                    // still listed, even when this key was never listed.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    // As in the feeder setters, the list and the flag are updated before
                    // ImportantMassage is written.
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_1";
                    // As in the feeder setters, an exception above leaves the old value stored, so
                    // the same write is treated as a change again next time.
                    _LiquidMeteringOverproof_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 2 overload, message key A163 (161 + 2).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_2
        {
            get
            {
                return _LiquidMeteringOverproof_NO_2;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_2"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_2", System.Windows.Application.Current.FindResource("A163").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A163");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_2"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_2");
                        }
                    }

                    // On a raise, value is true and the || stops there, so AnyMeteringOverproof is
                    // not called and the flag is true. On a clear it is called with the shared
                    // prefix "LiquidMeteringOverproof_NO_" and its result becomes the flag.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_2";
                    _LiquidMeteringOverproof_NO_2 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 3 overload, message key A164 (161 + 3).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_3
        {
            get
            {
                return _LiquidMeteringOverproof_NO_3;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_3"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_3", System.Windows.Application.Current.FindResource("A164").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A164");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_3"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_3");
                        }
                    }

                    // Example: with sensors 3 and 5 raised, clearing sensor 3 removes its key,
                    // value is false, and the flag takes AnyMeteringOverproof's answer, read after
                    // the removal.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_3";
                    _LiquidMeteringOverproof_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 4 overload, message key A165 (161 + 4).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_4
        {
            get
            {
                return _LiquidMeteringOverproof_NO_4;
            }
            set
            {
                // An unchanged write returns at once, so AnyMeteringOverproof is not called on
                // repeated identical readings.
                if (_LiquidMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_4", System.Windows.Application.Current.FindResource("A165").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A165");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_4");
                        }
                    }

                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_4";
                    _LiquidMeteringOverproof_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 5 overload, message key A166 (161 + 5).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_5
        {
            get
            {
                return _LiquidMeteringOverproof_NO_5;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_5"))
                        {
                            // The A166 text is looked up only on a raise while the key is absent;
                            // a clear never reads the resources.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_5", System.Windows.Application.Current.FindResource("A166").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A166");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_5"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_5");
                        }
                    }

                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_5";
                    _LiquidMeteringOverproof_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 6 overload, message key A167 (161 + 6).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_6
        {
            get
            {
                return _LiquidMeteringOverproof_NO_6;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_6"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_6", System.Windows.Application.Current.FindResource("A167").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A167");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_6"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_6");
                        }
                    }

                    // Example: with sensor 6 stored as true but its entry already gone from the
                    // list, writing false skips Remove and still recomputes the flag here.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_6";
                    _LiquidMeteringOverproof_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 7 overload, message key A168 (161 + 7).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_7
        {
            get
            {
                return _LiquidMeteringOverproof_NO_7;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_7", System.Windows.Application.Current.FindResource("A168").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // The forwarded key matches the one passed to FindResource above,
                                // so both name the same resource.
                                AddMachineAlarm("3", "A168");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_7");
                        }
                    }

                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_7";
                    _LiquidMeteringOverproof_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 8 overload, message key A169 (161 + 8).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_8
        {
            get
            {
                return _LiquidMeteringOverproof_NO_8;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_8", System.Windows.Application.Current.FindResource("A169").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A169");
                            }
                        }
                    }
                    else
                    {
                        // A clear uses only ContainsKey and Remove, so it does not depend on
                        // resource A169 being present.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_8");
                        }
                    }

                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_8";
                    _LiquidMeteringOverproof_NO_8 = value;
                }
            }
        }

        /// <summary>
        /// Liquid sensor 9 overload and the last property in this file, message key A170 (161 + 9).
        /// </summary>
        public bool LiquidMeteringOverproof_NO_9
        {
            get
            {
                return _LiquidMeteringOverproof_NO_9;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_9 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_9"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_9", System.Windows.Application.Current.FindResource("A170").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A170");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_9"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_9");
                        }
                    }

                    // Each of the nine liquid setters passes this same prefix, so the call is
                    // identical across them; only value differs.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_9";
                    _LiquidMeteringOverproof_NO_9 = value;
                }
            }
        }


        #endregion
    }
}
