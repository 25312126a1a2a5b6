/*
 * Configures the WPF application when it starts, before its first window opens. It reads
 * appSettings into static fields on Mtd, many of them packed as dash-separated positional strings,
 * and loads a resource dictionary for the configured language. In monitor mode it opens
 * WinMonitorF and returns right after clearing logs. Otherwise a named mutex keeps one instance
 * running, and a local SQL Server service is started and awaited when the database address is
 * local. The first window is then chosen from the communication type and control flags, followed
 * by an optional Modbus TCP server, a database connection test and the material config load; any
 * uncaught exception shows its message and ends the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.ModbusClass;
using Common;

using AutoScale.Model;
using System.Globalization;
using System.Threading;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace AutoWeighingSystem
{
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field rather than a local so the named mutex stays referenced, and so held,
        /// for as long as the application runs.
        /// </summary>
        private Mutex mutex;
        public App()
        {
            // WPF raises Startup before it reads StartupUri, so the window chosen inside
            // App_Startup is the one that opens.
            this.Startup += new StartupEventHandler(App_Startup);
        }

        /// <summary>
        /// The order of steps matters: the culture and resources load first, then monitor mode is
        /// checked, then the single-instance check, then the settings, the database service and the
        /// window choice. Missing required keys make ToString throw, which lands in the outer catch
        /// and ends the program.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // A missing Language key throws here, before anything else is configured; the
                // outer handler then shows the message and exits.
                Mtd.Language = System.Configuration.ConfigurationManager.AppSettings["Language"].ToString();
                if (!string.IsNullOrEmpty(Mtd.Language))
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Mtd.Language);

                // For example, Language "en-US" gives the relative path
                // "Resources/Resources.en-US.xaml", merged into the application resources.
                string filename = string.Format("Resources/Resources.{0}.xaml", Mtd.Language);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                {
                    Source = new Uri(filename, UriKind.RelativeOrAbsolute)
                });

                #region 相关方法
                // ClearLogs runs before the monitor-mode branch, so both startup paths clear the
                // logs.
                Mtd mtd = new Mtd();
                mtd.ClearLogs();  //清空日志
                #endregion                

                // Monitor mode returns before the mutex is created and before all settings below
                // are read, so it skips the single-instance check and none of those Mtd fields get
                // set on this path.
                if (Business.Common.SystemClass.SystemSetting.MonitorF)
                {
                    this.StartupUri=new Uri("WinMonitorF.xaml", UriKind.RelativeOrAbsolute);
                    return;
                }

                //实例化互斥体
                mutex = new Mutex(true, "AutoWeighingSystem", out bool ret);
                //判断程序是否已经启动
                if (!ret)
                {
                    MessageBox.Show("程序已打开", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    System.Environment.Exit(0);
                }
                // machineType is read but the field assignment further down parses the same key
                // again.
                string machineType = System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString();
                string scaleType = System.Configuration.ConfigurationManager.AppSettings["ScaleType"].ToString();
                // Only the exact string "Y" turns a flag on; "y", "Yes" or an empty value all give
                // false, and the same rule holds for every Y/N setting below.
                bool useAutomaticControl = System.Configuration.ConfigurationManager.AppSettings["UseAutomaticControl"].ToString() == "Y" ? true : false;
             
                //使用哪种通信模式   【fatek-0  opc-1  mitsubishi-2】
                Mtd.CommType = System.Configuration.ConfigurationManager.AppSettings["CommType"].ToString();

                #region 登录界面用到的参数
                //称的类型，组合
                if (scaleType.Length == 1)
                {
                    // The first character is the master scale type and the second, if present, the
                    // assistant type; for example "AB" gives master "A" and assistant "B". An
                    // empty value goes to the else branch, where Substring throws into the outer
                    // handler.
                    Mtd.MasterScaleType = scaleType.Substring(0, 1).ToString();
                }
                else
                {
                    Mtd.MasterScaleType = scaleType.Substring(0, 1).ToString();
                    Mtd.AssistantScaleType = scaleType.Substring(1, 1).ToString();
                }
                Mtd.ScaleType = scaleType;
                #endregion
                //机台类型，工程师用到
                Mtd.MachineType = int.Parse(System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString());
                //语言类型，工程师用到
                Mtd.Language = System.Configuration.ConfigurationManager.AppSettings["Language"].ToString();
                // A key that is present but blank falls back to "A1" (and MachineID to "1"); a
                // missing key still throws on ToString.
                Mtd.BU_Code = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["BU_Code"].ToString()) ? "A1" : System.Configuration.ConfigurationManager.AppSettings["BU_Code"].ToString();
                Mtd.MachineID = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["MachineID"].ToString()) ? "1" : System.Configuration.ConfigurationManager.AppSettings["MachineID"].ToString();

                Mtd.PackingScaleExist = System.Configuration.ConfigurationManager.AppSettings["PackingScaleExist"].ToString() == "Y" ? true : false;
                Mtd.RubberScaleExist = System.Configuration.ConfigurationManager.AppSettings["RubberScaleExist"].ToString() == "Y" ? true : false;
                Mtd.MESExist = System.Configuration.ConfigurationManager.AppSettings["MESExist"].ToString() == "Y" ? true : false;
                Mtd.FormulaNeedVerify = System.Configuration.ConfigurationManager.AppSettings["FormulaNeedVerify"].ToString() == "Y" ? true : false;
                Mtd.TransferDataToERP = System.Configuration.ConfigurationManager.AppSettings["TransferDataToERP"].ToString() == "Y" ? true : false;
                Mtd.DataCollectionUseMysql = System.Configuration.ConfigurationManager.AppSettings["DataCollectionUseMysql"].ToString() == "Y" ? true : false;
                Mtd.ScaleType = System.Configuration.ConfigurationManager.AppSettings["ScaleType"].ToString();
                Mtd.UseAutomaticControl = useAutomaticControl;
                Mtd.AllowDeleteFormula = System.Configuration.ConfigurationManager.AppSettings["AllowDeleteFormula"].ToString();
                // This is the only setting here that defaults when the key is missing (to 9); a
                // present but non-numeric value makes int.Parse throw.
                Mtd.LevelOfRelayTankValue = System.Configuration.ConfigurationManager.AppSettings["LevelOfRelayTankValue"] == null ? 9 : int.Parse(System.Configuration.ConfigurationManager.AppSettings["LevelOfRelayTankValue"].ToString());
                Mtd.UseConstantTempMixing = System.Configuration.ConfigurationManager.AppSettings["UseConstantTempMixing"].ToString() == "Y" ? true : false;
                Mtd.liquidMSection = System.Configuration.ConfigurationManager.AppSettings["liquidMSection"].ToString() == "Y" ? true : false;

                #region 手动称用
                Mtd.HighMixerORBanburyMixer = int.Parse(System.Configuration.ConfigurationManager.AppSettings["HighMixerORBanburyMixer"].ToString());
                #endregion

                //工单完成度导出目录
                Mtd.ImportPath = System.Configuration.ConfigurationManager.AppSettings["WorkOrderCompletionPath"] != null && !string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString()) ? System.Configuration.ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString().Trim() : "D\\File";

                //是否整合版的数据库
                Mtd.IntegratedDbMode = System.Configuration.ConfigurationManager.AppSettings["IntegratedDbMode"].ToString() == "Y" ? true : false;
                Mtd.UseElectValvePosit= System.Configuration.ConfigurationManager.AppSettings["UseElectValvePosit"].ToString() == "Y" ? true : false;

                //电子秤防呆  输出单
                if (System.Configuration.ConfigurationManager.AppSettings["FoolProofing"] != null)
                {
                    // Only the first dash-separated part is used here; the same key is parsed
                    // again more fully further down.
                    string[] fp= System.Configuration.ConfigurationManager.AppSettings["FoolProofing"].ToString().Split('-');
                    Mtd.FoolProofing = fp[0] == "Y" ? true : false; 
                }

                if (System.Configuration.ConfigurationManager.AppSettings["UseModbusInterface"] != null)
                {                    
                    Mtd.UseModbusInterface = System.Configuration.ConfigurationManager.AppSettings["UseModbusInterface"].ToString() == "Y" ? true : false;                    
                }

                //高速机使用低速机读重量
                if (System.Configuration.ConfigurationManager.AppSettings["HighLowMixerConfig"] != null)
                {
                    // The value is positional: "Y-N-3-Y" gives high mixer control on, low mixer
                    // control off, LowMixerBatch 3 and isHighMixerSpeed true. With fewer than four
                    // parts the indexing throws, the outer handler catches it and the program
                    // exits.
                    string[] hlm = System.Configuration.ConfigurationManager.AppSettings["HighLowMixerConfig"].ToString().Split('-');
                    if (hlm.Count() > 0)
                    {
                        Mtd.UseHighMixerControl = hlm[0] == "Y" ? true : false;
                        Mtd.UseLowMixerControl = hlm[1] == "Y" ? true : false;

                        Mtd.LowMixerBatch = Convert.ToInt32(hlm[2]);
                        Mtd.isHighMixerSpeed = hlm[3] == "Y";
                    }
                }

                // 基础数据是否存电脑
               
                    if (System.Configuration.ConfigurationManager.AppSettings["BasicInfoStoragePC"] != null)
                    {
                        Mtd.BasicInfoStoragePC = System.Configuration.ConfigurationManager.AppSettings["BasicInfoStoragePC"].ToString() == "Y" ? true : false;
                    }

                    //自动校秤
                    if (System.Configuration.ConfigurationManager.AppSettings["AutoCheckScaleParam"] != null)
                    {
                        // Format is flag-weights-tolerance, with the weights split by commas:
                        // "Y-5,2-0.1" enables auto checking with powder weight 5, liquid weight 2
                        // and tolerance 0.1. A single weight sets only the powder value.
                        List<string> ass = System.Configuration.ConfigurationManager.AppSettings["AutoCheckScaleParam"].ToString().Split('-').ToList();
                        Mtd.isAutoCheckScale = ass[0] == "Y" ? true : false;
                        var weights = ass[1].Split(',');
                        if (weights.Length > 0)
                            Mtd.PowderScaleCalibrationWeight = decimal.Parse(weights[0]);
                        if (weights.Length > 1)
                            Mtd.LiquidScaleCalibrationWeight = decimal.Parse(weights[1]);
                        Mtd.AutoCheckScaleTolerance = Convert.ToDecimal(ass[2]);
                    }
                    //指纹仪功能
                    if (System.Configuration.ConfigurationManager.AppSettings["FingerConfig"] != null)
                    {
                        try
                        {
                            List<string> ass = System.Configuration.ConfigurationManager.AppSettings["FingerConfig"].ToString().Split('-').ToList();
                            // Any count other than two parts leaves both finger settings at their
                            // previous values. Errors are reported and startup continues, unlike
                            // the outer handler, which exits.
                            if (ass.Count == 2)
                            {
                                Mtd.IsUseFinger = ass[0] == "Y" ? true : false;
                                Mtd.IsFingerLogin = ass[1] == "Y" ? true : false;
                            }
                        }
                        catch 
                        {
                            MessageBox.Show("AppConfig->FingerConfig Error!");
                        }
                    }
                   //展示配方配置
                    Mtd.ShowFormulaName = System.Configuration.ConfigurationManager.AppSettings["ShowFormulaName"].ToString() == "Y" ? true : false;
                    Mtd.ShowPartName  = System.Configuration.ConfigurationManager.AppSettings["ShowPartName"].ToString() == "Y" ? true : false;
                    //送风机控制地面恒温
                    Mtd.FanSupplySystem = System.Configuration.ConfigurationManager.AppSettings["FanSupplySystem"].ToString() == "Y" ? true : false;
                
                  //LED
                Mtd.LEDboard= System.Configuration.ConfigurationManager.AppSettings["LEDboard"].ToString() == "Y" ? true : false;
                Mtd.LEDboardIP= System.Configuration.ConfigurationManager.AppSettings["LEDboardIP"].ToString();

                if (System.Configuration.ConfigurationManager.AppSettings["FoolProofing"] != null)
                {
                    try
                    {
                        List<string> ass = System.Configuration.ConfigurationManager.AppSettings["FoolProofing"].ToString().Split('-').ToList();
                        // With exactly six parts this pass overrides the FoolProofing flag set
                        // above and also sets the barcode checking type, the expiry-date
                        // requirement and the bucket low gauge. Only parts 0 to 3 are read. Any
                        // other part count keeps just the flag from the first pass.
                        if (ass.Count == 6)
                        {
                            Mtd.FoolProofing = ass[0] == "Y" ? true : false;
                            Mtd.BarcodeCheckingType = ass[1].ToString();
                            Mtd.MaterialNeedExpDate = ass[2] == "Y" ? true : false;
                            int tempInt = 0;
                            // A non-numeric fourth part leaves tempInt at 0, so
                            // BucketLowGaugeValue becomes 0 instead of raising an error.
                            int.TryParse(ass[3].ToString(), out tempInt);
                            Mtd.BucketLowGaugeValue= tempInt;
                        }
                    }
                    catch 
                    {
                        MessageBox.Show("AppConfig->FoolProofing Error!");
                    }
                }
                //小数点显示位数
                if (System.Configuration.ConfigurationManager.AppSettings["DecimalDigit"] != null)
                {
                    try
                    {
                        List<string> dd = System.Configuration.ConfigurationManager.AppSettings["DecimalDigit"].ToString().Split('-').ToList();
                        // Four integers map in order to the H, D, L and J digit counts, so
                        // "2-1-3-0" gives DecimalDigit_H 2, DecimalDigit_D 1, DecimalDigit_L 3 and
                        // DecimalDigit_J 0. A bad number shows a message and the remaining counts
                        // keep their previous values.
                        if (dd.Count == 4)
                        {
                            Mtd.DecimalDigit_H = int.Parse(dd[0]);
                            Mtd.DecimalDigit_D = int.Parse(dd[1]);
                            Mtd.DecimalDigit_L = int.Parse(dd[2]);
                            Mtd.DecimalDigit_J = int.Parse(dd[3]);
                        }
                    }
                    catch(Exception)
                    {
                        MessageBox.Show("AppConfig->DecimalDigit Error!");
                    }
                }               
                #region 数据库服务启动
                string ip = System.Configuration.ConfigurationManager.AppSettings["DBIP"].ToString();
                if (ip.IndexOf('.') == 0 || ip.IndexOf("127.0.0.1") == 0)
                {
                    ServiceController sc = new ServiceController();
                    sc.MachineName = "localhost";
                    // A named instance after a backslash maps to the service name MSSQL$ plus the
                    // upper-cased instance name, so ".\\sqlexpress" gives "MSSQL$SQLEXPRESS".
                    // Without a backslash the default instance name MSSQLSERVER is used.
                    int index = ip.IndexOf("\\");
                    if (index > 0)
                    {
                        sc.ServiceName = string.Format("MSSQL${0}", ip.Substring(index + 1).ToUpper());
                    }
                    else
                    {
                        sc.ServiceName = "MSSQLSERVER";
                    }

                    bool isExist = false;
                    // The service list is checked first so that a missing service leads to a clear
                    // message and exit rather than an exception from Start or Status.
                    var services = ServiceController.GetServices();
                    foreach (var item in services)
                    {
                        if (item.ServiceName == sc.ServiceName)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        //检查启动状态，如果服务没有开启，则开启此服务                
                        sc.Refresh();
                        if (sc.Status != ServiceControllerStatus.Running)
                        {
                            //启动此服务
                            sc.Start();
                            // The loop polls every 500 ms and ends only when the status reads
                            // Running. Wait blocks the startup thread, so no window opens until
                            // the database service is up.
                            Task task1 = new Task(() =>
                            {
                                while (sc.Status != ServiceControllerStatus.Running)
                                {
                                    //等待此服务启动,否则一直循环
                                    System.Threading.Thread.Sleep(500);
                                    sc.Refresh();
                                }
                            });
                            task1.Start();
                            task1.Wait();
                            task1.Dispose();
                        }
                    }
                    else     
                    {
                        MessageBox.Show("Database service does not exist. Please contact your system administrator.");       
                        // Exiting here skips window selection, the Modbus server, the database
                        // test and the material config load.
                        System.Environment.Exit(0);
                        return;     
                    }
                }
                #endregion

                Application application = Application.Current;
                // Within each communication type the checks run in a fixed order: high mixer
                // control wins over automatic control, which wins over the rubber scale, with a
                // plain window as the last choice. A CommType other than "0", "1" or "2" sets no
                // StartupUri here.
                if (Mtd.CommType == "2")
                {
                    if (Mtd.UseHighMixerControl)
                    {
                        application.StartupUri = new Uri("MitsubishiPLRHM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.UseAutomaticControl)
                    {
                        application.StartupUri = new Uri("MitsubishiPLRM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.RubberScaleExist)
                    {
                        application.StartupUri = new Uri("MitsubishiPLR.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        application.StartupUri = new Uri("MitsubishiPL.xaml", UriKind.RelativeOrAbsolute);
                    }
                }
                else if (Mtd.CommType == "0")
                {
                    if (Mtd.UseHighMixerControl)
                    {
                        application.StartupUri = new Uri("FatekPLRHM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.UseAutomaticControl)
                    {
                        application.StartupUri = new Uri("FatekPLRM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.RubberScaleExist)
                    {
                        application.StartupUri = new Uri("FatekPLR.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        application.StartupUri = new Uri("FatekPL.xaml", UriKind.RelativeOrAbsolute);
                    }
                    // The Fatek line opens AutoScaleNews, whose run button handles this line's
                    // states (CustomControl.StateRule); the Fatek windows above are not used.
                    application.StartupUri = new Uri("AutoScaleNews.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (Mtd.CommType == "1")
                {
                    if (Mtd.UseHighMixerControl)
                    {
                        application.StartupUri = new Uri("OPCPLRHM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.UseAutomaticControl)
                    {
                        application.StartupUri = new Uri("OPCPLRM.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else if (Mtd.RubberScaleExist)
                    {
                        application.StartupUri = new Uri("OPCPLR.xaml", UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        application.StartupUri = new Uri("OPCPL.xaml", UriKind.RelativeOrAbsolute);
                    }
                }
                #region 开启ModbusTcpServer
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        // Runs after the window has been chosen. CommType must be numeric here,
                        // and a failure to start is only shown, so startup goes on without the
                        // server.
                        ModbusServer.StartModbusTcpServer(int.Parse(Mtd.CommType));
                    }
                }
                catch (System.Exception error)
                {
                    MessageBox.Show(error.Message);
                }               
                #endregion

                #region 测试数据库连接
                // The connection test and the config load run inside Startup, before the
                // StartupUri window is created, so the window opens only after both have finished.
                new B_MainForm().TestDBConn();
                #endregion

                 #region 读取物料配置表的配置


                B_AppConfig conf = new B_AppConfig();
                // Any exception from this load reaches the outer catch and ends the process.
                conf.GetAppConfigList();


                #endregion



            }
            catch (System.Exception err)
            {
                // This catch covers every step above that has no handler of its own: the error is
                // shown and the process exits with code 0, so no window opens.
                MessageBox.Show(err.Message);
                System.Environment.Exit(0);
            }
                     
        }        
    }
}
