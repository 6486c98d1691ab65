namespace Obrotro.Console.Common
{
    /// <summary>
    /// The application's logging facade: format-string trace and error records, and plain debug records.
    /// </summary>
    public interface ICommonLog
    {
        /// <summary>
        /// Writes a trace record built from a composite format string.
        /// </summary>
        void TraceMsg(string format, params object[] args);

        /// <summary>
        /// Writes an error record built from a composite format string.
        /// </summary>
        void TraceErr(string format, params object[] args);

        /// <summary>
        /// Writes a debug record.
        /// </summary>
        void DebugMsg(string message);
    }
}
