using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Obrotro.Console.Common;
using Obrotro.Console.Common.ErrorReport;
using Obrotro.Console.CommonControls.Commands;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.Services;
using Unity;
using Obrotro.Console.CommonControls.Properties;
using System.Collections.Generic;

namespace Obrotro.Console.CommonControls.ErrorHandling
{
    /// <summary>
    /// View model behind the error controls. It holds the error id, the content to show, the
    /// details text and an ErrorReport built when the instance is created.
    /// </summary>
    public class ErrorViewModel : ViewModelBase
    {
        private readonly SimpleCommand _launchErrorArticleCommand;

        private readonly SimpleCommand _showErrorReportCommand;

        /// <summary>
        /// Null for errors created from content alone. CreateErrorReport then falls back to the
        /// stack trace captured at construction.
        /// </summary>
        private readonly Exception _triggeringException;

        private readonly StackTrace _triggeringStackTrace;

        private string _errorReportText;

        /// <summary>
        /// static list of actions to be invoked after an error report is created, to enable external error reports
        /// to be included in Studios error report mechanism
        /// </summary>
        private static readonly IList<Action<Exception, ErrorReport>> ErrorReportHelpers = new List<Action<Exception, ErrorReport>>();

        /// <summary>
        /// True if error reporting is enabled.
        /// </summary>
        public bool ErrorReportingEnabled { get; private set; }

        public ErrorReport ErrorReport { get; private set; }

        private ErrorViewModel(IUnityContainer container) : base(container)
        {
            _launchErrorArticleCommand = NewSimpleCommand(LaunchErrorArticle);
            _showErrorReportCommand = NewSimpleCommand(ShowErrorReport);
            // Captured here so that an error without an exception still records in its report
            // where this view model was created.
            _triggeringStackTrace = new StackTrace();
            ShowErrorDetailsCommand = NewSimpleCommand(ShowErrorDetailsHandler);
            ErrorReportingEnabled = ErrorReport.IsErrorReportingEnabled();
        }

        /// <summary>
        /// Content-only error. typesToSkip plus this type are excluded when the caller is located
        /// for the error id.
        /// </summary>
        public ErrorViewModel(IUnityContainer container, [Localizable(true)] object errorContent, params Type[] typesToSkip)
            : this(container)
        {
            if (errorContent == null)
            {
                throw new ArgumentNullException("errorContent");
            }
            //Get the location of the user code calling this method (errors raised in this class should be considered attributable to the user).
            Type[] types = typesToSkip.Concat(new [] { GetType() }).ToArray();
            // UniqueErrorId must be set before CreateErrorReport, because the report is created
            // with it.
            UniqueErrorId = ErrorIdHelper.GenerateErrorId(Container, types);
            ErrorContent = errorContent;
            ErrorReport = CreateErrorReport();
        }

        public ErrorViewModel(IUnityContainer container, [Localizable(true)] object errorContent, Exception exception)
            : this(container)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            UniqueErrorId = ErrorIdHelper.ExceptionToErrorId(Container, exception);
            // A null errorContent falls back to the exception's CustomErrorUI, or else to its
            // friendly message.
            ErrorContent = errorContent ?? GetExceptionErrorContent(exception);
            //Error source will only be rendered for errors created from exceptions. This is an attempt to clarify where
            //the error comes from. Should always help, but will clear up most confusion if/when faults come from services.
            SetExceptionErrorSource(exception);
            //Store details text (Can't use an IValueConverter as the text is in English).
            DetailsText = string.Format(CultureInfo.InvariantCulture, "Error Id: {0}\r\n\r\n{1}", UniqueErrorId, exception.GetExceptionDetails());
            // This must be assigned before CreateErrorReport so the report records the exception
            // rather than the constructor's stack trace.
            _triggeringException = exception;
            ErrorReport = CreateErrorReport();
            // The report link is offered only when an error id exists and the exception allows
            // details.
            ShouldShowErrorReport = (UniqueErrorId != null) && (exception.ShouldShowDetails());
            var learnMoreUrl = exception.GetLearnMoreUrl();
            if (learnMoreUrl != null)
            {
                // The URL is inserted into the markup as it is. CurrentCulture applies only to the
                // localized "learn more" label.
                SupportLinkMarkup = string.Format(CultureInfo.CurrentCulture, "<HyperLink Link=\"{0}\">{1}</HyperLink>", learnMoreUrl, ControlResources.MessageDialog_LearnMore);
                LaunchLearnMoreCommand = NewSimpleCommand(() => Container.Resolve<IWebBrowserService>().Launch(new Uri(learnMoreUrl)));
            }
        }

        private static object GetExceptionErrorContent(Exception exception)
        {
            // CustomErrorUI takes precedence; a null CustomErrorUI falls through to the friendly
            // message.
            return (exception as ConsoleUIErrorException)?.CustomErrorUI ?? exception.GetFriendlyExceptionMessage();
        }

        private static void SetExceptionErrorSource(Exception exception)
        {
            // A source already set on the exception is kept and never overwritten.
            if (!exception.Data.Contains("Error Source"))
            {
                //Don't use Window / Resources.StudioTitle here, as this is also used by console.views.dll and console.protocol.dll i.e. 
                //not only the console.
                exception.Data["Error Source"] = "Obrotro Studio";
            }
        }

        /// <summary>
        /// Passes null content so the shown content is derived from the exception.
        /// </summary>
        public ErrorViewModel(IUnityContainer container, Exception exception) : this(container, null, exception)
        {
        }

        public ICommand ShowErrorDetailsCommand { get; private set; }

        /// <summary>
        /// Register an externally hosting action which can send additional error reports from an instance of this view model
        /// </summary>
        public static void RegisterErrorReportHelper(Action<Exception, ErrorReport> errorReportHelper)
        {
            // Helpers are static: once registered, each runs for every report built afterwards in
            // the process. Nothing removes them.
            if (errorReportHelper == null)
            {
                throw new ArgumentNullException("errorReportHelper");
            }

            ErrorReportHelpers.Add(errorReportHelper);
        }

        private void LaunchErrorArticle()
        {
            // Submission runs behind a progress window, and the URL it returns is opened in the
            // browser.
            Container.Resolve<IMessageDialog>().ShowProgressWindow(Container.Resolve<IDialogHost>(), () =>
            {
                var url = ErrorReport.SubmitErrorReport();
                Container.Resolve<IWebBrowserService>().Launch(new Uri(url));
            });
        }

        public bool ShouldShowErrorReport { get; private set; }

        /// <summary>
        /// The description text for the details window.
        /// </summary>
        public string DetailsText { get; private set; }

        public string UniqueErrorId { get; private set; }

        public object ErrorContent { get; set; }

        public string ErrorReportText
        {
            // Built on first read and then cached. This is a second report, separate from
            // ErrorReport, so the registered helpers run again for it.
            get { return _errorReportText ?? (_errorReportText = GenerateErrorReportText()); }
        }

        public ICommand ShowErrorReportCommand
        {
            get { return _showErrorReportCommand; }
        }

        public ICommand LaunchErrorArticleCommand
        {
            get { return _launchErrorArticleCommand; }
        }

        public string SupportLinkMarkup { get; private set; }

        /// <summary>
        /// Opens the learn-more URL of SupportLinkMarkup in the browser; null when there is none.
        /// </summary>
        public ICommand LaunchLearnMoreCommand { get; private set; }

        private void ShowErrorDetailsHandler()
        {
            Show(new ErrorDetailsWindowViewModel(this.Container, ControlResources.ErrorDetailsWindowViewModel_ErrorDetailsWindowViewModel_WindowTitle, DetailsText));
        }

        /// <summary>
        /// Displays the error report to the user in a new window.
        /// </summary>
        private void ShowErrorReport()
        {
            Show(new ErrorDetailsWindowViewModel(this.Container, ControlResources.ErrorDetailsWindowViewModel_ErrorReportWindowViewModel_WindowTitle , this.ErrorReportText));
        }

        private string GenerateErrorReportText()
        {
            return CreateErrorReport().GetReportText();
        }

        /// <summary>
        /// Adds the exception if there is one, otherwise the captured stack trace, then assembly
        /// information, and finally the external helpers.
        /// </summary>
        private ErrorReport CreateErrorReport()
        {
            var result = new ErrorReport(Container, UniqueErrorId);
            if (_triggeringException != null)
            {
                result.AddException(_triggeringException);
            }
            else
            {
                result.AddStackTrace(_triggeringStackTrace);
            }
            result.AddAssemblyInformation();

            // A single try wraps the whole loop. The first helper that throws ends the loop, later
            // helpers are skipped, and the report is still returned.
            try
            {
                foreach (var helper in ErrorReportHelpers)
                {
                    helper(_triggeringException, result);
                }
            }
            catch (Exception)
            {
                // failures of helpers must not prevent the error from being reported
            }
            return result;
        }
    }
}
