/*
 * Turns each batch of raw controller values into the machine's live state. It matches every raw
 * key against the IO_Address of a configured device list and lets the matched device's Title
 * choose the property that receives the value. Scale readings are parsed as decimal and shifted by
 * the Mtd digit counts, and system parameters are parsed as double into systemParameterModel.
 * Every other signal becomes a flag that is true only for the string "1". Values go straight into
 * RealTimeValue sub-objects, indicator DeviceValue properties, the per-scale handshake objects and
 * plain members of this class, with nothing cleared between batches. The group device lists and
 * the Mtd digit counts are read on every batch, so a null list makes its group log an exception
 * for each batch that carries keys for it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService.Device;
using DeviceService.Handshake;
using Config = System.Configuration.Configuration;
using AutoWeighingSystem.Business.Common.GroupDevice;
using System.Windows.Threading;
using AutoWeighingSystem.Business.PropertyUI;
using Device = DeviceService.Device.Device;
using Group = DeviceService.Device.Group;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : Control
    {


        #region 实时读取设备值消息处理

        /// <summary>
        /// 实时读取设备值消息处理
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Applies one batch of readings pushed by the controllers. Each MoreDeviceValue is one
            // group picked by its Title. Its AddressValue maps IO addresses to raw string values,
            // and the group's own device list turns each address into a named signal through the
            // device Title. Nothing is reset before a batch is applied, so any signal missing from
            // this batch keeps the value it was last given. The per-group catches keep one bad
            // group from stopping the others. This outer try only sees what they cannot, such as a
            // null moreDeviceValue; in that case the whole batch is dropped after logging.
            try
            {
                // Groups are applied in list order. If one batch carries the same Title twice,
                // both are applied, and the later value for a signal is the one that remains.
                foreach (MoreDeviceValue mode in moreDeviceValue)
                {
                    // A group whose AddressValue is null is skipped entirely. Its signals keep
                    // their previous values and are not read as off or zero.
                    if (mode.AddressValue != null)
                    {
                        // The group Title picks both the device list to search and the set of
                        // signal titles to apply. A Title with no case here is ignored silently,
                        // so a new group needs its own case and its own device list.
                        switch (mode.Title)
                        {
                            // ScaleValue and SystemDoubleParameter are the only groups whose
                            // values are parsed as numbers. They are therefore the only ones that
                            // can fail on the value itself.
                            case "ScaleValue":
                                // Each group has its own try, so a failure on one key abandons
                                // only the keys after it in this group. The groups after it in
                                // moreDeviceValue are still applied. Which keys are lost depends
                                // on the enumeration order of AddressValue. Values written before
                                // the failure stay written.
                                try
                                {
                                    // Every key of the batch is compared with every device of the
                                    // group's list, so the work per group grows with keys times
                                    // devices. A key with no matching IO_Address, or a device
                                    // whose Title has no case below, is ignored without a log
                                    // entry.
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // gScaleValue.listDevices is read again for each key. If
                                        // gScaleValue or its list is null, the first key throws
                                        // NullReferenceException, the group catch logs it and no
                                        // scale reading in this batch is applied. An AddressValue
                                        // with no keys never reaches this line, so a null list
                                        // goes unnoticed until keys arrive for this group.
                                        foreach (Device deivice in gScaleValue.listDevices)
                                        {
                                            // The == on strings is an ordinal, case-sensitive
                                            // comparison. The configured IO_Address must match the
                                            // key exactly, spacing and letter case included.
                                            if (deivice.IO_Address == key)
                                            {
                                                // The break after this switch runs whether or not a
                                                // case matched. The first device with this address
                                                // therefore wins even when its Title is not one of
                                                // the seven listed here, and a later device with the
                                                // same address and a known Title is never applied
                                                // for that key.
                                                switch (deivice.Title)
                                                {
                                                    // The sign passes through the scaling: decimal.Parse
                                                    // accepts a leading minus, so "-250" with
                                                    // DecimalDigit_H = 4 becomes -250 / 100 = -2.5.
                                                    case "HostScaleValue":
                                                        // The controller sends the host weight as a
                                                        // whole-number string, and dividing by 10 to the
                                                        // power (Mtd.DecimalDigit_H - 2) places the decimal
                                                        // point. With DecimalDigit_H = 4 the divisor is 100,
                                                        // so "12345" becomes 123.45. With DecimalDigit_H = 2
                                                        // the divisor is 1 and the value is used as sent.
                                                        // The power is cast to int before the division. A
                                                        // DecimalDigit_H of 1 or less therefore gives a
                                                        // divisor of 0, and the decimal division throws
                                                        // DivideByZeroException. A DecimalDigit_H of 12 or
                                                        // more needs a power above int range, and the cast
                                                        // no longer yields a power of ten. decimal.Parse
                                                        // follows the current culture and throws
                                                        // FormatException on a non-numeric value. Either
                                                        // exception is logged by the catch below and ends
                                                        // this group for the rest of the batch.
                                                        RealTimeValue.HostRealTimeValue.ScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_H - 2)));
                                                        // This break leaves only the inner switch on
                                                        // deivice.Title. Control then reaches the second
                                                        // break after the switch, which leaves the device
                                                        // loop and moves on to the next key.
                                                        break;
                                                    // With DecimalDigit_H = 3 the divisor is 10, so a
                                                    // middle-scale value of "505" is stored as 50.5 in
                                                    // HostRealTimeValue.MiddleScaleValue, the same
                                                    // object that holds the host ScaleValue.
                                                    case "HostMiddleScaleValue":
                                                        // The host middle scale shares Mtd.DecimalDigit_H
                                                        // with the host scale. Both host readings always use
                                                        // the same divisor and have the same limits on the
                                                        // digit count.
                                                        RealTimeValue.HostRealTimeValue.MiddleScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_H - 2)));
                                                        break;
                                                    case "DeputyScaleValue":
                                                        // Deputy readings use Mtd.DecimalDigit_D under the
                                                        // same rule. For example, DecimalDigit_D = 3 gives a
                                                        // divisor of 10, so "4567" becomes 456.7.
                                                        RealTimeValue.DeputyRealTimeValue.ScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_D - 2)));
                                                        break;
                                                    // With DecimalDigit_D = 2 the exponent is 0 and the
                                                    // divisor is 1, so "88" is stored as 88.
                                                    // Mtd.DecimalDigit_D is read at parse time, so a
                                                    // change to it rescales both deputy readings from
                                                    // the next batch on.
                                                    case "DeputyMiddleScaleValue":
                                                        // The deputy middle scale shares Mtd.DecimalDigit_D
                                                        // with the deputy scale, as the host pair does.
                                                        RealTimeValue.DeputyRealTimeValue.MiddleScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_D - 2)));
                                                        break;
                                                    // The liquid pair writes to LiquidRealTimeValue, the
                                                    // third per-scale object. Host, deputy and liquid
                                                    // each have their own digit count, so changing one
                                                    // scale's setting never shifts another scale's
                                                    // reading.
                                                    case "LiquidScaleValue":
                                                        // Liquid readings use Mtd.DecimalDigit_L under the
                                                        // same rule. For example, DecimalDigit_L = 5 gives a
                                                        // divisor of 1000, so "25000" becomes 25.
                                                        RealTimeValue.LiquidRealTimeValue.ScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_L - 2)));
                                                        break;
                                                    // With DecimalDigit_L = 4 the divisor is 100, so
                                                    // "2550" becomes 25.5 in
                                                    // LiquidRealTimeValue.MiddleScaleValue.
                                                    case "LiquidMiddleScaleValue":
                                                        // The liquid middle scale shares Mtd.DecimalDigit_L
                                                        // with the liquid scale.
                                                        RealTimeValue.LiquidRealTimeValue.MiddleScaleValue = (decimal.Parse(mode.AddressValue[key]) / ((int)Math.Pow(10, Mtd.DecimalDigit_L - 2)));
                                                        break;
                                                    // Of the seven titles in this group, six come in
                                                    // scale and middle-scale pairs. RubberScaleValue
                                                    // stands alone, with no middle reading.
                                                    case "RubberScaleValue":
                                                        // The rubber reading is parsed and stored without
                                                        // any decimal shift, so "1234" is stored as 1234,
                                                        // unlike the host, deputy and liquid readings above.
                                                        // It is written to currentRubberNotify rather than
                                                        // to a per-scale RealTimeValue entry. A non-numeric
                                                        // value still throws in decimal.Parse and ends this
                                                        // group.
                                                        RealTimeValue.currentRubberNotify.ScaleValue = decimal.Parse(mode.AddressValue[key]);
                                                        break;
                                                }
                                                // This break stops the device scan at the first
                                                // device whose IO_Address equals the key. When two
                                                // entries in gScaleValue share an address, only the
                                                // earlier one in list order is updated. Handshake,
                                                // Measurement and SystemDoubleParameter stop the
                                                // same way. The alarm and state groups further down
                                                // have no break here and update every device that
                                                // shares the address.
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The error is logged under LogType.Recorder and not rethrown.
                                    // Readings set before the failing key keep their new values,
                                    // while the skipped keys keep whatever the previous batch
                                    // left.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                // Leaves the switch on mode.Title. The foreach then moves to the
                                // next MoreDeviceValue in the batch, whatever happened inside this
                                // group's try.
                                break;

                            // Handshake writes to several kinds of target: the H_CallA and H_CallB
                            // objects, indicator DeviceValue properties, flags on
                            // systemParametersNotify and lightsNotify, the recipe objects of
                            // HostScale, DeputyScale and LiquidScale, and plain members for the
                            // rubber line. A new title has to be routed to one of these by its own
                            // case.
                            case "Handshake":

                                // Handshake carries call bits, the per-scale recipe download and
                                // upload bits, mode switches and status lights. All of them use
                                // the "1" rule, so a failure here comes from outside the value
                                // comparison, for example a null device list.
                                try
                                {
                                    // The key comes from Keys of the same AddressValue, so the
                                    // indexer inside each case reads the value paired with that
                                    // key.
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // A null gHandshake list is not the only way this group
                                        // can fail. A null H_CallA or H_CallB also throws when its
                                        // Start or Request is set, and the catch then drops the
                                        // remaining handshake keys of this batch.
                                        foreach (Device deivice in gHandshake.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {

                                                    case "CallStartA":
                                                        // A flag reads true only when the raw value is
                                                        // exactly the string "1". Values such as "0",
                                                        // "true", "1.0" or a value with spaces all read as
                                                        // false. Because of this, the boolean cases never
                                                        // throw on a bad value. An unexpected encoding shows
                                                        // up as the signal being off rather than as a logged
                                                        // error.
                                                        H_CallA.Start = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // Start and Request for one call come from separate
                                                    // addresses. A batch may change one and leave the
                                                    // other at its earlier value, so H_CallA can hold
                                                    // Start = true with Request = false, or the reverse.
                                                    case "CallRequestA":
                                                        H_CallA.Request = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The B call uses the same two bits as the A call
                                                    // but writes to H_CallB. The two calls are kept in
                                                    // separate objects and never overwrite each other.
                                                    case "CallStartB":
                                                        H_CallB.Start = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "CallRequestB":
                                                        H_CallB.Request = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "AUTO":
                                                        // AUTO writes the same raw value to the MDPLCAUTO
                                                        // indicator and to systemParametersNotify.Auto, so
                                                        // the two always agree after any batch that holds
                                                        // this address. MANUAL below follows the same
                                                        // pattern with MDPLCManual.
                                                        MDPLCAUTO.DeviceValue = mode.AddressValue[key] == "1" ? true : false;
                                                        RealTimeValue.systemParametersNotify.Auto = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // AUTO and MANUAL come from separate addresses, and
                                                    // nothing here keeps them exclusive. If the
                                                    // controller sends "1" for both, Auto and Manual are
                                                    // both true, and if it sends "0" for both, they are
                                                    // both false.
                                                    case "MANUAL":
                                                        MDPLCManual.DeviceValue = mode.AddressValue[key] == "1" ? true : false;
                                                        RealTimeValue.systemParametersNotify.Manual = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LOCAL":
                                                        // LOCAL sets MainLocal and the MDCallLocal
                                                        // indicator. Unlike REMOTE below, it has no second
                                                        // systemParametersNotify flag.
                                                        RealTimeValue.systemParametersNotify.MainLocal = mode.AddressValue[key] == "1" ? true : false;
                                                        MDCallLocal.DeviceValue = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // LOCAL and REMOTE are likewise independent bits.
                                                    // After a batch, MainLocal and MainRemote can both
                                                    // be true or both be false, exactly as sent.
                                                    case "REMOTE":
                                                        // REMOTE sets MainRemote and Remote together from
                                                        // one value and also drives MDCallRemote, so the
                                                        // three agree after any batch that holds this
                                                        // address.
                                                        RealTimeValue.systemParametersNotify.MainRemote = mode.AddressValue[key] == "1" ? true : false;
                                                        RealTimeValue.systemParametersNotify.Remote = mode.AddressValue[key] == "1" ? true : false;
                                                        MDCallRemote.DeviceValue = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "PCReady":
                                                        // PCReady and PAUSED go only to
                                                        // systemParametersNotify, with no indicator
                                                        // counterpart.
                                                        RealTimeValue.systemParametersNotify.Ready = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // Pause is set apart from Ready and from Auto or
                                                    // Manual, so systemParametersNotify can report Ready
                                                    // and Pause at the same time if both addresses read
                                                    // "1".
                                                    case "PAUSED":
                                                        RealTimeValue.systemParametersNotify.Pause = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    //配方
                                                    case "HostDownloadStart":
                                                        // HostScale may be null. The recipe handshake bit is
                                                        // then dropped, not kept for later, so it takes
                                                        // effect only on a later batch that arrives after
                                                        // HostScale is set. DeputyScale and LiquidScale
                                                        // below follow the same rule.
                                                        if (HostScale != null) { HostScale.H_DownLoadFormula.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    // The null check covers HostScale only. A non-null
                                                    // HostScale whose H_DownLoadFormula is null would
                                                    // throw here and end the handshake group for this
                                                    // batch.
                                                    case "HostDownloadRequest":
                                                        if (HostScale != null) { HostScale.H_DownLoadFormula.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    // Download bits go to H_DownLoadFormula and upload
                                                    // bits to H_UploadWeighing, and each has its own
                                                    // Start and Request address. The download and upload
                                                    // exchanges of one scale are therefore tracked
                                                    // apart.
                                                    case "HostUploadStart":
                                                        if (HostScale != null) { HostScale.H_UploadWeighing.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "HostUploadRequest":
                                                        if (HostScale != null) { HostScale.H_UploadWeighing.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    // The deputy recipe bits follow the host pattern and
                                                    // are guarded by DeputyScale. A null DeputyScale
                                                    // drops only the deputy bits, and the host and
                                                    // liquid bits in the same batch are still applied.
                                                    case "DeputyDownloadStart":
                                                        if (DeputyScale != null) { DeputyScale.H_DownLoadFormula.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "DeputyDownloadRequest":
                                                        if (DeputyScale != null) { DeputyScale.H_DownLoadFormula.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "DeputyUploadStart":
                                                        if (DeputyScale != null) { DeputyScale.H_UploadWeighing.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "DeputyUploadRequest":
                                                        if (DeputyScale != null) { DeputyScale.H_UploadWeighing.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    // LiquidScale has the same four recipe bits. All
                                                    // twelve recipe cases share one shape: a null check
                                                    // on the scale, then a write to one of its two
                                                    // handshake objects.
                                                    case "LiquidDownloadStart":
                                                        if (LiquidScale != null) { LiquidScale.H_DownLoadFormula.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "LiquidDownloadRequest":
                                                        if (LiquidScale != null) { LiquidScale.H_DownLoadFormula.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "LiquidUploadStart":
                                                        if (LiquidScale != null) { LiquidScale.H_UploadWeighing.Start = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;
                                                    case "LiquidUploadRequest":
                                                        if (LiquidScale != null) { LiquidScale.H_UploadWeighing.Request = mode.AddressValue[key] == "1" ? true : false; }
                                                        break;

                                                    case "RubberUploadStart":
                                                        // The rubber handshake bits and mode flags are
                                                        // members of this class and are written with no null
                                                        // check, unlike the per-scale recipe bits above.
                                                        RubberUploadStart = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // RubberUploadRequest pairs with RubberUploadStart.
                                                    // Unlike the scales, the rubber line has no download
                                                    // pair in this group, only upload and call bits.
                                                    case "RubberUploadRequest":
                                                        RubberUploadRequest = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The rubber call bits are the counterpart of
                                                    // H_CallA and H_CallB, but they land in two plain
                                                    // members rather than in one object with Start and
                                                    // Request.
                                                    case "RubberCallStart":
                                                        RubberCallStart = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberCallRequest":
                                                        RubberCallRequest = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // Rubber_AUTO and Rubber_MANUAL are separate from
                                                    // the AUTO and MANUAL cases above. They touch
                                                    // neither systemParametersNotify nor the MDPLCAUTO
                                                    // and MDPLCManual indicators, and they are not kept
                                                    // exclusive either.
                                                    case "Rubber_AUTO":
                                                        Rubber_AUTO = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "Rubber_MANUAL":
                                                        Rubber_MANUAL = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // RubberLaser and DeliverRubberLaser come from
                                                    // different titles and are stored in different
                                                    // members, so each member follows only its own
                                                    // address.
                                                    case "RubberLaser":
                                                        RubberLaser = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeliverRubberLaser":
                                                        // The device title DeliverRubberLaser is stored in
                                                        // RubberDeliverLaser. The words are in a different
                                                        // order, so a rename has to look for both spellings.
                                                        RubberDeliverLaser = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The two conveyor flags, like the rubber bits, are
                                                    // members of this class. Each holds the last value
                                                    // applied by any batch that carried its address.
                                                    case "MeasuringConveyor":
                                                        MeasuringConveyor = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // FeedingConveyor and MeasuringConveyor are
                                                    // independent, so both can be true at once.
                                                    case "FeedingConveyor":
                                                        FeedingConveyor = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    //状态信号
                                                    case "DischargeAReady":
                                                        // The status lights go to lightsNotify. The device
                                                        // titles name the line last and the properties name
                                                        // it first, so DischargeAReady lands in
                                                        // ADischargeReady and CallingB in BCall.
                                                        RealTimeValue.lightsNotify.ADischargeReady = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The A and B lights come from separate addresses.
                                                    // Each line's lights change only when its own bits
                                                    // arrive in a batch.
                                                    case "DischargeBReady":
                                                        RealTimeValue.lightsNotify.BDischargeReady = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // CallingA sets the ACall light, which is separate
                                                    // from H_CallA above. The light and the call
                                                    // handshake are fed from different device titles and
                                                    // may disagree within one batch.
                                                    case "CallingA":
                                                        RealTimeValue.lightsNotify.ACall = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "CallingB":
                                                        RealTimeValue.lightsNotify.BCall = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The metering and discharge lights are set
                                                    // independently. lightsNotify can show a line as
                                                    // both metering and discharging if both bits read
                                                    // "1".
                                                    case "MeteringA":
                                                        RealTimeValue.lightsNotify.AMetering = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MeteringB":
                                                        RealTimeValue.lightsNotify.BMetering = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DischargeA":
                                                        RealTimeValue.lightsNotify.ADischarge = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DischargeB":
                                                        RealTimeValue.lightsNotify.BDischarge = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                }
                                                // Stops at the first matching device. Two handshake
                                                // devices sharing an address would leave the second
                                                // one unapplied.
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // As in the other flag groups, a failure here leaves the flags
                                    // set earlier in this batch in place. The groups after
                                    // Handshake still run.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // Measurement applies only the Running title. Any other device in
                            // gMeasurement has no effect here.
                            case "Measurement":
                                // Measurement has its own try, so a failure in it, such as a null
                                // gMeasurement list, does not reach the Alarm group or the other
                                // groups that follow in the batch.
                                try
                                {
                                    // Keys sent under the Measurement title that belong to no
                                    // device in gMeasurement find no match and are ignored.
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // If the first device in gMeasurement with the key's
                                        // address has a Title other than Running, the break after
                                        // the switch ends the scan there. A Running device that
                                        // shares that address later in the list is then not
                                        // applied.
                                        foreach (Device deivice in gMeasurement.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "Running":
                                                        // Running drives both the MDPLCRUNNING indicator and
                                                        // systemParametersNotify.Measurement. The device
                                                        // title, the group Title and the flag name all
                                                        // differ, so a rename has to follow all three.
                                                        MDPLCRUNNING.DeviceValue = mode.AddressValue[key] == "1" ? true : false;
                                                        RealTimeValue.systemParametersNotify.Measurement = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                                // Stops at the first matching device, like the
                                                // ScaleValue group.
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // WriteErrorLog is given only the exception and
                                    // LogType.Recorder, not the group Title or the key. The log
                                    // alone does not show which signal failed.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // Alarm is the largest group. Each case writes one property of
                            // RealTimeValue.MachineAlarm, and in every case of this group the
                            // property name equals the device title.
                            case "Alarm":
                                try
                                {

                                    // The alarm groups have no break after the switch. Every
                                    // device in gAlarm that shares the key's address is applied,
                                    // and the scan of the list continues past the first match.
                                    // With unique addresses this gives the same result as the
                                    // break used in the groups above.
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // A null gAlarm list throws here on the first key, and no
                                        // alarm in the batch is applied. All alarm properties then
                                        // keep the values from the previous batch, including any
                                        // that are still true.
                                        foreach (Device deivice in gAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                // Because there is no break after this switch, the
                                                // scan goes through the whole gAlarm list for every
                                                // key, even after a match. With 200 devices in
                                                // gAlarm and 50 keys in the batch, that is 10,000
                                                // comparisons.
                                                switch (deivice.Title)
                                                {
                                                    case "HostTimeout":
                                                        // An alarm is true only while the controller sends
                                                        // exactly "1". Nothing in this method clears it on a
                                                        // timeout. It drops only when a later batch sends
                                                        // another value for the same address.
                                                        RealTimeValue.MachineAlarm.HostTimeout = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // HostBlowerOverload is a separate property from
                                                    // HostFanOverload further down. The two are fed from
                                                    // different titles, each with its own address.
                                                    case "HostBlowerOverload":
                                                        RealTimeValue.MachineAlarm.HostBlowerOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.HostVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // HostSaidReadValueOverRange is matched by its exact
                                                    // title. The deputy and liquid blocks below carry
                                                    // the same suffix with their own prefix.
                                                    case "HostSaidReadValueOverRange":
                                                        RealTimeValue.MachineAlarm.HostSaidReadValueOverRange = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostCommunicationAnomaly":
                                                        RealTimeValue.MachineAlarm.HostCommunicationAnomaly = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // HostMiddleBucketMotionMotorOverload has a deputy
                                                    // counterpart but no liquid one. The liquid block
                                                    // below has no middle-bucket motor alarm.
                                                    case "HostMiddleBucketMotionMotorOverload":
                                                        RealTimeValue.MachineAlarm.HostMiddleBucketMotionMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // HostScrap's partner HostmiddleBucketScrap keeps
                                                    // the lower-case m in both the title and the
                                                    // property. The match is case-sensitive, so a device
                                                    // configured as HostMiddleBucketScrap would not
                                                    // reach that case.
                                                    case "HostScrap":
                                                        RealTimeValue.MachineAlarm.HostScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostmiddleBucketScrap":
                                                        RealTimeValue.MachineAlarm.HostmiddleBucketScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The deputy block repeats the eight host titles
                                                    // with the Deputy prefix, in the same order, one
                                                    // property each.
                                                    case "DeputyTimeout":
                                                        RealTimeValue.MachineAlarm.DeputyTimeout = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyBlowerOverload":
                                                        RealTimeValue.MachineAlarm.DeputyBlowerOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.DeputyVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySaidReadValueOverRange":
                                                        RealTimeValue.MachineAlarm.DeputySaidReadValueOverRange = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyCommunicationAnomaly":
                                                        RealTimeValue.MachineAlarm.DeputyCommunicationAnomaly = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMiddleBucketMotionMotorOverload":
                                                        RealTimeValue.MachineAlarm.DeputyMiddleBucketMotionMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyScrap":
                                                        RealTimeValue.MachineAlarm.DeputyScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The lower-case m of DeputymiddleBucketScrap must
                                                    // match the configured title, as it must for the
                                                    // host.
                                                    case "DeputymiddleBucketScrap":
                                                        RealTimeValue.MachineAlarm.DeputymiddleBucketScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The liquid block keeps Timeout,
                                                    // SaidReadValueOverRange, CommunicationAnomaly,
                                                    // Scrap and middleBucketScrap. In place of the
                                                    // blower, vibration and middle-bucket motor alarms
                                                    // it has LiquidMotorOverload, LiquidStressShortage
                                                    // and LiquidEmergencyStop.
                                                    case "LiquidTimeout":
                                                        RealTimeValue.MachineAlarm.LiquidTimeout = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMotorOverload":
                                                        RealTimeValue.MachineAlarm.LiquidMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidStressShortage":
                                                        RealTimeValue.MachineAlarm.LiquidStressShortage = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidSaidReadValueOverRange":
                                                        RealTimeValue.MachineAlarm.LiquidSaidReadValueOverRange = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidCommunicationAnomaly":
                                                        RealTimeValue.MachineAlarm.LiquidCommunicationAnomaly = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidEmergencyStop":
                                                        RealTimeValue.MachineAlarm.LiquidEmergencyStop = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidScrap":
                                                        RealTimeValue.MachineAlarm.LiquidScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidmiddleBucketScrap":
                                                        RealTimeValue.MachineAlarm.LiquidmiddleBucketScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "HostMeteringOverproof_NO_1":
                                                        // The twelve numbered overproof alarms per scale map
                                                        // one to one by suffix. A title outside _NO_1 to
                                                        // _NO_12 falls through with no effect.
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_2":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_3":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_4":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_5":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_6":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_7":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_8":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_9":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_9 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_10":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_11":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMeteringOverproof_NO_12":
                                                        RealTimeValue.MachineAlarm.HostMeteringOverproof_NO_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The deputy overproof alarms use the same _NO_1 to
                                                    // _NO_12 numbering as the host ones, each written to
                                                    // the property of the same name.
                                                    case "DeputyMeteringOverproof_NO_1":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_2":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_3":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_4":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_5":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_6":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_7":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_8":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_9":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_9 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_10":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_11":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMeteringOverproof_NO_12":
                                                        RealTimeValue.MachineAlarm.DeputyMeteringOverproof_NO_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The liquid scale also has twelve overproof alarms,
                                                    // unlike its area low-level alarms further down,
                                                    // which stop at _NO_8.
                                                    case "LiquidMeteringOverproof_NO_1":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_2":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_3":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_4":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_5":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_6":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_7":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_8":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_9":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_9 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_10":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_11":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMeteringOverproof_NO_12":
                                                        RealTimeValue.MachineAlarm.LiquidMeteringOverproof_NO_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The area low-level alarms for the first and second
                                                    // area run from _NO_1 to _NO_12 and map one to one
                                                    // by suffix.
                                                    case "OneAreaLowDataLevel_NO_1":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_2":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_3":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_4":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_5":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_6":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_7":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_8":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_9":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_9 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_10":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_11":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLowDataLevel_NO_12":
                                                        RealTimeValue.MachineAlarm.OneAreaLowDataLevel_NO_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The second-area low-level alarms mirror the first
                                                    // area: twelve titles with the TwoArea prefix.
                                                    case "TwoAreaLowDataLevel_NO_1":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_2":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_3":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_4":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_5":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_6":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_7":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_8":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_9":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_9 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_10":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_11":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLowDataLevel_NO_12":
                                                        RealTimeValue.MachineAlarm.TwoAreaLowDataLevel_NO_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "OneAreaLiquidLowDataLevel_NO_1":
                                                        // The liquid low-level alarms for each area stop at
                                                        // _NO_8, while the other low-level alarms above run
                                                        // to _NO_12.
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_2":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_3":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_4":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_5":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_6":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_7":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaLiquidLowDataLevel_NO_8":
                                                        RealTimeValue.MachineAlarm.OneAreaLiquidLowDataLevel_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // After its eight liquid low-level alarms, the first
                                                    // area adds four equipment alarms: a control box
                                                    // error and vibration, stir and oiling motor
                                                    // overloads.
                                                    case "OneAreaControlBoxError":
                                                        RealTimeValue.MachineAlarm.OneAreaControlBoxError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.OneAreaVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaStirMotorOverload":
                                                        RealTimeValue.MachineAlarm.OneAreaStirMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaOilingMotorOverload":
                                                        RealTimeValue.MachineAlarm.OneAreaOilingMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The second area repeats the first area's pattern:
                                                    // eight liquid low-level alarms, then the same four
                                                    // equipment alarms.
                                                    case "TwoAreaLiquidLowDataLevel_NO_1":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_2":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_3":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_4":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_4 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_5":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_5 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_6":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_6 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_7":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_7 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaLiquidLowDataLevel_NO_8":
                                                        RealTimeValue.MachineAlarm.TwoAreaLiquidLowDataLevel_NO_8 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaControlBoxError":
                                                        RealTimeValue.MachineAlarm.TwoAreaControlBoxError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.TwoAreaVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaStirMotorOverload":
                                                        RealTimeValue.MachineAlarm.TwoAreaStirMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaOilingMotorOverload":
                                                        RealTimeValue.MachineAlarm.TwoAreaOilingMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The precipitron-full alarm exists once per area,
                                                    // not once per scale.
                                                    case "OneAreaPrecipitronFull":
                                                        RealTimeValue.MachineAlarm.OneAreaPrecipitronFull = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaPrecipitronFull":
                                                        RealTimeValue.MachineAlarm.TwoAreaPrecipitronFull = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // Lines A and B each have a feed overload and
                                                    // separate powder and liquid partial errors. The
                                                    // line letter here is a prefix with an underscore,
                                                    // unlike the light titles in the Handshake group,
                                                    // which put the letter after the word.
                                                    case "A_LineFeedOverload":
                                                        RealTimeValue.MachineAlarm.A_LineFeedOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "B_LineFeedOverload":
                                                        RealTimeValue.MachineAlarm.B_LineFeedOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "A_LinePowderPartialError":
                                                        RealTimeValue.MachineAlarm.A_LinePowderPartialError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "A_LineLiquidPartialError":
                                                        RealTimeValue.MachineAlarm.A_LineLiquidPartialError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "B_LinePowderPartialError":
                                                        RealTimeValue.MachineAlarm.B_LinePowderPartialError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "B_LineLiquidPartialError":
                                                        RealTimeValue.MachineAlarm.B_LineLiquidPartialError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // HostFanOverload and DeputyFanOverload have no
                                                    // liquid counterpart. They are separate properties
                                                    // from the TheMainFan and TheDeputyFan alarms set by
                                                    // the HelixFanAlarm group.
                                                    case "HostFanOverload":
                                                        RealTimeValue.MachineAlarm.HostFanOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyFanOverload":
                                                        RealTimeValue.MachineAlarm.DeputyFanOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // Each scale has a discharge error and a
                                                    // middle-bucket discharge error, six properties in
                                                    // all.
                                                    case "HostDischargeError":
                                                        RealTimeValue.MachineAlarm.HostDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMiddleBucketDischargeError":
                                                        RealTimeValue.MachineAlarm.HostMiddleBucketDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyDischargeError":
                                                        RealTimeValue.MachineAlarm.DeputyDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMiddleBucketDischargeError":
                                                        RealTimeValue.MachineAlarm.DeputyMiddleBucketDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidDischargeError":
                                                        RealTimeValue.MachineAlarm.LiquidDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMiddleBucketDischargeError":
                                                        RealTimeValue.MachineAlarm.LiquidMiddleBucketDischargeError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // Material-box and valve-box communication errors
                                                    // are kept per area, four properties in all.
                                                    case "OneAreaMaterialBoxCommunicationError":
                                                        RealTimeValue.MachineAlarm.OneAreaMaterialBoxCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaMaterialBoxCommunicationError":
                                                        RealTimeValue.MachineAlarm.TwoAreaMaterialBoxCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "OneAreaValveBoxCommunicationError":
                                                        RealTimeValue.MachineAlarm.OneAreaValveBoxCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TwoAreaValveBoxCommunicationError":
                                                        RealTimeValue.MachineAlarm.TwoAreaValveBoxCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The dust-collector overloads name the zone in the
                                                    // middle of the title, as ZoneOne and ZoneTwo, where
                                                    // the other area alarms use a OneArea or TwoArea
                                                    // prefix.
                                                    case "DustCollectorMotorOfZoneOneOverload":
                                                        RealTimeValue.MachineAlarm.DustCollectorMotorOfZoneOneOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DustCollectorMotorOfZoneTwoOverload":
                                                        RealTimeValue.MachineAlarm.DustCollectorMotorOfZoneTwoOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The rubber alarms are written into MachineAlarm
                                                    // like the other alarms, while the rubber handshake
                                                    // bits in the Handshake group go to members of this
                                                    // class.
                                                    case "RubberCommunicationError":
                                                        RealTimeValue.MachineAlarm.RubberCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberTableCommunicationError":
                                                        RealTimeValue.MachineAlarm.RubberTableCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberEmergencyStop":
                                                        RealTimeValue.MachineAlarm.RubberEmergencyStop = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The rubber motor overloads are numbered 1 to 3
                                                    // with no underscore and no zero padding, unlike the
                                                    // _NO_ and _01 styles elsewhere. The configured
                                                    // title must match that form exactly.
                                                    case "RubberMotorOverload1":
                                                        RealTimeValue.MachineAlarm.RubberMotorOverload1 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberMotorOverload2":
                                                        RealTimeValue.MachineAlarm.RubberMotorOverload2 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberMotorOverload3":
                                                        RealTimeValue.MachineAlarm.RubberMotorOverload3 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberScrap":
                                                        RealTimeValue.MachineAlarm.RubberScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberDeliveryScrap":
                                                        RealTimeValue.MachineAlarm.RubberDeliveryScrap = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "RubberMeasurementTimeout":
                                                        RealTimeValue.MachineAlarm.RubberMeasurementTimeout = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The alarm flags written before a failure stay set. The rest
                                    // keep the values from the previous batch until the next batch
                                    // arrives.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // HelixFanAlarm writes into the same MachineAlarm object as the Alarm
                            // group, but from its own list, gHelixFanAlarm. A helix fan alarm is
                            // therefore applied only when it arrives in a group titled
                            // HelixFanAlarm.
                            case "HelixFanAlarm":
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // HelixFanAlarm has no break after the switch either.
                                        // Every device in gHelixFanAlarm that shares the address
                                        // is applied.
                                        foreach (Device deivice in gHelixFanAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    // Main and deputy each have three fan motor
                                                    // overloads and three fan pressure overloads,
                                                    // numbered _01 to _03, then one spiral motor, one
                                                    // stir motor and one inverter overload.
                                                    case "TheMainFanMotorOverload_01":
                                                        RealTimeValue.MachineAlarm.TheMainFanMotorOverload_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainFanMotorOverload_02":
                                                        RealTimeValue.MachineAlarm.TheMainFanMotorOverload_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainFanMotorOverload_03":
                                                        RealTimeValue.MachineAlarm.TheMainFanMotorOverload_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainFanPressureOverload_01":
                                                        RealTimeValue.MachineAlarm.TheMainFanPressureOverload_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainFanPressureOverload_02":
                                                        RealTimeValue.MachineAlarm.TheMainFanPressureOverload_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainFanPressureOverload_03":
                                                        RealTimeValue.MachineAlarm.TheMainFanPressureOverload_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // TheMainStirMotorOverload is a different property
                                                    // from the OneAreaStirMotorOverload and
                                                    // TwoAreaStirMotorOverload alarms of the Alarm
                                                    // group, even though the titles read alike.
                                                    case "TheMainSpiralMotorOverload":
                                                        RealTimeValue.MachineAlarm.TheMainSpiralMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainStirMotorOverload":
                                                        RealTimeValue.MachineAlarm.TheMainStirMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheMainInverterOverload":
                                                        RealTimeValue.MachineAlarm.TheMainInverterOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // The deputy helix block repeats the nine main
                                                    // titles with TheDeputy in place of TheMain.
                                                    case "TheDeputyFanMotorOverload_01":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanMotorOverload_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyFanMotorOverload_02":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanMotorOverload_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyFanMotorOverload_03":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanMotorOverload_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyFanPressureOverload_01":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanPressureOverload_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyFanPressureOverload_02":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanPressureOverload_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyFanPressureOverload_03":
                                                        RealTimeValue.MachineAlarm.TheDeputyFanPressureOverload_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputySpiralMotorOverload":
                                                        RealTimeValue.MachineAlarm.TheDeputySpiralMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyStirMotorOverload":
                                                        RealTimeValue.MachineAlarm.TheDeputyStirMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "TheDeputyInverterOverload":
                                                        RealTimeValue.MachineAlarm.TheDeputyInverterOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // AbsorptionSystemAbnormal has no main or deputy
                                                    // prefix and is a single flag.
                                                    case "AbsorptionSystemAbnormal":
                                                        RealTimeValue.MachineAlarm.AbsorptionSystemAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostFrequencyConverterCommunicationAbnormal":
                                                        // The device titles
                                                        // HostFrequencyConverterCommunicationAbnormal and
                                                        // DeputyFrequencyConverterCommunicationAbnormal are
                                                        // stored in properties with an extra underscore
                                                        // after Host and Deputy. Searching by the title
                                                        // alone misses the property.
                                                        RealTimeValue.MachineAlarm.Host_FrequencyConverterCommunicationAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyFrequencyConverterCommunicationAbnormal":
                                                        RealTimeValue.MachineAlarm.Deputy_FrequencyConverterCommunicationAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // As in the Alarm group, a failure here keeps the helix fan
                                    // flags already set in this batch, and the remaining ones keep
                                    // their earlier values.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // The level alarms use short device titles that differ from the
                            // property names, so this switch is the only place where the mapping
                            // exists. A title added to gHelixMaterialLevelAlarm needs a case here
                            // to have any effect.
                            case "HelixMaterialLevelAlarm":

                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // HelixMaterialLevelAlarm also scans the whole list for
                                        // each key, with no break after a match.
                                        foreach (Device deivice in gHelixMaterialLevelAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "MSH1":
                                                        // The short helix titles map to longer property
                                                        // names with a two-digit suffix. MSH1 goes to
                                                        // TheMainHelixHighLevel_01 and MSH10 to
                                                        // TheMainHelixHighLevel_10. MSL goes to the main low
                                                        // levels, and DSH and DSL go to the deputy high and
                                                        // low levels. The main helix runs to 10 in each
                                                        // list.
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH2":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH3":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH4":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH5":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH6":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH7":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH8":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH9":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSH10":
                                                        RealTimeValue.MachineAlarm.TheMainHelixHighLevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The low-level titles mirror the high ones, so MSL3
                                                    // sets TheMainHelixLowLevel_03. A helix can report
                                                    // high and low at once if both bits read "1", since
                                                    // nothing here keeps them apart.
                                                    case "MSL1":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL2":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL3":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL4":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL5":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL6":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL7":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL8":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL9":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "MSL10":
                                                        RealTimeValue.MachineAlarm.TheMainHelixLowLevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "DSH1":
                                                        // The deputy helix high-level list stops at 8, two
                                                        // fewer than the main helix. A DSH9 title would fall
                                                        // through with no effect.
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH2":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH3":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH4":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH5":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH6":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH7":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSH8":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixHighLevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The deputy helix low-level list also stops at 8.
                                                    case "DSL1":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL2":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL3":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL4":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL5":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL6":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL7":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DSL8":
                                                        RealTimeValue.MachineAlarm.TheDeputyHelixLowLevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;
                            // This group writes limits, zeros and tolerances into
                            // systemParameterModel rather than into RealTimeValue. It is the only
                            // group whose values are parsed as double.
                            case "SystemDoubleParameter":
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // A null gSystemDoubleParameter list throws here on the
                                        // first key and leaves every parameter in
                                        // systemParameterModel as it was before the batch.
                                        foreach (Device deivice in gSystemDoubleParameter.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "HostScaleLowLimit":
                                                        // System parameters are parsed as double and stored
                                                        // as sent, without the DecimalDigit shift used for
                                                        // the scale readings. double.Parse follows the
                                                        // current culture's decimal separator and throws
                                                        // FormatException on a non-numeric value. That skips
                                                        // the remaining keys of this group in this batch.
                                                        systemParameterModel.HostScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    // A value with a leading minus, such as "-3", parses
                                                    // to -3.0, so HostScaleZero can be stored as a
                                                    // negative number. No range check is applied before
                                                    // the write.
                                                    case "HostScaleZero":
                                                        systemParameterModel.HostScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    // The middle scales have a tolerance in addition to
                                                    // their low limit and zero. The main scales have
                                                    // only a low limit and a zero here.
                                                    case "HostMiddleScaleLowLimit":
                                                        systemParameterModel.HostMiddleScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "HostMiddleScaleZero":
                                                        systemParameterModel.HostMiddleScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "HostMiddleScaleTolerance":
                                                        systemParameterModel.HostMiddleScaleTolerance = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    // The deputy parameters use the same five titles as
                                                    // the host, each written to the matching Deputy
                                                    // property.
                                                    case "DeputyScaleLowLimit":
                                                        systemParameterModel.DeputyScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "DeputyScaleZero":
                                                        systemParameterModel.DeputyScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "DeputyMiddleScaleLowLimit":
                                                        systemParameterModel.DeputyMiddleScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "DeputyMiddleScaleZero":
                                                        systemParameterModel.DeputyMiddleScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "DeputyMiddleScaleTolerance":
                                                        systemParameterModel.DeputyMiddleScaleTolerance = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    // The liquid parameters complete the set: five per
                                                    // scale, fifteen titles in all.
                                                    case "LiquidScaleLowLimit":
                                                        systemParameterModel.LiquidScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "LiquidScaleZero":
                                                        systemParameterModel.LiquidScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "LiquidMiddleScaleLowLimit":
                                                        systemParameterModel.LiquidMiddleScaleLowLimit = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "LiquidMiddleScaleZero":
                                                        systemParameterModel.LiquidMiddleScaleZero = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                    case "LiquidMiddleScaleTolerance":
                                                        systemParameterModel.LiquidMiddleScaleTolerance = double.Parse(mode.AddressValue[key]);
                                                        break;
                                                }
                                                // Stops at the first matching device, as in the
                                                // ScaleValue group. A second device with the same
                                                // address in gSystemDoubleParameter is never
                                                // applied.
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A FormatException from double.Parse lands here. The
                                    // parameters already read keep their new values and the rest
                                    // keep their old ones, so systemParameterModel can end up
                                    // partly updated after one batch.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // AutoCalibrateAlarm holds one up-down abnormal flag per scale plus
                            // one communication flag. Like the other alarm groups, it has no break
                            // after the switch.
                            case "AutoCalibrateAlarm":
                                try
                                {

                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // A null gAutoCalibrateAlarm list throws on the first key,
                                        // and the four calibration flags keep their earlier
                                        // values.
                                        foreach (Device deivice in gAutoCalibrateAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "HostCalibrateUpDownAbnormal":
                                                        RealTimeValue.MachineAlarm.HostCalibrateUpDownAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyCalibrateUpDownAbnormal":
                                                        RealTimeValue.MachineAlarm.DeputyCalibrateUpDownAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidCalibrateUpDownAbnormal":
                                                        RealTimeValue.MachineAlarm.LiquidCalibrateUpDownAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "CalibratePlcCommunicationAbnormal":
                                                        // The device title CalibratePlcCommunicationAbnormal
                                                        // is stored in CalibrationPlcCommunicationAbnormal,
                                                        // so the title and the property name differ.
                                                        RealTimeValue.MachineAlarm.CalibrationPlcCommunicationAbnormal = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // The storage-bucket vibration alarms exist for host and deputy only.
                            // This group has no liquid title.
                            case "StoragebucketAlarm":
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        foreach (Device deivice in gStoragebucketAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "HostStorageBucketVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.HostStorageBucketVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "DeputyStorageBucketVibrationMotorOverload":
                                                        RealTimeValue.MachineAlarm.DeputyStorageBucketVibrationMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // SpiralStoragebucketAlarm covers 48 flags: twelve high and twelve low
                            // bin levels each for host and deputy.
                            case "SpiralStoragebucketAlarm":
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        // With no break after the switch, every key is compared
                                        // with every device. If the list holds all 48 devices and
                                        // the batch carries all 48 addresses, this group makes 48
                                        // × 48 = 2304 comparisons.
                                        foreach (Device deivice in gSpiralStoragebucketAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    // Each scale has twelve high and twelve low
                                                    // bin-level alarms, mapped one to one by their
                                                    // two-digit suffix. A suffix above 12 falls through
                                                    // with no effect.
                                                    case "HostSpiralStorageBucketHighbinlevel_01":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_02":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_03":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_04":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_05":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_06":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_07":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_08":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_09":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_10":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_11":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketHighbinlevel_12":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketHighbinlevel_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The deputy high bin levels mirror the host ones by
                                                    // suffix.
                                                    case "DeputySpiralStorageBucketHighbinlevel_01":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_02":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_03":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_04":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_05":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_06":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_07":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_08":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_09":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_10":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_11":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketHighbinlevel_12":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketHighbinlevel_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    // The low bin levels follow, with Lowbinlevel in
                                                    // place of Highbinlevel. High and low for the same
                                                    // bucket come from separate addresses and can both
                                                    // read true.
                                                    case "HostSpiralStorageBucketLowbinlevel_01":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_02":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_03":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_04":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_05":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_06":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_07":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_08":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_09":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_10":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_11":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostSpiralStorageBucketLowbinlevel_12":
                                                        RealTimeValue.MachineAlarm.HostSpiralStorageBucketLowbinlevel_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                    case "DeputySpiralStorageBucketLowbinlevel_01":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_01 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_02":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_02 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_03":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_03 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_04":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_04 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_05":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_05 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_06":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_06 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_07":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_07 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_08":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_08 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_09":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_09 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_10":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_10 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_11":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_11 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputySpiralStorageBucketLowbinlevel_12":
                                                        RealTimeValue.MachineAlarm.DeputySpiralStorageBucketLowbinlevel_12 = mode.AddressValue[key] == "1" ? true : false;
                                                        break;

                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // FeedingMotorAlarm has four titles. Like the other alarm groups, it
                            // scans the full list for each key without stopping at the first
                            // match.
                            case "FeedingMotorAlarm":
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        foreach (Device deivice in gFeedingMotorAlarm.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    // FeedingMotorAlarm groups one motor overload with
                                                    // three communication errors under a single device
                                                    // list. All four follow the "1" rule.
                                                    case "FeedingMotorOverload":
                                                        RealTimeValue.MachineAlarm.FeedingMotorOverload = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "ElectricBoxCommunicationError":
                                                        RealTimeValue.MachineAlarm.ElectricBoxCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "FeedingProofingCommunicationError":
                                                        RealTimeValue.MachineAlarm.FeedingProofingCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "FeedingProofingInverterCommunicationError":
                                                        RealTimeValue.MachineAlarm.FeedingProofingInverterCommunicationError = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;

                            // Valve and blower states are written to the per-scale RealTimeValue
                            // entries, the same objects that receive the scale readings above.
                            case "ValveAndBlowerState":
                                // Valve and blower states share the per-scale objects with the
                                // scale readings, but in this method each of those fields is
                                // written by one group only. A failure here therefore leaves the
                                // readings from ScaleValue untouched.
                                try
                                {
                                    foreach (string key in mode.AddressValue.Keys)
                                    {
                                        foreach (Device deivice in gValveAndBlowerState.listDevices)
                                        {
                                            if (deivice.IO_Address == key)
                                            {
                                                switch (deivice.Title)
                                                {
                                                    case "HostBlowerState":
                                                        // Blower state is kept only for host and deputy. The
                                                        // liquid scale has a valve state only.
                                                        RealTimeValue.HostRealTimeValue.BlowerState = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyBlowerState":
                                                        RealTimeValue.DeputyRealTimeValue.BlowerState = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    // HostValveState, DeputyValveState and
                                                    // LiquidValveState each set ValveState on their own
                                                    // scale's object.
                                                    case "HostValveState":
                                                        RealTimeValue.HostRealTimeValue.ValveState = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "HostMiddleValveState":
                                                        break;
                                                    case "DeputyValveState":
                                                        RealTimeValue.DeputyRealTimeValue.ValveState = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "DeputyMiddleValveState":
                                                        break;
                                                    case "LiquidValveState":
                                                        RealTimeValue.LiquidRealTimeValue.ValveState = mode.AddressValue[key] == "1" ? true : false;
                                                        break;
                                                    case "LiquidMiddleValveState":
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under LogType.Recorder like the group failures and not rethrown. The
                // caller never learns that a batch was dropped or only partly applied.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Recorder);
            }
        }


        #endregion
    }
}
