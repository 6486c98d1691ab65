/*
 * Backs a dialog with a Group checkbox and a User checkbox, whose checked set is turned back into
 * one AccountType. Items are pre-checked from the incoming type, and each change to CheckedItems
 * recomputes EffectiveAccountType and whether OK is enabled. OK only closes, leaving the caller to
 * read EffectiveAccountType.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Obrotro.Console.Common.Services;
using Obrotro.Console.CommonControls.Commands;
using Obrotro.Console.CommonControls.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    public sealed class AccountTypesDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;

        public AccountTypesDialogViewModel(IUnityContainer container, AccountType effectiveAccountType)
            :
            base(container, RemoteIdentityResources.AccountTypesDialogViewModel_WindowTitle)
        {
            EffectiveAccountType = effectiveAccountType;

            _okCommand = NewSimpleCommand(() => { Close(); });

            // UserOrGroup checks both items and Group or User checks one; any other type, such as
            // Computer, checks neither.
            var groupItem = new AccountTypeViewModel(Container)
            {
                AccountType = AccountType.Group,
                DisplayName = RemoteIdentityResources.ObjectType_Groups,
                IsChecked = effectiveAccountType == AccountType.Group || effectiveAccountType == AccountType.UserOrGroup
            };
            var userItem = new AccountTypeViewModel(Container)
            {
                AccountType = AccountType.User,
                DisplayName = RemoteIdentityResources.ObjectType_Users,
                IsChecked = effectiveAccountType == AccountType.User || effectiveAccountType == AccountType.UserOrGroup
            };

            Items = new[] { groupItem, userItem };
            // Starts empty even when items are pre-checked; nothing here copies IsChecked into it,
            // and UpdateControlStates runs only when it changes.
            CheckedItems = new ObservableCollection<AccountTypeViewModel>();

            CheckedItems.CollectionChanged += (s, e) => UpdateControlStates();
        }

        public AccountType EffectiveAccountType 
        {
            get { return PropertyBag.GetAuto<AccountType>(); }
            private set { PropertyBag.SetAuto(value);}
        }
        public ObservableCollection<AccountTypeViewModel> CheckedItems { get; private set; }
        public IEnumerable<AccountTypeViewModel> Items { get; private set; }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        private void UpdateControlStates()
        {
            _okCommand.CanExecute = CheckedItems.Any();
            // Items holds two entries, so both checked means UserOrGroup, and one checked gives
            // that item's type (only Users gives User). With none checked, the type falls to the
            // enum's default value and OK is disabled.
            if (CheckedItems.Count == Items.Count())
            {
                EffectiveAccountType = AccountType.UserOrGroup;
            }
            else
            {
                EffectiveAccountType = CheckedItems.Select(a => a.AccountType).FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// Holds one checkbox: the type it stands for and its label; IsChecked comes from the base
    /// class.
    /// </summary>
    public class AccountTypeViewModel : ViewModelBase
    {
        public AccountTypeViewModel(IUnityContainer container)
            :
            base(container)
        {

        }

        public AccountType AccountType { get; internal set; }
        public string DisplayName { get; internal set; }
    }
}
