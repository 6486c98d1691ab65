using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Obrotro.Console.CommonControls.ErrorHandling;
using Obrotro.Console.CommonControls.Services;
using Unity;

namespace Obrotro.Console.CommonControls.MessageDialog
{
    /// <summary>
    /// view model for message dialog, reuse the base view model for window
    /// </summary>
    internal sealed class MessageDialogViewModel : WindowBaseViewModel
    {
        private readonly Func<bool> _customButtonHandler;
        private readonly IList<DialogContentControlCustomButton> _customButtons = new List<DialogContentControlCustomButton>();
        private readonly ErrorViewModel _error;

        private MessageDialogViewModel(
            IUnityContainer container,
            string title,
            DialogContentControlButton buttons,
            MessageDialogIcon icon,
            ErrorViewModel error)
            : base(container, true)
        {
            // Every public constructor passes a newly made ErrorViewModel, so this check only
            // catches a null from a new private caller.
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }

            // The details, report and support-link members are taken from the error view model
            // once, at construction. They do not follow later changes to it.
            DetailsButtonCommand = error.ShowErrorDetailsCommand;

            OkCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.Ok);
                    });
            CancelCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.Cancel);
                    });
            CloseCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.Close);
                    });
            YesCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.Yes);
                    });
            NoCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.No);
                    });
            RetryCommand = NewSimpleCommand(
                () =>
                    {
                        this.ButtonPressed(MessageDialogButton.Retry);
                    });
            CopyCommand = NewSimpleCommand(
                () =>
                    {
                            // The text is built when the command runs, so it reflects the dialog's
                            // current state.
                            Clipboard.SetText(this.GenerateClipboardText());
                    });
            CustomButtonCommand = NewSimpleCommand(this.CustomButtonHandler);
            LaunchErrorReportCommand = error.LaunchErrorArticleCommand;
            ShowErrorReportCommand = error.ShowErrorReportCommand;
            SupportLinkMarkup = error.SupportLinkMarkup;
            LaunchLearnMoreCommand = error.LaunchLearnMoreCommand;
            Title = title;
            _error = error;
            InfoIcon = icon;
            Buttons = buttons;
        }

        /// <summary>
        /// Constructor to build view model with message
        /// </summary>
        public MessageDialogViewModel(IUnityContainer container,
            string title,
            object message,
            DialogContentControlButton buttons,
            MessageDialogIcon icon)
            : this(container, title, buttons, icon, new ErrorViewModel(container, message, typeof(MessageDialogViewModel)))
        {
        }

        /// <summary>
        /// Constructor to build view model with custom button
        /// </summary>
        public MessageDialogViewModel(IUnityContainer container,
            string title,
            object message,
            string customButton,
            Func<bool> customButtonHandler,
            DialogContentControlButton buttons,
            MessageDialogIcon icon)
            : this(container, title, buttons, icon, new ErrorViewModel(container, message, typeof(MessageDialogViewModel)))
        {
            CustomButtonText = customButton;
            _customButtonHandler = customButtonHandler;
        }

        /// <summary>
        /// Constructor to build view model with exception
        /// </summary>
        public MessageDialogViewModel(IUnityContainer container,
            string title,
            Exception exception,
            DialogContentControlButton buttons,
            MessageDialogIcon icon)
            : this(container, title, buttons, icon, new ErrorViewModel(container, exception))
        {
            // The report flags are set only for an exception. Dialogs built from a message keep
            // both flags false, so the submit and view-details controls stay off.
            IsSubmitErrorEnabled = _error.ErrorReportingEnabled && _error.ShouldShowErrorReport;
            // Details can be shown only when there is non-empty details text and the error says
            // the report should be shown.
            IsViewDetailsEnabled = !String.IsNullOrEmpty(_error.DetailsText) && _error.ShouldShowErrorReport;
        }

        /// <summary>
        /// Constructor to build view model with message and custom buttons
        /// </summary>
        public MessageDialogViewModel(IUnityContainer container,
            string title,
            object message,
            IEnumerable<string> customButtons,
            int defaultButton,
            MessageDialogIcon icon)
            : this(container, title, DialogContentControlButton.Custom, icon, new ErrorViewModel(container, message, typeof(MessageDialogViewModel)))
        {
            // This index counts the buttons in the order they are enumerated, so it matches their
            // positions in CustomButtons. For example, with ["Save", "Discard", "Cancel"] and
            // defaultButton 1, "Discard" is the default button.
            int index = 0;

            foreach (var text in customButtons)
            {
                var button = new DialogContentControlCustomButton
                {
                    Text = text,
                    IsDefault = index == defaultButton
                };

                // The lambda captures this loop iteration's button, so each Pressed command
                // reports its own instance. ButtonPressed then turns that instance back into its
                // index.
                button.Pressed = NewSimpleCommand(() => ButtonPressed(button));

                CustomButtons.Add(button);

                index++;
            }
        }

        /// <summary>
        /// Collection of custom buttons ( if message dialog was created with custom buttons collection )
        /// </summary>
        public IList<DialogContentControlCustomButton> CustomButtons
        {
            get { return _customButtons; }
        }

        /// <summary>
        /// title of dialog
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Text of custom button
        /// </summary>
        public string CustomButtonText { get; private set; }

        /// <summary>
        /// type of buttons that shoukld be visible on message dialog
        /// </summary>
        public DialogContentControlButton Buttons { get; private set; }

        /// <summary>
        /// Icon type of dialog
        /// </summary>
        public MessageDialogIcon InfoIcon { get; private set; }

        /// <summary>
        /// Button that was pressed by user
        /// </summary>
        /// <remarks>
        /// possible values:
        /// - int value: this is a custom button
        /// - MessageDialogButton value: this is standard button
        /// - null : nothing was pressed
        /// </remarks>
        public object Button { get; private set; }

        /// <summary>
        /// Ok button command
        /// </summary>
        public System.Windows.Input.ICommand OkCommand { get; private set; }

        /// <summary>
        /// Cancel button command
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Close button command
        /// </summary>
        public System.Windows.Input.ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Yes button command
        /// </summary>
        public System.Windows.Input.ICommand YesCommand { get; private set; }

        /// <summary>
        /// No button command
        /// </summary>
        public System.Windows.Input.ICommand NoCommand { get; private set; }

        /// <summary>
        /// Retry button command
        /// </summary>
        public System.Windows.Input.ICommand RetryCommand { get; private set; }

        /// <summary>
        /// Copy button command
        /// </summary>
        public System.Windows.Input.ICommand CopyCommand { get; private set; }

        /// <summary>
        /// Details button command
        /// </summary>
        public System.Windows.Input.ICommand DetailsButtonCommand { get; private set; }

        /// <summary>
        /// Custom button command
        /// </summary>
        public System.Windows.Input.ICommand CustomButtonCommand { get; private set; }

        /// <summary>
        /// Launch error report command
        /// </summary>
        public System.Windows.Input.ICommand LaunchErrorReportCommand { get; private set; }

        /// <summary>
        /// Show error report command
        /// </summary>
        public System.Windows.Input.ICommand ShowErrorReportCommand { get; private set; }

        /// <summary>
        /// Opens the learn-more URL of the support link
        /// </summary>
        public System.Windows.Input.ICommand LaunchLearnMoreCommand { get; private set; }

        /// <summary>
        /// custom button visibility
        /// </summary>
        public Visibility CustomButtonVisibility
        {
            get
            {
                // Only null hides the custom button. An empty string still makes it visible. The
                // constructors that do not take a custom button text leave it null.
                if (CustomButtonText != null)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// If SubmitError is visible
        /// </summary>
        public bool IsSubmitErrorEnabled { get; private set; }

        /// <summary>
        /// If ViewDetails is visible
        /// </summary>
        public bool IsViewDetailsEnabled { get; private set; }

        /// <summary>
        /// When one of button is pressed, this marks which button was pressed and closes dialog
        /// </summary>
        /// <param name="button">Pressed button</param>
        private void ButtonPressed(MessageDialogButton button)
        {
            Button = button;
            // The chosen button is recorded before the dialog closes, so code that reads Button
            // after the dialog returns sees the value.
            Close(false);
        }

        /// <summary>
        /// Custom button pressed command
        /// </summary>
        /// <param name="button">Custom button pressed</param>
        /// <remarks>
        /// Searches for custom button buy reference and returns index
        /// </remarks>
        private void ButtonPressed(DialogContentControlCustomButton button)
        {
            // Stays -1 only if the button is not found in CustomButtons by reference. Every button
            // built by the constructor is in the list, so a press normally gives its zero-based
            // position.
            Button = -1;

            for (int i = 0; i < CustomButtons.Count; i++)
            {
                // This is a reference comparison: two buttons with the same text are still told
                // apart by position.
                if (button == CustomButtons[i])
                {
                    Button = i;
                    break;
                }
            }
            Close(false);
        }

        private void CustomButtonHandler()
        {
            // When no handler was given, the press always closes the dialog. When there is a
            // handler, returning false keeps the dialog open and leaves Button unchanged.
            if (_customButtonHandler == null || _customButtonHandler())
            {
                ButtonPressed(MessageDialogButton.Custom);
            }
        }

        /// <summary>
        /// Error view model
        /// </summary>
        public ErrorViewModel ErrorInfo => _error;

        /// <summary>
        /// True if support link should be shown, support link shoukld be there only if it is supported
        /// </summary>
        public bool HasSupportLink => SupportLinkMarkup != null;

        /// <summary>
        /// markecup of link to support
        /// </summary>
        public string SupportLinkMarkup { get; private set; }

        /// <summary>
        /// Generate clipboard text
        /// </summary>
        /// <returns>text ready to put in clipboard</returns>
        public string GenerateClipboardText()
        {
            var text = new StringBuilder();

            // An icon value not listed here gets no header line. The output then starts with the
            // blank line.
            switch (InfoIcon)
            {
                case MessageDialogIcon.Warning:
                    text.AppendLine("[Warning Dialog]");
                    break;
                case MessageDialogIcon.Error:
                    text.AppendLine("[Error Dialog]");
                    break;
                case MessageDialogIcon.Message:
                    text.AppendLine("[Message Dialog]");
                    break;
                case MessageDialogIcon.Question:
                    text.AppendLine("[Question Dialog]");
                    break;
            }

            text.AppendLine();

            text.AppendLine("[Content]");
            // ErrorContent must not be null, or ToString throws here.
            text.AppendLine(ErrorInfo.ErrorContent.ToString());
            text.AppendLine();

            // Empty details text still writes the [Details] header with an empty line. Only null
            // skips the section.
            if (_error.DetailsText != null)
            {
                text.AppendLine("[Details]");
                text.AppendLine(_error.DetailsText);
                text.AppendLine();
            }

            // The custom button text goes before the standard buttons on the same line, separated
            // by two spaces. For example, Retry with OkCancel gives "[Retry]  [Ok] [Cancel]".
            if (CustomButtonText != null)
            {
                text.Append("[" + CustomButtonText + "]  ");
            }

            // A Buttons value not listed here writes no button line. If a custom button text was
            // appended above, it is then left without a trailing newline.
            switch (Buttons)
            {
                case DialogContentControlButton.Ok:
                    text.AppendLine("[Ok]");
                    break;
                case DialogContentControlButton.OkCancel:
                    text.AppendLine("[Ok] [Cancel]");
                    break;
                case DialogContentControlButton.Close:
                    text.AppendLine("[Close]");
                    break;
                case DialogContentControlButton.YesNo:
                    text.AppendLine("[Yes] [No]");
                    break;
                case DialogContentControlButton.RetryOkCancel:
                    text.AppendLine("[Retry] [Ok] [Cancel]");
                    break;
                case DialogContentControlButton.Cancel:
                    text.AppendLine("[Cancel]");
                    break;
                case DialogContentControlButton.Custom:
                    // The custom buttons are joined with single spaces on one line, in list order.
                    // For example, Save and Cancel give "[Save] [Cancel]". An empty list gives
                    // just a blank line.
                    bool first = true;

                    foreach (var customButton in CustomButtons)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            text.Append(" ");
                        }

                        text.Append("[" + customButton.Text + "]");
                    }

                    text.AppendLine();

                    break;
            }

            return text.ToString();
        }
    }
}
