/*
 * Holds graph points in an observable collection that only AddDataPoint writes to, and hands
 * callers a read-only view of it.
 */
namespace Obrotro.Console.CommonControls.Graphs
{
    using System.Collections.ObjectModel;
    using System.Windows;

    public abstract class DataPoints
    {
        private readonly ObservableCollection<Point> _writeableDataPoints;

        protected DataPoints()
        {
            this._writeableDataPoints = new ObservableCollection<Point>();
            // The read-only view wraps the same collection rather than a copy, so points added
            // later show through it.
            this.GraphDataPoints = new ReadOnlyCollection<Point>(this._writeableDataPoints);
        }

        public ReadOnlyCollection<Point> GraphDataPoints { get; private set; }

        public void AddDataPoint(Point graphDataPoint)
        {
            this._writeableDataPoints.Add(graphDataPoint);
        }
    }
}
