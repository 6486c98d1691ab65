/*
 * A WPF control that holds a tree item's text, description, icon, checkbox command and tooltip
 * details as dependency properties, each with a plain property wrapper. The class only stores and
 * returns these values through GetValue and SetValue, and draws or handles nothing itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    public class TreeItemControl : Control
    {
        public TreeItemControl()
        {
            // The control itself never takes keyboard focus, so focus stays with the element that
            // contains it.
            Focusable = false;
        }

        /// <summary>
        /// Typed as object so any content can be bound; it is null until set.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(object), typeof(TreeItemControl), new UIPropertyMetadata(null));

        /// <summary>
        /// WPF bindings and styles set the dependency property directly, bypassing this setter, so
        /// logic added here would not run for them.
        /// </summary>
        public object Text
        {
            get { return GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextDescriptionProperty =
            DependencyProperty.Register("TextDescription", typeof(object), typeof(TreeItemControl), new UIPropertyMetadata(null));

        public object TextDescription
        {
            get { return GetValue(TextDescriptionProperty); }
            set { SetValue(TextDescriptionProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(object), typeof(TreeItemControl), new UIPropertyMetadata(null));

        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        // This is a command which the control should execute when the checkbox is changed
        // The property should be set by the parent control

        public static readonly DependencyProperty ChangeCheckBoxCommandProperty =
            DependencyProperty.Register("ChangeCheckBoxCommand", typeof(ICommand), typeof(TreeItemControl), new UIPropertyMetadata(null));

        /// <summary>
        /// The cast gives null when no command has been set, because the registered default is
        /// null.
        /// </summary>
        public ICommand ChangeCheckBoxCommand
        {
            get { return (ICommand)GetValue(ChangeCheckBoxCommandProperty); }
            set { SetValue(ChangeCheckBoxCommandProperty, value); }
        }


        #region Tooltip

        // Information section to be shown in the tooltip
        public static readonly DependencyProperty InfoVisibilityProperty = DependencyProperty.Register(
            "InfoVisibility", typeof(Visibility), typeof(TreeItemControl), new UIPropertyMetadata(Visibility.Collapsed));

        // We need a meaningful alternative to the raw tooltip
        public static readonly DependencyProperty InfoTooltipProperty =
            DependencyProperty.Register("InfoTooltip", typeof(object), typeof(TreeItemControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to Collapsed, so the information section stays hidden until a caller sets it.
        /// </summary>
        public Visibility InfoVisibility
        {
            get { return (Visibility)GetValue(InfoVisibilityProperty); }
            set { SetValue(InfoVisibilityProperty, value); }
        }

        public object InfoTooltip
        {
            get { return GetValue(InfoTooltipProperty); }
            set { SetValue(InfoTooltipProperty, value); }
        }

        #endregion
    }
}
