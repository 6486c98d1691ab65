/*
 * Checks ViewModelBase through PersonViewModel, a subclass that opens its protected error,
 * cancellation and selection members to the tests. Error handlers registered per property run only
 * when evaluated, and the result is then shown through the indexer and IDataErrorInfo until the
 * property changes. Errors set directly raise PropertyChanged only when the value differs.
 * Cancellation tests register ICancellable operations and check which are canceled and when
 * VerifyCanceled throws. Selection tests trace the Selected and IsSelectedChanged events and a
 * veto from OnBeforeIsSelectedChanged, and the last test checks ListenerNode removal from an
 * object-to-nodes map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obrotro.Console.Common;
using Obrotro.Console.Common.ServiceOperation;
using Obrotro.Console.CommonControls.PropertyChangedSupport;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Core
{
    public class ViewModelBaseTests
    {
        /// <summary>
        /// A view model with one validated property, which opens the protected members to the tests.
        /// </summary>
        private sealed class PersonViewModel : ViewModelBase
        {
            public PersonViewModel(IUnityContainer container)
                : base(container)
            {
            }

            public string Name
            {
                // Name and Age go through the property bag; setting Name is what clears its shown
                // error in the first test.
                get { return PropertyBag.GetAuto<string>(); }
                set { PropertyBag.SetAuto(value); }
            }

            public int Age
            {
                get { return PropertyBag.GetAuto<int>(); }
                set { PropertyBag.SetAuto(value); }
            }

            public bool VetoSelection { get; set; }

            public void RegisterErrors()
            {
                // Each handler returns a message, or null when the value is valid. A property
                // takes only one handler, so calling this twice throws.
                RegisterPropertyErrorHandler(() => Name, () => string.IsNullOrEmpty(Name) ? "Name is required" : null);
                RegisterPropertyErrorHandler(() => Age, () => Age < 0 ? "Age is negative" : null);
            }

            public void SetNameError(string error)
            {
                SetError(() => Name, error);
            }

            public void Register(ICancellable operation)
            {
                RegisterCancelableOperation(operation);
            }

            public void Cancel(bool preventNewOperations)
            {
                CancelOperations(preventNewOperations);
            }

            public void Verify()
            {
                VerifyCanceled();
            }

            protected override bool OnBeforeIsSelectedChanged(bool newValue)
            {
                // Returning false rejects the new IsSelected value, as the veto test shows.
                return !VetoSelection;
            }
        }

        /// <summary>
        /// Collects the property name of each PropertyChanged event, in order.
        /// </summary>
        private static List<string> RecordChanges(INotifyPropertyChanged source)
        {
            var changes = new List<string>();
            source.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            return changes;
        }

        [Fact]
        public void EvaluatedErrorIsShownUntilThePropertyChanges()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            vm.RegisterErrors();
            var changes = RecordChanges(vm);

            // Name is empty, yet nothing is shown before evaluation, because handlers run only
            // when asked.
            Assert.Null(vm["Name"]);
            Assert.Equal("Name is required", vm.EvaluateError(() => vm.Name));
            Assert.Equal("Name is required", vm["Name"]);
            // Evaluating raised exactly one change notification, for Name.
            Assert.Equal(new[] { "Name" }, changes);

            // Setting the property clears the shown error, and the next evaluation finds the value
            // valid.
            vm.Name = "Ann";
            Assert.Null(vm["Name"]);
            Assert.Null(vm.EvaluateError(() => vm.Name));
            Assert.Null(((IDataErrorInfo)vm).Error);
        }

        [Fact]
        public void EvaluateLocalErrorsCollectsTheErrorsInRegistrationOrder()
        {
            // Age is -1 before the handlers are registered, so both handlers fail.
            var vm = new PersonViewModel(TestContainer.Create()) { Age = -1 };
            vm.RegisterErrors();
            var errors = new UIErrorCollection();

            vm.EvaluateLocalErrors(errors);

            // Errors come in registration order: Name, then Age.
            Assert.Equal(new[] { "Name is required", "Age is negative" }, errors);
            // EvaluateLocalErrors also makes each error visible through the indexer.
            Assert.Equal("Age is negative", vm["Age"]);
        }

        [Fact]
        public void SecondErrorHandlerForAPropertyThrows()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            vm.RegisterErrors();

            Assert.Throws<InvalidOperationException>(() => vm.RegisterErrors());
        }

        [Fact]
        public void SetErrorNotifiesOnlyRealChanges()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            var changes = RecordChanges(vm);

            // Trace: "Taken" notifies, the repeated "Taken" does not, null notifies, and the
            // repeated null does not, which gives two notifications.
            vm.SetNameError("Taken");
            vm.SetNameError("Taken");
            Assert.Equal("Taken", vm["Name"]);
            vm.SetNameError(null);
            vm.SetNameError(null);

            Assert.Null(vm["Name"]);
            Assert.Equal(new[] { "Name", "Name" }, changes);
        }

        [Fact]
        public void CancelOperationsPreventingNewOnesCancelsRegisteredAndLaterOperations()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            var registered = new Canceller(true);
            vm.Register(registered);
            // Before any cancellation, Verify does not throw.
            vm.Verify();

            // With preventNewOperations true, the registered operation is canceled, an operation
            // registered afterwards is canceled at once, and Verify throws
            // OperationCanceledException.
            vm.Cancel(true);
            var later = new Canceller(true);
            vm.Register(later);

            Assert.True(registered.Canceled);
            Assert.True(later.Canceled);
            Assert.Throws<OperationCanceledException>(() => vm.Verify());
        }

        [Fact]
        public void CancelOperationsWithNothingRegisteredStillCancelsLaterOperations()
        {
            var vm = new PersonViewModel(TestContainer.Create());

            // The prevent flag takes effect even when no operation was registered.
            vm.Cancel(true);
            var later = new Canceller(true);
            vm.Register(later);

            Assert.True(later.Canceled);
            Assert.Throws<OperationCanceledException>(() => vm.Verify());
        }

        [Fact]
        public void CancelOperationsWithoutPreventingLeavesLaterOperationsRunning()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            var registered = new Canceller(true);
            vm.Register(registered);

            // With false, only the operations already registered are canceled; a later one keeps
            // running and Verify does not throw.
            vm.Cancel(false);
            var later = new Canceller(true);
            vm.Register(later);

            Assert.True(registered.Canceled);
            Assert.False(later.Canceled);
            vm.Verify();
        }

        [Fact]
        public void SelectingRaisesSelectedBeforeIsSelectedChanged()
        {
            var vm = new PersonViewModel(TestContainer.Create());
            var events = new List<string>();
            vm.Selected += (s, e) => events.Add("Selected");
            vm.IsSelectedChanged += (s, e) => events.Add("IsSelectedChanged:" + vm.IsSelected);

            // Trace: the first true raises Selected and then IsSelectedChanged, with the new value
            // already set. The second true changes nothing and raises nothing. False raises only
            // IsSelectedChanged.
            vm.IsSelected = true;
            vm.IsSelected = true;
            vm.IsSelected = false;

            Assert.Equal(new[] { "Selected", "IsSelectedChanged:True", "IsSelectedChanged:False" }, events);
        }

        [Fact]
        public void VetoedSelectionStaysUnchangedAndSilent()
        {
            var vm = new PersonViewModel(TestContainer.Create()) { VetoSelection = true };
            var events = new List<string>();
            vm.Selected += (s, e) => events.Add("Selected");
            vm.IsSelectedChanged += (s, e) => events.Add("IsSelectedChanged");
            var changes = RecordChanges(vm);

            // The vetoed value stays false, with no events and no PropertyChanged.
            vm.IsSelected = true;

            Assert.False(vm.IsSelected);
            Assert.Empty(events);
            Assert.Empty(changes);
        }
    
        [Fact]
        public void DeletingOneOfTwoNodesOfAnObjectKeepsTheOtherListed()
        {
            var shared = new object();
            // Two nodes are listed under the same object.
            var first = new ListenerNode((s, e) => { }, "First", shared);
            var second = new ListenerNode((s, e) => { }, "Second", shared);
            var objectToNodes = new Dictionary<object, ICollection<ListenerNode>>
            {
                { shared, new List<ListenerNode> { first, second } }
            };

            // Deleting one node removes it from the list but keeps the entry; deleting the last
            // node removes the object's key altogether.
            first.Delete(objectToNodes);
            Assert.Equal(new[] { second }, objectToNodes[shared]);

            second.Delete(objectToNodes);
            Assert.Empty(objectToNodes);
        }
    }
}
