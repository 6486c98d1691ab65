namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// The styles a list box item can take through <see cref="ListBoxItemExtensions"/>.
    /// </summary>
    public enum ListBoxItemStyle
    {
        /// <summary>
        /// An ordinary item.
        /// </summary>
        Normal
    }
}
