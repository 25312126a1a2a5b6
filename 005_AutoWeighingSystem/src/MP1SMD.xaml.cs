/*
 * Main station window for a mixing line: it binds its display panels to the shared live-value
 * objects in SystemClass.RealTimeValue and keeps a six-row work-order schedule up to date. On load
 * it sets up the screen and starts two endless background loops, one for the clock and one for the
 * database check. It also hooks three sources that all lead to WorkOrderSechdule_Refresh: the
 * B_MainForm event, the MasterTime template and, when enabled, the Modbus server. Menu and
 * function-button handlers send work-order, batch, reset and mode actions to the template control
 * `ms`, which only exists after Window_Loaded has run. Unloading the window shuts down the whole
 * application.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.StationUI;
using Common;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using System.Configuration;
using AutoWeighingSystem.Business.Common.ModbusClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP1SMD.xaml 的交互逻辑
    /// </summary>
    public partial class MP1SMD : Window
    {

        /// <summary>
        /// 模板用户控件
        /// </summary>
        CustomTemplate ms;
        /// <summary>
        /// 包装秤控制列表
        /// </summary>
        ucPackingScale ps;

        /// <summary>
        /// Bindings are set right after InitializeComponent, so each panel reads the shared live
        /// objects from its first render; panels given the same object, such as RubberScale,
        /// GumToMixer and rubberGridCurrent, show the same live values.
        /// </summary>
        public MP1SMD()
        {
            InitializeComponent();

            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;

            // The current-order panel, alarm strip and function buttons each follow their own
            // shared notify object, so they change when other parts of the program update those
            // objects.
            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            //胶料中间筒仓区数据绑定

            this.RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            // Each of the three mixer process panels is bound to a separate notify object,
            // numbered 1 to 3.
            MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
            dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            this.RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
        }

        /// <summary>
        /// The steps run in order inside one try block, so an exception stops everything after it;
        /// for example, a failing RefreshLanguage means the clock and database loops never start.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {


                /*********************************初始显示值设置***********************************/

                WO6.TbStyle = UserControlStyles.DownSide;
                LM13.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;

                // The first mixer process panel starts in the running colour before any live data
                // arrives.
                MixerProcess1.TbColor = WoScheduleColor.Running;

                //设备编号
                LineNo.Text = "#" + Mtd.MachineID;

                // Headers are filled from the current language resources; this needs dgRubberlist
                // to have at least three columns, because columns 0 to 2 are indexed directly.
                RefreshLanguage();

                //显示混炼秤各筒当前重量
                MasterScale.ShowRelayTankValue();

                //关闭胶料中间筒仓区域
                if (!Mtd.RubberScaleExist)
                {
                    // With no rubber scale, column 0 gets zero star width and column 2 gets one
                    // star, so the rubber silo column takes no space; its controls are also
                    // hidden.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }

                xMenu.MenuLoad();

                //画面加载完成后执行，刷新模式状态
                FunBtn.SetButtonStatus();

                //时间
                Task task1 = new Task(() =>
                {
                    // The loop never ends. Dispatcher.Invoke moves each update onto the UI thread,
                    // because WPF controls can only be changed from the thread that owns them, and
                    // the one-second sleep sets the update rate.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = System.DateTime.Now;
                            EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                task1.Start();

                //订阅刷新生产订单事件
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(delegate ()
                {
                    // The event may be raised from any thread; this is safe for the UI because
                    // WorkOrderSechdule_Refresh writes to the controls only through the
                    // dispatcher.
                    this.WorkOrderSechdule_Refresh();
                });

                // The first schedule load runs on a background task so the database query does not
                // hold up the window while it loads.
                Task task3 = new Task(() =>
                {
                    this.WorkOrderSechdule_Refresh();
                });
                task3.Start();

                //刷新数据库连接
                Task task5 = new Task(() =>
                {
                    // Every ten seconds the connection is tested and the alarm flag is set to the
                    // opposite of the result, so AlarmMsg, which is bound to MachineAlarm, shows a
                    // database error while the connection is down.
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                task5.Start();

                //时间工作批次
                ms = new MasterTime();
                // The template's RefreshSchedule event leads to the same schedule refresh used by
                // every other trigger.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                MasterScaleGrid.Children.Add(ms);

                // The packing-scale list is added collapsed in the same grid as the template, and
                // it refreshes whenever the template raises UpdateWorkBatch.
                if (Mtd.PackingScaleExist)
                {
                    //包装秤
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);

                    ps.Visibility = System.Windows.Visibility.Collapsed; //包装秤列

                    //订阅更新事件
                    ms.UpdateWorkBatch += new CustomTemplate.WorkBatchEventArgs(delegate ()
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    });
                }

                try
                {
                    //对接MODBUS服务
                    if (Mtd.UseModbusInterface)
                    {
                        // The Modbus custom function-code event passes its argument into the
                        // optional objs parameter, which the refresh method ignores.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);

                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                // Setup failures are shown to the operator rather than logged.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 动态加载语言
        /// </summary>
        private void RefreshLanguage()
        {
            // FindResource looks keys up in the application resources, so switching the language
            // dictionary and calling this method again relabels the headers.
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();

            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();

            //设置胶料中间筒仓区表格的表头
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();

            // The header style depends on the length of the translated text: a word of six
            // characters selects "s4", and one of two characters selects "s3".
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
        /// Forwards the template's schedule request to the shared refresh.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新生产工单进度
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // The database query runs on the calling thread, which may be a background task or an
            // event source; only the control updates are sent through the dispatcher.
            try
            {
                B_MainForm bMain = new B_MainForm();
                DataTable dtWorkOrder = bMain.GetWorkOrderList();

                // At most six orders are shown: nine rows give 6, and four rows give 4. WoSchedule
                // must hold at least that many ucWoSchedule children.
                int rows = dtWorkOrder.Rows.Count > 6 ? 6 : dtWorkOrder.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is cleared first, so rows left over from an earlier, longer list
                    // go blank; with four orders now, rows 5 and 6 end up empty.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule item = (ucWoSchedule)WoSchedule.Children[i];
                        item.C0Text = string.Empty;
                        item.C1Text = string.Empty;
                        item.C2Text = string.Empty;
                        item.BindData();
                    }

                    for (int i = 0; i < rows; i++)
                    {
                        ucWoSchedule item = (ucWoSchedule)WoSchedule.Children[i];
                        item.C0Text = (i + 1).ToString();
                        item.C1Text = dtWorkOrder.Rows[i]["WorkOrderNo"].ToString();
                        item.C2Text = dtWorkOrder.Rows[i]["BatchNum"].ToString();

                        // OrderState values "3", "2" and "1" map to the finished, running and
                        // waiting colours; any other value keeps the colour the row already had.
                        switch (dtWorkOrder.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                item.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                item.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                item.TbColor = WoScheduleColor.Waiting;
                                break;

                        }

                        item.BindData();
                    }
                }));

                // The packing-scale view is refreshed after the main schedule, so both show the
                // same order list.
                if (Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();

            }
            catch (Exception ex)
            {

                // Errors are logged instead of shown, because this method runs from background
                // tasks and events where no dialog is expected.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UI);
            }
        }

        /// <summary>
        /// The type of obj depends on MenuCode: a WorkOrderModel for batch and packing actions, and
        /// a value whose string form is a work order number for WorkingParameterChanged.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            WorkOrderModel Work;
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    Work = (WorkOrderModel)obj;
                    // Reading .Value means the order passed must carry a target batch number.
                    ms.UpdateWorkOrderBatch(Work.WorkOrderNo, Work.TargetBatchNum.Value, true);
                    break;

                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;

                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    break;

                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;

                // After a tank number change, the formula details are reloaded only if an order is
                // currently in production.
                case "TankNoChanged":
                    string wrokOrdeNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wrokOrdeNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wrokOrdeNo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(wrokOrdeNo);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs after a language switch so the headers set in code pick up the new strings.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Unloading this window ends the application, which also ends the endless clock and
        /// database loops.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // The reset runs only after the operator answers Yes, and the schedule is
                // refreshed right after it so the display matches the reset state.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operation);
            }

        }
        /// <summary>
        /// Switches between automatic and manual mode through the template; before the template
        /// exists this does nothing.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }

        /// <summary>
        /// 插单
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            // Rush order: takes the next order from the database, switches the current order's
            // batch state in the template, then rewrites the sort numbers so the new order comes
            // next.
            try
            {
                // 投入口不能操作
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                {
                    return;
                }
                B_MainForm bMainForm = new B_MainForm();
                DataTable dtWork = bMainForm.GetNextWorkOrder();
                string wrokOrdeNoC1 = string.Empty;//当前生产工单
                string wrokOrdeNoC2 = string.Empty;//插单进来的工单号
                int sortIDC2 = 0;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wrokOrdeNoC1 = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(wrokOrdeNoC1))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (dtWork.Rows.Count > 0)
                {
                    wrokOrdeNoC2 = dtWork.Rows[0]["WorkOrderNo"].ToString();
                    // The SortID column must parse as an integer, or the exception is shown as a
                    // message.
                    sortIDC2 = int.Parse(dtWork.Rows[0]["SortID"].ToString());
                }
                else
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                // Answering No leaves both orders and their sort numbers unchanged.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    //切换工单
                    ms.UpdateWorkOrderBatch(wrokOrdeNoC1, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);

                    //更新工单排序编号
                    bMainForm.UpdateSortIDForChaDan(wrokOrdeNoC1, wrokOrdeNoC2, sortIDC2);


                    //提示
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 看单
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            // View order: sets the current order's target batch to the batch now running. For
            // example, if batch 5 is running, the target becomes "5".
            try
            {
                // 投入口不能操作
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                {
                    return;
                }
                string wrokOrdeNo = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wrokOrdeNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(wrokOrdeNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // The batch is read once, so the template and the database both get the same value
                // even if the live value changes in between.
                int currentBatch = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;

                B_MainForm bMainForm = new B_MainForm();

                if (ms != null)
                {
                    //切换工单
                    ms.UpdateWorkOrderBatch(wrokOrdeNo, currentBatch, true);

                    // The target is stored as text, written after the template has been switched
                    // with true.
                    bMainForm.UpdateTargetBatchNum(wrokOrdeNo, currentBatch.ToString());

                    //提示
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing MachineType setting or resource key, is shown to
                // the operator.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
