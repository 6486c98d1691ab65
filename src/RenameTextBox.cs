/*
 * Swaps a text box in for another element while a name is edited, and hands the typed text to a
 * command when editing ends. Turning IsRenaming on shows this box, hides the element in Replaces,
 * fills the text from InitialText and hooks the key and focus handlers. Return or losing focus
 * commits through RenameCommand, and Escape cancels through AbortCommand. Both paths unhook the
 * handlers and turn IsRenaming off, which shows the replaced element again. Because IsRenaming
 * starts true and its callback runs only on a change, editing begins only when the value moves
 * from false to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A textbox used to edit the name of items in a treeview
    /// </summary>
    public class RenameTextBox : TextBox
    {
        /// <summary>
        /// The initial text to display in the textbox
        /// </summary>
        public static readonly DependencyProperty InitialTextProperty =
            DependencyProperty.Register("InitialText", typeof(string), typeof(RenameTextBox),
                 new UIPropertyMetadata(null));

        /// <summary>
        /// Is the control in renaming mode
        /// </summary>
        public static readonly DependencyProperty IsRenamingProperty =
            DependencyProperty.Register("IsRenaming", typeof(Boolean), typeof(RenameTextBox),
                 new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                     OnIsRenamingChanged));

        /// <summary>
        /// The command to execute when the text is changed
        /// </summary>
        public static readonly DependencyProperty RenameCommandProperty =
            DependencyProperty.Register("RenameCommand", typeof(ICommand), typeof(RenameTextBox),
                 new UIPropertyMetadata(null));

        /// <summary>
        /// The command to execute on abort
        /// </summary>
        public static readonly DependencyProperty AbortCommandProperty =
            DependencyProperty.Register("AbortCommand", typeof(ICommand), typeof(RenameTextBox),
                 new UIPropertyMetadata(null));

        /// <summary>
        /// The control for which this text box is appearing
        /// </summary>
        public static readonly DependencyProperty ReplacesProperty =
            DependencyProperty.Register("Replaces", typeof(UIElement), typeof(RenameTextBox),
                 new UIPropertyMetadata(null));

        /// <summary>
        /// The initial text of the control
        /// </summary>
        public string InitialText
        {
            get { return (string)this.GetValue(InitialTextProperty); }
            set { this.SetValue(InitialTextProperty, value); }
        }

        /// <summary>
        /// Get/Set the is renaming property
        /// </summary>
        public bool IsRenaming
        {
            get { return (bool)this.GetValue(IsRenamingProperty); }
            set { this.SetValue(IsRenamingProperty, value); }
        }

        /// <summary>
        /// Get/Set the rename command
        /// </summary>
        public ICommand RenameCommand
        {
            get { return (ICommand)this.GetValue(RenameCommandProperty); }
            set { this.SetValue(RenameCommandProperty, value); }
        }

        /// <summary>
        /// Get/Set the abort command
        /// </summary>
        public ICommand AbortCommand
        {
            get { return (ICommand)this.GetValue(AbortCommandProperty); }
            set { this.SetValue(AbortCommandProperty, value); }
        }

        /// <summary>
        /// Get/Set the uielement
        /// </summary>
        public UIElement Replaces
        {
            get { return (UIElement)this.GetValue(ReplacesProperty); }
            set { this.SetValue(ReplacesProperty, value); }
        }


        /// <summary>
        /// Runs on every change of IsRenaming, including changes this class makes itself, so
        /// setting the property inside the callback re-enters it with the new value.
        /// </summary>
        private static void OnIsRenamingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RenameTextBox textBox = (RenameTextBox)d;
            if (textBox.IsRenaming)
            {
                ICommand command = textBox.RenameCommand;
                if (command != null)
                {
                    // A command that refuses to run cancels the rename before anything is shown;
                    // setting false re-enters this method, which shows Replaces and collapses the
                    // box.
                    if (!command.CanExecute(null))
                    {
                        textBox.IsRenaming = false;
                        return;
                    }
                }
                // Shows this box and collapses the replaced element before focusing, since a
                // collapsed box cannot take focus.
                SetVisibility(textBox, textBox.Replaces);
                textBox.StartRename();
            }
            else
            {
                SetVisibility(textBox.Replaces, textBox);
            }
        }

        /// <summary>
        /// Either argument may be null, and then only the other element changes; for example a null
        /// Replaces just collapses the box when editing ends.
        /// </summary>
        private static void SetVisibility(UIElement makeVisible, UIElement makeInvisible)
        {
            if (makeInvisible != null)
            {
                makeInvisible.Visibility = Visibility.Collapsed;
            }
            if (makeVisible != null)
            {
                makeVisible.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Marking the key handled stops Return and Escape from routing on to parent elements.
        /// </summary>
        private static void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            RenameTextBox textBox = (RenameTextBox)sender;
            switch (e.Key)
            {
                case Key.Return:
                    textBox.ExecuteRename();
                    e.Handled = true;
                    break;
                case Key.Escape:
                    textBox.AbortRename();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Leaving the box, for example by clicking elsewhere, counts as a commit, not an abort.
        /// </summary>
        private static void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            RenameTextBox textBox = (RenameTextBox)sender;
            textBox.ExecuteRename();
        }


        private void StartRename()
        {
            this.Text = this.InitialText == null ? string.Empty : this.InitialText;
            this.Focus();
            this.SelectAll();

            // The handlers stay attached only for one edit, so keys typed into the box at other
            // times do nothing here.
            this.LostFocus += TextBoxLostFocus;
            this.KeyDown += TextBoxKeyDown;
        }

        private void EndRename()
        {
            this.LostFocus -= TextBoxLostFocus;
            this.KeyDown -= TextBoxKeyDown;
            this.IsRenaming = false;
        }

        private void ExecuteRename()
        {
            // Handlers come off and the box is hidden before the command runs, so focus lost while
            // hiding cannot start a second commit.
            this.EndRename();
            ICommand command = this.RenameCommand;
            if (command != null && command.CanExecute(null))
            {
                // CanExecute is asked with null, but Execute receives the edited text, which may
                // be empty.
                command.Execute(this.Text);
            }
        }

        private void AbortRename()
        {
            this.EndRename();
            ICommand command = this.AbortCommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }

}
