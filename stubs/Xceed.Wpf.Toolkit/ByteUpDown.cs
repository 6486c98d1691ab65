// Stand-in for ByteUpDown of Extended.Wpf.Toolkit (Xceed.Wpf.Toolkit), which no registry serves here.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up/down box for a byte, limited to the range of Byte unless Minimum or Maximum is set.
    /// </summary>
    public class ByteUpDown : NumericUpDown<byte>
    {
        static ByteUpDown()
        {
            MinimumProperty.OverrideMetadata(typeof(ByteUpDown), new FrameworkPropertyMetadata(byte.MinValue));
            MaximumProperty.OverrideMetadata(typeof(ByteUpDown), new FrameworkPropertyMetadata(byte.MaxValue));
            IncrementProperty.OverrideMetadata(typeof(ByteUpDown), new FrameworkPropertyMetadata((byte)1));
        }
    }
}
