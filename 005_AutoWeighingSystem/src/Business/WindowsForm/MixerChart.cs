/*
 * Plots live mixer readings (current, power, pressure, speed, temperature) against elapsed seconds
 * on two DynamicDataDisplay plotters in a WPF window. Window_Loaded reads axis limits and steps
 * from SystemClass.SystemSetting.ChartXYMaximum, falling back to defaults when that array is too
 * short, binds a data source to each line graph and starts a one-second DispatcherTimer. Each tick
 * copies the current values from SystemClass.RealTimeValue into the rolling list listmixerParams
 * and rebuilds every line's data source from that list. When the batch number changes, or no work
 * order is active, the samples and axis scaling are reset. Closing only hides the window, and
 * ChartRun restarts the timer.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AutoWeighingSystem.Business.WindowsForm
{
    /// <summary>
    /// MixerChart.xaml 的交互逻辑
    /// </summary>
    public partial class MixerChart : Window
    {
        List<MixerRealTimeParameterNotify> mixerParam = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Rolling buffer of samples for the current batch; it is the single source that all five
        /// line data sources are refilled from on every tick.
        /// </summary>
        List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();
        PerformanceCounter cpuPerformance = new PerformanceCounter();
        /// <summary>
        /// A DispatcherTimer fires on the window's UI thread, so the tick handler can change data
        /// sources, axes and viewports directly.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// One data source per plotted quantity, each mapping a sample's OrderRankTimeSpan to X and
        /// one reading to Y.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pCurrent = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pPower = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pPressure = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pSpeed = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pTemperature = new ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Helper series drawn with zero stroke thickness; their points only widen the data bounds
        /// so that FitToView keeps zero and the configured maxima in view.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pYMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pXMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pY2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pX2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Sample counter for the current batch; it gives each sample its OrderRank and its X
        /// position in seconds.
        /// </summary>
        int sort = 0;
        /// <summary>
        /// Last batch number seen; a different value from processNotify triggers a reset of the
        /// chart.
        /// </summary>
        int CurrentBatch = 0;
        public MixerChart()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps this window instance, its timer and its buffered samples
            // alive, so the window can be shown again without reinitialising.
            this.Hide();
            e.Cancel = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                #region lineX,Y
                // ChartXYMaximum is read by index: [0] is the X span in seconds (default 300), [1]
                // and [2] are the two Y maxima (defaults 200 and 600), [3] is the horizontal axis
                // step (default 1), and [4] and [5] are the vertical axis steps (default 20).
                TimeSpanAxis.FixedStep = SystemClass.SystemSetting.ChartXYMaximum.Count() > 3 ? SystemClass.SystemSetting.ChartXYMaximum[3] : 1;
                TimeSpanAxis1.FixedStep = SystemClass.SystemSetting.ChartXYMaximum.Count() > 3 ? SystemClass.SystemSetting.ChartXYMaximum[3] : 1;

                VerticalTimeSpanAxis1.FixedStep = SystemClass.SystemSetting.ChartXYMaximum.Count() > 4 ? SystemClass.SystemSetting.ChartXYMaximum[4] : 20;
                VerticalTimeSpanAxis.FixedStep =  SystemClass.SystemSetting.ChartXYMaximum.Count() > 5 ? SystemClass.SystemSetting.ChartXYMaximum[5] : 20;

                // The two invisible points at Y = 0 and Y = ChartXYMaximum[1] make the fitted view
                // on this graph span at least that vertical range.
                pYMax.SetYMapping(a => a.OrderRank);
                this.pYMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0) });
                this.pYMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = SystemClass.SystemSetting.ChartXYMaximum.Count() > 1 ? SystemClass.SystemSetting.ChartXYMaximum[1] : 200, OrderRankTimeSpan = new TimeSpan(0) });
                lineGraphMaxY.StrokeThickness = 0;
                this.lineGraphMaxY.DataSource = this.pYMax;


                pY2Max.SetYMapping(a => a.OrderRank);
                this.pY2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0) });
                this.pY2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = SystemClass.SystemSetting.ChartXYMaximum.Count() > 2 ? SystemClass.SystemSetting.ChartXYMaximum[2] : 600, OrderRankTimeSpan = new TimeSpan(0) });
                lineGraphMaxY2.StrokeThickness = 0;
                this.lineGraphMaxY2.DataSource = this.pY2Max;

                // A single invisible point at X = ChartXYMaximum[0] seconds, for example 300 s,
                // makes the fitted view reach the full time span before real data gets that far.
                pXMax.SetXMapping(X => TimeSpanAxis1.ConvertToDouble(X.OrderRankTimeSpan));
                this.pXMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX.StrokeThickness = 0;
                this.lineGraphMaxX.DataSource = this.pXMax;

                pX2Max.SetXMapping(X => TimeSpanAxis.ConvertToDouble(X.OrderRankTimeSpan));
                this.pX2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX2.StrokeThickness = 0;
                this.lineGraphMaxX2.DataSource = this.pX2Max;
                #endregion

                #region line
                // Current and power are converted through TimeSpanAxis, while pressure, speed and
                // temperature use TimeSpanAxis1, so each group follows the conversion set on its
                // own axis.
                pCurrent.SetXYMapping(p => new Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Current));
                lineGraphCurrent.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);
                this.lineGraphCurrent.DataSource = this.pCurrent;

                pPower.SetXYMapping(p => new Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Power));
                lineGraphPower.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(102, 255, 255)), 1.5);
                this.lineGraphPower.DataSource = this.pPower;

                pPressure.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Pressure));
                lineGraphPressure.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(0, 51, 255)), 1.5);
                this.lineGraphPressure.DataSource = this.pPressure;

                pSpeed.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Speed));
                lineGraphSpeed.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(51, 255, 51)), 1.5);
                this.lineGraphSpeed.DataSource = this.pSpeed;

                pTemperature.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Temperature));
                lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
                this.lineGraphTemperature.DataSource = this.pTemperature;
                #endregion

                // Each tick runs AnimatedPlotTest; because that handler stops and restarts the
                // timer, the one-second interval is counted from the end of the previous tick.
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += AnimatedPlotTest;
                timer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// Stops the timer while reading the total processor-time counter and restarts it in
        /// finally, so the timer keeps running even after an exception.
        /// </summary>
        private void AnimatedPlot(object sender, EventArgs e)
        {
            try
            {
                timer.Stop();
                cpuPerformance.CategoryName = "Processor";
                cpuPerformance.CounterName = "% Processor Time";
                cpuPerformance.InstanceName = "_Total";
                var nextValue = cpuPerformance.NextValue();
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

        private void AnimatedPlotTest(object sender, EventArgs e)
        {
            try
            {
                // Stopping the timer first prevents a new tick from starting while this one is
                // still running; finally restarts it whether the body succeeds or throws.
                timer.Stop();
                cpuPerformance.CategoryName = "Processor";
                cpuPerformance.CounterName = "% Processor Time";
                cpuPerformance.InstanceName = "_Total";
                var nextValue = cpuPerformance.NextValue();

                // Samples are recorded only when a work order is set and the batch number is
                // positive; otherwise the else branch resets the chart.
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != "" && SystemClass.RealTimeValue.processNotify.CurrentBatch>0)
                {
                    #region AddList-all
                    // New batch: the sample counter and buffer restart from zero, and the X helper
                    // points return to the default span.
                    if (SystemClass.RealTimeValue.processNotify.CurrentBatch != CurrentBatch)
                    {
                        #region CleanData ON CurrentBatch Change [初始化即歸０]
                        sort = 0;
                        this.pXMax.Collection.Clear();
                        this.pX2Max.Collection.Clear();

                        this.pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                        this.pX2Max.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });

                        listmixerParams.Clear();
                        // SetConversion maps time 0 to 0 and the span end to 1, so with a 300 s
                        // span a sample at 150 s converts to 0.5.
                        TimeSpanAxis.SetConversion(0, new TimeSpan(0) , 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                        TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                        CurrentBatch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                        #endregion

                    }

                    // The trim runs before the add, so the buffer settles at span+1 samples: with
                    // 300, a count of 301 is cut to 300 and then grows back to 301.
                    if (listmixerParams.Count > (SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                    {
                        listmixerParams.RemoveAt(0);
                    }

                    // sort++ hands out the old value and the TimeSpan reads the new one, so the
                    // first sample of a batch has OrderRank 0 and a time of 1 s.
                    MixerRealTimeParameterNotify mixerParams = new MixerRealTimeParameterNotify { OrderRank = sort++, OrderRankTimeSpan = new TimeSpan(0, 0, sort), Current = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current, Power = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Power, Pressure = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Pressure, Speed = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Speed, Temperature = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature };
                    listmixerParams.Add(mixerParams);

                    // The sources are cleared and fully refilled each tick instead of appended to,
                    // so a sample trimmed from the buffer also disappears from the graphs.
                    pCurrent.Collection.Clear();
                    pPower.Collection.Clear();
                    pPressure.Collection.Clear();
                    pSpeed.Collection.Clear();
                    pTemperature.Collection.Clear();

                    pCurrent.AppendMany(listmixerParams);
                    pPower.AppendMany(listmixerParams);
                    pPressure.AppendMany(listmixerParams);
                    pSpeed.AppendMany(listmixerParams);
                    pTemperature.AppendMany(listmixerParams);

                    if (listmixerParams.Count > 0)
                    {
                        // Once the buffer exceeds the span, the helper X points are dropped and
                        // the axes map the oldest sample to 0 and the newest to 1, so the chart
                        // scrolls. At sort 400 with a 300 s span, the samples cover 100 s to 400
                        // s.
                        if (listmixerParams.Count > (SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300))
                        {
                            pXMax.Collection.Clear();
                            pX2Max.Collection.Clear();

                            TimeSpanAxis.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                            TimeSpanAxis1.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                        }
                    }

                    #endregion

                    // FitToView recomputes each plotter's visible area from all its graphs,
                    // including the invisible helper series, after the data has changed.
                    plotter.Viewport.FitToView();
                    plotter2.Viewport.FitToView();
                }
                else
                {
                    // The reset runs only while samples remain; it empties the list, so on later
                    // idle ticks this branch does nothing.
                    if (listmixerParams.Count>0)
                    {
                        CurrentBatch = 0;
                        sort = 0;
                        listmixerParams.Clear();
                        pCurrent.Collection.Clear();
                        pPower.Collection.Clear();
                        pPressure.Collection.Clear();
                        pSpeed.Collection.Clear();
                        pTemperature.Collection.Clear();

                        // Appending the just-cleared list adds no points, so these calls leave the
                        // five sources empty.
                        pCurrent.AppendMany(listmixerParams);
                        pPower.AppendMany(listmixerParams);
                        pPressure.AppendMany(listmixerParams);
                        pSpeed.AppendMany(listmixerParams);
                        pTemperature.AppendMany(listmixerParams);
                        pXMax.Collection.Clear();
                        pX2Max.Collection.Clear();

                        // The default X span helper points are restored so that the next batch
                        // starts on the same time scale as after loading.
                        this.pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });
                        this.pX2Max.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemClass.SystemSetting.ChartXYMaximum.Count() > 0 ? SystemClass.SystemSetting.ChartXYMaximum[0] : 300) });

                        TimeSpanAxis.SetConversion(0, new TimeSpan(0), 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                        TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                        plotter.Viewport.FitToView();
                        plotter2.Viewport.FitToView();
                    }
                    
                }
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
        /// 圖表 重RUN
        /// </summary>
        public void ChartRun()
        {
            if (timer!=null)
            {
                timer.Stop();
                timer.Start();
            }
        }

        private void winClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The timer is stopped before Close; OnClosing turns the close into a hide, so
            // ChartRun or a new start is needed to resume plotting.
            this.timer.Stop();
            this.Close();
        }
    }
}
