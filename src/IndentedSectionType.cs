namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The kind of indentation that an IndentedSection applies to its content.
    /// </summary>
    public enum IndentedSectionType
    {
        /// <summary>
        /// The standard left indent of a section.
        /// </summary>
        StandardIndent
    }
}
