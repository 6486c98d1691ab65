using System;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.ProgressDisplay;
using Obrotro.Console.CommonControls.Wizard;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The dialog service: message boxes, dialogs for view models, file dialogs and progress
    /// windows, each shown modally through a dialog host. Must be called on the UI thread.
    /// </summary>
    public interface IMessageDialog
    {
        #region Messages

        /// <summary>
        /// Shows an information message with an OK button.
        /// </summary>
        void ShowMessage(IDialogHost dialogHost, object message);

        /// <summary>
        /// Shows a message that an action succeeded, with an OK button.
        /// </summary>
        void ShowSuccess(IDialogHost dialogHost, object message);

        /// <summary>
        /// Shows a warning with an OK button.
        /// </summary>
        void ShowWarning(IDialogHost dialogHost, object message);

        /// <summary>
        /// Shows an exception as a warning, with its details and report.
        /// </summary>
        void ShowWarning(IDialogHost dialogHost, Exception exception);

        /// <summary>
        /// Shows an error message with an OK button.
        /// </summary>
        void ShowError(IDialogHost dialogHost, object message);

        /// <summary>
        /// Shows an exception as an error, with its details and report.
        /// </summary>
        void ShowError(IDialogHost dialogHost, Exception exception);

        /// <summary>
        /// Shows a single exception as ShowError does, or all the messages in one error dialog.
        /// </summary>
        void ShowErrors(IDialogHost dialogHost, UIErrorCollection errors);

        /// <summary>
        /// Asks a Yes/No question; true means Yes.
        /// </summary>
        bool ShowQuestion(IDialogHost dialogHost, object message);

        /// <summary>
        /// Asks for OK or Cancel and returns the button pressed.
        /// </summary>
        MessageDialogButton ShowOkCancel(IDialogHost dialogHost, object message);

        /// <summary>
        /// Asks for OK or Cancel under the given title and returns the button pressed.
        /// </summary>
        MessageDialogButton ShowOkCancel(IDialogHost dialogHost, object message, string title);

        /// <summary>
        /// Asks for OK or Cancel, with a custom button whose handler closes the dialog (with
        /// Custom) only when it returns true.
        /// </summary>
        MessageDialogButton ShowOkCancelCustom(IDialogHost dialogHost, object message, string customButtonText, Func<bool> customButtonHandler);

        /// <summary>
        /// Shows a failure with Retry, OK and Cancel and returns the button pressed.
        /// </summary>
        MessageDialogButton ShowRetryOkCancel(IDialogHost dialogHost, object message);

        /// <summary>
        /// Shows a message with a Close button and a custom button whose handler closes the dialog
        /// (with Custom) only when it returns true.
        /// </summary>
        MessageDialogButton ShowCloseCustomMessage(IDialogHost dialogHost, string message, string customButtonText, Func<bool> customButtonHandler);

        #endregion

        #region Dialogs

        /// <summary>
        /// Shows the view model in a dialog that hosts its DataTemplated view; true when it closed
        /// confirmed.
        /// </summary>
        bool Show(IDialogHost dialogHost, WindowBaseViewModel dialogContent);

        /// <summary>
        /// Shows the wizard; true when it finished.
        /// </summary>
        bool Show(IDialogHost dialogHost, WizardBaseViewModel wizard);

        /// <summary>
        /// Shows the property dialog; true when it closed with OK.
        /// </summary>
        bool Show(IDialogHost dialogHost, PropertyBaseViewModel propertyDialog);

        /// <summary>
        /// Shows the save-file dialog; on true the view model holds the chosen FileName.
        /// </summary>
        bool Show(IDialogHost dialogHost, SaveFileViewModel saveFileViewModel);

        /// <summary>
        /// Shows the folder browser; on true the view model holds the chosen SelectedPath.
        /// </summary>
        bool Show(IDialogHost dialogHost, FolderBrowserViewModel folderBrowserViewModel);

        #endregion

        #region Progress windows

        /// <summary>
        /// Runs the action on a worker thread, with a progress window if it takes long; true when it
        /// completed.
        /// </summary>
        bool ShowProgressWindow(IDialogHost dialogHost, Action action);

        /// <summary>
        /// Runs the action with a progress reporter under the given window title.
        /// </summary>
        bool ShowProgressWindow(IDialogHost dialogHost, Action<IProgressReporter> action, string title);

        /// <summary>
        /// Runs the action with a progress reporter and a canceller that the window's Cancel
        /// button cancels.
        /// </summary>
        bool ShowProgressWindow(IDialogHost dialogHost, Action<IProgressReporter, Canceller> action);

        /// <summary>
        /// Runs the operation in a progress window titled with its title.
        /// </summary>
        bool ShowProgressWindow(IDialogHost dialogHost, ProgressWindowOperation operation);

        #endregion
    }
}
