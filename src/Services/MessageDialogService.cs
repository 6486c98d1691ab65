/*
 * Puts the program's message boxes, view-model dialogs, file and folder pickers and progress
 * windows behind IMessageDialog. Every message method funnels into OnUIThread, which runs
 * MessageDialog.MessageDialog.Show on the Dispatcher resolved from the container and hands the
 * pressed button back to the caller, whatever thread it is on. The view-model dialogs wrap their
 * view model in a window type, while the pickers copy view-model settings into a system dialog and
 * write the choice back only when it is accepted. The progress overloads adapt plain delegates
 * into a GenericProgressOperation and hand it to ProgressWindowViewModel. DefaultDialogTitle is
 * read at each call, so it applies to messages shown after it is set.
 */
using System;
using System.Windows.Forms;
using System.Windows.Threading;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.ProgressDisplay;
using Obrotro.Console.CommonControls.Wizard;
using Obrotro.Console.CommonControls.Wizard.View;
using Unity;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The library's <see cref="IMessageDialog" />, built on the MessageDialog window, the
    /// dialog windows for view models and <see cref="ProgressWindowViewModel" />.
    /// </summary>
    public class MessageDialogService : IMessageDialog
    {
        /// <summary>
        /// Supplies the Dispatcher for every message and is passed on to the message dialog, the
        /// progress operations and the progress window.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Creates the service for the container.
        /// </summary>
        public MessageDialogService(IUnityContainer container)
        {
            // Checked here so a missing container fails at construction rather than on the first
            // message shown.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            _container = container;
        }

        /// <summary>
        /// The title of message dialogs that are given none, normally the program's name.
        /// </summary>
        public string DefaultDialogTitle { get; set; }

        #region Messages

        /// <inheritdoc/>
        public void ShowMessage(IDialogHost dialogHost, object message)
        {
            Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.Ok, MessageDialogIcon.Message);
        }

        /// <inheritdoc/>
        public void ShowSuccess(IDialogHost dialogHost, object message)
        {
            Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.Ok, MessageDialogIcon.Message);
        }

        /// <inheritdoc/>
        public void ShowWarning(IDialogHost dialogHost, object message)
        {
            Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.Ok, MessageDialogIcon.Warning);
        }

        /// <inheritdoc/>
        public void ShowWarning(IDialogHost dialogHost, Exception exception)
        {
            // Goes straight to the exception overload of MessageDialog.Show rather than through
            // the private Show, which only takes an object message.
            OnUIThread(() => MessageDialog.MessageDialog.Show(_container, dialogHost, DefaultDialogTitle, exception, DialogContentControlButton.Ok, MessageDialogIcon.Warning));
        }

        /// <inheritdoc/>
        public void ShowError(IDialogHost dialogHost, object message)
        {
            Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.Ok, MessageDialogIcon.Error);
        }

        /// <inheritdoc/>
        public void ShowError(IDialogHost dialogHost, Exception exception)
        {
            OnUIThread(() => MessageDialog.MessageDialog.Show(_container, dialogHost, DefaultDialogTitle, exception, DialogContentControlButton.Ok, MessageDialogIcon.Error));
        }

        /// <inheritdoc/>
        public void ShowErrors(IDialogHost dialogHost, UIErrorCollection errors)
        {
            // A null collection is rejected, because both branches below read from it.
            if (errors == null)
            {
                throw new ArgumentNullException(nameof(errors));
            }

            // When the collection wraps an exception, that exception is shown through the
            // exception overload; otherwise each entry's text goes on its own line, so errors "A"
            // and "B" become "A", a newline, then "B".
            if (errors.ErrorIsException)
            {
                ShowError(dialogHost, errors.ErrorException);
            }
            else
            {
                ShowError(dialogHost, string.Join(Environment.NewLine, errors));
            }
        }

        /// <inheritdoc/>
        public bool ShowQuestion(IDialogHost dialogHost, object message)
        {
            // Gives true only when Yes is pressed; No, or closing the dialog some other way, gives
            // false.
            return Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.YesNo, MessageDialogIcon.Question) == MessageDialogButton.Yes;
        }

        /// <inheritdoc/>
        public MessageDialogButton ShowOkCancel(IDialogHost dialogHost, object message)
        {
            // Shares the titled overload below, passing DefaultDialogTitle as its title.
            return ShowOkCancel(dialogHost, message, DefaultDialogTitle);
        }

        /// <inheritdoc/>
        public MessageDialogButton ShowOkCancel(IDialogHost dialogHost, object message, string title)
        {
            return Show(dialogHost, title, message, DialogContentControlButton.OkCancel, MessageDialogIcon.Question);
        }

        /// <inheritdoc/>
        public MessageDialogButton ShowOkCancelCustom(IDialogHost dialogHost, object message, string customButtonText, Func<bool> customButtonHandler)
        {
            // The custom button's text and handler are passed through unchanged to
            // MessageDialog.Show, which is also given the OK and Cancel buttons.
            return OnUIThread(() => MessageDialog.MessageDialog.Show(_container, dialogHost, DefaultDialogTitle, message, customButtonText, customButtonHandler, DialogContentControlButton.OkCancel, MessageDialogIcon.Question));
        }

        /// <inheritdoc/>
        public MessageDialogButton ShowRetryOkCancel(IDialogHost dialogHost, object message)
        {
            return Show(dialogHost, DefaultDialogTitle, message, DialogContentControlButton.RetryOkCancel, MessageDialogIcon.Warning);
        }

        /// <inheritdoc/>
        public MessageDialogButton ShowCloseCustomMessage(IDialogHost dialogHost, string message, string customButtonText, Func<bool> customButtonHandler)
        {
            return OnUIThread(() => MessageDialog.MessageDialog.Show(_container, dialogHost, DefaultDialogTitle, message, customButtonText, customButtonHandler, DialogContentControlButton.Close, MessageDialogIcon.Message));
        }

        /// <summary>
        /// Shared path for every message that uses one button set and one icon; it also marshals
        /// the call onto the UI thread.
        /// </summary>
        private MessageDialogButton Show(IDialogHost dialogHost, string title, object message, DialogContentControlButton buttons, MessageDialogIcon icon)
        {
            return OnUIThread(() => MessageDialog.MessageDialog.Show(_container, dialogHost, title, message, buttons, icon));
        }

        /// <summary>
        /// A message box is a window, which only the UI thread can create; callers on worker threads
        /// (a progress window's operation, a background task's error) get theirs through the dispatcher.
        /// </summary>
        private T OnUIThread<T>(Func<T> show)
        {
            // The dispatcher runs the delegate, which stores the button into this captured local;
            // the method then returns that value, which stays default(T) if the delegate never
            // assigns it.
            var result = default(T);
            // The Dispatcher is resolved from the container again on each call, not cached in a
            // field.
            DispatcherHelpers.InvokeUntimedWithoutExceptionHandling(_container.Resolve<Dispatcher>(), () => result = show());
            return result;
        }

        #endregion

        #region Dialogs

        /// <inheritdoc/>
        public bool Show(IDialogHost dialogHost, WindowBaseViewModel dialogContent)
        {
            // Each call builds a new window around the view model and returns its ShowWindow
            // result.
            return new CommonDialog(dialogContent).ShowWindow(dialogHost);
        }

        /// <inheritdoc/>
        public bool Show(IDialogHost dialogHost, WizardBaseViewModel wizard)
        {
            return new CommonWizardWindow(wizard).ShowWindow(dialogHost);
        }

        /// <inheritdoc/>
        public bool Show(IDialogHost dialogHost, PropertyBaseViewModel propertyDialog)
        {
            return new CommonPropertyDialog(propertyDialog).ShowWindow(dialogHost);
        }

        /// <inheritdoc/>
        public bool Show(IDialogHost dialogHost, SaveFileViewModel saveFileViewModel)
        {
            // Null Filter and FileName are turned into empty strings before they reach the system
            // dialog.
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                AddExtension = saveFileViewModel.AddExtension,
                CheckPathExists = saveFileViewModel.CheckPathExists,
                DefaultExt = saveFileViewModel.DefaultExt,
                Filter = saveFileViewModel.Filter ?? string.Empty,
                FileName = saveFileViewModel.FileName ?? string.Empty
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancel.
            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            // The chosen path is written back only on acceptance; a cancel leaves the view model's
            // FileName as it was.
            saveFileViewModel.FileName = dialog.FileName;
            return true;
        }

        /// <inheritdoc/>
        public bool Show(IDialogHost dialogHost, FolderBrowserViewModel folderBrowserViewModel)
        {
            // The WinForms dialog is disposable, so the using block releases it on both the accept
            // path and the cancel path.
            using (var dialog = new FolderBrowserDialog
            {
                Description = folderBrowserViewModel.Description ?? string.Empty,
                ShowNewFolderButton = folderBrowserViewModel.ShowNewFolderButton,
                SelectedPath = folderBrowserViewModel.SelectedPath ?? string.Empty
            })
            {
                // Only an OK result counts as acceptance; any other DialogResult returns false and
                // keeps SelectedPath unchanged.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                folderBrowserViewModel.SelectedPath = dialog.SelectedPath;
                return true;
            }
        }

        #endregion

        #region Progress windows

        /// <inheritdoc/>
        public bool ShowProgressWindow(IDialogHost dialogHost, Action action)
        {
            // The action ignores the reporter and canceller, and no title is given, so the window
            // is shown without one.
            return ShowProgressWindow(dialogHost, new GenericProgressOperation(_container, null, (reporter, canceller) => action(), false));
        }

        /// <inheritdoc/>
        public bool ShowProgressWindow(IDialogHost dialogHost, Action<IProgressReporter> action, string title)
        {
            // Only the reporter is passed through; the canceller is dropped, and the final
            // argument stays false.
            return ShowProgressWindow(dialogHost, new GenericProgressOperation(_container, title, (reporter, canceller) => action(reporter), false));
        }

        /// <inheritdoc/>
        public bool ShowProgressWindow(IDialogHost dialogHost, Action<IProgressReporter, Canceller> action)
        {
            // The only delegate overload that receives the Canceller, and the only one that passes
            // true as the final argument.
            return ShowProgressWindow(dialogHost, new GenericProgressOperation(_container, null, action, true));
        }

        /// <inheritdoc/>
        public bool ShowProgressWindow(IDialogHost dialogHost, ProgressWindowOperation operation)
        {
            // The window title comes from the operation itself, and the bool from the window's
            // Show call is returned unchanged.
            return new ProgressWindowViewModel(_container, dialogHost, operation.Title, operation).Show(_container);
        }

        #endregion
    }
}
