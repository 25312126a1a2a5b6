// Stand-in for Microsoft.Research.DynamicDataDisplay.TimeChartPlotter, Viewport2D and LineGraph of
// the DynamicDataDisplay chart library: a plot area holding LineGraph children, a time axis below
// and a value axis on the left. Each LineGraph draws its data source as one polyline, scaled to
// the range that Viewport.FitToView finds over all graphs of the plotter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class TimeChartPlotter : Grid
    {
        private HorizontalTimeSpanAxis mainHorizontalAxis;
        private VerticalIntegerAxis mainVerticalAxis;

        /// <summary>
        /// No axis is created here, so the plot has none until the caller sets MainHorizontalAxis
        /// and MainVerticalAxis. The library's plotter starts with default axes of its own.
        /// </summary>
        public TimeChartPlotter()
        {
            Viewport = new Viewport2D(this);
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition());
            RowDefinitions.Add(new RowDefinition());
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Background = Brushes.White;
            ClipToBounds = true;
        }

        public Viewport2D Viewport { get; private set; }

        public HorizontalTimeSpanAxis MainHorizontalAxis
        {
            get { return mainHorizontalAxis; }
            set
            {
                if (mainHorizontalAxis != null) Children.Remove(mainHorizontalAxis);
                mainHorizontalAxis = value;
                if (value == null) return;
                value.Plotter = this;
                SetRow(value, 1); SetColumn(value, 1);
                Children.Add(value);
            }
        }

        public VerticalIntegerAxis MainVerticalAxis
        {
            get { return mainVerticalAxis; }
            set
            {
                if (mainVerticalAxis != null) Children.Remove(mainVerticalAxis);
                mainVerticalAxis = value;
                if (value == null) return;
                value.Plotter = this;
                SetRow(value, 0); SetColumn(value, 0);
                Children.Add(value);
            }
        }

        internal IEnumerable<LineGraph> Graphs { get { return Children.OfType<LineGraph>(); } }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            LineGraph graph = visualAdded as LineGraph;
            if (graph != null)
            {
                graph.Plotter = this;
                SetRow(graph, 0); SetColumn(graph, 1);
            }
        }

        internal void Redraw()
        {
            foreach (UIElement child in Children) child.InvalidateVisual();
        }
    }

    /// <summary>The data range shown by a plotter.</summary>
    public class Viewport2D
    {
        private readonly TimeChartPlotter plotter;

        /// <summary>
        /// Visible starts empty, and in this stub only FitToView changes it, because its setter is
        /// private. The library's Viewport2D lets callers set Visible directly.
        /// </summary>
        internal Viewport2D(TimeChartPlotter plotter) { this.plotter = plotter; Visible = Rect.Empty; }

        /// <summary>Data range; Y is the lowest value.</summary>
        public Rect Visible { get; private set; }

        /// <summary>Sets Visible to the range of all points of all graphs, zero-thickness graphs included.</summary>
        public void FitToView()
        {
            Visible = GetBounds(plotter.Graphs.Where(g => g.DataSource != null).SelectMany(g => g.DataSource.GetPoints()));
            plotter.Redraw();
        }

        /// <summary>
        /// Range of the points, each axis on its own and NaN left out. An axis with no value spans
        /// 0 to 1, one with a single value spans 1 around it.
        /// </summary>
        public static Rect GetBounds(IEnumerable<Point> points)
        {
            double x0 = double.PositiveInfinity, x1 = double.NegativeInfinity, y0 = double.PositiveInfinity, y1 = double.NegativeInfinity;
            foreach (Point p in points)
            {
                if (!double.IsNaN(p.X)) { x0 = Math.Min(x0, p.X); x1 = Math.Max(x1, p.X); }
                if (!double.IsNaN(p.Y)) { y0 = Math.Min(y0, p.Y); y1 = Math.Max(y1, p.Y); }
            }
            if (x0 > x1) { x0 = 0; x1 = 1; } else if (x0 == x1) { x0 -= 0.5; x1 += 0.5; }
            if (y0 > y1) { y0 = 0; y1 = 1; } else if (y0 == y1) { y0 -= 0.5; y1 += 0.5; }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }

    public class LineGraph : FrameworkElement
    {
        private IPointDataSource dataSource;
        private double strokeThickness = double.NaN;

        internal TimeChartPlotter Plotter;

        public LineGraph()
        {
            LinePen = new Pen(Brushes.Blue, 1);
        }

        public IPointDataSource DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource != null) dataSource.DataChanged -= DataSource_DataChanged;
                dataSource = value;
                if (dataSource != null) dataSource.DataChanged += DataSource_DataChanged;
                InvalidateVisual();
            }
        }

        public Pen LinePen { get; set; }

        /// <summary>Overrides the thickness of LinePen; 0 draws nothing.</summary>
        public double StrokeThickness
        {
            get { return double.IsNaN(strokeThickness) ? LinePen.Thickness : strokeThickness; }
            set { strokeThickness = value; InvalidateVisual(); }
        }

        private void DataSource_DataChanged(object sender, EventArgs e)
        {
            if (CheckAccess()) InvalidateVisual();
            else Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (dataSource == null || Plotter == null || StrokeThickness <= 0) return;
            Rect v = Plotter.Viewport.Visible;
            if (v.IsEmpty) v = Viewport2D.GetBounds(dataSource.GetPoints());
            List<Point> screen = dataSource.GetPoints()
                .Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y))
                .Select(p => new Point((p.X - v.X) / v.Width * ActualWidth, ActualHeight - (p.Y - v.Y) / v.Height * ActualHeight))
                .ToList();
            if (screen.Count < 2) return;
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(screen[0], false, false);
                ctx.PolyLineTo(screen.Skip(1).ToList(), true, true);
            }
            geometry.Freeze();
            Pen pen = LinePen.Clone();
            pen.Thickness = StrokeThickness;
            dc.DrawGeometry(null, pen, geometry);
        }
    }
}
