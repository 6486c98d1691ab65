namespace Obrotro.Console.Chrome
{
    /// <summary>
    /// The color scheme of a control, inherited down the element tree; the themes define the schemes.
    /// </summary>
    public enum ColorScheme
    {
        /// <summary>
        /// No scheme chosen: the control's default colors.
        /// </summary>
        NotSet
    }
}
