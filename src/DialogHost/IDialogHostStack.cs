using System.Windows;

namespace Obrotro.Console.CommonControls.DialogHost
{
    /// <summary>
    /// The stack of open windows that own the next dialog. Each push is matched by one pop.
    /// </summary>
    public interface IDialogHostStack
    {
        /// <summary>
        /// Makes the window the owner of the dialogs shown from now on.
        /// </summary>
        void PushWindow(Window window);

        /// <summary>
        /// Removes the window pushed last.
        /// </summary>
        void PopDialogHost();
    }
}
