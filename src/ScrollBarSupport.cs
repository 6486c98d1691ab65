/*
 * Declares two attached boolean flags, BothScrollBarsVisible and HasRoundedCorners, each
 * defaulting to false and marked as inherited, so a value set on one element is also reported by
 * its descendants unless they set their own. Each flag is read and written through its static Get
 * and Set pair.
 */
using System.Windows;

namespace Obrotro.Console.CommonControls
{
    public static class ScrollBarSupport
    {
        /// <summary>
        /// Inherits = true makes the value flow down the element tree, and the registered name
        /// matching the Get/Set suffix lets XAML set it as an attached property.
        /// </summary>
        public static readonly DependencyProperty BothScrollBarsVisibleProperty =
            DependencyProperty.RegisterAttached(
                "BothScrollBarsVisible",
                typeof (bool),
                typeof (ScrollBarSupport),
                new FrameworkPropertyMetadata(false) {Inherits = true});

        public static bool GetBothScrollBarsVisible(DependencyObject obj)
        {
            return (bool) obj.GetValue(BothScrollBarsVisibleProperty);
        }

        public static void SetBothScrollBarsVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(BothScrollBarsVisibleProperty, value);
        }

        public static readonly DependencyProperty HasRoundedCornersProperty =
            DependencyProperty.RegisterAttached(
                "HasRoundedCorners",
                typeof(bool),
                typeof(ScrollBarSupport),
                new FrameworkPropertyMetadata(false) { Inherits = true });

        public static bool GetHasRoundedCorners(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasRoundedCornersProperty);
        }

        public static void SetHasRoundedCorners(DependencyObject obj, bool value)
        {
            obj.SetValue(HasRoundedCornersProperty, value);
        }
    }
}
