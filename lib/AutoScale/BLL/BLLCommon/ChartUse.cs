/*
 * Fills the first series of a Windows Forms chart from a DataTable and sets it up as a column or
 * pie chart. Column 0 of the table is the category and column 1 is the value. Both graph methods
 * go through FirstSeries, which creates the series when the chart has none and clears old points,
 * so drawing again on the same chart replaces the data instead of adding to it. SetChartStyle
 * applies the shared look to every chart area and is called on its own.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace AutoScale.BLL.BLLCommon
{
    /// <summary>
    /// 报表图表：第一列为类别，第二列为数值
    /// </summary>
    public static class ChartUse
    {
        /// <summary>
        /// 统一外观：白底、浅色网格线
        /// </summary>
        public static void SetChartStyle(Chart chart)
        {
            chart.BackColor = Color.White;
            foreach (ChartArea area in chart.ChartAreas)
            {
                area.BackColor = Color.White;
                area.AxisX.MajorGrid.LineColor = Color.Gainsboro;
                area.AxisY.MajorGrid.LineColor = Color.Gainsboro;
                // An interval of 1 gives every category its own X-axis label, and the -45 degree
                // angle tilts the labels so long category names fit side by side.
                area.AxisX.Interval = 1;
                area.AxisX.LabelStyle.Angle = -45;
            }
        }

        /// <summary>
        /// 柱状图；showValue 时在柱上标出数值
        /// </summary>
        public static void GraphBarChart(DataTable dt, Chart chart, string title, bool showValue)
        {
            Series series = FirstSeries(chart, dt);
            series.ChartType = SeriesChartType.Column;
            series.Name = title;
            series.LegendText = title;
            series.IsValueShownAsLabel = showValue;
        }

        /// <summary>
        /// 饼图，标签为类别与百分比
        /// </summary>
        public static void GraphPieChart(DataTable dt, Chart chart)
        {
            Series series = FirstSeries(chart, dt);
            series.ChartType = SeriesChartType.Pie;
            // #VALX is the category and #PERCENT{P2} is its share with two decimals, e.g. a value
            // of 1 out of a total of 4 shows 25.00%.
            series.Label = "#VALX #PERCENT{P2}";
            series.LegendText = "#VALX";
        }

        private static Series FirstSeries(Chart chart, DataTable dt)
        {
            if (chart.Series.Count == 0) chart.Series.Add(new Series());
            Series series = chart.Series[0];
            series.Points.Clear();
            foreach (DataRow dr in dt.Rows)
                series.Points.AddXY(dr[0].ToString(), dr[1]);
            return series;
        }
    }
}
