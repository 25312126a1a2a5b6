/*
 * Loads the program's settings once per process, using static constructors that run before a
 * class's first use. SystemSetting reads appSettings values into static properties: exact "Y"
 * flags, integers, character arrays, and compound values split on '-', ',' and ':'. LoadDeviceXml
 * first copies DeviceSource.xml over Device.xml. It then parses DeviceSettings.xml into two
 * matching controller/group/device lists, reads print layouts from PrintSettngs.xml, and builds
 * grouped language entries from B_WordBank. DeviceService, Group and Device hold those parsed
 * values, and their Dispose methods only clear some references.
 */
using AutoWeighingSystem.Business.StationUI;
using Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Xml;

namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// 系统设置类
    /// </summary>
    public class SystemSetting
    {
        /// <summary>
        /// 条码检查方式
        /// </summary>
        public static string BarcodeCheckingType = "1";
        /// <summary>
        /// 物料是否需要有效期
        /// </summary>
        public static bool MaterialNeedExpDate = false;

        /// <summary>
        /// Read from the BU_Code key. Like every setting assigned in the static constructor, it
        /// keeps its default (null here) if an earlier step in that constructor throws.
        /// </summary>
        public static string BU_Code { get; set; }
        /// <summary>
        /// 投料机有无投料扫描枪
        /// </summary>
        public static string ScanRubberBarcode { get; set; }
        /// <summary>
        /// 投料机投料扫描枪COM口
        /// </summary>
        public static string ScanBarcodeCOM { get; set; }
        /// <summary>
        /// 机台类型
        /// </summary>
        public static string MachineType { get; set; }
        /// <summary>
        /// 线体号
        /// </summary>
        public static string LineNo { get; set; }
        /// <summary>
        /// 是否等待投料
        /// </summary>
        public static bool WaitFeeding { get; set; }
        /// <summary>
        /// 是否采集
        /// </summary>
        public static bool DataCollection { get; set; }
        /// <summary>
        /// 称的类型
        /// </summary>
        public static char[] ScaleType { get; set; }
        /// <summary>
        /// 配料方式
        /// </summary>
        public static char[] BlankingWay { get; set; }
        /// <summary>
        /// 密炼时间只差
        /// </summary>
        public static int MixingCollectionTime { get; set; }
        /// <summary>
        /// 冷却时间只差
        /// </summary>
        public static int ColdCollectionTime { get; set; }
        /// <summary>
        /// 数据采集时间间隔(保存到数据库的间隔)
        /// </summary>
        public static int DataCollectionIntervalTime { get; set; }
        /// <summary>
        /// 投料机ID
        /// </summary>
        public static int MachineID { get; set; }
        /// <summary>
        /// 温度数据采集时间间隔(描点的间隔)
        /// </summary>
        public static int TemperatureTime { get; set; }
        /// <summary>
        /// 温度数据后台采集间隔(画趋势的间隔，UI不采用一样)
        /// </summary>
        public static int TemperatureIntervalTime { get; set; }
        /// <summary>
        /// 控制密炼时间/1000
        /// </summary>
        public static int MixingSliceTime { get; set; }
        /// <summary>
        /// 是否启用改密炼胶片头
        /// </summary>
        public static bool RubberScaleExist { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public static string Language { get; set; }
        /// <summary>
        /// 多语言是否使用XML
        /// </summary>
        public static bool MultiLanguageUseXml { get; set; }
        /// <summary>
        /// 其他扫描枪配置
        /// </summary>
        public static string ScanGeneralBarcode { get; set; }
        /// <summary>
        /// 液体单独结算
        /// </summary>
        public static bool liquidSection { get; set; }
        /// <summary>
        /// 数据采集是否使用MySQL
        /// </summary>
        public static bool DataCollectionUseMysql { get; set; }
        /// <summary>
        /// 密炼控制片数
        /// </summary>
        public static int RubberSNum { get; set; }
        /// <summary>
        /// 胶料校验
        /// </summary>
        public static Dictionary<string, RubberCheckModel> rubberCheckModel { get; set; }
        /// <summary>
        /// 补上的时间
        /// </summary>
        public static int AddSeconds { get; set; }

        /// <summary>
        /// 可配片重
        /// </summary>
        public static Dictionary<string, decimal> ScaleEachWeight { get; set; }
        /// <summary>
        /// The assignments run strictly in order inside one try. The first missing key or bad
        /// number jumps to the catch, so every later setting keeps its default: false, 0, null, or
        /// the initializers "1" and false on BarcodeCheckingType and MaterialNeedExpDate. Because
        /// the catch swallows the exception, the class still initialises and callers see partial
        /// settings instead of a TypeInitializationException.
        /// </summary>
        static SystemSetting()
        {
            try
            {
                // The AppSettings indexer returns null for a missing key, and calling ToString on
                // null throws. Any required key absent from the config therefore stops all the
                // loading below.
                SystemSetting.BU_Code = ConfigurationSettings.AppSettings["BU_Code"].ToString();
                SystemSetting.ScanRubberBarcode = ConfigurationSettings.AppSettings["ScanRubberBarcode"].ToString();
                SystemSetting.ScanBarcodeCOM = ConfigurationSettings.AppSettings["ScanBarcodeCOM"].ToString();
                SystemSetting.MachineType = ConfigurationSettings.AppSettings["MachineType"].ToString();
                SystemSetting.LineNo = ConfigurationSettings.AppSettings["LineNo"].ToString();
                // Flags compare exactly with uppercase "Y" and are not trimmed. "y", "Yes" or " Y"
                // all give false. Only MultiLanguageUseXml trims first.
                SystemSetting.WaitFeeding = ConfigurationSettings.AppSettings["WaitFeeding"].ToString() == "Y" ? true : false;
                // Every character becomes one entry, with no separator handling. For example, "12"
                // gives ['1','2'], and "1,2" gives ['1',',','2'].
                SystemSetting.ScaleType = ConfigurationSettings.AppSettings["ScaleType"].ToCharArray();
                SystemSetting.BlankingWay = ConfigurationSettings.AppSettings["BlankingWay"].ToCharArray();
                SystemSetting.DataCollection = ConfigurationSettings.AppSettings["DataCollection"].ToString() == "Y" ? true : false;
                // Int32.Parse throws on empty or non-numeric text, which aborts every setting
                // after this one.
                SystemSetting.MixingCollectionTime = Int32.Parse(ConfigurationSettings.AppSettings["MixingCollectionTime"].ToString());
                SystemSetting.ColdCollectionTime = Int32.Parse(ConfigurationSettings.AppSettings["ColdCollectionTime"].ToString());
                SystemSetting.DataCollectionIntervalTime = Int32.Parse(ConfigurationSettings.AppSettings["DataCollectionIntervalTime"].ToString());
                SystemSetting.MachineID = Int32.Parse(ConfigurationSettings.AppSettings["MachineID"].ToString());
                SystemSetting.TemperatureTime = Int32.Parse(ConfigurationSettings.AppSettings["TemperatureTime"].ToString());
                SystemSetting.TemperatureIntervalTime = Int32.Parse(ConfigurationSettings.AppSettings["TemperatureIntervalTime"].ToString());
                SystemSetting.MixingSliceTime = Int32.Parse(ConfigurationSettings.AppSettings["MixingSliceTime"].ToString());
                SystemSetting.Language = ConfigurationSettings.AppSettings["Language"].ToString();
                SystemSetting.MultiLanguageUseXml = ConfigurationSettings.AppSettings["MultiLanguageUseXml"].ToString().Trim() == "Y" ? true : false;
                SystemSetting.RubberScaleExist = ConfigurationSettings.AppSettings["RubberScaleExist"].ToString() == "Y" ? true : false;
                SystemSetting.ScanGeneralBarcode = ConfigurationSettings.AppSettings["ScanGeneralBarcode"].ToString();
                // The value comes from the key liquidMSection, not from a key named after the
                // property.
                SystemSetting.liquidSection = ConfigurationSettings.AppSettings["liquidMSection"].ToString() == "Y" ? true : false;

                SystemSetting.RubberSNum = Int32.Parse(ConfigurationSettings.AppSettings["RubberSNum"].ToString());
                SystemSetting.DataCollectionUseMysql = ConfigurationSettings.AppSettings["DataCollectionUseMysql"].ToString() == "Y" ? true : false;
                SystemSetting.RubberConveyorExist= ConfigurationSettings.AppSettings["RubberConveyorExist"].ToString() == "Y" ? true : false;
                // The value is split on commas and empty items are dropped. For example,
                // "100,,200," gives [100, 200]. Any non-integer item throws and stops loading.
                SystemSetting.ChartXYMaximum = Array.ConvertAll(ConfigurationSettings.AppSettings["ChartXYMaximum"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => int.Parse(s));

                SystemSetting.UseConstantTempMixing = ConfigurationSettings.AppSettings["UseConstantTempMixing"].ToString() == "Y" ? true : false;
                SystemSetting.UseAutomaticControl = ConfigurationSettings.AppSettings["UseAutomaticControl"].ToString() == "Y" ? true : false;
                SystemSetting.MESExist = ConfigurationSettings.AppSettings["MESExist"].ToString() == "Y" ? true : false;
                SystemSetting.ValveForLiquid = ConfigurationSettings.AppSettings["ValveForLiquid"].ToString() == "Y" ? true : false;
                // Unlike the lines above, these two compare the raw indexer result without calling
                // ToString. A missing SendMQTT or MonitorF key therefore yields false instead of
                // throwing.
                IsSendMQTT= ConfigurationSettings.AppSettings["SendMQTT"] == "Y" ? true : false;
                MonitorF = ConfigurationSettings.AppSettings["MonitorF"] == "Y" ? true : false;

                // FoolProofing is a six-part value separated by '-'. For example, "Y-1-N-20-30-Y"
                // sets FoolProofing true, BarcodeCheckingType "1", MaterialNeedExpDate false,
                // BucketLowGaugeValue 20, BucketLockCloseTime 30 and BucketLock true. Any other
                // part count leaves all six at their defaults without an error.
                List<string> FoolProofings = ConfigurationSettings.AppSettings["FoolProofing"].ToString().Split(new char[] { '-' }).ToList<string>();
                if (FoolProofings.Count == 6)
                {
                    SystemSetting.FoolProofing = FoolProofings[0] == "Y" ? true : false;
                    SystemSetting.BarcodeCheckingType = FoolProofings[1].ToString();
                    SystemSetting.MaterialNeedExpDate = FoolProofings[2] == "Y" ? true : false;

                    int n = 0;
                    // TryParse leaves n at 0 for unreadable text, so a bad number here yields 0
                    // instead of aborting as Int32.Parse would.
                    int.TryParse(FoolProofings[3].ToString(), out n);
                    SystemSetting.BucketLowGaugeValue = n;

                    int n2 = 0;
                    int.TryParse(FoolProofings[4].ToString(), out n2);
                    SystemSetting.BucketLockCloseTime = n2;

                    SystemSetting.BucketLock = FoolProofings[5] == "Y" ? true : false;
                }

                SystemSetting.ScanFoolBarcodeCOM = ConfigurationSettings.AppSettings["ScanFoolBarcodeCOM"].ToString();
                SystemSetting.RS232ToNetIP = ConfigurationSettings.AppSettings["RS232ToNetIP"].ToString();


                // This key is optional. When it is absent, isAutoCheckScale stays false and the
                // three decimals stay 0.
                if (ConfigurationSettings.AppSettings["AutoCheckScaleParam"] != null)
                {
                    // The expected form is flag-weights-tolerance. For example, "Y-20,5-0.5" gives
                    // isAutoCheckScale true, powder weight 20, liquid weight 5 and tolerance 0.5.
                    // Fewer than three dash parts throws and ends loading. The decimals parse with
                    // the current culture.
                    List<string> autoCheckScales = ConfigurationSettings.AppSettings["AutoCheckScaleParam"].ToString().Split(new char[] { '-' }).ToList<string>();
                    isAutoCheckScale = autoCheckScales[0] == "Y" ? true : false;
                    string[] indexValues = autoCheckScales[1].Split(',');
                    // String.Split always returns at least one element, so the powder weight is
                    // always parsed; an empty middle part makes decimal.Parse throw. The liquid
                    // weight is set only when a second comma item exists.
                    if (indexValues.Length > 0) PowderScaleCalibrationWeight = decimal.Parse(indexValues[0]);
                    if (indexValues.Length > 1)LiquidScaleCalibrationWeight = decimal.Parse(indexValues[1]);
                    AutoCheckScaleTolerance = Convert.ToDecimal(autoCheckScales[2]);
                }
                SystemSetting.ManualScaleUse = ConfigurationSettings.AppSettings["ManualScaleUse"].ToString() == "Y" ? true : false;
                SystemSetting.ScaleCOM = ConfigurationSettings.AppSettings["ScaleCOM"].ToString();
                SystemSetting.FanSupplySystem = ConfigurationSettings.AppSettings["FanSupplySystem"].ToString() == "Y" ? true : false;

                //密炼机控制策略
                if(ConfigurationSettings.AppSettings["HighLowMixerConfig"]!=null)
                {
                    // This value is optional and split on '-'. Split returns at least one element,
                    // so the count check passes whenever the key exists, and fewer than four parts
                    // throws into the outer catch. For example, "Y-N-1-Y" gives high control true,
                    // low control false, LowMixerBatch 1 and high speed true.
                    string[] strControls = ConfigurationSettings.AppSettings["HighLowMixerConfig"].ToString().Split(new char[] { '-' });
                    if (strControls.Count() > 0)
                    {
                        UseHighMixerControl = strControls[0] == "Y" ;
                        UseLowMixerControl = strControls[1] == "Y";
                        LowMixerBatch = Convert.ToInt32(strControls[2]);
                        isHighMixerSpeed = strControls[3] == "Y";
                    }
                }

                // GetrubberCheckModel and GetEachWeight catch and log their own errors. A bad
                // RubberCheck or EachWeight value leaves only that dictionary partial (or null if
                // the key is missing) and does not reach the message box below.
                GetrubberCheckModel();
                try
                {

                    // This inner try lets a missing or non-numeric AddSeconds fall back to 30
                    // without stopping GetEachWeight from running.
                    SystemSetting.AddSeconds = Int32.Parse(ConfigurationSettings.AppSettings["AddSeconds"].ToString());
                }
                catch (Exception)
                {
                    SystemSetting.AddSeconds = 30;
                }
                GetEachWeight();
            }
            catch (Exception ex)
            {
                // The message box is shown from inside the static constructor, on whichever thread
                // first touches SystemSetting. The exception is then logged and dropped.
                MessageBox.Show("获取配置文件异常");
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 根据物料重量设置配胶每片重量（根据物料名称判断和配胶单位判断）
        /// </summary>
        private static void GetEachWeight()
        {
            try
            {
                // EachWeight is a comma list of name:weight pairs. For example, "A:25,B:12.5"
                // gives A→25 and B→12.5. An item without exactly one colon is skipped.
                string configEachWeights= ConfigurationSettings.AppSettings["EachWeight"].ToString();
                string[] eachWeights = configEachWeights.Split(',');
                // The dictionary is created before the loop. A duplicate name (Add throws) or an
                // unreadable weight stops parsing but keeps the entries already added. A missing
                // key throws before this line, so ScaleEachWeight stays null.
                ScaleEachWeight = new Dictionary<string, decimal>();               
                foreach (string item in eachWeights)
                {
                    string[] itemDetail= item.Split(':');
                    if(itemDetail.Count()==2)
                    {
                        ScaleEachWeight.Add(itemDetail[0], decimal.Parse(itemDetail[1]));
                    }
                }                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 胶料校验map
        /// </summary>
        private static void GetrubberCheckModel()
        {
            try
            {
                // RubberCheck is a comma list of colon-separated entries of at least five fields:
                // code, then the ExpirationDate, Rescan, BuckleWeight and IsCheck flags. For
                // example, "R1:Y:N:Y:Y" maps R1 to true, false, true, true. Extra fields are
                // ignored.
                string rubberChecks = ConfigurationSettings.AppSettings["RubberCheck"].ToString();
                string[] rubberCheck = rubberChecks.Split(',');
                rubberCheckModel = new Dictionary<string, RubberCheckModel>();
                foreach (string item in rubberCheck)
                {
                    // RemoveEmptyEntries drops empty fields instead of reading them as false.
                    // "R1::N:Y:Y:Y" therefore becomes [R1, N, Y, Y, Y], and the flags shift one
                    // place left.
                    string[] itemDetail = item.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (itemDetail.Count() > 4)
                    {
                        // A repeated code makes Add throw. The catch logs it and keeps the models
                        // built so far, and later items are not read.
                        rubberCheckModel.Add(itemDetail[0], new RubberCheckModel { ExpirationDate = itemDetail[1] == "Y" ? true : false, Rescan = itemDetail[2] == "Y" ? true : false, BuckleWeight = itemDetail[3] == "Y" ? true : false, IsCheck= itemDetail[4] == "Y" ? true : false });
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// XY坐标值显示最大值
        /// </summary>
        public static int[] ChartXYMaximum { get; set; }
        /// <summary>
        /// 密炼机是否使用恒温系统
        /// </summary>
        public static bool UseConstantTempMixing { get; set; }
        /// <summary>
        /// 投料输送带
        /// </summary>
        public static bool RubberConveyorExist { get; set; }
        /// <summary>
        /// 是否启用自动控制密炼时间(使用恒温系统)
        /// </summary>
        public static bool UseAutomaticControl { get; set; }
        /// <summary>
        /// 是否与MES交互
        /// </summary>
        public static bool MESExist { get; set; }
        /// <summary>
        /// 小料是否走阀门
        /// </summary>
        public static bool ValveForLiquid { get; set; }
        /// <summary>
        /// 防呆相关，简易写，不用定义类
        /// </summary>
        public static bool FoolProofing { get; set; }
        /// <summary>
        /// 防呆(料桶料位低于设定值时，报警进入换料状态)
        /// </summary>
        public static int BucketLowGaugeValue { get; set; }
        /// <summary>
        /// 防呆(料桶料位变低后，特定时间后，料桶未关闭，自动退回下秤口)
        /// </summary>
        public static int BucketLockCloseTime { get; set; }
        /// <summary>
        /// 机械防呆(物料扫描检查)
        /// </summary>
        public static bool BucketLock { get; set; }
        /// <summary>
        /// 补上的防呆条码枪
        /// </summary>
        public static string ScanFoolBarcodeCOM { get; set; }
        /// <summary>
        /// 补上的防呆数据串口转TCP/IP的网口号
        /// </summary>
        public static string RS232ToNetIP { get; set; }

        /// <summary>
        /// 是否自动校秤
        /// </summary>
        public static bool isAutoCheckScale { get; set; }
        /// <summary>
        /// 粉料校秤重量
        /// </summary>
        public static decimal PowderScaleCalibrationWeight { get; set; }
        /// <summary>
        /// 液料校秤重量
        /// </summary>
        public static decimal LiquidScaleCalibrationWeight { get; set; }
        /// <summary>
        /// 秤盘允许误差范围(%)
        /// </summary>
        public static decimal AutoCheckScaleTolerance { get; set; }
        /// <summary>
        /// 风机配送配料系统
        /// </summary>
        public static bool FanSupplySystem { get; set; }
        /// <summary>
        /// 电子秤手工输入重量
        /// </summary>
        public static bool ManualScaleUse { get; set; }
        /// <summary>
        /// 电子秤通讯485串口号
        /// </summary>
        public static string ScaleCOM { get; set; }
        /// <summary>
        /// 是否发送MQTT
        /// </summary>
        public static bool IsSendMQTT { get; set; }
        /// <summary>
        /// 设置是否启用全域监控
        /// </summary>
        public static bool MonitorMain { get; set; }
        /// <summary>
        /// 是否开启局部监控
        /// </summary>
        public static bool MonitorF { get; set; }
        /// <summary>
        /// 是否使用大机控制器
        /// </summary>
        public static bool UseHighMixerControl { get; set; }
        /// <summary>
        /// 是否使用小机控制器
        /// </summary>
        public static bool UseLowMixerControl { get; set; }
        /// <summary>
        /// 小机转换炼次模式 0:双数开启高速 1.单数开启高速
        /// </summary>
        public static int LowMixerBatch { get; set; }
        /// <summary>
        /// 是否为大机高速混炼-1.是，0.否
        /// </summary>
        public static bool isHighMixerSpeed { get; set; }

    }

  
    /// <summary>
    /// 加载设备信息xml文件
    /// </summary>
    public class LoadDeviceXml
    {
        /// <summary>
        /// 控制器xml
        /// </summary>
        public static List<DeviceService> listDeviceServices = new List<DeviceService>();
        /// <summary>
        /// 控制器xml
        /// </summary>
        public static List<global::DeviceService.Device.DeviceService> listDeviceServices_1 = new List<global::DeviceService.Device.DeviceService>();
        /// <summary>
        /// 打印设置xml
        /// </summary>
        public static List<PrintBarcode> printBarcodes = new List<PrintBarcode>();
        /// <summary>
        /// 配方xml
        /// </summary>
        public static List<FormulaDetail> listFormula = new List<FormulaDetail>();
        /// <summary>
        /// 多语言
        /// </summary>
        public static List<AutoScale.Model.XML.WordCodeModel> ListWordCodeModels = new List<AutoScale.Model.XML.WordCodeModel>();
        /// <summary>
        /// 开放语言字典
        /// </summary>
        public static List<AutoScale.Model.XML.WordCodeGroupModel> listWordCodeGroupModels = new List<AutoScale.Model.XML.WordCodeGroupModel>();

        /// <summary>
        /// Static field initializers run before this body, so every list already exists even if a
        /// loader fails. Each of the four steps catches its own errors, so one bad file leaves only
        /// its own list empty or partial while the later steps still run.
        /// </summary>
        static LoadDeviceXml()
        {
            //复制xml文件
            InitDevice();
            //初始化控制器信息            
            InitDeviceSetting();
            //初始化打印信息
            GetPrinterSetting();

            //获取开放语言字典
            InitDeviceWordCode();

        }

        /// <summary>
        /// 复制DeviceSource.xml为Device.xml
        /// </summary>
        public static void InitDevice()
        {
            try
            {
                // The lock is taken on lockClass.lockres, so the copy cannot overlap other code
                // that locks the same object while it uses Device.xml.
                lock (lockClass.lockres)
                {
                    // The source is parsed fully into an XmlDocument and then saved, overwriting
                    // Device.xml each time. Because the method is public, any later call resets
                    // Device.xml to the current DeviceSource.xml.
                    using (XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "DeviceSource.xml"))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(reader);
                        reader.Close();
                        doc.Save(AppDomain.CurrentDomain.BaseDirectory + "Device.xml");
                        doc = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 初始化控制器设置
        /// </summary>
        private static void InitDeviceSetting()
        {
            try
            {
                // 导入配置文件
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSetting = new XmlReaderSettings();
                readerSetting.IgnoreComments = true;//忽略文档里面的注释
                // The reader skips comments, so comment nodes never appear among the child nodes
                // walked below.
                XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\DeviceSettings.xml", readerSetting);
                doc.Load(reader);

                // 根节点
                XmlElement root = doc.DocumentElement;
                // GetElementsByTagName matches DeviceService elements at any depth under the root,
                // in document order.
                XmlNodeList deviceNodeList = root.GetElementsByTagName("DeviceService");
                doc = null;
                // Each DeviceService element produces two parallel objects: the local
                // DeviceService with a string Port, and DeviceService.Device.DeviceService with an
                // int Port. Both are added together at the end of the iteration, so index i refers
                // to the same controller in both lists.
                foreach (XmlNode node in deviceNodeList)
                {
                    DeviceService ds = new DeviceService();
                    ds.listGroups = new List<Group>();
                    // Attributes["IP"] is null when the attribute is missing, and reading Value
                    // then throws. The catch stops parsing at this controller, keeping the
                    // controllers added before it.
                    ds.IP = node.Attributes["IP"].Value;
                    ds.Port = node.Attributes["Port"].Value;
                    ds.StationNo = node.Attributes["StationNo"].Value;
                    ds.Name = node.Attributes["Name"].Value;
                    ds.LineNo = node.Attributes["LineNo"].Value;

                    global::DeviceService.Device.DeviceService ds2 = new global::DeviceService.Device.DeviceService();
                    ds2.listGroups = new List<global::DeviceService.Device.Group>();
                    ds2.IP = node.Attributes["IP"].Value;
                    // The second copy parses Port as an integer. A non-numeric port aborts the
                    // load even though the first copy would store it as text.
                    ds2.Port = int.Parse(node.Attributes["Port"].Value);
                    ds2.StationNo = node.Attributes["StationNo"].Value;
                    ds2.Name = node.Attributes["Name"].Value;
                    ds2.LineNo = node.Attributes["LineNo"].Value;

                    // Every child node of a controller is read as a group and must carry Name and
                    // Sort attributes. Sort stays a string in both copies.
                    XmlNodeList listGroupNode = ((XmlElement)node).ChildNodes;
                    foreach (XmlNode nodeDevice in listGroupNode)
                    {
                        Group g = new Group();
                        g.listDevices = new List<Device>();
                        g.Name = nodeDevice.Attributes["Name"].Value;
                        g.Sort = nodeDevice.Attributes["Sort"].Value;

                        global::DeviceService.Device.Group g2 = new global::DeviceService.Device.Group();
                        g2.listDevices = new List<global::DeviceService.Device.Device>();
                        g2.Name = nodeDevice.Attributes["Name"].Value;
                        g2.Sort = nodeDevice.Attributes["Sort"].Value;

                        XmlNodeList deviceNode = ((XmlElement)nodeDevice).ChildNodes;
                        foreach (XmlNode nodes in deviceNode)
                        {
                            // IO_Address, Length, Title, Step, DecimalDigit and DataType are
                            // required. Byte, Type, LanguageCode and Name are optional and keep
                            // their defaults when absent.
                            Device d = new Device();
                            d.IO_Address = nodes.Attributes["IO_Address"].Value;
                            d.Length = int.Parse(nodes.Attributes["Length"].Value);
                            d.Title = nodes.Attributes["Title"].Value;
                            d.Step = int.Parse(nodes.Attributes["Step"].Value);
                            d.DecimalDigit = int.Parse(nodes.Attributes["DecimalDigit"].Value);
                            d.DataType = int.Parse(nodes.Attributes["DataType"].Value);
                            if (nodes.Attributes["Byte"] != null)
                                d.Byte = int.Parse(nodes.Attributes["Byte"].Value);
                            if (nodes.Attributes["Type"] != null)
                                d.Type = nodes.Attributes["Type"].Value;
                            if (nodes.Attributes["LanguageCode"] != null)
                                d.LanguageCode = nodes.Attributes["LanguageCode"].Value;
                            if (nodes.Attributes["Name"] != null)
                                d.Name = nodes.Attributes["Name"].Value;
                            g.listDevices.Add(d);


                            // The second copy takes the required attributes plus Byte only. Type,
                            // LanguageCode and Name are not copied into it.
                            global::DeviceService.Device.Device d2 = new global::DeviceService.Device.Device();
                            d2.IO_Address = nodes.Attributes["IO_Address"].Value;
                            d2.Length = int.Parse(nodes.Attributes["Length"].Value);
                            d2.Title = nodes.Attributes["Title"].Value;
                            d2.Step = int.Parse(nodes.Attributes["Step"].Value);
                            d2.DecimalDigit = int.Parse(nodes.Attributes["DecimalDigit"].Value);
                            d2.DataType = int.Parse(nodes.Attributes["DataType"].Value);
                            if (nodes.Attributes["Byte"] != null)
                                d2.Byte = int.Parse(nodes.Attributes["Byte"].Value);
                            g2.listDevices.Add(d2);
                        }
                        ds.listGroups.Add(g);
                        ds2.listGroups.Add(g2);
                    }
                    listDeviceServices.Add(ds);
                    listDeviceServices_1.Add(ds2);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取打印设置
        /// </summary>
        private static void GetPrinterSetting()
        {
            try
            {
                // 导入配置文件
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSetting = new XmlReaderSettings();
                readerSetting.IgnoreComments = true;//忽略文档里面的注释
                // GetAttribute returns an empty string for a missing attribute. String fields
                // below therefore become "", while the Int32.Parse calls throw and end the print
                // load.
                XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\PrintSettngs.xml", readerSetting);
                doc.Load(reader);

                // 根节点
                XmlElement root = doc.DocumentElement;
                XmlNodeList printSettings = root.GetElementsByTagName("PrintSetting");

                foreach (XmlNode node in printSettings)
                {
                    // The list is replaced for each PrintSetting element. Only the printers under
                    // the last PrintSetting element remain after the loop.
                    printBarcodes = new List<PrintBarcode>();
                    XmlNodeList PrintNodes = ((XmlElement)node).ChildNodes;
                    foreach (XmlNode node2 in PrintNodes)
                    {
                        PrintBarcode p = new PrintBarcode();
                        p.printSetup = new PrintBarcode.PrintSetup();
                        p.printWords = new List<PrintBarcode.PrintWord>();
                        p.printCodes = new List<PrintBarcode.PrintCode>();
                        p.printLines = new List<PrintBarcode.PrintLine>();
                        p.PrintName = ((XmlElement)node2).GetAttribute("PrintName");
                        p.StationName = ((XmlElement)node2).GetAttribute("StationName");
                        // PrintQty is required: an empty or non-numeric value throws, dropping
                        // this printer and every printer after it.
                        p.PrintQty = Int32.Parse(((XmlElement)node2).GetAttribute("PrintQty"));
                        XmlNodeList nodePrints = ((XmlElement)node2).ChildNodes;
                        foreach (XmlNode node3 in nodePrints)
                        {
                            // Children are dispatched by element name, and unknown names are
                            // ignored. A repeated PrintSetup overwrites the same printSetup
                            // object, so its last values win.
                            switch (node3.Name)
                            {
                                case "PrintSetup":
                                    p.printSetup.Width = ((XmlElement)node3).GetAttribute("Width");
                                    p.printSetup.Height = ((XmlElement)node3).GetAttribute("Height");
                                    p.printSetup.Speed = ((XmlElement)node3).GetAttribute("Speed");
                                    p.printSetup.Density = ((XmlElement)node3).GetAttribute("Density");
                                    p.printSetup.Sensor = ((XmlElement)node3).GetAttribute("Sensor");
                                    p.printSetup.Vertical = ((XmlElement)node3).GetAttribute("Vertical");
                                    p.printSetup.Pchar = ((XmlElement)node3).GetAttribute("Pchar");
                                    break;
                                case "PrintWord":
                                    PrintBarcode.PrintWord pw = new PrintBarcode.PrintWord();
                                    // Word coordinates, font height, rotation, style and underline
                                    // are parsed as integers. Code and line coordinates below are
                                    // kept as strings.
                                    pw.X = Int32.Parse(((XmlElement)node3).GetAttribute("X"));
                                    pw.Y = Int32.Parse(((XmlElement)node3).GetAttribute("Y"));
                                    pw.FontHeight = Int32.Parse(((XmlElement)node3).GetAttribute("FontHeight"));
                                    pw.Rotation = Int32.Parse(((XmlElement)node3).GetAttribute("Rotation"));
                                    pw.FontStype = Int32.Parse(((XmlElement)node3).GetAttribute("FontStype"));
                                    pw.FontUnderLine = Int32.Parse(((XmlElement)node3).GetAttribute("FontUnderLine"));
                                    pw.FaceName = ((XmlElement)node3).GetAttribute("FaceName");
                                    pw.Content = ((XmlElement)node3).GetAttribute("Content");
                                    pw.Key = ((XmlElement)node3).GetAttribute("Key");
                                    pw.Text = ((XmlElement)node3).GetAttribute("Text");
                                    p.printWords.Add(pw);
                                    break;
                                case "PrintCode":
                                    PrintBarcode.PrintCode pc = new PrintBarcode.PrintCode();
                                    pc.X = ((XmlElement)node3).GetAttribute("X");
                                    pc.Y = ((XmlElement)node3).GetAttribute("Y");
                                    pc.CodeType = ((XmlElement)node3).GetAttribute("CodeType");
                                    pc.Height = ((XmlElement)node3).GetAttribute("Height");
                                    pc.Readable = ((XmlElement)node3).GetAttribute("Readable");
                                    pc.Rotation = ((XmlElement)node3).GetAttribute("Rotation");
                                    pc.Narrow = ((XmlElement)node3).GetAttribute("Narrow");
                                    pc.Wide = ((XmlElement)node3).GetAttribute("Wide");
                                    pc.Code = ((XmlElement)node3).GetAttribute("Code");
                                    p.printCodes.Add(pc);
                                    break;
                                case "PrintLine":
                                    PrintBarcode.PrintLine pl = new PrintBarcode.PrintLine();
                                    pl.X = ((XmlElement)node3).GetAttribute("X");
                                    pl.Y = ((XmlElement)node3).GetAttribute("Y");
                                    pl.Width = ((XmlElement)node3).GetAttribute("Width");
                                    pl.Height = ((XmlElement)node3).GetAttribute("Height");
                                    p.printLines.Add(pl);
                                    break;
                            }
                        }
                        // A printer is appended only after all its children are read. An error
                        // keeps the printers added earlier in the current list.
                        printBarcodes.Add(p);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取开放语言字典 
        /// </summary>

        private static void InitDeviceWordCode()
        {
            try
            {
                AutoScale.BLL.B_WordBank bWordBank = new AutoScale.BLL.B_WordBank();
                // ListWordCodeModels is replaced with the full word list from B_WordBank. It then
                // serves as the lookup for the grouping below.
                ListWordCodeModels = bWordBank.GetWordCodeDetail();

                List<AutoScale.Model.XML.WordCodeGroupModel> wordCodeGroupModels = bWordBank.GetWordCodeGroupDetail();
                // For each group, every member code is matched against every word entry with the
                // same Code. This yields one entry per matching language, with ControlName from
                // the group and LanguageCode/LanguageText from the word list. For example, member
                // C1 with words C1/zh and C1/en gives two entries.
                foreach (var item in wordCodeGroupModels)
                {
                    AutoScale.Model.XML.WordCodeGroupModel groupByCode = new AutoScale.Model.XML.WordCodeGroupModel();
                    groupByCode.ListWordCodeModels = new List<AutoScale.Model.XML.WordCodeModel>();
                    groupByCode.GroupName = item.GroupName;
                    foreach (var item2 in item.ListWordCodeModels)
                    {
                        foreach (var item3 in ListWordCodeModels)
                        {
                            // A new object is created on every comparison, but it is added only
                            // when the codes match.
                            AutoScale.Model.XML.WordCodeModel wordCodeModels = new AutoScale.Model.XML.WordCodeModel();
                            if (item2.Code == item3.Code)
                            {
                                wordCodeModels.Code = item2.Code;
                                wordCodeModels.ControlName = item2.ControlName;
                                wordCodeModels.LanguageCode = item3.LanguageCode;
                                wordCodeModels.LanguageText = item3.LanguageText;
                                groupByCode.ListWordCodeModels.Add(wordCodeModels);
                            }
                        }
                    }
                    // Groups are appended to the existing list, not replacing it. A group with no
                    // matching words is still added with an empty entry list.
                    listWordCodeGroupModels.Add(groupByCode);
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }
    }

    /// <summary>
    ///控制器
    /// </summary>
    public class DeviceService : IDisposable
    {
        /// <summary>
        /// Kep服务IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// Kep服务端口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 控制器ID
        /// </summary>
        public string StationNo { get; set; }


        /// <summary>
        /// 控制器名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 设备线体
        /// </summary>
        public string LineNo { get; set; }

        /// <summary>
        /// 控制器内设备组
        /// </summary>
        public List<Group> listGroups { get; set; }

        /// <summary>
        /// Dispose only drops references to IP, Port, StationNo, Name and the group list. LineNo is
        /// kept, and the groups and their devices are not disposed.
        /// </summary>
        public void Dispose()
        {
            this.IP = null;
            this.Port = null;
            this.StationNo = null;
            this.Name = null;
            this.listGroups = null;
        }
    }

    /// <summary>
    /// 设备组
    /// </summary>
    public class Group : IDisposable
    {
        /// <summary>
        /// 设备组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 读取优先级
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// 每个组需要读取的设备集合
        /// </summary>
        public List<Device> listDevices { get; set; }

        /// <summary>
        /// This clears the name, sort and device list reference. The Device objects in the list are
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            this.Name = null;
            this.Sort = null;
            this.listDevices = null;
        }
    }

    /// <summary>
    /// 具体设备信息
    /// </summary>
    public class Device : IDisposable
    {
        /// <summary>
        ///标签索引
        /// </summary>
        public string IO_Address { get; set; }

        /// <summary>
        /// 递增
        /// D0000:10/D0010:10/D0020:10
        /// </summary>
        public int Step { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public int Length { get; set; }


        /// <summary>
        /// 数据类型
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// 字节格式（二进制时部分模型设置）
        /// </summary>
        public int Byte { get; set; }

        /// <summary>
        /// 小数位
        /// </summary>
        public int DecimalDigit { get; set; }

        /// <summary>
        /// 标签名
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 值描述
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 设备名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 多语言编码
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// IO_Address的范围
        /// </summary>
        public int IOLength { get; set; }

        /// <summary>
        /// Only IO_Address and Title are cleared. The numeric fields and Value, Type, Name and
        /// LanguageCode keep their values.
        /// </summary>
        public void Dispose()
        {
            this.IO_Address = null;
            this.Title = null;
        }


    }
}
