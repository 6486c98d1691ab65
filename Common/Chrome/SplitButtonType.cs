namespace Obrotro.Console.Chrome
{
    /// <summary>
    /// The position of a button inside a split button container.
    /// </summary>
    public enum SplitButtonType
    {
        /// <summary>
        /// The first button.
        /// </summary>
        First,

        /// <summary>
        /// A button between the first and the last.
        /// </summary>
        Central,

        /// <summary>
        /// The last button.
        /// </summary>
        Last
    }
}
