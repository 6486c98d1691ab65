using System.Windows;

namespace Obrotro.Console.CommonControls.DialogHost
{
    /// <summary>
    /// Base for the dialog host stack that a host program hands to CommonControlsInitialization
    /// when it owns the window stack itself.
    /// </summary>
    public abstract class DialogHostStackProxy : IDialogHostStack
    {
        /// <summary>
        /// Makes the window the owner of the dialogs shown from now on.
        /// </summary>
        public abstract void PushWindow(Window window);

        /// <summary>
        /// Removes the window pushed last.
        /// </summary>
        public abstract void PopDialogHost();
    }
}
