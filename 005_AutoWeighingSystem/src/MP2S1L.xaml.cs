/*
 * Displays the host and deputy scale values, the current order, alarms and the schedule list for
 * one station, and drives work-order actions from its menu, buttons and keys. The constructor only
 * binds controls to shared objects in SystemClass.RealTimeValue. Window_Loaded picks the scale
 * control held in ms from the rubber-scale setting, places it in MasterScaleGrid, hooks its events
 * and starts background loops for the clock, the database check and, with MES, a work-order poll.
 * Those loops, B_MainForm.RefreshWorkOrder, ms.RefreshSchedule and the Modbus refresh event all
 * end in WorkOrderSechdule_Refresh, which writes the order list into the WoSchedule rows on the UI
 * thread. Menu, button and key handlers act through ms, so several of them check it for null
 * first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Data;
using System.Threading.Tasks;

using AutoWeighingSystem.UserControls;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Business.Common.SystemClass;

using AutoScale.BLL.AWS;

using Common;
using AutoWeighingSystem.Forms.Classes;

using AutoScale.Model;
using System.Configuration;
using AutoWeighingSystem.Business.CustomMachine;
using System.ComponentModel;
using AutoWeighingSystem.Business.Common.ModbusClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP2S1 的交互逻辑
    /// </summary>
    public partial class MP2S1L : Window
    {
        /// <summary>
        /// Scale control set in Window_Loaded: an MSRMachine when the rubber-scale setting is on,
        /// otherwise an MSMachine. It is null until then.
        /// </summary>
        private CustomTemplate ms;
        private StationState ss;
        /// <summary>
        /// Packing-scale control. It is created and added hidden to MasterScaleGrid only when
        /// Mtd.PackingScaleExist is true; otherwise it stays null.
        /// </summary>
        private ucPackingScale ps;

        /// <summary>
        /// Only assigns DataContexts, so each control shows whatever the shared
        /// SystemClass.RealTimeValue object it is given holds.
        /// </summary>
        public MP2S1L()
        {
            InitializeComponent();

            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;

            // Deputy values feed the assistant scale and the second material panel, mirroring the
            // host pair above.
            AssistantScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;

            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            //正在使用的胶料
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            //作业流程
            MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            // The three process panels take workOrderProcessNotify1, 2 and 3 in order.
            MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;

            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
            dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;

            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            // rubberGridCurrent shares the current-rubber object with RubberScale and GumToMixer.
            rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
        }


        //加载页面
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only these three controls get the DownSide style and only MixerProcess1 gets the
                // Running color; the rest keep their XAML settings.
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                MixerProcess3.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                MixerProcess1.TbColor = UserControls.uc.WoScheduleColor.Running;

                // Shows the machine id after a '#', e.g. id 3 displays as #3.
                LineNo.Text = "#" + Mtd.MachineID;

                //语言改变事件
                RefreshLanguage();
                //刷新储料缸号 显示
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();

                // Without a rubber scale, column 0 shrinks to zero width and columns 1, 3 and 5
                // get one star each, so those three share the width equally; columns 2 and 4 keep
                // their XAML widths.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);

                    RubberScaleGrid.Visibility = Visibility.Collapsed;
                    RubberScale.Visibility = Visibility.Collapsed;
                }

                //菜单导航
                xMenu.MenuLoad();

                FunBtn.SetButtonStatus();

                //显示时间时，用线程比timer代码执行效率高
                Task taskShowDateTime = new Task(() =>
                {
                    while (true)
                    {
                        // The loop runs off the UI thread, so the text update goes through the
                        // dispatcher; WPF throws if a control is touched from another thread.
                        // Invoke waits until the update is done.
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime curDateTime = DateTime.Now;
                            EquipDate.Text = curDateTime.ToString("yyyy/MM/dd");
                            EquipTime.Text = curDateTime.ToString("HH:mm:ss");
                        }));
                        // The one-second pause gives one clock update per second. The loop has no
                        // exit and lasts as long as the process.
                        Thread.Sleep(1000);
                    }
                });
                taskShowDateTime.Start();

                // Schedule reloads raised through B_MainForm.RefreshWorkOrder are handled here.
                // The handler is hooked before the first load starts.
                B_MainForm.RefreshWorkOrder += () => { WorkOrderSechdule_Refresh(); };

                //刷新工单计划
                Task task = new Task(() => { WorkOrderSechdule_Refresh(); });
                // The first schedule load runs on a worker task, so the window finishes loading
                // without waiting for GetWorkOrderList.
                task.Start();

                //检测数据库链接
                Task taskTestDatabaseConnect = new Task(() =>
                {
                    while (true)
                    {
                        // Every 10 seconds the connection is tested and DataBaseError is set to
                        // the inverse of the result; e.g. a failed test sets the alarm flag to
                        // true.
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                taskTestDatabaseConnect.Start();

                // Both choices are CustomTemplate, so the rest of the window uses either one
                // through the same members.
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    ms = new MSRMachine();
                }
                else
                {
                    ms = new MSMachine();
                }
                // Schedule refresh requests from the scale control go to the shared reload.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                // With MES enabled, host and rubber material changes from ms are forwarded to the
                // matching Class1 handlers, and the schedule is polled in a loop.
                if (Mtd.MESExist)
                {
                    ss = new StationState();
                    Class1 cl = new Class1();

                    ms.RubberMaterialChange += (MaterialNo, MaterialWeight, Batch) =>
                    {
                        cl.ms_RubberMaterialChange(MaterialNo, MaterialWeight, Batch);
                    };
                    ms.HostMaterialChange+= (MaterialNo, MaterialWeight, Batch) =>
                    {
                        cl.ms_HostMaterialChange(MaterialNo, MaterialWeight, Batch);
                    };

                    Task taskCheckWorkOrderChange = new Task(() =>
                    {
                        while (true)
                        {
                            // The sleep comes before the refresh, so the first poll runs 15
                            // seconds after load; the immediate load is done by the task above.
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    taskCheckWorkOrderChange.Start();
                }

                // ms is added before ps, so ps, when present, follows it in the same grid.
                MasterScaleGrid.Children.Add(ms);

                if (Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    // Hidden, unlike Collapsed, keeps the control's layout space while it is not
                    // drawn.
                    ps.Visibility = Visibility.Hidden;

                    // Each batch update from ms also refreshes the packing control's mixer
                    // schedule.
                    ms.UpdateWorkBatch += () =>
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    };
                }

                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        // When the Modbus interface is enabled, its custom refresh event is wired
                        // to the same schedule reload.
                        ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // An error during setup is shown to the operator, and the steps after the failing
                // one are skipped.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 语言改变事件
        /// </summary>
        private void RefreshLanguage()
        {
            //欠料记录
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            //流程表头
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();

            // Column indexes 0 to 2 require the grid to define at least three columns.
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // The header style is chosen by text length: an ActualValue string longer than 4
            // characters, e.g. 6, gets style s4; anything else gets s3.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");

            }
        }

        /// <summary>
        /// Handler for ms.RefreshSchedule; it only forwards to the shared reload.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新工单计划
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                // Each call creates its own B_MainForm, so calls from the UI and from the
                // background loops do not share an instance.
                B_MainForm b_MainForm = new B_MainForm();

                DataTable dt = b_MainForm.GetWorkOrderList();

                // At most six rows are shown: 9 orders give cnt 6, and 4 orders give cnt 4.
                int cnt = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // All rows are blanked first, so with cnt 4, rows 5 and 6 end empty instead of
                    // keeping older orders.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule ucSche = (ucWoSchedule)WoSchedule.Children[i];

                        ucSche.C0Text = string.Empty;
                        ucSche.C1Text = string.Empty;
                        ucSche.C2Text = string.Empty;
                        ucSche.BindData();
                    }
                    for (int i = 0; i < cnt; i++)
                    {
                        // Row i takes order i with its 1-based position in C0Text. This requires
                        // WoSchedule to hold at least cnt ucWoSchedule children.
                        ucWoSchedule ucSche = (ucWoSchedule)WoSchedule.Children[i];

                        ucSche.C0Text = (i + 1).ToString();
                        ucSche.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        ucSche.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // OrderState 3, 2 and 1 map to Finished, Running and Waiting. Any other
                        // value leaves the color an earlier call set on that row.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                ucSche.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                ucSche.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                ucSche.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }
                        ucSche.BindData();
                    }
                })
                );

                // This runs after the dispatcher work has finished, because Invoke is synchronous.
                if (Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                // Errors are logged rather than shown, and catching them keeps the background
                // loops that call this method running.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.InformationWrite);
            }
        }

        /// <summary>
        /// 菜单点击后触发的事件
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            // MenuCode selects the action and obj carries its payload: a WorkOrderModel for the
            // first two codes, and a value passed as text to UpdateFormulaDetail for
            // WorkingParameterChanged.
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel wo = (WorkOrderModel)obj;
                    // The order's target batch count is passed with the flag true, the same flag
                    // the KanDan button uses.
                    ms.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    // Formula detail is reloaded only when there is a non-empty current order and
                    // ms exists.
                    string wono=string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wono= SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wono)&&ms!=null)
                    {
                        ms.UpdateFormulaDetail(wono);
                    }
                    break;
                case "UserLogin":
                    // After a login, the button states and relay tank values are redrawn.
                    FunBtn.SetButtonStatus();

                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 多语言改变事件
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window ends the application. The endless loops run on thread-pool
            // threads, which are background threads and do not keep the process alive.
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Reset needs a Yes in the confirmation box. On Yes, ms.SystemReset runs and then
                // the schedule is reloaded so the list reflects the reset.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();

                        WorkOrderSechdule_Refresh();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataBaseError);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }

        private void FunBtn_ClickChaDan()
        {
            try
            {
                //单机系统设置成单工位主机模式，不显示插单功能
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                B_MainForm b_MainForm = new B_MainForm();

                // Only the first row of GetNextWorkOrder is used; its WorkOrderNo and SortID drive
                // the swap.
                DataTable dt = b_MainForm.GetNextWorkOrder();

                //说明：名语：当前任务单是下一个要生产的工单（类似要插单的那个工单）
                //      后语：插单是把名语的工单号和后语的工单号的流水号进行对调，这样就保证了当前任务单生产完毕后，显示后面的工单号到当前任务单窗口
                string CurWorkOrderNo = string.Empty;//当前任务单
                string NextWorkOrderNo = string.Empty;//后一个工单（类似要插单的工单）
                int SortID = 0;//后一个工单所对应的流水号

                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    CurWorkOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(CurWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                NextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // SortID is parsed from text, so a non-numeric value throws into the catch below
                // and its message is shown.
                SortID = Int32.Parse(dt.Rows[0]["SortID"].ToString());

                // Choosing No leaves both orders unchanged.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ms != null)
                {
                    // The current order's batch is first set to its current batch count with flag
                    // false, and then UpdateSortIDForChaDan swaps the sort IDs.
                    ms.UpdateWorkOrderBatch(CurWorkOrderNo, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    b_MainForm.UpdateSortIDForChaDan(CurWorkOrderNo, NextWorkOrderNo, SortID);

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }

        private void FunBtn_ClickKanDan()
        {
            try
            {
                //单机系统设置成单工位主机模式，不显示看单功能
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string workOrderNo = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // The current batch count becomes the target. It is sent to ms with flag true and
                // to UpdateTargetBatchNum as text; e.g. batch 7 sends 7 and "7".
                int batchNum = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm bll = new B_MainForm();
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(workOrderNo, batchNum, true);
                    bll.UpdateTargetBatchNum(workOrderNo, batchNum.ToString());

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // F8 opens the manual barcode dialog modally and routes its completion event to
                // ms.ManualBarcode_DataReceived. Before ms exists the key does nothing.
                case Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode s = new ManualBarcode();
                        s.manualBarcodeComplete += new ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                        s.ShowDialog();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
