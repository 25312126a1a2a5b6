/*
 * Routes one batch of device readings into program state. Each reading carries a group title and a
 * set of address-to-text entries, and the handler matches every address against that group's
 * device list to learn which named signal it holds. Scale entries become decimal weights on the
 * shared RealTimeValue holders. Handshake, measurement and alarm entries become flags that are
 * true only for the exact text "1". Nothing is reset between calls, so a signal missing from a
 * batch keeps its last value. Failures are written to the hardware log: a group failure stops the
 * rest of that reading's entries, and a failure outside the groups stops the batch.
 */
using AutoWeighingSystem.Business.Common.GroupDevice;
using Common;
using DeviceService.Device;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// 实时数据回调方法
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // The outer try catches what the per-group handlers cannot. That covers a null batch
            // list, since foreach over null throws NullReferenceException, and a null element in
            // the list, whose AddressValue access throws before any group runs. It also covers a
            // change made to the list while it is being enumerated. Each of these stops the batch
            // at that point. Readings handled earlier keep their effects, because nothing written
            // here is undone.
            try
            {
                // Readings are handled in list order and each is independent of the others. If two
                // readings in one batch drive the same signal, the later one wins, because every
                // case below is a plain overwrite with no merging or comparison. A list with no
                // elements leaves all state exactly as it was.
                foreach (MoreDeviceValue deviceValue in moreDeviceValue)
                {
                    // A reading without an address map is skipped, not treated as all-false, so
                    // its signals keep whatever an earlier batch wrote. Without this check, the
                    // Keys access inside each group would throw NullReferenceException. The
                    // group's own catch would then log one hardware error per such reading before
                    // moving on.
                    if (deviceValue.AddressValue == null)
                        continue;

                    // The reading's Title picks which device list is searched, and only the four
                    // titles below are handled. Because the lookup is always made within the
                    // chosen group's list, the same address text can name different signals under
                    // different titles. Matching is exact and case-sensitive, as with any C#
                    // switch on strings.
                    switch (deviceValue.Title)   //设备地址所属大类判断，根据位数确认
                    {
                        #region 重量监控界面
                        // Weight values go through decimal.Parse with its default number style and
                        // the current culture. Text that is not a number, for example "N/A",
                        // raises FormatException. Null text raises ArgumentNullException, and a
                        // number beyond decimal's range raises OverflowException. Any of these is
                        // caught by this group's own try, so later readings in the batch are still
                        // processed.
                        case "ScaleValue":  //秤实时值
                            // The try wraps the whole address loop, not a single entry. Take three
                            // scale addresses where the second fails to parse. The first weight is
                            // already stored, the second target keeps its old value, and the third
                            // entry is never examined in this call.
                            try
                            {
                                // Keys are visited in whatever order the address map yields them.
                                // Each key is found by a linear scan of the group's devices, so
                                // one reading costs up to keys times devices string comparisons.
                                foreach (string address in deviceValue.AddressValue.Keys)
                                {
                                    // gScaleValue.listDevices is the table that turns an address
                                    // into a signal name, so it must be filled before readings
                                    // arrive. If it is empty, every scale entry is ignored without
                                    // a log entry.
                                    foreach (Device device in gScaleValue.listDevices)
                                    {
                                        // The comparison is ordinal string inequality, so an
                                        // address that differs only in case or spacing finds no
                                        // device. An entry whose key matches no device leaves the
                                        // scan with no effect and no log.
                                        if (device.IO_Address != address) continue;
                                        // Worked example: a reading titled "ScaleValue" with an
                                        // entry keyed "D100" holding "12.5" meets a device whose
                                        // IO_Address is "D100" and whose Title is
                                        // "HostScaleValue". After this switch,
                                        // HostRealTimeValue.ScaleValue equals 12.5m. The device
                                        // Title, not the address, decides the target, so moving a
                                        // signal to another address only changes the device list.
                                        switch (device.Title)
                                        {
                                            case "HostScaleValue":  //主称称重值
                                                // The parsed weight is stored as is, with no
                                                // scaling, rounding or range check, so negative or
                                                // very large readings pass straight through. The
                                                // parse finishes before the assignment, so a failed
                                                // parse leaves the stored weight unchanged.
                                                Business.Common.SystemClass.RealTimeValue.HostRealTimeValue.ScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "HostMiddleScaleValue":    //主称中称值
                                                // The host holder keeps the scale value and the
                                                // middle value as two members written from two
                                                // different device titles. One reading may update
                                                // either, both or neither, and nothing here keeps
                                                // them in step.
                                                Business.Common.SystemClass.RealTimeValue.HostRealTimeValue.MiddleScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "DeputyScaleValue":    //副称称重值
                                                // Deputy weights go to DeputyRealTimeValue with the
                                                // same parse rules as the host. A device whose Title
                                                // has no case here still matches by address but
                                                // writes nothing.
                                                Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue.ScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "DeputyMiddleScaleValue":  //副称中称值
                                                // The deputy middle value is independent of the
                                                // deputy scale value, just as on the host side.
                                                Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue.MiddleScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "LiquidScaleValue":    //液体秤称重值
                                                // Liquid scale weights follow the same
                                                // parse-and-store path, into LiquidRealTimeValue.
                                                Business.Common.SystemClass.RealTimeValue.LiquidRealTimeValue.ScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "LiquidMiddleScaleValue":  //液体秤中称值
                                                // The liquid middle value uses its own device title
                                                // and member; a failure here ends the scale group
                                                // like any other parse failure.
                                                Business.Common.SystemClass.RealTimeValue.LiquidRealTimeValue.MiddleScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                            case "RubberScaleValue":  //胶皮秤称重值
                                                // The rubber scale weight is written to
                                                // currentRubberNotify, not to a holder named like
                                                // the other three. It still sets a ScaleValue member
                                                // and uses the same decimal parsing.
                                                Business.Common.SystemClass.RealTimeValue.currentRubberNotify.ScaleValue = decimal.Parse(deviceValue.AddressValue[address]);
                                                break;
                                        }
                                        // Leaving the device loop after the first address match
                                        // means only the first device in list order with that
                                        // IO_Address is used in this group. This holds even when
                                        // that device's Title has no case above, so a later device
                                        // sharing the address is never reached.
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The global:: prefix makes Common mean the root namespace. Inside
                                // AutoWeighingSystem.Business the bare name Common resolves first
                                // to the Business.Common namespace, which the using directive at
                                // the top shows exists. Catching here keeps the exception from
                                // reaching the outer handler, so the rest of the batch continues.
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.HardwareLog);
                            }
                            // Whether the scale loop finished or its catch logged a failure,
                            // control moves on to the next reading in the batch.
                            break;
                        // Handshake and status bits: each entry is true only when its text is
                        // exactly "1". Texts such as "0", "true", "1.0", " 1" and null all give
                        // false. None of these comparisons throws, so unexpected text silently
                        // clears a flag instead of being logged.
                        case "Handshake":   //握手信号
                            // Only exceptions raised while this loop runs reach this try, such as
                            // from the address map's indexer or from a member assignment. They end
                            // the reading's remaining handshake entries, and later readings are
                            // still handled.
                            try
                            {
                                // The same address-to-device lookup as in the scale group is used
                                // here, against gHandshake.listDevices. A flag changes only when
                                // its address is present in the reading.
                                foreach (string address in deviceValue.AddressValue.Keys)
                                {
                                    foreach (Device device in gHandshake.listDevices)
                                    {
                                        if (device.IO_Address != address) continue;
                                        // The device Title chooses which flag an entry drives. The
                                        // A and B call channels go to the Start and Request
                                        // members of H_CallA and H_CallB, each written
                                        // independently, so one reading may set Start without
                                        // touching Request.
                                        switch (device.Title)
                                        {
                                            case "CallStartA":  //目标A称开始呼叫
                                                // Worked example: with a device titled "CallStartA"
                                                // at the entry's address, text "1" sets
                                                // H_CallA.Start to true. Text "0" in a later reading
                                                // at that address sets it back to false.
                                                H_CallA.Start = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "CallRequestA":    //目标A称请求
                                                // Request is stored apart from Start, and neither
                                                // value is checked against the other here.
                                                H_CallA.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "CallStartB":  //目标B称开始呼叫
                                                // The B channel mirrors the A channel on H_CallB.
                                                H_CallB.Start = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // CallRequestB has no inline note, but it follows the
                                            // same pattern as CallRequestA on the B object.
                                            case "CallRequestB":
                                                H_CallB.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The AUTO and MANUAL bits are stored separately and
                                            // not compared with each other. Both, one or neither
                                            // may be true at a time, exactly as the readings
                                            // report.
                                            case "AUTO":    //F#自动状态
                                                MDPLCAUTO.DeviceValue = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "MANUAL":  //F#手动状态
                                                // MANUAL drives MDPLCManual.DeviceValue and nothing
                                                // else.
                                                MDPLCManual.DeviceValue = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // LOCAL writes the same bit to two places: the shared
                                            // systemParametersNotify.MainLocal and this control's
                                            // MDCallLocal. Both are equal after any reading that
                                            // carries the address, and the string comparison is
                                            // simply evaluated once for each target.
                                            case "LOCAL":    //F#就地状态
                                                Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal = deviceValue.AddressValue[address] == "1";
                                                MDCallLocal.DeviceValue = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // REMOTE mirrors LOCAL, writing to
                                            // systemParametersNotify.MainRemote and MDCallRemote.
                                            // LOCAL and REMOTE are not checked against each other.
                                            case "REMOTE":   //F#远程状态
                                                Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote = deviceValue.AddressValue[address] == "1";
                                                MDCallRemote.DeviceValue = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Each scale's download and upload handshakes are
                                            // written to that scale object's H_DownLoadFormula and
                                            // H_UploadWeighing members. If HostScale is null when
                                            // the bit arrives, the bit is dropped, not kept for
                                            // later. The case still ends the device search.
                                            case "HostDownloadStart":   //主称下发开始
                                                if(HostScale != null)
                                                    HostScale.H_DownLoadFormula.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The request bit pairs with the start bit on the same
                                            // H_DownLoadFormula object, but each assignment
                                            // touches only its own member.
                                            case "HostDownloadRequest":
                                                if (HostScale != null)
                                                    HostScale.H_DownLoadFormula.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Upload bits go to H_UploadWeighing, separate from
                                            // the download pair, so the host's download and upload
                                            // states can both change in one reading.
                                            case "HostUploadStart":
                                                if (HostScale != null)
                                                    HostScale.H_UploadWeighing.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The upload request follows the same null guard as
                                            // the other host bits; each case checks HostScale on
                                            // its own.
                                            case "HostUploadRequest":
                                                if (HostScale != null)
                                                    HostScale.H_UploadWeighing.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The deputy scale's four handshake bits follow the
                                            // host pattern, with DeputyScale guarded against null
                                            // in each case.
                                            case "DeputyDownloadStart":
                                                if (DeputyScale != null)
                                                    DeputyScale.H_DownLoadFormula.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Only the assignment is guarded; a null DeputyScale
                                            // skips the write and the case still ends.
                                            case "DeputyDownloadRequest":
                                                if (DeputyScale!=null)
                                                DeputyScale.H_DownLoadFormula.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Deputy upload start goes to
                                            // DeputyScale.H_UploadWeighing.Start, apart from its
                                            // download pair.
                                            case "DeputyUploadStart":
                                                if (DeputyScale !=null)
                                                    DeputyScale.H_UploadWeighing.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // This is the last deputy handshake bit; its guard
                                            // works the same way as the others.
                                            case "DeputyUploadRequest":
                                                if (DeputyScale!=null)
                                                DeputyScale.H_UploadWeighing.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The liquid scale's bits use LiquidScale under the
                                            // same null guard. Each of the three scale objects is
                                            // checked separately, so one unset scale does not
                                            // block bits for the others.
                                            case "LiquidDownloadStart":
                                                if (LiquidScale != null)
                                                    LiquidScale.H_DownLoadFormula.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The liquid download request pairs with its start bit
                                            // on the same H_DownLoadFormula object.
                                            case "LiquidDownloadRequest":
                                                if (LiquidScale != null)
                                                    LiquidScale.H_DownLoadFormula.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Liquid upload start and request are both stored on
                                            // H_UploadWeighing.
                                            case "LiquidUploadStart":
                                                if (LiquidScale != null)
                                                    LiquidScale.H_UploadWeighing.Start= deviceValue.AddressValue[address] == "1";
                                                break;
                                            // When LiquidScale is null the write is skipped and
                                            // the case ends normally.
                                            case "LiquidUploadRequest":
                                                if (LiquidScale != null)
                                                    LiquidScale.H_UploadWeighing.Request = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The rubber station's handshake bits are assigned
                                            // directly to members of this class, not through
                                            // another object, so there is no null guard on this
                                            // path.
                                            case "RubberUploadStart":
                                                RubberUploadStart = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberUploadRequest":
                                                // Upload request is stored apart from upload start,
                                                // just as in the scale handshakes.
                                                RubberUploadRequest = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberCallStart":
                                                // The rubber call start and call request bits go to
                                                // their own two members.
                                                RubberCallStart = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberCallRequest":
                                                RubberCallRequest = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // Rubber_AUTO and Rubber_MANUAL are separate from the
                                            // AUTO and MANUAL bits above and are fed by different
                                            // device titles.
                                            case "Rubber_AUTO":    //F#自动状态
                                                Rubber_AUTO = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "Rubber_MANUAL":    //F#手动状态
                                                Rubber_MANUAL = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The two laser bits go to RubberLaser and
                                            // RubberDeliverLaser. The device title
                                            // DeliverRubberLaser feeds a member named
                                            // RubberDeliverLaser, so a search for one spelling
                                            // will not find the other.
                                            case "RubberLaser":    //F#激光对位信号
                                                RubberLaser = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeliverRubberLaser":    //F#切胶激光对位信号
                                                RubberDeliverLaser = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The discharge-ready, calling, metering and
                                            // discharging bits for lines A and B each go to one
                                            // boolean on the shared lightsNotify. Each title
                                            // drives exactly one member.
                                            case "DischargeAReady":  //A 出料罐允许放料
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.ADischargeReady = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DischargeBReady":  //B出料罐允许放料
                                                // B's discharge-ready flag is independent of A's,
                                                // and both may be true at once.
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.BDischargeReady = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "CallingA":    //A称已呼叫
                                                // The calling flags are stored on lightsNotify apart
                                                // from the H_CallA and H_CallB objects written
                                                // earlier in this switch.
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.ACall = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "CallingB":    //B称已呼叫
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.BCall = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "MeteringA":   //A称配料中
                                                // Metering flags for A and B are separate members
                                                // set from separate titles.
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.AMetering = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "MeteringB":   //B称配料中
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.BMetering = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DischargeA":   //A称放料中
                                                // The discharging flags for A and B follow the same
                                                // "1" rule.
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.ADischarge = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DischargeB":   //B称放料中
                                                Business.Common.SystemClass.RealTimeValue.lightsNotify.BDischarge = deviceValue.AddressValue[address] == "1";
                                                break;
                                        }
                                        // As with scales, only the first device in
                                        // gHandshake.listDevices whose IO_Address equals the key
                                        // is processed.
                                        break;
                                    }
                                }
                            }
                            catch(Exception ex) { Log.GetIns().WriteErrorLog(ex, Log.LogType.HardwareLog); }
                            // After the handshake loop ends, or after its catch has logged a
                            // failure, the next reading starts.
                            break;
                        // The measurement group handles a single title, Running, which feeds
                        // MDPLCRUNNING. Any other device matched by address in this group is
                        // consumed with no effect.
                        case "Measurement":   //测量系统
                            try
                            {
                                // The address loop and its try work as in the other groups, so a
                                // failure ends only this reading's measurement entries.
                                foreach (string address in deviceValue.AddressValue.Keys)
                                {
                                    foreach (Device device in gMeasurement.listDevices)
                                    {
                                        // The match against gMeasurement.listDevices uses the same
                                        // exact IO_Address comparison as the other groups.
                                        if (device.IO_Address != address) continue;
                                        switch (device.Title)
                                        {
                                            case "Running":   //PLC运行状态
                                                // Running uses the same rule as the handshake bits:
                                                // true only for the exact text "1".
                                                MDPLCRUNNING.DeviceValue = deviceValue.AddressValue[address] == "1";
                                                break;
                                        }
                                        // The first matching device wins here as well, and later
                                        // devices with the same address are skipped.
                                        break;
                                    }
                                }
                            }
                            catch(Exception ex) { Log.GetIns().WriteErrorLog(ex, Log.LogType.HardwareLog); }
                            // Control moves to the next reading once the measurement loop ends or
                            // its catch has logged.
                            break;
                        #endregion
                        #region 报警监控界面
                        // Alarm bits: each case sets one named flag on MachineAlarm to true when
                        // the text is exactly "1" and false otherwise. An alarm therefore clears
                        // as soon as a reading reports anything else for its address. Nothing in
                        // this method latches an alarm.
                        case "Alarm":   //报警监视
                            try
                            {
                                // The try around this loop has the same scope as in the other
                                // groups: one failure ends the reading's remaining alarm entries.
                                foreach (string address in deviceValue.AddressValue.Keys)
                                {
                                    // The lookup runs against gAlarm.listDevices. Unlike the other
                                    // three groups, this loop has no break after the switch, so
                                    // every device in the list whose IO_Address equals the key is
                                    // processed. Two alarm devices sharing an address both receive
                                    // the same bit.
                                    foreach (Device device in gAlarm.listDevices)
                                    {
                                        if (device.IO_Address != address) continue;
                                        // The Title decides which MachineAlarm member is written.
                                        // A title with no case is ignored, and the scan carries on
                                        // through the rest of the list for the same key.
                                        switch (device.Title)
                                        {
                                            #region F#报警
                                            // Throughout this switch, each case writes to the
                                            // MachineAlarm member whose name matches the case
                                            // title. Adding an alarm therefore takes a device with
                                            // that Title, a member of that name and a new case.
                                            case "HostTimeout":   //F#遥控超时
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostTimeout = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The host blower overload flag is separate from the
                                            // host fan overload flag set further down.
                                            case "HostBlowerOverload":   //F#一级风机过载报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostBlowerOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostVibrationMotorOverload":   //F#一级振动电机过载报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostVibrationMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The over-range flag is a bit reported by the device.
                                            // It is not derived from the weights parsed in the
                                            // scale group.
                                            case "HostSaidReadValueOverRange":   //F#称仪表读值超量程
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostSaidReadValueOverRange = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The communication anomaly flag comes from the alarm
                                            // bit itself; no timing check in this method sets it.
                                            case "HostCommunicationAnomaly":   //F#通迅异常  
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCommunicationAnomaly = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The middle-bucket overload flag is separate from the
                                            // middle-bucket scrap and discharge-error flags set
                                            // elsewhere in this switch.
                                            case "HostMiddleBucketMotionMotorOverload":   //主称中间斗动作电磁铁过载   
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMiddleBucketMotionMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The title and member HostmiddleBucketScrap use a
                                            // lower-case m. Because the switch on Title is
                                            // case-sensitive, a device titled
                                            // HostMiddleBucketScrap would match no case.
                                            case "HostmiddleBucketScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostmiddleBucketScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 副#报警
                                            // Deputy scale alarms repeat the host set, member for
                                            // member, under Deputy-prefixed titles.
                                            case "DeputyTimeout":   //副#遥控超时
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyTimeout = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyBlowerOverload":   //副#一级风机过载报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyBlowerOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyVibrationMotorOverload":   //副#一级振动电机过载报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyVibrationMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The deputy over-range flag also comes from the
                                            // device bit, not from parsed weights.
                                            case "DeputySaidReadValueOverRange":   //副#称仪表读值超量程
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputySaidReadValueOverRange = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyCommunicationAnomaly":   //副#通迅异常  
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyCommunicationAnomaly = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMiddleBucketMotionMotorOverload":   //副#中间斗动作电磁铁过载    
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMiddleBucketMotionMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // DeputymiddleBucketScrap shares the lower-case
                                            // spelling of its host counterpart, so device titles
                                            // must use the same casing.
                                            case "DeputymiddleBucketScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputymiddleBucketScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体报警
                                            // The liquid scale's alarm set differs from the host
                                            // and deputy sets: pressure shortage, motor overload
                                            // and emergency stop replace the blower and vibration
                                            // overloads.
                                            case "LiquidTimeout":   //液体遥控超时
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidTimeout = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMotorOverload":   //液体秤电机过载报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The pressure shortage flag is written like any other
                                            // alarm, true only on "1".
                                            case "LiquidStressShortage":   //液体秤压力缺失
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidSaidReadValueOverRange":   //液体秤仪表读值超量程
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidSaidReadValueOverRange = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidCommunicationAnomaly":   //液体通迅异常
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidCommunicationAnomaly = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The liquid emergency stop is stored here as a flag
                                            // only; nothing in this method stops equipment.
                                            case "LiquidEmergencyStop":   //液体秤急停
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidEmergencyStop = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // LiquidmiddleBucketScrap uses the same lower-case m
                                            // spelling as the host and deputy scrap titles.
                                            case "LiquidmiddleBucketScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidmiddleBucketScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 主称料仓称量偏差超差报警
                                            // Twelve numbered bin-deviation alarms for the host
                                            // scale run from _NO_1 to _NO_12, each with its own
                                            // title and member. A title numbered beyond 12 has no
                                            // case, so its bit is dropped.
                                            case "HostMeteringOverproof_NO_1"://主称料仓称量偏差超差报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_1 = deviceValue.AddressValue[address] == "1";  
                                                break;
                                            case "HostMeteringOverproof_NO_2"://主称料仓称量偏差超差报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_3"://主称料仓称量偏差超差报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_4"://主称料仓称量偏差超差报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_5"://主称料仓称量偏差超差报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_6"://主称料仓称量偏差超差报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_7"://主称料仓称量偏差超差报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_8"://主称料仓称量偏差超差报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_9"://主称料仓称量偏差超差报警_NO_9
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_9 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_10"://主称料仓称量偏差超差报警_NO_10
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_10 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_11"://主称料仓称量偏差超差报警_NO_11
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_11 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "HostMeteringOverproof_NO_12"://主称料仓称量偏差超差报警_NO_12
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_12 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 副称料仓称量偏差超差报警
                                            // The deputy scale has its own twelve bin-deviation
                                            // alarms, numbered 1 to 12 like the host set.
                                            case "DeputyMeteringOverproof_NO_1"://副称料仓称量偏差超差报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_2"://副称料仓称量偏差超差报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_3"://副称料仓称量偏差超差报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_4"://副称料仓称量偏差超差报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_5"://副称料仓称量偏差超差报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_6"://副称料仓称量偏差超差报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_7"://副称料仓称量偏差超差报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_8"://副称料仓称量偏差超差报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_9"://副称料仓称量偏差超差报警_NO_9
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_9 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_10"://副称料仓称量偏差超差报警_NO_10
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_10 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_11"://副称料仓称量偏差超差报警_NO_11
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_11 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "DeputyMeteringOverproof_NO_12"://副称料仓称量偏差超差报警_NO_12
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_12 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(一区)称量偏差超差报警
                                            // The liquid side also has twelve numbered deviation
                                            // alarms, each a separate member.
                                            case "LiquidMeteringOverproof_NO_1"://液体(一区)称量偏差超差报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_2"://液体(一区)称量偏差超差报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_3"://液体(一区)称量偏差超差报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_4"://液体(一区)称量偏差超差报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_5"://液体(一区)称量偏差超差报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_6"://液体(一区)称量偏差超差报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_7"://液体(一区)称量偏差超差报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_8"://液体(一区)称量偏差超差报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_9"://液体(一区)称量偏差超差报警_NO_9
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_9 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_10"://液体(一区)称量偏差超差报警_NO_10
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_10 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_11"://液体(一区)称量偏差超差报警_NO_11
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_11 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "LiquidMeteringOverproof_NO_12"://液体(一区)称量偏差超差报警_NO_12
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_12 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 料仓低料位报警(一区)
                                            // One-area low-level alarms cover twelve numbered
                                            // bins.
                                            case "OneAreaLowDataLevel_NO_1"://料仓低料位报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_2"://料仓低料位报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_3"://料仓低料位报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_4"://料仓低料位报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_5"://料仓低料位报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_6"://料仓低料位报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_7"://料仓低料位报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_8"://料仓低料位报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_9"://料仓低料位报警_NO_9
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_9 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_10"://料仓低料位报警_NO_10
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_10 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_11"://料仓低料位报警_NO_11
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_11 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLowDataLevel_NO_12"://料仓低料位报警_NO_12
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_12 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 固料仓(二区)中低料位报警
                                            // Two-area low-level alarms also cover twelve numbered
                                            // bins, each a separate member.
                                            case "TwoAreaLowDataLevel_NO_1"://固料仓(二区)中低料位报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_2"://固料仓(二区)中低料位报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_3"://固料仓(二区)中低料位报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_4"://固料仓(二区)中低料位报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_5"://固料仓(二区)中低料位报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_6"://固料仓(二区)中低料位报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_7"://固料仓(二区)中低料位报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_8"://固料仓(二区)中低料位报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_9"://固料仓(二区)中低料位报警_NO_9
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_9 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_10"://固料仓(二区)中低料位报警_NO_10
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_10 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_11"://固料仓(二区)中低料位报警_NO_11
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_11 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLowDataLevel_NO_12"://固料仓(二区)中低料位报警_NO_12
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_12 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体料仓低料位报警(一区)
                                            // One-area liquid low-level alarms stop at _NO_8,
                                            // fewer than the solid bins above, so a _NO_9 title in
                                            // this family matches no case.
                                            case "OneAreaLiquidLowDataLevel_NO_1"://液体料仓低料位报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_2"://液体料仓低料位报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_3"://液体料仓低料位报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_4"://液体料仓低料位报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_5"://液体料仓低料位报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_6"://液体料仓低料位报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_7"://液体料仓低料位报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "OneAreaLiquidLowDataLevel_NO_8"://液体料仓低料位报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(一区)电控柜故障报警
                                            // Each area's control box, vibration motor, stir motor
                                            // and oiling motor faults arrive as single flags, not
                                            // numbered families.
                                            case "OneAreaControlBoxError"://液体(一区)电控柜故障报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaControlBoxError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(一区)振动电机超载
                                            // The vibration motor overload for area one is
                                            // separate from the host and deputy vibration motor
                                            // flags above.
                                            case "OneAreaVibrationMotorOverload"://液体(一区)振动电机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaVibrationMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(一区)搅拌电机过载
                                            // The stir motor overload flag for area one has its
                                            // own member.
                                            case "OneAreaStirMotorOverload"://液体(一区)搅拌电机过载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaStirMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体一区供油电机过载
                                            // The oiling motor overload flag for area one
                                            // completes that area's single-flag faults.
                                            case "OneAreaOilingMotorOverload"://液体一区供油电机过载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaOilingMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体料仓低料位报警(二区)
                                            // Two-area liquid low-level alarms also cover eight
                                            // bins, _NO_1 to _NO_8.
                                            case "TwoAreaLiquidLowDataLevel_NO_1"://液体料仓(二区)低料位报警_NO_1
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_2"://液体料仓(二区)低料位报警_NO_2
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_3"://液体料仓(二区)低料位报警_NO_3
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_4"://液体料仓(二区)低料位报警_NO_4
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_4 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_5"://液体料仓(二区)低料位报警_NO_5
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_5 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_6"://液体料仓(二区)低料位报警_NO_6
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_6 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_7"://液体料仓(二区)低料位报警_NO_7
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_7 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "TwoAreaLiquidLowDataLevel_NO_8"://液体料仓(二区)低料位报警_NO_8
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_8 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(二区)电控柜故障报警
                                            case "TwoAreaControlBoxError"://液体(二区)电控柜故障报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaControlBoxError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(二区)振动电机超载
                                            // The area-two vibration, stir and oiling motor flags
                                            // mirror area one and are kept in separate members.
                                            case "TwoAreaVibrationMotorOverload"://液体(二区)振动电机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaVibrationMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体(二区)搅拌电机过载
                                            case "TwoAreaStirMotorOverload"://液体(二区)搅拌电机过载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaStirMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体二区供油电机过载
                                            case "TwoAreaOilingMotorOverload"://液体二区供油电机过载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaOilingMotorOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 一区沉降器满报警
                                            // Each area has its own full alarm, written from
                                            // separate titles.
                                            case "OneAreaPrecipitronFull"://沉降器满报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaPrecipitronFull = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 二区沉降器满报警
                                            case "TwoAreaPrecipitronFull"://沉降器满报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaPrecipitronFull = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region A线上料机超载
                                            // The feed overload flags for lines A and B are
                                            // separate members.
                                            case "A_LineFeedOverload"://A线上料机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.A_LineFeedOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region B线上料机超载
                                            case "B_LineFeedOverload"://B线上料机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.B_LineFeedOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region A线粉料偏差超差报警
                                            // Powder and liquid deviation alarms are kept per
                                            // line, giving four flags for A and B.
                                            case "A_LinePowderPartialError"://A线粉料偏差超差报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.A_LinePowderPartialError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region A线液料偏差超差报警
                                            case "A_LineLiquidPartialError"://A线液料偏差超差报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.A_LineLiquidPartialError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region B线粉料偏差超差报警
                                            // The B line powder deviation flag is independent of
                                            // the A line flags.
                                            case "B_LinePowderPartialError"://B线粉料偏差超差报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.B_LinePowderPartialError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region B线液料偏差超差报警
                                            case "B_LineLiquidPartialError"://B线液料偏差超差报警
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.B_LineLiquidPartialError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region F#风机胶带机超载
                                            // The fan overload flags for the host and deputy sides
                                            // are separate from the blower overload flags above.
                                            case "HostFanOverload"://F#风机胶带机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostFanOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 副#风机胶带机超载
                                            case "DeputyFanOverload"://副#风机胶带机超载
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyFanOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 主称下料故障
                                            // Discharge errors are kept per scale and per middle
                                            // bucket, giving six flags across host, deputy and
                                            // liquid.
                                            case "HostDischargeError"://主称下料故障
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 主称中间斗下料故障
                                            // The middle-bucket discharge error is separate from
                                            // the scale's own discharge error.
                                            case "HostMiddleBucketDischargeError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostMiddleBucketDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 副称下料故障
                                            case "DeputyDischargeError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 副称中间斗下料故障
                                            case "DeputyMiddleBucketDischargeError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DeputyMiddleBucketDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体下料故障
                                            // The liquid discharge errors follow the same pair
                                            // pattern as host and deputy.
                                            case "LiquidDischargeError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 液体中间斗下料故障
                                            case "LiquidMiddleBucketDischargeError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidMiddleBucketDischargeError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 一区气力输送-吸料机料箱机械故障
                                            // The pneumatic conveying faults come as separate
                                            // titles for the material box and the valve box in
                                            // each area, four flags in all.
                                            case "OneAreaMaterialBoxCommunicationError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaMaterialBoxCommunicationError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 二区气力输送-吸料机料箱机械故障
                                            case "TwoAreaMaterialBoxCommunicationError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaMaterialBoxCommunicationError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 一区气力输送-出料阀控柜通讯故障报警
                                            // The valve box flags for areas one and two are
                                            // written from their own titles.
                                            case "OneAreaValveBoxCommunicationError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.OneAreaValveBoxCommunicationError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 二区气力输送-出料阀控柜通讯故障报警
                                            case "TwoAreaValveBoxCommunicationError":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.TwoAreaValveBoxCommunicationError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 区一布袋收尘器电机过载
                                            // The dust collector motor overloads are split by zone
                                            // into two members.
                                            case "DustCollectorMotorOfZoneOneOverload":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DustCollectorMotorOfZoneOneOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 区二布袋收尘器电机过载
                                            case "DustCollectorMotorOfZoneTwoOverload":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.DustCollectorMotorOfZoneTwoOverload = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 切割通讯故障
                                            // The rubber communication error flag is written like
                                            // any other alarm.
                                            case "RubberCommunicationError":  //切割通讯故障
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberCommunicationError = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 胶跺急停：
                                            // RubberEmergencyStop is kept apart from
                                            // LiquidEmergencyStop; each has its own title.
                                            case "RubberEmergencyStop":  
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberEmergencyStop = deviceValue.AddressValue[address] == "1";
                                                break;
                                            #endregion
                                            #region 除尘器报警：
                                            // The three rubber motor overload bits are numbered 1
                                            // to 3 and each has its own member.
                                            case "RubberMotorOverload1":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberMotorOverload1 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberMotorOverload2":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberMotorOverload2 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberMotorOverload3":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberMotorOverload3 = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // The scrap, delivery scrap and measurement timeout
                                            // flags for rubber complete the alarm cases.
                                            case "RubberScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            case "RubberDeliveryScrap":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberDeliveryScrap = deviceValue.AddressValue[address] == "1";
                                                break;
                                            // After this last case the switch ends. With no break
                                            // after it, the scan keeps looking for further devices
                                            // with the same address.
                                            case "RubberMeasurementTimeout":
                                                Business.Common.SystemClass.RealTimeValue.MachineAlarm.RubberMeasurementTimeout = deviceValue.AddressValue[address] == "1";
                                                break;
                                                #endregion
                                        }
                                    }
                                }
                            }
                            catch(Exception ex) { Log.GetIns().WriteErrorLog(ex, Log.LogType.HardwareLog); }
                            // Ends the alarm group. An exception inside it is logged and stops
                            // this reading's remaining alarm entries, and alarms already written
                            // stay in place.
                            break;
                        #endregion
                        // Titles outside the four groups are dropped here with no log entry, so a
                        // misspelt group title shows up only as values that never change.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // This is the last-resort log for failures outside the group handlers. The method
                // never rethrows, so its caller cannot tell from the call whether the whole batch
                // was applied.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.HardwareLog);
            }
        }
    }
}
