// Stand-in for ShortUpDown of Extended.Wpf.Toolkit (Xceed.Wpf.Toolkit), which no registry serves here.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up/down box for a short, limited to the range of Int16 unless Minimum or Maximum is set.
    /// </summary>
    public class ShortUpDown : NumericUpDown<short>
    {
        static ShortUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(ShortUpDown), new FrameworkPropertyMetadata(short.MinValue));
            MaximumProperty.OverrideMetadata(typeof(ShortUpDown), new FrameworkPropertyMetadata(short.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(ShortUpDown), new FrameworkPropertyMetadata((short)1));
        }
    }
}
