namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Options and result of the folder browser dialog, the folder counterpart of
    /// <see cref="SaveFileViewModel" />.
    /// </summary>
    public class FolderBrowserViewModel
    {
        /// <summary>
        /// Creates a new instance; the dialog offers its New Folder button by default.
        /// </summary>
        public FolderBrowserViewModel()
        {
            ShowNewFolderButton = true;
        }

        /// <summary>
        /// Gets or sets the text shown above the folder tree.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether the dialog offers a New Folder button.
        /// </summary>
        public bool ShowNewFolderButton { get; set; }

        /// <summary>
        /// Gets or sets the folder selected first, and after the dialog the folder the user chose.
        /// </summary>
        public string SelectedPath { get; set; }
    }
}
