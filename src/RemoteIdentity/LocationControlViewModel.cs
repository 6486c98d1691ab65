/*
 * Holds the scope of an account search: which account type to look for and which directory
 * location to search, plus the text shown for each. Both start from constructor values, the given
 * account type and the entire-directory entry. They change only through the object-types and
 * locations dialogs, whose commands are enabled while IsEnabled is true. The two text properties
 * are linked to their sources, so the view refreshes when a selection changes.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using Obrotro.Console.Common;
    using Obrotro.Console.Common.Services;
    using Obrotro.Console.CommonControls.Commands;
    using Unity;

    public sealed class LocationControlViewModel : ViewModelBase
    {
        /// <summary>
        /// One shared entry stands for the whole directory; it is both the default SelectedLocation
        /// and the single root handed to the locations dialog.
        /// </summary>
        private static readonly ADDirectoryEntryModel entireDirectory = new ADDirectoryEntryModel() { Name = Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.LocationControlViewModel_Location_EntireDirectory };
        private readonly SimpleCommand _objectTypesCommand;
        private readonly SimpleCommand _locationsCommand;
        /// <summary>
        /// Chooses between plural and singular wording in EffectiveAccountTypeText.
        /// </summary>
        private readonly bool _allowMultiple;

        public LocationControlViewModel(IUnityContainer container, AccountType accountType, bool allowMultiple)
            : base(container)
        {
            this.AccountType = accountType;
            this._allowMultiple = allowMultiple;

            // The effective type starts equal to the requested one, and only the object-types
            // dialog can change it.
            this.EffectiveAccountType = accountType;
            this.SelectedLocation = entireDirectory;

            this._locationsCommand = this.NewSimpleCommand(this.LocationsHandler);
            this._objectTypesCommand = this.NewSimpleCommand(this.ObjectTypesHandler);

            this.LinkDependentProperty(() => this.EffectiveAccountType, () => this.EffectiveAccountTypeText);
            this.LinkDependentProperty(() => this.SelectedLocation, () => this.LocationText);

            // The owning search dialog toggles IsEnabled during a search, and command availability
            // follows it.
            this.RegisterOnPropertyChangedHandler(() => this.IsEnabled, this.UpdateCommandState);
            this.UpdateCommandState();
        }

        public AccountType AccountType { get; private set; }

        public AccountType EffectiveAccountType
        {
            get { return this.PropertyBag.GetAuto<AccountType>(); }
            private set { this.PropertyBag.SetAuto(value); }
        }

        public ADDirectoryEntryModel SelectedLocation
        {
            get { return this.PropertyBag.GetAuto<ADDirectoryEntryModel>(); }
            private set { this.PropertyBag.SetAuto(value); }
        }

        public ICommand ObjectTypesCommand
        {
            get { return this._objectTypesCommand; }
        }

        public ICommand LocationsCommand
        {
            get { return this._locationsCommand; }
        }

        private void ObjectTypesHandler()
        {
            var dialogVM = new AccountTypesDialogViewModel(this.Container, this.EffectiveAccountType);
            // The chosen type is taken only when Show returns true; otherwise the previous one
            // stays.
            if (this.Show(dialogVM))
            {
                this.EffectiveAccountType = dialogVM.EffectiveAccountType;
            }
        }

        private void LocationsHandler()
        {
            var dialogVM = new LocationDialogViewModel(this.Container, new[] { entireDirectory });
            if (this.Show(dialogVM))
            {
                // The locations dialog enables its OK command only while a tree item is selected.
                this.SelectedLocation = dialogVM.SelectedTreeItem.Model;
            }
        }

        public string EffectiveAccountTypeText
        {
            get
            {
                // Plural names are used when several accounts may be picked: Group gives
                // ObjectType_Groups with allowMultiple and ObjectType_Group without. A value not
                // listed falls through both switches to an empty string.
                if (this._allowMultiple)
                {
                    switch (this.EffectiveAccountType)
                    {
                        case AccountType.Computer:
                            return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_Computers;
                        case AccountType.User:
                            return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_Users;
                        case AccountType.Group:
                            return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_Groups;
                        case AccountType.UserOrGroup:
                            return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_UsersGroups;
                        default:
                            break;
                    }
                }

                switch (this.EffectiveAccountType)
                {
                    case AccountType.Computer:
                        return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_Computer;
                    case AccountType.User:
                        return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_User;
                    case AccountType.Group:
                        return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_Group;
                    case AccountType.UserOrGroup:
                        return Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.ObjectType_UserGroup;
                    default:
                        break;
                }

                return string.Empty;
            }
        }

        public string LocationText
        {
            get
            {
                // A null location still reads as the entire directory.
                return this.SelectedLocation == null ? Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.LocationControlViewModel_Location_EntireDirectory : this.SelectedLocation.Name;
            }
        }

        private void UpdateCommandState()
        {
            this._locationsCommand.CanExecute = this.IsEnabled;
            // Object types can be changed only when the account type given at construction is
            // UserOrGroup; for User, Group or Computer the command stays disabled.
            this._objectTypesCommand.CanExecute = this.IsEnabled && this.AccountType == AccountType.UserOrGroup;
        }
    }
}
