/*
 * Plots the recorded pressure, speed, temperature, power and current curves of one work-order
 * batch on a chart, with a cursor that reads out each plotted curve's value at a chosen time.
 * HasDataSource loads the five tables through B_Rpt_DataCollection, drops repeated X readings and
 * picks dtMaxData, the table that reaches the largest X. On Load, btnQuery_Click builds the
 * series, grid, phase strip lines and constant-temperature summary, then binds the tables. Every
 * cursor move, whether dragged, stepped with the << and >> buttons, typed in the text box or
 * caused by toggling a check box, goes through chartCurveGraph_CursorPositionChanging, which snaps
 * the position to a row of dtMaxData and labels that row's readings. Under
 * Common.Mtd.UseHighMixerControl only the temperature and current series are created and plotted.
 */
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 工单曲线图
    /// </summary>
    public partial class frm_BatchCurveGraph : frmTemplates.FrmTemp2
    {
        #region 全局变量
        /// <summary>
        /// The five Series are created in Initialize_chartCurveGraph. In high-mixer mode only the
        /// temperature and current ones are made, and the other three are left unset.
        /// </summary>
        Series PressureSeries;
        Series SpeedSeries;
        Series TemperatureSeries;
        Series PowerSeries;
        Series CurrentSeries;
        /// <summary>
        /// One table per quantity, filled by HasDataSource. The code reads the columns XValues (int
        /// seconds on the X axis), YValues (decimal reading), ValueIndex (row position after
        /// DeletebyXRepeat), ProcessName and ProcessType.
        /// </summary>
        DataTable dtPressure;
        DataTable dtSpeed;
        DataTable dtTemperature;
        DataTable dtPower;
        DataTable dtCurrent;
        /// <summary>
        /// Refers to whichever of the five tables has the largest X value. It is the reference for
        /// cursor snapping and stepping, and its first row supplies the begin time in the legend
        /// title.
        /// </summary>
        DataTable dtMaxData;
        /// <summary>
        /// Display prefixes with English defaults. Initialize_Param replaces them from dtLang, and
        /// the legend title and legend texts are assembled from them.
        /// </summary>
        string sConstantTemperatureMixing = "Constant temperature mixing:";
        string sBeginTime = "Begin time:";
        string sEndTime = "Finish time:";
        string sLowestTemperature = "Lowest temperature:";
        string sHighestTemperature = "Highest temperature:";
        string sPressure = "Pressure";
        string sSpeed = "Speed";
        string sTemperature = "Temperature";
        string sPower = "Power";
        string sCurrent = "Current";
        string sWorkOrderNo = "W/O No:";
        string sBatchNo = "Batch:";
        string sFormulaNo = "Formula No:";
        string sFormulaName = "Formula Name:";
        /// <summary>
        /// Legend title text before SetTemperatureLable appends the constant-temperature section.
        /// </summary>
        string sMainInfo = "";
        /// <summary>
        /// Set to true by SetTemperatureLable once constant-temperature readings with a lowest and
        /// highest value are found. It turns on the yellow begin line and the min/max temperature
        /// markers.
        /// </summary>
        bool bConstantTemperature = false;
        /// <summary>
        /// X positions in seconds and temperatures of the constant-temperature window, all computed
        /// in SetTemperatureLable.
        /// </summary>
        decimal ConstantBeginTime = 0;
        decimal ConstantEndTime = 0;
        decimal ConstantLowestTemperature = 0;
        decimal ConstantHighestTemperature = 0;
        decimal ConstantLowestTemperatureTime = 0;
        decimal ConstantHighestTemperatureTime = 0;
        /// <summary>
        /// Localized name of the series whose table became dtMaxData.
        /// </summary>
        string MaxDataSeriesName = "";
        /// <summary>
        /// Identify the batch. They are set by the four-argument constructor and used both for the
        /// curve query and for the legend title.
        /// </summary>
        string WorkOrderNo = "";
        string FormulaNo = "";
        string FormulaName = "";
        int Batch = 0;
        /// <summary>
        /// After the cursor handler has run, this holds an X value taken from a row of dtMaxData.
        /// The step buttons look that row up by this value.
        /// </summary>
        int CurrentCursorX = 0;
        /// <summary>
        /// Marker size and shape put on the highlighted point of each curve.
        /// </summary>
        int MarkerSize = 5;
        MarkerStyle MarkerStyle = MarkerStyle.Circle;
        private int iCount = 0;
        /// <summary>
        /// Largest XValues over the loaded tables. Cursor positions beyond it are clamped to it,
        /// and it is shown as the "/n" total beside the cursor box.
        /// </summary>
        private int MaxXValue = 0;
        /// <summary>
        /// Data access for the curve tables and the constant-temperature setting time.
        /// </summary>
        private B_Rpt_DataCollection brd = new B_Rpt_DataCollection();
        /// <summary>
        /// Largest YValues over the plotted tables; it feeds the Y grid interval.
        /// </summary>
        decimal maxYValue = 1;
        /// <summary>
        /// Maps the X of each phase marker to the process name shown on it. btnQuery_Click fills it
        /// and turns each entry into a red strip line.
        /// </summary>
        Dictionary<int, string> DicStripLine = new Dictionary<int, string>();
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves WorkOrderNo empty and Batch at 0, so HasDataSource returns false for a form built
        /// this way. The label strings keep their English defaults because Initialize_Param is not
        /// called.
        /// </summary>
        public frm_BatchCurveGraph()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the batch identity and then localizes the labels; no curve data is loaded here.
        /// </summary>
        public frm_BatchCurveGraph(string sWorkOrder, int iBatch, string sFormulaNo, string sFormulaName)
        {
            InitializeComponent();
            this.WorkOrderNo = sWorkOrder;
            this.Batch = iBatch;
            this.FormulaNo = sFormulaNo;
            this.FormulaName = sFormulaName;
            SetLanguage();
            Initialize_Param();
        }
        #endregion

        #region 窗体加载
        /// <summary>
        /// 参数初始化
        /// </summary>
        private void Initialize_Param()
        {
            // Each lookup takes the ControlText of the first dtLang row with that ControlName and
            // falls back to the English default when none matches. An exception shows its message,
            // and every later label keeps its previous value.
            try
            {
                DataRow[] dt = dtLang.Select("ControlName='W0577'");
                // The check box and the series name share one string, so the legend shows the same
                // word as the check box.
                cbPressure.Text = sPressure = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Pressure");

                dt = dtLang.Select("ControlName='W0578'");
                cbSpeed.Text = sSpeed = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Speed");

                dt = dtLang.Select("ControlName='W0579'");
                cbTemperature.Text = sTemperature = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Temperature");

                dt = dtLang.Select("ControlName='W0580'");
                cbPower.Text = sPower = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Power");

                dt = dtLang.Select("ControlName='W0581'");
                cbCurrent.Text = sCurrent = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Current");

                dt = dtLang.Select("ControlName='label1'");
                sWorkOrderNo = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "W/O No:");

                dt = dtLang.Select("ControlName='label2'");
                sBatchNo = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Batch:");

                dt = dtLang.Select("ControlName='label4'");
                sFormulaNo = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Formula No:");

                dt = dtLang.Select("ControlName='label6'");
                sFormulaName = (dt.Length > 0 ? dt[0]["ControlText"].ToString() : "Formula Name:");

                dt = dtLang.Select("ControlName='W0885'");
                // These five translations get a trailing colon appended, while the label1 to
                // label6 texts above are used unchanged.
                sConstantTemperatureMixing = (dt.Length > 0 ? dt[0]["ControlText"].ToString() + ":" : "Constant temperature mixing:");

                dt = dtLang.Select("ControlName='W0750'");
                sBeginTime = (dt.Length > 0 ? dt[0]["ControlText"].ToString() + ":" : "Begin time:");

                dt = dtLang.Select("ControlName='W0751'");
                sEndTime = (dt.Length > 0 ? dt[0]["ControlText"].ToString() + ":" : "Finish time:");

                dt = dtLang.Select("ControlName='W0946'");
                sLowestTemperature = (dt.Length > 0 ? dt[0]["ControlText"].ToString() + ":" : "Lowest temperature:");

                dt = dtLang.Select("ControlName='W0947'");
                sHighestTemperature = (dt.Length > 0 ? dt[0]["ControlText"].ToString() + ":" : "Highest temperature:");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 曲线图初始化
        /// </summary>
        private void Initialize_chartCurveGraph()
        {
            // Needs dtMaxData with at least one row, which holds after HasDataSource returns true.
            // The first row's XTimes becomes the begin-time line, followed by work order, batch,
            // formula number and formula name, one per line.
            sMainInfo = sBeginTime + dtMaxData.Rows[0]["XTimes"].ToString() + Environment.NewLine + sWorkOrderNo + WorkOrderNo + Environment.NewLine + sBatchNo + Batch + Environment.NewLine + sFormulaNo + FormulaNo + Environment.NewLine + sFormulaName + FormulaName + Environment.NewLine;

            // SetTemperatureLable has to run before the series are built and bound, because it
            // also sets bConstantTemperature and the constant-temperature times that
            // btnQuery_Click and the cursor handler read.
            string setMainInfo = SetTemperatureLable(sMainInfo);
            //曲线图中图例初始化
            this.chartCurveGraph.Legends[0].Title = setMainInfo;
            this.chartCurveGraph.Legends[0].TitleAlignment = System.Drawing.StringAlignment.Near;

            // Drops the designer's Series1 so that only the series built below are in the chart.
            chartCurveGraph.Series.Clear();
            #region 曲线图表图例
            int lineWidth = 1;
            if (!Common.Mtd.UseHighMixerControl)
            {
                // Series names are the localized labels. The chart's series collection refuses two
                // series with the same name, so these labels have to differ.
                PressureSeries = new Series(sPressure);
                PressureSeries.BorderWidth = lineWidth;
                PressureSeries.Color = Color.FromArgb(0, 51, 255);
                PressureSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(PressureSeries);

                SpeedSeries = new Series(sSpeed);
                SpeedSeries.BorderWidth = lineWidth;
                SpeedSeries.Color = Color.FromArgb(51, 255, 51);
                SpeedSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(SpeedSeries);

                PowerSeries = new Series(sPower);
                PowerSeries.BorderWidth = lineWidth;
                PowerSeries.Color = Color.FromArgb(102, 255, 255);
                PowerSeries.ChartType = SeriesChartType.Line;
                this.chartCurveGraph.Series.Add(PowerSeries);
            }

            // Temperature and current are built in both control modes.
            TemperatureSeries = new Series(sTemperature);
            TemperatureSeries.BorderWidth = lineWidth;
            TemperatureSeries.Color = Color.FromArgb(255, 0, 0);
            TemperatureSeries.ChartType = SeriesChartType.Line;
            this.chartCurveGraph.Series.Add(TemperatureSeries);

            CurrentSeries = new Series(sCurrent);
            CurrentSeries.BorderWidth = lineWidth;
            CurrentSeries.Color = Color.FromArgb(255, 60, 157);
            CurrentSeries.ChartType = SeriesChartType.Line;
            this.chartCurveGraph.Series.Add(CurrentSeries);
            #endregion

            // A CursorX interval of 1 keeps cursor positions on whole seconds, which the int.Parse
            // of the new position in the cursor handler depends on.
            chartCurveGraph.ChartAreas[0].CursorX.IsUserEnabled = true;
            chartCurveGraph.ChartAreas[0].CursorX.Interval = 1;
            chartCurveGraph.ChartAreas[0].AxisX.Title = "(s)";
            chartCurveGraph.ChartAreas[0].CursorX.Position = 0;
            chartCurveGraph.ChartAreas[0].CursorX.LineWidth = 1;
            // Routes every cursor change, including a drag, through the handler, which replaces
            // the proposed position with the snapped one.
            chartCurveGraph.CursorPositionChanging += chartCurveGraph_CursorPositionChanging;
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void frm_BatchCurveGraph_Load(object sender, EventArgs e)
        {
            //根据设备控制方式显示/隐藏图表中的series
            if (global::Common.Mtd.UseHighMixerControl)
            {
                // Hides the toggles of the series that Initialize_chartCurveGraph does not create
                // in this mode. These boxes stay checked, so the at-least-one-checked guard in the
                // toggle handlers never sees all five unchecked here.
                this.cbPressure.Visible = false;
                this.cbSpeed.Visible = false;
                this.cbPower.Visible = false;
            }

            this.chartCurveGraph.ChartAreas[0].Visible = true;

            // Builds and fills the chart right away. The handler does not read sender or args.
            this.btnQuery_Click(null, null);
        }

        #endregion

        #region 游标
        /// <summary>
        /// 游标改变
        /// </summary>
        private void chartCurveGraph_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            // The position is turned into an int through its string form, so it has to be a whole
            // number. Programmatic callers pass ints, and user drags are kept whole by the CursorX
            // interval.
            int XValues = int.Parse(e.NewPosition.ToString());
            // Past the last X, the cursor is clamped to MaxXValue and the handler runs again with
            // that value. The second run takes the else branch and does the labelling. Example:
            // with MaxXValue 600, a drag to 640 leaves the cursor at 600, since 600 exists in
            // dtMaxData.
            if (XValues > MaxXValue)//游标底部数值大于最大X轴值
            {
                e.NewPosition = MaxXValue;
                CursorEventArgs args = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, MaxXValue);
                chartCurveGraph_CursorPositionChanging(null, args);
            }
            else
            {
                // Snaps to the nearest row of dtMaxData and gets its ValueIndex.
                int iPositionIndex = GetPositionIndex(XValues);
                if (iPositionIndex >= 0)
                {
                    // Every marker and label on every point is cleared first, so only the newly
                    // chosen point of each curve stays highlighted.
                    if (!Common.Mtd.UseHighMixerControl)
                    {
                        PressureSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                        PressureSeries.Points.ToList().ForEach(P => P.Label = "");
                        PressureSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                        SpeedSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                        SpeedSeries.Points.ToList().ForEach(P => P.Label = "");
                        SpeedSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                        PowerSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                        PowerSeries.Points.ToList().ForEach(P => P.Label = "");
                        PowerSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                    }
                    TemperatureSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    TemperatureSeries.Points.ToList().ForEach(P => P.Label = "");
                    TemperatureSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                    CurrentSeries.Points.ToList().ForEach(P => P.MarkerStyle = MarkerStyle.None);
                    CurrentSeries.Points.ToList().ForEach(P => P.Label = "");
                    CurrentSeries.Points.ToList().ForEach(P => P.LabelBackColor = Color.Transparent);
                    // Replaces the requested X with the X of the snapped row. Example: a request
                    // for 47 with rows at 45 and 50 becomes 45, since 2 is nearer than 3.
                    DataRow[] dr = null;
                    string sWhere = "ValueIndex=" + iPositionIndex;
                    dr = dtMaxData.Select(sWhere);
                    XValues = int.Parse(dr[0]["XValues"].ToString());
                    if (!Common.Mtd.UseHighMixerControl)
                    {
                        // Other tables are matched by ValueIndex, the row number, not by X, so
                        // each series reports its reading at the same row position as the snapped
                        // dtMaxData row. Points[ValueIndex] finds that reading because DataBind
                        // added one point per row in table order, and DeletebyXRepeat numbered the
                        // rows 0 to n-1.
                        dr = dtPressure.Select(sWhere);
                        if (cbPressure.Checked && dtPressure != null && dr != null && dr.Length > 0)
                        {
                            PressureSeries.LegendText =sPressure+ ":" + dr[0]["YValues"].ToString();
                            PressureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                            PressureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                            PressureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].Label = dr[0]["YValues"].ToString();
                            PressureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                        }
                        else
                        {
                            // An unchecked series, or a table too short to reach this row number,
                            // shows ":0" in the legend and gets no marker.
                            PressureSeries.LegendText = sPressure+":0";
                        }
                        dr = dtSpeed.Select(sWhere);
                        if (cbSpeed.Checked && dtSpeed != null && dr != null && dr.Length > 0)
                        {
                            SpeedSeries.LegendText = sSpeed+":" + dr[0]["YValues"].ToString();
                            SpeedSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                            SpeedSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                            SpeedSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].Label = dr[0]["YValues"].ToString();
                            SpeedSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                        }
                        else
                        {
                            SpeedSeries.LegendText = sSpeed+":0";
                        }
                        // The lowest and highest temperature points of the constant-temperature
                        // window are marked again on each cursor move, since the clearing above
                        // wipes them; their labels read "X,Y". This block sits in the
                        // non-high-mixer branch, so high-mixer mode shows no such markers.
                        if (bConstantTemperature)//恒温搅拌
                        {
                            DataRow[] drTmp = null;
                            string sWhereTmp = "";
                            int iIndexTmp = 0;
                            // The stored times are snapped through dtMaxData and then looked up in
                            // dtTemperature by ValueIndex, in the same way as the cursor readings.
                            iIndexTmp = GetPositionIndex(int.Parse(ConstantLowestTemperatureTime.ToString()));
                            sWhereTmp = "ValueIndex=" + iIndexTmp;
                            drTmp = dtTemperature.Select(sWhereTmp);
                            if (drTmp != null && drTmp.Length > 0)
                            {
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].LabelForeColor = Color.DarkBlue;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].Label = drTmp[0]["XValues"].ToString() + "," + drTmp[0]["YValues"].ToString();
                            }
                            iIndexTmp = GetPositionIndex(int.Parse(ConstantHighestTemperatureTime.ToString()));
                            sWhereTmp = "ValueIndex=" + iIndexTmp;
                            drTmp = dtTemperature.Select(sWhereTmp);
                            if (drTmp != null && drTmp.Length > 0)
                            {
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].LabelForeColor = Color.DarkBlue;
                                TemperatureSeries.Points[int.Parse(drTmp[0]["ValueIndex"].ToString())].Label = drTmp[0]["XValues"].ToString() + "," + drTmp[0]["YValues"].ToString();
                            }
                        }
                        dr = dtPower.Select(sWhere);
                        if (cbPower.Checked && dtPower != null && dr != null && dr.Length > 0)
                        {
                            PowerSeries.LegendText = sPower+":" + dr[0]["YValues"].ToString();
                            PowerSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                            PowerSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                            PowerSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].Label = dr[0]["YValues"].ToString();
                            PowerSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                        }
                        else
                        {
                            PowerSeries.LegendText = sPower+":0";
                        }
                    }

                    // When the cursor lands on one of the min/max temperature points, the label
                    // set here replaces that point's "X,Y" label with the bare reading.
                    dr = dtTemperature.Select(sWhere);
                    if (cbTemperature.Checked && dtTemperature != null && dr != null && dr.Length > 0)
                    {
                        TemperatureSeries.LegendText = sTemperature+":" + dr[0]["YValues"].ToString();
                        TemperatureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                        TemperatureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                        TemperatureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].Label = dr[0]["YValues"].ToString();
                        TemperatureSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        TemperatureSeries.LegendText = sTemperature+":0";
                    }
                    dr = dtCurrent.Select(sWhere);
                    if (cbCurrent.Checked && dtCurrent != null && dr != null && dr.Length > 0)
                    {
                        CurrentSeries.LegendText = sCurrent+":" + dr[0]["YValues"].ToString();
                        CurrentSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerSize = this.MarkerSize;
                        CurrentSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].MarkerStyle = this.MarkerStyle;
                        CurrentSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].Label = dr[0]["YValues"].ToString();
                        CurrentSeries.Points[int.Parse(dr[0]["ValueIndex"].ToString())].LabelBackColor = Color.AliceBlue;
                    }
                    else
                    {
                        CurrentSeries.LegendText = sCurrent+":0";
                    }
                    // Stores the snapped X so the step buttons and check-box toggles can restart
                    // from it, and echoes it in the text box.
                    CurrentCursorX = XValues;
                    this.txtCurrentCursorX.Text = CurrentCursorX.ToString();
                }
                // Both the chart cursor and the event's NewPosition get the snapped X, so a drag
                // ends on a data point rather than on the raw mouse position.
                chartCurveGraph.ChartAreas[0].CursorX.Position = CurrentCursorX;
                e.NewPosition = CurrentCursorX;
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// 判断是否有数据
        /// </summary>
        public bool HasDataSource()
        {
            // Loads the five tables for WorkOrderNo and Batch and removes repeated X readings. On
            // success it sets iCount, MaxXValue, dtMaxData and MaxDataSeriesName. False means an
            // unusable identity or no rows at all.
            try
            {
                // An empty work order or a batch below 1 returns false before any query is made.
                if (string.IsNullOrEmpty(this.WorkOrderNo) || this.Batch < 1)
                {
                    return false;
                }

                // The last argument follows Common.Mtd.DataCollectionUseMysql. All five tables are
                // loaded in both control modes.
                if (global::Common.Mtd.DataCollectionUseMysql)
                {
                    dtPressure = brd.GetCurveValues("Pressure", this.WorkOrderNo, this.Batch.ToString(), true);
                    dtSpeed = brd.GetCurveValues("Speed", this.WorkOrderNo, this.Batch.ToString(), true);
                    dtTemperature = brd.GetCurveValues("Temperature", this.WorkOrderNo, this.Batch.ToString(), true);
                    dtPower = brd.GetCurveValues("Power", this.WorkOrderNo, this.Batch.ToString(), true);
                    dtCurrent = brd.GetCurveValues("Current", this.WorkOrderNo, this.Batch.ToString(), true);
                }
                else
                {
                    dtPressure = brd.GetCurveValues("Pressure", this.WorkOrderNo, this.Batch.ToString(), false);
                    dtSpeed = brd.GetCurveValues("Speed", this.WorkOrderNo, this.Batch.ToString(), false);
                    dtTemperature = brd.GetCurveValues("Temperature", this.WorkOrderNo, this.Batch.ToString(), false);
                    dtPower = brd.GetCurveValues("Power", this.WorkOrderNo, this.Batch.ToString(), false);
                    dtCurrent = brd.GetCurveValues("Current", this.WorkOrderNo, this.Batch.ToString(), false);
                }
                // Runs before the counts and maxima so that ValueIndex matches row position in
                // every table.
                DeletebyXRepeat();
                if (!Common.Mtd.UseHighMixerControl)
                {
                    // iCount is the largest row count of all tables, not necessarily that of
                    // dtMaxData. The right-step button and the phase strip width use it.
                    iCount = dtPressure.Rows.Count;
                    if (iCount < dtSpeed.Rows.Count)
                        iCount = dtSpeed.Rows.Count;
                    if (iCount < dtTemperature.Rows.Count)
                        iCount = dtTemperature.Rows.Count;
                    if (iCount < dtPower.Rows.Count)
                        iCount = dtPower.Rows.Count;
                    if (iCount < dtCurrent.Rows.Count)
                        iCount = dtCurrent.Rows.Count;

                    // With no rows anywhere, this returns false and leaves MaxXValue and dtMaxData
                    // as they were.
                    if (iCount < 1)
                    {
                        return false;
                    }
                    // Each Max throws InvalidOperationException when its table has no rows, and
                    // the catch below rethrows it; Field<int> also needs XValues to be an int
                    // column. Ties keep the earlier table because each test is strict, in the
                    // order pressure, speed, temperature, power, current. Example: if pressure and
                    // current both reach 900, dtPressure stays dtMaxData.
                    MaxXValue = dtPressure.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    dtMaxData = dtPressure;
                    MaxDataSeriesName = sPressure;
                    int iTmp = dtSpeed.AsEnumerable().Max(r => r.Field<int>("XValues"));

                    if (MaxXValue < iTmp)
                    {
                        MaxXValue = iTmp;
                        dtMaxData = dtSpeed;
                        MaxDataSeriesName = sSpeed;
                    }
                    iTmp = dtTemperature.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    if (MaxXValue < iTmp)
                    {
                        MaxXValue = iTmp;
                        dtMaxData = dtTemperature;
                        MaxDataSeriesName = sTemperature;
                    }
                    iTmp = dtPower.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    if (MaxXValue < iTmp)
                    {
                        MaxXValue = iTmp;
                        dtMaxData = dtPower;
                        MaxDataSeriesName = sPower;
                    }

                    iTmp = dtCurrent.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    if (MaxXValue < iTmp)
                    {
                        MaxXValue = iTmp;
                        dtMaxData = dtCurrent;
                        MaxDataSeriesName = sCurrent;
                    }
                    return true;
                }
                else
                {
                    // High-mixer mode compares only temperature and current, and temperature wins
                    // a tie.
                    iCount = dtTemperature.Rows.Count;
                    if (iCount < dtCurrent.Rows.Count)
                        iCount = dtCurrent.Rows.Count;
                    if (iCount < 1)
                    {
                        return false;
                    }

                    MaxXValue = dtTemperature.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    dtMaxData = dtTemperature;
                    MaxDataSeriesName = sTemperature;

                    int iTmp = dtCurrent.AsEnumerable().Max(r => r.Field<int>("XValues"));
                    if (MaxXValue < iTmp)
                    {
                        MaxXValue = iTmp;
                        dtMaxData = dtCurrent;
                        MaxDataSeriesName = sCurrent;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes each row whose XValues equals that of the row just before it, then renumbers
        /// ValueIndex from 0 to n-1. Walking backward lets row i be deleted without shifting the
        /// rows still to be checked, and the first row of each run is kept. Example: X 0, 1, 1, 2
        /// becomes 0, 1, 2 with indexes 0, 1, 2. Only neighbouring repeats are found, so equal X
        /// values that are apart in the order both stay.
        /// </summary>
        private void DeletebyXRepeat()
        {
            try
            {
                if (!Common.Mtd.UseHighMixerControl)
                {
                    for (int i = dtPressure.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtPressure.Rows[i]["XValues"].ToString() == dtPressure.Rows[i - 1]["XValues"].ToString())
                        {
                            dtPressure.Rows.RemoveAt(i);
                        }
                    }
                    // Renumbering keeps ValueIndex equal to row position, which the cursor handler
                    // uses to index the series points.
                    for (int i = 0; i < dtPressure.Rows.Count; i++)
                    {
                        dtPressure.Rows[i]["ValueIndex"] = i;
                    }

                    for (int i = dtSpeed.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtSpeed.Rows[i]["XValues"].ToString() == dtSpeed.Rows[i - 1]["XValues"].ToString())
                        {
                            dtSpeed.Rows.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < dtSpeed.Rows.Count; i++)
                    {
                        dtSpeed.Rows[i]["ValueIndex"] = i;
                    }

                    for (int i = dtPower.Rows.Count - 1; i > 0; i--)
                    {
                        if (dtPower.Rows[i]["XValues"].ToString() == dtPower.Rows[i - 1]["XValues"].ToString())
                        {
                            dtPower.Rows.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < dtPower.Rows.Count; i++)
                    {
                        dtPower.Rows[i]["ValueIndex"] = i;
                    }
                }


                // Temperature and current are cleaned in both modes; pressure, speed and power
                // only outside high-mixer mode.
                for (int i = dtTemperature.Rows.Count - 1; i > 0; i--)
                {
                    if (dtTemperature.Rows[i]["XValues"].ToString() == dtTemperature.Rows[i - 1]["XValues"].ToString())
                    {
                        dtTemperature.Rows.RemoveAt(i);
                    }
                }
                for (int i = 0; i < dtTemperature.Rows.Count; i++)
                {
                    dtTemperature.Rows[i]["ValueIndex"] = i;
                }

                for (int i = dtCurrent.Rows.Count - 1; i > 0; i--)
                {
                    if (dtCurrent.Rows[i]["XValues"].ToString() == dtCurrent.Rows[i - 1]["XValues"].ToString())
                    {
                        dtCurrent.Rows.RemoveAt(i);
                    }
                }
                for (int i = 0; i < dtCurrent.Rows.Count; i++)
                {
                    dtCurrent.Rows[i]["ValueIndex"] = i;
                }
            }
            catch (Exception ex)
            {
                // A failure here is shown and swallowed, so HasDataSource goes on with the tables
                // as they stand.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// 查询事件
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {

            // Reads the tables and MaxXValue that HasDataSource fills, so it depends on that call
            // having returned true beforehand.
            frmWaitingBox frmwaitbox = new frmWaitingBox(
            (obj, args) =>
            {
                // Invoke runs the body on the thread that owns the form. The chart and labels are
                // therefore changed on the UI thread however the waiting box calls this delegate.
                this.Invoke(new Action(() =>
                {
                    // Series and constant-temperature values are built first, because everything
                    // below uses them.
                    Initialize_chartCurveGraph();
                    // Shows the largest X as the total next to the cursor box, e.g. "/600".
                    this.lblTotal.Text = "/" + MaxXValue.ToString();
                    int iInterval = 0;
                    if (!Common.Mtd.UseHighMixerControl)
                    {
                        for (int i = 0; i < dtPressure.Rows.Count - 1; i++)
                        {
                            // A phase marker goes at the last reading of each ProcessName run. The
                            // i == dtPressure.Rows.Count - 2 test also marks the second-to-last reading. Example:
                            // names A, A, B, B give markers at the X of rows 1 and 2. Keys are
                            // XValues, and Dictionary.Add throws on a key it already holds.
                            if (dtPressure.Rows[i]["ProcessName"].ToString() != dtPressure.Rows[i + 1]["ProcessName"].ToString() || i == dtPressure.Rows.Count - 2)
                            {
                                DicStripLine.Add(int.Parse(dtPressure.Rows[i]["XValues"].ToString()), dtPressure.Rows[i]["ProcessName"].ToString());
                            }
                        }
                        // maxYValue here is the highest reading over all the loaded tables,
                        // whatever boxes are checked. SetYInterval is the variant that counts only
                        // checked series.
                        maxYValue = dtPressure.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal tmpV = dtSpeed.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        if (maxYValue < tmpV)
                            maxYValue = tmpV;
                        tmpV = dtTemperature.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        if (maxYValue < tmpV)
                            maxYValue = tmpV;
                        tmpV = dtPower.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        if (maxYValue < tmpV)
                            maxYValue = tmpV;
                        tmpV = dtCurrent.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        if (maxYValue < tmpV)
                            maxYValue = tmpV;
                    }
                    else
                    {
                        for (int i = 0; i < dtTemperature.Rows.Count - 1; i++)
                        {
                            if (dtTemperature.Rows[i]["ProcessName"].ToString() != dtTemperature.Rows[i + 1]["ProcessName"].ToString() || i == dtTemperature.Rows.Count - 2)
                            {
                                DicStripLine.Add(int.Parse(dtTemperature.Rows[i]["XValues"].ToString()), dtTemperature.Rows[i]["ProcessName"].ToString());
                            }
                        }
                        maxYValue = dtTemperature.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        decimal tmpV = dtCurrent.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                        if (maxYValue < tmpV)
                            maxYValue = tmpV;
                    }
                    // The Y grid step is 5 per started hundred of the top reading. Example:
                    // maxYValue 250 gives ceiling(2.5) = 3 and a step of 15, while 100 gives 5.
                    iInterval = 5 * int.Parse(Math.Ceiling((decimal)(maxYValue / 100)).ToString());

                    chartCurveGraph.ChartAreas[0].AxisX.Minimum = 0;
                    chartCurveGraph.ChartAreas[0].AxisY.Minimum = 0;
                    //horizontal
                    chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
                    // The X grid step grows by 20 for every full hundred seconds, using integer
                    // division. Example: MaxXValue 350 gives 350/100 = 3 and a step of 80, while
                    // 99 gives 20.
                    chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.Interval = 20 * (1 + MaxXValue / 100);
                    chartCurveGraph.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                    //Vertical
                    chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
                    chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = iInterval;
                    chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;

                    if (! Common.Mtd.UseHighMixerControl)
                    {
                        // DataBind adds one point per row in the table's order, with XValues as X
                        // and YValues as Y, so a point's index equals its row's ValueIndex.
                        PressureSeries.Points.DataBind(dtPressure.AsEnumerable(), "XValues", "YValues", "");
                        SpeedSeries.Points.DataBind(dtSpeed.AsEnumerable(), "XValues", "YValues", "");
                        PowerSeries.Points.DataBind(dtPower.AsEnumerable(), "XValues", "YValues", "");
                    }
                    TemperatureSeries.Points.DataBind(dtTemperature.AsEnumerable(), "XValues", "YValues", "");
                    CurrentSeries.Points.DataBind(dtCurrent.AsEnumerable(), "XValues", "YValues", "");

                    // Removes the designer's strip line before the phase markers are added.
                    chartCurveGraph.ChartAreas[0].AxisX.StripLines.Clear();
                    for (int i = 0; i < DicStripLine.Count; i++)
                    {
                        StripLine stripline = new StripLine();
                        stripline.BackColor = System.Drawing.Color.Red;
                        // The width scales with iCount so the marker stays visible on long runs:
                        // 1500 rows give 2*0.001*1500 = 3 seconds. IntervalOffset subtracts half
                        // the width to centre the strip on the phase X, so X 300 with width 3
                        // starts at 298.5. With no Interval set, each strip line is drawn once at
                        // its offset.
                        stripline.StripWidth = 2 * 0.001 * iCount;
                        stripline.Text = DicStripLine.ElementAt(i).Value;
                        stripline.IntervalOffset = DicStripLine.ElementAt(i).Key - stripline.StripWidth / 2;
                        stripline.ForeColor = Color.Green;
                        stripline.TextOrientation = TextOrientation.Horizontal;
                        stripline.TextAlignment = StringAlignment.Far;

                        chartCurveGraph.ChartAreas[0].AxisX.StripLines.Add(stripline);
                    }
                    // A yellow line one second wide, centred on ConstantBeginTime, marks the start
                    // of the constant-temperature window.
                    if (bConstantTemperature)
                    {
                        //增加恒温搅拌的开始时间线
                        StringAlignment tAlignment = StringAlignment.Center;
                        Color tBackColor = Color.Yellow;

                        StripLine stripline = new StripLine();
                        stripline.BackColor = tBackColor;
                        stripline.StripWidth = 1;
                        stripline.IntervalOffset = double.Parse(ConstantBeginTime.ToString()) - stripline.StripWidth / 2;
                        stripline.ForeColor = Color.Green;
                        stripline.TextOrientation = TextOrientation.Horizontal;
                        stripline.TextAlignment = tAlignment;
                        chartCurveGraph.ChartAreas[0].AxisX.StripLines.Add(stripline);
                    }


                    // Moves the cursor to X 0, which the handler snaps to the row nearest 0,
                    // filling the legend values and the text box.
                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, 0);
                    chartCurveGraph_CursorPositionChanging(null, e1);

                    if (!chartCurveGraph.Visible)
                    {
                        this.chartCurveGraph.Visible = true;
                    }
                    if (!this.label5.Visible)
                    {
                        this.label5.Visible = true;
                    }
                }
            ));
            });
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            //如果文件不存在，创建文件
            string folderPath = ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString()
                + "\\BatchCurve\\";
            // The folder is the WorkOrderCompletionPath app setting plus BatchCurve, created on
            // demand. If that setting is absent, the indexer returns null and the ToString call
            // throws before any dialog opens.
            if (!System.IO.Directory.Exists(folderPath))
            {
                System.IO.Directory.CreateDirectory(folderPath);
            }

            SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
            SaveFileDialog1.InitialDirectory = folderPath;
            // Offers four image formats. The chosen file's extension, not the filter index,
            // decides the format below.
            SaveFileDialog1.Filter = "Jpeg files (*.Jpeg)|*.Jpeg|Bmp files (*.Bmp)|*.Bmp|Png files (*.Png)|*.Png|Tiff files (*.Tiff)|*.Tiff";

            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string sFileName = SaveFileDialog1.FileName.ToString();
                // Splits the name at the last dot. Example: run.png gives path run and type PNG,
                // and the image is written as run.Png. An extension outside the four cases saves
                // nothing.
                string sFilePath = sFileName.Substring(0, sFileName.LastIndexOf("."));
                string sFileType = sFileName.Substring(sFileName.LastIndexOf(".") + 1);
                switch (sFileType.ToUpper())
                {
                    case "JPEG":
                        chartCurveGraph.SaveImage(sFilePath + ".Jpeg", ChartImageFormat.Jpeg);
                        break;
                    case "BMP":
                        chartCurveGraph.SaveImage(sFilePath + ".Bmp", ChartImageFormat.Bmp);
                        break;
                    case "PNG":
                        chartCurveGraph.SaveImage(sFilePath + ".Png", ChartImageFormat.Png);
                        break;
                    case "TIFF":
                        chartCurveGraph.SaveImage(sFilePath + ".Tiff", ChartImageFormat.Tiff);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 曲线项显示隐藏改变
        /// <summary>
        /// 压力显示隐藏改变
        /// </summary>
        private void cbPressure_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // If this change left all five boxes unchecked, the box is checked again so that
                // at least one curve stays. Setting Checked raises this handler once more, and
                // that nested run finds the series still in the chart and changes nothing.
                if ((this.cbPressure.Checked == false && this.cbTemperature.Checked == false
                    && this.cbPower.Checked == false && this.cbSpeed.Checked == false && this.cbCurrent.Checked == false))
                {
                    this.cbPressure.Checked = true;
                    SetXLable();
                    return;
                }
                // Adding and removing reuse the same Series object with its bound points, so a
                // curve comes back without rebinding.
                if (this.cbPressure.Checked == true && !this.chartCurveGraph.Series.Contains(PressureSeries))
                {
                    chartCurveGraph.Series.Add(PressureSeries);
                    SetXLable();

                    // Rerunning the cursor handler at the current X refreshes the legend values
                    // and markers for the new set of series.
                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
                else if (this.cbPressure.Checked == false && this.chartCurveGraph.Series.Contains(PressureSeries))
                {
                    chartCurveGraph.Series.Remove(PressureSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Speed显示隐藏改变
        /// </summary>
        private void cbSpeed_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard and add/remove steps as cbPressure_CheckedChanged, applied to the speed
            // series.
            try
            {
                if ((this.cbPressure.Checked == false && this.cbTemperature.Checked == false
                    && this.cbPower.Checked == false && this.cbSpeed.Checked == false && this.cbCurrent.Checked == false))
                {
                    this.cbSpeed.Checked = true;
                    SetXLable();
                    return;
                }
                if (this.cbSpeed.Checked == true && !this.chartCurveGraph.Series.Contains(SpeedSeries))
                {
                    chartCurveGraph.Series.Add(SpeedSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
                else if (this.cbSpeed.Checked == false && this.chartCurveGraph.Series.Contains(SpeedSeries))
                {
                    chartCurveGraph.Series.Remove(SpeedSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 温度显示隐藏改变
        /// </summary>
        private void cbTemperature_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard and add/remove steps as cbPressure_CheckedChanged, applied to the
            // temperature series.
            try
            {
                if ((this.cbPressure.Checked == false && this.cbTemperature.Checked == false
                    && this.cbPower.Checked == false && this.cbSpeed.Checked == false && this.cbCurrent.Checked == false))
                {
                    this.cbTemperature.Checked = true;
                    SetXLable();
                    return;
                }
                if (this.cbTemperature.Checked == true && !this.chartCurveGraph.Series.Contains(TemperatureSeries))
                {
                    chartCurveGraph.Series.Add(TemperatureSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
                else if (this.cbTemperature.Checked == false && this.chartCurveGraph.Series.Contains(TemperatureSeries))
                {
                    chartCurveGraph.Series.Remove(TemperatureSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 功率显示隐藏改变
        /// </summary>
        private void cbPower_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard and add/remove steps as cbPressure_CheckedChanged, applied to the power
            // series.
            try
            {
                if ((this.cbPressure.Checked == false && this.cbTemperature.Checked == false
                    && this.cbPower.Checked == false && this.cbSpeed.Checked == false && this.cbCurrent.Checked == false))
                {
                    this.cbPower.Checked = true;
                    SetXLable();
                    return;
                }
                if (this.cbPower.Checked == true && !this.chartCurveGraph.Series.Contains(PowerSeries))
                {
                    chartCurveGraph.Series.Add(PowerSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
                else if (this.cbPower.Checked == false && this.chartCurveGraph.Series.Contains(PowerSeries))
                {
                    chartCurveGraph.Series.Remove(PowerSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 电流显示隐藏改变
        /// </summary>
        private void cbCurrent_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard and add/remove steps as cbPressure_CheckedChanged, applied to the current
            // series, which exists in both modes.
            try
            {
                if ((this.cbPressure.Checked == false && this.cbTemperature.Checked == false
                    && this.cbPower.Checked == false && this.cbSpeed.Checked == false && this.cbCurrent.Checked == false))
                {
                    this.cbCurrent.Checked = true;
                    SetXLable();
                    return;
                }
                if (this.cbCurrent.Checked == true && !this.chartCurveGraph.Series.Contains(CurrentSeries))
                {
                    chartCurveGraph.Series.Add(CurrentSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
                else if (this.cbCurrent.Checked == false && this.chartCurveGraph.Series.Contains(CurrentSeries))
                {
                    chartCurveGraph.Series.Remove(CurrentSeries);
                    SetXLable();

                    CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, CurrentCursorX);
                    chartCurveGraph_CursorPositionChanging(null, e1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 游标显示
        /// <summary>
        /// 设置游标显示
        /// </summary>
        private void SetXLable()
        {
            // Removing and re-adding a series moves it to the end of the collection, and later
            // series are drawn over earlier ones. Among the series present, the resulting
            // back-to-front order is pressure, current, temperature, power, speed.
            try
            {
                // In high-mixer mode only current is moved to the end, so it is drawn above
                // temperature.
                if (Common.Mtd.UseHighMixerControl)
                {
                    if (this.chartCurveGraph.Series.Contains(CurrentSeries))
                    {
                        chartCurveGraph.Series.Remove(CurrentSeries);
                        chartCurveGraph.Series.Add(CurrentSeries);
                    }
                }
                else
                {
                    if (this.chartCurveGraph.Series.Contains(PressureSeries))
                    {
                        chartCurveGraph.Series.Remove(PressureSeries);
                        chartCurveGraph.Series.Add(PressureSeries);
                    }

                    if (this.chartCurveGraph.Series.Contains(CurrentSeries))
                    {
                        chartCurveGraph.Series.Remove(CurrentSeries);
                        chartCurveGraph.Series.Add(CurrentSeries);
                    }

                    if (this.chartCurveGraph.Series.Contains(TemperatureSeries))
                    {
                        chartCurveGraph.Series.Remove(TemperatureSeries);
                        chartCurveGraph.Series.Add(TemperatureSeries);
                    }

                    if (this.chartCurveGraph.Series.Contains(PowerSeries))
                    {
                        chartCurveGraph.Series.Remove(PowerSeries);
                        chartCurveGraph.Series.Add(PowerSeries);
                    }

                    if (this.chartCurveGraph.Series.Contains(SpeedSeries))
                    {
                        chartCurveGraph.Series.Remove(SpeedSeries);
                        chartCurveGraph.Series.Add(SpeedSeries);
                    }

                    // When the speed series holds no points, power, pressure and speed are taken
                    // off the chart and current is moved to the end, so only temperature and
                    // current remain, with current on top.
                    if (SpeedSeries.Points.ToList().Count < 1)
                    {

                        if (this.chartCurveGraph.Series.Contains(PowerSeries))
                        {
                            chartCurveGraph.Series.Remove(PowerSeries);
                        }
                        if (this.chartCurveGraph.Series.Contains(PressureSeries))
                        {
                            chartCurveGraph.Series.Remove(PressureSeries);
                        }
                        if (this.chartCurveGraph.Series.Contains(SpeedSeries))
                        {
                            chartCurveGraph.Series.Remove(SpeedSeries);
                        }



                        if (this.chartCurveGraph.Series.Contains(CurrentSeries))//放在最后，使电流居顶
                        {
                            chartCurveGraph.Series.Remove(CurrentSeries);
                            chartCurveGraph.Series.Add(CurrentSeries);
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
        /// 设置Y轴间隔
        /// </summary>
        private void SetYInterval()
        {
            // Uses the same interval formula as btnQuery_Click, but maxYValue is taken only over
            // the checked boxes; with none checked it stays 0, giving an interval of 0. Each Max
            // throws on an empty table, and the error message is shown.
            try
            {
                decimal tmpV = 0;
                maxYValue = 0;
                if (cbPressure.Checked)
                {
                    tmpV = dtPressure.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < tmpV)
                        maxYValue = tmpV;
                }
                if (cbTemperature.Checked)
                {
                    tmpV = dtTemperature.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < tmpV)
                        maxYValue = tmpV;
                }
                if (cbPower.Checked)
                {
                    tmpV = dtPower.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < tmpV)
                        maxYValue = tmpV;
                }
                if (cbSpeed.Checked)
                {
                    tmpV = dtSpeed.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < tmpV)
                        maxYValue = tmpV;
                }
                if (cbCurrent.Checked)
                {
                    tmpV = dtCurrent.AsEnumerable().Max(r => r.Field<decimal>("YValues"));
                    if (maxYValue < tmpV)
                        maxYValue = tmpV;
                }
                int iInterval = 0;
                iInterval = 5 * int.Parse(Math.Ceiling((decimal)(maxYValue / 100)).ToString());

                chartCurveGraph.ChartAreas[0].AxisY.MajorGrid.Interval = iInterval;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 设置恒温搅拌标签
        /// </summary>
        private string SetTemperatureLable(string MainInfo)
        {
            // Finds the constant-temperature readings (ProcessType 12) in dtTemperature and stores
            // their window and extremes in the Constant fields. It returns MainInfo with a section
            // listing begin, end, lowest and highest; without such readings MainInfo comes back
            // unchanged.
            try
            {
                //恒温搅拌
                if (dtTemperature == null || dtTemperature.Rows.Count < 0)
                    return MainInfo;

                string sInfo = MainInfo + Environment.NewLine + sConstantTemperatureMixing + Environment.NewLine;

                // Sorted by XValues, so the first row gives the begin and the last row the end of
                // the window.
                DataRow[] dr1 = dtTemperature.Select("ProcessType=12", "XValues");
                if (dr1 != null && dr1.Length > 0)
                {
                    ConstantBeginTime = decimal.Parse(dr1[0]["XValues"].ToString());
                    ConstantEndTime = decimal.Parse(dr1[dr1.Length - 1]["XValues"].ToString());
                    // The configured holding time, read from the first cell of the returned table,
                    // trims the window to its last part when the recorded span is longer. Example:
                    // readings from 100 to 400 s with a setting of 200 move the begin to 200. A
                    // setting of 400 would give 0, which is not above 100, so the begin stays 100.
                    DataTable dt = brd.GetConstantTemperatureSettingTime(WorkOrderNo, Batch.ToString());
                    decimal d1设定的恒温时间;
                    if (dt != null &&
                        dt.Rows.Count > 0 &&
                        decimal.TryParse(dt.Rows[0][0].ToString(), out d1设定的恒温时间) &&
                        ConstantBeginTime < ConstantEndTime - d1设定的恒温时间
                        )
                    {
                        ConstantBeginTime = ConstantEndTime - d1设定的恒温时间;
                    }

                    sInfo += string.Format("{0}{1}s", sBeginTime, ConstantBeginTime) + Environment.NewLine + string.Format("{0}{1}s", sEndTime, ConstantEndTime) + Environment.NewLine;

                    // Sorted by YValues ascending, so the first row is the lowest temperature and
                    // the last is the highest, each with its X.
                    DataRow[] dr2 = dtTemperature.Select("ProcessType=12 and XValues>=" + ConstantBeginTime, "YValues");
                    if (dr2 != null && dr2.Length > 0)
                    {
                        ConstantLowestTemperature = decimal.Parse(dr2[0]["YValues"].ToString());
                        ConstantHighestTemperature = decimal.Parse(dr2[dr2.Length - 1]["YValues"].ToString());
                        ConstantLowestTemperatureTime = decimal.Parse(dr2[0]["XValues"].ToString());
                        ConstantHighestTemperatureTime = decimal.Parse(dr2[dr2.Length - 1]["XValues"].ToString());
                        sInfo += string.Format("{0}{1}℃ ({2}s)", sLowestTemperature, ConstantLowestTemperature, ConstantLowestTemperatureTime) + Environment.NewLine + string.Format("{0}{1}℃ ({2}s)", sHighestTemperature, ConstantHighestTemperature, ConstantHighestTemperatureTime) + Environment.NewLine;

                        // MainInfo and bConstantTemperature change only when the trimmed window
                        // has rows. Otherwise the begin and end times are still stored, but the
                        // section is not returned.
                        MainInfo = sInfo;
                        bConstantTemperature = true;
                    }

                }


            }
            catch (Exception ex)
            {
                // On an error the message is shown and MainInfo is returned as it stood at that
                // point.
                MessageBox.Show(ex.Message);
            }
            return MainInfo;
        }


        /// <summary>
        /// 游标向左移动
        /// </summary>
        private void btnSubtract_Click(object sender, EventArgs e)
        {
            // Finds the dtMaxData row at CurrentCursorX and moves the cursor to the row whose
            // ValueIndex is one lower. At index 0, or if no row has that X, nothing happens.
            try
            {
                int iXValues = 0;
                string sWhere = "XValues=" + CurrentCursorX;
                DataRow[] datarows = dtMaxData.Select(sWhere);
                if (datarows != null && datarows.Length > 0)
                {
                    int iIndex = int.Parse(datarows[0]["ValueIndex"].ToString());
                    if (iIndex <= 0)
                    {
                        return;
                    }

                    sWhere = "ValueIndex=" + (iIndex - 1);
                    DataRow[] datarows2 = dtMaxData.Select(sWhere);
                    if (datarows2 != null && datarows2.Length > 0)
                    {
                        iXValues = int.Parse(datarows2[0]["XValues"].ToString());

                        CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, iXValues);
                        chartCurveGraph_CursorPositionChanging(null, e1);
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 游标向右移动
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Mirror of btnSubtract_Click, stepping to ValueIndex + 1.
            try
            {
                int iXValues = 0;
                string sWhere = "XValues=" + CurrentCursorX;
                DataRow[] datarows = dtMaxData.Select(sWhere);
                if (datarows != null && datarows.Length > 0)
                {
                    int iIndex = int.Parse(datarows[0]["ValueIndex"].ToString());
                    // iCount can exceed dtMaxData's row count, since it is the largest count over
                    // all tables. In that case the lookup below finds no row past dtMaxData's last
                    // row, and the button does nothing there.
                    if (iIndex >= iCount - 1)
                    {
                        return;
                    }
                    sWhere = "ValueIndex=" + (iIndex + 1);
                    DataRow[] datarows2 = dtMaxData.Select(sWhere);
                    if (datarows2 != null && datarows2.Length > 0)
                    {
                        iXValues = int.Parse(datarows2[0]["XValues"].ToString());

                        CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, iXValues);
                        chartCurveGraph_CursorPositionChanging(null, e1);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 获取当前位置的数据索引
        /// </summary>
        private int GetPositionIndex(int position)
        {
            // Returns the ValueIndex of the dtMaxData row whose X equals position, or else of the
            // row with the nearest X; a tie goes to the larger X because the test is strict.
            // Example: with rows at 10 and 20, position 15 gives the row at 20, 12 gives 10, and
            // -3 gives 10 since nothing is smaller.
            try
            {
                string sWhere = "XValues=" + position;
                DataRow[] datarows = dtMaxData.Select(sWhere);
                if (datarows == null || datarows.Length < 1)
                {
                    string sWhere1 = "XValues<" + position;
                    string sWhere2 = "XValues>" + position;

                    DataRow[] datarows1 = dtMaxData.Select(sWhere1, "XValues desc");
                    DataRow[] datarows2 = dtMaxData.Select(sWhere2, "XValues");

                    // If dtMaxData has no rows at all, datarows2[0] throws here and the catch
                    // rethrows it.
                    if (datarows1.Length < 1)//没有更小的time，取更大的
                    {
                        position = int.Parse(datarows2[0]["XValues"].ToString());
                    }
                    else if (datarows2.Length < 1)//没有更大的time，取更小的
                    {
                        position = int.Parse(datarows1[0]["XValues"].ToString());
                    }
                    else
                    {
                        int iXValues1 = int.Parse(datarows1[0]["XValues"].ToString());//小于
                        int iXValues2 = int.Parse(datarows2[0]["XValues"].ToString());//大于

                        if (Math.Abs(position - iXValues1) < Math.Abs(position - iXValues2))//就近原则，取更接近的time
                        {
                            position = iXValues1;
                        }
                        else
                        {
                            position = iXValues2;
                        }
                    }
                  
                }

                // Looks the chosen X up again to read its ValueIndex.
                sWhere = "XValues=" + position;
                datarows = dtMaxData.Select(sWhere);
                return int.Parse(datarows[0]["ValueIndex"].ToString());
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// 输入游标位置，实现Marker移动
        /// </summary>
        private void txtCurrentCursorX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Enter acts. A whole number moves the cursor there through the handler,
                // which clamps values above MaxXValue and snaps to the nearest row; any other text
                // is selected for retyping. The handler does not read the empty-string sender.
                if (e.KeyCode == Keys.Return)//回车
                {
                    int iXValues = 0;
                    if (int.TryParse(this.txtCurrentCursorX.Text.Trim(), out iXValues))
                    {
                        CursorEventArgs e1 = new CursorEventArgs(chartCurveGraph.ChartAreas[0], chartCurveGraph.ChartAreas[0].AxisX, iXValues);
                        chartCurveGraph_CursorPositionChanging("", e1);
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
        #endregion
    }
}
