/*
 * Backs an error-details dialog that holds a details text, an optional instruction and the
 * dialog's button list, which is built once in the constructor. An Export button, which passes the
 * details to the text file service, is added only when that service allows user file access. A
 * Close button that calls Close(false) is always added after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obrotro.Console.CommonControls.Services;
using Obrotro.Console.CommonControls.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.MessageDialog
{
    public class ErrorDetailsWindowViewModel : WindowBaseViewModel
    {
        /// <summary>
        /// Passes an empty instruction on, so HasInstruction is false for dialogs built this way.
        /// </summary>
        public ErrorDetailsWindowViewModel(IUnityContainer container, string titleText, string detailsText)
            : this(container, titleText, string.Empty, detailsText)
        {
        }

        public ErrorDetailsWindowViewModel(IUnityContainer container, string titleText, string instructionText, string detailsText)
            : base(container, titleText)
        {
            Details = detailsText;
            Instruction = instructionText;
            // ToList runs the iterator once, here, so AllowUserFileAccess is read at construction
            // and later changes to it don't alter the list.
            Buttons = CreateButtons().ToList();
        }

        private void ExportCommand()
        {
            TextFileService.ExportTextFile(Details);
        }

        #region public properties
        public string Details { get; private set; }

        public string Instruction { get; private set; }

        public bool HasInstruction => !string.IsNullOrEmpty(Instruction);

        public IList<DialogContentControlCustomButton> Buttons { get; private set; }
        #endregion // public properties

        #region Collection of buttons

        private IEnumerable<DialogContentControlCustomButton> CreateButtons()
        {
            if (TextFileService.AllowUserFileAccess)
            {
                yield return new DialogContentControlCustomButton { Text = ControlResources.Button_ExportEllipses, Pressed = NewSimpleCommand(ExportCommand) };
            }
            yield return new DialogContentControlCustomButton { Text = ControlResources.Button_Close, Pressed = NewSimpleCommand(() => Close(false)) };
        }
        #endregion

        #region private properties
        /// <summary>
        /// Resolved from the container on every access rather than cached in a field.
        /// </summary>
        private ITextFileService TextFileService => Container.Resolve<ITextFileService>();
        #endregion
    }
}
