using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
     /// <summary>
    /// A class to provide extended properties to the ScrollViewer
    /// </summary>
    public static class ScrollViewerExtension
    {
        #region Attached Properties

        /// <summary>
        /// Attached to a ScrollViewer. Null means no minimum, and a resize then changes nothing.
        /// Other element types ignore the value.
        /// </summary>
        public static readonly DependencyProperty MinWidthBeforeScrollProperty =
            DependencyProperty.RegisterAttached("MinWidthBeforeScroll", typeof(double?), typeof(ScrollViewerExtension),
                new UIPropertyMetadata(null, MinWidthChanged));
        

        /// <summary>
        /// Gets the MinWidthBeforeScroll Property
        /// </summary>
        public static double? GetMinWidthBeforeScroll(DependencyObject obj)
        {
            return (double?)obj.GetValue(MinWidthBeforeScrollProperty);
        }

        /// <summary>
        /// Sets the MinWidthBeforeScroll Property
        /// </summary>
        public static void SetMinWidthBeforeScroll(DependencyObject obj, double? value)
        {
            obj.SetValue(MinWidthBeforeScrollProperty, value);
        }
        #endregion

        #region private helper functions
        /// <summary>
        /// Attaches the sizechanged event and updates the scrollBar
        /// when MinWidthBeforeScroll is changed
        /// </summary>
        private static void MinWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sv = d as ScrollViewer;

            if (sv == null)
                return;

            // Re-checks the width on every resize, so the scroll bar follows the viewer as it
            // grows or shrinks past the minimum. The handler is attached once per viewer.
            sv.SizeChanged -= ScrollViewerSizeChanged;
            sv.SizeChanged += ScrollViewerSizeChanged;

            UpdateScrollBarAndMaxSize(sv);
        }

        private static void ScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScrollBarAndMaxSize((ScrollViewer)sender);
        }

        /// <summary>
        /// Updates scrollbar visibility when MinWidthBeforeScroll
        /// or sizeChanged is updated/ raised 
        /// </summary>
        private static void UpdateScrollBarAndMaxSize(ScrollViewer sv)
        {
            double? minWidth = GetMinWidthBeforeScroll(sv);

            if (minWidth != null)
            {
                double width = minWidth.Value;
                // If the viewer is narrower than the minimum, the content is capped at the minimum
                // width and scrolls horizontally. For example, with a minimum of 600 and a viewer
                // 450 wide, the content gets MaxWidth 600 and the scroll bar is shown.
                if (sv.ActualWidth < width)
                {
                    sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                    var content = sv.Content as FrameworkElement;
                    if (content != null)
                        content.MaxWidth = width;
                }
                else
                {
                    // At or above the minimum, horizontal scrolling is turned off and the cap is
                    // lifted, so the content follows the viewer width.
                    sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    var content = sv.Content as FrameworkElement;
                    if (content != null)
                        content.MaxWidth = double.MaxValue;
                }
            }
        }
        #endregion
    }
}
