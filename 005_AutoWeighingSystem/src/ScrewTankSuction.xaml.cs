/*
 * Displays how screw tanks are assigned to blowers. On load it reads tank-to-blower entries from
 * an XML file, fills each entry with area, bucket and material data from the channel tank table,
 * and passes the full list to the MaterialTanks control. The same list is then split by scale type
 * and by blower number. Each blower group fills the next of six ScrewSuction panels, marked host
 * scale for type 1 or deputy scale for type 2. Panels past the last filled one are hidden, and the
 * last filled one is flagged as the bottom panel.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.UserControls3;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Xml;

namespace AutoWeighingSystem
{
    /// <summary>
    /// ScrewTankSuction.xaml 的交互逻辑
    /// </summary>
    public partial class ScrewTankSuction : Window
    {
        /// <summary>
        /// 讀取xml檔
        /// </summary>
        private XmlDocument xdo = new XmlDocument();

        /// <summary>
        /// 螺桶斗選通道設置
        /// </summary>
        private DataTable dtScrewBlower = new DataTable();

        /// <summary>
        /// 螺桶斗選
        /// </summary>
        private DataTable dtChannelTanks = new DataTable();

        /// <summary>
        /// 螺桶抽料參數集合
        /// </summary>
        private List<SuctionModel> listSuctionModel = new List<SuctionModel>();

        public ScrewTankSuction()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loading order matters here. dtChannelTanks is replaced with a table from the tank
        /// configuration before the XML is parsed, because each parsed entry looks up its area,
        /// bucket and material in it. Against the initial empty table, every model would keep
        /// default values.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            B_TanksConfig objTanksConfig = new B_TanksConfig();
            dtChannelTanks = objTanksConfig.GetChannelsTanks();
            ReadSettingXMLToDataTable();
        }

        /// <summary>
        /// 讀取xml设置到dtScrewBlower
        /// </summary>
        private void ReadSettingXMLToDataTable()
        {
            // Every failure inside lands in the empty catch below and no message is shown.
            // Examples are a missing file, no ScrewBlower node, or a bucket value that int.Parse
            // rejects. The panels stay as far as setup had got.
            try
            {
                if (!dtScrewBlower.Columns.Contains("ScaleType")) dtScrewBlower.Columns.Add("ScaleType");
                if (!dtScrewBlower.Columns.Contains("ScrewTankNo")) dtScrewBlower.Columns.Add("ScrewTankNo");
                if (!dtScrewBlower.Columns.Contains("BlowerNo")) dtScrewBlower.Columns.Add("BlowerNo");
                dtScrewBlower.Clear();

                // The path is built from the process working directory, not the executable's
                // folder. The file is found only when the app starts from a directory that holds
                // XML\ScrewBlower.xml.
                xdo.Load(Environment.CurrentDirectory + @"\XML\ScrewBlower.xml");
                // The // axis searches the whole document, so the first ScrewBlower element in
                // document order is used wherever it sits. Each of its children describes one
                // screw tank.
                XmlNode xAreaAll = xdo.DocumentElement.SelectSingleNode(@"//ScrewBlower");
                foreach (XmlNode aItem in xAreaAll.ChildNodes)
                {
                    // Each of the three attributes must be present, parse as an integer and be
                    // non-zero. An entry that fails any check is skipped without affecting the
                    // others; for example, ScrewTankNo="abc" or BlowerNo="0" drops just that
                    // entry.
                    int scaleType = 0;
                    if (aItem.Attributes["ScaleType"] == null || !int.TryParse(aItem.Attributes["ScaleType"].Value, out scaleType) || scaleType == 0)
                    {
                        continue;
                    }
                    int screwTankNo = 0;
                    if (aItem.Attributes["ScrewTankNo"] == null || !int.TryParse(aItem.Attributes["ScrewTankNo"].Value, out screwTankNo) || screwTankNo == 0)
                    {
                        continue;
                    }
                    int blowerNo = 0;
                    if (aItem.Attributes["BlowerNo"] == null || !int.TryParse(aItem.Attributes["BlowerNo"].Value, out blowerNo) || blowerNo == 0)
                    {
                        continue;
                    }

                    // Only ScaleType, ScrewNo and BlowerNo come from the XML. The remaining fields
                    // are filled from the channel tank table below.
                    SuctionModel model = new SuctionModel();
                    model.ScaleType = scaleType;
                    model.ScrewNo = screwTankNo;
                    model.BlowerNo = blowerNo;
                    // Matching compares text, so ChannelType and ChannelNo must be stored exactly
                    // as the integer prints. An entry with ScaleType 1 and ScrewTankNo 3 matches a
                    // row holding "1" and "3" but not "03". The first matching row wins. With no
                    // match, the model keeps its default area, bucket and material values but is
                    // still added.
                    foreach (DataRow dr in dtChannelTanks.Rows)
                    {
                        if (scaleType.ToString() == dr["ChannelType"].ToString() && screwTankNo.ToString() == dr["ChannelNo"].ToString())
                        {
                            // These four columns go through int.Parse, so an empty or non-numeric
                            // value throws and ends the whole read through the catch.
                            model.AreaNo = int.Parse(dr["AreaNo"].ToString());
                            model.BucketGroup = int.Parse(dr["BucketGroup"].ToString());
                            model.BucketNo = int.Parse(dr["BucketNo"].ToString());
                            model.PlcBucketNo = int.Parse(dr["PlcBucketNo"].ToString());
                            model.MaterialNo = dr["MaterialNo"].ToString();
                            break;
                        }
                    }
                    // listSuctionModel is a field and is not cleared here, so this method must run
                    // only once per window. A second call would append every entry again.
                    listSuctionModel.Add(model);
                }
                // MaterialTanks receives the complete list, including entries whose scale type
                // gets no panel below.
                MaterialTanks.InitializeControl(listSuctionModel);
                // Sorting by BlowerNo before grouping fixes two orders. GroupBy keeps keys in
                // order of first appearance, so the scale type that owns the smallest blower
                // number is handled first. Inside each scale type, the blower groups then come out
                // in ascending order.
                var gruopByScaleType = listSuctionModel.OrderBy(s => s.BlowerNo).GroupBy(w => new { w.ScaleType }).ToList();
                // index counts blower groups across both scale types. Host and deputy groups
                // therefore share the six panels in sequence rather than each starting at panel
                // one.
                int index = 0;
                foreach (var itemScaleType in gruopByScaleType.ToList())
                {
                    // Only scale types 1 and 2 get panels. Any other value is skipped and does not
                    // advance index.
                    if (itemScaleType.Key.ScaleType == 1)
                    {
                        // Each distinct BlowerNo within this scale type becomes one panel holding
                        // every screw tank that blower serves. For example, host entries with
                        // blowers 1, 1 and 2 give two groups: one panel with two tanks and the
                        // next with one.
                        var groupByBlower = itemScaleType.ToList().GroupBy(w => new { w.BlowerNo }).ToList();
                        foreach (var blowerNo in groupByBlower.ToList())
                        {
                            index++;
                            // Groups past the sixth still increment index but match no case, so
                            // their tanks get no panel.
                            switch (index)
                            {
                                case 1:
                                    List<SuctionModel> list1 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list1.Add(item);
                                    }
                                    ScrewSuction1.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction1.InitializeControl(list1);
                                    break;
                                case 2:
                                    List<SuctionModel> list2 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list2.Add(item);
                                    }
                                    ScrewSuction2.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction2.InitializeControl(list2);
                                    break;
                                case 3:
                                    List<SuctionModel> list3 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list3.Add(item);
                                    }
                                    ScrewSuction3.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction3.InitializeControl(list3);
                                    break;
                                case 4:
                                    List<SuctionModel> list4 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list4.Add(item);
                                    }
                                    ScrewSuction4.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction4.InitializeControl(list4);
                                    break;
                                case 5:
                                    List<SuctionModel> list5 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list5.Add(item);
                                    }
                                    ScrewSuction5.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction5.InitializeControl(list5);
                                    break;
                                case 6:
                                    List<SuctionModel> list6 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list6.Add(item);
                                    }
                                    ScrewSuction6.SelectScaleType = ucScrewSuction.ScaleType.HostScale;
                                    ScrewSuction6.InitializeControl(list6);
                                    break;
                            }
                        }
                    }
                    else if (itemScaleType.Key.ScaleType == 2)
                    {
                        // The deputy branch distributes groups the same way as the host branch,
                        // continuing from the current index. For example, if host groups took
                        // panels 1 and 2, the first deputy blower group fills panel 3, marked
                        // DeputyScale. A blower number used under both scale types yields a
                        // separate panel for each.
                        var groupByBlower = itemScaleType.ToList().GroupBy(w => new { w.BlowerNo }).ToList();
                        foreach (var blowerNo in groupByBlower.ToList())
                        {
                            index++;
                            switch (index)
                            {
                                case 1:
                                    List<SuctionModel> list1 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list1.Add(item);
                                    }
                                    ScrewSuction1.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction1.InitializeControl(list1);
                                    break;
                                case 2:
                                    List<SuctionModel> list2 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list2.Add(item);
                                    }
                                    ScrewSuction2.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction2.InitializeControl(list2);
                                    break;
                                case 3:
                                    List<SuctionModel> list3 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list3.Add(item);
                                    }
                                    ScrewSuction3.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction3.InitializeControl(list3);
                                    break;
                                case 4:
                                    List<SuctionModel> list4 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list4.Add(item);
                                    }
                                    ScrewSuction4.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction4.InitializeControl(list4);
                                    break;
                                case 5:
                                    List<SuctionModel> list5 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list5.Add(item);
                                    }
                                    ScrewSuction5.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction5.InitializeControl(list5);
                                    break;
                                case 6:
                                    List<SuctionModel> list6 = new List<SuctionModel>();
                                    foreach (SuctionModel item in blowerNo.ToList())
                                    {
                                        list6.Add(item);
                                    }
                                    ScrewSuction6.SelectScaleType = ucScrewSuction.ScaleType.DeputyScale;
                                    ScrewSuction6.InitializeControl(list6);
                                    break;
                            }
                        }
                    }
                }
                // index now holds the total number of blower groups. Panels numbered up to it are
                // visible, and the one equal to it gets BeBottom. With three groups, panels 1 to 3
                // show, panel 3 is the bottom one, and panels 4 to 6 are Hidden, which in WPF
                // still reserves their layout space. Zero groups hide all six panels; more than
                // six show all six with none marked bottom.
                ScrewSuction1.BeBottom = index == 1 ? true : false;
                ScrewSuction1.Visibility = index >= 1 ? Visibility.Visible : Visibility.Hidden;
                ScrewSuction2.BeBottom = index == 2 ? true : false;
                ScrewSuction2.Visibility = index >= 2 ? Visibility.Visible : Visibility.Hidden;
                ScrewSuction3.BeBottom = index == 3 ? true : false;
                ScrewSuction3.Visibility = index >= 3 ? Visibility.Visible : Visibility.Hidden;
                ScrewSuction4.BeBottom = index == 4 ? true : false;
                ScrewSuction4.Visibility = index >= 4 ? Visibility.Visible : Visibility.Hidden;
                ScrewSuction5.BeBottom = index == 5 ? true : false;
                ScrewSuction5.Visibility = index >= 5 ? Visibility.Visible : Visibility.Hidden;
                ScrewSuction6.BeBottom = index == 6 ? true : false;
                ScrewSuction6.Visibility = index >= 6 ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception ex)
            {

            }
        }

    }
}
