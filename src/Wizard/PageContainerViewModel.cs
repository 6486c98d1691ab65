using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Unity;
using System;
using System.Collections.Generic;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Properties;
using Obrotro.Console.CommonControls.Services;
namespace Obrotro.Console.CommonControls.Wizard
{
    /// <summary>
    /// This class represents a container for pages. It can be used for writing wizards, property windows, etc.
    /// When using the container, you must derive a class from PageContainerViewModel. 
    /// In this class override the CreatePages() method and return a list of pages you want to show in the wizard.
    /// </summary>
    public abstract class PageContainerViewModel : WindowBaseViewModel
    {
        /// <summary>
        /// Built once on first access to Pages and never rebuilt afterwards.
        /// </summary>
        private ReadOnlyCollection<PageBaseViewModel> _pages;
        /// <summary>
        /// Chooses which PerformCommit overload is handed to the commit progress view model, and so
        /// whether a Canceller reaches Commit.
        /// </summary>
        private readonly bool _canCancelCommit;

        /// <summary>
        /// Creates the pages shown in this container.
        /// </summary>
        protected abstract IEnumerable<PageBaseViewModel> CreatePages();

        public event EventHandler CurrentPageIndexChanged;

        protected PageContainerViewModel(IUnityContainer container, string title)
            : this(container, title, false)
        {
        }

        protected PageContainerViewModel(IUnityContainer container, string title, bool canCancelCommit)
            : base(container, title)
        {
            PageContainerEnabled = true;

            // Raise the CurrentPageIndexChanged whenever CurrentPageIndex changes
            this.RegisterOnPropertyChangedHandler(() => CurrentPageIndex, 
                                                  () =>
                                                  {
                                                      // CurrentPage and IsOnLastPage are computed from
                                                      // CurrentPageIndex, so bindings need these
                                                      // notifications whenever the index changes.
                                                      OnPropertyChanged(() => CurrentPage);
                                                      OnPropertyChanged(() => IsOnLastPage);
                                                      FireEvent(CurrentPageIndexChanged);
                                                  });

            this.Loaded += PageContainerViewModelLoaded;

            _canCancelCommit = canCancelCommit;
        }

        private void PageContainerViewModelLoaded(object sender, EventArgs e)
        {
            // The starting page may have become hidden since initialisation, so move to the next
            // visible page before loading its data.
            if (!CurrentPage.CombinedVisibility)
            {
                CurrentPageIndex = GetNextPageIndex();
            }

            CurrentPage.LoadPageData();
        }


        /// <summary>
        /// Sealed so derived classes hook in through InitWizardOnBackgroundThread. The order is
        /// derived init, then page creation, then InitPage on every page, then preparing the
        /// starting page.
        /// </summary>
        protected sealed override void OnInitOnBackgroundThread()
        {
            InitWizardOnBackgroundThread();

            // EnsurePagesCreated calls Dispatcher.VerifyAccess, which throws off the UI thread, so
            // it is not called directly from this background method.
            InvokeUntimedWithoutExceptionHandling(EnsurePagesCreated);

            // The pages already exist here, so the Pages getter returns at once and skips the
            // UI-thread check.
            foreach (var page in Pages)
            {
                page.InitPage();
            }

            // Determine the starting page
            if (!CurrentPage.CombinedVisibility)
            {
                // If the first page is hidden, start on the next visible one.
                // PrepareToBeShownInternal then runs for whichever page ended up current.
                CurrentPageIndex = GetNextPageIndex();
            }

            CurrentPage.PrepareToBeShownInternal();
        }
 
        /// <summary>
        /// Selecting a page sets the index directly. Unlike MoveToPage, no validation or progress
        /// window runs on this path.
        /// </summary>
        private void PageIsSelectedChanged(object sender, EventArgs e)
        {
            var page = (PageBaseViewModel)sender;
            if (page.IsSelected)
            {
                CurrentPageIndex = page.PageIndex;
            }
        }

        private void PageVisibilityChanged(object sender, EventArgs e)
        {
            var page = (PageBaseViewModel)sender;
            // Only hiding the current page moves the index forward. Hiding any other page leaves
            // it unchanged.
            if (!page.CombinedVisibility && CurrentPageIndex == page.PageIndex)
            {
                CurrentPageIndex = GetNextPageIndex();
            }
        }

        /// <summary>
        /// Indicates whether we are currently showing the last visible page.
        /// </summary>
        public bool IsOnLastPage
        {
            get
            {
                // Only pages after the current one count. Example: with 4 pages, current index 1,
                // and pages 2 and 3 hidden, this returns true.
                for (int i = CurrentPageIndex + 1; i < Pages.Count; i++)
                {
                    if (Pages[i].CombinedVisibility)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Indicates the currently displayed page.
        /// </summary>
        public PageBaseViewModel CurrentPage
        {
            get
            {
                return Pages[CurrentPageIndex];
            }
        }

        /// <summary>
        /// Displays the page whose index is obtained by invoking newPageIndex. Performs validation 
        /// of the current page before moving to the new page. If the validation fails, the navigation
        /// is aborted and the user is informed about the validation error.
        /// </summary>
        /// <param name="newPageIndex">The function that returns the new page's index.</param>
        /// <remarks>
        /// This method must be called on the UI thread.
        /// </remarks>
        protected void ValidateAndMoveToPage(Func<int> newPageIndex)
        {
            // The UI-thread check runs first. If it returns false, nothing else runs and no
            // progress window is shown.
            if (!CurrentPage.PerformValidationOnUIThreadInternal())
            {
                TraceMsg("PerformValidationOnUIThreadInternal() returned false");
                return;
            }

            // Set inside the progress callback and read once the window returns.
            // PreviewShowPageInternal throws on the dispatcher thread, so the callback must run
            // off it.
            UIErrorCollection errors = null;

            IsBusy = true;
            // The steps are: validate the current page, preview the target, then prepare the
            // target. The first non-empty error collection stops the chain. Exceptions are turned
            // into errors so they are shown rather than thrown.
            Container.Resolve<IMessageDialog>().ShowProgressWindow(DialogHost, () =>
            {
                try
                {
                    errors = CurrentPage.PerformValidation();
                    if (null != errors && errors.Count > 0)
                    {
                        return;                        
                    }

                    // newPageIndex is called here and again when the index is set, so it must
                    // return the same value both times.
                    var newPage = Pages[newPageIndex()];
                    errors = PreviewShowPageInternal(newPage);

                    if (null != errors && errors.Count > 0)
                    {
                        return;
                    }

                    errors = newPage.PrepareToBeShownInternal();
                }
                catch (Exception ex)
                {
                    errors = new UIErrorCollection(ex);
                }
            });
            IsBusy = false;

            if (null != errors && errors.Count > 0)
            {
               
                // The index has not changed yet, so errors go to the page being left. Its custom
                // UI takes precedence, and the default dialog is used only when it returns false.
                if (CurrentPage.PresentValidationErrorsCustomUI())
                {
                    TraceMsg("Finished execution of {0}.ShowCustomValidationErrorMessage().", CurrentPage.DisplayName);
                }
                else
                {
                    TraceMsg("{0}.ShowCustomValidationErrorMessage() returned False. Proceeding with default error handling.", CurrentPage.DisplayName);
                    ShowErrorMessages(errors);
                }
            }
            else
            {
                // The index moves only when all three steps produced no errors.
                CurrentPageIndex = newPageIndex();
            }
        }

        public bool IsBusy
        {
            get { return PropertyBag.GetAuto<bool>(); }
            private set { PropertyBag.SetAuto(value); }
        }

        /// <summary>
        /// Executes the validation of the current page and of this container. The first errors found are returned.
        /// </summary>
        /// <returns>errors if the validation failed, null otherwise</returns>
        /// <remarks>This method must NOT be called on the UI thread because it can take a long time.</remarks>
        protected UIErrorCollection DoValidation()
        {
            // Current page errors take precedence, and the container's Validate runs only when the
            // page has none. An empty collection is returned as null.
            if (Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must not be called from the UI thread");
            }

            UIErrorCollection errors = CurrentPage.PerformValidation();
            if (null != errors && errors.Count > 0)
            {
                return errors;
            }

            errors = PerformValidation();

            if (null != errors && errors.Count > 0)
            {
                return errors;
            }
            
            return null;
        }

        /// <summary>
        /// Handles the closing of the container when the user clicks Ok button. This method does simple validation
        /// and finally, it invokes the Commit method.
        /// </summary>
        protected void CommitInternal(bool exitAfterCommit)
        {
            // An Ok with commit errors still closes unless validation failed. An Apply with errors
            // keeps Apply enabled so it can be retried.
            if (!CurrentPage.PerformValidationOnUIThreadInternal())
            {
                TraceMsg("PerformValidationOnUIThreadInternal() returned false");
                return;
            }

            var viewModel = CreateCommitProgressViewModelInternal();
            this.MessageDialog.ShowProgressWindow(DialogHost, viewModel);

            bool haveErrorMessages = null != viewModel.Errors && viewModel.Errors.Any();
            if (haveErrorMessages)
            {
                ShowErrorMessages(viewModel.Errors);
            }

            if (viewModel.FailedValidation)
            {
                return;
            }

            if (exitAfterCommit)
            {
                Close(false);
            }
            else
            {
                if (!haveErrorMessages)
                {
                    // Don't allow to changes for the next commit if we did not fail!
                    foreach (var page in Pages)
                    {
                        // Apply stays disabled on every page until a page sets IsApplyEnabled
                        // again.
                        page.IsApplyEnabled = false;
                    }
                }
            }
        }

        private CommitProgressViewModel CreateCommitProgressViewModelInternal()
        {
            var viewModel = CreateCommitProgressViewModel();

            if (_canCancelCommit)
            {
                viewModel.SetCommitOperation((progressReporter, canceller) => { return this.PerformCommit(progressReporter, canceller); });
            }
            else
            {
                viewModel.SetCommitOperation((progressReporter) => { return this.PerformCommit(progressReporter); });
            }

            // DoValidation throws on the UI thread, so the progress view model has to run it
            // elsewhere.
            viewModel.SetValidateOperation(this.DoValidation);

            return viewModel;
        }

        /// <summary>
        /// Creates the CommitProgressViewModel using current settings. Provides a
        /// hook for subclassing this view model.
        /// </summary>
        protected virtual CommitProgressViewModel CreateCommitProgressViewModel()
        {
            // Whatever this returns still gets its commit and validate operations set by
            // CreateCommitProgressViewModelInternal.
            return new CommitProgressViewModel(Container, CommitWindowTitle);
        }

        /// <summary>
        /// The title of the displayed commit progress window
        /// </summary>
        protected virtual string CommitWindowTitle
        {
            get
            {
                return CommonResources.GenericProgressOperation_GenericProgressOperation_PleaseWait;
            }
        }

        /// <summary>
        /// Executed when the container is Ok'ed. It is possible to reject changes if we are not satisfied with the supplied values.
        /// </summary>
        /// <returns>errors if validation failed, null otherwise.</returns>
        /// <remarks>This method must NOT be called on the UI thread because it can take a long time.</remarks>
        private UIErrorCollection PerformValidation()
        {
            if (Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("PerformValidation must not be called on the Dispatcher thread");
            }

            return Validate();
        }

        /// <summary>
        /// Implementors wishing to do model level validation, override this
        /// </summary>
        protected virtual UIErrorCollection Validate()
        {
            return null;
        }

        private void CommitPages()
        {
            foreach (var page in Pages)
            {
                page.InternalCommit();
            }
        }

        /// <summary>
        /// Performs the commit of all model level UI changes of all the pages contained within this container before calling
        /// the more specialised Commit method
        /// </summary>
        /// <param name="progressReporter">Instance used to report progress</param>
        /// <returns>Any errors encountered during the commit.</returns>
        private UIErrorCollection PerformCommit(IProgressReporter progressReporter, Canceller canceller)
        {
            // Pages commit in list order before the container's Commit sees the model.
            CommitPages();

            return Commit(progressReporter, canceller);
        }

        private UIErrorCollection PerformCommit(IProgressReporter progressReporter)
        {
            CommitPages();

            return Commit(progressReporter);
        }

        protected virtual UIErrorCollection Commit(IProgressReporter progressReporter)
        {
            // Forwards with a null canceller, so overriding only the two-argument Commit covers
            // both modes. That override must accept a null canceller.
            return Commit(progressReporter, null);
        }

        /// <summary>
        /// Implementors wishing to do model level commits, override this
        /// </summary>
        /// <param name="progressReporter">Instance used to report progress</param>
        protected virtual UIErrorCollection Commit(IProgressReporter progressReporter, Canceller canceller)
        {
            return null;
        }

        /// <summary>
        /// This method is called on a background thread right after validation of the current page but before
        /// showing the new page.
        /// </summary>
        /// <remarks>
        /// Implementers may do some long computation here because a progress window is shown.
        /// </remarks>
        protected virtual UIErrorCollection PreviewShowPage(PageBaseViewModel page)
        {
            return null;
        }

        private UIErrorCollection PreviewShowPageInternal(PageBaseViewModel page)
        {
            if (Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("PreviewShowPageInternal must not be called on the Dispatcher thread");
            }

            return PreviewShowPage(page);
        }

        /// <summary>
        /// Gets the pages contained in the page container
        /// </summary>
        public ReadOnlyCollection<PageBaseViewModel> Pages
        {
            get
            {
                // Builds the pages lazily, so the first access must be on the UI thread.
                EnsurePagesCreated();
                return _pages;
            }
        }

        private void EnsurePagesCreated()
        {
            if (_pages != null)
            {
                return;
            }

            Dispatcher.VerifyAccess();   // We are the page collection parent. We don't have to do anything special to make 
                                         // this collection thread safe because it must be accessed on the UI thread only.

            var tmpPages = new List<PageBaseViewModel>();
            var newPages = CreatePages();

            if (newPages == null)
            {
                throw new InvalidOperationException("CreatePages returned null");
            }

            TraceMsg("Adding pages to {0}:", this);
            int index = 0;
            foreach (var page in newPages)
            {
                TraceMsg("PageAdded: {0} - {1}", page, index);
                tmpPages.Add(page);
                page.IsSelectedChanged += PageIsSelectedChanged;
                page.CombinedVisibilityChanged += PageVisibilityChanged;
                // The index equals the page's position in Pages. PageIsSelectedChanged and
                // MoveToPage rely on PageIndex matching CurrentPageIndex.
                page.SetPageContainerViewModel(this, index);
                index++;
            }

            // Assigned before PagesLoaded so that Pages used inside that hook returns this
            // collection instead of building again.
            _pages = new ReadOnlyCollection<PageBaseViewModel>(tmpPages);

            if (tmpPages.Count < 1)
            {
                throw new InvalidOperationException("CreatePages returned an empty list of pages");
            }

            // Runs once, after every page has its handlers and index.
            PagesLoaded();
        }

        protected virtual void PagesLoaded()
        {
        }

        /// <summary>
        /// The number of the currently visible page.
        /// </summary>
        public int CurrentPageIndex
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<int>(); }
            set { PropertyBag.SetAuto(value); }
        }

        protected virtual void InitWizardOnBackgroundThread()
        {
        }

        /// <summary>
        /// Determines whether PageContainer is on/off state.
        /// </summary>
        public bool PageContainerEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        ~PageContainerViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// On the last page, or when every later page is hidden, this returns the current index
        /// unchanged. Example: with 3 pages, current index 0, and page 1 hidden, the result is 2.
        /// </summary>
        protected int GetNextPageIndex()
        {
            var index = CurrentPageIndex;
            if (index < (Pages.Count - 1))
            {
                do
                {
                    index++;
                } while (index < Pages.Count && !Pages[index].CombinedVisibility);
            }
            return index < Pages.Count ? index : CurrentPageIndex;
        }

        /// <summary>
        /// On the first page this returns 0 unchanged. Hidden pages are skipped going backwards.
        /// </summary>
        protected int GetBackPageIndex()
        {
            var index = CurrentPageIndex;
            if (index > 0)
            {
                do
                {
                    index--;
                } while (!Pages[index].CombinedVisibility);
            }
            return index;
        }

        internal void MoveToPage(PageBaseViewModel pageBaseViewModel)
        {
            // Moving to the current page does nothing. Any other target goes through validation
            // and the progress window.
            if (pageBaseViewModel.PageIndex != CurrentPageIndex)
            {
                ValidateAndMoveToPage(() => pageBaseViewModel.PageIndex);
            }
        }

        protected override void OnCancelOperations(bool preventNewOperations)
        {
            foreach (var page in this.Pages)
            {
                page.CancelOperationsInternal(preventNewOperations);
            }
        }

        protected override void CleanUpResources()
        {
            foreach (var page in this.Pages)
            {
                page.CleanUpResourcesInternal();
            }
        }
        public void SetPageIsVisible(PageBaseViewModel page, bool isVisible)
        {
            // A page not yet attached to any container is accepted. Only a page attached to
            // another container is rejected.
            if (page.PageContainerViewModel != null && page.PageContainerViewModel != this)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "The page ({0}) is registered with a different PageContainerViewModel", page.GetType()));
            }

            page.IsVisibleViaWizard = isVisible;
        }	

        public bool GetPageIsVisible(PageBaseViewModel page)
        {
            if (page.PageContainerViewModel != null && page.PageContainerViewModel != this)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "The page ({0}) is registered with a different PageContainerViewModel", page.GetType()));
            }

            return page.IsVisibleViaWizard;
        }	
    }

}
