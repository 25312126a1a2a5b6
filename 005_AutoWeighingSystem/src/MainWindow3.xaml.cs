/*
 * Builds the main monitoring screen for the weighing line and keeps it supplied from the shared
 * SystemClass.RealTimeValue notify objects. The constructor binds the mixer monitor, the mixer
 * state panel, the work-order panels and the grids to those objects. Window_Loaded then adds one
 * scale column per character of the scale-type text, reshapes the layout from the Mtd
 * configuration flags, and starts background loops for the clock and the database check.
 * WorkOrderSechdule_Refresh, BucketStock_Refresh and Alarm_Refresh each read a table on a
 * BackgroundWorker and rebuild a shared collection on the UI thread through Dispatcher.Invoke. The
 * work-order refresh ends by calling LoadWOFormulaData for the running order, and menu events, an
 * image click and the unload event route into the rest of the program.
 */
using Common;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.StationUI;
using System.Windows.Controls;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.CustomMachine;
using AutoScale.Model;
using System.Threading.Tasks;
using System.ComponentModel;
using AutoWeighingSystem.Forms;
using AutoWeighingSystem.UserControls2;
using AutoWeighingSystem.UserControls;
using CustomTemplate = AutoWeighingSystem.Business.CustomMachine.CustomTemplate;
using ucBanburyMonitor = AutoWeighingSystem.UserControls2.ucBanburyMonitor;
using ucBanburyState = AutoWeighingSystem.UserControls2.ucBanburyState;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MainWindow3.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow3 : Window
    {

        ucPackingScale ps;//存储包装料称信息
        CustomTemplate ms;//存储当前作业表信息
        /// <summary>
        /// All bindings and DataContexts are set right after InitializeComponent, because the named
        /// XAML controls exist only once it has run.
        /// </summary>
        public MainWindow3()
        {
            InitializeComponent();
            // The set-point bindings use processNotify.CurrentProcess as it is at construction.
            // Binding.Source holds that one object, so assigning a different object to
            // CurrentProcess later is not followed; only changes on the object bound here reach
            // the monitor.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });

            // Actual values come from a separate object, mixerRealTimeParameterNotify, so each
            // monitor figure pairs a set value with a live reading. The actual-time binding reads
            // Time, while the set-time binding reads MixingTime.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new Binding("Time") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new Binding("Current") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new Binding("Power") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });

            // The four lamps of the state panel follow the door and ram flags of mixerStateNotify.
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new Binding("OpenDischargeDoorEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new Binding("FeedingDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new Binding("TopRamUpEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuanBot, new Binding("TopRamMiddleEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });

            // These panels take whole notify objects as DataContext, so their XAML bindings
            // resolve by property name against them. RubberScale shares the rubber notify object
            // with ucRubberWorkOrder.
            ucCurrentWorkOrder.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            ucRubberWorkOrder.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            ucBanburyWorkOrder.DataContext = SystemClass.RealTimeValue.processNotify;//密炼机
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            // Each of the three list-material panels gets its own notify object; Window_Loaded
            // later colours LM12 as running and LM13 as waiting.
            LM11.DataContext = SystemClass.RealTimeValue.materialNotify1;
            LM12.DataContext = SystemClass.RealTimeValue.materialNotify2;
            LM13.DataContext = SystemClass.RealTimeValue.materialNotify3;
            // The grids receive the shared collections themselves. The refresh methods below clear
            // and refill these same instances instead of replacing them, which is how the grids
            // see new data.
            dgScaleList.ListScaleDetails = SystemClass.RealTimeValue.listScaleMaterialNotifys;
            dgRubberlist.ListRubberDetails = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            dgBucketStocklist.ListBucketStockDetails = SystemClass.RealTimeValue.listBucketStockNotifys;
            dgAlarmList.ListMachineAlarmDetails = SystemClass.RealTimeValue.listMachineAlarmNotifys;
            dgWOProcesslist.ListWOProcessDetails = SystemClass.RealTimeValue.listWorkOrderProcessNotifys;
            // AlarmMsg shows MachineAlarm, whose DataBaseError flag is written by the connection
            // loop started in Window_Loaded.
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
        }
        /// <summary>
        /// Runs once the window has loaded: it builds the scale columns, adapts the layout to the
        /// configuration flags, then starts the clock loop, the three data refreshes and the
        /// database-check loop. An exception thrown on this thread before the tasks start is shown
        /// in a message box; exceptions inside the started tasks do not reach this catch.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LM12.TbColor = uc.WoScheduleColor.Running;
                LM13.TbColor = uc.WoScheduleColor.Waiting;

                // The line label is "#" followed by the machine id, e.g. id 3 gives "#3".
                LineNo.Text = "#" + Common.Mtd.MachineID;
                // Without a rubber scale, the rubber weighing area and its current list are
                // collapsed here; a later block also zeroes the rubber schedule row and hides the
                // rubber tab.
                if (!Common.Mtd.RubberScaleExist)
                {
                    RubberScaleArea.Visibility = Visibility.Collapsed;
                    CurrentRubberlist.Visibility = Visibility.Collapsed;
                }
                // c is declared outside the loop because it serves both as the grid column index
                // and as the position read from the scale-type text.
                int c;
                int i;
                // One scale column is created per character of the scale-type text. For example,
                // text "PL" yields two ccAutoScale controls in columns 0 and 1, with ScaleType "P"
                // and "L" respectively; an empty text adds no columns.
                for (c = 0; c < Common.Mtd.ScaleType.ToString().Length; c++)
                {
                    // Each control and a new star column are added in the same pass. The columns
                    // therefore share the width evenly, and Grid.SetColumn(c1, c) always has a
                    // column c to land in.
                    ccAutoScale c1 = new ccAutoScale();
                    ScaleArea.Children.Add(c1);
                    ScaleArea.ColumnDefinitions.Add(new ColumnDefinition());
                    Grid.SetColumn(c1, c);
                    // Besides its own one-character type, each control also gets the whole
                    // scale-type text and the machine type.
                    c1.MachineType = Common.Mtd.MachineType;
                    c1.ScaleTypes = Common.Mtd.ScaleType;
                    string s = Common.Mtd.ScaleType.ToString().Substring(c, 1);
                    c1.ScaleType = s;
                    //料斗类型为中间料斗时
                    bool flag = true;
                    // The relay (middle bucket) weighing display is shown by default and collapsed
                    // only for "P" channels on MachineType1 or MachineType2. For example, on
                    // MachineType2 with text "PL", column 0 hides it and column 1 keeps it.
                    if (flag)
                    {
                        c1.showMiddlebucketRelayWeighing = Visibility.Visible;

                        if ((Common.Mtd.MachineType ==Types.MachineType .MachineType1 || Common.Mtd.MachineType == Types.MachineType.MachineType2 ) && s == "P")
                        {
                            c1.showMiddlebucketRelayWeighing = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        c1.showMiddlebucketRelayWeighing = Visibility.Collapsed;
                    }
                    //绑定通道的实时数据
                    if (s == "P")//补充料
                    {
                        // The data source depends on both the letter and its position. A "P" in
                        // column 0 reads HostRealTimeValue, a "P" in any later column reads
                        // DeputyRealTimeValue, and any "L" reads LiquidRealTimeValue, so "PP"
                        // gives host then deputy. Letters other than P and L get no DataContext
                        // assigned here.
                        if (c == 0)
                        {
                            c1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;//主料
                        }
                        else
                        {
                            c1.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;//辅料
                        }
                    }
                    else if (s == "L")//液料
                    {
                        c1.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;//液料
                    }
                    // These bindings are path-only, so they resolve against whatever DataContext
                    // the control has. Names such as oldMaterialNo, ScaleValue and isSuction must
                    // exist on the realtime value objects; a missing name makes that binding fail
                    // without raising an exception.
                    c1.SetBinding(ccAutoScale.xMaterialNO, "oldMaterialNo");
                    c1.SetBinding(ccAutoScale.xMaterialName, "oldMaterialName");
                    c1.SetBinding(ccAutoScale.xBucketNO, "oldBucketNo");
                    c1.SetBinding(ccAutoScale.xSettingValue, "SetValue");
                    c1.SetBinding(ccAutoScale.xWeighingValue, "ScaleValue");
                    c1.SetBinding(ccAutoScale.xRelayWeighingValue, "MiddleScaleValue");
                    c1.SetBinding(ccAutoScale.xWeighingBucketAlarm, "ScaleAlarm");
                    c1.SetBinding(ccAutoScale.xMiddleBucketAlarm, "MiddleScaleAlarm");
                    c1.SetBinding(ccAutoScale.xArrowToBucket, "isSuction");
                    c1.SetBinding(ccAutoScale.xArrowToMiddleBucket, "isDischarge");
                    c1.SetBinding(ccAutoScale.xArrowToMixer, "isMiddleDischarge");
                    c1.SetBinding(ccAutoScale.xValveState, "ValveState");
                    c1.SetBinding(ccAutoScale.xBlowerState, "BlowerState");
                }

                // This compares the machine type's text form with "1" and switches to the one-material,
                // two-mixer layout.
                if (Common.Mtd.MachineType.ToString() == "1")
                {
                    // Switches the upper-right area to the two-mixer panels; the layout code below
                    // still runs afterwards.
                    ShowOneStepMoreLine();
                }
                // High-mixer mode relabels the mixer panels and hides the speed, pressure and
                // timing columns of the process grid. It shows HMState instead of the mixer state
                // panel and gives monitor columns 2, 3 and 6 zero width; the non-automatic branch
                // below is skipped in this mode.
                if (Common.Mtd.UseHighMixerControl)
                {
                    ucBanburyWorkOrder.tb30.Text = "高混机";
                    BanburyFuncButton.tbScaleBtn0.Text = "高混机";
                    //隐藏工艺配方
                    dgWOProcesslist.RotateSpeed.Visibility = Visibility.Hidden;
                    dgWOProcesslist.Pressure.Visibility = Visibility.Hidden;
                    dgWOProcesslist.TurningTimes.Visibility = Visibility.Hidden;
                    dgWOProcesslist.RisingTime.Visibility = Visibility.Hidden;
                    dgWOProcesslist.FallingTime.Visibility = Visibility.Hidden;
                    //调整主界面的宽度分配
                    BanburyMixer.ColumnDefinitions[0].Width = new GridLength(4, GridUnitType.Star);
                    HMState.Visibility = Visibility.Visible;
                    BanburyState.Visibility = Visibility.Hidden;
                    BanburyMonitor.gMonitory.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.gMonitory.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.gMonitory.ColumnDefinitions[6].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.tb00.Text = "高混机";
                }
                else
                {
                    //主界面显示
                    //密炼机使用
                    if (!Common.Mtd.UseAutomaticControl)
                    {
                        // Without automatic control (and outside high-mixer mode), the mixer area
                        // and its buttons are hidden and the freed width goes to gdMain columns 1
                        // and 3, at 4.3 and 1.2 stars. Scale row 1 and function column 1 drop to
                        // zero size.
                        gdMain.ColumnDefinitions[1].Width = new GridLength(4.3, GridUnitType.Star);
                        gdMain.ColumnDefinitions[3].Width = new GridLength(1.2, GridUnitType.Star);
                        ScaleArea0.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                        gridFunction.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
                        BanburyMixer.Visibility = Visibility.Hidden;
                        BanburyFuncButton.Visibility = Visibility.Hidden;


                        //密炼机非自动作业不需要显示曲线和工
                        gdProdSchedule.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Star); ;
                        // The curve tabs are hidden, and in the process grid every column from
                        // index 2 onward gets zero width and is hidden, leaving only the first
                        // two. With 10 columns, for example, columns 2 to 9 are hidden.
                        tabiCurves1.Visibility = Visibility.Hidden;
                        tabiCurves2.Visibility = Visibility.Hidden;
                        for (i = 0; i < dgWOProcesslist.dgWOProcesslist.Columns.Count; i++)
                        {
                            if (i >= 2)
                            {
                                dgWOProcesslist.dgWOProcesslist.Columns[i].Width = new DataGridLength(0, DataGridLengthUnitType.Star);//隐藏
                                dgWOProcesslist.dgWOProcesslist.Columns[i].Visibility = Visibility.Hidden;
                            }
                        }

                    }

                }
                // Checked again after the mode-specific layout because the rubber schedule row and
                // the rubber function row must collapse in every mode.
                if (!Common.Mtd.RubberScaleExist)
                {
                    //隐藏橡料使用
                    gdProdSchedule.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);;
                    gridFunction.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    tabiRubber.Visibility = Visibility.Hidden;
                }
                Task task;
                // Clock loop that writes the current time as yyyy/MM/dd HH:mm:ss through the UI
                // dispatcher, since the task runs off the UI thread. It keeps running until the
                // process ends.
                task = new Task(() =>
                {
                    while (true)
                    {
                        //更新系统时间
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = System.DateTime.Now;
                            EquipDateTime.Text = dt.ToString("yyyy/MM/dd HH:mm:ss");
                        }));
                        // The Sleep comes after the Invoke, so the first time appears at once and
                        // the text then changes about once a second.
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                task.Start();


                //工单订阅刷新工单到调度界面上
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(() =>
                {
                    // Runs whenever B_MainForm raises RefreshWorkOrder, on whatever thread raises
                    // it; the refresh itself moves its UI work onto the dispatcher.
                    WorkOrderSechdule_Refresh();
                });
                // The three initial loads are started as separate tasks so the window can show
                // before the database reads finish. Each method starts its own BackgroundWorker,
                // so these tasks return almost at once.
                Task t1;
                t1 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                t1.Start();//工单刷新
                Task t2;
                t2 = new Task(() =>
                {
                    BucketStock_Refresh();
                });
                t2.Start();//料斗刷新
                Task t3;
                t3 = new Task(() =>
                {
                    Alarm_Refresh();
                });
                t3.Start();//报警刷新
                           //显示数据库链接状态
                Task t4;
                // Every 10 seconds, after TestDBConn runs, Mtd.DatabaseConnectionOK is inverted
                // into MachineAlarm.DataBaseError, which AlarmMsg displays. The flag is written
                // from the task thread, not through the dispatcher.
                t4 = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);
                    }
                });
                t4.Start();
                // The displayed user name is a fixed text.
                UserName.Text = "User01";
            }
            catch (Exception exce)
            {
                MessageBox.Show(exce.Message);
            }
        }
        /// <summary>
        /// Called by xMenu_ChangeLang; with an empty body, a language change has no effect on this
        /// window.
        /// </summary>
        private void RefreshLanguage()
        {
        }
        /// <summary>
        /// Same as calling WorkOrderSechdule_Refresh directly.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }


        /// <summary>
        /// Reloads the work-order list, then the formula of the running order. The database read
        /// runs in DoWork, and the list is rebuilt inside Dispatcher.Invoke, which blocks DoWork
        /// until the UI has finished, so workOrderNo is already set when RunWorkerCompleted passes
        /// it on. Exceptions inside DoWork do not reach this catch, which covers only creating and
        /// starting the worker.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                // Captured by both lambdas. It stays empty when no row is in Running state, and
                // LoadWOFormulaData then does nothing.
                string workOrderNo = string.Empty;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler((object send, DoWorkEventArgs args) =>
                {
                    AutoScale.BLL.AWS.B_MainForm bll = new AutoScale.BLL.AWS.B_MainForm();
                    // When the query returns no rows, the grid keeps its previous list and
                    // LoadWOFormulaData still runs with an empty order number, which it ignores.
                    DataTable dtWorkOrder = bll.GetWorkOrderListNew();
                    if (dtWorkOrder.Rows.Count > 0)
                    {

                        dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                        {
                            // Unlike the other grids, this one gets a new collection on every
                            // refresh instead of having a shared one cleared.
                            dgWorkOrderlist.ListWorkOrderDetails = new ObservableCollection<WorkOrderNotify>();
                            WorkOrderNotify workOrderNotify = new WorkOrderNotify();
                            int index = 1;
                            foreach (DataRow row in dtWorkOrder.Rows)
                            {
                                workOrderNotify = new WorkOrderNotify();
                                workOrderNotify.NO = index.ToString();
                                workOrderNotify.WorkOrderNo = row["WorkOrderNo"].ToString();
                                workOrderNotify.FormulaNo = row["ProductNo"].ToString();
                                // Null database values become 0. Any other value goes through its
                                // text form into Convert.ToInt32, so a non-integer text throws
                                // inside DoWork.
                                workOrderNotify.Batch = row["TargetBatchNum"] != DBNull.Value ? Convert.ToInt32(row["TargetBatchNum"].ToString()) : 0;
                                workOrderNotify.FinishBatch = row["BatchNum"] != DBNull.Value ? Convert.ToInt32(row["BatchNum"].ToString()) : 0;
                                workOrderNotify.OrderState = row["OrderState"] != DBNull.Value ? Convert.ToInt32(row["OrderState"].ToString()) : 0;
                                // If several rows are Running, the last one in table order wins.
                                // NO is the 1-based display position, so the third row gets "3".
                                if (workOrderNotify.OrderState == AutoScale.Model.Types.WOState.Running)
                                {
                                    workOrderNo = workOrderNotify.WorkOrderNo;
                                }

                                dgWorkOrderlist.ListWorkOrderDetails.Add(workOrderNotify);
                                index++;
                            }


                        }));

                    }
                });

                // RunWorkerCompleted is raised on the context that called RunWorkerAsync. Since
                // this method runs from a plain Task or from the RefreshWorkOrder event, that can
                // be a pool thread, which is why LoadWOFormulaData updates the UI through
                // Dispatcher.Invoke. The worker is disposed once it is done.
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object send, RunWorkerCompletedEventArgs args) =>
                {
                    //刷新当前正在运行的工单的配方
                    LoadWOFormulaData(workOrderNo);
                    bw.Dispose();
                });
                bw.RunWorkerAsync();

            }
            catch (Exception exce)
            {
                Log.GetIns().WriteErrorLog(exce, Log.LogType.Exception);
            }
        }
        /// <summary>
        /// Reloads bucket stock into the shared listBucketStockNotifys; an empty result leaves the
        /// old entries in place. The update goes through dgWorkOrderlist's dispatcher, the same
        /// window dispatcher that owns the target grid.
        /// </summary>
        private void BucketStock_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler((object send, DoWorkEventArgs args) =>
                {
                    AutoScale.BLL.AWS.B_BucketStockAdjust bll = new AutoScale.BLL.AWS.B_BucketStockAdjust();
                    DataTable dtBucketStock = bll.GetBucketStock();
                    if (dtBucketStock.Rows.Count > 0)
                    {
                        dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                        {
                            // Clearing and refilling inside one dispatcher call means the grid
                            // never shows a half-loaded list between the two steps.
                            SystemClass.RealTimeValue.listBucketStockNotifys.Clear();
                            BucketStockNotify notify = new BucketStockNotify();
                            foreach (DataRow row in dtBucketStock.Rows)
                            {
                                notify = new BucketStockNotify();
                                // PartName feeds the material name and Qty2 the stock text; both
                                // are copied as strings without conversion.
                                notify.AreaNo = row["AreaNo"].ToString();
                                notify.BucketNo = row["BucketNo"].ToString();
                                notify.MaterialNo = row["MaterialNo"].ToString();
                                notify.MaterialName = row["PartName"].ToString();
                                notify.MaterialStock = row["Qty2"].ToString();
                                SystemClass.RealTimeValue.listBucketStockNotifys.Add(notify);
                            }


                        }));

                    }
                });

                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object send, RunWorkerCompletedEventArgs args) =>
                {
                    bw.Dispose();
                });
                bw.RunWorkerAsync();
            }
            catch (Exception exce)
            {
                Log.GetIns().WriteErrorLog(exce, Log.LogType.Exception);
            }
        }

        /// <summary>
        /// Loads today's alarms over a range running from 00:00:00 of the current day to 00:00:00
        /// of the next, so on day D it asks for D 00:00 up to D+1 00:00. The date is formatted to
        /// text and parsed back to drop the time of day.
        /// </summary>
        private void Alarm_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler((object send, DoWorkEventArgs args) =>
                {
                    AutoScale.BLL.B_WordBank bll = new AutoScale.BLL.B_WordBank();
                    DataTable dtAlarms = bll.GetAlarmLog(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00")), "");
                    // On a day with no alarms, the previous alarm rows stay visible, because the
                    // list is cleared only when new rows arrive.
                    if (dtAlarms.Rows.Count > 0)
                    {
                        dgAlarmList.Dispatcher.Invoke(new Action(() =>
                        {
                            SystemClass.RealTimeValue.listMachineAlarmNotifys.Clear();
                            AlarmNotify notify = new AlarmNotify();
                            foreach (DataRow row in dtAlarms.Rows)
                            {
                                notify = new AlarmNotify();
                                notify.AlarmMassage = row["AlarmMsg"].ToString();
                                notify.AlarmTime = row["AlarmTime"].ToString();
                                SystemClass.RealTimeValue.listMachineAlarmNotifys.Add(notify);
                            }
                        }));
                    }
                });
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object send, RunWorkerCompletedEventArgs args) =>
                {
                    bw.Dispose();
                });
                bw.RunWorkerAsync();
            }
            catch (Exception exce)
            {
                Log.GetIns().WriteErrorLog(exce, Log.LogType.Exception);
            }
        }

        /// <summary>
        /// Handles menu commands by code. obj carries a WorkOrderModel for the batch and packing
        /// commands, and for WorkingParameterChanged its text is used as the order number; unknown
        /// codes and "UserLogin" do nothing.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                // obj is cast directly, so any other object type throws InvalidCastException out
                // of this handler.
                case "WoBatchChanged":
                    WorkOrderModel cmd_model = (WorkOrderModel)obj;
                    ms.UpdateWorkOrderBatch(cmd_model.WorkOrderNo, cmd_model.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    //包装作业开始下达到料秤工作站
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    //作业表改变时修改配方信息
                    string order = string.Empty;
                    // The order number comes from the current production notify, not from obj.
                    // Nothing is updated when it is null or empty, or when ms is null.
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        order = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(order) && ms != null)
                    {
                        //重新构成配方单分布数据集
                        ms.UpdateFormulaDetail(order);
                    }
                    break;
                case "UserLogin":
                    //  用户登录刷新
                    break;
                //按传入的工单刷新配方信息
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }
        /// <summary>
        /// Every language menu command, whatever its code, goes to RefreshLanguage.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        /// <summary>
        /// Unloading this window ends the whole application.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 显示一料双机界面
        /// </summary>
        private void ShowOneStepMoreLine()
        {
            string ScaleType = Common.Mtd.ScaleType.ToString();
            bool bUseAutomaticControl = Common.Mtd.UseAutomaticControl;
            //右上方切换
            BanburyMixer.Visibility = Visibility.Collapsed;
            // Hides the single-mixer panel and current-order area 0 and shows their two-mixer
            // counterparts.
            MBanburyMixer.Visibility = Visibility.Visible;
            CurWOArea0.Visibility = Visibility.Collapsed;
            CurWOArea1.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Fills the scale, rubber and process grids for one work order. A null, empty or
        /// whitespace order number, or an order without formula rows, leaves all three lists
        /// untouched. The database reads run on the caller's thread, and only the collection
        /// updates are passed to the UI thread.
        /// </summary>
        private void LoadWOFormulaData(string WorkOrderNo)
        {
            if (!string.IsNullOrWhiteSpace(WorkOrderNo))
            {
                AutoScale.BLL.AWS.B_WorkOrder bllWO = new AutoScale.BLL.AWS.B_WorkOrder();
                DataTable dtWOFormula = bllWO.GetWorkOrderFormula(WorkOrderNo);
                if (dtWOFormula.Rows.Count > 0)
                {
                    //料秤配方
                    dgScaleList.Dispatcher.Invoke(new Action(() =>
                    {
                        // Cleared before filtering, so an order whose rows all have ScaleNo 0 ends
                        // with an empty scale list.
                        SystemClass.RealTimeValue.listScaleMaterialNotifys.Clear();
                        MaterialNotify notify = new MaterialNotify();

                        // Rows are split by ScaleNo: any value above 0 goes to the scale list and
                        // exactly 0 to the rubber list. Rows with ScaleNo 1, 2 and 0, for example,
                        // give two scale entries and one rubber entry. Field<Int32> needs a
                        // non-null integer value, so a null ScaleNo throws.
                        var q1 = dtWOFormula.AsEnumerable().Where(q => q.Field<Int32>("ScaleNo") > 0);
                        if (q1 != null && q1.ToList().Count() > 0)
                        {
                            foreach (DataRow row in q1.ToList())
                            {
                                notify = new MaterialNotify();
                                notify.ScaleNo = row.Field<Int32>("ScaleNo");
                                notify.FeedingStep = row.Field<Int32>("StepNo");
                                notify.MaterialNo = row.Field<String>("MaterialNo");
                                // PlanValue is the MaterialWeight decimal turned to text with the
                                // current culture's default format.
                                notify.PlanValue = row.Field<Decimal>("MaterialWeight").ToString();
                                SystemClass.RealTimeValue.listScaleMaterialNotifys.Add(notify);
                            }
                        }
                    }));
                    //胶料配方 
                    dgRubberlist.Dispatcher.Invoke(new Action(() =>
                    {
                        // Cleared even when no row has ScaleNo 0, so an order without rubber
                        // materials empties the rubber list.
                        SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                        MaterialNotify notify = new MaterialNotify();

                        var q1 = dtWOFormula.AsEnumerable().Where(q => q.Field<Int32>("ScaleNo") == 0);
                        if (q1 != null && q1.ToList().Count() > 0)
                        {
                            foreach (DataRow row in q1.ToList())
                            {
                                notify = new MaterialNotify();
                                notify.ScaleNo = row.Field<Int32>("ScaleNo");
                                notify.FeedingStep = row.Field<Int32>("StepNo");
                                notify.MaterialNo = row.Field<String>("MaterialNo");
                                notify.PlanValue = row.Field<Decimal>("MaterialWeight").ToString();
                                SystemClass.RealTimeValue.listRubberMaterialNotifys.Add(notify);
                            }
                        }
                    }));
                    //工艺配方
                    AutoScale.BLL.AWS.B_Formula bll = new AutoScale.BLL.AWS.B_Formula();
                    // Process steps come from a separate query keyed on the same order number, and
                    // it runs only when the formula query returned rows.
                    DataTable dtWOProcess = bll.GetProcessEntryByFormula(WorkOrderNo, "");
                    WorkOrderProcessNotify WOProcess = new WorkOrderProcessNotify();//工艺配方
                    // A null or empty process table leaves the previous process steps displayed.
                    if (dtWOProcess != null && dtWOProcess.Rows.Count > 0)
                    {
                        // index counts rows inside the dispatched block. Row 0 is marked PSRunning
                        // and rows with index above 1 PSXwait, so with four rows, row 0 is running
                        // and rows 2 and 3 are waiting; ScrollLocation later searches for these
                        // states.
                        int index = 0;
                        dgRubberlist.Dispatcher.Invoke(new Action(() =>
                        {
                            SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Clear();
                            foreach (DataRow row in dtWOProcess.Rows)
                            {
                                WOProcess = new WorkOrderProcessNotify();
                                // Every column goes through its text form into Convert, so an
                                // empty or non-numeric cell throws FormatException while the UI
                                // thread is running this block.
                                WOProcess.Sort = Convert.ToInt32(row["SN"].ToString());
                                WOProcess.ProcessMassage = row["ActionID"].ToString();
                                WOProcess.MixingTime = Convert.ToDecimal(row["MixingTime"].ToString());
                                WOProcess.Temperature = Convert.ToDecimal(row["MixingTemp"].ToString());
                                WOProcess.Speed = Convert.ToDecimal(row["RotateSpeed"].ToString());
                                WOProcess.Pressure = Convert.ToDecimal(row["Pressure"].ToString());
                                WOProcess.TippingBucketTime = Convert.ToInt32(row["TurningTimes"].ToString());
                                WOProcess.UpTime = Convert.ToDecimal(row["RisingTime"].ToString());
                                WOProcess.DownTime = Convert.ToDecimal(row["FallingTime"].ToString());
                                WOProcess.ClosingCondition = row["ClosingConditionID"].ToString();
                                if (index == 0)
                                {
                                    WOProcess.ProcessState = AutoScale.Model.Types.ProStep.PSRunning;
                                }
                                else if (index > 1)
                                {
                                    WOProcess.ProcessState = AutoScale.Model.Types.ProStep.PSXwait;
                                }
                                SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Add(WOProcess);
                                index++;
                            }
                        }));
                    }


                }
            }
        }
        /// <summary>
        /// 滚动条往定位位置移动
        /// </summary>
        public void ScrollLocation()
        {
            try
            {
                // With an empty step list, nothing happens.
                if (SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Count > 0)
                {
                    // The scroll target is the waiting step with the lowest Sort, then the running
                    // step with the lowest Sort, and finally the first item. For example, with
                    // Sort 1 running and Sort 3 waiting, the grid scrolls to Sort 3.
                    var q = SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Where(w => w.ProcessState == Types.ProStep.PSXwait).OrderBy(o => o.Sort).FirstOrDefault();
                    if (q == null)
                    {
                        q = SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Where(w => w.ProcessState == Types.ProStep.PSRunning).OrderBy(o => o.Sort).FirstOrDefault();
                        if (q == null)
                            q = SystemClass.RealTimeValue.listWorkOrderProcessNotifys[0];
                    }
                    if (q != null)
                        dgWOProcesslist.dgWOProcesslist.ScrollIntoView(q);


                }

            }
            catch (Exception exce)
            {
                MessageBox.Show(exce.Message);
            }
        }
        /// <summary>
        /// Opens Form1 modally. While it is open, its RubberListEvent calls ScrollLocation so the
        /// process grid moves to the current step; the handler is attached only to this dialog
        /// instance.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Form1 w = new Form1();
            w.RubberListEvent += new Form1.RubberListArgs(this.ScrollLocation);
            w.ShowDialog();
        }
    }
}
