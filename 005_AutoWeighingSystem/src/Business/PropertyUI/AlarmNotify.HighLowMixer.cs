/*
 * Keeps boolean fault flags for the mixers, scales and calibration in step with a shared alarm
 * list on RealTimeValue.MachineAlarm.ImportantAlarm. Each setter acts only when the value changes.
 * Raising a flag adds its own name as a key, with localized text looked up under a resource key,
 * and most flags also call AddMachineAlarm with a code string and that resource key. Clearing a
 * flag removes the key. After either change the flag's name is assigned to ImportantMassage, and
 * only then is the backing field written. AbsorptionSystemAbnormal alone also drives the scale
 * alarm flag on DeputyRealTimeValue.
 */
using System.Collections.Generic;
using System.ComponentModel;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises or clears the absorption system fault under resource key A418. Unlike the other
        /// flags in this file, it also sets DeputyRealTimeValue.ScaleAlarm, and its AddMachineAlarm
        /// call passes "0" as the first argument.
        /// </summary>
        public bool AbsorptionSystemAbnormal
        {
            get { return _AbsorptionSystemAbnormal; }
            set
            {
                // Assigning the current value again does nothing at all. A state polled repeatedly
                // as true adds no second entry, sends no second notification and does not reassign
                // ImportantMassage.
                if (_AbsorptionSystemAbnormal != value)
                {
                    if (value)
                    {
                        // If the name is already listed, for example added by another path,
                        // neither ScaleAlarm nor AddMachineAlarm is touched. The backing field
                        // still becomes true further down, so the flag and the list agree again.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("AbsorptionSystemAbnormal"))
                        {
                            // The text is fetched once, when the entry is added, and stored as a
                            // string, so it stays in whatever language was active at that moment.
                            // The application's FindResource throws when the key is missing. That
                            // happens before anything has changed, so the flag keeps its old value
                            // and the list is untouched.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("AbsorptionSystemAbnormal", App.Current.FindResource("A418").ToString());
                            // ScaleAlarm is set only inside the add branch, so it is raised
                            // exactly when this entry first appears.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            // With no handler attached, the entry is still listed but no
                            // notification goes out. The handler runs before the backing field is
                            // written, so reading AbsorptionSystemAbnormal from inside it still
                            // returns false.
                            if (AddMachineAlarm != null) AddMachineAlarm("0", "A418");
                        }
                    }
                    else
                    {
                        // The removal and the ScaleAlarm recalculation are both guarded by this
                        // check. Clearing a flag whose entry is already gone leaves ScaleAlarm as
                        // it was.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("AbsorptionSystemAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("AbsorptionSystemAbnormal");
                            // The scale alarm flag is cleared when this entry goes, unless another
                            // auxiliary scale alarm is still listed.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    // This runs in either direction. The setter ignores the key and rebuilds the
                    // summary from the localized text of the alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "AbsorptionSystemAbnormal";
                    // The field is written last, after ImportantMassage. Anything that runs during
                    // that assignment and reads this property still sees the previous value.
                    _AbsorptionSystemAbnormal = value;
                }
            }
        }
        /// <summary>
        /// Follows the same raise-and-clear pattern as AbsorptionSystemAbnormal, but without any
        /// ScaleAlarm handling. The text comes from A495, and the notification passes "20".
        /// </summary>
        public bool HighConditionsNotSatisfied
        {
            get { return _HighConditionsNotSatisfied; }
            set
            {
                if (_HighConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        // The add and the notification sit behind the same check, so a raise
                        // produces at most one entry and one notification.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HighConditionsNotSatisfied"))
                        {
                            // The key string must match the literals in ContainsKey, Remove and
                            // ImportantMassage. If one differed, the entry could be added under
                            // one key and then never found for removal.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HighConditionsNotSatisfied", App.Current.FindResource("A495").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A495");
                        }
                    }
                    else
                    {
                        // Clearing only removes the entry. Nothing goes through AddMachineAlarm
                        // when the alarm ends, for this flag or any other in this file.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HighConditionsNotSatisfied"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HighConditionsNotSatisfied");
                    }
                    // This is set on both raise and clear; the setter ignores the name and
                    // rebuilds the summary from the alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HighConditionsNotSatisfied";
                    _HighConditionsNotSatisfied = value;
                }
            }
        }
        /// <summary>
        /// Mirrors HighConditionsNotSatisfied, with text from A499. Its notification passes "30"
        /// where the High flag passes "20". The same split holds for each L-prefixed and H-prefixed
        /// pair below.
        /// </summary>
        public bool LowConditionsNotSatisfied
        {
            get { return _LowConditionsNotSatisfied; }
            set
            {
                if (_LowConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LowConditionsNotSatisfied"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LowConditionsNotSatisfied", App.Current.FindResource("A499").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A499");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LowConditionsNotSatisfied"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LowConditionsNotSatisfied");
                    }
                    // This assignment sits outside both branches. It runs on every real change of
                    // the flag, even when the key check skipped the add or the remove.
                    RealTimeValue.MachineAlarm.ImportantMassage = "LowConditionsNotSatisfied";
                    // Written after the shared list and ImportantMassage, in the same order as
                    // every other setter here.
                    _LowConditionsNotSatisfied = value;
                }
            }
        }
        /// <summary>
        /// Lists the H-prefixed feeding door fault with text from A486 and notifies with "20". This
        /// flag has no L-prefixed counterpart in this file.
        /// </summary>
        public bool HMixerFeedingDoorAbnormal
        {
            get { return _HMixerFeedingDoorAbnormal; }
            set
            {
                if (_HMixerFeedingDoorAbnormal != value)
                {
                    if (value)
                    {
                        // If the entry is already present when the flag rises, no notification is
                        // sent for this transition.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerFeedingDoorAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerFeedingDoorAbnormal", App.Current.FindResource("A486").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A486");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerFeedingDoorAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerFeedingDoorAbnormal");
                    }
                    // Assigned before the field below, so the field still holds the old value
                    // while this runs.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerFeedingDoorAbnormal";
                    _HMixerFeedingDoorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// Lists the H-prefixed discharge door fault with text from A487 and notifies with "20".
        /// LDischargeDoorAbnormal below is its pair, using A488 and "30".
        /// </summary>
        public bool HDischargeDoorAbnormal
        {
            get { return _HDischargeDoorAbnormal; }
            set
            {
                if (_HDischargeDoorAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HDischargeDoorAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HDischargeDoorAbnormal", App.Current.FindResource("A487").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A487");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HDischargeDoorAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HDischargeDoorAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HDischargeDoorAbnormal";
                    _HDischargeDoorAbnormal = value;
                }
            }
        }

        /// <summary>
        /// The L-prefixed discharge door fault, listed with A488 and notified with "30". Its key is
        /// separate from HDischargeDoorAbnormal, so both can be listed at once and each clears only
        /// its own entry.
        /// </summary>
        public bool LDischargeDoorAbnormal
        {
            get { return _LDischargeDoorAbnormal; }
            set
            {
                if (_LDischargeDoorAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LDischargeDoorAbnormal"))
                        {
                            // A duplicate raise from another path is absorbed by the check above,
                            // so this Add runs only for a new key.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LDischargeDoorAbnormal", App.Current.FindResource("A488").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A488");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LDischargeDoorAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LDischargeDoorAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LDischargeDoorAbnormal";
                    _LDischargeDoorAbnormal = value;
                }
            }
        }

        /// <summary>
        /// H-prefixed motor fault, listed with A489 and notified with "20". It is paired with
        /// LMotorAbnormal, which uses A490 and "30".
        /// </summary>
        public bool HMotorAbnormal
        {
            get { return _HMotorAbnormal; }
            set
            {
                if (_HMotorAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMotorAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMotorAbnormal", App.Current.FindResource("A489").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A489");
                        }
                    }
                    else
                    {
                        // Removes only this key. Entries from other flags in the shared list are
                        // left alone.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMotorAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMotorAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMotorAbnormal";
                    _HMotorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// L-prefixed motor fault, listed with A490 and notified with "30".
        /// </summary>
        public bool LMotorAbnormal
        {
            get { return _LMotorAbnormal; }
            set
            {
                if (_LMotorAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMotorAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LMotorAbnormal", App.Current.FindResource("A490").ToString());
                            // As in every setter here, the resource key passed to AddMachineAlarm
                            // is the same one used to fetch the listed text.
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A490");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMotorAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LMotorAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LMotorAbnormal";
                    _LMotorAbnormal = value;
                }
            }
        }

        /// <summary>
        /// H-prefixed mixer current fault, listed with A491 and notified with "20".
        /// LMixerCurrentTooHigh is its pair, using A492 and "30".
        /// </summary>
        public bool HMixerCurrentTooHigh
        {
            get { return _HMixerCurrentTooHigh; }
            set
            {
                if (_HMixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerCurrentTooHigh"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerCurrentTooHigh", App.Current.FindResource("A491").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A491");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerCurrentTooHigh"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerCurrentTooHigh");
                    }
                    // Runs on both raise and clear, after the list has already been changed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerCurrentTooHigh";
                    _HMixerCurrentTooHigh = value;
                }
            }
        }
        /// <summary>
        /// L-prefixed mixer current fault, listed with A492 and notified with "30".
        /// </summary>
        public bool LMixerCurrentTooHigh
        {
            get { return _LMixerCurrentTooHigh; }
            set
            {
                if (_LMixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerCurrentTooHigh"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LMixerCurrentTooHigh", App.Current.FindResource("A492").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A492");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerCurrentTooHigh"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LMixerCurrentTooHigh");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LMixerCurrentTooHigh";
                    _LMixerCurrentTooHigh = value;
                }
            }
        }

        /// <summary>
        /// H-prefixed mixer temperature fault, listed with A493 and notified with "20". It pairs
        /// with LMixerTemperatureTooHigh, which uses A494 and "30".
        /// </summary>
        public bool HMixerTemperatureTooHigh
        {
            get { return _HMixerTemperatureTooHigh; }
            set
            {
                if (_HMixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerTemperatureTooHigh"))
                        {
                            // The stored text is a snapshot of the resource value at raise time.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerTemperatureTooHigh", App.Current.FindResource("A493").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A493");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerTemperatureTooHigh"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerTemperatureTooHigh");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerTemperatureTooHigh";
                    _HMixerTemperatureTooHigh = value;
                }
            }
        }
        /// <summary>
        /// L-prefixed mixer temperature fault, listed with A494 and notified with "30".
        /// </summary>
        public bool LMixerTemperatureTooHigh
        {
            get { return _LMixerTemperatureTooHigh; }
            set
            {
                if (_LMixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerTemperatureTooHigh"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LMixerTemperatureTooHigh", App.Current.FindResource("A494").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A494");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerTemperatureTooHigh"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LMixerTemperatureTooHigh");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LMixerTemperatureTooHigh";
                    _LMixerTemperatureTooHigh = value;
                }
            }
        }

        /// <summary>
        /// Scale communication fault, listed with A496. It carries neither an H nor an L prefix,
        /// yet its notification passes "20", the same string as the H-prefixed flags.
        /// </summary>
        public bool ScaleCommunicationAbnormal
        {
            get { return _ScaleCommunicationAbnormal; }
            set
            {
                if (_ScaleCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("ScaleCommunicationAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("ScaleCommunicationAbnormal", App.Current.FindResource("A496").ToString());
                            // The first argument here matches the H-prefixed flags, so a handler
                            // that groups by this string puts the scale communication alarm
                            // together with them.
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A496");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("ScaleCommunicationAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("ScaleCommunicationAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "ScaleCommunicationAbnormal";
                    _ScaleCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// H-prefixed mixer communication fault, listed with A497 and notified with "20". This flag
        /// has no L-prefixed counterpart in this file.
        /// </summary>
        public bool HMixerCommunicationAbnormal
        {
            get { return _HMixerCommunicationAbnormal; }
            set
            {
                if (_HMixerCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerCommunicationAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerCommunicationAbnormal", App.Current.FindResource("A497").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A497");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerCommunicationAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerCommunicationAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerCommunicationAbnormal";
                    _HMixerCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Listed with text from A498 but never passed to AddMachineAlarm. It shows up only through
        /// ImportantAlarm and the ImportantMassage assignment.
        /// </summary>
        public bool HWaitDischarge
        {
            get { return _HWaitDischarge; }
            set
            {
                if (_HWaitDischarge != value)
                {
                    if (value)
                    {
                        // Only the listing is guarded here, because there is no notification to
                        // suppress.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HWaitDischarge"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HWaitDischarge", App.Current.FindResource("A498").ToString());
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HWaitDischarge"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HWaitDischarge");
                    }
                    // For this flag, this assignment is the only other outward effect of a change
                    // besides the list.
                    RealTimeValue.MachineAlarm.ImportantMassage = "HWaitDischarge";
                    _HWaitDischarge = value;
                }
            }
        }


        /// <summary>
        /// H-prefixed host motor stop, listed with A501 and notified with "20".
        /// LMixerHostMotorStop, using A502 and "30", is its pair.
        /// </summary>
        public bool HMixerHostMotorStop
        {
            get { return _HMixerHostMotorStop; }
            set
            {
                if (_HMixerHostMotorStop != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerHostMotorStop"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerHostMotorStop", App.Current.FindResource("A501").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A501");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerHostMotorStop"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerHostMotorStop");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerHostMotorStop";
                    _HMixerHostMotorStop = value;
                }
            }
        }
        /// <summary>
        /// L-prefixed host motor stop, listed with A502 and notified with "30".
        /// </summary>
        public bool LMixerHostMotorStop
        {
            get { return _LMixerHostMotorStop; }
            set
            {
                if (_LMixerHostMotorStop != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerHostMotorStop"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LMixerHostMotorStop", App.Current.FindResource("A502").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A502");
                        }
                    }
                    else
                    {
                        // A clear with no listed entry still reaches the ImportantMassage
                        // assignment and the field write below.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerHostMotorStop"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LMixerHostMotorStop");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LMixerHostMotorStop";
                    _LMixerHostMotorStop = value;
                }
            }
        }

        /// <summary>
        /// H-prefixed discharge door not-open-enough fault, listed with A503 and notified with
        /// "20". The key literal keeps the property's own spelling and casing, "NoOPenEnough", in
        /// all four places.
        /// </summary>
        public bool HMixerDischargeDoorNoOPenEnough
        {
            get { return _HMixerDischargeDoorNoOPenEnough; }
            set
            {
                if (_HMixerDischargeDoorNoOPenEnough != value)
                {
                    if (value)
                    {
                        // Any key string written for this flag elsewhere must use this exact
                        // casing to match the entry.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerDischargeDoorNoOPenEnough"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerDischargeDoorNoOPenEnough", App.Current.FindResource("A503").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A503");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerDischargeDoorNoOPenEnough"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerDischargeDoorNoOPenEnough");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerDischargeDoorNoOPenEnough";
                    _HMixerDischargeDoorNoOPenEnough = value;
                }
            }
        }
        /// <summary>
        /// L-prefixed counterpart, listed with A504 and notified with "30". It uses the same
        /// "NoOPenEnough" spelling as the H-prefixed property.
        /// </summary>
        public bool LMixerDischargeDoorNoOPenEnough
        {
            get { return _LMixerDischargeDoorNoOPenEnough; }
            set
            {
                if (_LMixerDischargeDoorNoOPenEnough != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerDischargeDoorNoOPenEnough"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("LMixerDischargeDoorNoOPenEnough", App.Current.FindResource("A504").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("30", "A504");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("LMixerDischargeDoorNoOPenEnough"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("LMixerDischargeDoorNoOPenEnough");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "LMixerDischargeDoorNoOPenEnough";
                    _LMixerDischargeDoorNoOPenEnough = value;
                }
            }
        }


        /// <summary>
        /// Listed with A505 and, like HWaitDischarge, never passed to AddMachineAlarm, so a change
        /// only alters the list and ImportantMassage.
        /// </summary>
        public bool HMixerControlMode
        {
            get { return _HMixerControlMode; }
            set
            {
                if (_HMixerControlMode != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerControlMode"))
                        {
                            // The entry holds the localized text only. No code string is attached
                            // for this flag.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerControlMode", App.Current.FindResource("A505").ToString());
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerControlMode"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerControlMode");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerControlMode";
                    _HMixerControlMode = value;
                }
            }
        }

        /// <summary>
        /// H-prefixed feeding door not-open-enough fault, listed with A506 and notified with "20".
        /// Its name and key use "NoOpenEnough" with a lowercase p, unlike the discharge door flags
        /// above.
        /// </summary>
        public bool HMixerFeedingDoorNoOpenEnough
        {
            get { return _HMixerFeedingDoorNoOpenEnough; }
            set
            {
                if (_HMixerFeedingDoorNoOpenEnough != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerFeedingDoorNoOpenEnough"))
                        {
                            // Uses a different key string from HMixerDischargeDoorNoOPenEnough, so
                            // the two door entries are listed and removed independently.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HMixerFeedingDoorNoOpenEnough", App.Current.FindResource("A506").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("20", "A506");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HMixerFeedingDoorNoOpenEnough"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HMixerFeedingDoorNoOpenEnough");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HMixerFeedingDoorNoOpenEnough";
                    _HMixerFeedingDoorNoOpenEnough = value;
                }
            }
        }

        /// <summary>
        /// Host calibration up/down fault, listed with A559. Its notification passes "1", a string
        /// no other flag in this file uses.
        /// </summary>
        public bool HostCalibrateUpDownAbnormal
        {
            get { return _HostCalibrateUpDownAbnormal; }
            set
            {
                if (_HostCalibrateUpDownAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCalibrateUpDownAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("HostCalibrateUpDownAbnormal", App.Current.FindResource("A559").ToString());
                            // As elsewhere, this runs only when the key was not already listed, so
                            // a raise notifies once.
                            if (AddMachineAlarm != null) AddMachineAlarm("1", "A559");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("HostCalibrateUpDownAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("HostCalibrateUpDownAbnormal");
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "HostCalibrateUpDownAbnormal";
                    _HostCalibrateUpDownAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Deputy calibration up/down fault, listed with A560 and notified with "2". Clearing it
        /// only removes the entry. In this file, DeputyRealTimeValue.ScaleAlarm is changed only by
        /// AbsorptionSystemAbnormal, never by this flag.
        /// </summary>
        public bool DeputyCalibrateUpDownAbnormal
        {
            get { return _DeputyCalibrateUpDownAbnormal; }
            set
            {
                if (_DeputyCalibrateUpDownAbnormal != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyCalibrateUpDownAbnormal"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("DeputyCalibrateUpDownAbnormal", App.Current.FindResource("A560").ToString());
                            if (AddMachineAlarm != null) AddMachineAlarm("2", "A560");
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DeputyCalibrateUpDownAbnormal"))
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DeputyCalibrateUpDownAbnormal");
                    }
                    // Assigned on both raise and clear, ahead of the field write that ends the
                    // setter.
                    RealTimeValue.MachineAlarm.ImportantMassage = "DeputyCalibrateUpDownAbnormal";
                    _DeputyCalibrateUpDownAbnormal = value;
                }
            }
        }


    }

}
