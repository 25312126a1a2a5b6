/*
 * A WPF chart control that plots the mixer's pressure, speed and temperature once per second while
 * a work order with a positive batch number is active. Loaded configures the axes and the three
 * line sources once. A timer tick then samples the shared real-time values into a rolling list and
 * redraws every line from that list. A new batch number clears the list. When no order is active,
 * the chart resets. The tick handler is attached in Loaded but only runs after ChartRun starts the
 * timer, and ChartClose stops it.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace AutoWeighingSystem.UserControls2
{
	/// <summary>
	/// ucMixerChart1.xaml 的交互逻辑
	/// </summary>
	public partial class ucMixerChart1 : System.Windows.Controls.UserControl
	{
		private List<MixerRealTimeParameterNotify> mixerParam = new List<MixerRealTimeParameterNotify>() { };

		/// <summary>
		/// Rolling window of samples for the current batch, rebuilt into all three line sources on
		/// every tick.
		/// </summary>
		private List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();

		private PerformanceCounter cpuPerformance = new PerformanceCounter();

		private DispatcherTimer timer = new DispatcherTimer();

		/// <summary>
		/// These sources hold the plotted lines; pYMax and pXMax hold invisible marker points that
		/// force FitToView to include the configured axis maxima.
		/// </summary>
		private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pPressure = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

		private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pSpeed = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

		private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pTemperature = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

		private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pYMax = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

		private Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify> pXMax = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<MixerRealTimeParameterNotify>();

		/// <summary>
		/// Next sample ordinal; it also sets each sample's elapsed seconds and restarts from 0 on
		/// every batch change or reset.
		/// </summary>
		private int sort = 0;

		/// <summary>
		/// Last batch number charted; a different incoming value starts a fresh chart.
		/// </summary>
		private int CurrentBatch = 0;

		/// <summary>
		/// Set after the first load so the axes, sources and tick handler are set up once.
		/// </summary>
		private bool isInitialized = false;

		public ucMixerChart1()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (isInitialized)
				{
					return;
				}
				isInitialized = true;
				// Each ChartXYMaximum slot is read only when the array is long enough, otherwise a
				// default applies: index 0 is the X span in seconds (300), 1 the Y maximum (200),
				// 3 and 4 the horizontal and vertical tick steps (1 and 20).
				TimeSpanAxis1.FixedStep = SystemSetting.ChartXYMaximum.Count() > 3 ? SystemSetting.ChartXYMaximum[3] : 1;
				VerticalTimeSpanAxis1.FixedStep = SystemSetting.ChartXYMaximum.Count() > 4 ? SystemSetting.ChartXYMaximum[4] : 20;

				pYMax.SetYMapping(Y => Y.OrderRank);
				pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0) });
				pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = SystemSetting.ChartXYMaximum.Count() > 1 ? SystemSetting.ChartXYMaximum[1] : 200, OrderRankTimeSpan = new TimeSpan(0) });
				// A zero-width line keeps the points at 0 and the Y maximum inside the fitted view
				// without drawing them.
				lineGraphMaxY.StrokeThickness = 0;
				lineGraphMaxY.DataSource = pYMax;

				// One point at the X span, for example 300 s, stretches the initial time axis to
				// that length.
				pXMax.SetXMapping(X => TimeSpanAxis1.ConvertToDouble(X.OrderRankTimeSpan));
				pXMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
				lineGraphMaxX.StrokeThickness = 0;
				lineGraphMaxX.DataSource = pXMax;

				// The X value goes through the axis conversion, so the curves move whenever
				// SetConversion remaps the axis.
				pPressure.SetXYMapping(p => new Point
				{
					X = TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan),
					Y = (double)p.Pressure
				});
				lineGraphPressure.LinePen = new Pen(new SolidColorBrush(Colors.Brown), 1.5);
				lineGraphPressure.DataSource = pPressure;

				pSpeed.SetXYMapping(p => new Point
				{
					X = TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan),
					Y = (double)p.Speed
				});
				lineGraphSpeed.LinePen = new Pen(new SolidColorBrush(Colors.Green), 1.5);
				lineGraphSpeed.DataSource = pSpeed;

				pTemperature.SetXYMapping(p => new Point
				{
					X = TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan),
					Y = (double)p.Temperature
				});
				lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
				lineGraphTemperature.DataSource = pTemperature;

				timer.Interval = TimeSpan.FromSeconds(1);
				timer.Tick += AnimatedPlotTest;
			}
			catch (Exception ex)
			{
				Common.Log.GetIns().WriteErrorLog(ex);
			}
		}

		private void AnimatedPlot(object sender, EventArgs e)
		{
			try
			{
				timer.Stop();
				cpuPerformance.CategoryName = "Processor"; //类别
				cpuPerformance.CounterName = "% Processor Time"; //计数器
				cpuPerformance.InstanceName = "_Total"; //实例
				var y = cpuPerformance.NextValue();
			}
			catch (Exception ex)
			{
				Common.Log.GetIns().WriteErrorLog(ex);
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
				if (RealTimeValue.processNotify.WorkOrderNo != "" && RealTimeValue.processNotify.CurrentBatch > 0)
				{
					if (RealTimeValue.processNotify.CurrentBatch != CurrentBatch)
					{
						sort = 0;
						pXMax.Collection.Clear();
						pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
						listmixerParams.Clear();
						// Maps axis value 0 to 0 s and 1 to the X-span marker's time, restoring
						// the full empty time range for the new batch.
						TimeSpanAxis1.SetConversion(0d,new TimeSpan(0), 1d, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
						CurrentBatch = (int)RealTimeValue.processNotify.CurrentBatch;
					}
					// The count is checked before the add, so the list holds at most span + 1
					// samples; with 300, a 301-item list drops one and grows back to 301.
					if (listmixerParams.Count > (SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300))
					{
						listmixerParams.RemoveAt(0);
					}
					MixerRealTimeParameterNotify mixerParams = new MixerRealTimeParameterNotify
					{
						OrderRank = sort++,
						OrderRankTimeSpan = new TimeSpan(0,0,sort),
						Current = RealTimeValue.mixerRealTimeParameterNotify.Current,
						Power = RealTimeValue.mixerRealTimeParameterNotify.Power,
						Pressure = RealTimeValue.mixerRealTimeParameterNotify.Pressure,
						Speed = RealTimeValue.mixerRealTimeParameterNotify.Speed,
						Temperature = RealTimeValue.mixerRealTimeParameterNotify.Temperature
					};
					listmixerParams.Add(mixerParams);
					// The sources are cleared and refilled from the list each tick, so samples
					// trimmed from the front also disappear from the plot.
					pPressure.Collection.Clear();
					pSpeed.Collection.Clear();
					pTemperature.Collection.Clear();
					pPressure.AppendMany(listmixerParams);
					pSpeed.AppendMany(listmixerParams);
					pTemperature.AppendMany(listmixerParams);
					if (listmixerParams.Count > 0)
					{
						// When the window is over the span, the X marker is removed and the axis
						// follows the first to last sample times, for example 1 s to 301 s, then 2
						// s to 302 s, giving a scrolling view.
						if (listmixerParams.Count > (SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300))
						{
							pXMax.Collection.Clear();
							TimeSpanAxis1.SetConversion(0d, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1d, listmixerParams.LastOrDefault().OrderRankTimeSpan);
						}
					}
					plotter.Viewport.FitToView();
				}
				else
				{
					// The reset runs only when samples exist, so idle ticks with no active order
					// do no redraw work.
					if (listmixerParams.Count > 0)
					{
						CurrentBatch = 0;
						sort = 0;
						listmixerParams.Clear();
						pPressure.Collection.Clear();
						pSpeed.Collection.Clear();
						pTemperature.Collection.Clear();
						pPressure.AppendMany(listmixerParams);
						pSpeed.AppendMany(listmixerParams);
						pTemperature.AppendMany(listmixerParams);
						pXMax.Collection.Clear();
						pXMax.Collection.Add(new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, SystemSetting.ChartXYMaximum.Count() > 0 ? SystemSetting.ChartXYMaximum[0] : 300) });
						TimeSpanAxis1.SetConversion(0d, new TimeSpan(0), 1d, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
						plotter.Viewport.FitToView();
					}
				}
			}
			catch (Exception ex)
			{
				Common.Log.GetIns().WriteErrorLog(ex);
			}
			finally
			{
				// The timer is restarted after every tick, even after a logged exception.
				timer.Start();
			}
		}

		/// <summary>
		/// Stopping before starting restarts the one-second interval from now.
		/// </summary>
		public void ChartRun()
		{
			if (timer != null)
			{
				timer.Stop();
				timer.Start();
			}
		}

		public void ChartClose()
		{
			timer.Stop();
		}
	}
}
