/*
 * Registers the attached TextBoxWidth double, which each up-down control adopts via AddOwner; the
 * static accessors let XAML set it on any element.
 */
using System.Windows;

namespace Obrotro.Console.CommonControls.NumberControls
{
    public static class UpDownControlAttachedProperties
    {
        /// <summary>
        /// The default is written as 80.0 because a default value whose type differs from the
        /// registered double type is rejected at registration.
        /// </summary>
        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.RegisterAttached("TextBoxWidth", typeof(double), typeof(UpDownControlAttachedProperties), new PropertyMetadata(80.0));

        public static double GetTextBoxWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(TextBoxWidthProperty);
        }

        public static void SetTextBoxWidth(DependencyObject obj, double value)
        {
            obj.SetValue(TextBoxWidthProperty, value);
        }
    }
}
