/*
 * Builds the main production screen for an automatic weighing line and keeps it filled with live
 * data. The constructor binds controls to the shared RealTimeValue notifier objects. Window_Loaded
 * then shapes the layout from the scale and machine settings. It also starts background work: a
 * clock, a database-connection poll, and one-off loads of work orders, bucket stock and today's
 * alarms. Each loader reads a DataTable on a worker thread and refills the shared collections
 * through the Dispatcher, because WPF bound collections must change on the UI thread. Loading the
 * work orders leads on to loading the formula and process steps of the order in state 2.
 * ScrollLocation then uses those process steps to position the process grid.
 */
using Mitsubishi.AutoWeighingSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using AutoWeighingSystem.Business.Common;
using Common;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using AutoWeighingSystem.Business.PropertyUI;
using static AutoWeighingSystem.UserControls.uc;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MainWindow4.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow4 : Window
    {
        UserControls.ucPackingScale ps;
        Business.CustomMachine.CustomTemplate ms;

        #region init
        /// <summary>
        /// Only wires bindings and DataContexts; no data is loaded here. Because every source is a
        /// RealTimeValue member, any code that updates those shared notifiers is reflected on this
        /// window without further calls.
        /// </summary>
        public MainWindow4()
        {
            InitializeComponent();
            //Binding,當抓到訊息將這些資料綁在對應的控制項上面
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xSetTemp, new Binding("Temperature") { Source = RealTimeValue.processNotify.CurrentProcess });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xSetPressure, new Binding("Pressure") { Source = RealTimeValue.processNotify.CurrentProcess });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xSetSpeed, new Binding("Speed") { Source = RealTimeValue.processNotify.CurrentProcess });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xSetTime, new Binding("MixingTime") { Source = RealTimeValue.processNotify.CurrentProcess });
            // The xSet* bindings above read set points from CurrentProcess, while these xAct*
            // bindings read live values from mixerRealTimeParameterNotify. Binding.Source holds
            // the object present at construction. If CurrentProcess is later replaced, the
            // set-point bindings stay on the earlier object. ucBanburyWorkOrder is different,
            // since it takes processNotify itself as its DataContext.
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActTemp, new Binding("Temperature") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActPressure, new Binding("Pressure") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActSpeed, new Binding("Speed") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActTime, new Binding("Time") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActCurrent, new Binding("Current") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BanburyMonitor.SetBinding(UserControls2.ucBanburyMonitor.xActPower, new Binding("Power") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            // Each door and ram indicator of the mixer-state panel is driven by one boolean-named
            // property of mixerStateNotify.
            BanburyState.SetBinding(UserControls2.ucBanburyState.xPaiLiao, new Binding("OpenDischargeDoorEnough") { Source = RealTimeValue.mixerStateNotify });
            BanburyState.SetBinding(UserControls2.ucBanburyState.xRuJiaoMen, new Binding("FeedingDoorOpenEnough") { Source = RealTimeValue.mixerStateNotify });
            BanburyState.SetBinding(UserControls2.ucBanburyState.xShangDingShuan, new Binding("TopRamUpEnough") { Source = RealTimeValue.mixerStateNotify });
            BanburyState.SetBinding(UserControls2.ucBanburyState.xShangDingShuanBot, new Binding("TopRamMiddleEnough") { Source = RealTimeValue.mixerStateNotify });
            ucCurrentWorkOrder.DataContext = RealTimeValue.currentProductionNotify;
            ucRubberWorkOrder.DataContext = RealTimeValue.currentRubberNotify;
            ucBanburyWorkOrder.DataContext = RealTimeValue.processNotify;
            RubberScale.DataContext = RealTimeValue.currentRubberNotify;
            LM11.DataContext = RealTimeValue.materialNotify1;
            LM12.DataContext = RealTimeValue.materialNotify2;
            LM13.DataContext = RealTimeValue.materialNotify3;
            // These grids share the RealTimeValue collection instances. The refresh methods Clear
            // and Add on those same instances rather than replacing them, so the grids keep
            // tracking them. The work-order grid is the exception: WorkOrderSechdule_Refresh
            // assigns it a fresh collection each time.
            dgScaleList.ListScaleDetails = RealTimeValue.listScaleMaterialNotifys;
            dgRubberlist.ListRubberDetails = RealTimeValue.listRubberMaterialNotifys;
            dgBucketStocklist.ListBucketStockDetails = RealTimeValue.listBucketStockNotifys;
            dgAlarmList.ListMachineAlarmDetails = RealTimeValue.listMachineAlarmNotifys;
            dgWOProcesslist.ListWOProcessDetails = RealTimeValue.listWorkOrderProcessNotifys;
            // MachineAlarm is also where the database poll started in Window_Loaded writes
            // DataBaseError, so the alarm banner reflects connection loss.
            AlarmMsg.DataContext = RealTimeValue.MachineAlarm;
        }

        /// <summary>
        /// Runs once the window is shown. It sizes the scale panels, switches the user controls to
        /// their alternate layouts, and hides sections not configured. It then starts the
        /// background loops and loaders. Everything sits in one try, so an exception stops the
        /// remaining steps, including tasks not yet started.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order here is the contract with SystemSetting.ScaleType. Character i
                // describes ListScale[i], so index 0 is HostScale, 1 DeputyScale and 2
                // LiquidScale. A ScaleType longer than three characters throws
                // ArgumentOutOfRangeException, which the catch below reports.
                List<CustomControl.ccAutoScale> ListScale = new List<CustomControl.ccAutoScale>();
                ListScale.Add(HostScale);
                ListScale.Add(DeputyScale);
                ListScale.Add(LiquidScale);

                string machineType = SystemSetting.MachineType;
                Task task;
                // Example: ScaleType "PL", machineType "1", liquidSection true. Index 0 is 'P' and
                // the string contains 'L', so HostScale gets MiddleScale Hidden. Index 1 is 'L',
                // so DeputyScale gets Visible. A character other than 'P' or 'L' leaves PorL and
                // MiddleScale at whatever the control already holds.
                for (int i = 0; i < SystemSetting.ScaleType.Length; i++)
                {
                    if (SystemSetting.ScaleType[i] == 'P')
                    {
                        ListScale[i].PorL = true;
                        if (machineType == "1" || machineType == "0")
                        {
                            // For machine types 0 and 1, a powder scale hides its middle section
                            // while keeping its space when a liquid scale and liquid section
                            // exist. This keeps it aligned with the liquid scale; otherwise the
                            // section is collapsed.
                            if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                            {
                                ListScale[i].MiddleScale = Visibility.Hidden;
                            }
                            else
                            {
                                ListScale[i].MiddleScale = Visibility.Collapsed;
                            }

                        }
                        else if (machineType == "2" || machineType == "3")
                        {
                            ListScale[i].MiddleScale = Visibility.Visible;
                        }
                    }
                    else if (SystemSetting.ScaleType[i] == 'L')
                    {
                        ListScale[i].PorL = false;
                        if (machineType == "1" || machineType == "0")
                        {
                            if (SystemSetting.liquidSection)
                            {
                                ListScale[i].MiddleScale = Visibility.Visible;
                            }
                            else
                            {
                                ListScale[i].MiddleScale = Visibility.Collapsed;
                            }

                        }
                        else if (machineType == "2" || machineType == "3")
                        {
                            ListScale[i].MiddleScale = Visibility.Visible;
                        }

                    }

                    // With a single scale the panel fills the whole area, so its inner column
                    // weights are reset. A visible middle section gets 0.8:1.4; without one the
                    // weights are 0.5:2, widening the second column.
                    if (SystemSetting.ScaleType.Length == 1)
                    {
                        if (ListScale[i].MiddleScale == Visibility.Visible)
                        {
                            ListScale[i].GBColumn = new GridLength(0.8, GridUnitType.Star);
                            ListScale[i].GBColumn1 = new GridLength(1.4, GridUnitType.Star);
                        }
                        else
                        {
                            ListScale[i].GBColumn = new GridLength(0.5, GridUnitType.Star);
                            ListScale[i].GBColumn1 = new GridLength(2, GridUnitType.Star);
                        }
                    }

                    // A collapsed middle section gives its row heights to zero and widens GMColumn
                    // to 6 stars, so the remaining content takes the freed space.
                    if (ListScale[i].MiddleScale == Visibility.Collapsed)
                    {
                        ListScale[i].GMColumn = new GridLength(6, GridUnitType.Star);
                        ListScale[i].GMRow = new GridLength(0, GridUnitType.Star);
                        ListScale[i].GMRow1 = new GridLength(0, GridUnitType.Star);
                    }


                }
                // Star widths of 1 show a column and 0 hides it: one scale uses column 1, two use
                // 1 and 3, three use 1, 3 and 4. Any other length leaves the widths as the XAML
                // defines them.
                switch (SystemSetting.ScaleType.Length)
                {
                    case 1:
                        ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 3:
                        ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        ScaleArea.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                // Each scale panel binds to its own live-value object, regardless of which
                // ScaleType character configured it.
                HostScale.DataContext = RealTimeValue.HostRealTimeValue;
                DeputyScale.DataContext = RealTimeValue.DeputyRealTimeValue;
                LiquidScale.DataContext = RealTimeValue.LiquidRealTimeValue;

                //隱藏相同的欄位
                ucCurrentWorkOrderHead.gHead.Visibility = Visibility.Collapsed;
                // Each pair below swaps a control from its first layout (gHead, gCol, dg…list) to
                // its alternate one (gHead2, gCol2, dg…list2). The alternate layout is the one
                // this window shows.
                ucCurrentWorkOrderHead.gHead2.Visibility = Visibility.Visible;
                ucCurrentWorkOrder.gCol.Visibility = Visibility.Collapsed;
                ucCurrentWorkOrder.gCol2.Visibility = Visibility.Visible;
                ucRubberWorkOrder.gCol.Visibility = Visibility.Collapsed;
                ucRubberWorkOrder.gCol2.Visibility = Visibility.Visible;
                ucBanburyWorkOrder.gCol.Visibility = Visibility.Collapsed;
                ucBanburyWorkOrder.gCol2.Visibility = Visibility.Visible;
                RubberScale.lblStepNo.Visibility = Visibility.Collapsed;
                RubberScale.brStepNo.Visibility = Visibility.Collapsed;
                RubberScale.nlblStepNo.Visibility = Visibility.Visible;
                RubberScale.nbrStepNo.Visibility = Visibility.Visible;
                BanburyMonitor.gMonitory1.Visibility = Visibility.Collapsed;
                BanburyMonitor.gMonitory2.Visibility = Visibility.Visible;
                ucCurrentRubberListHead.gHead.Visibility = Visibility.Collapsed;
                ucCurrentRubberListHead.gHead2.Visibility = Visibility.Visible;
                LM11.gCol.Visibility = Visibility.Collapsed;
                LM11.gCol2.Visibility = Visibility.Visible;
                LM12.gCol.Visibility = Visibility.Collapsed;
                LM12.gCol2.Visibility = Visibility.Visible;
                LM13.gCol.Visibility = Visibility.Collapsed;
                LM13.gCol2.Visibility = Visibility.Visible;
                dgWorkOrderlist.dgWorkOrderlist.Visibility = Visibility.Collapsed;
                dgWorkOrderlist.dgWorkOrderlist2.Visibility = Visibility.Visible;
                dgScaleList.dgScaleList.Visibility = Visibility.Collapsed;
                dgScaleList.dgScaleList.Visibility = Visibility.Visible;
                dgRubberlist.dgRubberlist.Visibility = Visibility.Collapsed;
                dgRubberlist.dgRubberlist2.Visibility = Visibility.Visible;
                dgBucketStocklist.dgBucketStocklist.Visibility = Visibility.Collapsed;
                dgBucketStocklist.dgBucketStocklist2.Visibility = Visibility.Visible;
                dgAlarmList.dgAlarmlist.Visibility = Visibility.Collapsed;
                dgAlarmList.dgAlarmlist2.Visibility = Visibility.Visible;
                dgWOProcesslist.dgWOProcesslist.Visibility = Visibility.Collapsed;
                dgWOProcesslist.dgWOProcesslist2.Visibility = Visibility.Visible;
                //Color
                AlarmMsg.bd00.Background = new SolidColorBrush(Color.FromRgb(111, 120, 129));
                AlarmMsg.bd01.Background = new SolidColorBrush(Color.FromRgb(68, 77, 86));
                dgWorkOrderlist.dgWorkOrderlist.Background = new SolidColorBrush(Color.FromRgb(68, 77, 86));
                // LM12 and LM13 are tinted as the running and waiting schedule entries. LM11 keeps
                // its default colour.
                LM12.TbColor = WoScheduleColor.Running;
                LM13.TbColor = WoScheduleColor.Waiting;

                // Shows the machine ID prefixed with '#' as the line label.
                LineNo.Text = "#" + Common.Mtd.MachineID;

                //no Rubber scale
                if (!Common.Mtd.RubberScaleExist)
                {
                    // Hidden keeps the space these areas occupy. The RubberScaleExist check
                    // further down removes that space by zeroing the grid row heights.
                    RubberScaleArea.Visibility = Visibility.Hidden;
                    CurrentRubberlist.Visibility = Visibility.Hidden;
                }

                // This reads Common.Mtd.MachineType, whereas the scale loop above reads
                // SystemSetting.MachineType. The two settings decide different parts of the
                // layout.
                if (Common.Mtd.MachineType.ToString() == "1") ShowOneStepMoreLine();


                // In high-mixer mode, columns 2, 3 and 6 of the monitor are given zero width. The
                // second-stage process columns are hidden, and HMState replaces the mixer state
                // panel. This branch wins over the automatic-control check, which is only
                // consulted when the high mixer is off.
                if (Common.Mtd.UseHighMixerControl)
                {
                    BanburyFuncButton.tbScaleBtn0.Text = "高混机";
                    dgWOProcesslist.RotateSpeed2.Visibility = Visibility.Collapsed;
                    dgWOProcesslist.Pressure2.Visibility = Visibility.Collapsed;
                    dgWOProcesslist.TurningTimes2.Visibility = Visibility.Collapsed;
                    dgWOProcesslist.RisingTime2.Visibility = Visibility.Collapsed;
                    dgWOProcesslist.FallingTime2.Visibility = Visibility.Collapsed;
                    BanburyMixer.ColumnDefinitions[0].Width = new GridLength(4, GridUnitType.Star);
                    HMState.Visibility = Visibility.Visible;
                    BanburyState.Visibility = Visibility.Collapsed;
                    BanburyMonitor.gMonitory.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.gMonitory.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.gMonitory.ColumnDefinitions[6].Width = new GridLength(0, GridUnitType.Star);
                    BanburyMonitor.tb00.Text = "高混机";
                }
                else
                {
                    //不使用密煉機
                    if (!Common.Mtd.UseAutomaticControl)
                    {
                        // Without automatic control, the mixer panels, curve tabs and mixer
                        // function row are removed. The freed width goes to columns 1 and 3 of the
                        // main grid, at 4.3 and 1.2 stars.
                        gdMain.ColumnDefinitions[1].Width = new GridLength(4.3, GridUnitType.Star);
                        gdMain.ColumnDefinitions[3].Width = new GridLength(1.2, GridUnitType.Star);
                        ScaleArea0.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                        gridFunction.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);
                        BanburyMixer.Visibility = Visibility.Collapsed;
                        BanburyFuncButton.Visibility = Visibility.Collapsed;
                        gdProdSchedule.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Star);
                        tabiCurves1.Visibility = Visibility.Collapsed;
                        tabiCurves2.Visibility = Visibility.Collapsed;
                        // Only the first two columns of the process grid (indexes 0 and 1) stay.
                        // Every column from index 2 on gets zero width and is collapsed, since
                        // they hold mixer parameters.
                        for (int i = 0; i < dgWOProcesslist.dgWOProcesslist.Columns.Count; i++)
                        {
                            if (i >= 2)
                            {
                                dgWOProcesslist.dgWOProcesslist.Columns[i].Width = new DataGridLength(0, DataGridLengthUnitType.Star);
                                dgWOProcesslist.dgWOProcesslist.Columns[i].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }

                if (!Common.Mtd.RubberScaleExist)
                {
                    // Zeroing these heights removes the rubber row and rubber function row
                    // entirely, unlike the earlier Hidden settings.
                    gdProdSchedule.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
                    gridFunction.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    tabiRubber.Visibility = Visibility.Collapsed;
                }

                // The clock loop never ends and is started with Task.Start. Each second it updates
                // the text through Dispatcher.Invoke, which blocks the loop until the UI thread
                // has applied the new time.
                task = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime _now = DateTime.Now;
                            EquipDateTime.Text = _now.ToString("yyyy/MM/dd HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                task.Start();


                // Each raise of RefreshWorkOrder reruns the full work-order and formula refresh.
                // The subscription is added once per Loaded and is never removed.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                // These tasks only call the refresh methods once. Each method starts its own
                // BackgroundWorker and returns, so the real loading happens on the worker thread.
                Task task2 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                task2.Start();

                Task task3 = new Task(() =>
                {
                    BucketStock_Refresh();
                });

                task3.Start();


                Task task4 = new Task(() =>
                {
                    Alarm_Refresh();
                });

                task4.Start();

                // Every 10 seconds the database connection is tested. DataBaseError is set to the
                // inverse of DatabaseConnectionOK, so the alarm banner bound to MachineAlarm turns
                // on while the connection is down.
                Task task6 = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }

                });

                task6.Start();
                UserName.Text = "User01";
            }
            catch (Exception ex)
            {
                // Any setup failure is shown to the user as the exception message. Steps after the
                // failing line do not run.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        private void RefreshLanguage()
        {
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }


        //刷新订单、配方信息
        private void WorkOrderSechdule_Refresh()
        {
            // Loads the work-order list on a worker thread and rebuilds the grid's collection on
            // the UI thread. It then loads the formula of the order found in state 2.
            try
            {
                // This local is captured by both lambdas. DoWork writes it inside the synchronous
                // Dispatcher.Invoke, so the value is set before RunWorkerCompleted reads it.
                string workOrderNo = string.Empty;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (send, args) =>
                {
                    AutoScale.BLL.AWS.B_MainForm bs = new AutoScale.BLL.AWS.B_MainForm();

                    DataTable dtWorkOrder = bs.GetWorkOrderListNew();

                    // With no rows, the grid keeps its previous list and workOrderNo stays empty.
                    // LoadWOFormulaData then does nothing, so the old formula lists remain too.
                    if (dtWorkOrder.Rows.Count > 0)
                    {

                        dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                        {
                            // A fresh collection is assigned here, rather than clearing the old
                            // one, so the grid is rebound on each refresh.
                            dgWorkOrderlist.ListWorkOrderDetails = new System.Collections.ObjectModel.ObservableCollection<Business.PropertyUI.WorkOrderNotify>();

                            WorkOrderNotify details = new WorkOrderNotify();
                            int totalrow = 1;
                            foreach (DataRow dr in dtWorkOrder.Rows)
                            {
                                details = new WorkOrderNotify();
                                // NO is a 1-based running row number: the first row shows "1", the
                                // second "2".
                                details.NO = totalrow.ToString();
                                details.WorkOrderNo = dr["WorkOrderNo"].ToString();
                                details.FormulaNo = dr["ProductNo"].ToString();
                                // A DBNull count or state becomes 0. A non-numeric value throws
                                // from Convert.ToInt32 and aborts DoWork.
                                details.Batch = dr["TargetBatchNum"] != DBNull.Value ? Convert.ToInt32(dr["TargetBatchNum"].ToString()) : 0;
                                details.FinishBatch = dr["BatchNum"] != DBNull.Value ? Convert.ToInt32(dr["BatchNum"].ToString()) : 0;
                                details.OrderState = dr["OrderState"] != DBNull.Value ? Convert.ToInt32(dr["OrderState"].ToString()) : 0;
                                // If several rows have OrderState 2, the last one in table order
                                // wins. For example, orders A, B and C in states 2, 1 and 2 give
                                // workOrderNo C.
                                if (details.OrderState == 2)
                                {
                                    workOrderNo = details.WorkOrderNo;
                                }
                                dgWorkOrderlist.ListWorkOrderDetails.Add(details);

                                totalrow++;
                            }


                        }));


                    }

                };
                // The formula load runs after DoWork finishes. It does its own Dispatcher.Invoke
                // calls, so it does not depend on which thread raises this event.
                bw.RunWorkerCompleted += (send, args) =>
                {
                    LoadWOFormulaData(workOrderNo);
                    bw.Dispose();
                };
                bw.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                // This catch only covers creating and starting the worker. An exception thrown
                // inside DoWork does not reach it, because BackgroundWorker passes it to
                // RunWorkerCompleted through args.Error.
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Reloads bucket stock into the shared listBucketStockNotifys on a worker thread. Results
        /// are applied on the UI thread; an empty result leaves the previous entries in place.
        /// </summary>
        private void BucketStock_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (send, args) =>
                {
                    AutoScale.BLL.AWS.B_BucketStockAdjust bs = new AutoScale.BLL.AWS.B_BucketStockAdjust();

                    DataTable dtBucketStock = bs.GetBucketStock();
                    if (dtBucketStock.Rows.Count > 0)
                    {

                        // The dispatcher of any control in this window is the window's UI thread
                        // dispatcher, so borrowing dgWorkOrderlist's works for the bucket grid as
                        // well.
                        dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                        {
                            Business.Common.SystemClass.RealTimeValue.listBucketStockNotifys.Clear();

                            BucketStockNotify details = new BucketStockNotify();

                            foreach (DataRow dr in dtBucketStock.Rows)
                            {
                                details = new BucketStockNotify();

                                details.AreaNo = dr["AreaNo"].ToString();
                                details.BucketNo = dr["BucketNo"].ToString();
                                details.MaterialNo = dr["MaterialNo"].ToString();
                                // The PartName column feeds MaterialName, and Qty2 is copied as
                                // text into MaterialStock without parsing.
                                details.MaterialName = dr["PartName"].ToString();
                                details.MaterialStock = dr["Qty2"].ToString();
                                Business.Common.SystemClass.RealTimeValue.listBucketStockNotifys.Add(details);
                            }


                        }));


                    }

                };
                bw.RunWorkerCompleted += (send, args) =>
                {
                    bw.Dispose();
                };
                bw.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Loads today's alarm log into listMachineAlarmNotifys on a worker thread. When the query
        /// returns no rows, the earlier list is kept.
        /// </summary>
        private void Alarm_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (send, args) =>
                {
                    AutoScale.BLL.B_WordBank bs = new AutoScale.BLL.B_WordBank();

                    // The window runs from today's midnight to the next midnight. It is built by
                    // formatting the date with the time fixed at 00:00:00 and parsing it back.
                    // Called at 15:20 on a given day, the range is that day 00:00 to the following
                    // day 00:00.
                    DataTable dtAlarms = bs.GetAlarmLog(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00")), "");

                    if (dtAlarms.Rows.Count > 0)
                    {

                        dgAlarmList.Dispatcher.Invoke(new Action(() =>
                        {
                            // Clearing first means the grid shows exactly the rows of this query,
                            // in the order returned.
                            Business.Common.SystemClass.RealTimeValue.listMachineAlarmNotifys.Clear();

                            AlarmNotify details = new AlarmNotify();

                            foreach (DataRow dr in dtAlarms.Rows)
                            {
                                details = new AlarmNotify();

                                details.AlarmMassage = dr["AlarmMsg"].ToString();
                                details.AlarmTime = dr["AlarmTime"].ToString();

                                Business.Common.SystemClass.RealTimeValue.listMachineAlarmNotifys.Add(details);
                            }


                        }));


                    }

                };
                bw.RunWorkerCompleted += (send, args) =>
                {
                    bw.Dispose();
                };
                bw.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Dispatches commands raised by the menu control by their code string. Unknown codes fall
        /// through the switch with no effect.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    {
                        // obj must be a WorkOrderModel or the cast throws. .Value throws
                        // InvalidOperationException when TargetBatchNum is null.
                        AutoScale.Model.WorkOrderModel TempwomodelOld = (AutoScale.Model.WorkOrderModel)obj;
                        ms.UpdateWorkOrderBatch(TempwomodelOld.WorkOrderNo, TempwomodelOld.TargetBatchNum.Value, true);
                        break;
                    }
                case "StartPacking":
                    {
                        ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                        break;
                    }
                case "TankNoChanged":
                    {

                        string WOID = string.Empty;
                        // The formula detail is refreshed for the order currently in production.
                        // It is skipped when no order number is set or ms is null.
                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                            WOID = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        if (!String.IsNullOrEmpty(WOID) && ms != null)
                        {
                            ms.UpdateFormulaDetail(WOID);
                        }
                        break;
                    }
                case "UserLogin":
                    {

                        break;
                    }
                case "WorkingParameterChanged":
                    {
                        if (ms != null)
                        {
                            // Here obj's string form is passed as the work-order number, so the
                            // sender must supply that number.
                            ms.UpdateFormulaDetail(obj.ToString());
                        }
                        break;
                    }
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        /// <summary>
        /// Unloading this window ends the whole application, which also ends the endless clock and
        /// database loops.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 一段式兩行
        /// </summary>
        private void ShowOneStepMoreLine()
        {
            string SN = Common.Mtd.ScaleType.ToString();
            bool fre = Common.Mtd.UseAutomaticControl;
            // Swaps the mixer panel and current-work-order area for their alternate versions.
            // Hidden keeps the space of the replaced panels so the alternates sit in the same
            // layout cells.
            BanburyMixer.Visibility = Visibility.Hidden;
            MBanburyMixer.Visibility = Visibility.Visible;
            CurWOArea0.Visibility = Visibility.Hidden;
            CurWOArea1.Visibility = Visibility.Visible;
        }

        #region 下拉頁面功能
        /// <summary>
        /// Fills the scale, rubber and process lists for one work order. A blank or whitespace
        /// order number makes it return without touching the lists. Each list is cleared and
        /// refilled on the UI thread via Dispatcher.Invoke, while the database reads stay on the
        /// calling thread.
        /// </summary>
        private void LoadWOFormulaData(string WorkOrderNo)
        {
            if (!string.IsNullOrWhiteSpace(WorkOrderNo))
            {
                AutoScale.BLL.AWS.B_WorkOrder _WorkOrder = new AutoScale.BLL.AWS.B_WorkOrder();
                DataTable dtWOFormula = _WorkOrder.GetWorkOrderFormula(WorkOrderNo);
                if (dtWOFormula.Rows.Count > 0)
                {
                    //秤量步驟原數量
                    dgScaleList.Dispatcher.Invoke(new Action(() =>
                    {
                        Business.Common.SystemClass.RealTimeValue.listScaleMaterialNotifys.Clear();

                        MaterialNotify list = new MaterialNotify();
                        // Rows are split by ScaleNo: above 0 goes to the scale list, exactly 0 to
                        // the rubber list, and negative values to neither. Field<int> throws on a
                        // DBNull ScaleNo, which ends the load.
                        var filterScaleTable = dtWOFormula.AsEnumerable().Where(q => q.Field<int>("ScaleNo") > 0);
                        if (filterScaleTable != null && filterScaleTable.ToList().Count > 0)
                        {
                            foreach (DataRow dr in filterScaleTable.ToList())
                            {
                                list = new MaterialNotify();
                                list.ScaleNo = dr.Field<int>("ScaleNo");
                                list.FeedingStep = dr.Field<int>("StepNo");
                                list.MaterialNo = dr.Field<string>("MaterialNo");
                                // MaterialWeight must be a decimal column for Field<decimal>.
                                // PlanValue holds its default string form, so 12.50 stays "12.50".
                                list.PlanValue = dr.Field<decimal>("MaterialWeight").ToString();
                                Business.Common.SystemClass.RealTimeValue.listScaleMaterialNotifys.Add(list);
                            }
                        }
                    }));

                    dgRubberlist.Dispatcher.Invoke(new Action(() =>
                    {
                        Business.Common.SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                        MaterialNotify list = new MaterialNotify();
                        // Same mapping as the scale list, but only rows with ScaleNo 0, the steps
                        // handled outside the automatic scales.
                        var filterScaleTable = dtWOFormula.AsEnumerable().Where(q => q.Field<int>("ScaleNo") == 0);
                        if (filterScaleTable != null && filterScaleTable.ToList().Count > 0)
                        {
                            foreach (DataRow dr in filterScaleTable.ToList())
                            {
                                list = new MaterialNotify();
                                list.ScaleNo = dr.Field<int>("ScaleNo");
                                list.FeedingStep = dr.Field<int>("StepNo");
                                list.MaterialNo = dr.Field<string>("MaterialNo");
                                list.PlanValue = dr.Field<decimal>("MaterialWeight").ToString();
                                Business.Common.SystemClass.RealTimeValue.listRubberMaterialNotifys.Add(list);
                            }
                        }
                    }));

                    //操作流程
                    AutoScale.BLL.AWS.B_Formula _Formula = new AutoScale.BLL.AWS.B_Formula();
                    // The process steps are read by work-order number, and the grid is refilled
                    // only when the table has rows.
                    DataTable dtWOProcess = _Formula.GetProcessEntryByFormula(WorkOrderNo, "");
                    WorkOrderProcessNotify WOProcess = new WorkOrderProcessNotify();
                    if (dtWOProcess != null && dtWOProcess.Rows.Count > 0)
                    {
                        int nSN = 0;
                        dgRubberlist.Dispatcher.Invoke(new Action(() =>
                        {
                            Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Clear();
                            foreach (DataRow dr in dtWOProcess.Rows)
                            {
                                WOProcess = new WorkOrderProcessNotify();
                                WOProcess.Sort = Convert.ToInt32(dr["SN"].ToString());
                                WOProcess.ProcessMassage = dr["ActionID"].ToString();
                                // Each numeric column goes through ToString and Convert. A DBNull
                                // value becomes an empty string, which makes the conversion throw.
                                WOProcess.MixingTime = Convert.ToDecimal(dr["MixingTime"].ToString());
                                WOProcess.Temperature = Convert.ToDecimal(dr["MixingTemp"].ToString());
                                WOProcess.Speed = Convert.ToDecimal(dr["RotateSpeed"].ToString());
                                WOProcess.Pressure = Convert.ToDecimal(dr["Pressure"].ToString());
                                WOProcess.TippingBucketTime = Convert.ToInt32(dr["TurningTimes"].ToString());
                                WOProcess.UpTime = Convert.ToDecimal(dr["RisingTime"].ToString());
                                WOProcess.DownTime = Convert.ToDecimal(dr["FallingTime"].ToString());
                                WOProcess.ClosingCondition = dr["ClosingConditionID"].ToString();
                                // The first row gets state 10 and rows from the third on get 0.
                                // The second row keeps WorkOrderProcessNotify's default state.
                                // ScrollLocation relies on these states to pick the row to show.
                                if (nSN == 0){ WOProcess.ProcessState = 10;  }
                                else if (nSN > 1) { WOProcess.ProcessState = 0;  }//初始虹光藍
                                Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Add(WOProcess);
                                nSN++;
                            }
                        }));
                    }


                }
            }
        }
        /// <summary>
        /// Scrolls the process grid to the most relevant step. It picks the lowest-Sort row in
        /// state 0; failing that, the lowest-Sort row in state 10; failing that, the first row.
        /// With states 10, default and 0 at Sort 1, 2 and 3, the Sort 3 row is chosen.
        /// </summary>
        public void ScrollLocation()
        {
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Count > 0)
                {
                    WorkOrderProcessNotify Theme = Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Where((WorkOrderProcessNotify w) => w.ProcessState == 0).OrderBy((WorkOrderProcessNotify o) => o.Sort).FirstOrDefault();
                    if (Theme == null)
                    {
                        Theme = Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Where((WorkOrderProcessNotify w) => w.ProcessState == 10).OrderBy((WorkOrderProcessNotify o) => o.Sort).FirstOrDefault();
                        if (Theme == null)
                            Theme = Business.Common.SystemClass.RealTimeValue.listWorkOrderProcessNotifys[0];
                    }
                    if (Theme != null)
                        dgWOProcesslist.dgWOProcesslist.ScrollIntoView(Theme);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Opens Form1 as a modal dialog. Its RubberListEvent calls ScrollLocation, so the process
        /// grid can be repositioned while the dialog is open.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Forms.Form1 form = new Forms.Form1();
            form.RubberListEvent += new Forms.Form1.RubberListArgs(ScrollLocation);
            form.ShowDialog();          
        }
        #endregion

        #region 詳細資訊
        /// <summary>
        /// Opens ManualWindow2 as a modal dialog. Any exception while creating or showing it is
        /// reported in a message box.
        /// </summary>
        private void Scale_ScaleClick(int ScaleNo)
        {
            try
            {

                ManualWindow2 manual = new ManualWindow2();
                manual.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
