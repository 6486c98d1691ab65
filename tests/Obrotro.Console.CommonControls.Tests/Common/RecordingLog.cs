/*
 * Implements ICommonLog for tests, keeping each DebugMsg text in Messages while TraceMsg and
 * TraceErr discard theirs.
 */
using System.Collections.Generic;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    /// <summary>
    /// A logger that keeps the debug records it receives.
    /// </summary>
    internal sealed class RecordingLog : ICommonLog
    {
        /// <summary>
        /// Holds messages in the order received; nothing here clears it, so a check sees every
        /// DebugMsg call on this instance.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public void TraceMsg(string format, params object[] args)
        {
        }

        public void TraceErr(string format, params object[] args)
        {
        }

        public void DebugMsg(string message)
        {
            Messages.Add(message);
        }
    }
}
