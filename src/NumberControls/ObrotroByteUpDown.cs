/*
 * Byte spinner that carries a TextBoxWidth value and looks up a default style keyed to its own
 * type instead of the base control's.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Obrotro.Console.CommonControls.NumberControls
{
    public class ObrotroByteUpDown : ByteUpDown
    {
        /// <summary>
        /// AddOwner reuses the attached property's metadata, so an unset width reads as 80.0.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty =
            UpDownControlAttachedProperties.TextBoxWidthProperty.AddOwner(typeof (ObrotroByteUpDown));

        static ObrotroByteUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroByteUpDown), new FrameworkPropertyMetadata (typeof(ObrotroByteUpDown)));
        }

        public double TextBoxWidth
        {
            get { return (double) GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }
    }
}
