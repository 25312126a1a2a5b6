/*
 * Builds the main scale screen. The constructor binds each panel to the notify objects the caller
 * passes in, and several panels can share one object. It then starts two background tasks: one
 * writes the date and time onto the UI thread every second, and the other runs
 * WorkOrderSechdule_Refresh once to fill up to six schedule slots. Setup errors are logged rather
 * than thrown, so a failure leaves the control partly bound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.PropertyUI;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using RubberMachineParameterNotify = AutoWeighingSystem.Business.PropertyUI.CurrentRubberNotify;
using RubberMaterialNotify = AutoWeighingSystem.Business.PropertyUI.MaterialNotify;
using ProcessConfigModel = AutoWeighingSystem.Business.PropertyUI.WorkOrderProcessNotify;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;
using MachineParametersNotify = AutoWeighingSystem.Business.PropertyUI.SystemParametersNotify;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Common;
using static AutoWeighingSystem.UserControls.uc;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMitsubishiScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucMitsubishiScale : UserControl
    {
        /// <summary>
        /// References kept from the constructor; the panels read data through their DataContext,
        /// not through these fields.
        /// </summary>
        private MixerRealTimeValueNotify MixerRealTimeValueNotify;
        private WorkOrderModel CurrentProcessWorkOrder;
        private WorkOrderModel CurrentWorkOrder;
        private RubberMachineParameterNotify RubberMachineParameterNotify;
        private MixerStateNotify MixerStateNotify;
        private ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys;
        private ProcessConfigModel TopProcessConfig;
        private ProcessConfigModel CenterProcessConfig;
        private ProcessConfigModel BottomProcessConfig;


        public ucMitsubishiScale(WorkOrderModel CurrentWorkOrder, ScaleRealTimeNotify HostRealTimeValue, ScaleRealTimeNotify DeputyRealTimeValue,
            ScaleRealTimeNotify LiquidRealTimeValue, MixerRealTimeValueNotify MixerRealTimeValueNotify,WorkOrderModel CurrentProcessWorkOrder, RubberMachineParameterNotify RubberMachineParameterNotify, MixerStateNotify MixerStateNotify, ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys, ProcessConfigModel TopProcessConfig, ProcessConfigModel CenterProcessConfig, ProcessConfigModel BottomProcessConfig, MachineParametersNotify MachineParametersNotify, AlarmNotify AlarmNotify)
        {
            InitializeComponent();
            try
            {
                WO6.TbStyle = uc.UserControlStyles.DownSide;
                MixerProcess3.TbStyle = uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;

                LineNo.Text = "#" + Common.Mtd.MachineID;
                // Labels come from application resources; a missing key makes FindResource throw,
                // which lands in the catch below and skips the rest of the setup.
                RefreshLanguage();
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                this.MixerRealTimeValueNotify = MixerRealTimeValueNotify;
                this.CurrentProcessWorkOrder = CurrentProcessWorkOrder;
                this.RubberMachineParameterNotify = RubberMachineParameterNotify;
                this.MixerStateNotify = MixerStateNotify;
                this.ListRubberMaterialNotifys = ListRubberMaterialNotifys;
                this.TopProcessConfig = TopProcessConfig;
                this.CenterProcessConfig = CenterProcessConfig;
                this.BottomProcessConfig = BottomProcessConfig;
                // Host values back both MasterScale and WorkingMaterial1, and deputy values back
                // AssistantScale and WorkingMaterial2, so each pair shows the same object.
                this.MasterScale.DataContext = HostRealTimeValue;
                this.WorkingMaterial1.DataContext = HostRealTimeValue;
                this.AssistantScale.DataContext = DeputyRealTimeValue;
                this.WorkingMaterial2.DataContext = DeputyRealTimeValue;
                this.AlarmMsg.DataContext = AlarmNotify;
                ucCurrentWorkOrderBatch.DataContext = CurrentWorkOrder;
                // RubberMachineParameterNotify is shared by RubberScale, GumToMixer and
                // rubberGridCurrent, and MixerStateNotify by BanburyState and BanburyControlState.
                RubberScale.DataContext = RubberMachineParameterNotify;
                GumToMixer.DataContext = RubberMachineParameterNotify;
                MixerProcess1.DataContext = TopProcessConfig;
                MixerProcess2.DataContext = CenterProcessConfig;
                MixerProcess3.DataContext = BottomProcessConfig;
                dgRubberlist.DataContext = ListRubberMaterialNotifys;
                rubberGridCurrent.DataContext = RubberMachineParameterNotify;
                ucBanburyWorkOrderBatch.DataContext = CurrentProcessWorkOrder;
                BanburyState.DataContext = MixerStateNotify;
                BanburyMonitor.DataContext = MixerRealTimeValueNotify;
                SystemScaleFeedState.DataContext = MachineParametersNotify;
                BanburyControlState.DataContext = MixerStateNotify;

                // Dispatcher.Invoke runs the text update on the UI thread and waits for it before
                // the one-second sleep; the loop has no exit, so the clock ticks while the process
                // runs.
                Task taskTime = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime now = DateTime.Now;
                            EquipDate.Text = now.ToString("yyyy/MM/dd");
                            EquipTime.Text = now.ToString("HH:mm:ss");
                        }));

                        System.Threading.Thread.Sleep(1000);
                    }
                });
                taskTime.Start();


                // The work order query runs on this task's thread, so the constructor returns
                // without waiting for it.
                Task taskWorkOrderSechdule = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                taskWorkOrderSechdule.Start();
            }
            catch (Exception ex)
            {
                // Catches setup errors only; exceptions inside the started tasks happen on other
                // threads and never reach this handler.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Elegram);
            }
        }

        /// <summary>
        /// Sets the schedule header texts from application resources and has both working-material
        /// panels rebind their titles.
        /// </summary>
        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        /// <summary>
        /// Public, so it can be called again to redraw the schedule; the query runs on the calling
        /// thread and only the slot updates go through the dispatcher.
        /// </summary>
        public void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bll = new B_MainForm();
                System.Data.DataTable dt = bll.GetWorkOrderList();

                // At most six rows are shown: 9 rows give i = 6 (rows 0 to 5), while 4 rows give i
                // = 4 and the remaining slots stay blank.
                int i = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every slot is blanked first so rows from an earlier call do not linger;
                    // TbColor is not reset, so a slot keeps its old color until a row sets one.
                    for (int c = 0; c < WoSchedule.Children.Count; c++)
                    {
                        ucWoSchedule t = (ucWoSchedule)WoSchedule.Children[c];

                        t.C0Text = string.Empty;
                        t.C1Text = string.Empty;
                        t.C2Text = string.Empty;

                        t.BindData();
                    }

                    // Assumes WoSchedule holds at least i children, all ucWoSchedule; otherwise
                    // the cast or index throws and the catch logs it.
                    for (int r = 0; r < i; r++)
                    {
                        ucWoSchedule tb = (ucWoSchedule)WoSchedule.Children[r];

                        // Slot numbers start at 1, so row 0 shows as "1".
                        tb.C0Text = (r + 1).ToString();
                        tb.C1Text = dt.Rows[r]["WorkOrderNo"].ToString();
                        tb.C2Text = dt.Rows[r]["BatchNum"].ToString();

                        // OrderState "3", "2" and "1" map to Finished, Running and Waiting; any
                        // other value leaves the slot's color unchanged.
                        switch (dt.Rows[r]["OrderState"].ToString())
                        {
                            case "3":
                                tb.TbColor = WoScheduleColor.Finished;

                                break;
                            case "2":
                                tb.TbColor = WoScheduleColor.Running;

                                break;
                            case "1":
                                tb.TbColor = WoScheduleColor.Waiting;

                                break;
                            default:

                                break;
                        }

                        tb.BindData();
                    }
                }));
            }
            catch (Exception ex)
            {
                // Errors here, including those rethrown from the dispatcher call, are logged under
                // the OPC type.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPC);
            }
        }
    }
}
