/*
 * Tracks the active machine alarms for three groups of weighing equipment: each flag change
 * becomes an entry in a shared keyed alarm collection and a refreshed status text. A flag setter
 * acts only when its value changes. Setting it true adds an entry keyed by the property name, with
 * text from an application resource, and raises AddMachineAlarm with a group number and that
 * resource key. Setting it false removes the entry. Every change then assigns ImportantMassage,
 * whose setter rebuilds the joined message strings from the collection and calls ListAlarmChange.
 * All collection and message access goes through SystemClass.RealTimeValue.MachineAlarm, not the
 * instance whose setter runs, so that object holds the shared state.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 重要報警類

        /// <summary>
        /// Handler shape for AddMachineAlarm. scaleClassNo is the group number the setters pass:
        /// "1" for Host flags, "2" for Deputy flags, "3" for Liquid flags. alarmNo is the resource
        /// key whose text was stored. The event fires only when a flag turns true and its key was
        /// not already in the collection. Clearing a flag, or setting true while the key already
        /// exists, raises nothing.
        /// </summary>
        public delegate void AddMachineAlarmEventArgs(string scaleClassNo, string alarmNo);
        /// <summary>
        /// 執行增加機台失敗事件
        /// </summary>
        public event AddMachineAlarmEventArgs AddMachineAlarm;


        /// <summary>
        /// Only the four string properties raise this, through OnPropertyChanged. The bool alarm
        /// flags and ImportantMassage never raise it themselves, so bindings to a flag do not
        /// refresh when it changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name is passed through
        /// unchanged, so it must match the property name exactly or bound views will not update.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Holds every current alarm text joined by commas, written on the shared MachineAlarm
        /// object by ImportantMassage. For example, two entries with texts X and Y give "X,Y". An
        /// empty collection gives an empty string, because string.Join over no values returns "".
        /// </summary>
        public string ErrorMassage
        {
            get { return _ErrorMassage; }
            set { _ErrorMassage = value; OnPropertyChanged("ErrorMassage"); }
        }
        /// <summary>
        /// Set by ImportantMassage to the text of the last key in the collection's enumeration
        /// order. When the collection becomes empty that assignment is skipped, so this keeps its
        /// previous text.
        /// </summary>
        public string AlarmMassage
        {
            get { return _AlarmMassage; }
            set { _AlarmMassage = value; OnPropertyChanged("AlarmMassage"); }
        }

        /// <summary>
        /// Plain notifying property; none of the alarm flags in this class set it.
        /// </summary>
        public string AlarmNo
        {
            get { return _AlarmNo; }
            set { _AlarmNo = value; OnPropertyChanged("AlarmNo"); }
        }
        /// <summary>
        /// Plain notifying property; like AlarmNo, the flag setters here leave it untouched.
        /// </summary>
        public string AlarmTime
        {
            get { return _AlarmTime; }
            set { _AlarmTime = value; OnPropertyChanged("AlarmTime"); }
        }


        #region 用於裝置狀態欄用的
        /// <summary>
        /// Write-only, and the assigned value is never read. Any assignment rebuilds all message
        /// text from the shared ImportantAlarm collection, which is why every flag setter assigns
        /// its own name here after changing the collection.
        /// </summary>
        public string ImportantMassage
        {
            set
            {
                // Stores the joined texts in this instance's own backing field, while the next
                // line writes the same join to the shared MachineAlarm object.
                _ImportantMassage = string.Join(",", ImportantAlarm.Values);
                // Goes through the ErrorMassage setter, so PropertyChanged("ErrorMassage") is
                // raised on the shared object. This step runs outside the try, so an exception
                // here reaches the flag setter.
                SystemClass.RealTimeValue.MachineAlarm.ErrorMassage = String.Join(",", ImportantAlarm.Values);
                // Any exception from choosing the last text or from ListAlarmChange is swallowed.
                // A failure there never stops the calling flag setter from storing its new value.
                try
                {
                    // Guards Last(), which throws on an empty sequence. With no keys the
                    // AlarmMassage text is simply left as it was.
                    if (ImportantAlarm.Keys.Count > 0)
                        SystemClass.RealTimeValue.MachineAlarm.AlarmMassage = ImportantAlarm[ImportantAlarm.Keys.Last()];
                    // Runs whether or not any alarm remains, so the list is also refreshed after
                    // the final entry is removed.
                    SystemClass.RealTimeValue.ListAlarmChange();
                }
                catch
                { }
            }
        }
        #endregion
        /// <summary>
        /// Host group ("1") timeout flag, backed by resource A085. All flag properties below follow
        /// this pattern: add or remove the entry named after the property, raise the event on add,
        /// then refresh the message text.
        /// </summary>
        public bool HostTimeout
        {
            get
            {
                return _HostTimeout;
            }
            set
            {
                // Repeated writes of the same value do nothing at all: no collection change, no
                // event, no refresh. A polling caller can therefore assign the flag on every
                // cycle.
                if (_HostTimeout != value)
                {
                    if (value)
                    {
                        // Add would throw on a duplicate key, so this check keeps a re-add safe.
                        // If the entry is already present, no event is raised but the refresh
                        // still runs.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostTimeout"))
                        {
                            // The key is the property name and the text is the localized resource.
                            // FindResource throws if the resource key is missing. That exception
                            // leaves the backing field unchanged, so the next true assignment
                            // tries again.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostTimeout", Application.Current.FindResource("A085").ToString());
                            // Handlers receive group "1" and the resource key, not the display
                            // text.
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A085");
                            }
                        }
                    }
                    else
                    {
                        // Removal only if present, so clearing a flag whose entry never got added
                        // is harmless.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostTimeout"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostTimeout");
                        }
                    }
                    // The string is ignored by the setter; it only triggers the rebuild. This runs
                    // before the backing field is updated, so anything reading HostTimeout during
                    // ListAlarmChange still sees the old value.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostTimeout";
                    // Stored last. Together with the change guard, this makes each transition act
                    // once.
                    _HostTimeout = value;
                }
            }
        }

        /// <summary>
        /// Host group blower overload flag, resource A086, group "1". Same add, remove and refresh
        /// steps as HostTimeout.
        /// </summary>
        public bool HostBlowerOverload
        {
            get
            {
                return _HostBlowerOverload;
            }
            set
            {
                if (_HostBlowerOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostBlowerOverload"))
                        {
                            // The collection key string must match the Remove key below exactly,
                            // or a cleared flag would leave its entry behind.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostBlowerOverload", Application.Current.FindResource("A086").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A086");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostBlowerOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostBlowerOverload");
                        }
                    }
                    // Refresh runs after both add and remove, so the joined ErrorMassage drops
                    // this text as soon as the flag clears.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostBlowerOverload";
                    _HostBlowerOverload = value;
                }
            }
        }
        /// <summary>
        /// Host group vibration motor overload flag, resource A087, group "1".
        /// </summary>
        public bool HostVibrationMotorOverload
        {
            get
            {
                return _HostVibrationMotorOverload;
            }
            set
            {
                if (_HostVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostVibrationMotorOverload"))
                        {
                            // The entry added here sits alongside the other Host and Deputy
                            // entries in the one shared collection, so ErrorMassage lists them
                            // together.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostVibrationMotorOverload", Application.Current.FindResource("A087").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A087");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostVibrationMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostVibrationMotorOverload");
                        }
                    }
                    // Triggers the rebuild before _HostVibrationMotorOverload changes.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostVibrationMotorOverload";
                    _HostVibrationMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Host group read-value-over-range flag, resource A088, group "1".
        /// </summary>
        public bool HostSaidReadValueOverRange
        {
            get
            {
                return _HostSaidReadValueOverRange;
            }
            set
            {
                if (_HostSaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSaidReadValueOverRange"))
                        {
                            // If this key is already present when the flag turns true, the Add and
                            // the event are both skipped.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostSaidReadValueOverRange", Application.Current.FindResource("A088").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A088");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostSaidReadValueOverRange"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostSaidReadValueOverRange");
                        }
                    }
                    // The refresh still runs even when the add was skipped, so the message text
                    // stays consistent with the collection.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostSaidReadValueOverRange";
                    _HostSaidReadValueOverRange = value;
                }
            }
        }
        /// <summary>
        /// Host group communication anomaly flag, resource A089, group "1".
        /// </summary>
        public bool HostCommunicationAnomaly
        {
            get
            {
                return _HostCommunicationAnomaly;
            }
            set
            {
                if (_HostCommunicationAnomaly != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCommunicationAnomaly"))
                        {
                            // The text is looked up at the moment the alarm is raised. A resource
                            // change later does not update an entry already in the collection.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostCommunicationAnomaly", Application.Current.FindResource("A089").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A089");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCommunicationAnomaly"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostCommunicationAnomaly");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostCommunicationAnomaly";
                    _HostCommunicationAnomaly = value;
                }
            }
        }
        /// <summary>
        /// Host group middle-bucket motion motor overload flag. Unlike the other flags, the
        /// resource chosen depends on the first element of SystemSetting.ScaleType: A090 or A091,
        /// group "1".
        /// </summary>
        public bool HostMiddleBucketMotionMotorOverload
        {
            get
            {
                return _HostMiddleBucketMotionMotorOverload;
            }
            set
            {
                if (_HostMiddleBucketMotionMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMiddleBucketMotionMotorOverload"))
                        {
                            // Count() > 0 is checked before indexing element 0. A null or empty
                            // ScaleType falls through to the default branch instead of throwing.
                            if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 0)
                            {
                                // Comparison is on the element's ToString(). For example, if
                                // element 0 renders as "P", the entry uses A090 and raises ("1",
                                // "A090").
                                if (SystemClass.SystemSetting.ScaleType[0].ToString() == "P")
                                {
                                    SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMiddleBucketMotionMotorOverload", Application.Current.FindResource("A090").ToString());
                                    if (AddMachineAlarm != null)
                                    {
                                        AddMachineAlarm("1", "A090");
                                    }
                                }
                                else if (SystemClass.SystemSetting.ScaleType[0].ToString() == "L")
                                {
                                    // If element 0 renders as "L", A091 is used instead. If it is
                                    // neither "P" nor "L", nothing is added and no event fires,
                                    // yet the backing field still becomes true. The alarm then
                                    // appears only after the flag is cleared and set again.
                                    SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMiddleBucketMotionMotorOverload", Application.Current.FindResource("A091").ToString());
                                    if (AddMachineAlarm != null)
                                    {
                                        AddMachineAlarm("1", "A091");
                                    }
                                }
                            }
                            else
                            {
                                // With no ScaleType information, A090 is the default text.
                                SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostMiddleBucketMotionMotorOverload", Application.Current.FindResource("A090").ToString());
                                if (AddMachineAlarm != null)
                                {
                                    AddMachineAlarm("1", "A090");
                                }
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostMiddleBucketMotionMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostMiddleBucketMotionMotorOverload");
                        }
                    }
                    // The refresh runs even when no entry was added because the scale type matched
                    // neither letter.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostMiddleBucketMotionMotorOverload";
                    _HostMiddleBucketMotionMotorOverload = value;
                }
            }
        }

        /// <summary>
        /// Host group scrap flag, resource A092, group "1".
        /// </summary>
        public bool HostScrap
        {
            get
            {
                return _HostScrap;
            }
            set
            {
                if (_HostScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostScrap"))
                        {
                            // Adds the scrap entry. Its key differs from HostmiddleBucketScrap
                            // only by the name, so the two flags can be active together.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostScrap", Application.Current.FindResource("A092").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A092");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostScrap"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostScrap");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostScrap";
                    _HostScrap = value;
                }
            }
        }
        /// <summary>
        /// Host group middle-bucket scrap flag, resource A093, group "1". The key keeps the
        /// lower-case "middle" spelling, and all three uses below must keep it identical.
        /// </summary>
        public bool HostmiddleBucketScrap
        {
            get
            {
                return _HostmiddleBucketScrap;
            }
            set
            {
                if (_HostmiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostmiddleBucketScrap"))
                        {
                            // Adds the entry under the exact property-name key used by ContainsKey
                            // and Remove.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostmiddleBucketScrap", Application.Current.FindResource("A093").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A093");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostmiddleBucketScrap"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostmiddleBucketScrap");
                        }
                    }
                    // Triggers the rebuild before the backing field changes.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostmiddleBucketScrap";
                    _HostmiddleBucketScrap = value;
                }
            }
        }
        /// <summary>
        /// Host group storage-bucket vibration motor overload flag, resource A565, group "1".
        /// </summary>
        public bool HostStorageBucketVibrationMotorOverload
        {
            get
            {
                return _HostStorageBucketVibrationMotorOverload;
            }
            set
            {
                if (_HostStorageBucketVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostStorageBucketVibrationMotorOverload"))
                        {
                            // The resource key here does not follow the consecutive numbering of
                            // the other Host codes. The event passes A565 exactly as written.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostStorageBucketVibrationMotorOverload", Application.Current.FindResource("A565").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A565");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostStorageBucketVibrationMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostStorageBucketVibrationMotorOverload");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "HostStorageBucketVibrationMotorOverload";
                    _HostStorageBucketVibrationMotorOverload = value;
                }
            }
        }


        /// <summary>
        /// Deputy group timeout flag, resource A119. Every Deputy flag raises the event with group
        /// "2".
        /// </summary>
        public bool DeputyTimeout
        {
            get
            {
                return _DeputyTimeout;
            }
            set
            {
                if (_DeputyTimeout != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyTimeout"))
                        {
                            // The key is "DeputyTimeout", so Host and Deputy timeouts are separate
                            // entries and can both be shown.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyTimeout", Application.Current.FindResource("A119").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Group "2" tells handlers which equipment group the alarm belongs
                                // to.
                                AddMachineAlarm("2", "A119");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyTimeout"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyTimeout");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyTimeout";
                    _DeputyTimeout = value;
                }
            }
        }

        /// <summary>
        /// Deputy group blower overload flag, resource A120, group "2".
        /// </summary>
        public bool DeputyBlowerOverload
        {
            get
            {
                return _DeputyBlowerOverload;
            }
            set
            {
                if (_DeputyBlowerOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyBlowerOverload"))
                        {
                            // Skipped if the key already exists, and then no event is raised.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyBlowerOverload", Application.Current.FindResource("A120").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A120");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyBlowerOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyBlowerOverload");
                        }
                    }
                    // Triggers the rebuild before _DeputyBlowerOverload is stored.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyBlowerOverload";
                    _DeputyBlowerOverload = value;
                }
            }
        }
        /// <summary>
        /// Deputy group vibration motor overload flag, resource A121, group "2".
        /// </summary>
        public bool DeputyVibrationMotorOverload
        {
            get
            {
                return _DeputyVibrationMotorOverload;
            }
            set
            {
                if (_DeputyVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyVibrationMotorOverload"))
                        {
                            // Adds the localized text under the property-name key.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyVibrationMotorOverload", Application.Current.FindResource("A121").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A121");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyVibrationMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyVibrationMotorOverload");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyVibrationMotorOverload";
                    _DeputyVibrationMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Deputy group read-value-over-range flag, resource A122, group "2".
        /// </summary>
        public bool DeputySaidReadValueOverRange
        {
            get
            {
                return _DeputySaidReadValueOverRange;
            }
            set
            {
                if (_DeputySaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySaidReadValueOverRange"))
                        {
                            // Adds the entry only on a false-to-true transition when the key is
                            // absent.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputySaidReadValueOverRange", Application.Current.FindResource("A122").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A122");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputySaidReadValueOverRange"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputySaidReadValueOverRange");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputySaidReadValueOverRange";
                    _DeputySaidReadValueOverRange = value;
                }
            }
        }
        /// <summary>
        /// Deputy group communication anomaly flag, resource A123, group "2".
        /// </summary>
        public bool DeputyCommunicationAnomaly
        {
            get
            {
                return _DeputyCommunicationAnomaly;
            }
            set
            {
                if (_DeputyCommunicationAnomaly != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyCommunicationAnomaly"))
                        {
                            // Adds the entry whose text joins ErrorMassage at the next refresh.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyCommunicationAnomaly", Application.Current.FindResource("A123").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A123");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyCommunicationAnomaly"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyCommunicationAnomaly");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyCommunicationAnomaly";
                    _DeputyCommunicationAnomaly = value;
                }
            }
        }
        /// <summary>
        /// Deputy group middle-bucket motion motor overload flag. The resource is chosen from the
        /// second element of ScaleType (index 1): A124 or A125, group "2".
        /// </summary>
        public bool DeputyMiddleBucketMotionMotorOverload
        {
            get
            {
                return _DeputyMiddleBucketMotionMotorOverload;
            }
            set
            {
                if (_DeputyMiddleBucketMotionMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMiddleBucketMotionMotorOverload"))
                        {
                            // Count() > 1 is required before reading index 1. A ScaleType with a
                            // single element takes the default branch and uses A124, even if that
                            // element is "L".
                            if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 1)
                            {
                                // For example, if element 1 renders as "P", the entry uses A124
                                // and raises ("2", "A124").
                                if (SystemClass.SystemSetting.ScaleType[1].ToString() == "P")
                                {
                                    SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMiddleBucketMotionMotorOverload", Application.Current.FindResource("A124").ToString());
                                    if (AddMachineAlarm != null)
                                    {
                                        AddMachineAlarm("2", "A124");
                                    }
                                }
                                else if (SystemClass.SystemSetting.ScaleType[1].ToString() == "L")
                                {
                                    // If element 1 renders as "L", A125 is used. Any other value
                                    // adds nothing and raises no event, while the backing field
                                    // still turns true.
                                    SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMiddleBucketMotionMotorOverload", Application.Current.FindResource("A125").ToString());
                                    if (AddMachineAlarm != null)
                                    {
                                        AddMachineAlarm("2", "A125");
                                    }
                                }
                            }
                            else
                            {
                                // With no second ScaleType element, A124 is the default text.
                                SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyMiddleBucketMotionMotorOverload", Application.Current.FindResource("A124").ToString());
                                if (AddMachineAlarm != null)
                                {
                                    AddMachineAlarm("2", "A124");
                                }
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyMiddleBucketMotionMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyMiddleBucketMotionMotorOverload");
                        }
                    }
                    // The refresh runs even when no entry was added.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyMiddleBucketMotionMotorOverload";
                    _DeputyMiddleBucketMotionMotorOverload = value;
                }
            }
        }

        /// <summary>
        /// Deputy group scrap flag, resource A126, group "2".
        /// </summary>
        public bool DeputyScrap
        {
            get
            {
                return _DeputyScrap;
            }
            set
            {
                if (_DeputyScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyScrap"))
                        {
                            // Adds the scrap entry under "DeputyScrap".
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyScrap", Application.Current.FindResource("A126").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A126");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyScrap"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyScrap");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyScrap";
                    _DeputyScrap = value;
                }
            }
        }
        /// <summary>
        /// Deputy group middle-bucket scrap flag, resource A127, group "2". The key uses the
        /// lower-case "middle" spelling, which must match in all three uses.
        /// </summary>
        public bool DeputymiddleBucketScrap
        {
            get
            {
                return _DeputymiddleBucketScrap;
            }
            set
            {
                if (_DeputymiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputymiddleBucketScrap"))
                        {
                            // Adds the entry only when absent, so Add never sees a duplicate key.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputymiddleBucketScrap", Application.Current.FindResource("A127").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A127");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputymiddleBucketScrap"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputymiddleBucketScrap");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputymiddleBucketScrap";
                    _DeputymiddleBucketScrap = value;
                }
            }
        }

        /// <summary>
        /// Deputy group storage-bucket vibration motor overload flag, resource A566, group "2".
        /// </summary>
        public bool DeputyStorageBucketVibrationMotorOverload
        {
            get
            {
                return _DeputyStorageBucketVibrationMotorOverload;
            }
            set
            {
                if (_DeputyStorageBucketVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyStorageBucketVibrationMotorOverload"))
                        {
                            // Adds the entry; the event below passes A566 exactly as written.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyStorageBucketVibrationMotorOverload", Application.Current.FindResource("A566").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A566");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyStorageBucketVibrationMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyStorageBucketVibrationMotorOverload");
                        }
                    }
                    // Triggers the rebuild before the backing field is stored.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DeputyStorageBucketVibrationMotorOverload";
                    _DeputyStorageBucketVibrationMotorOverload = value;
                }
            }
        }

        /// <summary>
        /// Liquid group timeout flag, resource A153. The Liquid flags raise the event with group
        /// "3".
        /// </summary>
        public bool LiquidTimeout
        {
            get
            {
                return _LiquidTimeout;
            }
            set
            {
                if (_LiquidTimeout != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidTimeout"))
                        {
                            // The "LiquidTimeout" key keeps this entry separate from the Host and
                            // Deputy timeouts.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidTimeout", Application.Current.FindResource("A153").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A153");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidTimeout"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidTimeout");
                        }
                    }
                    // Triggers the rebuild of the shared message strings.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidTimeout";
                    _LiquidTimeout = value;
                }
            }
        }

        /// <summary>
        /// Liquid group motor overload flag, resource A154, group "3".
        /// </summary>
        public bool LiquidMotorOverload
        {
            get
            {
                return _LiquidMotorOverload;
            }
            set
            {
                if (_LiquidMotorOverload != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMotorOverload"))
                        {
                            // Adds the entry under "LiquidMotorOverload" only if it is absent.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("LiquidMotorOverload", Application.Current.FindResource("A154").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("3", "A154");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LiquidMotorOverload"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LiquidMotorOverload");
                        }
                    }
                    // Triggers the rebuild. Like every flag here, the new value is stored only
                    // after the refresh.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "LiquidMotorOverload";
                    _LiquidMotorOverload = value;
                }
            }
        }
        #endregion
    }
}
