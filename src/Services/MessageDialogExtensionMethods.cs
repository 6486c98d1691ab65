using System;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.Wizard;
using Unity;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Shows dialogs for any object that carries the container: each resolves
    /// <see cref="IMessageDialog" /> and <see cref="IDialogHost" /> from it.
    /// </summary>
    public static class MessageDialogExtensionMethods
    {
        /// <summary>
        /// Shows a warning.
        /// </summary>
        public static void ShowWarningMessage(this IUsesUnityContainer owner, object message)
        {
            MessageDialog(owner).ShowWarning(DialogHost(owner), message);
        }

        /// <summary>
        /// Shows a warning.
        /// </summary>
        public static void ShowWarningMessage(this IUsesUnityContainer owner, Exception exception)
        {
            MessageDialog(owner).ShowWarning(DialogHost(owner), exception);
        }

        /// <summary>
        /// Shows an error.
        /// </summary>
        public static void ShowErrorMessage(this IUsesUnityContainer owner, object message)
        {
            MessageDialog(owner).ShowError(DialogHost(owner), message);
        }

        /// <summary>
        /// Shows an error.
        /// </summary>
        public static void ShowErrorMessage(this IUsesUnityContainer owner, Exception exception)
        {
            MessageDialog(owner).ShowError(DialogHost(owner), exception);
        }

        /// <summary>
        /// Shows the collected errors.
        /// </summary>
        public static void ShowErrorMessages(this IUsesUnityContainer owner, UIErrorCollection errors)
        {
            MessageDialog(owner).ShowErrors(DialogHost(owner), errors);
        }

        /// <summary>
        /// Asks a Yes/No question; true means Yes.
        /// </summary>
        public static bool ShowQuestionMessage(this IUsesUnityContainer owner, object message)
        {
            return MessageDialog(owner).ShowQuestion(DialogHost(owner), message);
        }

        /// <summary>
        /// Shows an information message.
        /// </summary>
        public static void ShowMessage(this IUsesUnityContainer owner, object message)
        {
            MessageDialog(owner).ShowMessage(DialogHost(owner), message);
        }

        /// <summary>
        /// Shows a success message.
        /// </summary>
        public static void ShowSuccessMessage(this IUsesUnityContainer owner, object message)
        {
            MessageDialog(owner).ShowSuccess(DialogHost(owner), message);
        }

        /// <summary>
        /// Asks for OK or Cancel and returns the button pressed.
        /// </summary>
        public static MessageDialogButton ShowOkCancelMessage(this IUsesUnityContainer owner, object message)
        {
            return MessageDialog(owner).ShowOkCancel(DialogHost(owner), message);
        }

        /// <summary>
        /// Asks for OK or Cancel and returns the button pressed.
        /// </summary>
        public static MessageDialogButton ShowOkCancelMessage(this IUsesUnityContainer owner, object message, string customTitleText)
        {
            return MessageDialog(owner).ShowOkCancel(DialogHost(owner), message, customTitleText);
        }

        /// <summary>
        /// Asks for OK or Cancel and returns the button pressed.
        /// </summary>
        public static MessageDialogButton ShowOkCancelMessage(this IUsesUnityContainer owner, object message, string customButtonText, Func<bool> customButtonHandler)
        {
            return MessageDialog(owner).ShowOkCancelCustom(DialogHost(owner), message, customButtonText, customButtonHandler);
        }

        /// <summary>
        /// Offers Retry, OK and Cancel and returns the button pressed.
        /// </summary>
        public static MessageDialogButton ShowRetryOkCancelMessage(this IUsesUnityContainer owner, object message)
        {
            return MessageDialog(owner).ShowRetryOkCancel(DialogHost(owner), message);
        }

        /// <summary>
        /// Shows the dialog for the view model; true when it was confirmed.
        /// </summary>
        public static bool Show(this IUsesUnityContainer owner, WizardBaseViewModel wizard)
        {
            return MessageDialog(owner).Show(DialogHost(owner), wizard);
        }

        /// <summary>
        /// Shows the dialog for the view model; true when it was confirmed.
        /// </summary>
        public static bool Show(this IUsesUnityContainer owner, PropertyBaseViewModel propertyDialog)
        {
            return MessageDialog(owner).Show(DialogHost(owner), propertyDialog);
        }

        /// <summary>
        /// Shows the dialog for the view model; true when it was confirmed.
        /// </summary>
        public static bool Show(this IUsesUnityContainer owner, WindowBaseViewModel dialogContent)
        {
            return MessageDialog(owner).Show(DialogHost(owner), dialogContent);
        }

        /// <summary>
        /// Shows the dialog for the view model; true when it was confirmed.
        /// </summary>
        public static bool Show(this IUsesUnityContainer owner, SaveFileViewModel saveFileViewModel)
        {
            return MessageDialog(owner).Show(DialogHost(owner), saveFileViewModel);
        }

        /// <summary>
        /// Shows the dialog for the view model; true when it was confirmed.
        /// </summary>
        public static bool Show(this IUsesUnityContainer owner, FolderBrowserViewModel folderBrowserViewModel)
        {
            return MessageDialog(owner).Show(DialogHost(owner), folderBrowserViewModel);
        }

        private static IMessageDialog MessageDialog(IUsesUnityContainer owner)
        {
            return owner.Container.Resolve<IMessageDialog>();
        }

        private static IDialogHost DialogHost(IUsesUnityContainer owner)
        {
            return owner.Container.Resolve<IDialogHost>();
        }
    }
}
