/*
 * Mirrors alarm bits into the shared MachineAlarm state on SystemClass.RealTimeValue, with one
 * boolean property per alarm and a setter that acts only when the value changes. A rising value
 * adds an ImportantAlarm entry keyed by the property's own name, with text looked up from
 * application resources. The first time that entry is added, the alarm is also reported once
 * through AddMachineAlarm, if a handler is attached. A falling value removes the entry, and every
 * change then writes the property name to ImportantMassage before the backing field is updated.
 * The host and Deputy overweight alarms also keep a per-scale ScaleAlarm flag, set on raise and
 * recomputed by MainScaleHasAlarm or DeputyScaleHasAlarm on clear, while the Liquid alarms leave
 * both flags alone.
 */
using AutoWeighingSystem.Business.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// LiquidStressShortage raises with resource key A155 and passes "0" as the first
        /// AddMachineAlarm argument, as LiquidEmergencyStop does; the other four Liquid alarms pass
        /// "3".
        /// </summary>
        public bool LiquidStressShortage
        {
            get
            {
                return this._LiquidStressShortage;
            }
            set
            {
                // The comparison is with the backing field, so writing the same value again does
                // nothing. A caller that writes true on every cycle adds and reports the alarm
                // only on the first write, and a later write of false is the only thing that
                // clears it.
                if (this._LiquidStressShortage != value)
                {
                    if (value)
                    {
                        // ContainsKey guards the Add, so an entry already listed under this key by
                        // other code is kept as it is. In that case nothing is reported, yet the
                        // backing field still becomes true below.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidStressShortage"))
                        {
                            // The text is read from application resources when the alarm is
                            // raised, so the entry holds the text of A155 as it was at that
                            // moment. Application.FindResource throws when the key cannot be
                            // found; the entry is then not added and the backing field keeps its
                            // old value.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidStressShortage", App.Current.FindResource("A155").ToString());
                            // AddMachineAlarm is optional. With no handler attached the alarm is
                            // still listed and only the report is skipped, and the report is tied
                            // to the call that actually adds the entry.
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("0", "A155");
                        }
                    }
                    else
                    {
                        // The entry is removed only if it is present. A clear that finds no entry
                        // still writes ImportantMassage and still sets the backing field to false.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidStressShortage"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidStressShortage");
                    }
                    // ImportantMassage is written on both raise and clear and always gets this
                    // property's own name, which its setter ignores: it rebuilds the summary from
                    // the alarms still listed. For example, raising HostMeteringOverproof_NO_3 and
                    // then clearing LiquidScrap leaves the NO_3 text in the summary, as that entry is
                    // still listed. It is written before the backing field, so any code this
                    // assignment triggers that reads LiquidStressShortage still sees the previous
                    // value.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidStressShortage";
                    this._LiquidStressShortage = value;
                }
            }
        }

        /// <summary>
        /// LiquidSaidReadValueOverRange follows the same pattern with key A156 and first argument
        /// "3". Raising or clearing it touches neither the host nor the Deputy ScaleAlarm flag.
        /// </summary>
        public bool LiquidSaidReadValueOverRange
        {
            get
            {
                return this._LiquidSaidReadValueOverRange;
            }
            set
            {
                // If the field is already true but other code removed the entry, writing true
                // again changes nothing here, because the test looks at the field and not at
                // ImportantAlarm. The entry comes back only after a false and then a true.
                if (this._LiquidSaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidSaidReadValueOverRange"))
                        {
                            // Key and resource differ: the entry is keyed by the property name and
                            // its text comes from A156.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidSaidReadValueOverRange", App.Current.FindResource("A156").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("3", "A156");
                        }
                    }
                    else
                    {
                        // Clearing removes just this key, and any other alarms in ImportantAlarm
                        // stay listed.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidSaidReadValueOverRange"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidSaidReadValueOverRange");
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidSaidReadValueOverRange";
                    this._LiquidSaidReadValueOverRange = value;
                }
            }
        }

        /// <summary>
        /// LiquidCommunicationAnomaly uses resource A157 and first argument "3", and it leaves both
        /// ScaleAlarm flags alone.
        /// </summary>
        public bool LiquidCommunicationAnomaly
        {
            get
            {
                return this._LiquidCommunicationAnomaly;
            }
            set
            {
                if (this._LiquidCommunicationAnomaly != value)
                {
                    // Only true on a changed value reaches the raise branch; false on a changed
                    // value always takes the clear branch below.
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidCommunicationAnomaly"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidCommunicationAnomaly", App.Current.FindResource("A157").ToString());
                            // The report runs after the entry is in ImportantAlarm, so a handler
                            // that reads that collection already finds LiquidCommunicationAnomaly
                            // there.
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("3", "A157");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidCommunicationAnomaly"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidCommunicationAnomaly");
                    }
                    // On clear the entry is already gone when this write happens, and on raise it
                    // is already present.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidCommunicationAnomaly";
                    this._LiquidCommunicationAnomaly = value;
                }
            }
        }

        /// <summary>
        /// LiquidEmergencyStop uses resource A158 and, like LiquidStressShortage, passes "0" to
        /// AddMachineAlarm rather than "3".
        /// </summary>
        public bool LiquidEmergencyStop
        {
            get
            {
                return this._LiquidEmergencyStop;
            }
            set
            {
                if (this._LiquidEmergencyStop != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidEmergencyStop"))
                        {
                            // The text for A158 is fixed when the alarm is raised. Changing the
                            // resource later does not alter an entry that is already listed.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidEmergencyStop", App.Current.FindResource("A158").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("0", "A158");
                        }
                    }
                    else
                    {
                        // A clear removes the entry without reporting anything through
                        // AddMachineAlarm, because only raises are reported.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidEmergencyStop"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidEmergencyStop");
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidEmergencyStop";
                    this._LiquidEmergencyStop = value;
                }
            }
        }

        /// <summary>
        /// LiquidScrap uses resource A159 and first argument "3".
        /// </summary>
        public bool LiquidScrap
        {
            get
            {
                return this._LiquidScrap;
            }
            set
            {
                if (this._LiquidScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidScrap"))
                        {
                            // The Add is reached only when the key is absent, so a key listed
                            // twice never reaches the dictionary.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidScrap", App.Current.FindResource("A159").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("3", "A159");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidScrap"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidScrap");
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidScrap";
                    // The field is written last. The getter therefore shows the new state only
                    // after the collection and ImportantMassage writes succeed, and if one of them
                    // throws, the next write of the same value runs the whole setter again.
                    this._LiquidScrap = value;
                }
            }
        }

        /// <summary>
        /// The key is spelled exactly like the property, lower-case m included. The raise and clear
        /// branches must use the same spelling, or a clear would not find the entry that was
        /// raised.
        /// </summary>
        public bool LiquidmiddleBucketScrap
        {
            get
            {
                return this._LiquidmiddleBucketScrap;
            }
            set
            {
                if (this._LiquidmiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidmiddleBucketScrap"))
                        {
                            // Resource A160 is used with first argument "3", the last of the
                            // Liquid alarms.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidmiddleBucketScrap", App.Current.FindResource("A160").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("3", "A160");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidmiddleBucketScrap"))
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidmiddleBucketScrap");
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidmiddleBucketScrap";
                    this._LiquidmiddleBucketScrap = value;
                }
            }
        }

        /// <summary>
        /// HostMeteringOverproof_NO_1 is the first of twelve host overweight alarms, each passing
        /// "1" to AddMachineAlarm. NO_n uses resource A(094+n): for example, NO_1 maps to A095,
        /// NO_7 to A101 and NO_12 to A106.
        /// </summary>
        public bool HostMeteringOverproof_NO_1
        {
            get
            {
                return _HostMeteringOverproof_NO_1;
            }

            set
            {
                if (_HostMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_1"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_1", App.Current.FindResource("A095").ToString());
                            // Unlike NO_2 to NO_12, this property sets ScaleAlarm before
                            // AddMachineAlarm runs, so a handler for NO_1 already sees
                            // HostRealTimeValue.ScaleAlarm as true. For the other eleven, the
                            // handler runs first.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A095");
                        }
                    }
                    else
                    {
                        // ScaleAlarm is recomputed only inside this check. A clear that finds no
                        // entry leaves HostRealTimeValue.ScaleAlarm as it was.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_1"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_1");
                            // The flag is not simply reset to false. MainScaleHasAlarm decides its
                            // value, and it is called only after this key has left ImportantAlarm.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_1";
                    _HostMeteringOverproof_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// NO_2 uses resource A096.
        /// </summary>
        public bool HostMeteringOverproof_NO_2
        {
            get
            {
                return _HostMeteringOverproof_NO_2;
            }

            set
            {
                if (_HostMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_2", App.Current.FindResource("A096").ToString());
                            // Here the report comes before the ScaleAlarm write, which is the
                            // reverse of NO_1.
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A096");
                            // HostRealTimeValue.ScaleAlarm is one flag written by all twelve host
                            // overweight properties. It stays true while any of them still has
                            // its own entry listed.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_2");
                            // Same order as every host clear: remove the key first, then let
                            // MainScaleHasAlarm set the flag.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_2";
                    _HostMeteringOverproof_NO_2 = value;
                }
            }
        }

        /// <summary>
        /// NO_3 uses resource A097 with first argument "1".
        /// </summary>
        public bool HostMeteringOverproof_NO_3
        {
            get
            {
                return _HostMeteringOverproof_NO_3;
            }

            set
            {
                if (_HostMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_3"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_3", App.Current.FindResource("A097").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A097");
                            // This is set only when the entry is newly added, so an entry that was
                            // already listed does not set the flag again.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_3"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_3");
                            // The recompute runs only when an entry was actually removed.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_3";
                    _HostMeteringOverproof_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// NO_4 uses resource A098.
        /// </summary>
        public bool HostMeteringOverproof_NO_4
        {
            get
            {
                return _HostMeteringOverproof_NO_4;
            }

            set
            {
                if (_HostMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_4"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_4", App.Current.FindResource("A098").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A098");
                            // This is the same HostRealTimeValue.ScaleAlarm flag that NO_1 to
                            // NO_12 all write.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_4"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_4");
                            // The flag is recomputed rather than cleared, so it is
                            // MainScaleHasAlarm that can turn it off.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_4";
                    _HostMeteringOverproof_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// NO_5 uses resource A099.
        /// </summary>
        public bool HostMeteringOverproof_NO_5
        {
            get
            {
                return _HostMeteringOverproof_NO_5;
            }

            set
            {
                if (_HostMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_5"))
                        {
                            // The text is fixed at raise time from A099.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_5", App.Current.FindResource("A099").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A099");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_5"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_5");
                            // A clear that finds no entry skips this line, and the flag keeps its
                            // current value.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_5";
                    _HostMeteringOverproof_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// NO_6 uses resource A100, since 094 plus 6 is 100.
        /// </summary>
        public bool HostMeteringOverproof_NO_6
        {
            get
            {
                return _HostMeteringOverproof_NO_6;
            }

            set
            {
                if (_HostMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_6"))
                        {
                            // A100 is looked up before the Add. If the lookup throws, nothing is
                            // listed and the field stays false.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_6", App.Current.FindResource("A100").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A100");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_6"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_6");
                            // Host clears never touch DeputyRealTimeValue.ScaleAlarm.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_6";
                    _HostMeteringOverproof_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// NO_7 uses resource A101.
        /// </summary>
        public bool HostMeteringOverproof_NO_7
        {
            get
            {
                return _HostMeteringOverproof_NO_7;
            }

            set
            {
                if (_HostMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_7"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_7", App.Current.FindResource("A101").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A101");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_7"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_7");
                            // This recompute happens after the removal, as in every host clear.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_7";
                    _HostMeteringOverproof_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// NO_8 uses resource A102.
        /// </summary>
        public bool HostMeteringOverproof_NO_8
        {
            get
            {
                return _HostMeteringOverproof_NO_8;
            }

            set
            {
                if (_HostMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_8"))
                        {
                            // The key is the property name, and the text comes from A102.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_8", App.Current.FindResource("A102").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A102");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_8"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_8");
                            // MainScaleHasAlarm sets the host flag once NO_8's key is gone.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_8";
                    _HostMeteringOverproof_NO_8 = value;
                }
            }
        }

        /// <summary>
        /// NO_9 uses resource A103.
        /// </summary>
        public bool HostMeteringOverproof_NO_9
        {
            get
            {
                return _HostMeteringOverproof_NO_9;
            }

            set
            {
                if (_HostMeteringOverproof_NO_9 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_9"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_9", App.Current.FindResource("A103").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A103");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_9"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_9");
                            // The recompute happens only when an entry was removed.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_9";
                    _HostMeteringOverproof_NO_9 = value;
                }
            }
        }

        /// <summary>
        /// NO_10 uses resource A104. Its key differs from NO_1's only by the trailing digits, so
        /// each lookup matches the full string.
        /// </summary>
        public bool HostMeteringOverproof_NO_10
        {
            get
            {
                return _HostMeteringOverproof_NO_10;
            }

            set
            {
                if (_HostMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_10"))
                        {
                            // A104 is read when the alarm is raised.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_10", App.Current.FindResource("A104").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A104");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_10");
                            // The flag is recomputed after the removal.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_10";
                    _HostMeteringOverproof_NO_10 = value;
                }
            }
        }

        /// <summary>
        /// NO_11 uses resource A105.
        /// </summary>
        public bool HostMeteringOverproof_NO_11
        {
            get
            {
                return _HostMeteringOverproof_NO_11;
            }

            set
            {
                if (_HostMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_11"))
                        {
                            // The entry is keyed by "HostMeteringOverproof_NO_11", with text from
                            // A105.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_11", App.Current.FindResource("A105").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A105");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_11");
                            // A clear that finds no entry leaves the flag untouched.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_11";
                    _HostMeteringOverproof_NO_11 = value;
                }
            }
        }

        /// <summary>
        /// NO_12 is the last host alarm and uses resource A106, the upper end of the A095 to A106
        /// range.
        /// </summary>
        public bool HostMeteringOverproof_NO_12
        {
            get
            {
                return _HostMeteringOverproof_NO_12;
            }

            set
            {
                if (_HostMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_12"))
                        {
                            // The text is fixed from A106 when the alarm is raised.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMeteringOverproof_NO_12", App.Current.FindResource("A106").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("1", "A106");
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMeteringOverproof_NO_12");
                            // Every one of the twelve host clears ends with this same
                            // MainScaleHasAlarm call.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMeteringOverproof_NO_12";
                    // The field changes last, after ImportantMassage.
                    _HostMeteringOverproof_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// The Deputy overweight alarms use resources A129 and A130 and pass "2" as the first
        /// argument. They drive DeputyRealTimeValue.ScaleAlarm instead of the host flag, so host
        /// and Deputy alarms never change each other's flag.
        /// </summary>
        public bool DeputyMeteringOverproof_NO_1
        {
            get
            {
                return _DeputyMeteringOverproof_NO_1;
            }

            set
            {
                if (_DeputyMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_1"))
                        {
                            // The text is read from A129 when the alarm is raised.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_1", App.Current.FindResource("A129").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("2", "A129");
                            // As with host NO_2 to NO_12, the report runs before this flag is set.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_1"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_1");
                            // DeputyScaleHasAlarm, not MainScaleHasAlarm, decides the Deputy flag.
                            // It is called only after this key has been removed.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    // Written on both raise and clear, like every other alarm, so the summary
                    // lists auxiliary and host alarms alike.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_1";
                    _DeputyMeteringOverproof_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// DeputyMeteringOverproof_NO_2 uses resource A130 with first argument "2".
        /// </summary>
        public bool DeputyMeteringOverproof_NO_2
        {
            get
            {
                return _DeputyMeteringOverproof_NO_2;
            }

            set
            {
                if (_DeputyMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMeteringOverproof_NO_2", App.Current.FindResource("A130").ToString());
                            if (AddMachineAlarm != null)
                                AddMachineAlarm("2", "A130");
                            // The flag is set only when the entry is newly added.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_2"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMeteringOverproof_NO_2");
                            // A clear that finds no entry leaves DeputyRealTimeValue.ScaleAlarm as
                            // it was.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMeteringOverproof_NO_2";
                    // The field is written last, so it holds the old value while the collection,
                    // flag and ImportantMassage writes run.
                    _DeputyMeteringOverproof_NO_2 = value;
                }
            }
        }
    }
}
