/*
 * Two attached properties work as a pair. Setting TrackKeyboardFocusState to true on a
 * FrameworkElement subscribes to its IsKeyboardFocusedChanged event. Each focus gain or loss then
 * recomputes ShowKeyboardFocus on that element. ShowKeyboardFocus is true only while the element
 * has keyboard focus and either the keyboard was the most recent input device or system keyboard
 * cues are on.
 */
using System.Windows;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    public static class KeyboardFocusExtensions
    {
        public static readonly DependencyProperty TrackKeyboardFocusStateProperty =
            DependencyProperty.RegisterAttached("TrackKeyboardFocusState",
                typeof(bool),
                typeof(KeyboardFocusExtensions),
                new UIPropertyMetadata(false, TrackKeyboardFocusStateChanged));

        public static bool GetTrackKeyboardFocusState(DependencyObject obj)
        {
            return (bool)obj.GetValue(TrackKeyboardFocusStateProperty);
        }

        public static void SetTrackKeyboardFocusState(DependencyObject obj, bool value)
        {
            obj.SetValue(TrackKeyboardFocusStateProperty, value);
        }

        public static readonly DependencyProperty ShowKeyboardFocusProperty =
            DependencyProperty.RegisterAttached("ShowKeyboardFocus",
                typeof(bool),
                typeof(KeyboardFocusExtensions),
                new UIPropertyMetadata(false));

        public static bool GetShowKeyboardFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowKeyboardFocusProperty);
        }

        public static void SetShowKeyboardFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowKeyboardFocusProperty, value);
        }

        /// <summary>
        /// Elements that are not a FrameworkElement are ignored, so setting the property on them
        /// has no effect.
        /// </summary>
        private static void TrackKeyboardFocusStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element == null)
                return;

            if ((bool)e.NewValue)
            {
                element.IsKeyboardFocusedChanged += new DependencyPropertyChangedEventHandler(UpdateShowKeyboardFocus);
            }
            else
            {
                // A new delegate to the same static method compares equal to the one added above,
                // so this detaches it. ShowKeyboardFocus is not reset here and keeps its last
                // value after tracking stops.
                element.IsKeyboardFocusedChanged -= new DependencyPropertyChangedEventHandler(UpdateShowKeyboardFocus);
            }
        }

        private static void UpdateShowKeyboardFocus(object sender, DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // Example: tabbing in gives IsKeyboardFocused true with a KeyboardDevice as the latest
            // device, so the result is true. A mouse click with KeyboardCues off gives false.
            // Losing focus always gives false.
            bool showFocus = element.IsKeyboardFocused && (IsKeyboardMostRecentInputDevice() || SystemParameters.KeyboardCues);
            SetShowKeyboardFocus(element, showFocus);
        }

        private static bool IsKeyboardMostRecentInputDevice()
        {
            return (InputManager.Current.MostRecentInputDevice is KeyboardDevice);
        }
    }
}
