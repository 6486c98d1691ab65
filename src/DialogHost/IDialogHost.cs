using System.Windows;

namespace Obrotro.Console.CommonControls.DialogHost
{
    /// <summary>
    /// Shows modal windows owned by the window currently on top of the dialog stack.
    /// </summary>
    public interface IDialogHost
    {
        /// <summary>
        /// Shows the WPF window modally and returns true when its DialogResult is true.
        /// </summary>
        bool ShowDialog(Window window);

        /// <summary>
        /// Shows the WinForms form modally and returns true when its DialogResult is OK.
        /// </summary>
        bool ShowDialog(System.Windows.Forms.Form form);
    }
}
