// Stand-in for Microsoft.Research.DynamicDataDisplay.Charts.HorizontalTimeSpanAxis of the
// DynamicDataDisplay chart library: the time axis under a TimeChartPlotter. It keeps the linear
// conversion between TimeSpan and chart x and labels the visible range every FixedStep seconds.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public class HorizontalTimeSpanAxis : FrameworkElement
    {
        private double min = 0, max = 1;
        private TimeSpan minValue = TimeSpan.Zero, maxValue = TimeSpan.FromSeconds(1);

        internal TimeChartPlotter Plotter;

        /// <summary>Seconds between labels.</summary>
        public double FixedStep { get; set; } = 1;

        public HorizontalTimeSpanAxis() { Height = 20; }

        /// <summary>From now on min is where minValue sits on the x axis and max where maxValue sits.</summary>
        public void SetConversion(double min, TimeSpan minValue, double max, TimeSpan maxValue)
        {
            this.min = min; this.minValue = minValue; this.max = max; this.maxValue = maxValue;
        }

        public double ConvertToDouble(TimeSpan value)
        {
            return min + (value - minValue).Ticks * (max - min) / (maxValue - minValue).Ticks;
        }

        public TimeSpan ConvertFromDouble(double value)
        {
            return minValue + TimeSpan.FromTicks((long)((value - min) / (max - min) * (maxValue - minValue).Ticks));
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (Plotter == null || ActualWidth <= 0) return;
            Rect v = Plotter.Viewport.Visible;
            if (v.IsEmpty || v.Width <= 0) return;
            TimeSpan from = ConvertFromDouble(v.Left), to = ConvertFromDouble(v.Right);
            if (to < from) { TimeSpan t = from; from = to; to = t; }
            double span = (to - from).TotalSeconds;
            if (span <= 0 || FixedStep <= 0) return;
            // as many FixedStep as keep the labels about 60 pixels apart
            double step = FixedStep * Math.Max(1, Math.Ceiling(span / FixedStep * 60 / ActualWidth));
            Pen pen = new Pen(Brushes.Gray, 1);
            for (double s = Math.Ceiling(from.TotalSeconds / step) * step; s <= to.TotalSeconds; s += step)
            {
                double x = (ConvertToDouble(TimeSpan.FromSeconds(s)) - v.Left) / v.Width * ActualWidth;
                dc.DrawLine(pen, new Point(x, 0), new Point(x, 4));
                FormattedText text = new FormattedText(TimeSpan.FromSeconds(s).ToString(@"mm\:ss"), CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
                dc.DrawText(text, new Point(x - text.Width / 2, 5));
            }
        }
    }
}
