/*
 * Double spinner that takes the attached TextBoxWidth property as its own and looks up a default
 * style keyed to this type.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Obrotro.Console.CommonControls.NumberControls
{
    public class ObrotroDoubleUpDown : DoubleUpDown
    {
        /// <summary>
        /// Sharing one property means a width given through the attached form and one given through
        /// this property reach the same value.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty =
            UpDownControlAttachedProperties.TextBoxWidthProperty.AddOwner(typeof(ObrotroDoubleUpDown));

        static ObrotroDoubleUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObrotroDoubleUpDown), new FrameworkPropertyMetadata(typeof(ObrotroDoubleUpDown)));
        }

        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

    }
}
