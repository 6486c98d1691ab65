/*
 * Declares a toggle button with two boolean dependency properties that both default to false. The
 * class attaches no behaviour to them, so they change anything only where a style or template
 * reads them.
 */
namespace Obrotro.Console.CommonControls.InternalControls
{
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Displays a ComboBox with the Button to ComboBoxDisplay
    /// </summary>
    public class ComboBoxToggleButton : ToggleButton
    {
        /// <summary>
        /// Registered with UIPropertyMetadata and no change callback.
        /// </summary>
        public static readonly DependencyProperty IsEditableStyleProperty = DependencyProperty.Register("IsEditableStyle", typeof(bool), typeof(ComboBoxToggleButton), new UIPropertyMetadata(false));

        public static readonly DependencyProperty RenderDefaultedProperty = DependencyProperty.Register("RenderDefaulted", typeof(bool), typeof(ComboBoxToggleButton), new UIPropertyMetadata(false));

        public bool IsEditableStyle
        {
            get { return (bool)GetValue(IsEditableStyleProperty); }
            set { SetValue(IsEditableStyleProperty, value); }
        }

        public bool RenderDefaulted
        {
            get { return (bool)GetValue(RenderDefaultedProperty); }
            set { SetValue(RenderDefaultedProperty, value); }
        }
    }
}
