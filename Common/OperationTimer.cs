using System;
using System.Diagnostics;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Measures how long code takes.
    /// </summary>
    public static class OperationTimer
    {
        /// <summary>
        /// Runs the action and returns how long it took.
        /// </summary>
        public static TimeSpan TimeBlock(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var watch = Stopwatch.StartNew();
            action();
            return watch.Elapsed;
        }
    }
}
