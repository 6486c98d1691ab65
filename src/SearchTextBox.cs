/*
 * Defines a templated search box that takes its look from the default style keyed on its own type.
 * Its command, text, help text, read-only and cancel settings are dependency properties for that
 * template to bind. Releasing Enter anywhere inside the control runs SearchCommand with a null
 * parameter and marks the key handled. When the control gets focus, it passes focus on to the
 * template's PART_InfoBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    public class SearchTextBox : Control
    {
        /// <summary>
        /// SearchCommand defaults to null, and while it is null Enter does nothing here and the key
        /// event keeps routing.
        /// </summary>
        public static readonly DependencyProperty SearchCommandProperty =
            DependencyProperty.Register("SearchCommand", typeof(ICommand),
                typeof(SearchTextBox), new UIPropertyMetadata(null));
        /// <summary>
        /// Text starts as an empty string and binds two-way by default, so a plain binding to Text
        /// also receives what the template writes.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
                typeof(SearchTextBox), new FrameworkPropertyMetadata(string.Empty) { BindsTwoWayByDefault = true });
        /// <summary>
        /// HelpText, CancelCommand, IsReadOnly and ShowCancel are only stored by this class, so any
        /// effect they have comes from the template binding to them.
        /// </summary>
        public static readonly DependencyProperty HelpTextProperty =
            DependencyProperty.Register("HelpText", typeof(string),
                typeof(SearchTextBox), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty CancelCommandProperty =
            DependencyProperty.Register("CancelCommand", typeof(ICommand),
                typeof(SearchTextBox), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool),
                typeof(SearchTextBox), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowCancelProperty =
            DependencyProperty.Register("ShowCancel", typeof(bool),
                typeof(SearchTextBox), new UIPropertyMetadata(false));

        public SearchTextBox()
        {
            // A preview (tunneling) key-up reaches this handler before template children such as
            // an inner text box see the key.
            PreviewKeyUp += SearchTextBoxPreviewKeyUp;
        }

        private void SearchTextBoxPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Return key with a command assigned is acted on, and every other key passes
            // through unhandled.
            if (e.Key == Key.Return && SearchCommand != null)
            {
                SearchCommand.Execute(null);
                // Marking the event handled stops it from reaching the template children.
                e.Handled = true;
            }
        }

        static SearchTextBox()
        {
            // This points the control at the default style that supplies its template, and without
            // it Template.FindName would have no PART_InfoBox to find.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The GotFocus handler is hooked up only once a template has been applied, because it
            // searches that template.
            GotFocus += SearchTextBoxGotFocus;
        }

        private void SearchTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // If the template has no part by that name, or the part is not an InfoTextBox, the
            // cast gives null and focus stays where it is.
            InfoTextBox infoBox = Template.FindName("PART_InfoBox", this) as InfoTextBox;
            if (infoBox != null)
                infoBox.Focus();
        }

        #region Public Properties
        /// <summary>
        /// These wrappers only call GetValue and SetValue, and bindings and styles set the
        /// dependency properties directly, so logic added here would be bypassed.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue(SearchCommandProperty);
            }
            set
            {
                SetValue(SearchCommandProperty, value);
            }
        }
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        public string HelpText
        {
            get
            {
                return (string)GetValue(HelpTextProperty);
            }
            set
            {
                SetValue(HelpTextProperty, value);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return (ICommand)GetValue(CancelCommandProperty);
            }
            set
            {
                SetValue(CancelCommandProperty, value);
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }
            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }
        public bool ShowCancel
        {
            get
            {
                return (bool)GetValue(ShowCancelProperty);
            }
            set
            {
                SetValue(ShowCancelProperty, value);
            }
        }
        #endregion
    }
}
