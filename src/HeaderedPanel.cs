/*
 * A GroupBox subclass whose only addition is the HeaderedPanelStyle dependency property, which
 * defaults to HeaderedPanelStyle.Normal. The static constructor points the default style key at
 * this type, so a style keyed by HeaderedPanel is looked up instead of the GroupBox one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class HeaderedPanel : GroupBox
    {
        public static readonly DependencyProperty HeaderedPanelStyleProperty =
            DependencyProperty.Register("HeaderedPanelStyle",
                    typeof(HeaderedPanelStyle),
                    typeof(HeaderedPanel),
                    new UIPropertyMetadata(HeaderedPanelStyle.Normal));

        static HeaderedPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderedPanel),
                    new FrameworkPropertyMetadata(typeof(HeaderedPanel)));
        }

        public HeaderedPanelStyle HeaderedPanelStyle
        {
            get { return (HeaderedPanelStyle)GetValue(HeaderedPanelStyleProperty); }
            set { SetValue(HeaderedPanelStyleProperty, value); }
        }
    }
}
