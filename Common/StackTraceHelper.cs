using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Gets the current stack as text for diagnostics.
    /// </summary>
    public static class StackTraceHelper
    {
        /// <summary>
        /// Gets the frames of the current stack that lie outside the given type (and this helper), one
        /// "at Type.Method" line each, innermost first.
        /// </summary>
        public static string GetStackTrace(Type internalType)
        {
            var text = new StringBuilder();
            var methods = new StackTrace().GetFrames()
                .Select(f => f.GetMethod())
                .Where(m => m != null && m.DeclaringType != typeof(StackTraceHelper) && m.DeclaringType != internalType);
            foreach (var method in methods)
            {
                text.AppendLine("at " + method.DeclaringType + "." + method.Name);
            }

            return text.ToString();
        }
    }
}
