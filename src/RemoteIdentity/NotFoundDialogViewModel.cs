/*
 * Backs a dialog for a name that matched no account, where the user can enter another name or mark
 * the entry for discarding. AccountName starts as the original name and may be edited, while the
 * info and discard texts keep using the original.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using Obrotro.Console.CommonControls.Commands;
    using Unity;

    using System.Windows.Input;

    public sealed class NotFoundDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;
        private readonly string _initialName;

        public NotFoundDialogViewModel(IUnityContainer container, LocationControlViewModel locationModel, string initialName)
            : base(container, Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.NotFoundDialogViewModel_WindowTitle)
        {
            this.LocationControlViewModel = locationModel;
            this._initialName = initialName;
            this.AccountName = initialName;
            this._okCommand = this.NewSimpleCommand(() => this.Close(false));
            this.RegisterOnPropertyChangedHandler(
                () => this.AccountName,
                () =>
                {
                    // OK is disabled while the entered name is null or empty.
                    this._okCommand.CanExecute = !string.IsNullOrEmpty(this.AccountName);
                });
        }

        public string AccountName
        {
            get { return this.PropertyBag.GetAuto<string>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public bool DiscardAccount
        {
            get { return this.PropertyBag.GetAuto<bool>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public LocationControlViewModel LocationControlViewModel { get; private set; }

        public ICommand OkCommand
        {
            get { return this._okCommand; }
        }

        public string InfoBoxText
        {
            // Built from the initial name, so it stays the same as AccountName is edited.
            get { return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.NotFoundDialogViewModel_InfoBox(this._initialName); }
        }

        public string DiscardButtonText
        {
            get { return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.NotFoundDialogViewModel_RadioButton_Discard(this._initialName); }
        }
    }
}
