/*
 * Plots live temperature and current curves for a mixer in a borderless, draggable WPF window,
 * using the DynamicDataDisplay plotter, in the high-speed or low-speed mode chosen at
 * construction. Window_Loaded binds the two curves and two invisible series that fix the axis
 * extents, then starts a one-second DispatcherTimer. Each tick reads the shared real-time values,
 * appends one sample to a rolling list and redraws both curves from that list. The sample counter,
 * the cached batch number and the list reset when the batch number changes or the process goes
 * idle. Closing only hides the window, so the same instance can be shown again, and ChartRun
 * restarts sampling.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// HighMixerChart.xaml 的交互逻辑
    /// </summary>
    public partial class HighMixerChart : Window
    {
        private PerformanceCounter cpuPerformance = new PerformanceCounter(); //CPU资源管理
        /// <summary>
        /// Drives sampling at a one-second interval; it is stopped while a tick runs and stopped by
        /// the close button.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        private string FrmName = string.Empty;
        /// <summary>
        /// Chooses, here and in every tick, whether the high-speed or low-speed readings and
        /// process state are used.
        /// </summary>
        HighProcessTypeEnum HighProcessTypeEnum;
        /// <summary>
        /// Rolling window of samples that both curves are rebuilt from on every tick; it holds at
        /// most ChartXYMaximum[0] + 1 entries (301 with the default of 300).
        /// </summary>
        private List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// With this constructor the title stays empty and the mode is the enum's default value.
        /// </summary>
        public HighMixerChart()
        {
            InitializeComponent();
        }
        public HighMixerChart(string frmName, HighProcessTypeEnum processTypeEnum)
        {
            InitializeComponent();
            FrmName = frmName;
            this.HighProcessTypeEnum = processTypeEnum;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, hence the
            // check.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        /// <summary>
        /// Stops sampling before closing; the window is only hidden, so ChartRun must be called to
        /// resume.
        /// </summary>
        private void winClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();
            Close();
        }
        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance, its timer and its data
        /// sources alive for reuse.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// Shared by both modes: the mapping set in Window_Loaded decides whether it plots
        /// Temperature or LowTemperature.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pHTemperature = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pHCurrent = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Invisible series of two points at Y = 0 and the configured Y maximum, so FitToView
        /// always shows at least that Y range.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pYMax = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Invisible single point at the configured X span, so the X axis covers the full window
        /// until enough samples exist; it is removed once the window starts scrolling.
        /// </summary>
        private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pXMax = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

        /// <summary>
        /// Sample counter shared by both modes; each sample's time in seconds is the counter after
        /// increment.
        /// </summary>
        private int sort = 0;
        private int Lowsort = 0;
        /// <summary>
        /// Last batch number seen; a different value from the process state starts a fresh chart.
        /// </summary>
        private int CurrentBatch = 0;
        private int LowCurrentBatch = 0;
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.titleName.Text = FrmName;
                // ChartXYMaximum is read by index with a fallback when too short: [0] X span in
                // seconds (300), [1] Y maximum (200), [3] X axis step (1), [4] vertical axis step
                // (20).
                TimeSpanAxis1.FixedStep = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 3 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[3] : 1;
                VerticalTimeSpanAxis1.FixedStep = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 4 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[4] : 20;
                // Only OrderRank is mapped for this series, so the two points set the Y range and
                // nothing else.
                pYMax.SetYMapping(Y => Y.OrderRank);
                pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = TimeSpan.FromSeconds(0) });
                pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 1 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[1] : 200), OrderRankTimeSpan = TimeSpan.FromSeconds(0) });//最大轴Y
                lineGraphMaxY1.StrokeThickness = 0;
                lineGraphMaxY1.DataSource = pYMax;
                // The X extent point is converted with the same axis conversion as the curves, so
                // it lines up with sample times.
                pXMax.SetXMapping(X => TimeSpanAxis1.ConvertToDouble(X.OrderRankTimeSpan));
                pXMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX1.StrokeThickness = 0;
                lineGraphMaxX1.DataSource = pXMax;//得到轴X值 
                // High mode plots Temperature and Current; the other mode plots LowTemperature and
                // LowCurrent from the same notify type.
                if (HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                {
                    //高速温度曲线图
                    pHTemperature.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Temperature));
                    lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
                    lineGraphTemperature.DataSource = pHTemperature;
                    //高速电流曲线图
                    pHCurrent.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Current));
                    lineGraphCurrent.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);//洋红
                }
                else
                {
                    //低速温度曲线图
                    pHTemperature.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.LowTemperature));
                    lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
                    lineGraphTemperature.DataSource = pHTemperature;
                    pHCurrent.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.LowCurrent));
                    lineGraphCurrent.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);//洋红
                }
                // Assigned after the branch because both modes bind the current curve to the same
                // data source.
                lineGraphCurrent.DataSource = pHCurrent;

                // The handler is attached here, so sampling starts only after the window has
                // loaded and the curves are bound.
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += new EventHandler(AnimatedPlotTest);//定时器事件 
                timer.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);//写日志
            }
        }
        /// <summary>
        /// 定时得到数据
        /// </summary>
        private void AnimatedPlotTest(object sender, EventArgs e)
        {
            try
            {
                // Stopping first keeps a slow tick from having another tick queued behind it on
                // the dispatcher.
                timer.Stop();//关闭定时器
                if (HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                {
                    loadHighMixerChart();
                }
                else
                {
                    loadLowMixerChart();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);//写日志
            }
            finally
            {
                // Runs even after a logged exception, so one failed sample does not end the chart.
                timer.Start();//恢复定时器
            }
        }
        /// <summary>
        /// 定时得到数据
        /// </summary>
        public void loadHighMixerChart()
        {
            // Samples only while the high-speed process has a work order and a positive batch;
            // otherwise the else branch clears the chart once.
            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo != "" && AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch > 0)//预测模型有执行才显示
            {
                // On a new batch, the counter, samples, X extent point and axis conversion return
                // to 0 to the configured span, so the new batch starts at the left edge.
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch != CurrentBatch)
                {
                    this.sort = 0;
                    pXMax.Collection.Clear();
                    pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                    listmixerParams.Clear();
                    TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                    CurrentBatch = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                }
                // Trimming happens before the add, so the list settles at the limit plus one: 301
                // entries trimmed to 300, then the new sample makes 301 again.
                if (listmixerParams.Count > (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                {
                    listmixerParams.RemoveAt(0);
                }
                // Initializers run in order, so OrderRank takes the old counter and the time span
                // the incremented one: with sort at 0, OrderRank is 0, the time is 1 s and sort
                // becomes 1.
                MixerRealTimeParameterNotify mixerParams = new MixerRealTimeParameterNotify
                {
                    OrderRank = sort++,
                    OrderRankTimeSpan = new TimeSpan(0, 0, sort),
                    Current = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current,
                    Temperature = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature
                };
                listmixerParams.Add(mixerParams);
                // Both series are cleared and refilled from the whole list each tick, so trimmed
                // samples also leave the curves.
                pHTemperature.Collection.Clear();
                pHCurrent.Collection.Clear();
                pHTemperature.AppendMany(listmixerParams);
                pHCurrent.AppendMany(listmixerParams);
                if (listmixerParams.Count > 0)
                {
                    // Once the list exceeds the span, the X axis scrolls: the extent point is
                    // dropped and the first and last sample times map to 0 and 1. With a limit of
                    // 300, tick 302 keeps 2 s to 302 s.
                    if (listmixerParams.Count > (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                    {
                        pXMax.Collection.Clear();
                        TimeSpanAxis1.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                    }


                }
                // Rescales the view to the curves plus any extent points still present.
                this.plotter.Viewport.FitToView();
            }
            else
            {
                // The count guard makes this reset run once per idle period instead of redrawing
                // on every idle tick.
                if (listmixerParams.Count > 0)
                {
                    CurrentBatch = 0;
                    this.sort = 0;
                    listmixerParams.Clear();
                    pHTemperature.Collection.Clear();
                    pHCurrent.Collection.Clear();
                    // Appending the now empty list leaves both curves blank.
                    pHTemperature.AppendMany(listmixerParams);
                    pHCurrent.AppendMany(listmixerParams);
                    pXMax.Collection.Clear();
                    pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                    TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                    this.plotter.Viewport.FitToView();
                }
            }
        }
        /// <summary>
        /// 定时得到数据
        /// </summary>
        public void loadLowMixerChart()
        {
            // Gating and batch changes follow the low-speed process state, but the readings below
            // come from the shared mixer notify's LowCurrent and LowTemperature.
            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo != "" && AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch > 0)//预测模型有执行才显示
            {
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch != CurrentBatch)
                {
                    this.sort = 0;
                    pXMax.Collection.Clear();
                    pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                    listmixerParams.Clear();
                    TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                    CurrentBatch = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                }
                // Same trimming rule as high mode: the list settles at the configured span plus
                // one.
                if (listmixerParams.Count > (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                {
                    listmixerParams.RemoveAt(0);
                }
                MixerRealTimeParameterNotify mixerParams = new MixerRealTimeParameterNotify
                {
                    OrderRank = sort++,
                    OrderRankTimeSpan = new TimeSpan(0, 0, sort),
                    LowCurrent = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent,
                    LowTemperature = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowTemperature
                };
                listmixerParams.Add(mixerParams);
                pHTemperature.Collection.Clear();
                pHCurrent.Collection.Clear();
                pHTemperature.AppendMany(listmixerParams);
                pHCurrent.AppendMany(listmixerParams);
                if (listmixerParams.Count > 0)
                {
                    // Past the span, the axis scrolls so the oldest kept sample maps to 0 and the
                    // newest to 1.
                    if (listmixerParams.Count > (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                    {
                        pXMax.Collection.Clear();
                        TimeSpanAxis1.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                    }


                }
                this.plotter.Viewport.FitToView();
            }
            else
            {
                // Clears the low-speed chart once when the process has no work order or batch.
                if (listmixerParams.Count > 0)
                {
                    CurrentBatch = 0;
                    this.sort = 0;
                    listmixerParams.Clear();
                    pHTemperature.Collection.Clear();
                    pHCurrent.Collection.Clear();
                    pHTemperature.AppendMany(listmixerParams);
                    pHCurrent.AppendMany(listmixerParams);
                    pXMax.Collection.Clear();
                    pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                    TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                    this.plotter.Viewport.FitToView();
                }
            }

        }
        /// <summary>
        /// Restarts sampling, for example after the close button stopped it; stopping before
        /// starting makes the next tick a full interval away even if the timer was running.
        /// </summary>
        public void ChartRun()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
        }
    }
}
