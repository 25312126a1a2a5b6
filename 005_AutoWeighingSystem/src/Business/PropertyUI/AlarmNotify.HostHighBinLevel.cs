/*
 * Turns boolean alarm flags into entries in the shared RealTimeValue.MachineAlarm.ImportantAlarm
 * dictionary. There are three liquid metering points (NO_10 to NO_12), twelve main spiral storage
 * buckets and five deputy ones. Every setter follows the same path. A write that does not change
 * the flag does nothing. On a rise it adds a localized message keyed by the property name and
 * calls AddMachineAlarm with a category and a resource key. On a fall it removes that entry. Then
 * it assigns ImportantMassage and stores the flag last. The three liquid setters also write the
 * shared ScaleAlarm flag before the summary; the bin setters leave it alone.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    //报警信息
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 报警信号定义

        /// <summary>
        /// The getter returns only the backing field, not the dictionary. If other code removes the
        /// ImportantAlarm entry, this property still reads true until a false is written here. Flag
        /// changes need to go through this setter so the list and the flag move together.
        /// </summary>
        public bool LiquidMeteringOverproof_NO_10
        {
            get
            {
                return _LiquidMeteringOverproof_NO_10;
            }
            set
            {
                // Only a change of value does any work. A source that writes the same bit on every
                // poll adds and notifies once per rise. Writing true, true, true, false runs the
                // raise branch once and then the clear branch once; the two middle writes stop at
                // this test.
                if (_LiquidMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        // Dictionary.Add throws ArgumentException for a key already present, so
                        // this test keeps a raise from failing when the entry is already listed.
                        // It also means AddMachineAlarm fires only when this setter inserts the
                        // entry. If the key was put there by other code, the flag still turns true
                        // but no notification goes out.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_10"))
                        {
                            // The text is read from the application resources under A171 at the
                            // moment of the raise and stored as a string, so the listed entry
                            // keeps the wording found then. FindResource throws when the key is
                            // missing, and the call needs Application.Current. If it throws,
                            // nothing below runs and the backing field keeps false, so the next
                            // write of true tries the whole raise again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_10", Application.Current.FindResource("A171").ToString());

                            // The handler gets the category "3" and the resource key, not the
                            // looked-up text. The null-conditional call is a no-op when no handler
                            // is attached. It runs only after the entry is in the dictionary, and
                            // a fall makes no call at all.
                            AddMachineAlarm?.Invoke("3", "A171");
                        }
                    }
                    else
                    {
                        // A fall removes by the same literal used on the raise, so the two strings
                        // must match exactly. Dictionary.Remove on a missing key just returns
                        // false, so a clear for an entry already gone passes quietly.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_10"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_10");
                        }
                    }
                    // ScaleAlarm is one flag shared by every liquid scale, NO_1 to NO_12, and each
                    // of them writes it here from its own new value and the entries still listed.
                    // The flag is therefore true while any of them is still over tolerance.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    // ImportantMassage is written on both raise and clear. Its setter ignores the
                    // key and rebuilds the summary from the alarms still in ImportantAlarm, so
                    // after a clear the alarm just removed is left out.
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_10";
                    // The backing field is assigned last, after the dictionary, ScaleAlarm and
                    // summary updates. While those run, the getter still returns the old value. An
                    // exception among them leaves the flag unchanged, so the same value is applied
                    // again on the next write.
                    _LiquidMeteringOverproof_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// Same raise and clear path as NO_10, with the same category "3" but its own dictionary
        /// key and resource key.
        /// </summary>
        public bool LiquidMeteringOverproof_NO_11
        {
            get
            {
                return _LiquidMeteringOverproof_NO_11;
            }
            set
            {
                // A repeated write of the current value returns here, so neither the dictionary
                // nor ScaleAlarm is touched.
                if (_LiquidMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_11"))
                        {
                            // If A172 is missing from the resources, this throws before Add runs,
                            // so the dictionary and the flag both stay as they were.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_11", Application.Current.FindResource("A172").ToString());
                            // The three liquid points use A171, A172 and A173 in order. A new
                            // point therefore needs its own resource key as well as its own
                            // dictionary key and backing field.
                            AddMachineAlarm?.Invoke("3", "A172");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_11"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_11");
                        }
                    }
                    // This writes the same shared ScaleAlarm as NO_10, so a clear here sets it
                    // false only when no other liquid entry is listed.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_11";
                    // Until this line runs, code reached from the summary write that reads
                    // LiquidMeteringOverproof_NO_11 still gets the previous flag.
                    _LiquidMeteringOverproof_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// Last of the three liquid points, with A173 and category "3". A new liquid point would
        /// copy its ScaleAlarm line too, since the bin setters below do not write it.
        /// </summary>
        public bool LiquidMeteringOverproof_NO_12
        {
            get
            {
                return _LiquidMeteringOverproof_NO_12;
            }
            set
            {
                if (_LiquidMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        // With NO_10 already listed, raising NO_12 adds a second entry under its
                        // own key. Both messages then stay listed until each one clears on its
                        // own.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_12"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMeteringOverproof_NO_12", Application.Current.FindResource("A173").ToString());
                            // Like the other liquid raises, this reports category "3", which
                            // separates these from the bin alarms that report "1".
                            AddMachineAlarm?.Invoke("3", "A173");
                        }
                    }
                    else
                    {
                        // Clearing NO_12 removes only its own entry, and the other liquid entries
                        // stay in the dictionary.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_12"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMeteringOverproof_NO_12");
                        }
                    }
                    // This writes the same shared ScaleAlarm as NO_10. It stays true while any
                    // liquid entry is listed.
                    RealTimeValue.LiquidRealTimeValue.ScaleAlarm = value || AnyMeteringOverproof("LiquidMeteringOverproof_NO_");
                    RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMeteringOverproof_NO_12";
                    // Stored after the summary, as in every setter here.
                    _LiquidMeteringOverproof_NO_12 = value;
                }
            }
        }

        //主仓
        public bool HostSpiralStorageBucketHighbinlevel_01
        {
            // First of twelve main bin high-level flags. They follow the liquid pattern with
            // category "1" and resource keys A606 to A617, but never touch ScaleAlarm. A bin alarm
            // shows up only in ImportantAlarm, the summary and the handler call.
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_01;
            }
            set
            {
                // While the bin stays high, repeated true writes stop here and add nothing.
                if (_HostSpiralStorageBucketHighbinlevel_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_01"))
                        {
                            // The entry key is the property name, and its text comes from resource
                            // A606, looked up now and kept as a string.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_01", Application.Current.FindResource("A606").ToString());
                            // Category "1" is passed by every bin alarm, main and deputy alike, so
                            // the category alone does not tell a main bin from a deputy bin; the
                            // resource key does.
                            AddMachineAlarm?.Invoke("1", "A606");
                        }
                    }
                    else
                    {
                        // A fall takes the entry out so the summary built just below no longer
                        // includes bin 01.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_01");
                        }
                    }

                    // Set after the entry is added or removed, so the summary is rebuilt from the
                    // dictionary in its new state.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_01";
                    // The flag is stored only once the dictionary and summary are done, so a throw
                    // above leaves it at its old value.
                    _HostSpiralStorageBucketHighbinlevel_01 = value;
                }
            }
        }
        /// <summary>
        /// Second main bin, resource key A607, otherwise the same path as bin 01.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_02
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_02;
            }
            set
            {
                // A write of false while the field is already false returns here and never touches
                // the dictionary.
                if (_HostSpiralStorageBucketHighbinlevel_02 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_02"))
                        {
                            // The ContainsKey test above keeps Add from throwing if bin 02 is
                            // already listed; in that case the handler call below is skipped too.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_02", Application.Current.FindResource("A607").ToString());
                            // Raises only; the clear branch below sends nothing to
                            // AddMachineAlarm.
                            AddMachineAlarm?.Invoke("1", "A607");
                        }
                    }
                    else
                    {
                        // If the entry was removed elsewhere after the raise, this clear still
                        // passes the change test and just skips the removal.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_02");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_02";
                    // Written last, so the getter and the dictionary agree once the setter returns
                    // normally.
                    _HostSpiralStorageBucketHighbinlevel_02 = value;
                }
            }
        }
        /// <summary>
        /// Third main bin, resource key A608.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_03
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_03;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_03"))
                        {
                            // Each main bin has its own resource key, A606 for bin 01 up to A617
                            // for bin 12; bin 03 uses A608.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_03", Application.Current.FindResource("A608").ToString());
                            AddMachineAlarm?.Invoke("1", "A608");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_03");
                        }
                    }

                    // Runs on both edges, so a clear of bin 03 also refreshes the summary.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_03";
                    _HostSpiralStorageBucketHighbinlevel_03 = value;
                }
            }
        }
        /// <summary>
        /// Fourth main bin, resource key A609.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_04
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_04;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_04 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_04"))
                        {
                            // A missing A609 resource throws here, before the entry is added or
                            // the handler called.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_04", Application.Current.FindResource("A609").ToString());
                            AddMachineAlarm?.Invoke("1", "A609");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_04"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_04");
                        }
                    }

                    // The ImportantAlarm key is the property name itself. ImportantMassage is
                    // passed the same string but ignores it, so only the key strings must change
                    // together if the property is renamed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_04";
                    // The flag changes only after the summary line, matching the other setters.
                    _HostSpiralStorageBucketHighbinlevel_04 = value;
                }
            }
        }
        /// <summary>
        /// Fifth main bin, resource key A610.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_05
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_05;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_05 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_05"))
                        {
                            // Example: raising bins 04 and 05 in turn leaves two entries, one per
                            // property name, each with its own text.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_05", Application.Current.FindResource("A610").ToString());
                            // Reports A610 with category "1"; the handler is not called again
                            // while the entry stays listed.
                            AddMachineAlarm?.Invoke("1", "A610");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_05"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_05");
                        }
                    }

                    // The summary is rebuilt after bin 05's entry changes, so it covers bin 05
                    // together with any other alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_05";
                    _HostSpiralStorageBucketHighbinlevel_05 = value;
                }
            }
        }
        /// <summary>
        /// Sixth main bin, resource key A611.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_06
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_06;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_06 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_06"))
                        {
                            // Text for bin 06 comes from A611.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_06", Application.Current.FindResource("A611").ToString());
                            AddMachineAlarm?.Invoke("1", "A611");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_06"))
                        {
                            // Removing only this key leaves other bins' entries in place.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_06");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_06";
                    _HostSpiralStorageBucketHighbinlevel_06 = value;
                }
            }
        }
        /// <summary>
        /// Seventh main bin, resource key A612.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_07
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_07;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_07 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_07"))
                        {
                            // The text is read once at raise time, so the listed entry keeps the
                            // wording that was in the resources when bin 07 rose.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_07", Application.Current.FindResource("A612").ToString());
                            AddMachineAlarm?.Invoke("1", "A612");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_07"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_07");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_07";
                    // Stored after the dictionary and summary work, so a retry follows any failure
                    // above.
                    _HostSpiralStorageBucketHighbinlevel_07 = value;
                }
            }
        }
        /// <summary>
        /// Eighth main bin, resource key A613.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_08
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_08;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_08 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_08"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_08", Application.Current.FindResource("A613").ToString());
                            // Passes the resource key A613 rather than the text, so the handler
                            // can look it up itself.
                            AddMachineAlarm?.Invoke("1", "A613");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_08"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_08");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_08";
                    _HostSpiralStorageBucketHighbinlevel_08 = value;
                }
            }
        }
        /// <summary>
        /// Ninth main bin, resource key A614.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_09
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_09;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_09 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_09"))
                        {
                            // Guarded Add: a second raise while bin 09's entry is still listed is
                            // skipped along with its notification.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_09", Application.Current.FindResource("A614").ToString());
                            AddMachineAlarm?.Invoke("1", "A614");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_09"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_09");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_09";
                    _HostSpiralStorageBucketHighbinlevel_09 = value;
                }
            }
        }
        /// <summary>
        /// Tenth main bin, resource key A615.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_10
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_10;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_10 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_10"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_10", Application.Current.FindResource("A615").ToString());
                            // Category "1", key A615; this call is made only when the entry was
                            // newly inserted.
                            AddMachineAlarm?.Invoke("1", "A615");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_10"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_10");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_10";
                    _HostSpiralStorageBucketHighbinlevel_10 = value;
                }
            }
        }
        /// <summary>
        /// Eleventh main bin, resource key A616.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_11
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_11;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_11 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_11"))
                        {
                            // Bin 11's entry key must match the literal in the clear branch below,
                            // or a clear would leave the entry listed.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_11", Application.Current.FindResource("A616").ToString());
                            AddMachineAlarm?.Invoke("1", "A616");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_11"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_11");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_11";
                    _HostSpiralStorageBucketHighbinlevel_11 = value;
                }
            }
        }
        /// <summary>
        /// Last main bin, resource key A617; the deputy bins continue from A618.
        /// </summary>
        public bool HostSpiralStorageBucketHighbinlevel_12
        {
            get
            {
                return _HostSpiralStorageBucketHighbinlevel_12;
            }
            set
            {
                if (_HostSpiralStorageBucketHighbinlevel_12 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_12"))
                        {
                            // A617 is the last main bin resource key used here.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSpiralStorageBucketHighbinlevel_12", Application.Current.FindResource("A617").ToString());
                            AddMachineAlarm?.Invoke("1", "A617");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSpiralStorageBucketHighbinlevel_12"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSpiralStorageBucketHighbinlevel_12");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "HostSpiralStorageBucketHighbinlevel_12";
                    // Field written last, as in bins 01 to 11.
                    _HostSpiralStorageBucketHighbinlevel_12 = value;
                }
            }
        }

        //副塔
        public bool DeputySpiralStorageBucketHighbinlevel_01
        {
            // First of five deputy bin flags, with resource keys A618 to A622 and category "1".
            // They take the same path as the main bins and do not write ScaleAlarm.
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_01;
            }
            set
            {
                // Only a change of value reaches the dictionary; repeated writes of the same value
                // return here.
                if (_DeputySpiralStorageBucketHighbinlevel_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_01"))
                        {
                            // The deputy keys carry the Deputy prefix, so they never collide with
                            // the main bin keys in the shared dictionary even though both use _01
                            // to _05.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_01", Application.Current.FindResource("A618").ToString());
                            // The handler sees category "1", as for main bins, with A618 telling
                            // it this is deputy bin 01.
                            AddMachineAlarm?.Invoke("1", "A618");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_01");
                        }
                    }

                    // As with the main bins, this rebuilds the summary on clear as well as on
                    // raise, and leaves ScaleAlarm alone.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_01";
                    // Stored after the summary, so code run by the summary write still reads the
                    // old flag.
                    _DeputySpiralStorageBucketHighbinlevel_01 = value;
                }
            }
        }
        /// <summary>
        /// Second deputy bin, resource key A619.
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_02
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_02;
            }
            set
            {
                if (_DeputySpiralStorageBucketHighbinlevel_02 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_02"))
                        {
                            // The text comes from A619, looked up when the raise happens.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_02", Application.Current.FindResource("A619").ToString());
                            AddMachineAlarm?.Invoke("1", "A619");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_02");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_02";
                    // Written last, so an exception above leaves the flag free to retry.
                    _DeputySpiralStorageBucketHighbinlevel_02 = value;
                }
            }
        }
        /// <summary>
        /// Third deputy bin, resource key A620.
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_03
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_03;
            }
            set
            {
                if (_DeputySpiralStorageBucketHighbinlevel_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_03"))
                        {
                            // Guarded by ContainsKey, so a duplicate raise neither throws nor
                            // notifies twice.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_03", Application.Current.FindResource("A620").ToString());
                            AddMachineAlarm?.Invoke("1", "A620");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_03");
                        }
                    }

                    // Refreshes the summary on both edges for deputy bin 03.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_03";
                    _DeputySpiralStorageBucketHighbinlevel_03 = value;
                }
            }
        }
        /// <summary>
        /// Fourth deputy bin, resource key A621.
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_04
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_04;
            }
            set
            {
                if (_DeputySpiralStorageBucketHighbinlevel_04 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_04"))
                        {
                            // A missing A621 resource throws before the entry is added, and the
                            // flag stays unchanged.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_04", Application.Current.FindResource("A621").ToString());
                            AddMachineAlarm?.Invoke("1", "A621");
                        }
                    }
                    else
                    {
                        // Clears only deputy bin 04's entry; main bin 04 under its own key is
                        // untouched.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_04"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_04");
                        }
                    }

                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_04";
                    _DeputySpiralStorageBucketHighbinlevel_04 = value;
                }
            }
        }
        /// <summary>
        /// Fifth and last deputy bin, resource key A622.
        /// </summary>
        public bool DeputySpiralStorageBucketHighbinlevel_05
        {
            get
            {
                return _DeputySpiralStorageBucketHighbinlevel_05;
            }
            set
            {
                if (_DeputySpiralStorageBucketHighbinlevel_05 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_05"))
                        {
                            // A622 is the last resource key in this sequence; a sixth deputy bin
                            // would need its own key and backing field.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySpiralStorageBucketHighbinlevel_05", Application.Current.FindResource("A622").ToString());
                            // The last raise notification here, with category "1" and key A622; a
                            // fall makes no call.
                            AddMachineAlarm?.Invoke("1", "A622");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySpiralStorageBucketHighbinlevel_05"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySpiralStorageBucketHighbinlevel_05");
                        }
                    }

                    // Rebuilt after the add or remove, so the summary reflects deputy bin 05's new
                    // state.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputySpiralStorageBucketHighbinlevel_05";
                    // The flag is stored last, completing the same order every setter here keeps.
                    _DeputySpiralStorageBucketHighbinlevel_05 = value;
                }
            }
        }

        #endregion
    }
}
