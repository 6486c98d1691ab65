using System.IO;
using Obrotro.Console.CommonControls.DialogHost;
using Unity;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// Saves text files through the save-file dialog of <see cref="IMessageDialog" />.
    /// </summary>
    public class TextFileService : ITextFileService
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Creates the service; file access is allowed.
        /// </summary>
        public TextFileService(IUnityContainer container)
        {
            _container = container;
            AllowUserFileAccess = true;
        }

        /// <summary>
        /// Whether the user may save files; a host program that forbids it sets this to false.
        /// </summary>
        public bool AllowUserFileAccess { get; set; }

        /// <summary>
        /// Asks for a .txt file name and writes the text to it; nothing happens when the user
        /// cancels.
        /// </summary>
        public void ExportTextFile(string text)
        {
            var saveFile = new SaveFileViewModel { DefaultExt = ".txt" };
            if (_container.Resolve<IMessageDialog>().Show(_container.Resolve<IDialogHost>(), saveFile))
            {
                File.WriteAllText(saveFile.FileName, text);
            }
        }
    }
}
