using System.Windows;

namespace Obrotro.Console.CommonControls.DialogHost
{
    /// <summary>
    /// Base for the dialog host that a host program hands to CommonControlsInitialization when it
    /// owns the window stack itself.
    /// </summary>
    public abstract class DialogHostProxy : IDialogHost
    {
        /// <summary>
        /// Shows the WPF window modally and returns true when its DialogResult is true.
        /// </summary>
        public abstract bool ShowDialog(Window window);

        /// <summary>
        /// Shows the WinForms form modally and returns true when its DialogResult is OK.
        /// </summary>
        public abstract bool ShowDialog(System.Windows.Forms.Form form);
    }
}
