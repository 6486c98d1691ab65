/*
 * Drives a dialog where names typed into AccountNames are resolved against the directory, and the
 * resolved models are handed back through Accounts. OK and Check Names both go through CheckNames,
 * which raises PrepareResolution, runs the per-name lookup inside a progress window, then raises
 * AccountNamesResolved. Each name is searched on a background task while the checking thread waits
 * on an event, and missing or ambiguous names are settled through follow-up dialogs. The Advanced
 * button instead merges the selection from a separate search dialog, and HaveText gates both OK
 * and Check Names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Services;
using Obrotro.Console.CommonControls.Commands;
using Obrotro.Console.CommonControls.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    public sealed class AccountPickerDialogViewModel : WindowBaseViewModel
    {
        private readonly SimpleCommand _okCommand;
        private readonly SimpleCommand _checkNamesCommand;

        /// <summary>
        /// Fixed at construction, it picks the title and the label text. It also decides whether
        /// several entries are an error, and whether a missing name gets the not-found dialog or
        /// just an error message.
        /// </summary>
        private readonly bool _allowMultiple;

        public AccountPickerDialogViewModel(IUnityContainer container, AccountType accountType, bool allowMultiple)
            :
            base(container)
        {
            _allowMultiple = allowMultiple;

            LocationControlViewModel = new LocationControlViewModel(container, accountType, allowMultiple);
            _okCommand = NewSimpleCommand(OkHandler);
            _checkNamesCommand = NewSimpleCommand(CheckNamesHandler);

            // Must come after LocationControlViewModel is created, because PickWindowTitle
            // switches on its AccountType.
            WindowTitle = PickWindowTitle();
            // Cancel closes with isCanceled set to true, while OK closes only through OkHandler
            // after a successful check.
            CustomButtons = new[]
            {
                new DialogContentControlCustomButton
                {
                    IsCancel = false,
                    Pressed = NewSimpleCommand(AdvancedHandler),
                    Text = RemoteIdentityResources.AccountPickerDialogView_Button_Advanced
                },

                new DialogContentControlCustomButton
                {
                    IsCancel = false,
                    IsDefault = true,
                    Pressed = _okCommand,
                    Text = ControlResources.Button_OK
                },

                new DialogContentControlCustomButton
                {
                    IsCancel = true,
                    Pressed = NewSimpleCommand(() =>
                    {
                        Close(isCanceled : true);
                    }),
                    Text = ControlResources.Button_Cancel
                }
            };
            AccountNames = new ObservableCollection<AccountViewModel>();

            // The handler keeps both commands in step with later HaveText changes; the direct call
            // sets their initial state from the current value.
            RegisterOnPropertyChangedHandler(() => HaveText, UpdateCommandState);
            UpdateCommandState();
        }

        public IList<ADAccountModel> Accounts
        {
            // Builds a new list on each read, in AccountNames order, holding only entries that
            // carry a resolved model; unresolved text entries are left out.
            get { return AccountNames.Where(vm => vm.Model != null).Select(vm => vm.Model).ToList(); }
        }

        public LocationControlViewModel LocationControlViewModel { get; private set; }

        internal ObservableCollection<AccountViewModel> AccountNames { get; private set; }

        public IEnumerable<DialogContentControlCustomButton> CustomButtons { get; private set; }

        public ICommand CheckNamesCommand
        {
            get { return _checkNamesCommand; }
        }

        public String AccountNamesLabel
        {
            get { return _allowMultiple ? RemoteIdentityResources.AccountPickerDialogView_Label_ObjectNames : RemoteIdentityResources.AccountPickerDialogView_Label_ObjectName; }
        }

        /// <summary>
        /// Nothing in this class sets it; its only use here is enabling OK and Check Names through
        /// UpdateCommandState.
        /// </summary>
        public bool HaveText
        {
            get { return PropertyBag.GetAuto<bool>("HaveText"); }
            set { PropertyBag.SetAuto(value, "HaveText"); }
        }

        /// <summary>
        /// Raised just before AccountNames is resolved or extended; AccountNamesResolved is raised
        /// right after the list is replaced or extended, on both the check path and the Advanced
        /// path.
        /// </summary>
        public event EventHandler PrepareResolution;
        public event EventHandler AccountNamesResolved;

        #region Event Handlers
        private void OkHandler()
        {
            // The dialog stays open if any name failed, was discarded or was cancelled. It also
            // stays open when nothing resolved at all; for example, text of only ";;" splits into
            // no names, so the check passes with zero accounts.
            if (!CheckNames() || !Accounts.Any())
            {
                return;
            }

            Close();
        }

        private void CheckNamesHandler()
        {
            CheckNames();
        }

        private void AdvancedHandler()
        {
            var advancedViewModel = new AdvancedDialogViewModel(Container, LocationControlViewModel, _allowMultiple, WindowTitle);
            if (Show(advancedViewModel))
            {
                // The names typed since the last Check Names are read from the view first.
                OnPrepareResolution();
                // Except relies on AccountViewModel.Equals, so an account already listed (same Sid
                // when resolved, same text when not) is not added twice.
                AccountNames.AddRange(advancedViewModel.SelectedAccounts.Except(AccountNames));
                OnAccountNamesResolved();
            }
        }
        #endregion

        private bool CheckNames()
        {
            // Stays false unless the progress callback assigns it.
            var rtn = false;
            OnPrepareResolution();
            // The lookup runs inside the progress window, and its result comes back through the
            // closure.
            MessageDialog.ShowProgressWindow(DialogHost, (p, c) => rtn = CheckNames(p, c));
            OnAccountNamesResolved();
            return rtn;
        }

        private bool CheckNames(IProgressReporter progressReporter, Canceller canceller)
        {
            canceller.CanCancel = true;
            var hadProblem = false;
            var newAccounts = new List<AccountViewModel>();

            if (!_allowMultiple)
            {
                // In single-select mode more than one entry means several names were given; they
                // are kept as separate unresolved entries, an error is shown, and nothing is resolved.
                var hasMultiple = AccountNames.Count > 1;
                if (hasMultiple)
                {
                    ShowErrorMessage(RemoteIdentityResources.AccountPickerDialogViewModel_Error_SingleSelect);
                    // Each entry is split on ';' and trimmed, so one entry "a; b" becomes two
                    // entries "a" and "b". Entries rebuilt here carry no model.
                    newAccounts = (from entry in AccountNames
                                   from account in entry.AccountName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                   let trimmed = account.Trim()
                                   where !String.IsNullOrEmpty(trimmed)
                                   select new AccountViewModel(Container, trimmed))
                        .ToList();
                    Invoke(() => AccountNames.ClearAndAddRange(newAccounts));
                    return false;
                }
            }

            // Entries are handled in order; once a name fails, every later entry is kept as
            // unresolved text without being searched.
            foreach (var entry in AccountNames)
            {
                // Already resolved entries are kept as they are and are not searched again.
                if (entry.Model != null)
                {
                    newAccounts.Add(entry);
                    continue;
                }

                // Splitting on ';' lets one typed entry hold several names; blanks from ";;" or
                // trailing separators are dropped.
                var names = entry.AccountName.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => !String.IsNullOrEmpty(s)).ToList();
                if (hadProblem)
                {
                    newAccounts.AddRange(names.Select(remainder => new AccountViewModel(Container, remainder)));
                    continue;
                }

                // Holds the names already dealt with: each resolved name, and a name the user
                // removed in the not-found dialog. After a failure, names not in this list are put
                // back as text.
                var discards = new List<string>();
                foreach (var name in names)
                {
                    bool discard;
                    IEnumerable<AccountViewModel> resolved = ResolveAccountName(name, progressReporter, canceller, out discard);
                    // A null result covers cancelling, a missing name and a closed choice dialog;
                    // an empty list is treated the same.
                    if ((resolved == null) || !resolved.Any() || canceller.Canceled)
                    {
                        hadProblem = true;
                        // A discarded name is added so it is dropped from the list instead of
                        // being kept as text.
                        if (!discard)
                        {
                            break;
                        }
                        discards.Add(name);

                        break;
                    }

                    // Except is set-based, so accounts already collected from earlier names or
                    // entries are skipped, as are duplicates inside this result.
                    resolved = resolved.Except(newAccounts);
                    discards.Add(name);
                    newAccounts.AddRange(resolved);
                }

                if (hadProblem)
                {
                    // Example: in the entry "ann; bob; cy", bob is not found. Ann's account is
                    // already collected and discards is {ann}, so bob and cy come back as two
                    // unresolved entries. Had bob been discarded, only cy would.
                    newAccounts.AddRange(names.Except(discards).Select(remainder => new AccountViewModel(Container, remainder)));
                }
            }
            canceller.Cancel();

            // The whole list is replaced through Invoke, as is every collection change and dialog
            // made during the check.
            Invoke(() => AccountNames.ClearAndAddRange(newAccounts));
            // False when any name failed, was discarded or the check was cancelled.
            return !hadProblem;
        }

        /// <summary>
        /// Returns the accounts for one name, or null when the search was cancelled, found nothing
        /// or the choice dialog was closed. discard reports that the user chose to drop the name in
        /// the not-found dialog.
        /// </summary>
        private IList<AccountViewModel> ResolveAccountName(string name, IProgressReporter progressReporter, Canceller canceller, out bool discard)
        {
            discard = false;

            progressReporter.DescriptionContents = RemoteIdentityResources.AccountPickerDialogViewModel_ProgressDescription(name);
            var results = new ObservableCollection<AccountViewModel>();
            // The calling thread blocks on this event until BackgroundResolve signals that the
            // search finished, failed or was cancelled.
            var resetEvent = new ManualResetEvent(false);
            RunBackgroundTask(() => BackgroundResolve(name, canceller, resetEvent, results));

            resetEvent.WaitOne();
            if (canceller.Canceled)
            {
                return null;
            }

            switch (results.Count)
            {
                case 0:
                    // Single-select only reports the miss; multi-select shows the not-found
                    // dialog, where the user can edit the name or discard it.
                    if (!_allowMultiple)
                    {
                        ShowErrorMessage(RemoteIdentityResources.AccountPickerDialogViewModel_Error_NoMatch(LocationControlViewModel.EffectiveAccountTypeText, name));
                    }
                    else
                    {
                        NotFoundDialogViewModel notFoundViewModel = null;
                        var dialogResult = false;
                        Invoke(() =>
                        {
                            notFoundViewModel = new NotFoundDialogViewModel(Container, LocationControlViewModel, name);
                            dialogResult = Show(notFoundViewModel);
                        });
                        if (dialogResult)
                        {
                            if (!notFoundViewModel.DiscardAccount)
                            {
                                // The edited name is searched from the start, so it can again hit
                                // zero, one or several matches; discard comes from that call.
                                return ResolveAccountName(notFoundViewModel.AccountName, progressReporter, canceller, out discard);
                            }
                            discard = true;
                        }
                    }
                    return null;

                case 1:
                    // Exactly one match is taken without asking.
                    return results;
            }

            // Two or more matches: the user picks from them, and a closed dialog counts as no
            // result.
            MultipleFoundDialogViewModel multipleFoundViewModel = null;
            var result = false;

            Invoke(() =>
            {
                multipleFoundViewModel = new MultipleFoundDialogViewModel(Container, name, _allowMultiple, results);
                result = Show(multipleFoundViewModel);
            });
            return !result ? null : multipleFoundViewModel.SelectedAccounts;
        }

        /// <summary>
        /// Signals waitHandle from the completion callback and again in finally, so the waiting
        /// ResolveAccountName is released even if the search is cancelled or throws. A
        /// ManualResetEvent tolerates the second Set, and exceptions other than cancellation still
        /// propagate after the signal.
        /// </summary>
        private void BackgroundResolve(string name, Canceller canceller, EventWaitHandle waitHandle, IList<AccountViewModel> results)
        {
            try
            {
                // Location and type are read at search time, so changes made in the location
                // control apply to the next name searched.
                var location = LocationControlViewModel.SelectedLocation;
                var type = LocationControlViewModel.EffectiveAccountType;
                ActiveDirectoryService.SearchAccounts(name, type, location, 
                    models =>
                    {
                        // Each model is wrapped with the searched type, which the entry later uses
                        // for its icon and display name.
                        Invoke(() => results.AddRange(models.Select(m => new AccountViewModel(Container, m, type))));
                        waitHandle.Set();
                    }, canceller);
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            finally
            {
                waitHandle.Set();
            }
        }

        /// <summary>
        /// Chooses a plural or a singular title by _allowMultiple and the account type; any other
        /// AccountType value reaches the throw.
        /// </summary>
        private string PickWindowTitle()
        {
            if (_allowMultiple)
            {
                switch (LocationControlViewModel.AccountType)
                {
                    case AccountType.Computer:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectComputers;

                    case AccountType.User:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectUsers;

                    case AccountType.Group:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectGroups;

                    case AccountType.UserOrGroup:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectUsersGroups;
                }
            }
            else
            {
                switch (LocationControlViewModel.AccountType)
                {
                    case AccountType.Computer:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectComputer;

                    case AccountType.User:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectUser;

                    case AccountType.Group:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectGroup;

                    case AccountType.UserOrGroup:
                        return RemoteIdentityResources.AccountPickerDialogViewModel_Title_SelectUserGroup;
                }
            }
            throw new InvalidOperationException();
        }

        private void UpdateCommandState()
        {
            _okCommand.CanExecute = HaveText;
            _checkNamesCommand.CanExecute = HaveText;
        }

        #region Helpers

        private void OnAccountNamesResolved()
        {
            if (AccountNamesResolved != null)
            {
                AccountNamesResolved(this, EventArgs.Empty);
            }
        }

        private void OnPrepareResolution()
        {
            if (PrepareResolution != null)
            {
                PrepareResolution(this, EventArgs.Empty);
            }
        }

        private IActiveDirectoryService ActiveDirectoryService
        {
            // Resolved from the container on every use rather than held in a field.
            get { return Container.Resolve<IActiveDirectoryService>(); }
        }

        #endregion
    }
}
