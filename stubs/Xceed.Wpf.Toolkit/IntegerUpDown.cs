// Stand-in for IntegerUpDown of Extended.Wpf.Toolkit (Xceed.Wpf.Toolkit), which no registry serves here.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up/down box for a int, limited to the range of Int32 unless Minimum or Maximum is set.
    /// </summary>
    public class IntegerUpDown : NumericUpDown<int>
    {
        static IntegerUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(int.MinValue));
            MaximumProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(int.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(1));
        }
    }
}
