using System;
using System.Reflection;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Turns exceptions into what the error dialogs show.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Gets the message to show the user: the message of the exception, or of the one that an
        /// invocation or single-inner aggregate wrapper hides.
        /// </summary>
        public static string GetFriendlyExceptionMessage(this Exception exception)
        {
            return Unwrap(exception).Message;
        }

        /// <summary>
        /// Gets the full details text: type, message and stack trace of the exception and of each inner
        /// exception, then its data entries.
        /// </summary>
        public static string GetExceptionDetails(this Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            var details = exception.ToString();
            foreach (System.Collections.DictionaryEntry entry in exception.Data)
            {
                details += Environment.NewLine + entry.Key + ": " + entry.Value;
            }

            return details;
        }

        /// <summary>
        /// Gets whether the details and the error report are offered: not for a
        /// <see cref="ConsoleUIErrorException"/>, which the console raises on purpose with its own content.
        /// </summary>
        public static bool ShouldShowDetails(this Exception exception)
        {
            return !(Unwrap(exception) is ConsoleUIErrorException);
        }

        /// <summary>
        /// Gets the address of a page that explains the error (the exception's HelpLink), or null.
        /// </summary>
        public static string GetLearnMoreUrl(this Exception exception)
        {
            var helpLink = Unwrap(exception).HelpLink;
            return string.IsNullOrEmpty(helpLink) ? null : helpLink;
        }

        private static Exception Unwrap(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            while (true)
            {
                var aggregate = exception as AggregateException;
                if (exception is TargetInvocationException && exception.InnerException != null)
                {
                    exception = exception.InnerException;
                }
                else if (aggregate != null && aggregate.InnerExceptions.Count == 1)
                {
                    exception = aggregate.InnerExceptions[0];
                }
                else
                {
                    return exception;
                }
            }
        }
    }
}
