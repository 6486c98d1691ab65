/*
 * Defines a lookless control that takes its template from a style keyed by its own type. It
 * exposes an ErrorViewModel and a refresh command as dependency properties for that template to
 * bind to. Both properties default to null.
 */
using System.Windows;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.ErrorHandling
{
    public class InPageErrorControl : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty RefreshCommandProperty =
            DependencyProperty.Register("RefreshCommand", typeof(ICommand), typeof(InPageErrorControl), new UIPropertyMetadata(null));

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        public static readonly DependencyProperty ErrorInfoProperty =
            DependencyProperty.Register("ErrorInfo", typeof(ErrorViewModel), typeof(InPageErrorControl), new UIPropertyMetadata(null));
        public ErrorViewModel ErrorInfo
        {
            get { return (ErrorViewModel)GetValue(ErrorInfoProperty); }
            set { SetValue(ErrorInfoProperty, value); }
        }
     
        /// <summary>
        /// Points DefaultStyleKey at this type so the theme style written for InPageErrorControl
        /// supplies its look, instead of the base Control style.
        /// </summary>
        static InPageErrorControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InPageErrorControl), new FrameworkPropertyMetadata(typeof(InPageErrorControl)));
        }
    }
}
