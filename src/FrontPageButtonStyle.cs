namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The look of a FrontPageButton.
    /// </summary>
    public enum FrontPageButtonStyle
    {
        /// <summary>
        /// The tile shows its header, section header and content together.
        /// </summary>
        Whole
    }
}
