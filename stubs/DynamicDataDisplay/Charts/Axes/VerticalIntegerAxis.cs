// Stand-in for Microsoft.Research.DynamicDataDisplay.Charts.Axes.VerticalIntegerAxis of the
// DynamicDataDisplay chart library: the value axis left of a TimeChartPlotter, labelled with
// whole numbers every FixedStep.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    public class VerticalIntegerAxis : FrameworkElement
    {
        internal TimeChartPlotter Plotter;

        /// <summary>Value between labels.</summary>
        public double FixedStep { get; set; } = 1;

        public VerticalIntegerAxis() { Width = 40; }

        protected override void OnRender(DrawingContext dc)
        {
            if (Plotter == null || ActualHeight <= 0) return;
            Rect v = Plotter.Viewport.Visible;
            if (v.IsEmpty || v.Height <= 0 || FixedStep <= 0) return;
            // as many FixedStep as keep the labels about 20 pixels apart
            double step = FixedStep * Math.Max(1, Math.Ceiling(v.Height / FixedStep * 20 / ActualHeight));
            Pen pen = new Pen(Brushes.Gray, 1);
            for (double y = Math.Ceiling(v.Top / step) * step; y <= v.Bottom; y += step)
            {
                double py = ActualHeight - (y - v.Top) / v.Height * ActualHeight;
                dc.DrawLine(pen, new Point(ActualWidth - 4, py), new Point(ActualWidth, py));
                FormattedText text = new FormattedText(((long)Math.Round(y)).ToString(), CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface("Arial"), 10, Brushes.Black);
                dc.DrawText(text, new Point(ActualWidth - 6 - text.Width, py - text.Height / 2));
            }
        }
    }
}
