/*
 * Plots live mixer current and power trends for the batch in production, sampling the shared
 * real-time values once per second. Loaded sets up the axes, the two curves and two invisible
 * range-marker series from SystemSetting.ChartXYMaximum, and hooks the tick handler. ChartRun
 * starts the timer and ChartClose stops it. Each tick adds a sample to listmixerParams, trims that
 * list to a sliding window and rebuilds both curve sources from it. A change of batch, or the loss
 * of an active work order, resets the samples, the counter and the time axis.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucMixerChart2.xaml 的交互逻辑
    /// </summary>
    public partial class ucMixerChart2 : UserControl
    {
        List<MixerRealTimeParameterNotify> mixerParam = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Samples of the current batch in time order and the single source both curves are rebuilt
        /// from; it holds at most ChartXYMaximum[0] + 1 entries, which is 301 with the default.
        /// </summary>
        List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Read only by AnimatedPlot, which points it at the total processor time counter before
        /// each read.
        /// </summary>
        private PerformanceCounter cpuPerformance = new PerformanceCounter();
        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Curve sources that map each sample's elapsed time to its Current and Power values
        /// respectively.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pCurrent = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pPower = new ObservableDataSource<MixerRealTimeParameterNotify>();

        /// <summary>
        /// Marker sources drawn with zero thickness; they widen the data bounds so that fitting the
        /// view keeps the configured Y maximum and X window visible.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pY2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pX2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();

        /// <summary>
        /// Counts the samples taken in the current batch; its value gives each sample's rank, and
        /// that value plus one gives its elapsed seconds.
        /// </summary>
        int sort = 0;
        int CurrentBatch = 0;//当前生产工单中当前生产批次

        public ucMixerChart2()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 3 of the settings array sets the X step and index 4 sets the Y step; each
                // falls back to 1 or 20 when the array is too short.
                TimeSpanAxis.FixedStep = SystemSetting.ChartXYMaximum.Count() > 3 ? SystemSetting.ChartXYMaximum[3] : 1;
                VerticalTimeSpanAxis.FixedStep = SystemSetting.ChartXYMaximum.Count() > 4 ? SystemSetting.ChartXYMaximum[4] : 20;
                //最大Y量程
                this.pY2Max.SetYMapping(Y => Y.OrderRank);
                // Two points, at Y 0 and at the value in index 2 (default 600), make the Y bounds
                // span that range.
                this.pY2Max.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(00) });
                this.pY2Max.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = SystemSetting.ChartXYMaximum.Count() > 2 ? SystemSetting.ChartXYMaximum[2] : 600, OrderRankTimeSpan = new TimeSpan(00) });
                //最大Y量程分割线条
                this.lineGraphMaxY2.StrokeThickness = 0;
                this.lineGraphMaxY2.DataSource = pY2Max;

                //最大X量程
                this.pX2Max.SetXMapping(X => TimeSpanAxis.ConvertToDouble(X.OrderRankTimeSpan));
                // One point at the number of seconds in index 0 (default 300) makes the X bounds
                // cover the full time window from the start.
                this.pX2Max.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
                //最大X量程分割线条
                this.lineGraphMaxX2.StrokeThickness = 0;
                this.lineGraphMaxX2.DataSource = pX2Max;

                //测量线条
                this.pCurrent.SetXYMapping(p =>
                        new Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Current));
                this.lineGraphCurrent.LinePen = new System.Windows.Media.Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);
                this.lineGraphCurrent.DataSource = pCurrent;

                //功率线条
                this.pPower.SetXYMapping(p =>
                       new Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Power));
                this.lineGraphPower.LinePen = new System.Windows.Media.Pen(new SolidColorBrush(Color.FromRgb(102, 255, 255)), 1.5);
                this.lineGraphPower.DataSource = pPower;


                // Ticks are only wired up here; the timer does not run until ChartRun starts it.
                timer.Interval = TimeSpan.FromSeconds(1);
                // Removing the handler before adding it keeps a single subscription when Loaded
                // fires again, for example when the control is added back to the visual tree.
                timer.Tick -= AnimatedPlotTest;
                timer.Tick += AnimatedPlotTest;
            }
            catch (Exception ex)
            {
                // Setup errors are logged rather than thrown, so a bad setting does not break
                // loading.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Stops the timer, reads total processor time from the Processor counter, and restarts the
        /// timer in finally so that an exception still lets ticks resume.
        /// </summary>
        private void AnimatedPlot(object sender, EventArgs e)
        {
            try
            {
                timer.Stop();
                #region CPU测试
                cpuPerformance.CategoryName = "Processor";
                cpuPerformance.CounterName = "% Processor Time";
                cpuPerformance.InstanceName = "_Total";
                double cpu = cpuPerformance.NextValue();
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// 启动测试动画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnimatedPlotTest(object sender, EventArgs e)
        {
            try
            {
                // Samples are taken only while a work order number is set and a batch above zero
                // is running; otherwise the else branch clears a chart that still shows data.
                if (RealTimeValue.processNotify.WorkOrderNo != "" && RealTimeValue.processNotify.CurrentBatch > 0)
                {
                    if ((CurrentBatch != RealTimeValue.processNotify.CurrentBatch))
                    {
                        // A new batch restarts the count, restores the full-window X marker, drops
                        // old samples and maps the axis from zero to that window, so the curves
                        // start again at the left edge.
                        sort = 0;
                        pX2Max.Collection.Clear();
                        pX2Max.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
                        listmixerParams.Clear();
                        TimeSpanAxis.SetConversion(0, new TimeSpan(0), 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                        CurrentBatch = RealTimeValue.processNotify.CurrentBatch;
                    }
                    // The check runs before the add. With the default of 300, a list of 301 drops
                    // its oldest sample and grows back to 301 after the add, so the window holds
                    // 301 samples.
                    if (listmixerParams.Count > (SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300))
                    {
                        listmixerParams.RemoveAt(0);
                    }
                    // OrderRank takes sort before the increment and the time span takes it after,
                    // so the first sample is rank 0 at 1 s and the second is rank 1 at 2 s.
                    MixerRealTimeParameterNotify mixerParam = new MixerRealTimeParameterNotify()
                    {
                        OrderRank = sort++,
                        OrderRankTimeSpan = new TimeSpan(0, 0, sort),
                        Current = RealTimeValue.mixerRealTimeParameterNotify.Current,
                        Power = RealTimeValue.mixerRealTimeParameterNotify.Power,
                        Pressure = RealTimeValue.mixerRealTimeParameterNotify.Pressure,
                        Speed = RealTimeValue.mixerRealTimeParameterNotify.Speed,
                        Temperature = RealTimeValue.mixerRealTimeParameterNotify.Temperature
                    };
                    listmixerParams.Add(mixerParam);
                    // Both sources are cleared and refilled from the whole list on every tick, so
                    // samples trimmed from the list also leave the curves.
                    pCurrent.Collection.Clear();
                    pPower.Collection.Clear();
                    pCurrent.AppendMany(listmixerParams);
                    pPower.AppendMany(listmixerParams);
                    if (listmixerParams.Count > 0)
                    {
                        // Once the window is full, the X marker is removed and the axis maps the
                        // first sample time to the last, so the view scrolls; for example, after
                        // the 302nd sample the list covers 2 s to 302 s.
                        if (listmixerParams.Count > (SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300))
                        {
                            pX2Max.Collection.Clear();
                            TimeSpanAxis.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                        }
                    }
                    // Refits the viewport to the current data bounds after every update.
                    plotter2.Viewport.FitToView();
                }
                else if (listmixerParams.Count > 0)
                {
                    //界面有数据，但实时数据已经为空了；则清空界面
                    CurrentBatch = 0;
                    // Returns to the same state a new batch starts from, so the next batch begins
                    // at zero.
                    sort = 0;
                    listmixerParams.Clear();
                    pCurrent.Collection.Clear();
                    pPower.Collection.Clear();
                    pCurrent.AppendMany(listmixerParams);
                    pPower.AppendMany(listmixerParams);
                    pX2Max.Collection.Clear();
                    pX2Max.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
                    TimeSpanAxis.SetConversion(0, new TimeSpan(0), 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                    plotter2.Viewport.FitToView();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            finally
            {
                // Restarting in finally keeps sampling going after a tick that failed.
                timer.Start();
            }
        }

        /// <summary>
        /// 打开曲线
        /// </summary>
        public void ChartRun()
        {
            if (this.timer != null)
            {
                // Stopping first resets the interval, so the first tick comes a full second after
                // the call.
                this.timer.Stop();
                this.timer.Start();
            }
        }

        /// <summary>
        /// 关闭曲线
        /// </summary>
        public void ChartClose()
        {
            // Stops sampling only; the curves already drawn stay on screen.
            this.timer.Stop();
        }
    }
}
