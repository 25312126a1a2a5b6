/*
 * Turns changes of boolean alarm flags into entries of the shared list
 * SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm, keyed by the property's own name. Each
 * setter acts only when the value differs from its backing field. A rising edge adds a message to
 * the list, which comes from application resources in most setters. It also passes a pair of
 * strings to AddMachineAlarm, unless that is null. A falling edge removes the entry. After either
 * edge the setter writes ImportantMassage and then stores the value, which the getter returns. The
 * fan overload flag also drives HostRealTimeValue.ScaleAlarm. The setters need MachineAlarm and,
 * for resource messages, Application.Current to be available.
 */
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 重要报警
        /// <summary>
        /// 计量超时 0.5
        /// </summary>
        public bool RubberMeasurementTimeout
        {
            // Raising adds the localized message under this property's name to the shared
            // ImportantAlarm list and may report it. Clearing removes it. Both directions pass
            // the name to ImportantMassage, which rebuilds the summary. Every setter in this
            // region follows these steps, apart from the differences noted on each one.
            set
            {
                // The change guard makes repeated writes harmless. If true is written three times
                // in a row, only the first write adds, reports and rebuilds. The next two stop
                // here without touching the list, the callback or ImportantMassage. The same holds
                // for a run of false writes.
                if (_RubberMeasurementTimeout != value)
                {
                    if (value)
                    {
                        // The key check guards the add. If some other code has already put this
                        // key in the list, nothing is added and AddMachineAlarm is not called.
                        // ImportantMassage and the backing field are still written, so the flag
                        // reads true afterwards.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMeasurementTimeout"))
                        {
                            // FindResource throws when the key is not among the application's
                            // resources, and Application.Current is null when no WPF application
                            // is running. Either failure stops the setter before the backing field
                            // is written, so a later write of true is not treated as a repeat and
                            // tries the whole raise again.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberMeasurementTimeout", Application.Current.FindResource("A225").ToString());
                            // The entry is already in the list when the callback runs, so a
                            // handler that reads ImportantAlarm sees this alarm. The getter still
                            // returns the old value at that point, because the backing field is
                            // written last.
                            if (AddMachineAlarm != null)
                            {
                                // A report is sent only when the key was newly added here. The
                                // second argument is the same resource key that supplied the
                                // message text.
                                AddMachineAlarm("0", "A225");
                            }
                        }
                    }
                    else
                    {
                        // Clearing while the key is absent is not an error. The remove is skipped,
                        // but ImportantMassage and the backing field are still written.
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMeasurementTimeout"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberMeasurementTimeout");
                        }
                    }
                    // ImportantMassage is written on both raise and clear. It is passed the
                    // property name, the same string used as the list key, but ignores it and
                    // rebuilds the summary from the message text of the alarms still listed.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberMeasurementTimeout";
                    // Stored after every other step. If anything above throws, the flag keeps its
                    // previous value and the failed change can be retried by writing the same
                    // value again.
                    _RubberMeasurementTimeout = value;
                }
            }
            // The getter returns only the backing field and never consults the list. If other code
            // removes this key while the flag is true, the getter stays true and a further write
            // of true stops at the guard. The alarm is listed again only after a write of false
            // followed by a write of true.
            get { return _RubberMeasurementTimeout; }
        }

        /// <summary>
        /// 胶料称通讯错误 0.6
        /// </summary>
        public bool RubberCommunicationError
        {
            set
            {
                // Follows the same steps as RubberMeasurementTimeout, with A206 as the message
                // resource and the report key. The first report argument is again "0".
                if (_RubberCommunicationError != value)
                {
                    if (value)
                    {
                        // The key appears as a string literal in the check, the add, the remove
                        // and the ImportantMassage write, and all four must stay identical. The
                        // compiler does not tie them to the property name, so renaming the
                        // property leaves them unchanged and the list keys unaffected.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberCommunicationError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberCommunicationError", Application.Current.FindResource("A206").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A206");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberCommunicationError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberCommunicationError");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberCommunicationError";
                    _RubberCommunicationError = value;
                }
            }
            get { return _RubberCommunicationError; }
        }

        /// <summary>
        /// 称台通讯错误 0.7
        /// </summary>
        public bool RubberTableCommunicationError
        {
            set
            {
                // Uses A562 for both the message and the report, and passes "0" as the first
                // argument like the two setters above it.
                if (_RubberTableCommunicationError != value)
                {
                    if (value)
                    {
                        // Each setter touches only its own key. While this alarm and
                        // RubberCommunicationError are both raised, clearing one leaves the other
                        // entry in the list.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberTableCommunicationError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberTableCommunicationError", Application.Current.FindResource("A562").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("0", "A562");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberTableCommunicationError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberTableCommunicationError");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberTableCommunicationError";
                    _RubberTableCommunicationError = value;
                }
            }
            get { return _RubberTableCommunicationError; }
        }

        /// <summary>
        /// 数据库 0.8
        /// </summary>
        public bool DataBaseError
        {
            set
            {
                // Unlike the three setters above, a rising edge here only adds the A555 message.
                // AddMachineAlarm is never called, so this alarm reaches the list and the summary
                // but is not reported through the callback.
                if (_DataBaseError != value)
                {
                    if (value)
                    {
                        // If the key is already listed, this raise changes only ImportantMassage
                        // and the backing field.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DataBaseError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("DataBaseError", Application.Current.FindResource("A555").ToString());

                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("DataBaseError"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("DataBaseError");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "DataBaseError";
                    _DataBaseError = value;
                }
            }
            get { return _DataBaseError; }
        }
        /// <summary>
        /// 炼胶计量 1.0
        /// </summary>
        public bool RubberMeteringProcess
        {
            set
            {
                // Uses neither a resource lookup nor AddMachineAlarm. A raise only puts the fixed
                // text in the list, and both directions still rebuild the summary.
                if (_RubberMeteringProcess != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMeteringProcess"))
                        {
                            // The message is a fixed Chinese string in the code. It does not
                            // depend on Application.Current or the loaded resources and cannot
                            // fail the way FindResource can. Changing its wording means editing
                            // this literal.
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("RubberMeteringProcess", "胶料计量工艺有误，请切换成手动并清空胶料磅秤上的料，再切成自动重新计量");
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("RubberMeteringProcess"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("RubberMeteringProcess");
                        }
                    }
                    // Set even though this alarm has no resource lookup, so the summary is rebuilt
                    // like any other.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "RubberMeteringProcess";
                    _RubberMeteringProcess = value;
                }
            }
            get { return _RubberMeteringProcess; }
        }

        /// <summary>
        /// 密炼机进胶门异常,需要查看密炼机状态(0.10) A300 
        /// </summary>
        public bool MixerRubberFeedingGateAbnormal
        {
            set
            {
                // From here on, the reported alarms pass "10" as the first argument instead of
                // "0". The second argument is the setter's own resource key, here A300, which also
                // supplies the list message.
                if (_MixerRubberFeedingGateAbnormal != value)
                {
                    if (value)
                    {
                        // A raise with the key already present skips both the add and the report.
                        // A later clear still removes whatever entry is stored under this key.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerRubberFeedingGateAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerRubberFeedingGateAbnormal", Application.Current.FindResource("A300").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A300");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerRubberFeedingGateAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerRubberFeedingGateAbnormal");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerRubberFeedingGateAbnormal";
                    _MixerRubberFeedingGateAbnormal = value;
                }
            }
            get { return _MixerRubberFeedingGateAbnormal; }
        }

        /// <summary>
        /// 密炼机上顶栓异常,需要查看密炼机状态(0.11) A301
        /// </summary>
        public bool MixerTopRamAbnormal
        {
            set
            {
                // Trace of a raise from false to true: add the key MixerTopRamAbnormal with the
                // A301 text, call AddMachineAlarm("10", "A301"), write ImportantMassage, then set
                // the field. Writing true again stops at the guard. Writing false removes the key,
                // rewrites ImportantMassage and stores false.
                if (_MixerTopRamAbnormal != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTopRamAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerTopRamAbnormal", Application.Current.FindResource("A301").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A301");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTopRamAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerTopRamAbnormal");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerTopRamAbnormal";
                    _MixerTopRamAbnormal = value;
                }
            }
            get { return _MixerTopRamAbnormal; }
        }

        /// <summary>
        /// 密炼机出料门异常,需要查看密炼机状态(0.12) A302
        /// </summary>
        public bool MixerDischargeGateAbnormal
        {
            set
            {
                // Same steps with A302 for both the message and the report, and "10" as the first
                // argument.
                if (_MixerDischargeGateAbnormal != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeGateAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerDischargeGateAbnormal", Application.Current.FindResource("A302").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A302");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeGateAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerDischargeGateAbnormal");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerDischargeGateAbnormal";
                    _MixerDischargeGateAbnormal = value;
                }
            }
            get { return _MixerDischargeGateAbnormal; }
        }

        /// <summary>
        /// 密炼机出料门栓异常,需要查看密炼机状态(0.13) A303
        /// </summary>
        public bool MixerDischargeGateBoltAbnormal
        {
            set
            {
                // Same steps with A303. This is the setter where the ordering of the
                // ImportantMassage write is already noted below.
                if (_MixerDischargeGateBoltAbnormal != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeGateBoltAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerDischargeGateBoltAbnormal", Application.Current.FindResource("A303").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A303");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeGateBoltAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerDischargeGateBoltAbnormal");
                        }
                    }

                    // As in every other setter, this is written after the add or remove and before
                    // the backing field, so the summary already leaves this alarm out when the flag
                    // was just cleared.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerDischargeGateBoltAbnormal";
                    _MixerDischargeGateBoltAbnormal = value;
                }
            }
            get { return _MixerDischargeGateBoltAbnormal; }
        }

        /// <summary>
        /// 密炼机温度过高,需要查看密炼机状态(0.14) A304
        /// </summary>
        public bool MixerTemperatureTooHigh
        {
            set
            {
                // Same steps with A304 for both the message and the report.
                if (_MixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTemperatureTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerTemperatureTooHigh", Application.Current.FindResource("A304").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A304");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTemperatureTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerTemperatureTooHigh");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerTemperatureTooHigh";
                    _MixerTemperatureTooHigh = value;
                }
            }
            get { return _MixerTemperatureTooHigh; }
        }

        /// <summary>
        /// 密炼机电流过高,需要查看密炼机状态(0.15) A305
        /// </summary>
        public bool MixerCurrentTooHigh
        {
            set
            {
                // Same steps with A305. Any handler attached to AddMachineAlarm runs inside this
                // setter, before ImportantMassage is written.
                if (_MixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        // If AddMachineAlarm throws, ImportantMassage and the backing field are
                        // not written, though the entry stays in the list. A retry of true then
                        // finds the key present and neither adds nor reports again.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerCurrentTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerCurrentTooHigh", Application.Current.FindResource("A305").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A305");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerCurrentTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerCurrentTooHigh");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerCurrentTooHigh";
                    _MixerCurrentTooHigh = value;
                }
            }
            get { return _MixerCurrentTooHigh; }
        }

        /// <summary>
        /// 密炼机通讯异常,需要查看密炼机状态(0.16)  A306
        /// </summary>
        public bool MixerCommunicationAbnormal
        {
            set
            {
                // Same steps with A306 for both the message and the report.
                if (_MixerCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerCommunicationAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerCommunicationAbnormal", Application.Current.FindResource("A306").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A306");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerCommunicationAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerCommunicationAbnormal");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerCommunicationAbnormal";
                    _MixerCommunicationAbnormal = value;
                }
            }
            get { return _MixerCommunicationAbnormal; }
        }

        /// <summary>
        /// 密炼机功率过高,需要查看密炼机状态(0.17) A307
        /// </summary>
        public bool MixerPowerTooHigh
        {
            set
            {
                // Same steps with A307 for both the message and the report.
                if (_MixerPowerTooHigh != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerPowerTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerPowerTooHigh", Application.Current.FindResource("A307").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A307");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerPowerTooHigh"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerPowerTooHigh");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerPowerTooHigh";
                    _MixerPowerTooHigh = value;
                }
            }
            get { return _MixerPowerTooHigh; }
        }

        /// <summary>
        /// 不满足条件,需要查看密炼机状态(0.18) A308
        /// </summary>
        public bool ConditionsNotSatisfied
        {
            set
            {
                // Same steps with A308 for both the message and the report, and "10" as the first
                // argument.
                if (_ConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("ConditionsNotSatisfied"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("ConditionsNotSatisfied", Application.Current.FindResource("A308").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A308");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("ConditionsNotSatisfied"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("ConditionsNotSatisfied");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "ConditionsNotSatisfied";
                    _ConditionsNotSatisfied = value;
                }
            }
            get { return _ConditionsNotSatisfied; }
        }

        /// <summary>
        /// 密炼机高速通讯异常,需要查看密炼机状态(0.19) A309
        /// </summary>
        public bool MixerHighCommunicationAbnormal
        {
            set
            {
                // Same steps with A309 for both the message and the report.
                if (_MixerHighCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHighCommunicationAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerHighCommunicationAbnormal", Application.Current.FindResource("A309").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A309");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHighCommunicationAbnormal"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerHighCommunicationAbnormal");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerHighCommunicationAbnormal";
                    _MixerHighCommunicationAbnormal = value;
                }
            }
            get { return _MixerHighCommunicationAbnormal; }
        }
        /// <summary>
        /// 密炼机主电机异常关闭,需要查看密炼机状态(0.20) A 316
        /// </summary>
        public bool MixerHostMotorShutdownAbnormally
        {
            set
            {
                // Same steps with A316. This is the resource key used in the code for both the
                // lookup and the report.
                if (_MixerHostMotorShutdownAbnormally != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHostMotorShutdownAbnormally"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerHostMotorShutdownAbnormally", Application.Current.FindResource("A316").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A316");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHostMotorShutdownAbnormally"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerHostMotorShutdownAbnormally");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerHostMotorShutdownAbnormally";
                    _MixerHostMotorShutdownAbnormally = value;
                }
            }
            get { return _MixerHostMotorShutdownAbnormally; }
        }

        /// <summary>
        /// 密炼机主电机停止,需要查看密炼机状态(0.21)  A315
        /// </summary>
        public bool MixerHostMotorStop
        {
            set
            {
                // Same steps with A315 for both the message and the report. This flag is
                // independent of MixerHostMotorShutdownAbnormally: each keeps its own list entry,
                // so both can be listed at once.
                if (_MixerHostMotorStop != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHostMotorStop"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerHostMotorStop", Application.Current.FindResource("A315").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A315");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerHostMotorStop"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerHostMotorStop");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerHostMotorStop";
                    _MixerHostMotorStop = value;
                }
            }
            get { return _MixerHostMotorStop; }
        }

        /// <summary>
        /// 密炼机上顶栓上升不充分,需要查看密炼机状态(0.22)  A312
        /// </summary>
        public bool MixerTopRamUpNoEnough
        {
            set
            {
                // Same steps with A312 for both the message and the report.
                if (_MixerTopRamUpNoEnough != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTopRamUpNoEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerTopRamUpNoEnough", Application.Current.FindResource("A312").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A312");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerTopRamUpNoEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerTopRamUpNoEnough");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerTopRamUpNoEnough";
                    _MixerTopRamUpNoEnough = value;
                }
            }
            get { return _MixerTopRamUpNoEnough; }
        }

        /// <summary>
        /// 密炼机进料门不能充分开启,需要查看密炼机状态(0.23) A311
        /// </summary>
        public bool MixerFeedingDoorNoOpenEnough
        {
            set
            {
                // Same steps with A311 for both the message and the report.
                if (_MixerFeedingDoorNoOpenEnough != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerFeedingDoorNoOpenEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerFeedingDoorNoOpenEnough", Application.Current.FindResource("A311").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A311");
                            }
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerFeedingDoorNoOpenEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerFeedingDoorNoOpenEnough");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerFeedingDoorNoOpenEnough";
                    _MixerFeedingDoorNoOpenEnough = value;
                }
            }
            get { return _MixerFeedingDoorNoOpenEnough; }
        }

        /// <summary>
        /// 密炼机排料门打开不充分,需要查看密炼机状态(0.24)  A313
        /// </summary>
        public bool MixerDischargeDoorNoOPenEnough
        {
            set
            {
                // Same steps with A313 for both the message and the report. The key keeps the
                // property's exact capitalisation, so the literals must match it character for
                // character.
                if (_MixerDischargeDoorNoOPenEnough != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeDoorNoOPenEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerDischargeDoorNoOPenEnough", Application.Current.FindResource("A313").ToString());
                            if (AddMachineAlarm != null)
                            {
                                AddMachineAlarm("10", "A313");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerDischargeDoorNoOPenEnough"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerDischargeDoorNoOPenEnough");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerDischargeDoorNoOPenEnough";
                    _MixerDischargeDoorNoOPenEnough = value;
                }
            }
            get { return _MixerDischargeDoorNoOPenEnough; }
        }



        /// <summary>
        /// 密炼机前轨道有料,需要查看密炼机状态(0.25)  
        /// </summary>
        public bool MixerAdvanceNotPlace
        {
            set
            {
                // Takes its message from A314 but, like DataBaseError, never calls
                // AddMachineAlarm. A raise therefore only lists the alarm and rebuilds the
                // summary.
                if (_MixerAdvanceNotPlace != value)
                {
                    if (value)
                    {
                        // Because there is no report, a raise with the key already present changes
                        // nothing beyond ImportantMassage and the backing field.
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerAdvanceNotPlace"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerAdvanceNotPlace", Application.Current.FindResource("A314").ToString());
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerAdvanceNotPlace"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerAdvanceNotPlace");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerAdvanceNotPlace";
                    _MixerAdvanceNotPlace = value;
                }
            }
            get { return _MixerAdvanceNotPlace; }
        }

        /// <summary>
        /// 密炼机控制方式,需要查看密炼机状态(0.26) A310
        /// </summary>
        public bool MixerControlMode
        {
            set
            {
                // Takes its message from A310 and makes no AddMachineAlarm call, so it is listed
                // without being reported.
                if (_MixerControlMode != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerControlMode"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("MixerControlMode", Application.Current.FindResource("A310").ToString());
                        }
                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("MixerControlMode"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("MixerControlMode");
                        }
                    }
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "MixerControlMode";
                    _MixerControlMode = value;
                }
            }
            get { return _MixerControlMode; }
        }

        /// <summary>
        /// 主风机电机过载,需要查看主机状态(0.27) A400
        /// </summary>
        public bool TheMainFanMotorOverload_01
        {
            set
            {
                // On top of the common steps, this setter keeps HostRealTimeValue.ScaleAlarm in
                // step with the list. It is also the only setter here that passes "1" as the first
                // report argument.
                if (_TheMainFanMotorOverload_01 != value)
                {
                    if (value)
                    {
                        if (!SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_01"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Add("TheMainFanMotorOverload_01", Application.Current.FindResource("A400").ToString());
                            // ScaleAlarm is raised before the callback runs, so a handler already
                            // sees it set. It is written only when the key was newly added. If the
                            // key was already listed, ScaleAlarm keeps whatever value it had.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = true;
                            if (AddMachineAlarm != null)
                            {
                                // The report uses A400, the same key as the message. This happens
                                // after both the list entry and ScaleAlarm are in place.
                                AddMachineAlarm("1", "A400");
                            }
                        }

                    }
                    else
                    {
                        if (SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.ContainsKey("TheMainFanMotorOverload_01"))
                        {
                            SystemClass.RealTimeValue.MachineAlarm.ImportantAlarm.Remove("TheMainFanMotorOverload_01");
                            // ScaleAlarm goes false when this key is removed and no other main-scale
                            // alarm is listed, and stays as it was if the key was already absent
                            // when the flag cleared.
                            SystemClass.RealTimeValue.HostRealTimeValue.ScaleAlarm = MainScaleHasAlarm();
                        }
                    }
                    // Written after ScaleAlarm has been recomputed on a clear, so the summary
                    // rebuild and the ScaleAlarm flag reflect the same list contents.
                    SystemClass.RealTimeValue.MachineAlarm.ImportantMassage = "TheMainFanMotorOverload_01";
                    _TheMainFanMotorOverload_01 = value;
                }
            }
            // Like the other getters, this returns only the backing field. It does not read
            // ScaleAlarm, which other main-scale alarms can keep true after this flag goes false.
            get { return _TheMainFanMotorOverload_01; }
        }

        #endregion
    }
}
