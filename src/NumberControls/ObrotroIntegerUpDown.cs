/*
 * Integer spinner that exposes the shared TextBoxWidth property and selects a default style keyed
 * to this type.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Obrotro.Console.CommonControls.NumberControls
{
    public class ObrotroIntegerUpDown : IntegerUpDown
    {
        public static readonly DependencyProperty TextBoxWidthProperty =
            UpDownControlAttachedProperties.TextBoxWidthProperty.AddOwner(typeof(ObrotroIntegerUpDown));

        static ObrotroIntegerUpDown()
        {
            // Without this override the control would keep the base spinner's style key and ignore
            // a style written for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroIntegerUpDown), new FrameworkPropertyMetadata(typeof(ObrotroIntegerUpDown)));
        }

        public double TextBoxWidth
        {
            get { return (double) GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }
    }
}
