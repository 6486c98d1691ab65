using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Unity;


namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    /// <summary>
    /// Interaction logic for AccountPickerDialogView.xaml
    /// </summary>
    [DataTemplated(typeof(AccountPickerDialogViewModel))]
    public partial class AccountPickerDialogView : UserControl
    {
        /// <summary>
        /// Set from the view model on each DataContext change; UpdateAccountNames uses it to build
        /// new AccountViewModel entries.
        /// </summary>
        private IUnityContainer _container;

        public AccountPickerDialogView()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.UpdateViewModel;
        }

        private void UpdateViewModel(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhook the old view model first so a replaced DataContext no longer drives this
            // view's paragraph.
            AccountPickerDialogViewModel oldViewModel = e.OldValue as AccountPickerDialogViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.PrepareResolution -= this.UpdateAccountNames;
                oldViewModel.AccountNamesResolved -= this.UpdateFromAccountNames;
            }

            AccountPickerDialogViewModel newViewModel = e.NewValue as AccountPickerDialogViewModel;
            if (newViewModel != null)
            {
                newViewModel.PrepareResolution += this.UpdateAccountNames;
                newViewModel.AccountNamesResolved += this.UpdateFromAccountNames;
                this._container = newViewModel.Container;
            }
        }

        //Used af result is updated
        private void UpdateFromAccountNames(object sender, EventArgs e)
        {
            this.AccountNamesParagraph.Inlines.Clear();
            // An empty list leaves the paragraph cleared and disables the actions that need text.
            if (!this.ViewModel.AccountNames.Any())
            {
                this.ViewModel.HaveText = false;
                return;
            }

            // Add a default run so that underlines go away after typing
            this.AccountNamesParagraph.Inlines.Add(new Run(String.Empty));

            foreach (var name in this.ViewModel.AccountNames)
            {
                if (name.Resolved)
                {
                    var underlineBlock = new TextBlock { Text = name.AccountName, TextDecorations = TextDecorations.Underline };
                    var container = new InlineUIContainer(underlineBlock);
                    this.AccountNamesParagraph.Inlines.Add(container);
                }
                else
                {
                    // tag it with its viewmodel
                    var run = new Run(name.AccountName)
                    {
                        Tag = name
                    };
                    this.AccountNamesParagraph.Inlines.Add(run);
                }

                // Each name is followed by a separator run, so the last inline is always a Run
                // when the list is non-empty.
                this.AccountNamesParagraph.Inlines.Add(new Run("; "));
            }

            // Remove the trailing semicolon from the last run
            ((Run)this.AccountNamesParagraph.Inlines.LastInline).Text = String.Empty;
        }

        //Used when resolve starts
        private void UpdateAccountNames(object sender, EventArgs e)
        {
            // Keep the resolved entries so underlined names can reuse their view models after the
            // list is rebuilt.
            var resolved = this.ViewModel.AccountNames.Where(m => m.Model != null).ToList();

            //Clear the account names and re-populate from the result inlines
            this.ViewModel.AccountNames.Clear();

            // Consecutive Runs (the empty leading run, the "; " separators and the typed text) are
            // one stretch of text, split at ';' into trimmed names; empty pieces add no entry.
            var typed = String.Empty;
            Action addTypedNames = () =>
            {
                foreach (var name in typed.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    this.ViewModel.AccountNames.Add(new AccountViewModel(this._container, name));
                }
                typed = String.Empty;
            };
            foreach (var inline in this.AccountNamesParagraph.Inlines)
            {
                var run = inline as Run;
                if (run != null)
                {
                    typed += run.Text;
                }
                else
                {
                    addTypedNames();
                    // Non-Run inlines are only the InlineUIContainer blocks added for resolved
                    // names; any other inline would fail this cast.
                    var block = (TextBlock)((InlineUIContainer)inline).Child;
                    // Matched by text, so two resolved names with the same text both map to the
                    // first match.
                    var found = resolved.FirstOrDefault(m => m.AccountName == block.Text);

                    // Creates an unresolved account name object to hold
                    this.ViewModel.AccountNames.Add(found ?? new AccountViewModel(this._container, block.Text));
                }
            }
            addTypedNames();
        }
        
        // We are conditionally binding to the inline text to determine the Validity of the Adds/Checks buttons.
        // For some reason, adding a binding to the TextBox.Text resulted in weird behavior. Possibly needs experimentation
        private void AccountNamesBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // An underlined block counts as text; plain runs count only when non-empty.
            this.ViewModel.HaveText = this.AccountNamesParagraph.Inlines.Select(inline => inline as Run).Any(run => run == null || !String.IsNullOrEmpty(run.Text));  
        }

        private Paragraph AccountNamesParagraph
        {
            get
            {
                var paragraph = (Paragraph)this.AccountNamesBox.Document.Blocks.FirstBlock;
                // An empty document has no first block, so a paragraph is created and added on
                // first access.
                if (paragraph == null)
                {
                    paragraph = new Paragraph();
                    this.AccountNamesBox.Document.Blocks.Add(paragraph);
                }
                return paragraph;
            }
        }

        private AccountPickerDialogViewModel ViewModel
        {
            get { return (AccountPickerDialogViewModel)this.DataContext; }
        }
    }
}
