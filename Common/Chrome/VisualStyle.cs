namespace Obrotro.Console.Chrome
{
    /// <summary>
    /// The visual style of a control, inherited down the element tree; the themes define the styles.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>
        /// No style chosen: the control's default look.
        /// </summary>
        NotSet
    }
}
