using System;
using System.Diagnostics;
using System.Globalization;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// The logger that <see cref="CommonInitialization"/> registers: it writes every record to
    /// <see cref="Trace"/>, with a UTC time stamp, the thread id and the level.
    /// </summary>
    internal sealed class TraceLog : ICommonLog
    {
        /// <summary>
        /// Writes a trace record.
        /// </summary>
        public void TraceMsg(string format, params object[] args)
        {
            Write("TRACE", Format(format, args));
        }

        /// <summary>
        /// Writes an error record.
        /// </summary>
        public void TraceErr(string format, params object[] args)
        {
            Write("ERROR", Format(format, args));
        }

        /// <summary>
        /// Writes a debug record.
        /// </summary>
        public void DebugMsg(string message)
        {
            Write("DEBUG", message);
        }

        /// <summary>
        /// Formats the record; a message without arguments is taken as it is, so braces in it need no escaping.
        /// </summary>
        internal static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        private static void Write(string level, string message)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.UtcNow, Environment.CurrentManagedThreadId, level, message));
        }
    }
}
