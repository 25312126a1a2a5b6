/*
 * Runs a settings window that talks to one PLC device service ("Scale01") through FatekProtocol
 * objects. Its tabs cover discharge-mode bits, manual calibrate and zero for up to three
 * relay-tank scales and a rubber scale, and a queued automatic scale check. Requests are sent
 * without waiting. Results come back in completion handlers that may run off the UI thread, and
 * those handlers marshal control updates through Invoke. Manual calibrate and zero set a bit to 1,
 * and a successful write reply schedules a reset of every M address in the group three seconds
 * later, while background loops poll the group once a second to colour buttons and show live
 * values. The automatic check queues AutoCalibrateScaleModel entries in
 * RealTimeValue.listAutoCalibrateScaleModel and walks them one scale at a time through a chain of
 * writes, polls and handshake events, resending each step every three seconds until its completion
 * handler raises the matching flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using System.Configuration;
using System.Threading;

using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.Classes;
using DeviceService.NetWork.ReceiveEvent;
using DeviceService;

using AutoScale.BLL.AWS;
using AutoScale.Model;

using System.ComponentModel;
using System.Threading.Tasks;
using Common;
using CustomControl;
using DeviceService.Handshake;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_SystemConfig2 : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// The constructor looks up these three groups by name under ds, and the automatic-check
        /// steps take their device addresses from them. If a group name is absent, the field stays
        /// null.
        /// </summary>
        private Group ggAutoCalibrate;
        private Group ggAutoCalibrateHandshake;
        private Group ggAutoCalibrateUpload;

        /// <summary>
        /// Used only by AddAutoCalibrateRecord, to store the entries of a finished check run.
        /// </summary>
        private B_WeighingRecord bWeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// Serves as the handshake's StartName and RequestName and as the log key for every line
        /// written during the automatic check sequence.
        /// </summary>
        private string AutoCalibrateLogName = "AutoCalibrate";
        /// <summary>
        /// Shared log buffer for the check sequence. Several handlers replace it with a fresh list
        /// before adding their lines, and some handlers use a local list of the same name instead.
        /// </summary>
        private ArrayList arrLog = new ArrayList();
        /// <summary>
        /// Set true in AutoCalibrateStart and false in NextAutoCalibrateJudge once no entry is
        /// waiting. While it is true, both check buttons return early and the handshake poll loop
        /// keeps running.
        /// </summary>
        private bool IsScaleChecking = false;
        /// <summary>
        /// Stamped once per run in AutoCalibrateScaleModelInLoad and copied into every queued
        /// entry, so all entries of one run share the same start time.
        /// </summary>
        private DateTime ScaleCheckStartTime = DateTime.Now;
        /// <summary>
        /// Every PLC call in this form goes to this service's IP, its Port parsed as int, and its
        /// StationNo. It is resolved at field initialisation, before the constructor body runs.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// True while the form is open. FormClosing clears it, which ends the polling loops, the
        /// handle-wait loops and the retry waits that test it, and makes late read replies return
        /// without touching controls.
        /// </summary>
        private bool readFlag = true;
        /// <summary>
        /// Comes from the RubberScaleWithoutMeter app setting. Load also forces it to false when
        /// RubberScaleExist is "N". It decides whether the rubber tab is kept and whether that
        /// group is polled and reset.
        /// </summary>
        private bool RubberScaleWithoutMeter = ConfigurationManager.AppSettings["RubberScaleWithoutMeter"].ToString() == "Y";
        /// <summary>
        /// Each of these six flags pairs with one PLC step. The sender sets its flag false before
        /// sending, the completion handler sets it true, and the sender waits up to three seconds
        /// for true before resending. The initial true means no request is pending.
        /// </summary>
        private bool isScaleCheckON = true;
        private bool isBucketWeight = true;
        private bool isScaleCheckOFF = true;
        private bool isUpLoadON = true;
        private bool isReadScaleWeight = true;
        private bool isUpLoadOFF = true;
        /// <summary>
        /// Collects entries from every check run while the form stays open. It is the data source
        /// of dgvAutoCalibrate, so earlier runs remain visible after later ones.
        /// </summary>
        private List<AutoCalibrateScaleModel> AutoCalibrateScaleModelList = new List<AutoCalibrateScaleModel>();

        /// <summary>
        /// Attaches each automatic-check protocol object to its completion handler once, here. The
        /// manual and rubber protocol objects are created later in Load, and only when their mode
        /// applies.
        /// </summary>
        public frm_SystemConfig2()
        {
            // InitializeComponent must run first because the handshake fields and protocol fields
            // below belong to the same partial class; the controls the handlers touch only exist
            // after it.
            InitializeComponent();

            ggAutoCalibrate = ds.listGroups.Where(d => d.Name == "AutoCalibrate").FirstOrDefault();
            ggAutoCalibrateHandshake = ds.listGroups.Where(d => d.Name == "AutoCalibrateHandshake").FirstOrDefault();
            ggAutoCalibrateUpload = ds.listGroups.Where(d => d.Name == "AutoCalibrateUpload").FirstOrDefault();

            FpScaleCheckRealTimeValue = new FatekProtocol();
            FpScaleCheckRealTimeValue.ReadMixedDataComplete += new PLCRespondHandler(FpScaleCheckRealTimeValue_ReadMixedDataComplete);

            FpScaleCheckON = new FatekProtocol();
            FpScaleCheckON.WriteMixedDataComplete += new PLCRespondHandler(FpScaleCheckON_WriteMixedDataComplete);

            FpScaleCheckOFF = new FatekProtocol();
            FpScaleCheckOFF.WriteMixedDataComplete += new PLCRespondHandler(FpScaleCheckOFF_WriteMixedDataComplete);

            fpBucketWeightWrite = new FatekProtocol();
            fpBucketWeightWrite.WriteMixedDataComplete += new PLCRespondHandler(fpBucketWeightWrite_WriteMixedDataComplete);

            // The handshake object receives Start and Request values from
            // FpScaleCheckRealTimeValue_ReadMixedDataComplete and answers through the two events
            // attached below.
            H_AutoCalibrateUpload = new PLCRepuestHandshake(AutoCalibrateLogName);
            H_AutoCalibrateUpload.StartName = AutoCalibrateLogName;
            H_AutoCalibrateUpload.RequestName = AutoCalibrateLogName;
            H_AutoCalibrateUpload.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_AutoCalibrateUpload_DeviceActionComplete);
            H_AutoCalibrateUpload.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_AutoCalibrateUpload_RequestActionComplete);

            // The two upload protocol objects use series writes to the Receive address, unlike the
            // mixed writes used everywhere else in the check sequence.
            FpUpLoadON = new FatekProtocol();
            FpUpLoadON.WriteSeriesDataComplete += new PLCRespondHandler(FpUpLoadON_WriteSeriesDataComplete);

            FpUpLoadOFF = new FatekProtocol();
            FpUpLoadOFF.WriteSeriesDataComplete += new PLCRespondHandler(FpUpLoadOFF_WriteSeriesDataComplete);

            FpReadScaleWeight = new FatekProtocol();
            FpReadScaleWeight.ReadMixedDataComplete += new PLCRespondHandler(FpReadScaleWeight_ReadMixedDataComplete);
        }


        #region 初始加载

        //模板加载，是增加的公共方法。本窗体未特殊处理。
        private void frm_SystemConfig2_Load(object sender, EventArgs e)
        {
            // Order matters here: BindConfigItems fills dgvConfig, and LoadPLCValue reads the
            // addresses back from the grid rows. Calling them the other way round would send a
            // read with no addresses.
            try
            {
                // A rubber scale that is configured as absent overrides the meter setting, so the
                // rubber tab is removed further down.
                if (ConfigurationManager.AppSettings["RubberScaleExist"].ToString() == "N") RubberScaleWithoutMeter = false;
                SetLanguage();

                BindConfigItems();
                LoadPLCValue();

                // The relay-tank groups are enabled and polled only in the 同步 run state. In any
                // other state all three groups are disabled and no polling worker starts.
                if (RealTimeValue.RunState == SRunEnum.同步)
                {
                    // The length of the ScaleType setting is the number of scales. For example,
                    // length 2 gives scales 1 and 2.
                    int ScaleTypeLength = ConfigurationManager.AppSettings["ScaleType"].ToString().Length;
                    if (Common.Mtd.MachineType == 2 || Common.Mtd.MachineType == 3)
                    {
                        // On machine types 2 and 3 only groups 2 and 3 are set: group 3 needs
                        // length 3 and group 2 needs length 2 or 3. Group 1 keeps its designer
                        // state, which is enabled.
                        groupBox3.Enabled = (ScaleTypeLength == 3);
                        groupBox2.Enabled = (ScaleTypeLength > 1);
                    }
                    else
                    {
                        // On other machine types, groups 1 and 2 are enabled only when their scale
                        // type is "L", and group 3 follows the length. A length outside 1 to 3
                        // leaves all groups as designed.
                        switch (ScaleTypeLength)
                        {
                            case 3:
                                groupBox3.Enabled = true;
                                groupBox2.Enabled = Common.Mtd.AssistantScaleType == "L";
                                groupBox1.Enabled = Common.Mtd.MasterScaleType == "L";
                                break;
                            case 2:
                                groupBox3.Enabled = false;
                                groupBox2.Enabled = Common.Mtd.AssistantScaleType == "L";
                                groupBox1.Enabled = Common.Mtd.MasterScaleType == "L";
                                break;
                            case 1:
                                groupBox3.Enabled = false;
                                groupBox2.Enabled = false;
                                groupBox1.Enabled = Common.Mtd.MasterScaleType == "L";
                                break;
                        }
                    }

                    // These protocol objects are created only in this branch. The calibrate and
                    // zero buttons that use them sit in groups that are disabled outside it.
                    fpReadButtonStatus = new FatekProtocol();
                    fpReadButtonStatus.ReadMixedDataComplete += new PLCRespondHandler(fpReadButtonStatus_ReadMixedDataComplete);

                    fpWriteCal = new FatekProtocol();
                    fpWriteCal.WriteMixedDataComplete += new PLCRespondHandler(fpWriteCal_WriteMixedDataComplete);

                    fpWriteOff = new FatekProtocol();

                    // This replaces the IOConfig_Discharge group that BindConfigItems stored in
                    // gg. From here on, calibrate, zero, reset and BindReadValue all work on
                    // RelayTankCalibration.
                    gg = ds.listGroups.Where(d => d.Name == "RelayTankCalibration").FirstOrDefault();
                    List<string> listAdd = new List<string>();
                    foreach (Device dd in gg.listDevices)
                    {
                        listAdd.Add(dd.IO_Address);
                    }
                    string[] strArr = listAdd.ToArray();
                    // The worker sends one read request per second until readFlag goes false. The
                    // values arrive in fpReadButtonStatus_ReadMixedDataComplete, not in this loop.
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            while (readFlag)
                            {
                                ReadButtonStatus(strArr);
                                Thread.Sleep(1000);
                            }
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                    // Clears every M bit of the group when the form opens, so no calibrate or zero
                    // bit is left at 1 from an earlier session.
                    OffButtonStatus();
                }
                else
                {
                    groupBox1.Enabled = false;
                    groupBox2.Enabled = false;
                    groupBox3.Enabled = false;
                }

                // The rubber scale uses the same pattern as the relay tanks: protocol objects, a
                // one-second poll worker on the RubberScaleCalibration group, and an initial reset
                // of its M bits.
                if (RubberScaleWithoutMeter)
                {
                    fpReadRubberButtonStatus = new FatekProtocol();
                    fpReadRubberButtonStatus.ReadMixedDataComplete += new PLCRespondHandler(fpReadRubberButtonStatus_ReadMixedDataComplete);

                    fpWriteRubberCal = new FatekProtocol();
                    fpWriteRubberCal.WriteMixedDataComplete += new PLCRespondHandler(fpWriteRubberCal_WriteMixedDataComplete);

                    fpWriteRubberOff = new FatekProtocol();

                    ggRubber = ds.listGroups.Where(d => d.Name == "RubberScaleCalibration").FirstOrDefault();
                    List<string> listAdd = new List<string>();
                    foreach (Device dd in ggRubber.listDevices)
                    {
                        listAdd.Add(dd.IO_Address);
                    }
                    string[] strArr = listAdd.ToArray();
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            while (readFlag)
                            {
                                ReadRubberButtonStatus(strArr);
                                Thread.Sleep(1000);
                            }
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                    OffRubberButtonStatus();
                }
                else
                {
                    // Setting the tab's Parent to null takes it out of tabControl1, so the rubber
                    // page is not shown at all.
                    tabPage3.Parent = null;
                }

                // Only the 校磅 button depends on this setting. The 校准 button (btnCheckScale) stays
                // visible either way.
                if (!Common.Mtd.isAutoCheckScale)
                {
                    btnAutoCalibrate1.Visible = false;
                }

                // The set values come from configuration. Scales 1 and 2 take the liquid weight
                // when their type is "L" and the powder weight otherwise; scale 3 always takes the
                // liquid weight.
                nudAutoCalibrate1.Value = Common.Mtd.MasterScaleType == "L" ? Common.Mtd.LiquidScaleCalibrationWeight : Common.Mtd.PowderScaleCalibrationWeight;
                nudAutoCalibrate2.Value = Common.Mtd.AssistantScaleType == "L" ? Common.Mtd.LiquidScaleCalibrationWeight : Common.Mtd.PowderScaleCalibrationWeight;
                nudAutoCalibrate3.Value = Common.Mtd.LiquidScaleCalibrationWeight;

                // The set values start locked. AutoCalibrateSetValue unlocks one only when its
                // checkbox is ticked by the permitted user.
                nudAutoCalibrate1.Enabled = false;
                nudAutoCalibrate2.Enabled = false;
                nudAutoCalibrate3.Enabled = false;

                // The checkboxes of scales beyond the configured count are disabled. For example,
                // length 1 leaves only scale 1 selectable, and length 3 leaves all three.
                switch (Common.Mtd.ScaleType.Length)
                {
                    case 1:
                        cbAutoCalibrate2.Enabled = false;
                        cbAutoCalibrate3.Enabled = false;
                        break;
                    case 2:
                        cbAutoCalibrate3.Enabled = false;
                        break;
                    case 3:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the rest of Load. The message is shown and the error logged,
                // and controls after the failing step keep their designer state.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }


        /// <summary> 胶料秤读 </summary>
        private void ReadRubberButtonStatus(string[] strArr)
        {
            try
            {
                // Only sends the request, reading every address of the rubber group as discrete
                // points. The reply is handled by fpReadRubberButtonStatus_ReadMixedDataComplete.
                fpReadRubberButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadDiscrete, strArr);
            }
            catch
            {
                throw;
            }
        }

        /// <summary> 胶料秤读 </summary>
        /// <param name="strArr"></param>
        private void fpReadRubberButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // A reply that arrives after closing has begun is dropped, so no control update is
                // attempted once readFlag is false.
                if (!readFlag)
                {
                    return;
                }

                // Invoke needs a window handle. It goes through tabControl1, since the rubber tab
                // has no handle until it is selected. This waits, spinning without sleep, until
                // the handle exists or the form closes.
                while (!tabControl1.IsHandleCreated && readFlag) { }
                if (tabControl1.IsHandleCreated) tabControl1.Invoke(new Action(() =>
                {
                    // Each control's Tag holds a device Title in ggRubber. That title gives the
                    // address to look up in the reply, so the Tags must match the device
                    // configuration.
                    BindReadValue(pointValue, btnCalibrateRubber, "btn", ggRubber);
                    BindReadValue(pointValue, btnZeroSettingRubber, "btn", ggRubber);
                    BindReadValue(pointValue, lblValueRubber, "lbl", ggRubber);
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 胶料秤复位默认值 </summary>
        private void OffRubberButtonStatus()
        {
            try
            {
                // Only addresses whose first letter is M, in either case, are reset. For addresses
                // M100 and D200, only M100 gets a "0"; register values such as the calibration
                // value stay as written.
                List<string> listAdd = new List<string>();
                foreach (var d in ggRubber.listDevices)
                {
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M")
                        listAdd.Add(d.IO_Address);
                }
                // Row i of the write array holds the address in column 0 and the value in column
                // 1. This is the layout WriteMixedData is given throughout the form.
                string[,] strWriteArr = new string[listAdd.Count, 2];
                for (int i = 0; i < listAdd.Count; i++)
                {
                    strWriteArr[i, 0] = listAdd[i];
                    strWriteArr[i, 1] = "0";
                }
                fpWriteRubberOff.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);
            }
            catch
            {
                throw;
            }
        }

        /// <summary> 胶料秤校准 </summary>
        private void btnCalibrateRubber_Click(object sender, EventArgs e)
        {
            try
            {
                Device dd;
                // Two rows are written in one request: first the calibration value, then the
                // trigger bit.
                string[,] strWriteArr = new string[2, 2];
                dd = ggRubber.listDevices.Where(p => p.Title == "CalibrationValue").FirstOrDefault();
                strWriteArr[0, 0] = dd.IO_Address;
                Function f = new Function();
                // The scale factor comes from the device's DecimalDigit: 2 gives 100, 1 gives 10,
                // and anything else gives 1. For example, 5.67 with DecimalDigit 2 becomes 567.
                decimal decimalDigit = 1;
                switch (dd.DecimalDigit)
                {
                    case 2:
                        decimalDigit = 100;
                        break;
                    case 1:
                        decimalDigit = 10;
                        break;
                    default:
                        decimalDigit = 1;
                        break;
                }
                // The cast to int drops any remaining fraction. For example, 5.678 times 100 is
                // 567.8, which is sent as 567, passed with width 4 to Convert10To16.
                strWriteArr[0, 1] = f.Convert10To16((int)(nudCalibrationValueRubber.Value * decimalDigit), 4);
                dd = ggRubber.listDevices.Where(p => p.Title == "RubberScaleCalibrate").FirstOrDefault();
                strWriteArr[1, 0] = dd.IO_Address;
                // The trigger bit is set to 1 here. fpWriteRubberCal_WriteMixedDataComplete clears
                // it three seconds after a successful reply.
                strWriteArr[1, 1] = "1";
                fpWriteRubberCal.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);

                List<string> arrLogText = new List<string>();
                arrLogText.Add(string.Format("胶料秤校准"));
                // Calibrate and zero actions for all scales go to the same "CalAndZS" log.
                Log.GetIns().WriteReadmeLog(arrLogText, Log.LogType.Info, "CalAndZS");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 胶料秤归零 </summary>
        private void btnZeroSettingRubber_Click(object sender, EventArgs e)
        {
            try
            {
                Device dd;
                // Zeroing writes only the trigger bit. It shares fpWriteRubberCal with
                // calibration, so a successful reply also schedules the three-second reset.
                string[,] strWriteArr = new string[1, 2];
                dd = ggRubber.listDevices.Where(p => p.Title == "RubberScaleZeroSetting").FirstOrDefault();
                strWriteArr[0, 0] = dd.IO_Address;
                strWriteArr[0, 1] = "1";
                fpWriteRubberCal.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);

                List<string> arrLogText = new List<string>();
                arrLogText.Add(string.Format("胶料秤归零"));
                Log.GetIns().WriteReadmeLog(arrLogText, Log.LogType.Info, "CalAndZS");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 胶料秤校准写入完成 </summary>
        /// <param name="strArr"></param>
        private void fpWriteRubberCal_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Only the first reply value is checked, and "0" counts as success. On any other
                // value no reset is scheduled, and the bit stays set until a later reset, for
                // example on close.
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            // The bit stays at 1 for about three seconds. Then
                            // OffRubberButtonStatus clears every M bit of the rubber group, not
                            // only the one just set.
                            Thread.Sleep(3000);
                            OffRubberButtonStatus();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 中排秤读 </summary>
        private void ReadButtonStatus(string[] strArr)
        {
            try
            {
                // Only sends the request; the values arrive in
                // fpReadButtonStatus_ReadMixedDataComplete. Addresses come from the
                // RelayTankCalibration group collected in Load.
                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadDiscrete, strArr);
            }
            catch
            {
                throw;
            }
        }

        /// <summary> 中排秤读 </summary>
        /// <param name="strArr"></param>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (!readFlag)
                {
                    return;
                }

                // This is the same handle wait as in the rubber handler. One reply refreshes all
                // nine relay-tank controls, including those in disabled groups.
                while (!tabControl1.IsHandleCreated && readFlag) { }
                if (tabControl1.IsHandleCreated) tabControl1.Invoke(new Action(() =>
                {
                    BindReadValue(pointValue, btnCalibrate1, "btn", gg);
                    BindReadValue(pointValue, btnCalibrate2, "btn", gg);
                    BindReadValue(pointValue, btnCalibrate3, "btn", gg);
                    BindReadValue(pointValue, btnZeroSetting1, "btn", gg);
                    BindReadValue(pointValue, btnZeroSetting2, "btn", gg);
                    BindReadValue(pointValue, btnZeroSetting3, "btn", gg);
                    BindReadValue(pointValue, lblValue1, "lbl", gg);
                    BindReadValue(pointValue, lblValue2, "lbl", gg);
                    BindReadValue(pointValue, lblValue3, "lbl", gg);
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary>
        /// Finds the device for one control by matching its Tag to a device Title in g. ObjType
        /// "btn" colours a Button; any other value treats obj as a Label. A Tag without a matching
        /// Title leaves dd null, and the resulting exception is rethrown to the caller's catch.
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, object obj, string ObjType, Group g)
        {
            try
            {
                Device dd;
                if (ObjType == "btn")
                {
                    Button btn = (Button)obj;
                    dd = g.listDevices.Where(p => p.Title == btn.Tag.ToString()).FirstOrDefault();
                    if (pointValue.Keys.Contains(dd.IO_Address))
                    {
                        // A button turns light green when its bit reads anything other than "0",
                        // and returns to the normal colour on "0" or when the address is missing
                        // from the reply.
                        btn.BackColor = (pointValue[dd.IO_Address] == "0" ? System.Drawing.SystemColors.Control : System.Drawing.Color.LightGreen);
                    }
                    else
                    {
                        btn.BackColor = System.Drawing.SystemColors.Control;
                    }

                }
                else
                {
                    Label lbl = (Label)obj;
                    dd = g.listDevices.Where(p => p.Title == lbl.Tag.ToString()).FirstOrDefault();
                    // The label shows the converted raw value divided by 10 to the power
                    // DecimalDigit. A raw value converting to 1234 shows "12.34" with DecimalDigit
                    // 2 and "123.4" with DecimalDigit 1.
                    decimal decimalDigit = 1;
                    switch (dd.DecimalDigit)
                    {
                        case 2:
                            decimalDigit = 100;
                            break;
                        case 1:
                            decimalDigit = 10;
                            break;
                        default:
                            decimalDigit = 1;
                            break;
                    }
                    if (pointValue.Keys.Contains(dd.IO_Address))
                    {
                        lbl.Text = ((decimal)new Function().Convert16To10(pointValue[dd.IO_Address]) / decimalDigit).ToString();
                    }
                    else
                    {
                        // An address missing from the reply shows "0" rather than the last value
                        // read.
                        lbl.Text = "0";
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary> 中排秤复位默认值 </summary>
        /// <param name="strArr"></param>
        private void OffButtonStatus()
        {
            try
            {
                // Uses the same M-prefix filter as OffRubberButtonStatus, applied to whatever
                // group gg holds at the time of the call.
                List<string> listAdd = new List<string>();
                foreach (var d in gg.listDevices)
                {
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M")
                        listAdd.Add(d.IO_Address);
                }
                string[,] strWriteArr = new string[listAdd.Count, 2];
                for (int i = 0; i < listAdd.Count; i++)
                {
                    strWriteArr[i, 0] = listAdd[i];
                    strWriteArr[i, 1] = "0";
                }
                fpWriteOff.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 手动调试

        /// <summary> 显示排料方式表 </summary>
        private void BindConfigItems()
        {
            try
            {
                List<IOConfig> listIOConfig = new List<IOConfig>();
                // gg holds this discharge group only until Load, in the 同步 branch, replaces it
                // with RelayTankCalibration.
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_Discharge").FirstOrDefault();
                foreach (Device dd in gg.listDevices)
                {
                    IOConfig fdsd = new IOConfig();
                    fdsd.IOAddress = dd.IO_Address;
                    // The display name comes from the dtLang row whose ControlName equals the
                    // device's LanguageCode; the device Name is used when no row matches.
                    DataRow[] drNames = dtLang.Select(string.Format("ControlName='{0}'", dd.LanguageCode));
                    fdsd.IOName = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : dd.Name;
                    listIOConfig.Add(fdsd);
                }
                // With column generation off, only the designer columns show. They bind through
                // DataPropertyName to IOName, IOValueBool and IOAddress.
                dgvConfig.AutoGenerateColumns = false;
                dgvConfig.DataSource = listIOConfig.ToArray();
            }
            catch (Exception ex)
            {
                // Failures here are shown to the user but not logged, unlike the PLC read that
                // follows.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary> 加载排料方式表 </summary>
        private void LoadPLCValue()
        {
            try
            {
                List<string> listAdd = new List<string>();
                foreach (DataGridViewRow dr_G in dgvConfig.Rows)
                {
                    // Each address is read back from the hidden IOAddress cell, so the read covers
                    // exactly the rows now in the grid.
                    listAdd.Add(dr_G.Cells["IOAddress"].Value.ToString());
                }
                string[] strArr = listAdd.ToArray();
                // A fresh protocol object and handler are made on every call. The method runs
                // again after each successful save to refresh the checkboxes.
                fpLoad = new FatekProtocol();

                fpLoad.ReadMixedDataComplete += new PLCRespondHandler(fpLoad_ReadMixedDataComplete);
                fpLoad.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadDiscrete, strArr);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 加载排料方式表完成 </summary>
        private void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The reply may come from a non-UI thread. This waits for the grid handle, unless
                // the form has closed, and then marshals the update.
                while (!dgvConfig.IsHandleCreated && readFlag) { }
                if (dgvConfig.IsHandleCreated) dgvConfig.Invoke(new Action(() =>
                {
                    foreach (DataGridViewRow dr_G in dgvConfig.Rows)
                    {
                        string IO_Address = dr_G.Cells["IOAddress"].Value.ToString();
                        if (pointValue.Keys.Contains(IO_Address))
                        {
                            // Any value other than "0" ticks the box, and an address missing from
                            // the reply clears it.
                            dr_G.Cells["IOValue"].Value = pointValue[IO_Address] != "0";
                        }
                        else
                        {
                            dr_G.Cells["IOValue"].Value = false;
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 保存排料方式表 </summary>
        private void tsmiSaveM_Click(object sender, EventArgs e)
        {
            // Validate commits a checkbox that is still being edited before the rows are read. The
            // same context menu is attached to dgvAutoCalibrate, so saving from there still writes
            // the dgvConfig rows.
            this.Validate();
            WriteIOValue();
        }

        /// <summary> 保存排料方式表 </summary>
        private void WriteIOValue()
        {
            try
            {
                // Every row is written in one request, not only the rows that changed.
                string[,] strWriteArr = new string[dgvConfig.Rows.Count, 2];
                string v = string.Empty;
                List<string> arrLogText = new List<string>();
                for (int i = 0; i < dgvConfig.Rows.Count; i++)
                {
                    strWriteArr[i, 0] = dgvConfig.Rows[i].Cells["IOAddress"].Value.ToString();
                    if (dgvConfig.Rows[i].Cells["IOValue"].Value == null)
                    {
                        v = "0";
                    }
                    else
                    {
                        // A null cell writes "0". Otherwise the cell's text is parsed as a bool,
                        // so a ticked box writes "1".
                        v = bool.Parse(dgvConfig.Rows[i].Cells["IOValue"].Value.ToString()) ? "1" : "0";
                    }
                    strWriteArr[i, 1] = v;
                    // Each log line has the form name[address]:value, for example a row at M10
                    // ticked gives "...[M10]:1".
                    arrLogText.Add(string.Format("{0}[{1}]:{2}", dgvConfig.Rows[i].Cells["IOName"].Value.ToString()
                        , dgvConfig.Rows[i].Cells["IOAddress"].Value.ToString(), v));
                }
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += new PLCRespondHandler(fpWrite_WriteMixedDataComplete);
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);
                // The log is written as soon as the request is sent, before any reply, so it
                // records attempts rather than confirmed writes.
                Log.GetIns().WriteReadmeLog(arrLogText, Log.LogType.Info, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary> 排料方式表写入保存排料方式表完成 </summary>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Only the first reply value is checked. On "0", the grid is reread from the PLC and
            // the localised success text (W0140) is shown; otherwise the failure text (W0172) is
            // shown.
            if (pointValue[pointValue.Keys.First()] == "0")
            {
                LoadPLCValue();
                DataRow[] drNames = dtLang.Select("ControlName='W0140'");
                string strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(strV);
            }
            else
            {
                DataRow[] drNames = dtLang.Select("ControlName='W0172'");
                string strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(strV);
            }
        }

        /// <summary> 中排秤校准 </summary>
        private void btnCalibrate_Click(object sender, EventArgs e)
        {
            try
            {
                Device dd;
                string[,] strWriteArr = new string[2, 2];
                Button btn = (Button)sender;
                List<string> arrLogText = new List<string>();
                // The button's Tag picks which scale's calibration value and trigger are written,
                // and it must match one of the three names below.
                if (btn.Tag.ToString() == "RelayTankCalibrate1")
                {
                    dd = gg.listDevices.Where(p => p.Title == "CalibrationValue1").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    Function f = new Function();
                    decimal decimalDigit = 1;
                    switch (dd.DecimalDigit)
                    {
                        case 2:
                            decimalDigit = 100;
                            break;
                        case 1:
                            decimalDigit = 10;
                            break;
                        default:
                            decimalDigit = 1;
                            break;
                    }
                    // Scale 1 is scaled by 10 to the power Common.Mtd.DecimalDigit_H. With
                    // DecimalDigit_H 2, a value of 12.34 becomes 1234, and 12.345 also becomes
                    // 1234 after the int cast.
                    strWriteArr[0, 1] = f.Convert10To16((int)(nudCalibrationValue1.Value * (int)Math.Pow(10, Common.Mtd.DecimalDigit_H)), 4);
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankCalibrate1").FirstOrDefault();
                    strWriteArr[1, 0] = dd.IO_Address;
                    strWriteArr[1, 1] = "1";
                    arrLogText.Add(string.Format("主磅校准"));
                }
                else if (btn.Tag.ToString() == "RelayTankCalibrate2")
                {
                    dd = gg.listDevices.Where(p => p.Title == "CalibrationValue2").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    Function f = new Function();
                    decimal decimalDigit = 1;
                    switch (dd.DecimalDigit)
                    {
                        case 2:
                            decimalDigit = 100;
                            break;
                        case 1:
                            decimalDigit = 10;
                            break;
                        default:
                            decimalDigit = 1;
                            break;
                    }
                    // Scale 2 uses Common.Mtd.DecimalDigit_D as its power of ten, in the same way
                    // as scale 1.
                    strWriteArr[0, 1] = f.Convert10To16((int)(nudCalibrationValue2.Value * (int)Math.Pow(10, Common.Mtd.DecimalDigit_D)), 4);
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankCalibrate2").FirstOrDefault();
                    strWriteArr[1, 0] = dd.IO_Address;
                    strWriteArr[1, 1] = "1";
                    arrLogText.Add(string.Format("副磅校准"));
                }
                else if (btn.Tag.ToString() == "RelayTankCalibrate3")
                {
                    dd = gg.listDevices.Where(p => p.Title == "CalibrationValue3").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    Function f = new Function();
                    decimal decimalDigit = 1;
                    switch (dd.DecimalDigit)
                    {
                        case 2:
                            decimalDigit = 100;
                            break;
                        case 1:
                            decimalDigit = 10;
                            break;
                        default:
                            decimalDigit = 1;
                            break;
                    }
                    // Scale 3 uses Common.Mtd.DecimalDigit_L as its power of ten.
                    strWriteArr[0, 1] = f.Convert10To16((int)(nudCalibrationValue3.Value * (int)Math.Pow(10, Common.Mtd.DecimalDigit_L)), 4);
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankCalibrate3").FirstOrDefault();
                    strWriteArr[1, 0] = dd.IO_Address;
                    strWriteArr[1, 1] = "1";
                    arrLogText.Add(string.Format("液磅校准"));
                }

                // The value row and trigger row go out in one write. A successful reply then
                // schedules the three-second reset in fpWriteCal_WriteMixedDataComplete.
                fpWriteCal.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);
                Log.GetIns().WriteReadmeLog(arrLogText, Log.LogType.Info, "CalAndZS");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 中排秤归零 </summary>
        private void btnZeroSetting_Click(object sender, EventArgs e)
        {
            try
            {

                Device dd;
                string[,] strWriteArr = new string[1, 2];
                Button btn = (Button)sender;
                List<string> arrLogText = new List<string>();
                // Zeroing writes only the scale's zero bit. As with calibration, the Tag names
                // both the button and the device Title.
                if (btn.Tag.ToString() == "RelayTankZeroSetting1")
                {
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankZeroSetting1").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    strWriteArr[0, 1] = "1";
                    arrLogText.Add(string.Format("主磅归零"));
                }
                else if (btn.Tag.ToString() == "RelayTankZeroSetting2")
                {
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankZeroSetting2").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    strWriteArr[0, 1] = "1";
                    arrLogText.Add(string.Format("副磅归零"));
                }
                else if (btn.Tag.ToString() == "RelayTankZeroSetting3")
                {
                    dd = gg.listDevices.Where(p => p.Title == "RelayTankZeroSetting3").FirstOrDefault();
                    strWriteArr[0, 0] = dd.IO_Address;
                    strWriteArr[0, 1] = "1";
                    arrLogText.Add(string.Format("液磅归零"));
                }
                // Zero and calibrate share fpWriteCal, so both are cleared by the same delayed
                // reset.
                fpWriteCal.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, strWriteArr);
                Log.GetIns().WriteReadmeLog(arrLogText, Log.LogType.Info, "CalAndZS");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        /// <summary> 中排秤校准写入完成 </summary>
        /// <param name="strArr"></param>
        private void fpWriteCal_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // On a "0" first reply value, a worker waits three seconds and then clears every M
                // bit of gg. That returns the calibrate and zero bits to 0 after a pulse.
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            Thread.Sleep(3000);
                            OffButtonStatus();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Info_critico);
            }
        }

        #endregion

        #region 关闭窗体

        private void frm_SystemConfig2_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // readFlag is cleared before the reset writes, so the polling loops and retry
                // waits stop instead of continuing after close.
                readFlag = false;
                // On close, the relay-tank bits are reset only for machine type 2 in the 同步 state.
                // The rubber bits are reset whenever that group is in use.
                if (RealTimeValue.RunState == SRunEnum.同步 && Common.Mtd.MachineType == 2) OffButtonStatus();
                if (RubberScaleWithoutMeter)
                    OffRubberButtonStatus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 磅秤校磅

        private void cbAutoCalibrate1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // All three checkbox handlers route through AutoCalibrateSetValue with their own
                // checkbox and set-value control.
                AutoCalibrateSetValue(cbAutoCalibrate1, nudAutoCalibrate1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void cbAutoCalibrate2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                AutoCalibrateSetValue(cbAutoCalibrate2, nudAutoCalibrate2);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void cbAutoCalibrate3_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                AutoCalibrateSetValue(cbAutoCalibrate3, nudAutoCalibrate3);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void AutoCalibrateSetValue(CheckBox cb, NumericUpDown nud)
        {
            // A set value becomes editable only while its checkbox is ticked and the logged-in
            // user matches one fixed name, compared without regard to case. Unticking locks it
            // again but keeps any value already typed.
            if (cb.Checked && UserAuthority.Common.Mtd.UserName.ToUpper() == "lantebex".ToUpper())
            {
                nud.Enabled = true;
            }
            else
            {
                nud.Enabled = false;
            }
        }

        private void btnAutoCalibrate1_Click(object sender, EventArgs e)
        {
            try
            {
                // A run in progress makes both start buttons do nothing until
                // NextAutoCalibrateJudge finds the queue finished.
                if (IsScaleChecking)
                {
                    return;
                }
                if (!CalibrateCheck())
                {
                    return;
                }
                // Type 0 is 校磅 and type 1 is 校准. The type is written to the PLC's AutoCheckFlag in
                // BucketWeightWrite and picks the text shown in the grid.
                AutoCalibrateStart(0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void btnCheckScale_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsScaleChecking)
                {
                    return;
                }
                if (!CalibrateCheck())
                {
                    return;
                }
                AutoCalibrateStart(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private bool CalibrateCheck()
        {
            try
            {
                DataRow[] drNames = dtLang.Select("ControlName='W1161'");
                string strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "请选择磅秤";
                // At least one scale must be ticked. The prompt text comes from dtLang with a
                // built-in fallback.
                if (!cbAutoCalibrate1.Checked 
                    && !cbAutoCalibrate2.Checked 
                    && !cbAutoCalibrate3.Checked)
                {
                    MessageBox.Show(strV);
                    return false;
                }
                drNames = dtLang.Select("ControlName='W1162'");
                strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校秤前请将磅秤排空，确认是否排空？";
                // The user must confirm the scales are empty; answering No cancels the start.
                if (MessageBox.Show(strV, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
                // Each ticked scale whose live value is above 0.5 asks again. A reading of 0.6
                // prompts, and exactly 0.5 does not.
                if (cbAutoCalibrate1.Checked && RealTimeValue.HostRealTimeValue.ScaleValue > 0.5M)
                {
                    drNames = dtLang.Select("ControlName='W1163'");
                    strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "主磅有残料，是否继续？";
                    if (MessageBox.Show(strV, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
                if (cbAutoCalibrate2.Checked && RealTimeValue.DeputyRealTimeValue.ScaleValue > 0.5M)
                {
                    drNames = dtLang.Select("ControlName='W1164'");
                    strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "副磅有残料，是否继续？";
                    if (MessageBox.Show(strV, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
                if (cbAutoCalibrate3.Checked && RealTimeValue.LiquidRealTimeValue.ScaleValue > 0.5M)
                {
                    drNames = dtLang.Select("ControlName='W1165'");
                    strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "液磅有残料，是否继续？";
                    if (MessageBox.Show(strV, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
            return true;
        }

        private void AutoCalibrateScaleModelInLoad(int CalibrateType)
        {
            try
            {
                // The shared queue in RealTimeValue is emptied first, so entries from a previous
                // run never mix with this run.
                RealTimeValue.listAutoCalibrateScaleModel.Clear();
                DataRow[] drNames = dtLang.Select("ControlName='W1129'");
                string strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校秤";
                ScaleCheckStartTime = DateTime.Now;
                AutoCalibrateScaleModel acsm;
                // Scales are added in the order 1, 2, 3, so the queue is processed in scale-number
                // order, skipping unticked scales.
                if (cbAutoCalibrate1.Checked)
                {
                    acsm = new AutoCalibrateScaleModel();
                    acsm.CalibrateType = CalibrateType;
                    // The row text is W1129 for type 0 and W0256 for type 1, each with a fallback
                    // when dtLang has no row.
                    if (CalibrateType == 0)
                    {
                        drNames = dtLang.Select("ControlName='W1129'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校秤";
                    }
                    else
                    {
                        drNames = dtLang.Select("ControlName='W0256'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校准";
                    }
                    acsm.CalibrateTypeTxt = strV;
                    acsm.CalibrateState = CalibrateStateEnum.等待开始;
                    // The tolerance is copied into each entry.
                    // FpReadScaleWeight_ReadMixedDataComplete later compares the read weight to
                    // SetValue plus or minus this amount.
                    acsm.Tolerance = Common.Mtd.AutoCheckScaleTolerance;
                    acsm.CalibrateStartTime = ScaleCheckStartTime;
                    acsm.ScaleNo = 1;
                    acsm.SetValue = nudAutoCalibrate1.Value;
                    RealTimeValue.listAutoCalibrateScaleModel.Add(acsm);
                }
                if (cbAutoCalibrate2.Checked)
                {
                    acsm = new AutoCalibrateScaleModel();
                    acsm.CalibrateType = CalibrateType;
                    if (CalibrateType == 0)
                    {
                        drNames = dtLang.Select("ControlName='W1129'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校秤";
                    }
                    else
                    {
                        drNames = dtLang.Select("ControlName='W0256'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校准";
                    }
                    acsm.CalibrateTypeTxt = strV;
                    acsm.CalibrateState = CalibrateStateEnum.等待开始;
                    acsm.Tolerance = Common.Mtd.AutoCheckScaleTolerance;
                    acsm.CalibrateStartTime = ScaleCheckStartTime;
                    acsm.ScaleNo = 2;
                    acsm.SetValue = nudAutoCalibrate2.Value;
                    RealTimeValue.listAutoCalibrateScaleModel.Add(acsm);
                }
                if (cbAutoCalibrate3.Checked)
                {
                    acsm = new AutoCalibrateScaleModel();
                    acsm.CalibrateType = CalibrateType;
                    if (CalibrateType == 0)
                    {
                        drNames = dtLang.Select("ControlName='W1129'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校秤";
                    }
                    else
                    {
                        drNames = dtLang.Select("ControlName='W0256'");
                        strV = drNames.Length > 0 ? drNames[0]["ControlText"].ToString() : "校准";
                    }
                    acsm.CalibrateTypeTxt = strV;
                    acsm.CalibrateState = CalibrateStateEnum.等待开始;
                    acsm.Tolerance = Common.Mtd.AutoCheckScaleTolerance;
                    acsm.CalibrateStartTime = ScaleCheckStartTime;
                    acsm.ScaleNo = 3;
                    acsm.SetValue = nudAutoCalibrate3.Value;
                    RealTimeValue.listAutoCalibrateScaleModel.Add(acsm);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 自动校秤前总开关
        /// </summary>
        /// <param name="CalibrateType">校磅0, 校准1</param>
        private void AutoCalibrateStart(int CalibrateType)
        {
            try
            {
                // The flag and the disabled buttons are set before the queue is built, so a second
                // click during a run returns early.
                IsScaleChecking = true;
                btnAutoCalibrate1.Enabled = false;
                btnCheckScale.Enabled = false;
                AutoCalibrateScaleModelInLoad(CalibrateType);
                // Starts the once-a-second poll of the handshake bits; it runs until
                // IsScaleChecking goes false.
                ScaleCheckRealTimeValue();

                // The OFF write runs on its own task, alongside NextAutoCalibrateJudge. That
                // method marks the first waiting entry and sends the bucket-weight write.
                Task t = new Task(() =>
                {
                    WriteFpScaleCheckOFF();

                });
                t.Start();
                NextAutoCalibrateJudge();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }
        /// <summary>
        /// 如果队列不为空，则执行下一个。
        /// </summary>
        private void NextAutoCalibrateJudge()
        {
            try
            {
                // Called at start and again after each scale's upload OFF completes. It either
                // starts the next waiting entry or finishes the run.
                if (RealTimeValue.listAutoCalibrateScaleModel != null && RealTimeValue.listAutoCalibrateScaleModel.Count > 0)
                {
                    if (RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.等待开始).Count() > 0)
                    {
                        // Takes the first waiting entry in list order and marks it 正在校准. Every
                        // later step finds "the current scale" by that state.
                        AutoCalibrateScaleModel acsm = RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.等待开始).FirstOrDefault();
                        acsm.CalibrateState = CalibrateStateEnum.正在校准;
                        BucketWeightWrite();
                    }
                    else
                    {
                        // Clearing the flag ends the handshake poll loop. The buttons are
                        // re-enabled through Invoke because this can run on a completion thread.
                        IsScaleChecking = false;
                        while (!tabPage4.IsHandleCreated && readFlag) { }
                        if (tabPage4.IsHandleCreated) tabPage4.Invoke(new Action(() =>
                        {
                            btnAutoCalibrate1.Enabled = true;
                            btnCheckScale.Enabled = true;
                        }));
                        // Only entries marked 校称完成 get an end time. That includes entries closed
                        // with an error after a failed bucket-weight write.
                        RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.校称完成).ToList().ForEach(f => f.CalibrateEndTime = DateTime.Now);
                        // Stores the finished run and rebinds the result grid.
                        AddAutoCalibrateRecord();
                    }
                }
                else
                {
                    // An empty queue only re-enables the buttons.
                    while (!tabPage4.IsHandleCreated && readFlag) { }
                    if (tabPage4.IsHandleCreated) tabPage4.Invoke(new Action(() =>
                    {
                        btnAutoCalibrate1.Enabled = true;
                        btnCheckScale.Enabled = true;
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 自动校称启动 信号量读信号量循环信号 </summary>
        private void ScaleCheckRealTimeValue()
        {
            try
            {
                // Both addresses are resolved once, before the loop starts, from the
                // AutoCalibrateHandshake group.
                Device ddStart = ggAutoCalibrateHandshake.listDevices.Where(t => t.Title == "AutoCalibrateUploadStart").FirstOrDefault();
                Device ddRequest = ggAutoCalibrateHandshake.listDevices.Where(t => t.Title == "AutoCalibrateUploadRequest").FirstOrDefault();
                // Polls the PLC start and request bits once a second for as long as
                // IsScaleChecking is true and the form is open. The replies are the only values this
                // form passes into H_AutoCalibrateUpload.
                Task t = new Task(() =>
                {
                    while (IsScaleChecking && readFlag)
                    {
                        FpScaleCheckRealTimeValue.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadDiscrete, new string[] { ddStart.IO_Address, ddRequest.IO_Address });
                        Thread.Sleep(1000);
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 自动校称启动 信号量读信号量循环信号 </summary>
        private void FpScaleCheckRealTimeValue_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Maps each replied address back to its device title. Addresses not in the
                // handshake group are skipped.
                foreach (string key in pointValue.Keys)
                {
                    Device dd = ggAutoCalibrateHandshake.listDevices.Where(d => d.IO_Address == key).FirstOrDefault();
                    if (dd == null) continue;
                    switch (dd.Title)
                    {
                        case "AutoCalibrateUploadStart":
                            // Only "1" counts as on. Any other value, including missing or
                            // malformed text, sets the handshake input to false.
                            H_AutoCalibrateUpload.Start = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "AutoCalibrateUploadRequest":
                            H_AutoCalibrateUpload.Request = pointValue[key].ToString() == "1" ? true : false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }


        /// <summary> ON信号 自動運行ON信号量 </summary>
        private void WriteFpScaleCheckON()
        {
            try
            {
                // The flag is cleared before sending, so a reply arriving during the send still
                // marks the step done.
                isScaleCheckON = false;
                Device dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "HostAutoCheckRun").FirstOrDefault();
                // Picks the run bit of the scale now marked 正在校准. ScaleNo 1 gives
                // HostAutoCheckRun, 2 gives DeputyAutoCheckRun and 3 gives LiquidAutoCheckRun; any
                // other number keeps the host bit.
                switch (RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.正在校准).FirstOrDefault().ScaleNo)
                {
                    case 1:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "HostAutoCheckRun").FirstOrDefault();
                        break;
                    case 2:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "DeputyAutoCheckRun").FirstOrDefault();
                        break;
                    case 3:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "LiquidAutoCheckRun").FirstOrDefault();
                        break;
                }

                FpScaleCheckON.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, new string[,] {
                    { dd.IO_Address, "1" }
                });

                // Waits up to 30 steps of 100 ms, about three seconds, and returns early once the
                // reply has set isScaleCheckON or the form closes.
                Task t = new Task(() =>
                {
                    for (int i = 0; i < 3000 / 100; i++)
                    {
                        if (isScaleCheckON || !readFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }

                });
                t.Start();
                t.Wait();
                // With no reply and the form still open, the whole write is repeated on a new
                // worker. Each retry sends again and waits its own three seconds.
                if (!isScaleCheckON && readFlag)
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            WriteFpScaleCheckON();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> ON信号 自動運行ON信号量 </summary>
        private void FpScaleCheckON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Marks the ON write as answered, which ends the sender's wait and stops further
                // resends.
                isScaleCheckON = true;

                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(key + " ON 返回值 " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, AutoCalibrateLogName);
                arrLog.Add("复秤启动信号 ON ");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                // Keeps the run bit at 1 for one second and then writes 0 through
                // WriteFpScaleCheckOFF, so the PLC sees a one-second pulse.
                Thread.Sleep(1000);
                WriteFpScaleCheckOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> ON信号之前 2-1,2-2,2-3 桶重量写入 </summary>
        private void BucketWeightWrite()
        {
            // The entry just marked 正在校准 by NextAutoCalibrateJudge supplies both the set value and
            // the check type.
            AutoCalibrateScaleModel acsm = RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.正在校准).FirstOrDefault();
            isBucketWeight = false;
            Device dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "AutoCheckSetValue").FirstOrDefault();
            Device ddFlag = ggAutoCalibrate.listDevices.Where(t => t.Title == "AutoCheckFlag").FirstOrDefault();

            // The set value is scaled by 10 to the power of the device's DecimalDigit and sent
            // with the device's Byte width. For example, 20 with DecimalDigit 2 is sent as 2000.
            // The flag row carries CalibrateType, 0 or 1.
            fpBucketWeightWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, new string[,] {
                                { dd.IO_Address, new Function().Convert10To16((int)(acsm.SetValue * (decimal)Math.Pow(10, dd.DecimalDigit)), dd.Byte) },
                                { ddFlag.IO_Address, new Function().Convert10To16(acsm.CalibrateType, ddFlag.Byte) }
                });

            // Uses the same three-second wait as the other steps, ending early once the reply
            // arrives or the form closes.
            Task t = new Task(() =>
            {
                for (int i = 0; i < 3000 / 100; i++)
                {
                    if (isBucketWeight || !readFlag)
                    {
                        return;
                    }
                    Thread.Sleep(100);
                }

            });
            t.Start();
            t.Wait();
            // Resends on a new worker when no reply came and the form is still open.
            if (!isBucketWeight && readFlag)
            {
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    b.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        BucketWeightWrite();
                    };
                    b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        b.Dispose();
                    };
                    b.RunWorkerAsync();
                }
            }
        }

        /// <summary> ON信号之前 2-1,2-2,2-3 桶重量写入 </summary>
        private void fpBucketWeightWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // A first reply value of "0" is taken as success. On any other value the scale is
                // marked done with an error and the queue moves on.
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    isBucketWeight = true;
                    arrLog.Add("校称桶重量参数写入成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                    // After a successful weight write, the sequence continues with the run-bit
                    // pulse for the same scale.
                    WriteFpScaleCheckON();
                }
                else
                {
                    isBucketWeight = true;
                    AutoCalibrateScaleModel acsm = RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.正在校准).FirstOrDefault();
                    if (acsm != null)
                    {
                        acsm.IsError = true;
                        acsm.CalibrateState = CalibrateStateEnum.校称完成;
                    }
                    // A failed write does not retry this scale. The entry is closed with IsError
                    // and the next waiting scale starts.
                    NextAutoCalibrateJudge();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary> OFF信号 自動運行中Request OFF  (实际是 OFF信号量 不是“自動運行中Request”)</summary>
        private void WriteFpScaleCheckOFF()
        {
            try
            {
                // Cleared before sending, as with the other steps, so
                // FpScaleCheckOFF_WriteMixedDataComplete can end the wait.
                isScaleCheckOFF = false;
                Device dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "HostAutoCheckRun").FirstOrDefault();
                // Picks the run bit by ScaleNo with the same mapping as WriteFpScaleCheckON, and
                // writes "0" to it.
                switch (RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.正在校准).FirstOrDefault().ScaleNo)
                {
                    case 1:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "HostAutoCheckRun").FirstOrDefault();
                        break;
                    case 2:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "DeputyAutoCheckRun").FirstOrDefault();
                        break;
                    case 3:
                        dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "LiquidAutoCheckRun").FirstOrDefault();
                        break;
                }

                FpScaleCheckOFF.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteDiscrete, new string[,] {
                    { dd.IO_Address, "0" }
                });

                // The wait and resend follow the same three-second pattern as the ON write.
                Task t = new Task(() =>
                {
                    for (int i = 0; i < 3000 / 100; i++)
                    {
                        if (isScaleCheckOFF || !readFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }

                });
                t.Start();
                t.Wait();
                if (!isScaleCheckOFF && readFlag)
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            WriteFpScaleCheckOFF();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> OFF信号 自動運行中Request OFF (实际是 OFF信号量 不是“自動運行中Request”)</summary>
        private void FpScaleCheckOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // This handler logs into a local list rather than the shared arrLog field.
                isScaleCheckOFF = true;
                ArrayList arrLog = new ArrayList();

                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(key + " OFF 返回值 " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, AutoCalibrateLogName);
                arrLog.Add("校秤启动信号 OFF ");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 上传完成 </summary>
        private void H_AutoCalibrateUpload_DeviceActionComplete(object ActionEventArgs)
        {
            // Raised by the handshake object, which gets its Start and Request inputs from the
            // poll loop. It begins the PC side of the weight upload by raising Receive.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到 PLC 校秤重量上传请求");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                arrLog = new ArrayList();
                arrLog.Add("校秤重量上传 PC 交握信号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                AutoCalibrateUpLoadON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 读取数据 启动信号 </summary>
        private void AutoCalibrateUpLoadON()
        {
            try
            {
                // Cleared before the series write, so the reply handler can end the wait.
                isUpLoadON = false;
                Device dd = ggAutoCalibrateUpload.listDevices.Where(t => t.Title == "Receive").FirstOrDefault();

                // Writes the two values "1","1" as a series starting at the Receive address of the
                // AutoCalibrateUpload group.
                FpUpLoadON.WriteSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteRegister, dd.IO_Address, new string[] { "1", "1" });

                Task t = new Task(() =>
                {
                    // This wait and its resend do not test readFlag. They end only when
                    // FpUpLoadON_WriteSeriesDataComplete sets isUpLoadON.
                    for (int i = 0; i < 3000 / 100; i++)
                    {
                        if (isUpLoadON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }

                });
                t.Start();
                t.Wait();
                t.Dispose();
                if (!isUpLoadON)
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            AutoCalibrateUpLoadON();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void FpUpLoadON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Once Receive is confirmed, the weight is read, so the read always follows a
                // successful ON write.
                isUpLoadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add("称量数据  " + key + "  ON 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                arrLog = new ArrayList();
                arrLog.Add("PC 写入称量数据 交握信号 ON 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                arrLog = new ArrayList();
                arrLog.Add("PC 开始获取称量数据");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);

                ReadScaleWeight();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 读取数据 循环信号 </summary>
        private void ReadScaleWeight()
        {
            try
            {
                // Cleared before the read; FpReadScaleWeight_ReadMixedDataComplete sets it again.
                // Like the upload ON step, the wait and resend ignore readFlag.
                isReadScaleWeight = false;
                // The same AutoCheckRealValue address is read for every scale; the scale is
                // identified only by which entry is 正在校准.
                Device dd = ggAutoCalibrate.listDevices.Where(t => t.Title == "AutoCheckRealValue").FirstOrDefault();
                FpReadScaleWeight.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadDiscrete, new string[] { dd.IO_Address });

                Task t = new Task(() =>
                {
                    for (int i = 0; i < 3000 / 100; i++)
                    {
                        if (isReadScaleWeight)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }

                });
                t.Start();
                t.Wait();
                if (!isReadScaleWeight)
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            ReadScaleWeight();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        private void FpReadScaleWeight_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                decimal dV = 0;
                isReadScaleWeight = true;
                ArrayList arrLog = new ArrayList();

                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(key + " ON 返回值 " + Function.GetIns().Convert16To10(pointValue[key]));
                }

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);

                // The value is used only when the reply's first address belongs to the
                // AutoCalibrate group; otherwise it is taken as 0.
                if (ggAutoCalibrate.listDevices.Where(iw => iw.IO_Address == pointValue.Keys.First()).Count() > 0)
                {
                    // The raw value is converted and divided by 100, whatever the device's
                    // DecimalDigit. A raw 1523 becomes 15.23, and text that fails to parse gives
                    // 0.
                    string strTmp = (Function.GetIns().Convert16To10(pointValue[pointValue.Keys.First()]) / 100d).ToString();
                    if (!decimal.TryParse(strTmp, out dV))
                    {
                        dV = 0;
                    }
                }
                else
                {
                    dV = 0;
                }

                if (RealTimeValue.listAutoCalibrateScaleModel != null)
                {
                    AutoCalibrateScaleModel acsm = RealTimeValue.listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.正在校准).FirstOrDefault();
                    if (acsm != null)
                    {
                        acsm.CalibrateRealValue = dV;
                        acsm.IsError = false;
                        // The entry is an error when the reading is outside SetValue plus or minus
                        // Tolerance. With SetValue 15 and Tolerance 0.2, 15.23 is an error and
                        // 15.2 is not.
                        if (acsm.CalibrateRealValue > acsm.SetValue + acsm.Tolerance || acsm.CalibrateRealValue < acsm.SetValue - acsm.Tolerance) acsm.IsError = true;
                        // The entry is closed whether in or out of tolerance, so
                        // NextAutoCalibrateJudge moves on after the upload OFF.
                        acsm.CalibrateState = CalibrateStateEnum.校称完成;
                    }
                }
                // Asks the handshake to clear its request. Its completion raises
                // RequestActionComplete, which continues with UpLoadOFF.
                UploadWeighingRequest();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 获取数据完成 Request OFF </summary>
        private void UploadWeighingRequest()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取数据上传Requst OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                // GetRequestOFF is called only when the handshake object exists; it is created in
                // the constructor, so here it normally always does.
                if (H_AutoCalibrateUpload != null) H_AutoCalibrateUpload.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 获取数据 Requst OFF 完成 </summary>
        private void H_AutoCalibrateUpload_RequestActionComplete(object ActionEventArgs)
        {
            try
            {
                // The request is cleared, so the PC now drops Receive to end this scale's upload.
                arrLog = new ArrayList();
                arrLog.Add("获取数据上传Requst OFF 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);

                arrLog = new ArrayList();
                arrLog.Add("开始写入数据上传交握 OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                UpLoadOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 设置响应信号 关闭信号 </summary>
        private void UpLoadOFF()
        {
            try
            {
                // Cleared before the series write of "0","0" to the Receive address. The wait and
                // resend below follow the upload ON pattern and ignore readFlag.
                isUpLoadOFF = false;
                Device dd = ggAutoCalibrateUpload.listDevices.Where(t => t.Title == "Receive").FirstOrDefault();

                FpUpLoadOFF.WriteSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteRegister, dd.IO_Address, new string[] { "0", "0" });

                Task t = new Task(() =>
                {
                    for (int i = 0; i < 3000 / 100; i++)
                    {
                        if (isUpLoadOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }

                });
                t.Start();
                t.Wait();
                t.Dispose();
                if (!isUpLoadOFF)
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            UpLoadOFF();
                        };
                        b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            b.Dispose();
                        };
                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }

        /// <summary> 设置响应信号 关闭信号 成功 </summary>
        private void FpUpLoadOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add("数据上传  " + key + "  OFF 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);
                arrLog = new ArrayList();
                arrLog.Add("开始写入数据上传交握 OFF 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.校称记, AutoCalibrateLogName);

                // This is the last step of one scale's cycle. Control returns to
                // NextAutoCalibrateJudge, which starts the next waiting scale or finishes the run.
                NextAutoCalibrateJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
            }
        }


        /// <summary> 记录自动磅秤完成后 一次记录 并绑定到dgvAutoCalibrate </summary>
        private void AddAutoCalibrateRecord()
        {
            try
            {
                // Union appends this run's entries to the form-wide list, dropping any already
                // present under the model's equality. The result is a new list object, which the
                // grid is then bound to.
                AutoCalibrateScaleModelList = AutoCalibrateScaleModelList.Union(RealTimeValue.listAutoCalibrateScaleModel.ToList()).ToList();
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    b.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        // Only this run's entries are stored; earlier runs were saved when they
                        // finished.
                        bWeighingRecord.AddAutoCheckScaleRecord(RealTimeValue.listAutoCalibrateScaleModel.ToList());
                    };
                    b.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        // The grid is rebound after the save finishes, through Invoke because the
                        // completed event may not be on the UI thread here.
                        dgvAutoCalibrate.Invoke(new Action(() =>
                        {
                            dgvAutoCalibrate.AutoGenerateColumns = false;
                            dgvAutoCalibrate.DataSource = AutoCalibrateScaleModelList;
                            for (int i = 0; i < dgvAutoCalibrate.Rows.Count; i++)
                            {
                                // Rows whose hidden IsError cell reads true get a red check value,
                                // marking readings outside tolerance or failed writes.
                                if (dgvAutoCalibrate.Rows[i].Cells["IsError"] != null && dgvAutoCalibrate.Rows[i].Cells["IsError"].Value.ToString().ToUpper() == "TRUE")
                                {
                                    dgvAutoCalibrate.Rows[i].Cells["AutoCalibrateValue"].Style.ForeColor = Color.Red;
                                }
                            }
                        }));
                        b.Dispose();
                    };
                    b.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.错误);
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
