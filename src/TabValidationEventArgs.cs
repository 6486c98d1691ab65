using System;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Carries the result of a tab validation back to the ObrotroTabControl.
    /// </summary>
    public class TabValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the selected tab may change. False until a
        /// validation handler sets it.
        /// </summary>
        public bool Success { get; set; }
    }
}
