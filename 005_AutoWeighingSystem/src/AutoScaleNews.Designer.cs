using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Configuration;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Forms;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.UserControls2;
using AutoWeighingSystem.WindowClass;
using UserAuthority.Model;
using UserAuthority.BLL;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using System.Data;
using System.Windows.Controls.Primitives;
using AutoScale.Model;
using System.Threading.Tasks;
using System.Threading;
using System.Collections;
using System.Collections.ObjectModel;
using CustomControl;
using System.ComponentModel;
using AutoWeighingSystem.Business.Common;
using System.ServiceProcess;
using DeviceService;
using MQTTJsonFormat;
using MWS = MQTTJsonFormat.MWS;
using WoSchedule = MQTTJsonFormat.WoSchedule;
using Common;

namespace AutoWeighingSystem
{
    /// <summary>
    /// AutoScaleNews.xaml 的交互逻辑
    /// </summary>
    public partial class AutoScaleNews : BaseWindow
    {
        private B_Api UserApi = null;
        private UserControls.ucPackingScale ps;
        private Business.CustomMachine.CustomTemplate ms = null;
        LEDBoard ledBoard = null;
        public AutoScaleNews()
        {
           
            InitializeComponent();
            RealTimeSoftDogValue.RealTimeSoftDogNotify.isInitLoad = true;
            EncryptDogMtd emtd = new EncryptDogMtd();
            emtd.AppEncryptDogCheck();
            this.SoftDogState.DataContext = RealTimeSoftDogValue.RealTimeSoftDogNotify;
            this.FunBtn.DataContext = RealTimeValue.systemParametersNotify;
            this.FunBtn.pccSRun.DataContext = RealTimeValue.systemParametersNotify;
            this.FunBtn.pccSRun.ccClick += PccSRun_ccClick;
            this.FunBtn.pccSRun.ccRunStateChange += PccSRun_ccRunStateChange;
            this.FunBtn.ClickReset += FunBtn_ClickReset;
            this.FunBtn.ClickChaDan += FunBtn_ClickChaDan;
            this.FunBtn.ClickKanDan += FunBtn_ClickKanDan;
            this.FunBtn.AutoManualMode += FunBtn_AutoManualMode;
            this.BanburyFuncButton.DataContext = RealTimeValue.mixerStateNotify;
            this.BanburyFuncButton.pccMixRun.DataContext = RealTimeValue.MixerParametersNotify;
            this.BanburyFuncButton.pccMixRun.ccClick += PccMixRun_ccClick;
            this.BanburyFuncButton.ClickReset += BanburyFuncButton_ClickReset;
            this.BindmixerProcess();
            this.MixerImage.DataContext = RealTimeValue.currentProductionNotify;
            this.RubberFuncButton.DataContext = RealTimeValue.autoRubberNotify;
            this.RubberScale.DataContext = RealTimeValue.currentRubberNotify;
            this.LM11.DataContext = RealTimeValue.materialNotify1;
            this.LM12.DataContext = RealTimeValue.materialNotify2;
            this.LM13.DataContext = RealTimeValue.materialNotify3;
            CurrentNotifyBind();

            this.dgScaleList.ListScaleDetails = RealTimeValue.listScaleMaterialNotifys;
            this.dgRubberlist.ListRubberDetails = RealTimeValue.listRubberMaterialNotifys;
            this.dgBucketStocklist.ListBucketStockDetails = RealTimeValue.listBucketStockNotifys;
            this.dgAlarmList.ListMachineAlarmDetails = RealTimeValue.listMachineAlarmNotifys;
            this.dgWOProcesslist.ListWOProcessDetails = RealTimeValue.listWorkOrderProcessNotifys;
            this.AlarmMsg.DataContext = RealTimeValue.MachineAlarm;
        }
        #region Baseclass
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                List<CustomControl.ccAutoScale> listAutoScale = new List<CustomControl.ccAutoScale>();
                listAutoScale.Add(this.HostScale);
                listAutoScale.Add(this.DeputyScale);
                listAutoScale.Add(this.LiquidScale);

                string MachineType = SystemClass.SystemSetting.MachineType;

                for (int i = 0; i < SystemClass.SystemSetting.ScaleType.Length; i++)
                {
                    if (SystemClass.SystemSetting.ScaleType[i] == 'P')
                    {
                        listAutoScale[i].PorL = true;

                        if (MachineType == "1" || MachineType == "0")
                        {
                            if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                            {
                                listAutoScale[i].MiddleScale = Visibility.Hidden;
                            }
                            else
                            {
                                listAutoScale[i].MiddleScale = Visibility.Collapsed;
                            }
                        }
                        else if (MachineType == "2" || MachineType == "3")
                        {
                            listAutoScale[i].MiddleScale = Visibility.Visible;
                        }


                        if (SystemClass.SystemSetting.BlankingWay[i] == 'Y' && !SystemClass.SystemSetting.FanSupplySystem)
                        {
                            listAutoScale[i].MiddleBlower = Visibility.Collapsed;
                            listAutoScale[i].GMRowSpan = 4;
                        }
                    }
                    else if (SystemClass.SystemSetting.ScaleType[i] == 'L')
                    {
                        listAutoScale[i].PorL = false;

                        if (MachineType == "1" || MachineType == "0")
                        {
                            if (SystemClass.SystemSetting.liquidSection)
                            {
                                listAutoScale[i].MiddleScale = Visibility.Visible;
                            }
                            else
                            {
                                listAutoScale[i].MiddleScale = Visibility.Collapsed;
                            }
                        }
                        else if (MachineType == "2" || MachineType == "3")
                        {
                            listAutoScale[i].MiddleScale = Visibility.Visible;
                        }

                        listAutoScale[i].MiddleBlower = Visibility.Collapsed;
                        listAutoScale[i].GMRowSpan = 4;
                    }

                    if (SystemClass.SystemSetting.ScaleType.Length == 1)
                    {
                        if (listAutoScale[i].MiddleScale == Visibility.Visible)
                        {
                            listAutoScale[i].GBColumn = new GridLength(0.8, GridUnitType.Star);
                            listAutoScale[i].GBColumn1 = new GridLength(1.4, GridUnitType.Star);
                        }
                        else
                        {
                            listAutoScale[i].GBColumn = new GridLength(0.5, GridUnitType.Star);
                            listAutoScale[i].GBColumn1 = new GridLength(2, GridUnitType.Star);
                        }
                    }

                    if (listAutoScale[i].MiddleScale == Visibility.Collapsed)
                    {
                        listAutoScale[i].GMRow = new GridLength(0, GridUnitType.Star);
                        listAutoScale[i].GMRow1 = new GridLength(0, GridUnitType.Star);
                    }
                }

                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0.4, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[5].Width = new GridLength(0.4, GridUnitType.Star);
                        break;
                    case 3:
                        this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        this.ScaleArea.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                this.HostScale.DataContext = RealTimeValue.HostRealTimeValue;
                this.DeputyScale.DataContext = RealTimeValue.DeputyRealTimeValue;
                this.LiquidScale.DataContext = RealTimeValue.LiquidRealTimeValue;

                /*配方原材料信息显示区域*/
                this.ucCurrentWorkOrderHead.gHead.Visibility = Visibility.Collapsed;
                this.ucCurrentWorkOrderHead.gHead2.Visibility = Visibility.Visible;
                this.ucCurrentWorkOrder.gCol.Visibility = Visibility.Collapsed;
                this.ucCurrentWorkOrder.gCol2.Visibility = Visibility.Visible;
                this.ucRubberWorkOrder.gCol.Visibility = Visibility.Collapsed;
                this.ucRubberWorkOrder.gCol2.Visibility = Visibility.Visible;
                this.ucBanburyWorkOrder.gCol.Visibility = Visibility.Collapsed;
                this.ucBanburyWorkOrder.gCol2.Visibility = Visibility.Visible;
                this.RubberScale.lblStepNo.Visibility = Visibility.Collapsed;
                this.RubberScale.brStepNo.Visibility = Visibility.Collapsed;
                this.RubberScale.nlblStepNo.Visibility = Visibility.Visible;
                this.RubberScale.nbrStepNo.Visibility = Visibility.Visible;
                this.BanburyMonitor.gMonitory1.Visibility = Visibility.Collapsed;
                this.BanburyMonitor.gMonitory2.Visibility = Visibility.Visible;

                /*原材料信息显示区域*/
                this.ucCurrentRubberListHead.gHead.Visibility = Visibility.Collapsed;
                this.ucCurrentRubberListHead.gHead2.Visibility = Visibility.Visible;
                this.LM11.gCol.Visibility = Visibility.Collapsed;
                this.LM11.gCol2.Visibility = Visibility.Visible;
                this.LM12.gCol.Visibility = Visibility.Collapsed;
                this.LM12.gCol2.Visibility = Visibility.Visible;
                this.LM13.gCol.Visibility = Visibility.Collapsed;
                this.LM13.gCol2.Visibility = Visibility.Visible;
                /*功能菜单区域*/
                this.dgWorkOrderlist.dgWorkOrderlist.Visibility = Visibility.Collapsed;
                this.dgWorkOrderlist.dgWorkOrderlist2.Visibility = Visibility.Visible;
                this.dgScaleList.dgScaleList.Visibility = Visibility.Collapsed;
                this.dgScaleList.dgScaleList2.Visibility = Visibility.Visible;
                this.dgRubberlist.dgRubberlist.Visibility = Visibility.Collapsed;
                this.dgRubberlist.dgRubberlist2.Visibility = Visibility.Visible;
                this.dgBucketStocklist.dgBucketStocklist.Visibility = Visibility.Collapsed;
                this.dgBucketStocklist.dgBucketStocklist2.Visibility = Visibility.Visible;
                this.dgAlarmList.dgAlarmlist.Visibility = Visibility.Collapsed;
                this.dgAlarmList.dgAlarmlist2.Visibility = Visibility.Visible;
                this.dgWOProcesslist.dgWOProcesslist.Visibility = Visibility.Collapsed;
                this.dgWOProcesslist.dgWOProcesslist2.Visibility = Visibility.Visible;
                this.AlarmMsg.bd00.Background = new SolidColorBrush(Color.FromRgb(111, 120, 129));
                this.AlarmMsg.bd01.Background = new SolidColorBrush(Color.FromRgb(68, 77, 86));

                this.LineNo.Text = "#" + Common.Mtd.MachineID;
                if (!Common.Mtd.RubberScaleExist)
                {
                    this.RubberScaleArea.Visibility = Visibility.Hidden;
                    this.CurrentRubberlist.Visibility = Visibility.Hidden;
                }

                if (Common.Mtd.MachineType.ToString() == "1")//单阶双线
                {
                    this.ShowOneStepMoreLine();
                }
                //是否设置为高混机
                if (Common.Mtd.UseHighMixerControl)
                {
                    this.BanburyFuncButton.tbScaleBtn0.Text = "高混机";

                    this.dgWOProcesslist.RotateSpeed2.Visibility = Visibility.Collapsed;
                    this.dgWOProcesslist.Pressure2.Visibility = Visibility.Collapsed;
                    this.dgWOProcesslist.TurningTimes2.Visibility = Visibility.Collapsed;
                    this.dgWOProcesslist.RisingTime2.Visibility = Visibility.Collapsed;
                    this.dgWOProcesslist.FallingTime2.Visibility = Visibility.Collapsed;

                    this.BanburyMixer.ColumnDefinitions[0].Width = new GridLength(4.0, GridUnitType.Star);

                    this.HMState.Visibility = Visibility.Visible;
                    this.MixerState.Visibility = Visibility.Collapsed;

                    this.BanburyMonitor.gMonitory2.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    this.BanburyMonitor.gMonitory2.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                    this.BanburyMonitor.gMonitory2.ColumnDefinitions[6].Width = new GridLength(0, GridUnitType.Star);


                    this.BanburyMonitor.ntb00.Text = "高混机";
                    this.ucBanburyWorkOrder.ntb10.Text = "高混机";

                    if (Common.Mtd.UseLowMixerControl)
                    {
                        this.HMState.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    //是否使用自动配料
                    if (!Common.Mtd.UseAutomaticControl)
                    {

                        this.gdMain.ColumnDefinitions[1].Width = new GridLength(4.3, GridUnitType.Star);
                        this.gdMain.ColumnDefinitions[3].Width = new GridLength(1.2, GridUnitType.Star);

                        gridFunction.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Star);

                        this.BanburyMonitor.Visibility = Visibility.Collapsed;
                        this.MixerState.Visibility = Visibility.Collapsed;
                        this.BanburyFuncButton.Visibility = Visibility.Collapsed;
                        this.gdProdSchedule.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Star);
                        this.tabiWOProcess.Visibility = Visibility.Collapsed;
                        this.tabiCurves1.Visibility = Visibility.Collapsed;
                        this.tabiCurves2.Visibility = Visibility.Collapsed;
                        this.tabiAlarm.IsSelected = true;
                        for (int i = 0; i < this.dgWOProcesslist.dgWOProcesslist.Columns.Count; i++)
                        {
                            if (i >= 2)
                            {
                                this.dgWOProcesslist.dgWOProcesslist.Columns[i].Width = new DataGridLength(0d, DataGridLengthUnitType.Star);
                                this.dgWOProcesslist.dgWOProcesslist.Columns[i].Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    else
                    {
                        if (Common.Mtd.HighMixerORBanburyMixer == 2)
                        {
                            this.BanburyState.Visibility = Visibility.Visible;
                            this.MixerState.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                
                //是否有原材料电子称
                if (!Common.Mtd.RubberScaleExist)
                {
                    this.gdProdSchedule.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
                    this.gridFunction.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    this.tabiRubber.Visibility = Visibility.Collapsed;
                }

                Task task = new Task(() => {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            this.EquipDateTime.Text = dt.ToString("yyyy/MM/dd HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                task.Start();

                /*产出配料实绩*/
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() => {
                    WorkOrderSechdule_Refresh();
                });
                Task task1 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh(null);
                });
                task1.Start();
                /*产出仓储信息*/
                Task task2 = new Task(() =>
                {
                    BucketStock_Refresh();
                });
                task2.Start();
                Task task3 = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                task3.Start();

                InitLoadPLC();

                if (ms != null) ledBoard = new LEDBoard();
                WorkOrderProcessNotify.ProcessStateChange += new WorkOrderProcessNotify.ProcessStateArgs(ScrollLocation);

                /*用户权限*/
                UserApi = new B_Api();
                UserApi.SetFormAuthCheckDelegentEvent(SetFormAuth);
                UserApi.SetFormAuthInitDelegentEvent(SetFormAuth);
                this.xMenu.VLoginUser.Visibility = Visibility.Hidden;
                this.xMenu.MenuLoad();
                this.xMenu.MenuClickDeleg += OnMenuClickEvent;
                #region ICMQTT
                if (SystemSetting.IsSendMQTT)
                {
                    SendMQTT();
                }
                #endregion ICMQTT
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 绑定单阶双线示意图
        /// </summary>
        private void ShowOneStepMoreLine()
        {
            string ScaleType = Common.Mtd.ScaleType.ToString();
            bool automathicControl = Common.Mtd.UseAutomaticControl;

            this.BanburyMixer.Visibility = Visibility.Hidden;
            this.MBanburyMixer.Visibility = Visibility.Visible;

        }
        #endregion
        #region Control
        /// <summary>
        /// PLC初始化
        /// </summary>
        private void InitLoadPLC()
        {
            try
            {
                #region 现有的PLC通讯服务加载
                if (Common.Mtd.CommType == "0")
                {
                    //高混机加载方式（先判断，才判断其它设备）
                    if (Common.Mtd.UseHighMixerControl)
                    {
                        if (SystemClass.SystemSetting.MachineType == "0")
                        {
                            //低混机
                            if (Common.Mtd.UseLowMixerControl)
                                ms = new LM_SSRMachineProcessControl();
                            else
                                //高混机 
                                ms = new HM_SSRMachineProcessControl();
                        }
                    }
                    //自动配料
                    else if (Common.Mtd.UseAutomaticControl)
                    {
                        if (SystemClass.SystemSetting.MachineType == "0")
                        {
                            if (SystemClass.SystemSetting.liquidSection)
                            {
                                ms = new SP_ML_RMachineProcessControl();
                            }
                            else
                            {
                                ms = new SSRMachineProcessControl();
                            }
                        }
                        else if (SystemClass.SystemSetting.MachineType == "2")
                        {
                            ms = new ProcessControl();
                        }
                    }
                    else if (Common.Mtd.RubberScaleExist)
                    {
                        if (SystemClass.SystemSetting.MachineType == "0")
                        {
                            if (SystemClass.SystemSetting.liquidSection)
                            {
                                ms = new SP_ML_RMachine();
                            }
                            else
                            {
                                ms = new SSRMachine();
                            }
                        }
                        else if (SystemClass.SystemSetting.MachineType == "2")
                        {
                            ms = new MSRMachine();
                        }
                    }
                    else
                    {
                        if (SystemClass.SystemSetting.MachineType == "0")
                        {
                            if (SystemClass.SystemSetting.liquidSection)
                            {
                                ms = new SP_ML_Machine();
                            }
                            else
                            {
                                ms = new SSMachine();
                            }
                        }
                        else if (SystemClass.SystemSetting.MachineType == "1")
                        {
                            ms = new SP_MLML_Machine();
                        }
                        else if (SystemClass.SystemSetting.MachineType == "2")
                        {
                            ms = new MSMachine();

                        }
                    }
                }
                #endregion

                if (ms != null)
                {
                    ms.RefreshSchedule += ms_RefreshSchedule;
                    ms.EProStart += ct_EProStart;
                    ms.EProBatchUpt += ct_EProBatchUpt;
                    ms.EProEnd += ct_EProEnd;
                    ms.RefreshBucketStock += BucketStock_Refresh;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void PccSRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ms != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.ON:
                            if (RealTimeValue.systemParametersNotify.rEnable)
                            {
                                RealTimeValue.systemParametersNotify.rEnable = false;

                                if (RealTimeValue.MachineAlarm.LiquidStressShortage) { RealTimeValue.systemParametersNotify.rEnable = true; return; }

                                EncryptDogMtd emtd = new EncryptDogMtd();
                                emtd.WORunEncryptDogCheck();
                                if (emtd.EncryptDogState == false) return;
                                
                                bool b = ms.OnSystemRun();
                                if (!b)
                                {
                                    RealTimeValue.systemParametersNotify.rEnable = true;
                                    if (Common.Mtd.UseAutomaticControl || Common.Mtd.UseHighMixerControl)
                                        CreateProcessDataBase();
                                }
                            }
                            break;
                        case SRunEnum.Local:
                            break;
                        case SRunEnum.OFF:
                            ms.SystemReset();
                            break;
                        case SRunEnum.Pause:
                            ms.OnPauseON();
                            break;
                        case SRunEnum.GoingOnPause00:
                            ms.OnPauseOFF();
                            break;
                        case SRunEnum.GoingOnPause01:
                            ms.OnSystemRun();
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void FunBtn_AutoManualMode()
        {
            try
            {
                if (ms != null && FunBtn.pccSRun != null)
                {
                    switch (FunBtn.pccSRun.RunState)
                    {
                        case SRunEnum.ON:
                            ms.AutoManual(true);
                            break;
                        case SRunEnum.Local:
                            ms.AutoManual(false);
                            break;
                        case SRunEnum.OFF:
                            break;
                        case SRunEnum.Pause:
                            break;
                        case SRunEnum.GoingOnPause00:
                            break;
                        case SRunEnum.GoingOnPause01:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        private void PccSRun_ccRunStateChange(SRunEnum sRun)
        {
            try
            {
                RealTimeValue.systemParametersNotify.rEnable = true;
                ArrayList ay = new ArrayList();
                ay.Add(sRun.ToString());
                Log.GetIns().WriteReadmeLog(ay, default(Log.LogType), "RunState");
                //记录运行前状态
                SystemClass.RealTimeValue.RunState = sRun;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void FunBtn_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();

                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        {
                            //记录操作日志
                            try
                            {
                                List<OperationLog> opers = new List<OperationLog>();

                                OperationLog oper = new OperationLog();
                                oper.Field = "W0084";
                                oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                                opers.Add(oper);

                                oper = new OperationLog();
                                oper.Field = "W0101";
                                oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                                opers.Add(oper);

                                AddOperationLogs("W1242", "W1239", "W1242", opers);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
                            }
                        }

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
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                B_MainForm BMain = new B_MainForm();
                DataTable dt = BMain.GetNextWorkOrder();
                string strWorkOrderNo = string.Empty;
                string strNextWorkOrderNo = string.Empty;
                int nNewSortID = 0;

                if (RealTimeValue.processNotify.WorkOrderNo != null)
                    strWorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(strWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    strNextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                    nNewSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                }

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    int nBatch;
                    ms.UpdateWorkOrderBatch(strWorkOrderNo, RealTimeValue.processNotify.CurrentBatch, out nBatch);
                    BMain.UpdateSortIDForChaDan(strWorkOrderNo, strNextWorkOrderNo, nNewSortID);

                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        //记录操作日志
                        try
                        {
                            List<OperationLog> opers = new List<OperationLog>();

                            OperationLog oper = new OperationLog();
                            oper.Field = "W0084";
                            oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                            opers.Add(oper);

                            oper = new OperationLog();
                            oper.Field = "W0101";
                            oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                            opers.Add(oper);

                            AddOperationLogs("W1242", "W1240", "W1242", opers);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
                        }
                    }

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string strWorkOrderNo = string.Empty;
                if (RealTimeValue.processNotify.WorkOrderNo != null)
                    strWorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(strWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                int nNewBatch = RealTimeValue.processNotify.CurrentBatch;

                B_MainForm BMain = new B_MainForm();

                if (ms != null)
                {
                    int nBatch;
                    ms.UpdateWorkOrderBatch(strWorkOrderNo, nNewBatch, out nBatch, true);
                    BMain.UpdateTargetBatchNum(strWorkOrderNo, nBatch.ToString());

                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        //记录操作日志
                        try
                        {
                            List<OperationLog> opers = new List<OperationLog>();

                            OperationLog oper = new OperationLog();
                            oper.Field = "W0084";
                            oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                            opers.Add(oper);

                            oper = new OperationLog();
                            oper.Field = "W0101";
                            oper.OldValve = RealTimeValue.currentProductionNotify.Batch.ToString();
                            oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                            opers.Add(oper);

                            AddOperationLogs("W1242", "W1241", "W1242", opers);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
                        }
                    }

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void PccMixRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ms != null)
                {
                    if (RealTimeValue.RunState == SRunEnum.Pause)
                    {
                        switch (sRun)
                        {
                            case SRunEnum.ON:
                                ms.PCMixerIDEL();
                                break;
                            case SRunEnum.Local:
                                break;
                            case SRunEnum.OFF:
                                ms.PCMixerReady();
                                break;
                            case SRunEnum.Pause:
                                ms.PCMixerRuning();
                                break;
                            case SRunEnum.GoingOnPause00:
                                break;
                            case SRunEnum.GoingOnPause01:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void BanburyFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR_F);
            }
        }
        /// <summary>
        /// 当前工作令信息
        /// </summary>
        private void CurrentNotifyBind()
        {
            try
            {
                this.ucCurrentWorkOrder.DataContext = RealTimeValue.currentProductionNotify; //配料机当前工作令绑定
                this.ucRubberWorkOrder.DataContext = RealTimeValue.currentRubberNotify; //炼排机当前工作令绑定
                this.ucBanburyWorkOrder.DataContext = RealTimeValue.processNotify; //密闭式密炼机当前工作令绑定
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        /// <summary>
        /// 密炼机控件绑定
        /// </summary>
        private void BindmixerProcess()
        {
            try
            {
                Binding binding1 = new Binding("Temperature");
                Binding binding2 = new Binding("Pressure");
                Binding binding3 = new Binding("Speed");
                Binding binding4 = new Binding("MixingTime");
                Binding binding5 = new Binding("Temperature");
                Binding binding6 = new Binding("Pressure");
                Binding binding7 = new Binding("Speed");
                Binding binding8 = new Binding("Time");
                Binding binding9 = new Binding("Current");
                Binding binding10 = new Binding("Power");

                binding1.Source = RealTimeValue.processNotify.CurrentProcess;
                binding2.Source = RealTimeValue.processNotify.CurrentProcess;
                binding3.Source = RealTimeValue.processNotify.CurrentProcess;
                binding4.Source = RealTimeValue.processNotify.CurrentProcess;
                binding5.Source = RealTimeValue.mixerRealTimeParameterNotify;
                binding6.Source = RealTimeValue.mixerRealTimeParameterNotify;
                binding7.Source = RealTimeValue.mixerRealTimeParameterNotify;
                binding8.Source = RealTimeValue.mixerRealTimeParameterNotify;
                binding9.Source = RealTimeValue.mixerRealTimeParameterNotify;
                binding10.Source = RealTimeValue.mixerRealTimeParameterNotify;

                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xSetTemp, binding1);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xSetPressure, binding2);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xSetSpeed, binding3);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xSetTime, binding4);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActTemp, binding5);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActPressure, binding6);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActSpeed, binding7);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActTime, binding8);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActCurrent, binding9);
                BindingOperations.SetBinding(this.BanburyMonitor, ucBanburyMonitor.xActPower, binding10);

                Binding binding21 = new Binding("OpenDischargeDoorEnough");
                Binding binding22 = new Binding("FeedingDoorOpenEnough");
                Binding binding23 = new Binding("TopRamUpEnough");
                Binding binding24 = new Binding("TopRamMiddleEnough");

                binding21.Source = RealTimeValue.mixerStateNotify;
                binding22.Source = RealTimeValue.mixerStateNotify;
                binding23.Source = RealTimeValue.mixerStateNotify;
                binding24.Source = RealTimeValue.mixerStateNotify;

                BindingOperations.SetBinding(this.BanburyState, ucBanburyState.xPaiLiao, binding21);
                BindingOperations.SetBinding(this.BanburyState, ucBanburyState.xRuJiaoMen, binding22);
                BindingOperations.SetBinding(this.BanburyState, ucBanburyState.xShangDingShuan, binding23);
                BindingOperations.SetBinding(this.BanburyState, ucBanburyState.xShangDingShuanBot, binding24);

                Binding binding31 = new Binding("OpenDischargeDoorEnough");
                Binding binding32 = new Binding("FeedingDoorOpenEnough");
                Binding binding33 = new Binding("TopRamUpEnough");

                binding31.Source = RealTimeValue.mixerStateNotify;
                binding32.Source = RealTimeValue.mixerStateNotify;
                binding33.Source = RealTimeValue.mixerStateNotify;

                BindingOperations.SetBinding(this.MixerState, UserControls.ucMixerState.xPaiLiao, binding31);
                BindingOperations.SetBinding(this.MixerState, UserControls.ucMixerState.xRuJiaoMen, binding32);
                BindingOperations.SetBinding(this.MixerState, UserControls.ucMixerState.xShangDingShuan, binding33);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }

        }
        #endregion
        #region Window Event
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    if (UserApi != null) UserApi.Login();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                this.xMenu._changeLanguage(LanguageCode);

                string Lang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            try
            {
                switch (MenuCode)
                {
                    case "Exit":
                        this.xMenu_MenuExit(null);
                        break;
                    case "MaterialAndBucket":
                        BucketStock_Refresh();
                        break;
                    case "WoBatchChanged":
                        WorkOrderModel wm = (WorkOrderModel)obj;
                        if (ms != null)
                            ms.UpdateWorkOrderBatch(wm.WorkOrderNo, wm.TargetBatchNum.Value, true);
                        break;
                    case "StartPacking":
                        break;
                    case "TankNoChanged":
                        string strWorkOrderNo = string.Empty;
                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                            strWorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        if (!string.IsNullOrEmpty(strWorkOrderNo) && ms != null)
                        {
                            //更新当前工作令配方明细
                            ms.UpdateFormulaDetail(strWorkOrderNo);
                        }
                        break;
                    case "WorkingParameterChanged":
                        if (ms != null)
                        {
                            ms.UpdateFormulaDetail(obj.ToString());
                        }
                        break;
                    case "SystemConfig":
                        frm_SystemConfig config = new frm_SystemConfig();
                        config.listAuthModel = (List<AuthModel>)obj;
                        config.ShowDialog();
                        break;
                    case "SystemConfig2":
                        frm_SystemConfig2 config2 = new frm_SystemConfig2();
                        config2.ShowDialog();
                        break;
                    case "ScaleCalibration":
                        break;
                    case "FactoryConfig":
                        frm_FactoryConfig frm1 = new frm_FactoryConfig();
                        frm1.ShowDialog();
                        break;
                    case "HelixFillRun":
                        WindowR r = new WindowR();
                        r.Owner = this;
                        r.ShowDialog();
                        break;
                    case "SuctionSetting":
                        WindowS s = new WindowS();
                        s.Owner = this;
                        s.ShowDialog();
                        break;
                    case "FactoryScrewConfig":
                        frm_FactoryScrewConfig frm = new frm_FactoryScrewConfig();
                        frm.ShowDialog();
                        break;
                    case "FactoryFeedingConfig":
                        frm_FactoryFeedingConfig frm2 = new frm_FactoryFeedingConfig();
                        frm2.ShowDialog();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void SetFormAuth(string[] p)
        {
            try
            {
                this.UserName.Text = UserAuthority.Common.Mtd.UserNickName;
                B_Api b = new B_Api();

                Dictionary<string, string> dicRole = new Dictionary<string, string>();

                dicRole.Add("UserName", UserAuthority.Common.Mtd.UserName);

                List<AuthModel> reCodeList = b.GetAuthByMenuNo("MI1001");

                List<AuthModel> reCodeList2 = b.GetAuthByMenuNo("MI1002");

                bool bo = false;
                foreach (var reCode in reCodeList)
                {
                    if (reCode.AuthNo.Trim() == "Reset")//执行 状态允许重置
                    {
                        bo = true;
                        break;
                    }
                }
                FunBtn.imgScaleReset.IsEnabled = bo;

                bo = false;
                foreach (var reCode in reCodeList)
                {
                    if (reCode.AuthNo.Trim() == "Switch")//工作令切换
                    {
                        bo = true;
                        break;
                    }
                }
                FunBtn.imgScaleChaDan.IsEnabled = bo;

                bo = false;
                foreach (var reCode in reCodeList)
                {
                    if (reCode.AuthNo.Trim() == "Finish")//工作令看单
                    {
                        bo = true;
                        break;
                    }
                }
                FunBtn.imgScaleKanDan.IsEnabled = bo;

                bool MiddleScale = false;
                foreach (var reCode in reCodeList2)
                {
                    if (reCode.AuthNo.Trim() == "Middle")//中间料仓显示
                    {
                        dicRole.Add("Middle", "1");
                        break;
                    }
                }

                MainInterfaceRole(dicRole);
            }
            catch
            {
                throw;
            }
        }
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                if (dicRole.ContainsKey("Middle"))//中间料仓显示的权限
                {
                    if (dicRole["Middle"] == "1")
                    {
                        this.HostScale.ShowRelayWeighingValue = Visibility.Visible;
                        this.DeputyScale.ShowRelayWeighingValue = Visibility.Visible;
                        this.LiquidScale.ShowRelayWeighingValue = Visibility.Visible;
                    }
                }
                else
                {
                    this.HostScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    this.DeputyScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    this.LiquidScale.ShowRelayWeighingValue = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }
        #endregion
        #region Refresh
        /// <summary>
        /// 刷新工作令列表信息
        /// </summary>
        /// <param name="objs">是否更新下工作令批次数</param>
        public override void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                string WorkOrderNo = string.Empty;

                BackgroundWorker bw = new BackgroundWorker();

                bw.DoWork += delegate (object send, DoWorkEventArgs args)
                {
                    B_MainForm bm = new B_MainForm();
                    DataTable dtWorkOrder = bm.GetWorkOrderListNew();

                    this.dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                    {
                        dgWorkOrderlist.ListWorkOrderDetails = new ObservableCollection<Business.PropertyUI.WorkOrderNotify>();

                        Business.PropertyUI.WorkOrderNotify wrn = new Business.PropertyUI.WorkOrderNotify();
                        // The first six orders are also what SendWoSchedule publishes to the MQTT work-order topic.
                        ObservableCollection<WindowClass.WorkOrderNotify> listW = new ObservableCollection<WindowClass.WorkOrderNotify>();

                        int i = 1;
                        if (dtWorkOrder.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtWorkOrder.Rows)
                            {
                                wrn = new Business.PropertyUI.WorkOrderNotify();
                                wrn.NO = i.ToString();
                                wrn.WorkOrderNo = dr["WorkOrderNo"].ToString();
                                wrn.FormulaNo = dr["ProductNo"].ToString();
                                wrn.Batch = dr["TargetBatchNum"] != null ? Convert.ToInt32(dr["TargetBatchNum"].ToString()) : 0;
                                wrn.FinishBatch = dr["BatchNum"] != null ? Convert.ToInt32(dr["BatchNum"].ToString()) : 0;
                                wrn.OrderState = dr["OrderState"] != null ? Convert.ToInt32(dr["OrderState"].ToString()) : 0;
                                wrn.OrderWeight = dr["OrderWeight"] != null ? (decimal)double.Parse(dr["OrderWeight"].ToString()) : (Decimal)0.0;
                                wrn.FinishWeight = dr["FinishWeight"] != null ? (decimal)double.Parse(dr["FinishWeight"].ToString()) : (Decimal)0.0;
                                if (wrn.OrderState == 2)
                                {
                                    WorkOrderNo = wrn.WorkOrderNo;
                                }
                                dgWorkOrderlist.ListWorkOrderDetails.Add(wrn);
                                if (i <= 6) listW.Add(new WindowClass.WorkOrderNotify() { SerialNo = wrn.NO, WorkOrderNo = wrn.WorkOrderNo, FormulaNo = Common.Mtd.ShowFormulaName ? dr["FormulaName"].ToString() : wrn.FormulaNo, FormulaCode = wrn.FormulaNo, FormulaName = dr["FormulaName"].ToString(), Batch = wrn.Batch.ToString(), OrderState = wrn.OrderState.ToString() });
                                i++;

                                if (wrn.WorkOrderNo == RealTimeValue.currentProductionNotify.WorkOrderNo && objs != null && Convert.ToBoolean(objs))
                                {
                                    UptWoBatch(wrn.WorkOrderNo, Convert.ToInt32(wrn.Batch));
                                }
                            }
                        }
                        RealTimeValue.listWinClassWorkOrderNotifys = listW;
                    }));
                };

                bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                {
                    LoadWOFormulaData(WorkOrderNo);

                    bw.Dispose();
                };

                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DATA_BASE_ERROR);
            }
        }
        /// <summary>
        /// 载入当前工作令配方数据
        /// </summary>
        /// <param name="WorkOrderNo">工作令号</param>
        private void LoadWOFormulaData(string WorkOrderNo)
        {
            /// <summary>
            /// 工艺流程表信息------------------------------------------------------
            /// </summary>
            B_WorkOrder BW = new B_WorkOrder();
            DataTable dtWorkOrderFormula = BW.GetWorkOrderFormula(WorkOrderNo);

            B_Formula bfa = new B_Formula();

            /*配方工艺*/
            this.dgRubberlist.Dispatcher.Invoke(new Action(() =>
            {
                int nLevel = 0;

                DataTable dtWorkOrderProcess = bfa.GetProcessEntryByFormula(WorkOrderNo, "");
                WorkOrderProcessNotify winp = new WorkOrderProcessNotify();

                RealTimeValue.listWorkOrderProcessNotifys.Clear();
                if (dtWorkOrderProcess.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtWorkOrderProcess.Rows)
                    {
                        winp = new WorkOrderProcessNotify();
                        winp.Sort = Convert.ToInt32(dr["SN"].ToString());
                        winp.ProcessMassage = dr["ActionID"].ToString();
                        winp.MixingTime = Convert.ToDecimal(dr["MixingTime"].ToString());
                        winp.Temperature = Convert.ToDecimal(dr["MixingTemp"].ToString());
                        winp.Speed = Convert.ToDecimal(dr["RotateSpeed"].ToString());
                        winp.Pressure = Convert.ToDecimal(dr["Pressure"].ToString());
                        winp.TippingBucketTime = Convert.ToInt32(dr["TurningTimes"].ToString());
                        winp.UpTime = Convert.ToDecimal(dr["RisingTime"].ToString());
                        winp.DownTime = Convert.ToDecimal(dr["FallingTime"].ToString());
                        winp.ClosingCondition = dr["ClosingConditionID"].ToString();
                        winp.ProcessState = 0;
                        RealTimeValue.listWorkOrderProcessNotifys.Add(winp);
                        nLevel++;
                    }
                }
            }));
        }
        /// <summary>
        /// 保存工作令批次数
        /// </summary>
        public void UptWoBatch(string strWorkOrderNO,int Batch)
        {
            try
            {

                if (ms != null)
                    ms.UpdateWorkOrderBatch(strWorkOrderNO, Batch, true);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        /// <summary>
        /// 刷新仓储列表信息
        /// </summary>
        private void BucketStock_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();

                bw.DoWork += delegate (object send, DoWorkEventArgs args)
                {
                    try
                    {

                        B_BucketStockAdjust BSA = new B_BucketStockAdjust();
                        DataTable dtBucketStock = BSA.GetBucketStock();

                        if (dtBucketStock.Rows.Count > 0)
                        {
                            this.dgWorkOrderlist.Dispatcher.Invoke(new Action(() =>
                            {
                                RealTimeValue.listBucketStockNotifys.Clear();
                                BucketStockNotify scm = new BucketStockNotify();
                                foreach (DataRow dr in dtBucketStock.Rows)
                                {
                                    scm = new BucketStockNotify();
                                    scm.AreaNo = dr["AreaNo"].ToString();
                                    scm.BucketNo = dr["BucketNo"].ToString();
                                    scm.MaterialNo = dr["MaterialNo"].ToString();
                                    scm.MaterialName = dr["PartName"].ToString();
                                    scm.MaterialStock = double.Parse(dr["Qty2"].ToString()).ToString();
                                    RealTimeValue.listBucketStockNotifys.Add(scm);
                                }

                            }));
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                };

                bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                {
                    bw.Dispose();
                };
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DATA_BASE_ERROR);
            }
        }
        /// <summary>
        /// 报警Log
        /// </summary>
        private void Alarm_Refresh()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();

                bw.DoWork += delegate (object send, DoWorkEventArgs args)
                {
                    B_WordBank BW = new B_WordBank();
                    DataTable dtAlarms = BW.GetAlarmLog(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")), Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00")), "");

                    if (dtAlarms.Rows.Count > 0)
                    {
                        this.dgAlarmList.Dispatcher.Invoke(new Action(() =>
                        {
                            RealTimeValue.listMachineAlarmNotifys.Clear();
                            AlarmNotify scm = new AlarmNotify();
                            foreach (DataRow dr in dtAlarms.Rows)
                            {
                                scm = new AlarmNotify();
                                scm.AlarmMassage = dr["AlarmMsg"].ToString();
                                scm.AlarmTime = dr["AlarmTime"].ToString();
                                RealTimeValue.listMachineAlarmNotifys.Add(scm);
                            }

                        }));
                    }
                };

                bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                {
                    bw.Dispose();
                };
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DATA_BASE_ERROR);
            }
        }
        private void Scale_ScaleClick(int ScaleNo)
        {
            try
            {
                if (FunBtn.pccSRun != null && FunBtn.pccSRun.RunState == SRunEnum.Local)
                {
                    ManualWindow2 wd = new ManualWindow2();
                    wd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// LED大屏显示写入MSSQL
        /// </summary>
        protected void ct_EProStart(object obj)
        {
            try
            {
                if (Common.Mtd.LEDboard)
                {
                    LEDBoardModel ledBoardModel = new LEDBoardModel();
                    if (Common.Mtd.UseAutomaticControl)
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.processNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.processNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.processNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.START;
                    }
                    else
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.currentProductionNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.START;
                    }

                    Task task = new Task(() =>
                    {
                        if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// LED大屏显示写入MSSQL
        /// </summary>
        protected void ct_EProBatchUpt(object obj)
        {
            try
            {
                if (Common.Mtd.LEDboard)
                {
                    LEDBoardModel ledBoardModel = new LEDBoardModel();
                    if (Common.Mtd.UseAutomaticControl)
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.processNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.processNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.processNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.BATCH;
                    }
                    else
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.currentProductionNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.BATCH;
                    }

                    Task task = new Task(() =>
                    {
                        if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// LED大屏显示写入MSSQL
        /// </summary>
        protected void ct_EProEnd(object obj)
        {
            try
            {
                if (Common.Mtd.LEDboard)
                {
                    LEDBoardModel ledBoardModel = new LEDBoardModel();
                    ledBoardModel.ProductionState = ProductionState.END;
                    if ((bool)obj)
                    {
                        Task task = new Task(() =>
                        {
                            if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                        });
                        task.Start();
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 自动滚屏
        /// </summary>
        public void ScrollLocation()
        {
            try
            {
                ThreadPool.QueueUserWorkItem(delegate (object a)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            if (RealTimeValue.listWorkOrderProcessNotifys.Count > 0)
                            {
                                var work = RealTimeValue.listWorkOrderProcessNotifys
                .Where(w => w.ProcessState == (int)0)
                .OrderBy(o => o.Sort)
                .FirstOrDefault();
                                if (work == null)
                                {
                                    work = RealTimeValue.listWorkOrderProcessNotifys
                                   .Where(w => w.ProcessState == (int)10)
                                   .OrderBy(o => o.Sort)
                                   .FirstOrDefault();
                                    if (work == null)
                                        work = RealTimeValue.listWorkOrderProcessNotifys[0];
                                }
                                if (work != null)
                                {
                                    dgWOProcesslist.dgWOProcesslist2.UpdateLayout();
                                    dgWOProcesslist.dgWOProcesslist2.ScrollIntoView(work);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
                        }
                    }));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// 操作记录插入
        /// </summary>
        public void AddOperationLogs(string OperatingForm, string OperatingType, string OperatingContent, List<OperationLog> listOper)
        {
            OperationLog oper = new OperationLog();
            oper.Operator = UserAuthority.Common.Mtd.UserName;
            oper.OperatingForm = OperatingForm;
            oper.OperatingType = OperatingType;
            oper.OperatingContent = OperatingContent;
            oper.OperatingTime = DateTime.Now;

            B_OperationLog bo = new B_OperationLog();
            bo.AddOperationLogs(listOper, oper);

            listOper.Clear();
        }
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Tab2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (MixerChart1 != null && MixerChart2 != null)
                {
                    if (this.Tab2.SelectedIndex == 0)
                    {
                        ScrollLocation();

                        MixerChart1.ChartClose();
                        MixerChart2.ChartClose();
                    }
                    else if (this.Tab2.SelectedIndex == 1)
                    {
                        MixerChart1.ChartRun();

                        MixerChart2.ChartClose();
                    }
                    else if (this.Tab2.SelectedIndex == 2)
                    {
                        MixerChart2.ChartRun();

                        MixerChart1.ChartClose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (FunBtn.pccSRun != null)
                {
                    if (FunBtn.pccSRun.NormalState == SRunEnum.ON || FunBtn.pccSRun.NormalState == SRunEnum.Local)
                    {
                        MessageBoxResult result = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?",
                           Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            Environment.Exit(0);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region ICMQTT
        /// <summary>
        /// 发布MQTT
        /// </summary>
        private void SendMQTT()
        {
            try
            {
                if (icmqttRealTime == null) return;
                Task task = new Task(() => {
                    while (true)
                    {
                        SendRunButton();
                        SendCurrentProduction();
                        SendBucketStock();
                        switch (SystemClass.SystemSetting.ScaleType.Length)
                        {
                            case 1:
                                SendHostScale();
                                break;
                            case 2:
                                SendHostScale();
                                SendDeputyScale();
                                break;
                            case 3:
                                SendHostScale();
                                SendDeputyScale();
                                SendLiquidScale();
                                break;
                        }
                        if (SystemClass.SystemSetting.RubberScaleExist)
                        {
                            SendRubberCurrentProduction();
                            SendRubberList();
                            SendRubberRealTime();
                            SendMixerProcessType();
                        }
                        if (SystemClass.SystemSetting.UseAutomaticControl)
                        {
                            if (!SystemClass.SystemSetting.RubberScaleExist)
                            {
                                SendRubberCurrentProduction();
                                SendRubberList();
                                SendRubberRealTime();
                            }
                            SendMixerRunButton();
                            SendMixerCurrentProduction();
                            SendMixerProcessRealTime();
                            SendMixerProcessType();
                            SendMixerState();
                        }
                        SendAlarm();
                        SendWoSchedule();
                        Thread.Sleep(1000);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendRunButton()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/RunButton", SystemSetting.MachineID);
                RealTimeSystem rts = new RealTimeSystem();
                rts.Auto = RealTimeValue.systemParametersNotify.Auto;
                rts.Local = RealTimeValue.systemParametersNotify.MainLocal;
                rts.Manual = RealTimeValue.systemParametersNotify.Manual;
                rts.Measurement = RealTimeValue.systemParametersNotify.Measurement;
                rts.Pause = RealTimeValue.systemParametersNotify.Pause;
                rts.PCError = RealTimeValue.systemParametersNotify.PCError;
                rts.PLCError = RealTimeValue.systemParametersNotify.PLCError;
                rts.Ready = RealTimeValue.systemParametersNotify.Ready;
                rts.Remote = RealTimeValue.systemParametersNotify.MainRemote;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(rts);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/CurrentProduction", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction cp = new MWS.CurrentProduction();
                cp.Batch = RealTimeValue.currentProductionNotify.Batch;
                cp.CurrentBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                cp.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                cp.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                cp.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(cp);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendBucketStock()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/BucketStock", SystemSetting.MachineID);
                List<MQTTJsonFormat.MWS.MaterialStock> list = new List<MWS.MaterialStock>();
                MQTTJsonFormat.MWS.MaterialStock ms = new MWS.MaterialStock();
                ms.BucketNo = RealTimeValue.materialStockNotify.BucketNo1;
                ms.Stock = RealTimeValue.materialStockNotify.MaterialStock1;
                list.Add(ms);

                ms = new MWS.MaterialStock();
                ms.BucketNo = RealTimeValue.materialStockNotify.BucketNo2;
                ms.Stock = RealTimeValue.materialStockNotify.MaterialStock2;
                list.Add(ms);

                ms = new MWS.MaterialStock();
                ms.BucketNo = RealTimeValue.materialStockNotify.BucketNo3;
                ms.Stock = RealTimeValue.materialStockNotify.MaterialStock3;
                list.Add(ms);

                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendHostScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/ScaleRealTime/1", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime sr = new MWS.ScaleRealTime();
                sr.BucketNo = RealTimeValue.HostRealTimeValue.BucketNo;
                sr.isDischarge = RealTimeValue.HostRealTimeValue.isDischarge;
                sr.isMiddleDischarge = RealTimeValue.HostRealTimeValue.isMiddleDischarge;
                sr.isSuction = RealTimeValue.HostRealTimeValue.isSuction;
                sr.MaterialNo = RealTimeValue.HostRealTimeValue.MaterialNo;
                sr.MaterialWeight = RealTimeValue.HostRealTimeValue.MaterialWeight;
                sr.MiddleScaleAlarm = RealTimeValue.HostRealTimeValue.MiddleScaleAlarm;
                sr.MiddleScaleValue = RealTimeValue.HostRealTimeValue.MiddleScaleValue;
                sr.ScaleAlarm = RealTimeValue.HostRealTimeValue.ScaleAlarm;
                sr.ScaleValue = RealTimeValue.HostRealTimeValue.ScaleValue;
                sr.SetValue = RealTimeValue.HostRealTimeValue.SetValue;
                sr.TotalMeteringValue = RealTimeValue.HostRealTimeValue.TotalMeteringValue;

                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(sr);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendDeputyScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/ScaleRealTime/2", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime sr = new MWS.ScaleRealTime();
                sr.BucketNo = RealTimeValue.DeputyRealTimeValue.BucketNo;
                sr.isDischarge = RealTimeValue.DeputyRealTimeValue.isDischarge;
                sr.isMiddleDischarge = RealTimeValue.DeputyRealTimeValue.isMiddleDischarge;
                sr.isSuction = RealTimeValue.DeputyRealTimeValue.isSuction;
                sr.MaterialNo = RealTimeValue.DeputyRealTimeValue.MaterialNo;
                sr.MaterialWeight = RealTimeValue.DeputyRealTimeValue.MaterialWeight;
                sr.MiddleScaleAlarm = RealTimeValue.DeputyRealTimeValue.MiddleScaleAlarm;
                sr.MiddleScaleValue = RealTimeValue.DeputyRealTimeValue.MiddleScaleValue;
                sr.ScaleAlarm = RealTimeValue.DeputyRealTimeValue.ScaleAlarm;
                sr.ScaleValue = RealTimeValue.DeputyRealTimeValue.ScaleValue;
                sr.SetValue = RealTimeValue.DeputyRealTimeValue.SetValue;
                sr.TotalMeteringValue = RealTimeValue.DeputyRealTimeValue.TotalMeteringValue;

                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(sr);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendLiquidScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/ScaleRealTime/3", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime sr = new MWS.ScaleRealTime();
                sr.BucketNo = RealTimeValue.LiquidRealTimeValue.BucketNo;
                sr.isDischarge = RealTimeValue.LiquidRealTimeValue.isDischarge;
                sr.isMiddleDischarge = RealTimeValue.LiquidRealTimeValue.isMiddleDischarge;
                sr.isSuction = RealTimeValue.LiquidRealTimeValue.isSuction;
                sr.MaterialNo = RealTimeValue.LiquidRealTimeValue.MaterialNo;
                sr.MaterialWeight = RealTimeValue.LiquidRealTimeValue.MaterialWeight;
                sr.MiddleScaleAlarm = RealTimeValue.LiquidRealTimeValue.MiddleScaleAlarm;
                sr.MiddleScaleValue = RealTimeValue.LiquidRealTimeValue.MiddleScaleValue;
                sr.ScaleAlarm = RealTimeValue.LiquidRealTimeValue.ScaleAlarm;
                sr.ScaleValue = RealTimeValue.LiquidRealTimeValue.ScaleValue;
                sr.SetValue = RealTimeValue.LiquidRealTimeValue.SetValue;
                sr.TotalMeteringValue = RealTimeValue.LiquidRealTimeValue.TotalMeteringValue;

                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(sr);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendRubberCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/CurrentProductionR", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction cp = new MWS.CurrentProduction();
                cp.WorkOrderNo = RealTimeValue.currentRubberNotify.WorkOrderNo;
                cp.Batch = RealTimeValue.currentRubberNotify.Batch;
                cp.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                cp.FormulaName = RealTimeValue.currentRubberNotify.FormulaName;
                cp.FormulaNo = RealTimeValue.currentRubberNotify.FormulaNo;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(cp);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendRubberList()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/RubberList", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.RubberModel rm = new MWS.RubberModel();
                rm.rubberMaterials = new List<MWS.RubberMaterial>();
                List<MQTTJsonFormat.MWS.RubberMaterial> List = new List<MWS.RubberMaterial>();
                foreach (var m in RealTimeValue.listRubberMaterialNotifys)
                {
                    MQTTJsonFormat.MWS.RubberMaterial r = new MWS.RubberMaterial();
                    r.ActualValue = m.ActualValue;
                    r.MaterialNo = m.MaterialNo;
                    r.MeteringState = m.MeteringState;
                    r.PlanValue = m.PlanValue;
                    List.Add(r);
                }
                rm.rubberMaterials = List;
                rm.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                rm.CurrentSection = RealTimeValue.currentRubberNotify.CurrentRubberSection;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(rm);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendRubberRealTime()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/RubberRealTime", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.RubberState rubber = new MWS.RubberState();
                rubber.RubberLaser = RealTimeValue.currentRubberNotify.RubberLaser;
                rubber.ScaleValue = RealTimeValue.currentRubberNotify.ScaleValue;
                rubber.RubberBarcode = RealTimeValue.currentRubberNotify.RubberBarcode;
                rubber.DeliverRubberLaser = RealTimeValue.currentRubberNotify.DeliverRubberLaser;
                rubber.Discharge = RealTimeValue.currentRubberNotify.isMiddleDischarge;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(rubber);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendMixerRunButton()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/RunButtonM", SystemSetting.MachineID);
                RealTimeSystem rts = new RealTimeSystem();
                rts.Auto = RealTimeValue.MixerParametersNotify.Auto;
                rts.Local = RealTimeValue.MixerParametersNotify.MainLocal;
                rts.Manual = RealTimeValue.MixerParametersNotify.Manual;
                rts.Measurement = RealTimeValue.MixerParametersNotify.Measurement;
                rts.Pause = RealTimeValue.MixerParametersNotify.Pause;
                rts.PCError = RealTimeValue.MixerParametersNotify.PCError;
                rts.PLCError = RealTimeValue.MixerParametersNotify.PLCError;
                rts.Ready = RealTimeValue.MixerParametersNotify.Ready;
                rts.Remote = RealTimeValue.MixerParametersNotify.MainRemote;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(rts);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendMixerCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/CurrentProductionM", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction cp = new MWS.CurrentProduction();
                cp.Batch = RealTimeValue.processNotify.Batch;
                cp.CurrentBatch = RealTimeValue.processNotify.CurrentBatch;
                cp.FormulaName = RealTimeValue.processNotify.FormulaName;
                cp.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                cp.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(cp);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendMixerProcessRealTime()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/ProcessRealTime", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.MixerMonitor mm = new MWS.MixerMonitor();
                mm.SetTemp = RealTimeValue.processNotify.CurrentProcess.Temperature;
                mm.ActTemp = RealTimeValue.mixerRealTimeParameterNotify.Temperature;
                mm.SetPressure = RealTimeValue.processNotify.CurrentProcess.Pressure;
                mm.ActPressure = RealTimeValue.mixerRealTimeParameterNotify.Pressure;
                mm.SetSpeed = RealTimeValue.processNotify.CurrentProcess.Speed;
                mm.ActSpeed = RealTimeValue.mixerRealTimeParameterNotify.Speed;
                mm.SetTime = RealTimeValue.processNotify.CurrentProcess.MixingTime;
                mm.ActTime = RealTimeValue.mixerRealTimeParameterNotify.Time;
                mm.ActCurrent = RealTimeValue.mixerRealTimeParameterNotify.Current;
                mm.ActPower = RealTimeValue.mixerRealTimeParameterNotify.Power;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(mm);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendMixerProcessType()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/ProcessType", SystemSetting.MachineID);
                List<MQTTJsonFormat.MWS.ProcessType> pts = new List<MWS.ProcessType>();
                MQTTJsonFormat.MWS.ProcessType pt = new MWS.ProcessType();

                pt.SN = RealTimeValue.processNotify.workOrderProcessNotify1.SN;
                pt.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify1.ProcessMassage;
                pts.Add(pt);

                pt = new MWS.ProcessType();
                pt.SN = RealTimeValue.processNotify.workOrderProcessNotify2.SN;
                pt.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify2.ProcessMassage;
                pts.Add(pt);

                pt = new MWS.ProcessType();
                pt.SN = RealTimeValue.processNotify.workOrderProcessNotify3.SN;
                pt.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify3.ProcessMassage;
                pts.Add(pt);
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(pts);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendMixerState()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/MixerState", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.MixerState mm = new MWS.MixerState();
                mm.TopRamUpEnough = RealTimeValue.mixerStateNotify.TopRamUpEnough;
                mm.FeedingDoorOpenEnough = RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                mm.OpenDischargeDoorEnough = RealTimeValue.mixerStateNotify.OpenDischargeDoorEnough;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(mm);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendAlarm()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string Topic = string.Format("monitor/json/M/{0}/Alarm", SystemSetting.MachineID);
                MQTTJsonFormat.Alarm mm = new Alarm();
                mm.ErrorMassage = RealTimeValue.MachineAlarm.ErrorMassage;
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(mm);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        private void SendWoSchedule()
        {
            try
            {
                if (icmqttRealTime == null) return;
                List<WoSchedule> list = new List<WoSchedule>();
                ObservableCollection<WindowClass.WorkOrderNotify> listW = RealTimeValue.listWinClassWorkOrderNotifys;
                foreach (var w in listW)
                {
                    WoSchedule wr = new WoSchedule();
                    wr.SerialNo = w.SerialNo;
                    wr.WorkOrderNo = w.WorkOrderNo;
                    wr.Batch = w.Batch;
                    wr.FormulaName = w.FormulaName;
                    wr.FormulaNo = w.FormulaCode;
                    wr.OrderState = int.Parse(w.OrderState);
                    list.Add(wr);
                }
                for (int i = list.Count; i < 6; i++)
                {
                    list.Add(new WoSchedule() {SerialNo=string.Empty,WorkOrderNo= string.Empty, FormulaName= string.Empty, FormulaNo= string.Empty, Batch= string.Empty, OrderState = 1 });
                }
                string Topic = string.Format("monitor/json/M/{0}/WoSchedule", SystemSetting.MachineID);
                string Message = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                icmqttRealTime.Publish(Topic, Message, MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON_ERROR);
            }
        }
        #endregion
    }
}
