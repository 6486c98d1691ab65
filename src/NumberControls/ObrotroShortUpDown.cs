/*
 * Short spinner that adopts the attached TextBoxWidth property, default 80.0, and uses a default
 * style keyed to this type.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Obrotro.Console.CommonControls.NumberControls
{
    public class ObrotroShortUpDown : ShortUpDown
    {
        public static readonly DependencyProperty TextBoxWidthProperty =
            UpDownControlAttachedProperties.TextBoxWidthProperty.AddOwner(typeof(ObrotroShortUpDown));

        static ObrotroShortUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroShortUpDown), new FrameworkPropertyMetadata(typeof(ObrotroShortUpDown)));
        }

        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            // The value goes through the dependency property system, so bindings and styles can
            // also set it.
            set { SetValue(TextBoxWidthProperty, value); }
        }
    }
}
