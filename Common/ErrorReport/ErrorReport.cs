// Stand-in for the console's error report server, which cannot be had: SubmitErrorReport writes the
// report text to a file in the temp folder and returns that file's URI instead of the address of a
// report page on the server.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Unity;

namespace Obrotro.Console.Common.ErrorReport
{
    /// <summary>
    /// Collects an error's id, exception or stack, and assembly versions into a report that can be
    /// shown as text or submitted.
    /// </summary>
    public class ErrorReport
    {
        private readonly IUnityContainer _container;
        private readonly string _errorId;
        private readonly StringBuilder _sections = new StringBuilder();

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorReport"/> class.
        /// </summary>
        /// <param name="container">The container of the application.</param>
        /// <param name="errorId">The id of the error, or null.</param>
        public ErrorReport(IUnityContainer container, string errorId)
        {
            _container = container;
            _errorId = errorId;
        }

        /// <summary>
        /// Gets whether error reports can be submitted. The stand-in always accepts them.
        /// </summary>
        public static bool IsErrorReportingEnabled()
        {
            return true;
        }

        /// <summary>
        /// Adds the details of the exception.
        /// </summary>
        public void AddException(Exception exception)
        {
            AddSection("Exception", exception.GetExceptionDetails());
        }

        /// <summary>
        /// Adds a stack trace (for an error without an exception).
        /// </summary>
        public void AddStackTrace(StackTrace stackTrace)
        {
            AddSection("Stack trace", stackTrace.ToString());
        }

        /// <summary>
        /// Adds the name and version of each assembly loaded in the process.
        /// </summary>
        public void AddAssemblyInformation()
        {
            var text = new StringBuilder();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                text.AppendLine(assembly.FullName);
            }

            AddSection("Assemblies", text.ToString());
        }

        /// <summary>
        /// Gets the text of the report.
        /// </summary>
        public string GetReportText()
        {
            return string.Format(CultureInfo.InvariantCulture, "Error Id: {0}\r\nTime (UTC): {1:u}\r\nOS: {2}\r\nCLR: {3}\r\n{4}", _errorId, DateTime.UtcNow, Environment.OSVersion, Environment.Version, _sections);
        }

        /// <summary>
        /// Submits the report and returns the address at which it can be seen: here the URI of the file
        /// in the temp folder that holds the report text.
        /// </summary>
        public string SubmitErrorReport()
        {
            var path = Path.Combine(Path.GetTempPath(), string.Format(CultureInfo.InvariantCulture, "ErrorReport-{0}-{1:yyyyMMddHHmmssfff}.txt", _errorId, DateTime.UtcNow));
            File.WriteAllText(path, GetReportText());
            LogProxy.Create(_container, this).TraceMsg("Error report written to {0}", path);
            return new Uri(path).AbsoluteUri;
        }

        private void AddSection(string title, string text)
        {
            _sections.AppendLine().AppendLine("--- " + title + " ---").AppendLine(text);
        }
    }
}
