using System;
using System.Threading;
using System.Windows.Threading;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Handles state for displying debugging information
    /// </summary>
    public static class UIDebug
    {
        /// <summary>
        /// Gets a value indicating whether we are displaying control names.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display control names]; otherwise, <c>false</c>.
        /// </value>
        public static bool DisplayControlNames { get; private set; }

        /// <summary>
        /// Gets a value indicating whether we are in mock mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [mock mode]; otherwise, <c>false</c>.
        /// </value>
        public static bool MockMode { get; private set; }

        /// <summary>
        /// Enables the debugging.
        /// </summary>
        public static void EnableDebugging()
        {
            // This class never clears these flags, so debugging and mock mode stay on for the rest
            // of the process.
            DisplayControlNames = true;
        }

        /// <summary>
        /// Enables the mock mode.
        /// </summary>
        public static void EnableMockMode()
        {
            MockMode = true;
        }

        private static DebugWindow _instance;

        /// <summary>
        /// Shows the debug window.
        /// </summary>
        /// <exception cref="InvalidOperationException">Can only call ShowDebugWindow from a WPF Dispatcher thread</exception>
        public static void ShowDebugWindow()
        {
            if (_instance == null)
            {
                // The first call creates the window, so it must run on a thread with a WPF
                // Dispatcher. Dispatcher.FromThread returns null for a thread without one.
                if (Dispatcher.FromThread(Thread.CurrentThread) == null)
                {
                    throw new InvalidOperationException("Can only call ShowDebugWindow from a WPF Dispatcher thread");
                }

                _instance = new DebugWindow();
            }
            else
            {
                // Later calls reuse the same window and must come from the thread that created it.
                // On any other thread, VerifyAccess throws InvalidOperationException.
                _instance.Dispatcher.VerifyAccess();
            }

            _instance.Show();
        }
    }
}
