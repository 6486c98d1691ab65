// Stand-in for DoubleUpDown of Extended.Wpf.Toolkit (Xceed.Wpf.Toolkit), which no registry serves here.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up/down box for a double, limited to the range of Double unless Minimum or Maximum is set.
    /// </summary>
    public class DoubleUpDown : NumericUpDown<double>
    {
        static DoubleUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MinValue));
            MaximumProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(double.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(DoubleUpDown), new FrameworkPropertyMetadata(1.0));
        }
    }
}
