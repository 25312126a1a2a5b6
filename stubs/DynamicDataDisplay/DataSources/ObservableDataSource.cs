// Stand-in for Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<T> of the
// DynamicDataDisplay chart library: a collection of items turned into points by the mappings the
// caller sets. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>What a LineGraph draws from.</summary>
    public interface IPointDataSource
    {
        /// <summary>One point per item; a coordinate with no mapping is NaN.</summary>
        IEnumerable<Point> GetPoints();
        event EventHandler DataChanged;
    }

    public class ObservableDataSource<T> : IPointDataSource
    {
        private readonly ObservableCollection<T> collection = new ObservableCollection<T>();
        private Func<T, double> xMapping;
        private Func<T, double> yMapping;
        private Func<T, Point> xyMapping;

        public event EventHandler DataChanged;

        public ObservableDataSource()
        {
            collection.CollectionChanged += (s, e) => OnDataChanged();
        }

        public ObservableCollection<T> Collection { get { return collection; } }

        public void SetXMapping(Func<T, double> mapping) { xMapping = mapping; OnDataChanged(); }
        public void SetYMapping(Func<T, double> mapping) { yMapping = mapping; OnDataChanged(); }
        public void SetXYMapping(Func<T, Point> mapping) { xyMapping = mapping; OnDataChanged(); }

        /// <summary>Adds the item on the dispatcher's thread and returns when it is in the collection.</summary>
        public void AppendAsync(Dispatcher dispatcher, T item)
        {
            dispatcher.Invoke(new Action(() => collection.Add(item)));
        }

        public void AppendMany(IEnumerable<T> items)
        {
            foreach (T item in items) collection.Add(item);
        }

        public IEnumerable<Point> GetPoints()
        {
            List<Point> points = new List<Point>(collection.Count);
            foreach (T item in collection)
            {
                if (xyMapping != null)
                    points.Add(xyMapping(item));
                else
                    points.Add(new Point(xMapping != null ? xMapping(item) : double.NaN, yMapping != null ? yMapping(item) : double.NaN));
            }
            return points;
        }

        private void OnDataChanged()
        {
            if (DataChanged != null) DataChanged(this, EventArgs.Empty);
        }
    }
}
