/*
 * Checks MessageDialogViewModel in its four kinds of construction: a standard button set, a list
 * of custom button labels with a default index, one custom button with a handler, and an exception
 * as content. Each test builds the view model on a TestContainer container and records
 * RequestClose events through RecordCloses. It then presses commands and checks the Button result,
 * the close requests, the clipboard text or the help link that was launched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.Services;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Core
{
    public class MessageDialogViewModelTests
    {
        /// <summary>
        /// The expected clipboard strings are joined with Environment.NewLine so they match the
        /// platform line ending.
        /// </summary>
        private static readonly string NewLine = Environment.NewLine;

        /// <summary>
        /// Records each close request of the view model: true for a cancel.
        /// </summary>
        private static List<bool> RecordCloses(WindowBaseViewModel vm)
        {
            var closes = new List<bool>();
            vm.RequestClose += (s, e) => closes.Add(e.Canceled);
            return closes;
        }

        [Theory]
        [InlineData("OkCommand", MessageDialogButton.Ok)]
        [InlineData("CancelCommand", MessageDialogButton.Cancel)]
        [InlineData("CloseCommand", MessageDialogButton.Close)]
        [InlineData("YesCommand", MessageDialogButton.Yes)]
        [InlineData("NoCommand", MessageDialogButton.No)]
        [InlineData("RetryCommand", MessageDialogButton.Retry)]
        public void EachStandardButtonGivesItsResultAndCloses(string command, MessageDialogButton expected)
        {
            var vm = new MessageDialogViewModel(TestContainer.Create(), "Title", "Text", DialogContentControlButton.RetryOkCancel, MessageDialogIcon.Message);
            var closes = RecordCloses(vm);

            ((ICommand)typeof(MessageDialogViewModel).GetProperty(command).GetValue(vm)).Execute(null);

            Assert.Equal(expected, vm.Button);
            // Each standard command closes the dialog exactly once, without cancel.
            Assert.Equal(new[] { false }, closes);
        }

        [Fact]
        public void ListOfButtonsGivesTheIndexOfThePressedOne()
        {
            var vm = new MessageDialogViewModel(TestContainer.Create(), "Title", "Text", new[] { "Save", "Discard", "Cancel" }, 1, MessageDialogIcon.Question);
            var closes = RecordCloses(vm);

            // Index 1 passed to the constructor marks "Discard", and only it, as the default.
            Assert.Equal(new[] { false, true, false }, new[] { vm.CustomButtons[0].IsDefault, vm.CustomButtons[1].IsDefault, vm.CustomButtons[2].IsDefault });
            vm.CustomButtons[2].Pressed.Execute(null);

            // With a list of labels, Button holds the pressed index, 2, rather than a
            // MessageDialogButton value.
            Assert.Equal(2, vm.Button);
            Assert.Equal(new[] { false }, closes);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CustomButtonClosesOnlyWhenItsHandlerAgrees(bool handlerResult)
        {
            var calls = 0;
            // The handler counts its calls and returns the value from the inline data.
            var vm = new MessageDialogViewModel(TestContainer.Create(), "Title", "Text", "Retry", () => { calls++; return handlerResult; }, DialogContentControlButton.OkCancel, MessageDialogIcon.Warning);
            var closes = RecordCloses(vm);

            vm.CustomButtonCommand.Execute(null);

            Assert.Equal(1, calls);
            // Trace: true gives Button Custom and one close; false leaves Button null and closes
            // nothing.
            Assert.Equal(handlerResult ? (object)MessageDialogButton.Custom : null, vm.Button);
            Assert.Equal(handlerResult ? 1 : 0, closes.Count);
        }

        [Fact]
        public void ClipboardTextNamesIconContentAndButtons()
        {
            var container = TestContainer.Create();
            // A null handler is accepted here, since only the clipboard text is checked.
            var custom = new MessageDialogViewModel(container, "Title", "Disk full", "Retry", null, DialogContentControlButton.OkCancel, MessageDialogIcon.Warning);
            var list = new MessageDialogViewModel(container, "Title", "Save changes?", new[] { "Save", "Cancel" }, 0, MessageDialogIcon.Question);

            // Layout: a header with the icon name, a blank line, the Content section, a blank
            // line, then the buttons. The custom button is set two spaces apart from the standard
            // ones, and the final empty string adds a trailing line break.
            Assert.Equal(string.Join(NewLine, "[Warning Dialog]", "", "[Content]", "Disk full", "", "[Retry]  [Ok] [Cancel]", ""), custom.GenerateClipboardText());
            Assert.Equal(string.Join(NewLine, "[Question Dialog]", "", "[Content]", "Save changes?", "", "[Save] [Cancel]", ""), list.GenerateClipboardText());
        }

        [Fact]
        public void ClipboardTextOfAnExceptionHoldsItsDetails()
        {
            var vm = new MessageDialogViewModel(TestContainer.Create(), "Title", new InvalidOperationException("Broken"), DialogContentControlButton.Close, MessageDialogIcon.Error);

            // An exception adds a Details section holding ErrorInfo.DetailsText between the
            // content and the buttons.
            Assert.Equal(string.Join(NewLine, "[Error Dialog]", "", "[Content]", "Broken", "", "[Details]", vm.ErrorInfo.DetailsText, "", "[Close]", ""), vm.GenerateClipboardText());
            Assert.True(vm.IsViewDetailsEnabled);
        }

        private sealed class RecordingBrowser : IWebBrowserService
        {
            public readonly List<Uri> Opened = new List<Uri>();

            /// <summary>
            /// Records each Uri instead of opening a browser.
            /// </summary>
            public void Launch(Uri uri) => Opened.Add(uri);
        }

        [Fact]
        public void LearnMoreOpensTheHelpLinkOfTheException()
        {
            var container = TestContainer.Create();
            var browser = new RecordingBrowser();
            container.RegisterInstance<IWebBrowserService>(browser);
            var vm = new MessageDialogViewModel(container, "Title", new InvalidOperationException("Broken") { HelpLink = "https://help.example/broken" }, DialogContentControlButton.Close, MessageDialogIcon.Error);

            Assert.True(vm.HasSupportLink);
            vm.LaunchLearnMoreCommand.Execute(null);

            // The launched Uri is the exception's HelpLink.
            Assert.Equal(new[] { new Uri("https://help.example/broken") }, browser.Opened);
        }
    }
}
