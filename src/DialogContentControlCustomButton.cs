using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// One custom button of a dialog: its text, the command it runs, and whether Enter or Escape
    /// presses it.
    /// </summary>
    public class DialogContentControlCustomButton
    {
        /// <summary>
        /// The button's caption.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The command run when the button is pressed.
        /// </summary>
        public ICommand Pressed { get; set; }

        /// <summary>
        /// Whether Enter presses the button.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Whether Escape presses the button.
        /// </summary>
        public bool IsCancel { get; set; }
    }
}
