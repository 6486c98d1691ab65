namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Saves text to a file that the user picks.
    /// </summary>
    public interface ITextFileService
    {
        /// <summary>
        /// Whether the user may save files at all; callers offer export only when it is true.
        /// </summary>
        bool AllowUserFileAccess { get; }

        /// <summary>
        /// Asks for a file name in a save-as dialog and writes the text to it.
        /// </summary>
        void ExportTextFile(string text);
    }
}
