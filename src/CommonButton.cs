/*
 * Defines a WPF button with a ButtonType dependency property, which defaults to Ok, and makes the
 * button look up its default style under its own type.
 */
namespace Obrotro.Console.CommonControls
{
    using System.Windows;
    using System.Windows.Controls;

    public class CommonButton : Button
    {
        public static readonly DependencyProperty ButtonTypeProperty =
            DependencyProperty.Register(
                "ButtonType",
                typeof(CommonButtonType),
                typeof(CommonButton), new PropertyMetadata(CommonButtonType.Ok));

        static CommonButton()
        {
            // Without this override the button would take Button's default style, so a style keyed
            // to CommonButton would never be applied.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(CommonButton),
                new FrameworkPropertyMetadata(typeof(CommonButton)));
        }

        public CommonButtonType ButtonType
        {
            get { return (CommonButtonType)this.GetValue(ButtonTypeProperty); }

            set { this.SetValue(ButtonTypeProperty, value); }
        }
    }
}
