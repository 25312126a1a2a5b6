/*
 * Mirrors twenty-four boolean alarm flags into the ImportantAlarm table reached through
 * Business.Common.SystemClass.RealTimeValue.MachineAlarm, keyed by each flag's own property name.
 * Every setter follows the same edge-driven path: it acts only when the value changes, adds or
 * removes its entry, assigns its name to ImportantMassage, and stores the new value last. A new
 * entry is written only on a false-to-true change while the key is absent, and the entry's text
 * comes from the WPF resource named by that flag's key. HostCallLocal is the one flag that adds
 * its text without calling AddMachineAlarm. The flags never read each other, so writes may arrive
 * in any order; they meet only in the shared table, ImportantMassage and the AddMachineAlarm
 * delegate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Each flag below mirrors one alarm bit. Raising it adds the property name with its
        /// localized text to the shared ImportantAlarm list and records it through AddMachineAlarm
        /// with "0" and the resource key. Clearing it removes the entry. Both directions rebuild
        /// the summary through ImportantMassage. These setters raise no PropertyChanged themselves.
        /// </summary>
        public bool B_LineFeedOverload
        {
            // The getter returns only the stored flag and does not consult ImportantAlarm, so the
            // flag and the table can disagree if other code edits the table directly.
            get { return _B_LineFeedOverload; }
            // Worked trace with the flag false and the key absent: writing true runs
            // Add("B_LineFeedOverload", text of A189), calls AddMachineAlarm("0", "A189"), assigns
            // ImportantMassage and stores true. Writing true again changes nothing. Writing false
            // removes the entry, assigns ImportantMassage again and stores false.
            set
            {
                // The change guard makes the setter edge-triggered. A caller may write the same
                // value on every cycle, but only a transition does work, so AddMachineAlarm runs
                // at most once per false-to-true change. It also means that if the entry was
                // removed elsewhere while the flag stayed true, writing true again cannot restore
                // it; only a false write followed by a true write does.
                if (_B_LineFeedOverload != value)
                {
                    if (value)
                    {
                        // When the key is already present, both the Add and the AddMachineAlarm
                        // call are skipped. The flag is still set to true and ImportantMassage is
                        // still assigned, so an existing entry keeps its old text and no second
                        // record is made.
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LineFeedOverload") == false)
                        {
                            // FindResource throws when the key resolves to no resource, and
                            // Application.Current can be null when no WPF Application object
                            // exists. Either failure happens while the Add arguments are
                            // evaluated, so the table is left untouched, the exception leaves the
                            // setter before the field is stored, and the flag stays false for the
                            // next write to retry.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("B_LineFeedOverload", Application.Current.FindResource("A189").ToString());
                            // The first argument is "0" in every such call in this file, and the
                            // second is the same resource key used for the text just added, so the
                            // recorded key and the displayed text match. With "?.", the table is
                            // still updated when no handler is attached, but nothing is recorded.
                            AddMachineAlarm?.Invoke("0", "A189");
                        }
                    }
                    else
                    {
                        // Clearing is tolerant: if the key is already gone, nothing is removed,
                        // but ImportantMassage below still rebuilds the summary.
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LineFeedOverload") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("B_LineFeedOverload");
                        }
                    }

                    // ImportantMassage is assigned before the backing field. Any code it triggers
                    // that reads B_LineFeedOverload back therefore still sees the old value. The
                    // assignment runs on both edges, including when neither Add nor Remove ran
                    // because of the key checks.
                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "B_LineFeedOverload";
                    // Storing the value last means an exception in any earlier step leaves the
                    // flag unchanged.
                    _B_LineFeedOverload = value;
                }

            }
        }

        /// <summary>
        /// A_LinePowderPartialError uses resource A190, and the numbering does not follow
        /// declaration order. A_LineLiquidPartialError below uses A191 and B_LinePowderPartialError
        /// uses A192, so the key for a new or moved flag has to be taken from the resources rather
        /// than inferred from its neighbours.
        /// </summary>
        public bool A_LinePowderPartialError
        {
            get { return _A_LinePowderPartialError; }
            set
            {
                if (_A_LinePowderPartialError != value)
                {
                    if (value)
                    {
                        // The property name appears as a separate string literal in the
                        // ContainsKey checks, the Add, the Remove and the ImportantMassage
                        // assignment. All of them must stay identical; otherwise the entry added
                        // on the rising edge will not be found and removed on the falling edge.
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LinePowderPartialError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("A_LinePowderPartialError", Application.Current.FindResource("A190").ToString());
                            // The key passed here must equal the one given to FindResource on the
                            // line above, so the recorded alarm and the text in the table name the
                            // same condition.
                            AddMachineAlarm?.Invoke("0", "A190");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LinePowderPartialError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("A_LinePowderPartialError");
                        }
                    }

                    // ImportantMassage receives only the name of the flag that changed, not the
                    // direction of the change; the table has already been updated by this point.
                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "A_LinePowderPartialError";
                    _A_LinePowderPartialError = value;
                }

            }
        }
        /// <summary>
        /// B_LinePowderPartialError maps to A192, two steps after its A-line counterpart at A190,
        /// because A191 is taken by A_LineLiquidPartialError.
        /// </summary>
        public bool B_LinePowderPartialError
        {
            get { return _B_LinePowderPartialError; }
            set
            {
                if (_B_LinePowderPartialError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LinePowderPartialError") == false)
                        {
                            // The Add is reached only on the true branch inside the change guard,
                            // and the key is the flag's own name. A flag therefore contributes at
                            // most one entry to the table at a time.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("B_LinePowderPartialError", Application.Current.FindResource("A192").ToString());
                            AddMachineAlarm?.Invoke("0", "A192");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LinePowderPartialError") == true)
                        {
                            // Falling edge for B_LinePowderPartialError: only this flag's entry is
                            // removed, and entries belonging to other raised flags stay in the
                            // table.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("B_LinePowderPartialError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "B_LinePowderPartialError";
                    // The new value is stored only after the table and ImportantMassage have been
                    // updated, matching the order used by every flag here.
                    _B_LinePowderPartialError = value;
                }

            }
        }

        /// <summary>
        /// A_LineLiquidPartialError maps to A191, which places it between the two powder keys A190
        /// and A192.
        /// </summary>
        public bool A_LineLiquidPartialError
        {
            get { return _A_LineLiquidPartialError; }
            set
            {
                if (_A_LineLiquidPartialError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LineLiquidPartialError") == false)
                        {
                            // Trace: with the flag false and the key absent, writing true adds
                            // ("A_LineLiquidPartialError", text of A191) and records ("0",
                            // "A191"). If the resource lookup throws, neither happens and the flag
                            // stays false.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("A_LineLiquidPartialError", Application.Current.FindResource("A191").ToString());
                            AddMachineAlarm?.Invoke("0", "A191");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LineLiquidPartialError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("A_LineLiquidPartialError");
                        }
                    }

                    // Assigned on both edges, so the name reaches ImportantMassage whether this
                    // alarm was just raised or just cleared.
                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "A_LineLiquidPartialError";
                    _A_LineLiquidPartialError = value;
                }

            }
        }
        /// <summary>
        /// B_LineLiquidPartialError maps to A193, the last of the four keys A190 to A193 used by
        /// the line partial-error flags, which interleave powder and liquid rather than grouping by
        /// line.
        /// </summary>
        public bool B_LineLiquidPartialError
        {
            get { return _B_LineLiquidPartialError; }
            set
            {
                if (_B_LineLiquidPartialError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LineLiquidPartialError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("B_LineLiquidPartialError", Application.Current.FindResource("A193").ToString());
                            // Records only when this setter has itself just added the entry. An
                            // entry placed under this key by other code suppresses the record.
                            AddMachineAlarm?.Invoke("0", "A193");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("B_LineLiquidPartialError") == true)
                        {
                            // Clearing removes the entry but makes no matching call to
                            // AddMachineAlarm, so a raise is recorded and a clear is not.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("B_LineLiquidPartialError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "B_LineLiquidPartialError";
                    _B_LineLiquidPartialError = value;

                }

            }
        }
        /// <summary>
        /// HostFanOverload maps to A194 and DeputyFanOverload to A195. They are independent flags
        /// with separate keys, so raising one never adds, removes or suppresses the other's entry.
        /// </summary>
        public bool HostFanOverload
        {
            get { return _HostFanOverload; }
            set
            {
                if (_HostFanOverload != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostFanOverload") == false)
                        {
                            // The text stored is whatever the A194 resource holds at the moment of
                            // the rising edge. A later change to the application's resources does
                            // not update an entry that is already in the table.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostFanOverload", Application.Current.FindResource("A194").ToString());
                            AddMachineAlarm?.Invoke("0", "A194");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostFanOverload") == true)
                        {
                            // Falling edge: the HostFanOverload entry goes, and a later rising
                            // edge looks up the A194 text again and records again.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostFanOverload");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostFanOverload";
                    _HostFanOverload = value;

                }

            }
        }
        /// <summary>
        /// DeputyFanOverload uses A195. Like every flag here, its getter reports the last stored
        /// value, not the presence of its entry.
        /// </summary>
        public bool DeputyFanOverload
        {
            get { return _DeputyFanOverload; }
            set
            {
                if (_DeputyFanOverload != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyFanOverload") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyFanOverload", Application.Current.FindResource("A195").ToString());
                            // Skipped together with the Add when the key is already present, so a
                            // duplicate raise of DeputyFanOverload never creates a second record.
                            AddMachineAlarm?.Invoke("0", "A195");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyFanOverload") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyFanOverload");
                        }
                    }

                    // ImportantMassage is set even when the key checks made no change to the
                    // table.
                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyFanOverload";
                    _DeputyFanOverload = value;

                }

            }
        }
        /// <summary>
        /// HostDischargeError maps to A196 and HostMiddleBucketDischargeError to A197. Both can be
        /// true at once and then occupy two entries, one under each property name.
        /// </summary>
        public bool HostDischargeError
        {
            get { return _HostDischargeError; }
            set
            {
                if (_HostDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostDischargeError", Application.Current.FindResource("A196").ToString());
                            // One record per rising edge: A196 is recorded here and nowhere else
                            // in this file.
                            AddMachineAlarm?.Invoke("0", "A196");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostDischargeError";
                    // Stored last, so the flag stays false if the Add or FindResource above threw.
                    _HostDischargeError = value;

                }

            }
        }
        /// <summary>
        /// HostMiddleBucketDischargeError uses A197. Its key string is longer than the others, so a
        /// typo in any one of its four literals would leave a stale entry after the alarm clears.
        /// </summary>
        public bool HostMiddleBucketDischargeError
        {
            get { return _HostMiddleBucketDischargeError; }
            set
            {
                if (_HostMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMiddleBucketDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMiddleBucketDischargeError", Application.Current.FindResource("A197").ToString());
                            // Called after the Add, so a handler that inspects ImportantAlarm
                            // during this call already finds the HostMiddleBucketDischargeError
                            // entry.
                            AddMachineAlarm?.Invoke("0", "A197");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMiddleBucketDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMiddleBucketDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMiddleBucketDischargeError";
                    _HostMiddleBucketDischargeError = value;

                }

            }
        }
        /// <summary>
        /// DeputyDischargeError maps to A198 and DeputyMiddleBucketDischargeError to A199,
        /// following the same paired order as the host flags at A196 and A197.
        /// </summary>
        public bool DeputyDischargeError
        {
            get { return _DeputyDischargeError; }
            set
            {
                if (_DeputyDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyDischargeError", Application.Current.FindResource("A198").ToString());
                            // Records A198 only when the entry did not already exist.
                            AddMachineAlarm?.Invoke("0", "A198");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyDischargeError";
                    _DeputyDischargeError = value;

                }

            }
        }
        /// <summary>
        /// DeputyMiddleBucketDischargeError uses A199. A false write while its entry is absent
        /// still reaches ImportantMassage and stores false.
        /// </summary>
        public bool DeputyMiddleBucketDischargeError
        {
            get { return _DeputyMiddleBucketDischargeError; }
            set
            {
                if (_DeputyMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMiddleBucketDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMiddleBucketDischargeError", Application.Current.FindResource("A199").ToString());
                            // The record and the table text both use A199, so they stay consistent
                            // for this flag.
                            AddMachineAlarm?.Invoke("0", "A199");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMiddleBucketDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMiddleBucketDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMiddleBucketDischargeError";
                    _DeputyMiddleBucketDischargeError = value;

                }

            }
        }
        /// <summary>
        /// LiquidDischargeError maps to A200 and LiquidMiddleBucketDischargeError to A201,
        /// completing the discharge keys A196 to A201 in pairs of discharge and middle-bucket for
        /// host, deputy and liquid.
        /// </summary>
        public bool LiquidDischargeError
        {
            get { return _LiquidDischargeError; }
            set
            {
                if (_LiquidDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidDischargeError", Application.Current.FindResource("A200").ToString());
                            // Raised once per rising edge. Repeated true writes are stopped by the
                            // change guard before reaching this call.
                            AddMachineAlarm?.Invoke("0", "A200");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidDischargeError";
                    _LiquidDischargeError = value;

                }

            }
        }

        /// <summary>
        /// LiquidMiddleBucketDischargeError uses A201, the last of the discharge keys before the
        /// communication-error flags.
        /// </summary>
        public bool LiquidMiddleBucketDischargeError
        {
            get { return _LiquidMiddleBucketDischargeError; }
            set
            {
                if (_LiquidMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMiddleBucketDischargeError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMiddleBucketDischargeError", Application.Current.FindResource("A201").ToString());
                            // The AddMachineAlarm delegate is read at call time, so a handler
                            // attached after the entry was added does not receive a record for it.
                            AddMachineAlarm?.Invoke("0", "A201");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMiddleBucketDischargeError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMiddleBucketDischargeError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMiddleBucketDischargeError";
                    // The field is stored after ImportantMassage, so the old value is still
                    // visible to anything that assignment triggers.
                    _LiquidMiddleBucketDischargeError = value;

                }

            }
        }


        /// <summary>
        /// OneAreaMaterialBoxCommunicationError maps to A202, but
        /// TwoAreaMaterialBoxCommunicationError maps to A204, with A203 going to
        /// OneAreaValveBoxCommunicationError. The area-one keys A202 and A203 come before the
        /// area-two keys A204 and A205, while the declarations are grouped by box type.
        /// </summary>
        public bool OneAreaMaterialBoxCommunicationError
        {
            get { return _OneAreaMaterialBoxCommunicationError; }
            set
            {
                if (_OneAreaMaterialBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaMaterialBoxCommunicationError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaMaterialBoxCommunicationError", Application.Current.FindResource("A202").ToString());
                            // Records A202. The key passed here and to FindResource differs from
                            // the neighbouring flags, so copying a setter means changing both keys
                            // together.
                            AddMachineAlarm?.Invoke("0", "A202");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaMaterialBoxCommunicationError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaMaterialBoxCommunicationError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaMaterialBoxCommunicationError";
                    _OneAreaMaterialBoxCommunicationError = value;

                }

            }
        }
        /// <summary>
        /// TwoAreaMaterialBoxCommunicationError uses A204, not A203, as the key ordering above
        /// shows.
        /// </summary>
        public bool TwoAreaMaterialBoxCommunicationError
        {
            get { return _TwoAreaMaterialBoxCommunicationError; }
            set
            {
                if (_TwoAreaMaterialBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaMaterialBoxCommunicationError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaMaterialBoxCommunicationError", Application.Current.FindResource("A204").ToString());
                            // The A204 record pairs with the A204 text added just before it.
                            AddMachineAlarm?.Invoke("0", "A204");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaMaterialBoxCommunicationError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaMaterialBoxCommunicationError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaMaterialBoxCommunicationError";
                    _TwoAreaMaterialBoxCommunicationError = value;

                }

            }
        }

        /// <summary>
        /// OneAreaValveBoxCommunicationError uses A203, the key that falls between the two
        /// material-box keys.
        /// </summary>
        public bool OneAreaValveBoxCommunicationError
        {
            get { return _OneAreaValveBoxCommunicationError; }
            set
            {
                if (_OneAreaValveBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaValveBoxCommunicationError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaValveBoxCommunicationError", Application.Current.FindResource("A203").ToString());
                            // Records A203 only when this setter has just added the
                            // OneAreaValveBoxCommunicationError entry.
                            AddMachineAlarm?.Invoke("0", "A203");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaValveBoxCommunicationError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaValveBoxCommunicationError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaValveBoxCommunicationError";
                    _OneAreaValveBoxCommunicationError = value;

                }

            }
        }
        /// <summary>
        /// TwoAreaValveBoxCommunicationError uses A205, the last of the communication-error keys.
        /// </summary>
        public bool TwoAreaValveBoxCommunicationError
        {
            get { return _TwoAreaValveBoxCommunicationError; }
            set
            {
                if (_TwoAreaValveBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaValveBoxCommunicationError") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaValveBoxCommunicationError", Application.Current.FindResource("A205").ToString());
                            // Records A205. Each of the four communication flags records under its
                            // own key, so two failing boxes yield two records.
                            AddMachineAlarm?.Invoke("0", "A205");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaValveBoxCommunicationError") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaValveBoxCommunicationError");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaValveBoxCommunicationError";
                    _TwoAreaValveBoxCommunicationError = value;

                }

            }
        }
        /// <summary>
        /// HostCallLocal maps to A228. Unlike every other flag in this file, its true branch only
        /// adds the table entry and never calls AddMachineAlarm, so raising it puts the text into
        /// ImportantAlarm without producing a machine alarm record.
        /// </summary>
        public bool HostCallLocal
        {
            get { return _HostCallLocal; }
            set
            {
                if (_HostCallLocal != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCallLocal") == false)
                        {
                            // The only Add in this file with no AddMachineAlarm call after it; the
                            // rest of the setter, including the clear branch and the
                            // ImportantMassage assignment, matches the other flags.
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostCallLocal", Application.Current.FindResource("A228").ToString());
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCallLocal") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostCallLocal");
                        }
                    }

                    // HostCallLocal still reaches ImportantMassage on both edges even though it is
                    // never recorded.
                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostCallLocal";
                    _HostCallLocal = value;

                }

            }
        }
        /// <summary>
        /// RubberEmergencyStop uses A219, which begins a run of keys A219 through A224 that does
        /// follow declaration order down to RubberDeliveryScrap.
        /// </summary>
        public bool RubberEmergencyStop
        {
            get { return _RubberEmergencyStop; }
            set
            {
                if (_RubberEmergencyStop != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberEmergencyStop") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberEmergencyStop", Application.Current.FindResource("A219").ToString());
                            // Records A219 on the rising edge. The falling edge later removes the
                            // entry but leaves the record untouched.
                            AddMachineAlarm?.Invoke("0", "A219");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberEmergencyStop") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberEmergencyStop");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberEmergencyStop";
                    _RubberEmergencyStop = value;

                }

            }
        }
        /// <summary>
        /// RubberMotorOverload1, 2 and 3 map to A220, A221 and A222 in order. Each has its own
        /// entry keyed by its own name, so two overloaded motors give two entries and two records.
        /// </summary>
        public bool RubberMotorOverload1
        {
            get { return _RubberMotorOverload1; }
            set
            {
                if (_RubberMotorOverload1 != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload1") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberMotorOverload1", Application.Current.FindResource("A220").ToString());
                            // Records A220, the first of the three motor-overload keys.
                            AddMachineAlarm?.Invoke("0", "A220");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload1") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberMotorOverload1");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberMotorOverload1";
                    _RubberMotorOverload1 = value;

                }

            }
        }
        /// <summary>
        /// RubberMotorOverload2 uses A221. Its entry is independent of motors 1 and 3, so clearing
        /// it leaves theirs in place.
        /// </summary>
        public bool RubberMotorOverload2
        {
            get { return _RubberMotorOverload2; }
            set
            {
                if (_RubberMotorOverload2 != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload2") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberMotorOverload2", Application.Current.FindResource("A221").ToString());
                            // Records A221 only when the RubberMotorOverload2 entry was just
                            // added.
                            AddMachineAlarm?.Invoke("0", "A221");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload2") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberMotorOverload2");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberMotorOverload2";
                    _RubberMotorOverload2 = value;

                }

            }
        }
        /// <summary>
        /// RubberMotorOverload3 uses A222, the last of the motor keys.
        /// </summary>
        public bool RubberMotorOverload3
        {
            get { return _RubberMotorOverload3; }
            set
            {
                if (_RubberMotorOverload3 != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload3") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberMotorOverload3", Application.Current.FindResource("A222").ToString());
                            // Records A222. A true write while the key is already present makes no
                            // record.
                            AddMachineAlarm?.Invoke("0", "A222");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMotorOverload3") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberMotorOverload3");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberMotorOverload3";
                    _RubberMotorOverload3 = value;

                }

            }
        }

        /// <summary>
        /// RubberScrap uses A223 and RubberDeliveryScrap uses A224. They are separate flags, so
        /// both can be active at once with two table entries.
        /// </summary>
        public bool RubberScrap
        {
            get { return _RubberScrap; }
            set
            {
                if (_RubberScrap != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberScrap") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberScrap", Application.Current.FindResource("A223").ToString());
                            // Records A223 on the rising edge of RubberScrap.
                            AddMachineAlarm?.Invoke("0", "A223");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberScrap") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberScrap");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberScrap";
                    _RubberScrap = value;

                }

            }
        }

        /// <summary>
        /// RubberDeliveryScrap uses A224, the last key in the run that starts at A219.
        /// </summary>
        public bool RubberDeliveryScrap
        {
            get { return _RubberDeliveryScrap; }
            set
            {
                if (_RubberDeliveryScrap != value)
                {
                    if (value)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberDeliveryScrap") == false)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberDeliveryScrap", Application.Current.FindResource("A224").ToString());
                            // Records A224 only on a false-to-true change with the key absent,
                            // like the other recorded flags.
                            AddMachineAlarm?.Invoke("0", "A224");
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberDeliveryScrap") == true)
                        {
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberDeliveryScrap");
                        }
                    }

                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberDeliveryScrap";
                    // Stored after the table update and the ImportantMassage assignment, so a
                    // throw in either leaves RubberDeliveryScrap at its old value and the next
                    // differing write repeats the whole sequence.
                    _RubberDeliveryScrap = value;

                }

            }
        }
    }
}
