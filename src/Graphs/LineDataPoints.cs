/*
 * A point set that also carries a brush and thickness for drawing its line.
 */
namespace Obrotro.Console.CommonControls.Graphs
{
    using System.Windows;
    using System.Windows.Media;

    public class LineDataPoints : DataPoints
    {
        public Brush LineColor { get; set; }

        public Thickness LineThickness { get; set; }
    }
}
