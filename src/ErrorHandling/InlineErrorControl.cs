/*
 * Defines a lookless control for showing an error inline. It takes its template from a style keyed
 * by its own type and exposes an ErrorViewModel and a refresh command for that template to bind
 * to. Both properties default to null.
 */
using System.Windows;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.ErrorHandling
{
    public class InlineErrorControl : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty RefreshCommandProperty =
            DependencyProperty.Register("RefreshCommand", typeof(ICommand), typeof(InlineErrorControl), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ErrorInfoProperty =
            DependencyProperty.Register("ErrorInfo", typeof(ErrorViewModel), typeof(InlineErrorControl), new UIPropertyMetadata(null));
        
        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        public ErrorViewModel ErrorInfo
        {
            get { return (ErrorViewModel)GetValue(ErrorInfoProperty); }
            set { SetValue(ErrorInfoProperty, value); }
        }

        /// <summary>
        /// Overrides the default style key so WPF looks up the theme style keyed by
        /// InlineErrorControl, not the base Control's style.
        /// </summary>
        static InlineErrorControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InlineErrorControl), new FrameworkPropertyMetadata(typeof(InlineErrorControl)));
        }
    }
}
