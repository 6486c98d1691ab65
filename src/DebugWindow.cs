using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The developer window that UIDebug.ShowDebugWindow shows: it lists the debugging flags of
    /// UIDebug. UIDebug keeps one instance and shows it again, so closing only hides it.
    /// </summary>
    internal sealed class DebugWindow : Window
    {
        private readonly TextBlock _state = new TextBlock { Margin = new Thickness(12) };

        /// <summary>
        /// Creates the window; it shows the flags once it is activated.
        /// </summary>
        public DebugWindow()
        {
            Title = "Debug";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = _state;
        }

        /// <summary>
        /// Shows the flags as they are now each time the window is activated.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            _state.Text = string.Format(CultureInfo.CurrentCulture,
                "Display control names: {0}\nMock mode: {1}", UIDebug.DisplayControlNames, UIDebug.MockMode);
            base.OnActivated(e);
        }

        /// <summary>
        /// Hides the window instead of closing it, so that UIDebug can show it again.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
            base.OnClosing(e);
        }
    }
}
