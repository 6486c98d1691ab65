/*
 * Checks ErrorViewModel and ErrorDetailsWindowViewModel built on a container from TestContainer.
 * An exception gives error content from its message, details text made of the error id and the
 * exception details, an error report, and hyperlink markup when it has a help link. Plain string
 * content gives none of these. The details window offers an Export button only when the registered
 * ITextFileService allows user file access, and each button press is traced through the recording
 * service and through close requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obrotro.Console.Common;
using Obrotro.Console.CommonControls.ErrorHandling;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.Services;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Core
{
    public class ErrorViewModelTests
    {
        /// <summary>
        /// A text-file service that keeps what it is asked to export.
        /// </summary>
        private sealed class RecordingTextFileService : ITextFileService
        {
            public RecordingTextFileService(bool allowUserFileAccess)
            {
                AllowUserFileAccess = allowUserFileAccess;
            }

            public bool AllowUserFileAccess { get; private set; }

            public List<string> Exported { get; } = new List<string>();

            /// <summary>
            /// Records the text instead of writing a file, so the test can check what was exported.
            /// </summary>
            public void ExportTextFile(string text)
            {
                Exported.Add(text);
            }
        }

        [Fact]
        public void DetailsTextHoldsTheErrorIdAndTheExceptionDetails()
        {
            var exception = new InvalidOperationException("Broken");

            var vm = new ErrorViewModel(TestContainer.Create(), exception);

            Assert.Equal("Broken", vm.ErrorContent);
            // Expected layout: "Error Id: ", the unique id, two CRLF line breaks, then the
            // GetExceptionDetails output.
            Assert.Equal("Error Id: " + vm.UniqueErrorId + "\r\n\r\n" + exception.GetExceptionDetails(), vm.DetailsText);
            Assert.True(vm.ShouldShowErrorReport);
        }

        [Fact]
        public void ErrorOfPlainContentHasNoDetails()
        {
            var vm = new ErrorViewModel(TestContainer.Create(), "Something failed");

            Assert.Null(vm.DetailsText);
            Assert.False(vm.ShouldShowErrorReport);
            Assert.Null(vm.SupportLinkMarkup);
        }

        [Theory]
        [InlineData("https://help.example/err42", "<HyperLink Link=\"https://help.example/err42\">Learn more</HyperLink>")]
        [InlineData(null, null)]
        public void LearnMoreMarkupLinksTheExceptionsHelpPage(string helpLink, string expected)
        {
            var exception = new InvalidOperationException("Broken") { HelpLink = helpLink };

            var vm = new ErrorViewModel(TestContainer.Create(), exception);

            // A null help link gives null markup, not an empty link.
            Assert.Equal(expected, vm.SupportLinkMarkup);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ErrorDetailsOfferExportOnlyWhenFileAccessIsAllowed(bool allowed)
        {
            var container = TestContainer.Create();
            var files = new RecordingTextFileService(allowed);
            // Registered before the view model is built; the Exported assertion shows the view
            // model uses this instance.
            container.RegisterInstance<ITextFileService>(files);
            var vm = new ErrorDetailsWindowViewModel(container, "Error Details", "the details");
            var closes = new List<bool>();
            vm.RequestClose += (s, e) => closes.Add(e.Canceled);

            Assert.Equal(allowed ? new[] { "Export...", "Close" } : new[] { "Close" }, vm.Buttons.Select(b => b.Text));
            // Presses every button in order: Export when it is present, then Close.
            foreach (var button in vm.Buttons)
            {
                button.Pressed.Execute(null);
            }

            Assert.Equal(allowed ? new[] { "the details" } : new string[0], files.Exported);
            // Only Close requests closing, once and not canceled; Export records the details text
            // without closing.
            Assert.Equal(new[] { false }, closes);
        }
    }
}
