namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The level of the header of a HeaderedSection.
    /// </summary>
    public enum HeaderLevel
    {
        /// <summary>
        /// A top-level section header.
        /// </summary>
        Header1
    }
}
