/*
 * Turns writes to 22 bool fault properties into updates of the shared ImportantAlarm dictionary,
 * keyed by the property name and holding the translated text for that fault. A writer, such as a
 * polling loop, sets a property. The setter compares the value with its backing field and acts
 * only on a change. On a rising edge it adds the entry and calls AddMachineAlarm. On a falling
 * edge it removes the entry. On either edge it assigns ImportantMassage and only then stores the
 * new value. The getters just return the stored bits, and these setters raise no PropertyChanged
 * themselves.
 */
using System.Collections.Generic;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify:System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Each property mirrors one fault signal. Setting it true lists the fault's translated
        /// text in RealTimeValue.MachineAlarm.ImportantAlarm under the property name and reports it
        /// through AddMachineAlarm. Setting it false removes the entry. Every property below
        /// follows this pattern and differs only in the key string and the resource key. The key
        /// string must match in ContainsKey, Add and Remove, or a cleared fault
        /// stays listed or a raised one is listed twice under different names.
        /// </summary>
        public  bool TwoAreaLowDataLevel_NO_12
        {
            set
            {
                // This comparison is the edge detection. Example: writes of false, true, true,
                // false give one Add, one AddMachineAlarm call, one Remove and two
                // ImportantMassage assignments. The second true equals the stored value, so it
                // skips everything below.
                if (_TwoAreaLowDataLevel_NO_12 != value)
                {
                    if (value)
                    {
                        // The key check keeps Dictionary.Add from throwing ArgumentException when
                        // the entry already exists, for example if other code added the same key.
                        // In that case AddMachineAlarm is not called, yet the backing field still
                        // becomes true below.
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_12"))
                        {
                            // FindResource resolves the text at raise time, and the entry keeps
                            // that string. A later change of the loaded resources does not rewrite
                            // an entry already listed. If the key cannot be found, FindResource
                            // throws, the backing field keeps its old value, and the next true
                            // write tries again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLowDataLevel_NO_12", Application.Current.FindResource("A152").ToString());
                            // The handler gets the resource key, not the resolved text. Each of
                            // the 22 properties passes the same fixed first argument "0". With no
                            // handler attached, the null-conditional call skips reporting, but the
                            // dictionary entry is still added.
                            AddMachineAlarm?.Invoke("0", "A152");
                        }
                    }
                    else
                    {
                        // Clearing removes the entry under this name whoever added it, so an entry
                        // put there by other code is dropped as well. Nothing is reported to
                        // AddMachineAlarm on the falling edge.
                        if(RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_12"))
                        {
                            // After this removal the fault no longer appears in the list, so the
                            // summary that ImportantMassage below rebuilds leaves it out.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_12");
                        }
                    }
                    // This is set on both raise and clear, to the same name. The setter ignores
                    // the name and rebuilds the summary from the dictionary, already updated
                    // above. A write of an unchanged value skips this, so
                    // repeated reads of a steady signal leave it alone.
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLowDataLevel_NO_12";
                    // The new value is stored last. If the dictionary, the resource lookup, the
                    // handler or the ImportantMassage setter throws, the old value stays, and the
                    // same write counts as a change again next time.
                    _TwoAreaLowDataLevel_NO_12 = value;
                }
            }
            // Only the cached bit is returned, not a lookup in ImportantAlarm. If other code adds
            // or removes this key, the getter and the dictionary can disagree.
            get
            {
                return _TwoAreaLowDataLevel_NO_12;
            }
        }
        /// <summary>
        /// First of eight numbered properties, NO_1 to NO_8, whose resource keys run A207 to A214
        /// in step with the number. A ninth would need its own backing field, one key string used
        /// in all four places and its own resource key.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_1
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_1 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_1"))
                        {
                            // The literal key equals the property name here, in the check, in
                            // Remove and in ImportantMassage. Renaming the property leaves these
                            // strings as they are, and all four must change together.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_1", Application.Current.FindResource("A207").ToString());
                            // The handler receives "A207", the same resource key used for the
                            // lookup on the line above. Keep the two in step so the reported key
                            // and the listed text describe the same fault.
                            AddMachineAlarm?.Invoke("0", "A207");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_1"))
                        {
                            // Only the dictionary entry goes; whatever AddMachineAlarm recorded on
                            // the raise is not told of the clear by this setter.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_1"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_1";
                    _TwoAreaLiquidLowDataLevel_NO_1 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_1;
            }
        }

        /// <summary>
        /// Resource key A208. The numbered properties share nothing but the dictionary, so any
        /// number of them can be listed at once as separate entries.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_2
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_2 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_2"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_2", Application.Current.FindResource("A208").ToString());
                            // Example: with NO_1 already raised, setting this true grows
                            // ImportantAlarm from one entry to two and makes a second
                            // AddMachineAlarm call, this time with "A208".
                            AddMachineAlarm?.Invoke("0", "A208");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_2"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_2");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_2";
                    // Assigned after ImportantMassage, as in every property here. While the
                    // ImportantMassage setter runs, this getter still returns the previous value.
                    _TwoAreaLiquidLowDataLevel_NO_2 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_2;
            }
        }
        /// <summary>
        /// Resource key A209. A true write while the entry already exists from another source
        /// stores true without adding or reporting anything.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_3
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_3 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_3"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_3", Application.Current.FindResource("A209").ToString());
                            AddMachineAlarm?.Invoke("0", "A209");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_3"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_3"); ;
                        }
                    }
                    // Reached on both edges, so a raise that found the entry already present still
                    // assigns ImportantMassage even though the dictionary did not change.
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_3";
                    _TwoAreaLiquidLowDataLevel_NO_3 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_3;
            }
        }
        /// <summary>
        /// Resource key A210. The dictionary is keyed by the name string. If two properties shared
        /// a key string, the second raise would be skipped without a report, and either clear would
        /// drop the single shared entry.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_4
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_4 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_4", Application.Current.FindResource("A210").ToString());
                            AddMachineAlarm?.Invoke("0", "A210");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_4"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_4"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_4";
                    _TwoAreaLiquidLowDataLevel_NO_4 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_4;
            }
        }
        /// <summary>
        /// Resource key A211. The entry stores the resolved text, not "A211". Code that needs the
        /// key gets it only through AddMachineAlarm.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_5
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_5 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_5"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_5", Application.Current.FindResource("A211").ToString());
                            AddMachineAlarm?.Invoke("0", "A211");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_5"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_5"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_5";
                    _TwoAreaLiquidLowDataLevel_NO_5 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_5;
            }
        }
        /// <summary>
        /// Resource key A212. If the backing field starts false, a first write of false is not a
        /// change and does nothing, not even the ImportantMassage assignment.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_6
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_6 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_6"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_6", Application.Current.FindResource("A212").ToString());
                            AddMachineAlarm?.Invoke("0", "A212");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_6"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_6");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_6";
                    _TwoAreaLiquidLowDataLevel_NO_6 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_6;
            }
        }

        /// <summary>
        /// Resource key A213. Like the others, this setter touches shared state: the dictionary,
        /// ImportantMassage and the handler. Writing it also affects what is listed for every other
        /// property.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_7
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_7 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_7", Application.Current.FindResource("A213").ToString());
                            AddMachineAlarm?.Invoke("0", "A213");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_7"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_7");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_7";
                    _TwoAreaLiquidLowDataLevel_NO_7 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_7;
            }
        }
        /// <summary>
        /// Resource key A214, the last of the numbered run that began with A207 for NO_1.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_8
        {
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_8 != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_8", Application.Current.FindResource("A214").ToString());
                            AddMachineAlarm?.Invoke("0", "A214");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_8"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_8");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaLiquidLowDataLevel_NO_8";
                    // Because the store comes last, an exception thrown by a subscriber to
                    // AddMachineAlarm leaves this property false while the entry stays in the
                    // dictionary. A retried true write then finds the key and stores true without
                    // reporting again.
                    _TwoAreaLiquidLowDataLevel_NO_8 = value;
                }
            }
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_8;
            }
        }
        /// <summary>
        /// Resource key A182. The keys for this group do not continue the numbered run. The string
        /// passed to FindResource and AddMachineAlarm is the only link between the property and its
        /// text, so check it against the resources when editing.
        /// </summary>
        public bool OneAreaControlBoxError
        {
            set
            {
                if (_OneAreaControlBoxError != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaControlBoxError"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaControlBoxError", Application.Current.FindResource("A182").ToString());
                            AddMachineAlarm?.Invoke("0", "A182");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaControlBoxError"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaControlBoxError"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaControlBoxError";
                    _OneAreaControlBoxError = value;
                }
            }
            get
            {
                return _OneAreaControlBoxError;
            }
        }
        /// <summary>
        /// Resource key A183. The matching area-two property uses A216, a separate key, so the two
        /// can be listed together.
        /// </summary>
        public bool OneAreaVibrationMotorOverload
        {
            set
            {
                if (_OneAreaVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaVibrationMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaVibrationMotorOverload", Application.Current.FindResource("A183").ToString());
                            AddMachineAlarm?.Invoke("0", "A183");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaVibrationMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaVibrationMotorOverload");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaVibrationMotorOverload";
                    _OneAreaVibrationMotorOverload = value;
                }
            }
            get
            {
                return _OneAreaVibrationMotorOverload;
            }
        }
        /// <summary>
        /// Resource key A184. The matching area-two property uses A217.
        /// </summary>
        public bool OneAreaStirMotorOverload
        {
            set
            {
                if (_OneAreaStirMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaStirMotorOverload", Application.Current.FindResource("A184").ToString());
                            AddMachineAlarm?.Invoke("0", "A184");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaStirMotorOverload");
                        }
                    }
                    // Set only after the dictionary has been updated on this edge, so whatever
                    // ImportantMassage reads sees the entry already present or already gone.
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaStirMotorOverload";
                    _OneAreaStirMotorOverload = value;
                }
            }
            get
            {
                return _OneAreaStirMotorOverload;
            }
        }
        /// <summary>
        /// Resource key A185. The matching area-two property uses A218.
        /// </summary>
        public bool OneAreaOilingMotorOverload
        {
            set
            {
                if (_OneAreaOilingMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaOilingMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaOilingMotorOverload", Application.Current.FindResource("A185").ToString());
                            AddMachineAlarm?.Invoke("0", "A185");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaOilingMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaOilingMotorOverload"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaOilingMotorOverload";
                    _OneAreaOilingMotorOverload = value;
                }
            }
            get
            {
                return _OneAreaOilingMotorOverload;
            }
        }

        /// <summary>
        /// Resource key A226, with the next property on A227. The dictionary key strings for the
        /// two differ only in "One" and "Two", so a copy-and-edit that misses one of the four
        /// literals would mix their entries.
        /// </summary>
        public bool DustCollectorMotorOfZoneOneOverload
        {
            set
            {
                if (_DustCollectorMotorOfZoneOneOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneOneOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DustCollectorMotorOfZoneOneOverload", Application.Current.FindResource("A226").ToString());
                            AddMachineAlarm?.Invoke("0", "A226");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneOneOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DustCollectorMotorOfZoneOneOverload"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DustCollectorMotorOfZoneOneOverload";
                    _DustCollectorMotorOfZoneOneOverload = value;
                }
            }
            get
            {
                return _DustCollectorMotorOfZoneOneOverload;
            }
        }
        /// <summary>
        /// Resource key A227. Its entry is independent of the zone-one entry above, so clearing one
        /// leaves the other listed.
        /// </summary>
        public bool DustCollectorMotorOfZoneTwoOverload
        {
            set
            {
                if (_DustCollectorMotorOfZoneTwoOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneTwoOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DustCollectorMotorOfZoneTwoOverload", Application.Current.FindResource("A227").ToString());
                            AddMachineAlarm?.Invoke("0", "A227");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneTwoOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DustCollectorMotorOfZoneTwoOverload"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "DustCollectorMotorOfZoneTwoOverload";
                    _DustCollectorMotorOfZoneTwoOverload = value;
                }
            }
            get
            {
                return _DustCollectorMotorOfZoneTwoOverload;
            }
        }
        /// <summary>
        /// Resource key A215. This property and the three after it use A215 to A218 in order.
        /// </summary>
        public bool TwoAreaControlBoxError
        {
            set
            {
                if (_TwoAreaControlBoxError != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaControlBoxError"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaControlBoxError", Application.Current.FindResource("A215").ToString());
                            AddMachineAlarm?.Invoke("0", "A215");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaControlBoxError"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaControlBoxError"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaControlBoxError";
                     
                    // Stored after the ImportantMassage assignment on the line above it, which
                    // keeps the same order as every other property.
                    _TwoAreaControlBoxError = value;
                }
            }
            get
            {
                return _TwoAreaControlBoxError;
            }
        }
        /// <summary>
        /// Resource key A216, the counterpart of A183 used by the area-one property.
        /// </summary>
        public bool TwoAreaVibrationMotorOverload
        {
            set
            {
                if (_TwoAreaVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaVibrationMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaVibrationMotorOverload", Application.Current.FindResource("A216").ToString());
                            AddMachineAlarm?.Invoke("0", "A216");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaVibrationMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaVibrationMotorOverload");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaVibrationMotorOverload";
                    _TwoAreaVibrationMotorOverload = value;
                }
            }
            get
            {
                return _TwoAreaVibrationMotorOverload;
            }
        }
        /// <summary>
        /// Resource key A217, the counterpart of A184.
        /// </summary>
        public bool TwoAreaStirMotorOverload
        {
            set
            {
                if (_TwoAreaStirMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaStirMotorOverload", Application.Current.FindResource("A217").ToString());
                            AddMachineAlarm?.Invoke("0", "A217");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaStirMotorOverload");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaStirMotorOverload";
                    _TwoAreaStirMotorOverload = value;
                }
            }
            get
            {
                return _TwoAreaStirMotorOverload;
            }
        }
        /// <summary>
        /// Resource key A218, the counterpart of A185.
        /// </summary>
        public bool TwoAreaOilingMotorOverload
        {
            set
            {
                if (_TwoAreaOilingMotorOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaOilingMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaOilingMotorOverload", Application.Current.FindResource("A218").ToString());
                            AddMachineAlarm?.Invoke("0", "A218");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaOilingMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaOilingMotorOverload"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaOilingMotorOverload";
                    _TwoAreaOilingMotorOverload = value;
                }
            }
            get
            {
                return _TwoAreaOilingMotorOverload;
            }
        }
        /// <summary>
        /// Resource key A186. The area-two counterpart on the next property uses A187, the adjacent
        /// key.
        /// </summary>
        public bool OneAreaPrecipitronFull
        {
            set
            {
                if (_OneAreaPrecipitronFull != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaPrecipitronFull"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("OneAreaPrecipitronFull", Application.Current.FindResource("A186").ToString());
                            AddMachineAlarm?.Invoke("0", "A186");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("OneAreaPrecipitronFull"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("OneAreaPrecipitronFull");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "OneAreaPrecipitronFull";
                    _OneAreaPrecipitronFull = value;
                }
            }
            get
            {
                return _OneAreaPrecipitronFull;
            }
        }
        /// <summary>
        /// Resource key A187. Raising both this and the area-one property leaves two entries in
        /// ImportantAlarm, one under each name.
        /// </summary>
        public bool TwoAreaPrecipitronFull
        {
            set
            {
                if (_TwoAreaPrecipitronFull != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaPrecipitronFull"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TwoAreaPrecipitronFull", Application.Current.FindResource("A187").ToString());
                            AddMachineAlarm?.Invoke("0", "A187");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TwoAreaPrecipitronFull"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TwoAreaPrecipitronFull"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TwoAreaPrecipitronFull";
                    _TwoAreaPrecipitronFull = value;
                }
            }
            get
            {
                return _TwoAreaPrecipitronFull;
            }
        }
        /// <summary>
        /// Resource key A188, the last key of the run that starts at A182. The underscore in the
        /// name is part of the dictionary key and must appear the same in all four literals.
        /// </summary>
        public bool A_LineFeedOverload
        {
            set
            {
                if (_A_LineFeedOverload != value)
                {
                    if (value)
                    {
                        if(!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LineFeedOverload"))
                        {
                            // Example: the first true write adds the key "A_LineFeedOverload" with
                            // the text found under A188 and reports "A188". A later false write
                            // removes that key and reports nothing.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("A_LineFeedOverload", Application.Current.FindResource("A188").ToString());
                            AddMachineAlarm?.Invoke("0", "A188");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("A_LineFeedOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("A_LineFeedOverload"); ;
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "A_LineFeedOverload";
                    // As elsewhere, this stored bit is what the getter returns, and the next write
                    // is compared against it to decide whether anything happens.
                    _A_LineFeedOverload = value;
                }
            }
            get
            {
                return _A_LineFeedOverload;
            }
        }
    }
}
