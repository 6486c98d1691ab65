/*
 * Backs a search dialog that finds directory accounts and lets the user pick one or several of
 * them. Find starts a background lookup with a fresh Canceller. Results come back through
 * SearchHandler, which moves to the UI thread and appends them to Accounts, and SearchFinished
 * cancels and clears the Canceller. While the Canceller property is set, a search is in progress:
 * Find is disabled, Stop is enabled and the location control is locked. OK, Cancel and Stop each
 * end any running search before doing anything else.
 */
namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Obrotro.Console.Common;
    using Obrotro.Console.Common.Services;
    using Obrotro.Console.CommonControls.Commands;
    using Obrotro.Console.CommonControls.ListControls;
    using Unity;

    internal sealed class AdvancedDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;
        private readonly SimpleCommand _cancelCommand;
        private readonly SimpleCommand _findCommand;
        private readonly SimpleCommand _stopCommand;

        public AdvancedDialogViewModel(IUnityContainer container, LocationControlViewModel location, bool allowMultiple, string title)
            : base(container, title)
        {
            this.LocationControlViewModel = location;
            // Extended lets the list hold several selected accounts at once; Single limits it to
            // one.
            this.SelectionMode = allowMultiple ? SelectionMode.Extended : SelectionMode.Single;
            // A "starts with" search unless the user picks the exact lookup in the view's combo box.
            this.QueryOperation = Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.AdvancedDialogView_Query_StartsWith;

            this._okCommand = this.NewSimpleCommand(this.OkHandler);
            this._findCommand = this.NewSimpleCommand(this.FindNowHandler);
            this._stopCommand = this.NewSimpleCommand(this.StopHandler);
            this._cancelCommand = this.NewSimpleCommand(this.CancelHandler);

            this.Accounts = new ObservableCollection<AccountViewModel>();
            this.SelectedAccounts = new ObservableCollection<AccountViewModel>();
            // OK is enabled only while at least one account is selected; every add or remove
            // re-evaluates it.
            this.SelectedAccounts.CollectionChanged += (s, a) =>
            {
                this._okCommand.CanExecute = this.SelectedAccounts.Any();
            };

            // Column visibility is recomputed whenever the column manager's grouped columns
            // change.
            this.RegisterOnPropertyChangedHandler(() => this.ColumnManager.GroupedColumns, this.UpdateColumnVisibility);
            // Command state follows both Canceller and QueryText, and the link below makes a
            // Canceller change also notify InProgress, which is derived from it.
            this.RegisterOnPropertyChangedHandler(() => this.Canceller, this.UpdateCommandState);
            this.RegisterOnPropertyChangedHandler(() => this.QueryText, this.UpdateCommandState);
            this.LinkDependentProperty(() => this.Canceller, () => this.InProgress);
            // Sets the starting state: with no Canceller yet, Find is enabled and Stop is
            // disabled.
            this.UpdateCommandState();
        }

        public LocationControlViewModel LocationControlViewModel { get; private set; }

        public ObservableCollection<AccountViewModel> SelectedAccounts { get; private set; }

        public ObservableCollection<AccountViewModel> Accounts { get; private set; }

        public SelectionMode SelectionMode { get; private set; }

        public string QueryOperation
        {
            get { return this.PropertyBag.GetAuto<string>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public string QueryText
        {
            get { return this.PropertyBag.GetAuto<string>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public Canceller Canceller
        {
            get { return this.PropertyBag.GetAuto<Canceller>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// True exactly while a Canceller is held, that is, from Find until that search is ended by
        /// SearchFinished.
        /// </summary>
        public bool InProgress
        {
            get { return this.Canceller != null; }
        }

        public ColumnManager ColumnManager
        {
            get { return this.PropertyBag.GetAuto<ColumnManager>(); }
            set { this.PropertyBag.SetAuto(value); }
        }

        public ICommand OkCommand
        {
            get { return this._okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return this._cancelCommand; }
        }

        public ICommand FindCommand
        {
            get { return this._findCommand; }
        }

        public ICommand StopCommand
        {
            get { return this._stopCommand; }
        }

        /// <summary>
        /// Ends any search, then closes with false; CancelHandler passes true instead, so the two
        /// ways out stay distinguishable.
        /// </summary>
        public void OkHandler()
        {
            this.SearchFinished();
            this.Close(false);
        }

        public void CancelHandler()
        {
            this.SearchFinished();
            this.Close(true);
        }

        private void StopHandler()
        {
            this.SearchFinished();
        }

        private void FindNowHandler()
        {
            // Results of the previous search are discarded before the new one starts.
            this.Accounts.Clear();

            // Canceller must be set before the task starts, because SearchHandler drops every
            // batch that arrives while Canceller is null. The task gets this search's own one.
            var canceller = this.Canceller = new Canceller(true) { CanCancel = true };
            this.RunBackgroundTask(
                () => this.BackgroundResolve(this.QueryOperation, this.QueryText, canceller));
        }

        /// <summary>
        /// Runs off the UI thread. The operation string chosen in the view decides between a
        /// starts-with search that reports batches and a one-shot exact lookup of the text as a
        /// single name.
        /// </summary>
        private void BackgroundResolve(string operation, string text, Canceller canceller)
        {
            // An OperationCanceledException from either path is swallowed, so a stopped search
            // ends without an error.
            try
            {
                if (operation == Obrotro.Console.CommonControls.Properties.RemoteIdentityResources.AdvancedDialogView_Query_StartsWith)
                {
                    // Batches arrive through SearchHandler, and the canceller is passed along so
                    // the search can be stopped from the UI.
                    this.ActiveDirectoryService.SearchAccounts(
                        text,
                        this.LocationControlViewModel.EffectiveAccountType,
                        this.LocationControlViewModel.SelectedLocation,
                        this.SearchHandler,
                        canceller);
                }
                else
                {
                    // The exact lookup resolves the text under the effective account type; entries
                    // whose Account is null are dropped before display.
                    var results = 
                        this.ActiveDirectoryService.LookupAccounts(
                            this.LocationControlViewModel.EffectiveAccountType,
                            new[] { text });
                    if (results != null)
                    {
                        this.SearchHandler(results.Values.Select(r => r.Account).Where(a => a != null));
                    }

                    // An exact lookup completes in this one pass, so the search is ended here even
                    // when results were null or empty.
                    this.SearchFinished();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Receives each batch of results, possibly on a background thread.
        /// </summary>
        private void SearchHandler(IEnumerable<ADAccountModel> accounts)
        {
            // Re-enters itself on the dispatcher thread, so Accounts and Canceller are only
            // touched there.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Invoke(() => this.SearchHandler(accounts));
                return;
            }

            var canceller = this.Canceller;
            // A null Canceller means the search was stopped, cancelled or finished, so late
            // batches are ignored.
            if (canceller == null)
            {
                return;
            }

            // Each model is wrapped using the location control's fixed AccountType, not the
            // effective one.
            var vms = accounts.Select(m => new AccountViewModel(this.Container, m, this.LocationControlViewModel.AccountType))
                .ToList();
            // An empty batch ends the search: a search that reports one batch of 3 and then an
            // empty one leaves 3 accounts listed and re-enables Find.
            if (!vms.Any())
            {
                this.SearchFinished();
                return;
            }

            this.Accounts.AddRange(vms);
        }

        /// <summary>
        /// After the first call clears Canceller, later calls do nothing, so OK, Stop and a
        /// finishing search can all call it.
        /// </summary>
        private void SearchFinished()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Invoke(this.SearchFinished);
                return;
            }

            var canceller = this.Canceller;
            if (canceller != null)
            {
                // Cancelling signals the background search to stop; clearing the property then
                // flips InProgress and, through the registered handler, the command states.
                canceller.Cancel();
                this.Canceller = null;
            }
        }

        private void UpdateCommandState()
        {
            this._findCommand.CanExecute = !this.InProgress;
            this._stopCommand.CanExecute = this.InProgress;
            // Disabling the location control during a search also disables its own commands
            // through its IsEnabled handler.
            this.LocationControlViewModel.IsEnabled = !this.InProgress;
        }

        /// <summary>
        /// Hides the columns of the UserOrGroup group when the dialog lists computers, and shows
        /// them for any other account type.
        /// </summary>
        public void UpdateColumnVisibility()
        {
            var columnManager = this.ColumnManager;

            if (columnManager == null || columnManager.GroupedColumns == null)
            {
                return;
            }

            // Deferred through BeginInvoke so it runs after the current dispatcher work, using the
            // column manager captured above.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    foreach (var column in columnManager.GroupedColumns["UserOrGroup"])
                    {
                        column.IsDisplayed = this.LocationControlViewModel.AccountType != AccountType.Computer;
                    }
                }));
        }

        private IActiveDirectoryService ActiveDirectoryService
        {
            get
            {
                // Resolved from the container on every access.
                return this.Container.Resolve<IActiveDirectoryService>();
            }
        }
    }
}
