using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// An exception that carries its own content for the error dialog.
    /// </summary>
    public class ConsoleUIErrorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConsoleUIErrorException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="customErrorUI">The content that the error dialog shows instead of the message.</param>
        public ConsoleUIErrorException(string message, object customErrorUI)
            : base(message)
        {
            CustomErrorUI = customErrorUI;
        }

        /// <summary>
        /// Gets the content that the error dialog shows, or null to show the message.
        /// </summary>
        public object CustomErrorUI { get; private set; }
    }
}
