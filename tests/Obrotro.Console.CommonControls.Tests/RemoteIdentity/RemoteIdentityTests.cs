/*
 * Tests the remote-identity controls against a container from TestContainer.Create. One test
 * checks that an uninitialized library is rejected. The others drive the account types dialog and
 * check that its initial checks, EffectiveAccountType and OK command follow the checked items.
 */
using System;
using System.Linq;
using Obrotro.Console.Common.Services;
using Obrotro.Console.CommonControls.RemoteIdentity;
using Obrotro.Console.CommonControls.Tests.Core;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.RemoteIdentity
{
    /// <summary>
    /// The view models that register property handlers (AccountViewModel, LocationControlViewModel, the
    /// picker, not-found and location dialogs) cannot be created under Mono, whose
    /// PropertyChangedEventManager is not implemented; MultipleFoundDialogViewModel holds a WPF type.
    /// </summary>
    public class RemoteIdentityTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own container.
        /// </summary>
        private readonly IUnityContainer _container = TestContainer.Create();

        [Fact]
        public void VerifyInitializedThrowsWhenTheLibraryWasNotInitialized()
        {
            // The container never goes through CommonControlsInitialization, so VerifyInitialized
            // is expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => CommonControlsInitialization.VerifyInitialized(_container));
        }

        [Fact]
        public void AccountTypesFollowTheCheckedItems()
        {
            var vm = new AccountTypesDialogViewModel(_container, AccountType.User);
            var group = vm.Items.Single(i => i.AccountType == AccountType.Group);
            var user = vm.Items.Single(i => i.AccountType == AccountType.User);
            // Starting with AccountType.User checks only the user item.
            Assert.True(user.IsChecked == true);
            Assert.False(group.IsChecked == true);

            // Adding to CheckedItems directly should update the result: with only the group
            // checked, the effective type is Group and OK is enabled.
            vm.CheckedItems.Add(group);
            Assert.Equal(AccountType.Group, vm.EffectiveAccountType);
            Assert.True(vm.OkCommand.CanExecute(null));

            vm.CheckedItems.Add(user);
            // With both items checked, the types combine into UserOrGroup.
            Assert.Equal(AccountType.UserOrGroup, vm.EffectiveAccountType);

            vm.CheckedItems.Clear();
            // An empty selection leaves no account type to return, so OK is disabled.
            Assert.False(vm.OkCommand.CanExecute(null));
        }

        [Fact]
        public void BothTypesCheckedAtTheStartForUsersAndGroups()
        {
            var vm = new AccountTypesDialogViewModel(_container, AccountType.UserOrGroup);

            Assert.All(vm.Items, i => Assert.True(i.IsChecked == true));
        }
    }
}
