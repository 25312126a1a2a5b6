/*
 * Shows two production batches' curves of one measured quantity (pressure, speed, temperature,
 * power or current) on one chart so they can be compared, with a movable cursor that reads both
 * curves' values at one X position. HasDataSource loads both curves, drops rows with repeated X
 * values, numbers the rest and picks the curve reaching the larger X as the reference table. On
 * load, the form fills the localized texts, builds the two series and the legend title, then binds
 * the data and places the cursor at X 0. Cursor moves from dragging, the << and >> buttons and the
 * text box all go through chartCurveGraph_CursorPositionChanging, which keeps CurrentCursorX and
 * the value labels in step. Export saves the chart as an image file.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AutoWeighingSystem.Forms.frmTemplates;
using System.Drawing.Imaging;
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using AutoScale.Model;
using System.Configuration;
using System.IO;
using AutoScale.Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 批次曲线对比
    /// </summary>
    public class frm_BatchCurveComparison : FrmTemp2
    {
        /// <summary>
        /// The two line series built in Initialize_chartCurveGraph, named "Curve1" and "Curve2";
        /// btnQuery_Click looks them up by these fixed names, not by the localized Curve1/Curve2
        /// texts.
        /// </summary>
        private Series CurveSeries1;
        private Series CurveSeries2;
        /// <summary>
        /// Curve rows returned by brd.GetCurveValues, read here through the columns XValues (int),
        /// YValues (decimal) and ValueIndex, which DeletebyXRepeat renumbers from 0 after dropping
        /// duplicate X rows.
        /// </summary>
        private DataTable dtCurveSeries1;
        private DataTable dtCurveSeries2;
        /// <summary>
        /// Whichever of the two curve tables has the larger maximum X (Curve1 on a tie); cursor
        /// snapping and stepping search this table, so positions can reach the end of the longer
        /// curve.
        /// </summary>
        private DataTable dtMaxData;

        /// <summary>
        /// Localized label texts, overwritten from dtLang in Initialize_language; each keeps its
        /// English default when no matching row exists.
        /// </summary>
        private string sPressure = "Pressure";
        private string sSpeed = "Speed";
        private string sTemperature = "Temperature";
        private string sPower = "Power";
        private string sCurrent = "Current";
        private string sWorkOrderNo = "W/O No:";
        private string sBatchNo = "Batch:";
        private string sFormulaNo = "Formula No:";
        private string sFormulaName = "Formula Name:";
        private string sMainInfo = "";

        /// <summary>
        /// Identifiers of the first compared batch, set only by the five-argument constructor.
        /// </summary>
        private string WorkOrderNo1 = "";
        private string FormulaNo1 = "";
        private string FormulaName1 = "";
        private int Batch1 = 0;

        private string WorkOrderNo2 = "";
        private string FormulaNo2 = "";
        private string FormulaName2 = "";
        private int Batch2 = 0;

        int ReadTimes = 10;
        private string curveTypeName = "";
        private string Curve1 = "Curve1";
        private string Curve2 = "Curve2";
        private string MaxDataSeriesName = "";
        /// <summary>
        /// X position the cursor last settled on; the cursor handler falls back to it when a
        /// requested position matches no row.
        /// </summary>
        private int CurrentCursorX = 0;
        int MarkerSize = 5;
        MarkerStyle MarkerStyle = MarkerStyle.Circle;
        /// <summary>
        /// Row counts of the two curves after duplicate removal; iMaxCount is the larger one and
        /// bounds stepping with the &gt;&gt; button.
        /// </summary>
        int iCurve1Count = 0;
        int iCurve2Count = 0;
        int iMaxCount = 0;
        /// <summary>
        /// Largest X over both curves; cursor positions past it are clamped to it, and it is shown
        /// in lblTotal as "/MaxXValue".
        /// </summary>
        int MaxXValue = 0;
        B_Rpt_DataCollection brd = new B_Rpt_DataCollection();

        private System.Windows.Forms.DataVisualization.Charting.Chart chartCurveGraph;
        private Label lblMomentSelcet;
        private Panel panel1;
        private Button btnExport;
        private Label lblTotal;
        private TextBox txtCurrentCursorX;
        private Button btnAdd;
        private Button btnSubtract;
        private System.ComponentModel.IContainer components = null;

        public frm_BatchCurveComparison()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores which two work orders and batches to compare and the curve title; the
        /// parameterless constructor leaves these fields at their empty defaults.
        /// </summary>
        public frm_BatchCurveComparison(string Workorderno01, string Workorderno02, int Batch01, int Batch02, string CurveTypeName)
        {
            InitializeComponent();
            WorkOrderNo1 = Workorderno01;
            WorkOrderNo2 = Workorderno02;
            Batch1 = Batch01;
            Batch2 = Batch02;
            curveTypeName = CurveTypeName;
            SetLanguage();
        }

        /// <summary>
        /// 初始化控件是否可见
        /// </summary>
        private void Initialize_ControlVisible(bool b)
        {
            // Hides the chart and cursor label while loading and shows them again once a query
            // starts.
            try
            {
                chartCurveGraph.Visible = b;
                lblMomentSelcet.Visible = b;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Initialize_language()
        {
            try
            {
                // Each text is looked up in the dtLang table by its ControlName key; the first
                // matching row's ControlText wins.
                DataRow[] drs = dtLang.Select("ControlName='W0577'");
                sPressure = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Pressure";

                drs = dtLang.Select("ControlName='W0578'");
                sSpeed = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Speed";

                drs = dtLang.Select("ControlName='W0579'");
                sTemperature = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Temperature";

                drs = dtLang.Select("ControlName='W0580'");
                sPower = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Power";

                drs = dtLang.Select("ControlName='W0581'");
                sCurrent = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Current";

                drs = dtLang.Select("ControlName='W0574'");
                sWorkOrderNo = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "W/O No:";

                drs = dtLang.Select("ControlName='W0575'");
                sBatchNo = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Batch:";

                drs = dtLang.Select("ControlName='W0518'");
                sFormulaNo = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Formula No:";

                drs = dtLang.Select("ControlName='W0586'");
                sFormulaName = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Formula Name:";

                drs = dtLang.Select("ControlName='Curve1'");
                Curve1 = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Curve1";

                drs = dtLang.Select("ControlName='Curve2'");
                Curve2 = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "Curve2";

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 初始化生产曲线控件
        /// </summary>
        private void Initialize_chartCurveGraph()
        {
            try
            {
                // Builds the legend title: the curve type name, a blank line, then work order,
                // batch, formula number and formula name for each curve.
                sMainInfo = curveTypeName + Environment.NewLine + Environment.NewLine;
                
                // These locals hide the fields of the same names; only the locals feed the legend
                // title, and they stay "NULL" when no formula row matches a work order.
                string FormulaNo1 = "NULL";
                string FormulaName1 = "NULL";
                string FormulaNo2 = "NULL";
                string FormulaName2 = "NULL";
                // One query returns formula rows for both work orders; each curve's row is then
                // picked by matching WorkOrderNo.
                DataTable dtFormulaNoByWorkOrderNo = brd.GetFormulaNoByWorkOrderNo(WorkOrderNo1, WorkOrderNo2);
                if (dtFormulaNoByWorkOrderNo != null && dtFormulaNoByWorkOrderNo.Rows.Count > 0)
                {
                    DataRow[] drs1 = dtFormulaNoByWorkOrderNo.Select(string.Format("WorkOrderNo='{0}'", WorkOrderNo1));
                    if (drs1 != null && drs1.Length > 0)
                    {
                        FormulaNo1 = drs1[0]["FormulaCode"].ToString();
                        FormulaName1 = drs1[0]["FormulaName"].ToString();
                    }

                    DataRow[] drs2 = dtFormulaNoByWorkOrderNo.Select(string.Format("WorkOrderNo='{0}'", WorkOrderNo2));
                    if (drs2 != null && drs2.Length > 0)
                    {
                        FormulaNo2 = drs2[0]["FormulaCode"].ToString();
                        FormulaName2 = drs2[0]["FormulaName"].ToString();
                    }
                }

                sMainInfo = sMainInfo + Curve1 + ":" + Environment.NewLine;
                sMainInfo = sMainInfo + sWorkOrderNo + WorkOrderNo1 + Environment.NewLine;
                sMainInfo = sMainInfo + sBatchNo + Batch1 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaNo + FormulaNo1 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaName + FormulaName1 + Environment.NewLine + Environment.NewLine;

                sMainInfo = sMainInfo + Curve2 + ":" + Environment.NewLine;
                sMainInfo = sMainInfo + sWorkOrderNo + WorkOrderNo2 + Environment.NewLine;
                sMainInfo = sMainInfo + sBatchNo + Batch2 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaNo + FormulaNo2 + Environment.NewLine;
                sMainInfo = sMainInfo + sFormulaName + FormulaName2 + Environment.NewLine;

                chartCurveGraph.Legends[0].Title = sMainInfo;
                chartCurveGraph.Legends[0].TitleAlignment = StringAlignment.Near;

                
                // Removes the designer's placeholder "Series1" so only the two comparison series
                // remain.
                chartCurveGraph.Series.Clear();
                int iLineWidth = 1;
                CurveSeries1 = new Series("Curve1");
                CurveSeries1.BorderWidth = iLineWidth;
                CurveSeries1.Color = Color.FromArgb(0, 51, 255);
                CurveSeries1.ChartType = SeriesChartType.Line;
                chartCurveGraph.Series.Add(CurveSeries1);


                CurveSeries2 = new Series("Curve2");
                CurveSeries2.BorderWidth = iLineWidth;
                CurveSeries2.Color = Color.FromArgb(51, 255, 51);
                CurveSeries2.ChartType = SeriesChartType.Line;
                chartCurveGraph.Series.Add(CurveSeries2);

                // An interval of 1 moves the user cursor in whole X units, which the handler's
                // int.Parse of the position depends on.
                chartCurveGraph.ChartAreas[0].CursorX.IsUserEnabled = true;
                chartCurveGraph.ChartAreas[0].CursorX.Interval = 1;

                // Subscribed here rather than in InitializeComponent, so the handler is attached
                // only once Load has run this method.
                chartCurveGraph.CursorPositionChanging += chartCurveGraph_CursorPositionChanging;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The order matters: texts must be loaded before the legend title is built from them, and
        /// the series must exist before btnQuery_Click binds points into them.
        /// </summary>
        private void frm_BatchCurveComparison_Load(object sender, EventArgs e)
        {
            Initialize_ControlVisible(false);
            SetLanguage();
            Initialize_language();
            Initialize_chartCurveGraph();
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// Moves the cursor to a valid X and updates both curves' marker, label and legend value.
        /// Callers that pass a null sender (load, step buttons, the clamping call) get no snapping,
        /// so a position without an exact X row leaves the cursor at the previous CurrentCursorX.
        /// </summary>
        private void chartCurveGraph_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            try
            {
                int iCursorX = int.Parse(e.NewPosition.ToString());
                // Example: with MaxXValue 250 and a request of 300, the position is set to 250 and
                // the handler runs again with null sender for that position.
                if (iCursorX > MaxXValue)
                {
                    e.NewPosition = MaxXValue;
                    CursorEventArgs cea = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, MaxXValue);
                    chartCurveGraph_CursorPositionChanging(null, cea);
                    return;
                }

                string sWhere = "XValues=" + iCursorX.ToString();
                DataRow[] drsValue = dtMaxData.Select(sWhere);

                // Snapping for non-null senders (chart drag, text box). Example: X rows 10, 20, 30
                // and cursor 24 give data1 20 and data2 30; |24-20| = 4 is less than 6, so 20 is
                // chosen. At 25 the distances tie and the larger X, 30, is chosen.
                if (sender != null && (drsValue == null || drsValue.Length < 1))
                {
                    string sWhere1 = "XValues<" + iCursorX.ToString();
                    string sWhere2 = "XValues>" + iCursorX.ToString();
                    DataRow[] drsValue1 = dtMaxData.Select(sWhere1, "XValues desc");
                    DataRow[] drsValue2 = dtMaxData.Select(sWhere2);
                    int data2 = int.Parse(drsValue2[0]["XValues"].ToString());
                    // With no smaller X present, data1 takes data2, so the cursor snaps forward.
                    int data1 = drsValue1.Length > 0 ? int.Parse(drsValue1[0]["XValues"].ToString()) : data2;
                    if (Math.Abs(iCursorX - data1) < Math.Abs(iCursorX - data2))
                    {
                        iCursorX = data1;
                    }
                    else
                    {
                        iCursorX = data2;
                    }
                    sWhere = "XValues=" + iCursorX.ToString();
                    drsValue = dtMaxData.Select(sWhere);
                }

                if (drsValue != null && drsValue.Length > 0)
                {
                    // Clears markers and labels on every point of both series so only the current
                    // position stays highlighted.
                    CurveSeries1.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    CurveSeries1.Points.ToList().ForEach(P => P.Label = "");
                    CurveSeries1.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                    CurveSeries2.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    CurveSeries2.Points.ToList().ForEach(P => P.Label = "");
                    CurveSeries2.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);

                    // The reference row's ValueIndex selects the same row position in both curves,
                    // so the two values shown are matched by index after duplicate removal, not by
                    // equal X.
                    sWhere = "ValueIndex=" + drsValue[0]["ValueIndex"].ToString();
                    drsValue = dtCurveSeries1.Select(sWhere);
                    if (dtCurveSeries1 != null && drsValue != null && drsValue.Length > 0)
                    {
                        // The legend entry becomes the curve name plus its value, e.g.
                        // "Curve1:123.4"; a curve with fewer rows than the index shows ":0".
                        CurveSeries1.LegendText = Curve1 + ":" + drsValue[0]["YValues"].ToString();
                        // ValueIndex doubles as the point index because both series are bound from
                        // the same tables in the same row order.
                        CurveSeries1.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                        CurveSeries1.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                        CurveSeries1.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].Label = drsValue[0]["YValues"].ToString();
                        CurveSeries1.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        CurveSeries1.LegendText = Curve1 + ":0";
                    }

                    drsValue = dtCurveSeries2.Select(sWhere);
                    if (dtCurveSeries2 != null && drsValue != null && drsValue.Length > 0)
                    {
                        CurveSeries2.LegendText = Curve2 + ":" + drsValue[0]["YValues"].ToString();
                        CurveSeries2.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].MarkerSize = MarkerSize;
                        CurveSeries2.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].MarkerStyle = MarkerStyle;
                        CurveSeries2.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].Label = drsValue[0]["YValues"].ToString();
                        CurveSeries2.Points[int.Parse(drsValue[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        CurveSeries2.LegendText = Curve2 + ":0";
                    }
                    CurrentCursorX = iCursorX;
                    txtCurrentCursorX.Text = CurrentCursorX.ToString();
                }
                // Writing both the cursor position and e.NewPosition keeps the drawn cursor on the
                // settled X instead of the raw position requested.
                chartCurveGraph.ChartAreas[0].CursorX.Position = CurrentCursorX;
                e.NewPosition = CurrentCursorX;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 是否有数据
        /// </summary>
        public bool HasDataSource(string CurveType)
        {
            try
            {
                DataTable dtCurve1 = null;
                DataTable dtCurve2 = null;
                switch (CurveType)
                {

                    case "Pressure":
                        dtCurve1 = brd.GetCurveValues("Pressure", WorkOrderNo1, Batch1.ToString(), false);
                        dtCurve2 = brd.GetCurveValues("Pressure", WorkOrderNo2, Batch2.ToString(), false);
                        break;
                    case "Speed":
                        dtCurve1 = brd.GetCurveValues("Speed", WorkOrderNo1, Batch1.ToString(), false);
                        dtCurve2 = brd.GetCurveValues("Speed", WorkOrderNo2, Batch2.ToString(), false);
                        break;
                    case "Temperature":
                        dtCurve1 = brd.GetCurveValues("Temperature", WorkOrderNo1, Batch1.ToString(), false);
                        dtCurve2 = brd.GetCurveValues("Temperature", WorkOrderNo2, Batch2.ToString(), false);
                        break;
                    case "Power":
                        dtCurve1 = brd.GetCurveValues("Power", WorkOrderNo1, Batch1.ToString(), false);
                        dtCurve2 = brd.GetCurveValues("Power", WorkOrderNo2, Batch2.ToString(), false);
                        break;
                    case "Current":
                        dtCurve1 = brd.GetCurveValues("Current", WorkOrderNo1, Batch1.ToString(), false);
                        dtCurve2 = brd.GetCurveValues("Current", WorkOrderNo2, Batch2.ToString(), false);
                        break;
                    default:
                        return false;
                }

                // An empty first curve clears both series, resets the total to "/0", shows the
                // localized message and returns false; the second curve is handled the same way
                // below.
                if (dtCurve1 == null || dtCurve1.Rows.Count < 1)
                {
                    lblTotal.Text = "/0";
                    if (CurveSeries1 != null && CurveSeries1.Points.Count > 0)
                        CurveSeries1.Points.Clear();
                    if (CurveSeries2 != null && CurveSeries2.Points.Count > 0)
                        CurveSeries2.Points.Clear();
                    DataRow[] drs = dtLang.Select("ControlName='W0903'");
                    string msg = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "曲线1为空";
                    MessageBox.Show(msg);
                    return false;
                }
                if (dtCurve2 == null || dtCurve2.Rows.Count < 1)
                {
                    lblTotal.Text = "/0";
                    if (CurveSeries1 != null && CurveSeries1.Points.Count > 0)
                        CurveSeries1.Points.Clear();
                    if (CurveSeries2 != null && CurveSeries2.Points.Count > 0)
                        CurveSeries2.Points.Clear();
                    DataRow[] drs = dtLang.Select("ControlName='W0904'");
                    string msg = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "曲线2为空";
                    MessageBox.Show(msg);
                    return false;
                }
                // Duplicate removal must run before the counts and the maximum X so that
                // ValueIndex, counts and cursor limits describe the same rows.
                dtCurveSeries1 = dtCurve1;
                dtCurveSeries2 = dtCurve2;
                DeletebyXRepeat();
                iCurve1Count = dtCurveSeries1.Rows.Count;
                iCurve2Count = dtCurveSeries2.Rows.Count;
                iMaxCount = iCurve1Count < iCurve2Count ? iCurve2Count : iCurve1Count;

                // Field<int> requires the XValues column to hold int values; the curve with the
                // larger maximum becomes dtMaxData, e.g. maxima 180 and 240 make Curve2 the
                // reference with MaxXValue 240.
                MaxXValue = dtCurveSeries1.AsEnumerable().Max(r => r.Field<int>("XValues"));
                dtMaxData = dtCurveSeries1;
                MaxDataSeriesName = "Curve1";

                int m = dtCurveSeries2.AsEnumerable().Max(r => r.Field<int>("XValues"));
                if (MaxXValue < m)
                {
                    MaxXValue = m;
                    dtMaxData = dtCurveSeries2;
                    MaxDataSeriesName = "Curve2";
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws the loaded curves; it reads dtCurveSeries1, dtCurveSeries2 and MaxXValue, which
        /// only HasDataSource sets, so that call must have succeeded first. The drawing work is
        /// passed as a delegate to frmWaitingBox and run on the UI thread through Invoke.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                Initialize_ControlVisible(true);
                frmWaitingBox frm = new frmWaitingBox(delegate (object obj, EventArgs args)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblTotal.Text = "/" + MaxXValue.ToString();
                        // Y grid spacing comes from the larger maximum Y: 5 times its hundreds
                        // rounded up. Example: a maximum of 237 gives Ceiling(2.37) = 3, so lines
                        // every 15.
                        decimal d1 = dtCurveSeries1.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal d3 = dtCurveSeries2.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal d = d1 > d3 ? d1:d3;
                        int iMoudles = 5 * int.Parse((Math.Ceiling(d / 100)).ToString());

                        chartCurveGraph.ChartAreas[0].AxisX.Minimum = 0;
                        chartCurveGraph.ChartAreas[0].AxisY.Minimum = 0;

                        chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
                        // X grid spacing grows by 20 per full hundred of X: MaxXValue 99 gives 20,
                        // 250 gives 20 * 3 = 60 (integer division).
                        chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Interval = 20 * (1 + MaxXValue / 100);
                        chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                        chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
                        chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = iMoudles;
                        chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                        CurveSeries1.Points.Clear();
                        // Points are bound from the tables in row order, keeping point index equal
                        // to each row's ValueIndex.
                        CurveSeries1.Points.DataBind(dtCurveSeries1.AsEnumerable(), "XValues", "YValues", "");
                        CurveSeries2.Points.Clear();
                        CurveSeries2.Points.DataBind(dtCurveSeries2.AsEnumerable(), "XValues", "YValues", "");
                        // Axis labels are written only on the series with more rows, each showing
                        // its integer X value.
                        if (iCurve1Count < iCurve2Count)
                        {
                            for (int i = 0; i < iCurve2Count; i++)
                            {
                                chartCurveGraph.Series["Curve2"].Points[i].AxisLabel = int.Parse(dtCurveSeries2.Rows[i]["XValues"].ToString()).ToString();
                            }
                        }
                        else
                        {
                            for (int i = 0; i < iCurve1Count; i++)
                            {
                                chartCurveGraph.Series["Curve1"].Points[i].AxisLabel = int.Parse(dtCurveSeries1.Rows[i]["XValues"].ToString()).ToString();
                            }
                        }

                        //默认显示从0开始
                        chartCurveGraph.ChartAreas[0].AxisX.StripLines.Clear();
                        // Starts the cursor at X 0 with a null sender, so no snapping occurs; if
                        // no row has X 0 the cursor stays at the current CurrentCursorX.
                        CursorEventArgs cea = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, 0);
                        chartCurveGraph_CursorPositionChanging(null, cea);
                    }));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is exported before a query has made the chart visible.
                if (!chartCurveGraph.Visible)
                    return;

                // Export folder is the WorkOrderCompletionPath app setting plus a
                // BatchCurveComparison subfolder, created on first use.
                string worePath = ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\BatchCurveComparison\\";
                if (!Directory.Exists(worePath))
                {
                    Directory.CreateDirectory(worePath);
                }                

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = worePath;
                sfd.Filter = "Jpeg files (*.Jpeg)|*.Jpeg|Bmp files (*.Bmp)|*.Bmp|Png files (*.Png)|*.Png|Tiff files (*.Tiff)|*.Tiff";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string sFileName = sfd.FileName.ToString();
                    // The name is split at its last dot; the extension is matched
                    // case-insensitively and saved with a fixed casing, e.g. "run.png" is written
                    // as "run.Png". An extension outside the four listed saves nothing.
                    string sFullName = sFileName.Substring(0, sFileName.LastIndexOf("."));
                    string sExtName = sFileName.Substring(sFileName.LastIndexOf(".") + 1);
                    switch (sExtName.ToUpper())
                    {
                        case "JPEG":
                            this.chartCurveGraph.SaveImage(sFullName + ".Jpeg", ChartImageFormat.Jpeg);
                            break;
                        case "BMP":
                            this.chartCurveGraph.SaveImage(sFullName + ".Bmp", ChartImageFormat.Bmp);
                            break;
                        case "PNG":
                            this.chartCurveGraph.SaveImage(sFullName + ".Png", ChartImageFormat.Png);
                            break;
                        case "TIFF":
                            this.chartCurveGraph.SaveImage(sFullName + ".Tiff", ChartImageFormat.Tiff);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 去掉重复相同X坐标值的数据
        /// </summary>
        private void DeletebyXRepeat()
        {
            // Walking from the end lets RemoveAt run without shifting rows not yet checked. Only
            // neighbouring rows with the same X text are merged, keeping the first. Example: X 0,
            // 1, 1, 2 becomes 0, 1, 2.
            try
            {
                for (int j = dtCurveSeries1.Rows.Count - 1; j > 0; j--)
                {
                    if (dtCurveSeries1.Rows[j]["XValues"].ToString() == dtCurveSeries1.Rows[j - 1]["XValues"].ToString())
                    {
                        dtCurveSeries1.Rows.RemoveAt(j);
                    }
                }
                // Renumbering afterwards keeps ValueIndex equal to row position, which the cursor
                // handler uses as the series point index.
                for (int j = 0; j < dtCurveSeries1.Rows.Count; j++)
                {
                    dtCurveSeries1.Rows[j]["ValueIndex"] = j;
                }

                for (int j = dtCurveSeries2.Rows.Count - 1; j > 0; j--)
                {
                    if (dtCurveSeries2.Rows[j]["XValues"].ToString() == dtCurveSeries2.Rows[j - 1]["XValues"].ToString())
                    {
                        dtCurveSeries2.Rows.RemoveAt(j);
                    }
                }
                for (int j = 0; j < dtCurveSeries2.Rows.Count; j++)
                {
                    dtCurveSeries2.Rows[j]["ValueIndex"] = j;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 减小减量
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            // Moves the cursor to the previous row of the reference table: finds the current X's
            // ValueIndex, then the X of ValueIndex - 1. At index 0, or when the current X has no
            // row, nothing happens.
            try
            {
                int iCursorIndex = 0;
                string sWhere = "XValues=" + CurrentCursorX.ToString();
                DataRow[] drsValue = dtMaxData.Select(sWhere);
                if (drsValue != null && drsValue.Length > 0)
                {
                    int iValueIndex = int.Parse(drsValue[0]["ValueIndex"].ToString());
                    if (iValueIndex > 0)
                    {
                        sWhere = "ValueIndex=" + (iValueIndex - 1).ToString();
                        DataRow[] drsValue1 = dtMaxData.Select(sWhere);
                        if (drsValue1 != null && drsValue1.Length > 0)
                        {
                            iCursorIndex = int.Parse(drsValue1[0]["XValues"].ToString());
                            CursorEventArgs cea = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, iCursorIndex);
                            chartCurveGraph_CursorPositionChanging(null, cea);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 增加步数
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Moves the cursor to the next row of the reference table; the step is allowed while
            // the current index is below iMaxCount - 1 and the next ValueIndex row exists.
            try
            {
                int iCursorIndex = 0;
                string sWhere = "XValues=" + CurrentCursorX.ToString();
                DataRow[] drsValue = dtMaxData.Select(sWhere);
                if (drsValue != null && drsValue.Length > 0)
                {
                    int iValueIndex = int.Parse(drsValue[0]["ValueIndex"].ToString());
                    if (iValueIndex < iMaxCount - 1)
                    {
                        sWhere = "ValueIndex=" + (iValueIndex + 1).ToString();
                        DataRow[] drsValue1 = dtMaxData.Select(sWhere);
                        if (drsValue1 != null && drsValue1.Length > 0)
                        {
                            iCursorIndex = int.Parse(drsValue1[0]["XValues"].ToString());
                            CursorEventArgs cea = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, iCursorIndex);
                            chartCurveGraph_CursorPositionChanging(null, cea);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// On Enter, moves the cursor to the typed X. A non-null sender is passed so the value
        /// snaps to the nearest existing X; 0, negative or non-numeric input only selects the text
        /// for retyping.
        /// </summary>
        private void txtCurrentCursorX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    int i = 0;
                    if (int.TryParse(txtCurrentCursorX.Text.Trim(), out i) && i > 0)
                    {
                        CursorEventArgs cea = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, i);
                        chartCurveGraph_CursorPositionChanging("", cea);
                    }
                    else
                    {
                        txtCurrentCursorX.SelectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal, before the base form
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea2 = new ChartArea();
            StripLine stripLine2 = new StripLine();
            Legend legend2 = new Legend();
            Series series2 = new Series();
            System.Windows.Forms.DataVisualization.Charting.Title title2 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.chartCurveGraph = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.lblMomentSelcet = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTotal = new System.Windows.Forms.Label();
            this.txtCurrentCursorX = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSubtract = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartCurveGraph)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.chartCurveGraph.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;
            chartArea2.AxisX.IsLabelAutoFit = false;
            chartArea2.AxisX.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            stripLine2.BackColor = System.Drawing.Color.Red;
            stripLine2.StripWidth = 1D;
            chartArea2.AxisX.StripLines.Add(stripLine2);
            chartArea2.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            chartArea2.AxisY.IsLabelAutoFit = false;
            chartArea2.AxisY.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            chartArea2.BackColor = System.Drawing.Color.White;
            chartArea2.CursorX.IsUserEnabled = true;
            chartArea2.CursorX.LineColor = System.Drawing.Color.DarkBlue;
            chartArea2.CursorX.LineWidth = 2;
            chartArea2.InnerPlotPosition.Auto = false;
            chartArea2.InnerPlotPosition.Height = 90.55851F;
            chartArea2.InnerPlotPosition.Width = 95F;
            chartArea2.InnerPlotPosition.X = 5F;
            chartArea2.InnerPlotPosition.Y = 2.23404F;
            chartArea2.Name = "ChartArea1";
            chartArea2.Position.Auto = false;
            chartArea2.Position.Height = 94F;
            chartArea2.Position.Width = 75F;
            chartArea2.Position.X = 4F;
            this.chartCurveGraph.ChartAreas.Add(chartArea2);

            this.chartCurveGraph.Dock = System.Windows.Forms.DockStyle.Fill;

            legend2.BackColor = System.Drawing.Color.White;
            legend2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            legend2.IsDockedInsideChartArea = false;
            legend2.IsTextAutoFit = false;
            legend2.Name = "Legend1";
            legend2.Position.Auto = false;
            legend2.Position.Height = 60F;
            legend2.Position.Width = 20F;
            legend2.Position.X = 80F;
            legend2.Position.Y = 3F;
            legend2.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chartCurveGraph.Legends.Add(legend2);
            this.chartCurveGraph.Location = new System.Drawing.Point(0, 55);
            this.chartCurveGraph.Margin = new System.Windows.Forms.Padding(4);

            this.chartCurveGraph.Name = "chartCurveGraph";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.IsVisibleInLegend = false;
            series2.Legend = "Legend1";
            series2.Name = "Series1";
            this.chartCurveGraph.Series.Add(series2);
            this.chartCurveGraph.Size = new System.Drawing.Size(1465, 675);
            this.chartCurveGraph.TabIndex = 8;
            this.chartCurveGraph.Text = "CurveGraph";

            title2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            title2.Name = "Title1";
            this.chartCurveGraph.Titles.Add(title2);

            this.lblMomentSelcet.AutoSize = true;
            this.lblMomentSelcet.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMomentSelcet.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblMomentSelcet.Location = new System.Drawing.Point(43, 19);
            this.lblMomentSelcet.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMomentSelcet.Name = "lblMomentSelcet";
            this.lblMomentSelcet.Size = new System.Drawing.Size(103, 12);
            this.lblMomentSelcet.TabIndex = 3;
            this.lblMomentSelcet.Text = "Moment Select:";
            this.lblMomentSelcet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblMomentSelcet);
            this.panel1.Controls.Add(this.lblTotal);
            this.panel1.Controls.Add(this.txtCurrentCursorX);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.btnSubtract);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1465, 55);
            this.panel1.TabIndex = 7;

            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(266, 19);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(17, 12);
            this.lblTotal.TabIndex = 11;
            this.lblTotal.Text = "/0";

            this.txtCurrentCursorX.Location = new System.Drawing.Point(198, 15);
            this.txtCurrentCursorX.Name = "txtCurrentCursorX";
            this.txtCurrentCursorX.Size = new System.Drawing.Size(61, 21);
            this.txtCurrentCursorX.TabIndex = 10;
            this.txtCurrentCursorX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCurrentCursorX_KeyDown);

            this.btnAdd.Location = new System.Drawing.Point(301, 14);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(26, 23);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = ">>";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

            this.btnSubtract.Location = new System.Drawing.Point(166, 14);
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(26, 23);
            this.btnSubtract.TabIndex = 9;
            this.btnSubtract.Text = "<<";
            this.btnSubtract.UseVisualStyleBackColor = true;
            this.btnSubtract.Click += new System.EventHandler(this.btnSubtract_Click);

            this.btnExport.BackColor = System.Drawing.Color.AliceBlue;
            this.btnExport.Location = new System.Drawing.Point(385, 10);
            this.btnExport.Margin = new System.Windows.Forms.Padding(4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(100, 31);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1465, 730);
            this.Controls.Add(this.chartCurveGraph);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_BatchCurveComparison";
            this.ShowIcon = false;
            this.Text = "Batch Curve Comparison";
            this.Load += new System.EventHandler(this.frm_BatchCurveComparison_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartCurveGraph)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
