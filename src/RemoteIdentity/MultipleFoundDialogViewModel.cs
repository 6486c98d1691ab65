/*
 * Lets the user pick from several accounts that matched one name, in single or extended selection.
 * Accounts is the caller's collection, stored by reference. OK is enabled only while the selection
 * holds at least one account.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Obrotro.Console.Common;
    using Obrotro.Console.CommonControls.Commands;
    using Unity;

    public sealed class MultipleFoundDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;
        private readonly string _name;

        public MultipleFoundDialogViewModel(IUnityContainer container, string name, bool allowMultiple, ObservableCollection<AccountViewModel> accounts)
            : base(container, Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.MultipleFoundDialogViewModel_WindowTitle)
        {
            this._name = name;
            this._okCommand = this.NewSimpleCommand(() => this.Close(false));
            this.SelectionMode = allowMultiple ? SelectionMode.Extended : SelectionMode.Single;
            this.Accounts = accounts;
            this.SelectedAccounts = new ObservableCollection<AccountViewModel>();
            // Re-evaluated on every selection change, so clearing the selection disables OK again.
            this.SelectedAccounts.CollectionChanged += (s, a) =>
            {
                this._okCommand.CanExecute = this.SelectedAccounts.Any();
            };
        }

        public ObservableCollection<AccountViewModel> SelectedAccounts { get; private set; }

        public ObservableCollection<AccountViewModel> Accounts { get; private set; }

        public SelectionMode SelectionMode { get; private set; }

        public ICommand OkCommand
        {
            get { return this._okCommand; }
        }

        public string InfoBoxText
        {
            get
            {
                // The info text names the ambiguous entry and changes wording depending on whether
                // one or several accounts may be chosen.
                return this.SelectionMode == SelectionMode.Single ? Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.MultipleFoundDialogViewModel_InfoBox_SingleSelect(this._name) : Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.MultipleFoundDialogViewModel_InfoBox_MultiSelect(this._name);
            }
        }
    }
}
