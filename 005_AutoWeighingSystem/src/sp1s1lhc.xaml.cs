/*
 * Main operator window for one weighing line with a high mixer and an optional low mixer. The
 * constructor binds each panel to a shared notify object in SystemClass.RealTimeValue, so the
 * display follows whatever updates those objects. Window_Loaded adapts the layout to the Mtd
 * flags, starts the background clock and database-check loops, and hosts a machine process control
 * chosen by Mtd.UseLowMixerControl in the field ms. It also routes every work-order refresh source
 * into WorkOrderSechdule_Refresh. Menu and function-button handlers pass operator actions on to ms
 * and to B_MainForm, so they only act on the machine once Window_Loaded has assigned ms.
 */
using AutoWeighingSystem.Business.Common.SystemClass;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Common;
using AutoWeighingSystem.Business.CustomMachine;
using System.Collections.Concurrent;
using System.Data;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.UserControls;
using System.Threading;
using System.Threading.Tasks;
using System.Configuration;
using static AutoWeighingSystem.UserControls.uc;
using System.ComponentModel;
using AutoScale.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1LHC.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1LHC : Window
    {

        // 硬件设备连接控制
        private CustomTemplate ms = null;

        /// <summary>
        /// Connects the named controls to the shared real-time objects; nothing here talks to
        /// hardware or the database.
        /// </summary>
        public SP1S1LHC()
        {
            // Must run first, because the named elements used below only exist after the XAML has
            // been loaded.
            InitializeComponent();

            

            // Each panel gets its own notify object as DataContext, so its XAML bindings resolve
            // against that object's properties.
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
            SystemScaleFeedState.DataContext = SystemClass.RealTimeValue.systemParametersNotify;
            rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            //高料门状态栏数据绑定
            HighMixer.SetBinding(ucHighLowMixer_H.xControlState, new Binding("MixerControlMode") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            // The high mixer's set-point values come from processNotify.CurrentProcess and its
            // measured values from mixerRealTimeParameterNotify. A binding Source is read once,
            // here, so replacing the CurrentProcess object later leaves these bindings on the old
            // instance.
            HighMixer.SetBinding(ucHighLowMixer_H.xHighMixerRunning, new Binding("HighMixerRunning") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = SystemClass.RealTimeValue.processNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xFormulaNo, new Binding("FormulaNo") { Source = SystemClass.RealTimeValue.processNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = SystemClass.RealTimeValue.processNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xBatch, new Binding("Batch") { Source = SystemClass.RealTimeValue.processNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            HighMixer.SetBinding(ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            HighMixer.SetBinding(ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xActTime, new Binding("Time") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            HighMixer.SetBinding(ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });

            //高料门炼胶工工艺绑定
            HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1 });
            // Each of the three process rows shows the Sort and ProcessMassage of its own
            // workOrderProcessNotify object, pairing 1 with 1, 2 with 2 and 3 with 3.
            HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1 });
            HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2 });
            HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2 });
            HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3 });
            HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3 });

            //低料门状态栏数据绑定
            this.LowMixer.SetBinding(ucHighLowMixer_L.xControlState, new Binding("MixerControlMode") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            // The low mixer panel reads the same mixerStateNotify object as the high mixer, using
            // the Low-prefixed properties.
            this.LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerRunning, new Binding("LowMixerRunning") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            // Low mixer process and batch data come from processLowNotify, which is separate from
            // the high mixer's processNotify.
            this.LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = SystemClass.RealTimeValue.processLowNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processLowNotify.CurrentProcess });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processLowNotify.CurrentProcess });
            // Low mixer actual values share mixerRealTimeParameterNotify with the high mixer and
            // are told apart by the Low prefix on the property names.
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActTemp, new Binding("LowTemperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActTime, new Binding("LowTime") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActCurrent, new Binding("LowCurrent") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });


        }

        /// <summary>
        /// Runs once, when the window has loaded. Any exception in the outer try skips all later
        /// steps and is shown to the operator.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;
                LM13.TbStyle = UserControlStyles.DownSide;
                // The line number shows as "#" followed by the machine id, for example "#3".
                LineNo.Text = "#" + Mtd.MachineID;
                RefreshLanguage();
                // Without a rubber scale, column 0 and rows 1 and 2 shrink to zero, column 2 gets
                // a one-star share, and both rubber scale controls are hidden.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    ScaleArea.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;                    
                }
                // Builds the menu before the function buttons read their state.
                xMenu.MenuLoad();
                
                //工单刷新状态
                FunBtn.SetButtonStatus();

                //时钟刷新
                Task TimeRefresh = new Task(() =>
                {
                    // Infinite loop on a thread-pool task. Each pass updates the date and time
                    // through the dispatcher, because WPF elements may only be touched on the UI
                    // thread.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime d = DateTime.Now;
                            EquipDate.Text = d.ToString("yyyy/MM/dd");
                            EquipTime.Text = d.ToString("HH:mm:ss");
                        }));
                        // The one-second sleep sets the refresh rate. Time spent in Invoke adds to
                        // it, so updates drift slightly, but each one shows the current time.
                        Thread.Sleep(1000);
                    }
                });
                TimeRefresh.Start();

                //工单计划表
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    // The handler runs on whichever thread raises the static event. That is fine
                    // because WorkOrderSechdule_Refresh marshals its own UI work.
                    WorkOrderSechdule_Refresh();
                });

                // The first schedule load runs in a background task, so the database query does
                // not hold up the window's loading.
                Task WorkOrderScheduleLoad = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                WorkOrderScheduleLoad.Start();

                //数据库连接判断
                Task DatabaseConnectedJudeg = new Task(() =>
                {
                    // Every 10 seconds, tests the database connection and sets the DataBaseError
                    // alarm flag to the opposite of Mtd.DatabaseConnectionOK.
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                DatabaseConnectedJudeg.Start();


                //添加称量界面
                if(Mtd.UseLowMixerControl)
                    ms = new LM_SSRMachineProcessControl();
                else
                    ms = new HM_SSRMachineProcessControl();

                // Subscribes before the control is added, so the machine control can ask for a
                // schedule refresh at any time.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                // The chosen process control is placed inside the master scale area.
                MasterScaleGrid.Children.Add(ms);

                //初始化 MODBUS 对象
                try
                {
                    // WorkOrderSechdule_Refresh takes an optional object, so it can serve directly
                    // as the Modbus handler. The inner try keeps a failure here from skipping the
                    // low mixer layout step below.
                    if (Mtd.UseModbusInterface)
                    {
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);                        
                   }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                //HM301/HM601 无低料门控制
                if (!Mtd.UseLowMixerControl)
                {
                    // Hides column 2 and the low mixer panel when the chosen control has no low
                    // mixer handling.
                    gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    LowMixer.Visibility = Visibility.Collapsed;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region Refresh Language
        /// <summary>
        /// Reads localized texts from application resources. FindResource throws for a missing key,
        /// and the caller's catch then handles it. Called on load and after every language change.
        /// </summary>
        private void RefreshLanguage()
        {

            //缺料列表标题
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            // Sets the headers of the lacking-material list.
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();


            //加工物料
            WorkingMaterial1.BindTitle();


            //母料处理
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();//物料名称
            // Sets the three rubber list headers.
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();//称量设定值
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();//称量实际值

            // A header longer than four characters switches to style s4, and a shorter one to s3.
            // For example, a five-character "ActualValue" text picks s4.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {//称量实际值字符串比较长，采用另一种字体样式
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
            }


        }
        #endregion Refresh Language

        /// <summary>
        /// Forwards the machine control's RefreshSchedule event to the shared schedule refresh.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Rebuilds the schedule panel from B_MainForm.GetWorkOrderList. It is called from
        /// background tasks, the static event, Modbus and the machine control, so the query runs on
        /// the caller's thread and only the control updates go through the dispatcher.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetWorkOrderList();
                

                // Caps the display at six rows. For example, 9 rows show 6, and 3 rows fill slots
                // 1 to 3 while slots 4 to 6 stay blank. Every child of WoSchedule is cast to
                // ucWoSchedule, and at least k children are needed.
                int k = dt.Rows.Count > 6 ?  6: dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                    {



                        // First blanks every slot, so rows left over from a longer earlier list
                        // disappear.
                        for (int i = 0; i < WoSchedule.Children.Count; i++)
                        {
                            ucWoSchedule x = (ucWoSchedule)WoSchedule.Children[i];
                            x.C0Text = string.Empty;
                            x.C1Text = string.Empty;
                            x.C2Text = string.Empty;
                            x.BindData();
                        }

                        // Fills slot i with its 1-based position, the work order number and the
                        // batch count from row i.
                        for (int i = 0; i < k; i++)
                        {
                            ucWoSchedule x = (ucWoSchedule)WoSchedule.Children[i];
                            x.C0Text = (i + 1).ToString();
                            x.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                            x.C2Text = dt.Rows[i]["BatchNum"].ToString();
                            // OrderState 3, 2 and 1 map to Finished, Running and Waiting. Any
                            // other value leaves TbColor unchanged, and the clearing loop above
                            // does not reset it.
                            switch (dt.Rows[i]["OrderState"].ToString())
                            {
                                case "3":
                                    x.TbColor = WoScheduleColor.Finished;
                                    break;
                                case "2":
                                    x.TbColor = WoScheduleColor.Running;
                                    break;
                                case "1":
                                    x.TbColor = WoScheduleColor.Waiting;
                                    break;
                            }
                            x.BindData();
                        }
                    }));

            }
            catch (Exception ex)
            {
                // Errors are only logged. If the query fails, the panel keeps its previous
                // contents.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OP_DataGrid_WorkOrderScheduleList);
            }
        }

        /// <summary>
        /// Handles menu actions by MenuCode. Codes not listed here are ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                //当工单配置已经生成后， 生成的工单在运行中修改了批数
                case "WoBatchChanged":
                    // obj must be a WorkOrderModel here. TargetBatchNum is nullable, and Value
                    // throws when it is empty.
                    WorkOrderModel Wom = (WorkOrderModel)obj;

                    // Sends the new target batch count of the edited work order to the machine
                    // control, with true as the third argument.
                    ms.UpdateWorkOrderBatch(Wom.WorkOrderNo, Wom.TargetBatchNum.Value, true);                    
                    break;

                //当工单配置已经生成后， 生成的工单在运行中修改了料号
                case "TankNoChanged":

                    // TankNo holds the current work order number, and UpdateFormulaDetail is only
                    // called when it is non-empty and ms exists.
                    string TankNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        TankNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(TankNo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(TankNo);
                    }
                    break;

                //用户登录 或 注销
                case "UserLogin":
                    // Button availability depends on the logged-in user, so it is recomputed on
                    // login and logout.
                    FunBtn.SetButtonStatus();
                    //重新设置   手动暂停按钮状态
                    break;

                //重新加载工艺参数
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // obj is passed to the machine control as a string.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;

                //喷条填充流程
                case "HelixFillRun":
                    // Opens the dialog modally, so this handler waits until it is closed.
                    WindowR w = new WindowR();
                    w.ShowDialog();
                    break;

                //吸胶时间设置
                case "SuctionSetting":
                    // Also modal, like the dialog above.
                    WindowS ww = new WindowS();
                    ww.ShowDialog();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Re-applies the localized texts after the language changes.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }


        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }


        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing this window ends the whole application, including the endless background
            // loops.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Asks for confirmation and resets the machine control only on Yes. Errors are logged
        /// under OP_Reset and are not shown.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                MessageBoxResult MessResult = MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(),
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MessResult == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
                    }

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OP_Reset);
            }
        }

        /// <summary>
        /// Toggles between automatic and manual mode through the machine control, and does nothing
        /// before ms is set.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }

        /// <summary>
        /// Swaps the next queued work order in front of the current one. The first row of
        /// GetNextWorkOrder is taken as the next order, and its SortID must parse as an integer.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // Skipped when the MachineType setting is "1". A missing setting makes ToString
                // throw, and the catch shows the message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                B_MainForm b = new B_MainForm();
                DataTable Tb = b.GetNextWorkOrder();
                string CurWorkOrder = string.Empty, NextWorkOrder = string.Empty;
                int NextSortID = 0;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    CurWorkOrder = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                // Stops with a message when there is no current work order, or when no next order
                // exists.
                if (string.IsNullOrEmpty(CurWorkOrder))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());//当前没有工单可换诊。
                    return;
                }
                if (Tb.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());//没有可换单的工单。
                    return;
                }
                NextWorkOrder = Tb.Rows[0]["WorkOrderNo"].ToString();
                NextSortID = int.Parse(Tb.Rows[0]["SortID"].ToString());

                // Answering No cancels the swap before anything is changed.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;


                if (ms != null)
                {
                    // Updates the machine control first, using the current batch and false, and
                    // then writes the new sort order to the database. If the database call throws,
                    // the machine control has already been changed.
                    ms.UpdateWorkOrderBatch(CurWorkOrder, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    b.UpdateSortIDForChaDan(CurWorkOrder, NextWorkOrder, NextSortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());//换单完成通知：已经恢复当前工单至第一个下料剩余时间的电锁料前处。
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets the target batch count of the current work order to the batches already made, both
        /// in the machine control and in the database. For example, with CurrentBatch 4 the target
        /// becomes 4.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                // Same MachineType gate as the swap handler above.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string WorkOrderStr = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    WorkOrderStr = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(WorkOrderStr))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());//当前没有工单可换诊。
                    return;
                }
                int k = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm b = new B_MainForm();
                if (ms != null)
                {
                     ms.UpdateWorkOrderBatch(WorkOrderStr, k, true);
                     // The database call receives the batch count as a string, while the machine
                     // control gets the int.
                     b.UpdateTargetBatchNum(WorkOrderStr, k.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());//换单完成通知：已经恢复当前工单至第一个下料剩余时间的电锁料前处。
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 混炼机复位
        /// </summary>
        private void HighMixer_HMixerReset()
        {
            // High mixer reset, confirmed the same way as the system reset. Errors are logged
            // under OP_Reset.
            try
            {
                MessageBoxResult MessResult = MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(),
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MessResult == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        // Only runs once the machine control exists.
                        ms.OnMixerReset();
                    }

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OP_Reset);
            }
        }

        /// <summary>
        /// Low mixer reset, following the same confirm, call and log pattern as the high mixer
        /// reset.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                MessageBoxResult MessResult = MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(),
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MessResult == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        // Passes the reset to the machine control's low mixer handling.
                        ms.OnLowMixerReset();
                    }

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OP_Reset);
            }
        }


    }
}
