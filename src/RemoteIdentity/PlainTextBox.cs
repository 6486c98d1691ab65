/*
 * Restricts a rich text box to plain text. A static constructor registers class-level command
 * bindings that swallow the formatting commands. It also replaces copy, cut and paste with
 * handlers that move only plain text through the clipboard. Paste additionally strips line breaks
 * and tabs when the box does not accept them.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using Obrotro.Console.Common;

    public class PlainTextBox : RichTextBox
    {
        private static readonly RoutedUICommand[] _formattingCommands;

        static PlainTextBox()
        {
            // Disable formatting
            _formattingCommands = new[]
            {
                EditingCommands.ToggleBold,
                EditingCommands.ToggleItalic,
                EditingCommands.ToggleUnderline,
                EditingCommands.ToggleSubscript,
                EditingCommands.ToggleSuperscript,
                EditingCommands.IncreaseFontSize,
                EditingCommands.DecreaseFontSize,
                EditingCommands.ToggleBullets,
                EditingCommands.ToggleNumbering,
            };

            // Each formatting command reports that it can execute, then is marked handled without
            // touching the document, so bold, lists, font size and the like have no effect.
            foreach (var command in _formattingCommands)
            {
                CommandManager.RegisterClassCommandBinding(
                    typeof(PlainTextBox),
                    new CommandBinding(
                        command,
                        (s, e) =>
                        {
                            e.Handled = true;
                        },
                        (t, a) =>
                        {
                            a.CanExecute = true;
                        }));
            }

            CommandManager.RegisterClassCommandBinding(
                typeof(PlainTextBox),
                new CommandBinding(
                    ApplicationCommands.Copy,
                    OnCopy,
                    OnCanExecuteCopy));
            CommandManager.RegisterClassCommandBinding(
                typeof(PlainTextBox),
                new CommandBinding(
                    ApplicationCommands.Paste,
                    OnPaste,
                    OnCanExecutePaste));
            CommandManager.RegisterClassCommandBinding(
                typeof(PlainTextBox),
                new CommandBinding(
                    ApplicationCommands.Cut,
                    OnCut,
                    OnCanExecuteCut));
        }

        private static void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the selection's text goes to the clipboard, without any formatting.
            Clipboard.SetText(((PlainTextBox)sender).Selection.Text);
            e.Handled = true;
        }

        private static void OnCut(object sender, ExecutedRoutedEventArgs e)
        {
            var target = (PlainTextBox)sender;
            // The text is read before the selection is cleared; reversing the order would put an
            // empty string on the clipboard.
            var text = target.Selection.Text;
            target.Selection.Text = string.Empty;
            Clipboard.SetText(text);
            e.Handled = true;
        }

        private static void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            var target = (PlainTextBox)sender;
            if (Clipboard.ContainsText())
            {
                var text = Clipboard.GetText();
                var removeChars = string.Empty;
                // Builds the characters to strip: with AcceptsReturn false and AcceptsTab true it
                // is Environment.NewLine alone, and with both false it is Environment.NewLine
                // followed by a tab.
                if (!target.AcceptsReturn)
                {
                    removeChars += Environment.NewLine;
                }

                if (!target.AcceptsTab)
                {
                    removeChars += "\t";
                }

                text = text.RemoveCharacters(removeChars);
                // Assigning the selection's text inserts at the caret or replaces the selected
                // range.
                target.Selection.Text = text;
            }

            // The command is marked handled even when the clipboard held no text.
            e.Handled = true;
        }

        private static void OnCanExecuteCopy(object target, CanExecuteRoutedEventArgs args)
        {
            var textbox = (RichTextBox)target;
            // Copy needs an enabled box and a non-empty selection; cut also requires the box not
            // to be read-only.
            args.CanExecute = textbox.IsEnabled && !textbox.Selection.IsEmpty;
        }

        private static void OnCanExecuteCut(object target, CanExecuteRoutedEventArgs args)
        {
            var textbox = (RichTextBox)target;
            args.CanExecute = textbox.IsEnabled && !textbox.IsReadOnly && !textbox.Selection.IsEmpty;
        }

        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            var textbox = (RichTextBox)target;
            // Paste needs an enabled, editable box and text on the clipboard; any other clipboard
            // content keeps it disabled.
            args.CanExecute = textbox.IsEnabled && !textbox.IsReadOnly && Clipboard.ContainsText();
        }
    }
}
