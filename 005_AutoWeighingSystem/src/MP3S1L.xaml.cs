/*
 * Main window of the weighing line: it binds its controls to the shared objects in
 * SystemClass.RealTimeValue, then on load picks and hosts a machine control and starts background
 * loops. The machine control is an MSRMachine or an MSMachine, and the loops drive the clock
 * display and a database connection check. WorkOrderSechdule_Refresh reads the work order list and
 * fills up to six schedule rows. It is fired by B_MainForm.RefreshWorkOrder, by the machine
 * control's RefreshSchedule, by a Modbus custom function code and after a reset. Menu, function
 * button and key handlers forward to the machine control and B_MainForm. Because ms exists only
 * once Window_Loaded has run, most handlers check it for null first.
 */
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Configuration;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using AutoWeighingSystem.UserControls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP3S1L.xaml 的交互逻辑
    /// </summary>
    public partial class MP3S1L : Window
    {
        #region

        /// <summary>
        /// Machine control chosen in Window_Loaded. It stays null until then, which is why the
        /// handlers below test it before use.
        /// </summary>
        CustomTemplate ms;

        /// <summary>
        /// Packing scale control. It is created only when Common.Mtd.PackingScaleExist is true and
        /// stays null otherwise.
        /// </summary>
        ucPackingScale ps;
      
        #endregion

        /// <summary>
        /// Binds each panel to a live object that other code updates. Pairs such as MasterScale and
        /// WorkingMaterial1 share one object (HostRealTimeValue), so a change to it shows in both
        /// panels at once.
        /// </summary>
        public MP3S1L()
        {
            InitializeComponent();
            MasterScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            AssistantScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue;
            LiquidScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.LiquidRealTimeValue;
            WorkingMaterial3.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.LiquidRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.autoNotify;
            RubberScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            // Each of the three mixer process rows gets its own notify object, so the rows update
            // independently.
            MixerProcess1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
            LackMaterialList1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.materialStockNotify;
            dgRubberlist.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            rubberGridCurrent.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
        }

        /// <summary>
        /// Does the one-time setup: styles, language, menu and button state, then the background
        /// loops, the machine control and the event subscriptions. Any exception in this sequence
        /// stops the remaining steps and is shown in a message box.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                WO6.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Running;
                MixerProcess3.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;

                // Shows the machine id with a leading "#"; for example, an id of 3 displays as
                // "#3".
                LineNo.Text = $"#{Common.Mtd.MachineID}";

                //设置语言
                RefreshLanguage();

                //显示继电器接点状态
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                LiquidScale.ShowRelayTankValue();


                //是否有节胶称
                if (!Common.Mtd.RubberScaleExist)
                {
                    // A zero star width gives the rubber scale column no share of the space, so
                    // the other columns take it over. The controls in it are also hidden.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }

                //加载菜单
                xMenu.MenuLoad();

                //"下一个/开始"按钮
                FunBtn.SetButtonStatus();

                //实时时间
                Task t1 = new Task(() =>
                {
                    // Runs for the life of the process on a pool thread. The text is set through
                    // Dispatcher.Invoke because only the UI thread may touch the controls, and the
                    // one-second sleep makes it a clock tick.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(() =>
                        {
                            DateTime dt = DateTime.Now;
                            EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            EquipTime.Text = dt.ToString("HH:mm:ss");
                        });
                        Thread.Sleep(1000);
                    }
                });
                t1.Start();

                //刷新条
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += () =>
                {
                    // The refresh can run from whatever thread raises this event, because it
                    // changes the UI only through the dispatcher.
                    WorkOrderSechdule_Refresh();
                };
                // Fills the schedule once at start-up on a background thread, so the database
                // query does not hold up loading.
                Task t2 = new Task(() => { WorkOrderSechdule_Refresh(); });
                t2.Start();

                //监测数据连接状态
                Task t3 = new Task(() =>
                {
                    while (true)
                    {
                        // Every ten seconds the connection is tested and DataBaseError is set to
                        // the inverse of DatabaseConnectionOK. AlarmMsg is bound to MachineAlarm,
                        // so the alarm display follows this flag.
                        Common.Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !(Common.Mtd.DatabaseConnectionOK);
                        Thread.Sleep(10000);
                    }
                });
                t3.Start();

                //装载后台类
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    // The layout above reads Common.Mtd.RubberScaleExist, while this choice of
                    // machine class reads SystemClass.SystemSetting.RubberScaleExist.
                    ms = new MSRMachine();
                }
                else
                {
                    ms = new MSMachine();
                }

                // The schedule hook is attached before the control joins the visual tree.
                ms.RefreshSchedule += ms_RefreshSchedule;
                MasterScaleGrid.Children.Add(ms);

                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing scale shares MasterScaleGrid but starts collapsed. The
                    // UpdateWorkBatch subscription keeps its mixer schedule in step with batch
                    // changes made by the machine control.
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                    ms.UpdateWorkBatch += () =>
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    };
                }
                // This inner try reports a failure to subscribe to Modbus on its own.
                try
                {

                    //后台命令刷新工单显示
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // The event passes an object argument, which is why the refresh method
                        // takes an optional object parameter.
                        ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }

        }

        /// <summary>
        /// Reads header text from the current application resources each time it is called, so
        /// calling it again after a language switch relabels the headers. FindResource throws if a
        /// key is missing.
        /// </summary>
        private void RefreshLanguage()
        {
            //物料仓状态标题
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            //生产物料状态标题
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            //工作物料状态标题
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
            WorkingMaterial3.BindTitle();
            //胶料工作状态标题
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // The header style depends on the length of the translated "ActualValue" text: more
            // than 4 characters selects style s5, and otherwise s4 is used. For example, a
            // 6-character label selects s5. SetResourceReference keeps the style tracking later
            // changes to that resource.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s5");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
        }

        /// <summary>
        /// Matches the parameterless RefreshSchedule event to the refresh method.
        /// </summary>
        private void ms_RefreshSchedule() { WorkOrderSechdule_Refresh(); }

        #region 工单进度显示
        /// <summary>
        /// 更新生产流程
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // The query runs on the calling thread, and only the control updates are marshalled to
            // the UI thread. Errors are written to the mission log rather than shown, because
            // callers include background threads.
            try
            {
                B_MainForm bll = new B_MainForm();
                DataTable dt = bll.GetWorkOrderList();
                // Caps the rows shown at six: 9 work orders show 6, and 4 show 4. This requires
                // WoSchedule to hold at least len child controls.
                int len = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Blanks every row first, so rows left over from a longer earlier list are
                    // cleared when the list shrinks.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }
                    for (int i = 0; i < len; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // State 3 shows as finished, 2 as running and 1 as waiting. Any other
                        // value leaves the row's previous colour in place.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                wo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                wo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                wo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }
                        wo.BindData();
                    }

                }));
                // Keeps the packing scale's mixer schedule in step with the list just shown.
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.mission);
            }


        }
        #endregion

        #region 菜单相关事件
        /// <summary>
        /// Dispatches on the menu code. Unknown codes do nothing, and this method catches no
        /// exceptions.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            WorkOrderModel m;
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    m = (WorkOrderModel)obj;
                    // Here obj must be a WorkOrderModel whose TargetBatchNum has a value, because
                    // .Value is read directly.
                    ms.UpdateWorkOrderBatch(m.WorkOrderNo, m.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo,false);
                    break;
                case "TankNoChanged":
                    // The formula detail is reloaded only when a current work order number exists
                    // and the machine control has been created.
                    string wono = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wono = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wono) && ms != null)
                    {
                        ms.UpdateFormulaDetail(wono);
                    }
                    break;
                case "UserLogin":
                    // A new login can change what the button and the relay tank values show, so
                    // both are redrawn.
                    FunBtn.SetButtonStatus();//刷新“下一个/开始”的状态
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    LiquidScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // The menu passes the work order number as obj, and its string form is
                        // forwarded.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;

            }


        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // Only the headers set in code need redoing here.
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        #endregion


        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the whole application.
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // The question text is resource A600 followed by "?", and A601 is the caption.
                // Only a Yes answer goes on to the reset.
                if (MessageBox.Show(Application.Current.FindResource("A600") + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                    if (ms != null)
                    {
                        // The reset runs before the refresh, so the schedule shows the state left
                        // after the reset.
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.operation);
            }
        }

        /// <summary>
        /// Does nothing until the machine control exists.
        /// </summary>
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
                // Machine type "1", labelled as the central feeding station, skips this whole
                // action.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")//中央下料站
                    return;

                B_MainForm bll = new B_MainForm();
                // The first row of this result is the work order that will be moved ahead of the
                // current one.
                System.Data.DataTable dr = bll.GetNextWorkOrder();
                string wono = string.Empty;
                string wono_Insert = string.Empty;
                int sortID = 0;

                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wono = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(wono))
                { MessageBox.Show(Application.Current.FindResource("A597").ToString()); return; }
                if (!(dr.Rows.Count > 0))
                { MessageBox.Show(Application.Current.FindResource("A596").ToString()); return; }
                wono_Insert = dr.Rows[0]["WorkOrderNo"].ToString();
                // SortID must parse as an integer; if it does not, the exception is shown by the
                // catch below.
                sortID = int.Parse(dr.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ms != null)
                {
                    // The current order's batch count is updated first with the flag false, and
                    // then the sort ids are swapped. The success message appears only when ms
                    // exists.
                    ms.UpdateWorkOrderBatch(wono, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    bll.UpdateSortIDForChaDan(wono, wono_Insert, sortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Ends the current work order after its current batch by setting both its live batch
        /// target and its stored target to that number. For example, if batch 5 is in progress, the
        /// target becomes 5.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")//中央下料站
                    return;

                string wono = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wono = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(wono))
                { MessageBox.Show(Application.Current.FindResource("A597").ToString()); return; }
                int batch = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm bll = new B_MainForm();
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(wono, batch, true);
                    // The stored target is written as the string form of the current batch.
                    bll.UpdateTargetBatchNum(wono, batch.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// F8 opens a modal manual barcode window whose completion event feeds
        /// ms.ManualBarcode_DataReceived. Other keys are ignored.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode m = new ManualBarcode();
                        m.manualBarcodeComplete += new ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                        m.ShowDialog();
                    }
                    break;
                default:
                    break;
            }
        }



    }
}
