/*
 * Turns each fault bit for the main and deputy scales into an entry in the shared
 * RealTimeValue.MachineAlarm.ImportantAlarm table. Each entry is keyed by the property name and
 * holds text looked up from the application resources. A setter acts only when the stored flag
 * changes: a raise adds the entry, reports it through AddMachineAlarm and, for all but the five
 * helix flags, sets that scale's ScaleAlarm. A clear removes the entry and recomputes ScaleAlarm
 * from the table through MainScaleHasAlarm or DeputyScaleHasAlarm. Every real change then writes
 * the key name to ImportantMassage before the backing field is updated. Because the recompute
 * reads only the shared table, a scale's ScaleAlarm stays true while any key it lists is present,
 * whichever code added that key.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    ///  机械报警 属性通知
    /// </summary>
    public partial class AlarmNotify : INotifyPropertyChanged
    {

        /// <summary>
        /// 主动引风机过载
        /// </summary>
        public bool TheMainFanMotorOverload_02
        {
            // Returns the last value accepted by the setter, which can differ from the table: a
            // raise that found its key already present still stores true here without adding an
            // entry.
            get { return _TheMainFanMotorOverload_02; }
            // Writing the value already stored fails the check below and does nothing, so the
            // table entry, the AddMachineAlarm report and the ImportantMassage write happen once
            // per change of the flag, not once per write.
            set
            {
                if (_TheMainFanMotorOverload_02 != value)
                {
                    // A full cycle from false: true adds the entry, sets ScaleAlarm and reports
                    // A401 with scale "1"; a second true is ignored; false removes the entry and
                    // recomputes ScaleAlarm from what is left.
                    if (value)
                    {
                        // The ContainsKey guard keeps the key from being added twice. When the key
                        // is already in the table, the raise adds nothing, leaves ScaleAlarm as it
                        // is and skips AddMachineAlarm, yet the field below still becomes true.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_02"))
                        {
                            // The value stored is the text found under resource key A401.
                            // FindResource throws when no resource has that key, so nothing is
                            // added, ScaleAlarm is not set and the field keeps false; the next
                            // true write then tries again.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanMotorOverload_02", Application.Current.FindResource("A401").ToString());
                            // No scan is needed on raise: the key just added is one that
                            // MainScaleHasAlarm lists, so a recompute would also give true.
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            // The table entry and ScaleAlarm are set before this check. With
                            // nothing attached to AddMachineAlarm, the alarm still shows as active
                            // and only the report is skipped; a handler that reads the table
                            // already sees the new entry.
                            if (AddMachineAlarm != null)
                            {
                                // The first argument is the scale number these setters pair with
                                // HostRealTimeValue ("2" goes with DeputyRealTimeValue); the
                                // second is the same resource key used for the text.
                                AddMachineAlarm("1", "A401");
                            }
                        }
                    }
                    else
                    {
                        // A clear with no stored entry leaves the scale alarm state untouched. A
                        // clear that removes an entry sets it to false only when no other entry for
                        // the same scale remains in the table.
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanMotorOverload_02");
                            // The recompute must follow Remove, or MainScaleHasAlarm would still
                            // find this key and keep ScaleAlarm true. Example: with _02 and _03
                            // both raised, clearing _02 finds "TheMainFanMotorOverload_03" and
                            // keeps true; clearing _03 next gives false unless a main metering key
                            // or another listed key is in the table.
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    // This runs on every real change, raise or clear, so the summary is always
                    // rebuilt from the alarms still listed.
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanMotorOverload_02";
                    // The field is written last, so this property still returns the previous value
                    // while the ImportantMassage setter runs. An exception in any step above
                    // leaves the field unchanged.
                    _TheMainFanMotorOverload_02 = value;
                }
            }
        }

        /// <summary>
        /// 主引风机过载
        /// </summary>
        public bool TheMainFanMotorOverload_03
        {
            get { return _TheMainFanMotorOverload_03; }
            set
            {
                if (_TheMainFanMotorOverload_03 != value)
                {
                    if (value)
                    {
                        // This key string must match its entry in MainScaleHasAlarm's list
                        // exactly. If it does not, clearing another main alarm can set ScaleAlarm
                        // to false while this one is still listed, so a rename must change both
                        // places together.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_03"))
                        {
                            // Resource key A402 supplies the text. A raise or clear touches only
                            // this key and leaves the other main-scale entries in place.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanMotorOverload_03", Application.Current.FindResource("A402").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A402");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanMotorOverload_03");
                            // Each clear makes at most 21 ContainsKey calls: the twelve metering
                            // keys, then the nine listed names, stopping at the first one found.
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanMotorOverload_03";
                    _TheMainFanMotorOverload_03 = value;
                }
            }
        }

        /// <summary>
        /// 副引风机过载
        /// </summary>
        public bool TheDeputyFanMotorOverload_01
        {
            get { return _TheDeputyFanMotorOverload_01; }
            set
            {
                if (_TheDeputyFanMotorOverload_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanMotorOverload_01", Application.Current.FindResource("A403").ToString());
                            // Deputy flags follow the same steps as the main ones, but report
                            // scale "2" and set only DeputyRealTimeValue, so these setters leave
                            // the main scale's state untouched.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A403");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanMotorOverload_01");
                            // With _01 and _02 raised, clearing _01 keeps ScaleAlarm true because
                            // DeputyScaleHasAlarm still finds "TheDeputyFanMotorOverload_02".
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanMotorOverload_01";
                    _TheDeputyFanMotorOverload_01 = value;
                }
            }
        }

        /// <summary>
        /// 副引风机过载
        /// </summary>
        public bool TheDeputyFanMotorOverload_02
        {
            get { return _TheDeputyFanMotorOverload_02; }
            set
            {
                if (_TheDeputyFanMotorOverload_02 != value)
                {
                    if (value)
                    {
                        // When a raise finds the key already present,
                        // DeputyRealTimeValue.ScaleAlarm is not forced to true, so it keeps
                        // whatever the last raise or recompute left there.
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanMotorOverload_02", Application.Current.FindResource("A404").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A404");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanMotorOverload_02");
                            // The recompute also counts "AbsorptionSystemAbnormal", so the deputy
                            // state can stay true after every fan, pressure and motor key for that
                            // scale is gone.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanMotorOverload_02";
                    _TheDeputyFanMotorOverload_02 = value;
                }
            }
        }

        /// <summary>
        /// 副引风机过载
        /// </summary>
        public bool TheDeputyFanMotorOverload_03
        {
            get { return _TheDeputyFanMotorOverload_03; }
            set
            {
                if (_TheDeputyFanMotorOverload_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanMotorOverload_03", Application.Current.FindResource("A405").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A405");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanMotorOverload_03");
                            // The result comes only from the table, so a true
                            // DeputyRealTimeValue.ScaleAlarm that no listed key backs becomes
                            // false on this clear.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanMotorOverload_03";
                    _TheDeputyFanMotorOverload_03 = value;
                }
            }
        }

        /// <summary>
        /// 主引风机压力超限
        /// </summary>
        public bool TheMainFanPressureOverload_01
        {
            // Pressure limit flags follow the overload rules: the main scale state is set on raise
            // and reset on clear once no other main-scale alarm remains.
            get { return _TheMainFanPressureOverload_01; }
            set
            {
                if (_TheMainFanPressureOverload_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_01"))
                        {
                            // The three main pressure flags use resource keys A406 to A408 and
                            // table keys ending _01 to _03. Each has its own entry, so one limit
                            // clearing does not remove another.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanPressureOverload_01", Application.Current.FindResource("A406").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A406");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanPressureOverload_01");
                            // Main pressure and main motor keys share one list, so clearing a
                            // pressure alarm leaves ScaleAlarm true while, for example,
                            // "TheMainSpiralMotorOverload" is still present.
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanPressureOverload_01";
                    _TheMainFanPressureOverload_01 = value;
                }
            }
        }

        /// <summary>
        /// 主引风机压力超限
        /// </summary>
        public bool TheMainFanPressureOverload_02
        {
            get { return _TheMainFanPressureOverload_02; }
            set
            {
                if (_TheMainFanPressureOverload_02 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanPressureOverload_02", Application.Current.FindResource("A407").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A407");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanPressureOverload_02");
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanPressureOverload_02";
                    _TheMainFanPressureOverload_02 = value;
                }
            }
        }

        /// <summary>
        /// 主引风机压力超限
        /// </summary>
        public bool TheMainFanPressureOverload_03
        {
            get { return _TheMainFanPressureOverload_03; }
            set
            {
                if (_TheMainFanPressureOverload_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanPressureOverload_03", Application.Current.FindResource("A408").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A408");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanPressureOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanPressureOverload_03");
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanPressureOverload_03";
                    _TheMainFanPressureOverload_03 = value;
                }
            }
        }

        /// <summary>
        /// 副引风机压力超限
        /// </summary>
        public bool TheDeputyFanPressureOverload_01
        {
            get { return _TheDeputyFanPressureOverload_01; }
            set
            {
                if (_TheDeputyFanPressureOverload_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_01"))
                        {
                            // Resource keys A409 to A411 cover the three deputy pressure flags,
                            // each reported with scale "2".
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanPressureOverload_01", Application.Current.FindResource("A409").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A409");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_01"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanPressureOverload_01");
                            // Clearing one deputy pressure limit keeps ScaleAlarm true while
                            // either of the other two deputy pressure keys remains.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanPressureOverload_01";
                    _TheDeputyFanPressureOverload_01 = value;
                }
            }
        }

        /// <summary>
        ///  副引风机压力超限
        /// </summary>
        public bool TheDeputyFanPressureOverload_02
        {
            get { return _TheDeputyFanPressureOverload_02; }
            set
            {
                if (_TheDeputyFanPressureOverload_02 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanPressureOverload_02", Application.Current.FindResource("A410").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A410");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanPressureOverload_02");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanPressureOverload_02";
                    _TheDeputyFanPressureOverload_02 = value;
                }
            }
        }

        /// <summary>
        ///  副引风机压力超限
        /// </summary>
        public bool TheDeputyFanPressureOverload_03
        {
            get { return _TheDeputyFanPressureOverload_03; }
            set
            {
                if (_TheDeputyFanPressureOverload_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyFanPressureOverload_03", Application.Current.FindResource("A411").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A411");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyFanPressureOverload_03");
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyFanPressureOverload_03";
                    _TheDeputyFanPressureOverload_03 = value;
                }
            }
        }

        /// <summary>
        ///  主螺旋电机过载
        /// </summary>
        public bool TheMainSpiralMotorOverload
        {
            get { return _TheMainSpiralMotorOverload; }
            set
            {
                if (_TheMainSpiralMotorOverload != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainSpiralMotorOverload"))
                        {
                            // The spiral and stir motor flags use the same raise and clear steps.
                            // Only the table key, the resource key (A412 here) and the scale
                            // differ.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainSpiralMotorOverload", Application.Current.FindResource("A412").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A412");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainSpiralMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainSpiralMotorOverload");
                            // Clearing this key with only a main fan alarm left still yields true,
                            // because both sets of names are in the same list.
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainSpiralMotorOverload";
                    _TheMainSpiralMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///  主搅拌电机过载
        /// </summary>
        public bool TheMainStirMotorOverload
        {
            get { return _TheMainStirMotorOverload; }
            set
            {
                if (_TheMainStirMotorOverload != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainStirMotorOverload"))
                        {
                            // The main stir motor flag uses resource key A413 and, like the spiral
                            // flag, reports scale "1".
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainStirMotorOverload", Application.Current.FindResource("A413").ToString());
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A413");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainStirMotorOverload");
                            RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainStirMotorOverload";
                    _TheMainStirMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///  副螺旋电机过载
        /// </summary>
        public bool TheDeputySpiralMotorOverload
        {
            get { return _TheDeputySpiralMotorOverload; }
            set
            {
                if (_TheDeputySpiralMotorOverload != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputySpiralMotorOverload"))
                        {
                            // The deputy spiral and stir flags use resource keys A414 and A415 and
                            // set DeputyRealTimeValue.ScaleAlarm.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputySpiralMotorOverload", Application.Current.FindResource("A414").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A414");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputySpiralMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputySpiralMotorOverload");
                            // Both "TheDeputySpiralMotorOverload" and "TheDeputyStirMotorOverload"
                            // are listed in DeputyScaleHasAlarm, so either one still present keeps
                            // the deputy state true.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputySpiralMotorOverload";
                    _TheDeputySpiralMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///  副搅拌电机过载
        /// </summary>
        public bool TheDeputyStirMotorOverload
        {
            get { return _TheDeputyStirMotorOverload; }
            set
            {
                if (_TheDeputyStirMotorOverload != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheDeputyStirMotorOverload", Application.Current.FindResource("A415").ToString());
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("2", "A415");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheDeputyStirMotorOverload"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheDeputyStirMotorOverload");
                            // If only "AbsorptionSystemAbnormal" remains among the deputy keys,
                            // this clear still leaves DeputyRealTimeValue.ScaleAlarm true.
                            RealTimeValue.DeputyRealTimeValue.ScaleAlarm = DeputyScaleHasAlarm();
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheDeputyStirMotorOverload";
                    _TheDeputyStirMotorOverload = value;
                }
            }
        }

        /// <summary>
        /// 主螺旋料位高高
        /// </summary>
        public bool TheMainHelixHighLevel_01
        {
            get { return _TheMainHelixHighLevel_01; }
            set
            {
                if (_TheMainHelixHighLevel_01 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_01"))
                        {
                            // Unlike the overload flags, a raise here sets no ScaleAlarm, and
                            // MainScaleHasAlarm does not list the helix keys. These alarms appear
                            // in the table and reach AddMachineAlarm without changing
                            // HostRealTimeValue.ScaleAlarm.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_01", Application.Current.FindResource("A420").ToString());
                            if (AddMachineAlarm != null)
                            {
                                // Resource keys A420 to A424 go with _01 to _05, and the report
                                // uses the same scale number "1" as the main overload flags.
                                AddMachineAlarm("1", "A420");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_01"))
                        {
                            // Only the entry is removed, with no recompute, because
                            // MainScaleHasAlarm does not count helix keys. ScaleAlarm keeps
                            // whatever the other main alarms set.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_01");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_01";
                    _TheMainHelixHighLevel_01 = value;
                }
            }
        }

        /// <summary>
        /// 主螺旋料位高高
        /// </summary>
        public bool TheMainHelixHighLevel_02
        {
            get { return _TheMainHelixHighLevel_02; }
            set
            {
                if (_TheMainHelixHighLevel_02 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_02"))
                        {
                            // A raise that finds the key already present skips the report, so each
                            // helix alarm reaches AddMachineAlarm at most once for as long as its
                            // entry stays in the table.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_02", Application.Current.FindResource("A421").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A421");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_02"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_02");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_02";
                    _TheMainHelixHighLevel_02 = value;
                }
            }
        }

        /// <summary>
        /// 主螺旋料位高高
        /// </summary>
        public bool TheMainHelixHighLevel_03
        {
            get { return _TheMainHelixHighLevel_03; }
            set
            {
                if (_TheMainHelixHighLevel_03 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_03"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_03", Application.Current.FindResource("A422").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A422");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_03"))
                        {
                            // Removing a helix entry while a main overload is listed leaves
                            // HostRealTimeValue.ScaleAlarm true, since that state is not touched
                            // here.
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_03");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_03";
                    _TheMainHelixHighLevel_03 = value;
                }
            }
        }

        /// <summary>
        /// 主螺旋料位高高
        /// </summary>
        public bool TheMainHelixHighLevel_04
        {
            get { return _TheMainHelixHighLevel_04; }
            set
            {
                if (_TheMainHelixHighLevel_04 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_04"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_04", Application.Current.FindResource("A423").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A423");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_04"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_04");
                        }
                    }
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_04";
                    _TheMainHelixHighLevel_04 = value;
                }
            }
        }

        /// <summary>
        /// 主螺旋料位高高
        /// </summary>
        public bool TheMainHelixHighLevel_05
        {
            get { return _TheMainHelixHighLevel_05; }
            set
            {
                if (_TheMainHelixHighLevel_05 != value)
                {
                    if (value)
                    {
                        if (!RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_05"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainHelixHighLevel_05", Application.Current.FindResource("A424").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("1", "A424");
                            }
                        }
                    }
                    else
                    {
                        if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainHelixHighLevel_05"))
                        {
                            RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainHelixHighLevel_05");
                        }
                    }
                    // The summary is rebuilt here from the alarms still listed, as with every other
                    // flag in this class.
                    RealTimeValue.MachineAlarm.ImportantMassage = "TheMainHelixHighLevel_05";
                    _TheMainHelixHighLevel_05 = value;
                }
            }
        }

        /// <summary>
        /// Returns true at the first listed key found in the table, so the order of names affects
        /// only how many lookups run. An empty key list returns false.
        /// </summary>
        private bool AnyImportantAlarm(params string[] keys)
        {
            foreach (string key in keys)
            {
                if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey(key))
                {
                    return true;
                }
            }
            // Reached only when no listed key is present, including when no keys were passed.
            return false;
        }

        /// <summary>
        /// Builds each key by plain concatenation with i from 1 to 12. The prefix
        /// "HostMeteringOverproof_NO_" gives "HostMeteringOverproof_NO_1" through
        /// "HostMeteringOverproof_NO_12"; a zero-padded key such as "HostMeteringOverproof_NO_01",
        /// or a number above 12, is never checked.
        /// </summary>
        private bool AnyMeteringOverproof(string prefix)
        {
            for (int i = 1; i <= 12; i++)
            {
                if (RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey(prefix + i))
                {
                    return true;
                }
            }
            // Reached when none of the twelve numbered keys is present.
            return false;
        }

        // Every alarm that raises HostRealTimeValue.ScaleAlarm, in all parts of this class.
        private bool MainScaleHasAlarm()
        {
            // The || stops after the metering scan when it finds a key, and the result is the same
            // in either order. Any key that sets HostRealTimeValue.ScaleAlarm on raise must be
            // among these nine names; otherwise clearing another alarm can drop the state to false
            // while that key is still in the table.
            return AnyMeteringOverproof("HostMeteringOverproof_NO_") || AnyImportantAlarm("TheMainFanMotorOverload_01", "TheMainFanMotorOverload_02", "TheMainFanMotorOverload_03",
                "TheMainFanPressureOverload_01", "TheMainFanPressureOverload_02", "TheMainFanPressureOverload_03",
                "TheMainSpiralMotorOverload", "TheMainStirMotorOverload", "TheMainInverterOverload");
        }

        // Every alarm that raises DeputyRealTimeValue.ScaleAlarm, in all parts of this class.
        private bool DeputyScaleHasAlarm()
        {
            // Ten names are checked: nine deputy fan, pressure, motor and inverter keys plus
            // "AbsorptionSystemAbnormal", which on its own keeps DeputyRealTimeValue.ScaleAlarm
            // true through any deputy clear in this class.
            return AnyMeteringOverproof("DeputyMeteringOverproof_NO_") || AnyImportantAlarm("TheDeputyFanMotorOverload_01", "TheDeputyFanMotorOverload_02", "TheDeputyFanMotorOverload_03",
                "TheDeputyFanPressureOverload_01", "TheDeputyFanPressureOverload_02", "TheDeputyFanPressureOverload_03",
                "TheDeputySpiralMotorOverload", "TheDeputyStirMotorOverload", "TheDeputyInverterOverload", "AbsorptionSystemAbnormal");
        }
    }
}
