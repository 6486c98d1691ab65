/*
 * Builds and shows a message box. Each static Show overload wraps its arguments in a
 * MessageDialogViewModel, constructs the dialog around it, traces the dialog text, hands the
 * dialog to the given IDialogHost and then reads the chosen button from the view model. The view
 * model is the DataContext and the only holder of the result, so Button is read only after
 * ShowDialog returns.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Unity;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.Services;
using System;

namespace Obrotro.Console.CommonControls.MessageDialog
{
	/// <summary>
	/// Interaction logic for MessageDialog.xaml
	/// </summary>
	public partial class MessageDialog : WindowBase
	{
		readonly MessageDialogViewModel _viewModel;

		/// <summary>
		/// Private so that dialogs are created only through the Show overloads, which also trace
		/// and display them.
		/// </summary>
		private MessageDialog(MessageDialogViewModel viewModel)
		{
			CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
			InitializeComponent();
			_viewModel = viewModel;
			DataContext = _viewModel;
			NeedToUseShowWindow = false;
			ShowMinimizeMaximizeButton = false;
		}

		public static MessageDialogButton Show(IUnityContainer container, IDialogHost dialogHost, string title, object message, DialogContentControlButton buttons, MessageDialogIcon icon)
		{
			var dlgvm = new MessageDialogViewModel(container, title, message, buttons, icon);
			var dlg = new MessageDialog(dlgvm);
			Trace(dlgvm, icon);
			dialogHost.ShowDialog(dlg);
			// Button is an object, so this unboxing throws if the view model stored anything but a
			// MessageDialogButton.
			return (MessageDialogButton)dlg.Button;
		}

		public static MessageDialogButton Show(IUnityContainer container, IDialogHost dialogHost, string title, Exception exception, DialogContentControlButton buttons, MessageDialogIcon icon)
		{
			var dlgvm = new MessageDialogViewModel(container, title, exception, buttons, icon);
			var dlg = new MessageDialog(dlgvm);
			Trace(dlgvm, icon);
			dialogHost.ShowDialog(dlg);
			return (MessageDialogButton)dlg.Button;
		}

		/// <summary>
		/// Read-only view of the view model's result; it is null or unset until the user picks a
		/// button.
		/// </summary>
		public object Button{get{ return _viewModel.Button;	}}

		/// <summary>
		/// Adds one extra caller-labelled button whose handler is passed to the view model along
		/// with the standard buttons.
		/// </summary>
		public static MessageDialogButton Show(IUnityContainer container, IDialogHost dialogHost, string title, object message, string customButton, Func<bool> customButtonHandler, DialogContentControlButton buttons, MessageDialogIcon icon)
		{
			var dlgvm = new MessageDialogViewModel(container, title, message, customButton, customButtonHandler, buttons, icon);
			var dlg = new MessageDialog(dlgvm);
			Trace(dlgvm, icon);
			dialogHost.ShowDialog(dlg);
			return (MessageDialogButton)dlg.Button;
		}

		/// <summary>
		/// Overload for caller-named buttons: the result is unboxed as an int rather than a
		/// MessageDialogButton, so the view model must store an int for this form.
		/// </summary>
		public static int Show(IUnityContainer container, IDialogHost dialogHost, MessageDialogIcon icon, string title, object message, IEnumerable<string> buttons, int defaultButton)
		{
			var dlgvm = new MessageDialogViewModel(container, title, message, buttons, defaultButton, icon);
			var dlg = new MessageDialog(dlgvm);
			Trace(dlgvm, icon);
			dialogHost.ShowDialog(dlg);
			return (int)dlg.Button;
		}

		private static void Trace(MessageDialogViewModel viewmodel, MessageDialogIcon icon)
		{
			// The traced text is the same text the view model produces for the clipboard.
			string message =viewmodel.GenerateClipboardText();
			// Error and Warning dialogs go to the error trace, and every other icon goes to the
			// message trace.
			switch (icon)
			{
				case MessageDialogIcon.Error:
				case MessageDialogIcon.Warning:
					viewmodel.TraceErr("{0}", message);
					break;

				default:
					viewmodel.TraceMsg("{0}", message);
					break;
			}
		}
	}
}
