using System;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Viewmodel for <see cref="M:Obrotro.Console.CommonControls.Utils.DialogUtils.ShowSaveFileDialog(Obrotro.Console.CommonControls.SaveFileViewModel,System.Func{System.String,System.Boolean})" />
    /// </summary>
    public class SaveFileViewModel
    {
        /// <summary>
        /// Creates a new instance of the <see cref="T:Obrotro.Console.CommonControls.SaveFileViewModel" /> class.
        /// </summary>
        public SaveFileViewModel()
        {
            // Both flags default to true, so a new instance asks the dialog to append DefaultExt
            // and to reject a path whose folder does not exist. Callers must set either one to
            // false to turn it off. DefaultExt, Filter and FileName start as null.
            AddExtension = true;
            CheckPathExists = true;
        }

        /// <summary>
        /// Gets or sets whether the dialog will automatically add the default file extension.
        /// </summary>
        /// <value>
        /// The add extension.
        /// </value>
        public bool AddExtension { get; set; }
        /// <summary>
        /// Gets or sets whether the dialog will check that the path exists before allowing a valid file name.
        /// </summary>
        /// <value>
        /// The check path.
        /// </value>
        public bool CheckPathExists { get; set; }

        /// <summary>
        /// Gets or sets the extension to use when the file name entered doesn't contain and extension.
        /// </summary>
        /// <value>
        /// The default extension.
        /// </value>
        public string DefaultExt { get; set; }

        /// <summary>
        /// Gets or sets the filter to use when selecting a file to save.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the name of the file being saved.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }
    }
}
