namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The look of a LargeSlabButton.
    /// </summary>
    public enum LargeSlabButtonStyle
    {
        /// <summary>
        /// The slab of a primary component: main text, supplemental text and icon.
        /// </summary>
        PrimaryComponent
    }
}
