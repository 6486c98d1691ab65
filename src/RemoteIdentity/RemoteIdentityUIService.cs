/*
 * Shows an account picker for computers, users, users or groups, or groups, and returns the
 * accounts chosen there. Each public method builds an AccountPickerDialogViewModel from the
 * container, its account type and the caller's multi-select flag, then passes it to one shared
 * helper. That helper resolves a message dialog from the container, shows the view model in the
 * given host, and reads the result back from the same view model.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Services;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.Services;
using Unity;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    /// <summary>
    /// An implementation of the UI service for Active Directory UI
    /// </summary>
    public sealed class RemoteIdentityUIService : CommonObject, IActiveDirectoryUIService
    {
        /// <summary>
        /// Note that this object doesn't take ownership of <paramref name="container"/>,
        /// thereby it's not responsible for disposing it.
        /// </summary>
        public RemoteIdentityUIService(IUnityContainer container) 
            : base(container, false)
        {}

        /// <inheritdoc />
        public IList<ADAccountModel> ShowComputerPicker(IDialogHost dialogHost, bool allowMultiple)
        {
            // The pickers differ only in the AccountType value; allowMultiple is passed to the
            // view model unchanged.
            var viewModel = new AccountPickerDialogViewModel(Container, AccountType.Computer, allowMultiple);
            return ShowAccountPicker(dialogHost, viewModel);
        }

        /// <inheritdoc />
        public IList<ADAccountModel> ShowUserPicker(IDialogHost dialogHost, bool allowMultiple)
        {
            var viewModel = new AccountPickerDialogViewModel(Container, AccountType.User, allowMultiple);
            return ShowAccountPicker(dialogHost, viewModel);
        }

        /// <inheritdoc />
        public IList<ADAccountModel> ShowUserAndGroupPicker(IDialogHost dialogHost, bool allowMultiple)
        {
            var viewModel = new AccountPickerDialogViewModel(Container, AccountType.UserOrGroup, allowMultiple);
            return ShowAccountPicker(dialogHost, viewModel);
        }

        /// <inheritdoc />
        public IList<ADAccountModel> ShowGroupPicker(IDialogHost dialogHost, bool allowMultiple)
        {
            var viewModel = new AccountPickerDialogViewModel(Container, AccountType.Group, allowMultiple);
            return ShowAccountPicker(dialogHost, viewModel);
        }

        /// <summary>
        /// Returns null when Show returns false. Otherwise it returns the view model's Accounts as
        /// they stand after Show returns, so callers can tell an unconfirmed dialog (null) apart
        /// from a list.
        /// </summary>
        private IList<ADAccountModel> ShowAccountPicker(IDialogHost dialogHost, AccountPickerDialogViewModel viewModel)
        {
            // Resolved on every call, so each picker uses whatever instance the container's
            // registration for IMessageDialog yields.
            var messageDialog = Container.Resolve<IMessageDialog>();
            if (!messageDialog.Show(dialogHost, viewModel))
            {
                return null;
            }

            return viewModel.Accounts;
        }
    }
}
