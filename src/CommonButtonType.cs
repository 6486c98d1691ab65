namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The standard dialog button that a CommonButton stands for; its style sets the text and the
    /// default or cancel role.
    /// </summary>
    public enum CommonButtonType
    {
        /// <summary>
        /// An OK button, the default button of its dialog.
        /// </summary>
        Ok,

        /// <summary>
        /// A Cancel button, which the Escape key presses.
        /// </summary>
        Cancel,

        /// <summary>
        /// A Close button, which the Escape key presses.
        /// </summary>
        Close,

        /// <summary>
        /// A Yes button, the default button of its dialog.
        /// </summary>
        Yes,

        /// <summary>
        /// A No button.
        /// </summary>
        No,

        /// <summary>
        /// A Retry button.
        /// </summary>
        Retry
    }
}
