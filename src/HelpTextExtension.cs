/*
 * Registers an attached HelpText property of type object that any DependencyObject can carry.
 * Static Get and Set accessors let XAML use it as HelpTextExtension.HelpText. The default is null,
 * and no callback reacts to changes.
 */
using System.Windows;

namespace Obrotro.Console.CommonControls
{
    public static class HelpTextExtension
    {
        public static readonly DependencyProperty HelpTextProperty =
            DependencyProperty.RegisterAttached("HelpText",
                typeof(object),
                typeof(HelpTextExtension),
                new UIPropertyMetadata(null));

        public static object GetHelpText(DependencyObject obj)
        {
            return (obj.GetValue(HelpTextProperty));
        }

        public static void SetHelpText(DependencyObject obj, object value)
        {
            obj.SetValue(HelpTextProperty, value);
        }
    }
}
