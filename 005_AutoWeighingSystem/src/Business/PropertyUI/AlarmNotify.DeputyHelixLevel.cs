/*
 * Keeps a shared table of active important alarms in step with boolean flags: the DeputyHelix
 * high- and low-level flags and the main and deputy inverter overload flags. A setter acts only
 * when its flag actually changes. A rise adds an entry keyed by the property name, holding
 * localized text from the application resources, and fires AddMachineAlarm. A fall removes that
 * entry. Either way, the property name is then written to ImportantMassage, and only after that is
 * the backing field updated. The two inverter flags also drive ScaleAlarm on the host or deputy
 * real-time values, all of which live in SystemClass.RealTimeValue and are shared with other code.
 */
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    //报警
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 重大报警信息

        #region 辅机螺旋

        /// <summary>
        /// Sets and clears the TheDeputyHelixHighLevel_05 entry, which uses resource A464. Every
        /// DeputyHelix property below follows this same sequence and differs only in its key string
        /// and resource key.
        /// </summary>
        public bool TheDeputyHelixHighLevel_05
        {
            // Returns the last accepted write, not whether ImportantAlarm holds the key. If other
            // code removes the entry, this getter still reports true.
            get => _TheDeputyHelixHighLevel_05;
            set
            {
                // Repeated writes of the same value do nothing, so a poller can assign every
                // cycle. For example, the writes true, true, true, false give one Add with one
                // notification, then one Remove, and ImportantMassage is written only twice.
                if (_TheDeputyHelixHighLevel_05 != value)
                {
                    // Raise path. The false branch below is the only way this setter takes the
                    // entry out again.
                    if (value == true)
                    {
                        // Guards the Add, which for a Dictionary would throw on a duplicate key.
                        // If some other code already inserted this key, the raise adds nothing and
                        // sends no AddMachineAlarm, but ImportantMassage and the field are still
                        // updated.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_05"))
                        {
                            // FindResource throws when the key is not in the application
                            // resources. The entry is then not added and the field keeps false, so
                            // the next write of true tries again. The stored text is the string
                            // looked up at raise time.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_05",
                                Application.Current.FindResource("A464").ToString());
                            // Runs after the entry is added, so handlers already see it in
                            // ImportantAlarm. Handlers get "1" and the resource key, not the
                            // localized text. With no handler attached, the null-conditional call
                            // does nothing.
                            AddMachineAlarm?.Invoke("1", "A464");
                        }
                    }
                    else
                    {
                        // Clear path. It removes the entry only when it is present and sends no
                        // AddMachineAlarm, so listeners hear about raises only.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_05"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_05");
                        }
                    }

                    // Written on both raise and clear, so it names the flag that changed most
                    // recently, not the alarm that is still active. Clearing _05 leaves
                    // "TheDeputyHelixHighLevel_05" here even though its entry is gone.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_05";
                    // Updated last. If any earlier step throws, the field stays unchanged and the
                    // change guard lets the same write be retried.
                    _TheDeputyHelixHighLevel_05 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_06 with resource A465. The key string appears four times, in
        /// ContainsKey, Add, Remove and ImportantMassage, and nothing ties those to the property
        /// name, so a rename must change all four.
        /// </summary>
        public bool TheDeputyHelixHighLevel_06
        {
            get => _TheDeputyHelixHighLevel_06;
            set
            {
                // Same change guard: only a transition false→true or true→false reaches the
                // dictionary.
                if (_TheDeputyHelixHighLevel_06 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_06"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_06",
                                Application.Current.FindResource("A465").ToString());
                            // Fires once per transition to true, and only when the key was absent.
                            AddMachineAlarm?.Invoke("1", "A465");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_06"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_06");
                        }
                    }

                    // The last flag to change, among all properties in this class, wins this
                    // shared field.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_06";
                    _TheDeputyHelixHighLevel_06 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_07 with resource A466. High-level resource numbers run 463
        /// plus the suffix, so _07 gives 463 + 7 = 470? No: 463 + 7 = 466, matching A466 here.
        /// </summary>
        public bool TheDeputyHelixHighLevel_07
        {
            get => _TheDeputyHelixHighLevel_07;
            set
            {
                if (_TheDeputyHelixHighLevel_07 != value)
                {
                    if (value == true)
                    {
                        // Skips both the Add and the notification when the entry is already
                        // listed.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_07",
                                Application.Current.FindResource("A466").ToString());
                            AddMachineAlarm?.Invoke("1", "A466");
                        }
                    }
                    else
                    {
                        // Removing leaves the entries of every other alarm in ImportantAlarm
                        // untouched.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_07");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_07";
                    _TheDeputyHelixHighLevel_07 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_08 with resource A467 (463 + 8).
        /// </summary>
        public bool TheDeputyHelixHighLevel_08
        {
            get => _TheDeputyHelixHighLevel_08;
            set
            {
                if (_TheDeputyHelixHighLevel_08 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_08"))
                        {
                            // The text is looked up under A467 while the dictionary key is the
                            // property name, so ImportantAlarm maps property names to display
                            // text.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_08",
                                Application.Current.FindResource("A467").ToString());
                            AddMachineAlarm?.Invoke("1", "A467");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_08"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_08");
                        }
                    }

                    // Written even if the Remove above found nothing to remove.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_08";
                    _TheDeputyHelixHighLevel_08 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_09 with resource A468 (463 + 9).
        /// </summary>
        public bool TheDeputyHelixHighLevel_09
        {
            get => _TheDeputyHelixHighLevel_09;
            set
            {
                if (_TheDeputyHelixHighLevel_09 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_09"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_09",
                                Application.Current.FindResource("A468").ToString());
                            // The first argument is "1", the same as for the main inverter below.
                            // Only TheDeputyInverterOverload passes "2".
                            AddMachineAlarm?.Invoke("1", "A468");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_09"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_09");
                        }
                    }

                    // Assigned before the backing field, so code reacting to ImportantMassage
                    // still reads the old value from this property.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_09";
                    _TheDeputyHelixHighLevel_09 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_10 with resource A469 (463 + 10).
        /// </summary>
        public bool TheDeputyHelixHighLevel_10
        {
            get => _TheDeputyHelixHighLevel_10;
            set
            {
                if (_TheDeputyHelixHighLevel_10 != value)
                {
                    if (value == true)
                    {
                        // A true write after a missed false, with the key still present, leaves
                        // the table as it is.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_10",
                                Application.Current.FindResource("A469").ToString());
                            AddMachineAlarm?.Invoke("1", "A469");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_10");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_10";
                    _TheDeputyHelixHighLevel_10 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_11 with resource A470 (463 + 11).
        /// </summary>
        public bool TheDeputyHelixHighLevel_11
        {
            get => _TheDeputyHelixHighLevel_11;
            set
            {
                if (_TheDeputyHelixHighLevel_11 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_11",
                                Application.Current.FindResource("A470").ToString());
                            // The resource key passed here must match the one used for the lookup
                            // two lines up, or listeners and the table will disagree.
                            AddMachineAlarm?.Invoke("1", "A470");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_11");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_11";
                    _TheDeputyHelixHighLevel_11 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixHighLevel_12 with resource A471 (463 + 12), the last of the high-level
        /// run.
        /// </summary>
        public bool TheDeputyHelixHighLevel_12
        {
            get => _TheDeputyHelixHighLevel_12;
            set
            {
                if (_TheDeputyHelixHighLevel_12 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixHighLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixHighLevel_12",
                                Application.Current.FindResource("A471").ToString());
                            AddMachineAlarm?.Invoke("1", "A471");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixHighLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixHighLevel_12");
                        }
                    }

                    // Same rule: the name of the last flag to change, not of the last one raised.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixHighLevel_12";
                    _TheDeputyHelixHighLevel_12 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_01 with resource A472. Low-level numbers continue after the
        /// high-level run at 471 plus the suffix, so _01 gives 472 and _12 gives 483.
        /// </summary>
        public bool TheDeputyHelixLowLevel_01
        {
            get => _TheDeputyHelixLowLevel_01;
            set
            {
                if (_TheDeputyHelixLowLevel_01 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_01"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_01",
                                Application.Current.FindResource("A472").ToString());
                            // Uses "1" like every other DeputyHelix flag.
                            AddMachineAlarm?.Invoke("1", "A472");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_01"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_01");
                        }
                    }

                    // Raises and clears from low-level flags overwrite high-level names here and
                    // the reverse, since all of them share one field.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_01";
                    _TheDeputyHelixLowLevel_01 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_02 with resource A473 (471 + 2).
        /// </summary>
        public bool TheDeputyHelixLowLevel_02
        {
            get => _TheDeputyHelixLowLevel_02;
            set
            {
                if (_TheDeputyHelixLowLevel_02 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_02"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_02",
                                Application.Current.FindResource("A473").ToString());
                            AddMachineAlarm?.Invoke("1", "A473");
                        }
                    }
                    else
                    {
                        // A false write when the key is absent still passes the change guard and
                        // still rewrites ImportantMassage.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_02"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_02");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_02";
                    _TheDeputyHelixLowLevel_02 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_03 with resource A474 (471 + 3).
        /// </summary>
        public bool TheDeputyHelixLowLevel_03
        {
            get => _TheDeputyHelixLowLevel_03;
            set
            {
                if (_TheDeputyHelixLowLevel_03 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_03"))
                        {
                            // The lookup runs only on a real rise with the key absent, so a
                            // missing resource fails at raise time, not at startup.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_03",
                                Application.Current.FindResource("A474").ToString());
                            AddMachineAlarm?.Invoke("1", "A474");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_03"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_03");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_03";
                    _TheDeputyHelixLowLevel_03 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_04 with resource A475 (471 + 4).
        /// </summary>
        public bool TheDeputyHelixLowLevel_04
        {
            get => _TheDeputyHelixLowLevel_04;
            set
            {
                if (_TheDeputyHelixLowLevel_04 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_04"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_04",
                                Application.Current.FindResource("A475").ToString());
                            AddMachineAlarm?.Invoke("1", "A475");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_04"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_04");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_04";
                    // Stored only after the table and ImportantMassage are updated.
                    _TheDeputyHelixLowLevel_04 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_05 with resource A476 (471 + 5).
        /// </summary>
        public bool TheDeputyHelixLowLevel_05
        {
            get => _TheDeputyHelixLowLevel_05;
            set
            {
                if (_TheDeputyHelixLowLevel_05 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_05"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_05",
                                Application.Current.FindResource("A476").ToString());
                            // The notification runs inside the setter, so a handler that throws
                            // stops the setter before ImportantMassage and the field are written,
                            // even though the entry is already added.
                            AddMachineAlarm?.Invoke("1", "A476");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_05"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_05");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_05";
                    _TheDeputyHelixLowLevel_05 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_06 with resource A477 (471 + 6).
        /// </summary>
        public bool TheDeputyHelixLowLevel_06
        {
            get => _TheDeputyHelixLowLevel_06;
            set
            {
                if (_TheDeputyHelixLowLevel_06 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_06"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_06",
                                Application.Current.FindResource("A477").ToString());
                            AddMachineAlarm?.Invoke("1", "A477");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_06"))
                        {
                            // Only this key is removed, so other raised DeputyHelix alarms stay
                            // listed.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_06");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_06";
                    _TheDeputyHelixLowLevel_06 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_07 with resource A478 (471 + 7).
        /// </summary>
        public bool TheDeputyHelixLowLevel_07
        {
            get => _TheDeputyHelixLowLevel_07;
            set
            {
                if (_TheDeputyHelixLowLevel_07 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_07",
                                Application.Current.FindResource("A478").ToString());
                            AddMachineAlarm?.Invoke("1", "A478");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_07"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_07");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_07";
                    _TheDeputyHelixLowLevel_07 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_08 with resource A479 (471 + 8).
        /// </summary>
        public bool TheDeputyHelixLowLevel_08
        {
            get => _TheDeputyHelixLowLevel_08;
            set
            {
                if (_TheDeputyHelixLowLevel_08 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_08"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_08",
                                Application.Current.FindResource("A479").ToString());
                            AddMachineAlarm?.Invoke("1", "A479");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_08"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_08");
                        }
                    }

                    // Same shared field as every other flag in this class.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_08";
                    _TheDeputyHelixLowLevel_08 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_09 with resource A480 (471 + 9).
        /// </summary>
        public bool TheDeputyHelixLowLevel_09
        {
            get => _TheDeputyHelixLowLevel_09;
            set
            {
                if (_TheDeputyHelixLowLevel_09 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_09"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_09",
                                Application.Current.FindResource("A480").ToString());
                            AddMachineAlarm?.Invoke("1", "A480");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_09"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_09");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_09";
                    _TheDeputyHelixLowLevel_09 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_10 with resource A481 (471 + 10).
        /// </summary>
        public bool TheDeputyHelixLowLevel_10
        {
            get => _TheDeputyHelixLowLevel_10;
            set
            {
                if (_TheDeputyHelixLowLevel_10 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_10",
                                Application.Current.FindResource("A481").ToString());
                            AddMachineAlarm?.Invoke("1", "A481");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_10"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_10");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_10";
                    _TheDeputyHelixLowLevel_10 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_11 with resource A482 (471 + 11).
        /// </summary>
        public bool TheDeputyHelixLowLevel_11
        {
            get => _TheDeputyHelixLowLevel_11;
            set
            {
                if (_TheDeputyHelixLowLevel_11 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_11",
                                Application.Current.FindResource("A482").ToString());
                            AddMachineAlarm?.Invoke("1", "A482");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_11"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_11");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_11";
                    _TheDeputyHelixLowLevel_11 = value;
                }
            }
        }

        /// <summary>
        /// Key TheDeputyHelixLowLevel_12 with resource A483 (471 + 12), the last of the low-level
        /// run.
        /// </summary>
        public bool TheDeputyHelixLowLevel_12
        {
            get => _TheDeputyHelixLowLevel_12;
            set
            {
                if (_TheDeputyHelixLowLevel_12 != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyHelixLowLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyHelixLowLevel_12",
                                Application.Current.FindResource("A483").ToString());
                            AddMachineAlarm?.Invoke("1", "A483");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyHelixLowLevel_12"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyHelixLowLevel_12");
                        }
                    }

                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyHelixLowLevel_12";
                    // Last write of the low-level run. After it, the getter reports the new state.
                    _TheDeputyHelixLowLevel_12 = value;
                }
            }
        }

        #endregion

        #region 主副机变频器

        /// <summary>
        /// 主机变频器过载报警
        /// </summary>
        public bool TheMainInverterOverload
        {
            // Returns the backing field only and does not consult ImportantAlarm.
            get { return _TheMainInverterOverload; }
            set
            {
                // Same change guard as the DeputyHelix flags, so ScaleAlarm below is touched only
                // on a real transition.
                if (_TheMainInverterOverload != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainInverterOverload"))
                        {
                            // The key TheMainInverterOverload uses resource A416, which lies
                            // outside the A464–A483 DeputyHelix range.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainInverterOverload",
                                Application.Current.FindResource("A416").ToString());
                            // Set true only when the entry is newly added. If the key was already
                            // present, ScaleAlarm is left as it was.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            // Passes "1", the same as the DeputyHelix flags, and is called after
                            // ScaleAlarm is already true.
                            AddMachineAlarm?.Invoke("1", "A416");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheMainInverterOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainInverterOverload");
                            // ScaleAlarm is set to false when this entry is removed, unless another
                            // main-scale alarm is still listed. It is not written at all if the
                            // entry was already gone.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }

                    // Written on both raise and clear, as with the other flags.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainInverterOverload";
                    _TheMainInverterOverload = value;
                }
            }
        }

        /// <summary>
        /// 副机变频器过载报警
        /// </summary>
        public bool TheDeputyInverterOverload
        {
            // Returns the last accepted write.
            get { return _TheDeputyInverterOverload; }
            set
            {
                // Only a real change reaches the table and DeputyRealTimeValue.ScaleAlarm.
                if (_TheDeputyInverterOverload != value)
                {
                    if (value == true)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyInverterOverload"))
                        {
                            // Key TheDeputyInverterOverload with resource A417.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyInverterOverload",
                                Application.Current.FindResource("A417").ToString());
                            // Writes the deputy ScaleAlarm instead of the host one, and does so
                            // only when the entry is newly added.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            // Passes "2", the only call in this file that does not pass "1".
                            AddMachineAlarm?.Invoke("2", "A417");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm
                            .ContainsKey("TheDeputyInverterOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyInverterOverload");
                            // Mirrors the raise: the auxiliary ScaleAlarm goes false only when an
                            // existing entry is removed and no other auxiliary alarm is listed.
                            SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }

                    // Written on both raise and clear, even when the entry was already absent.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyInverterOverload";
                    // Stored last, so a throw from the lookup, the handler or the ScaleAlarm
                    // helper leaves the old value and allows a retry.
                    _TheDeputyInverterOverload = value;
                }
            }
        }

        #endregion

        #endregion
    }
}
