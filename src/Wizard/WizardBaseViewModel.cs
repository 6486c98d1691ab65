using Obrotro.Console.Common.Properties;
using Obrotro.Console.CommonControls.SummaryBoxControl;
using Unity;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Obrotro.Console.CommonControls.Wizard
{
    /// <summary>
    /// A Wizard contains a set of pages.  This is the base clas.  For most implementations you
    /// will want to use <see cref="CommonWizardWindow"/>, however you can also implement your own
    /// navigation buttons, or combine your pages with other content or a condensed wizard that
    /// displays two or more pages at a time.  For the very advanced users, more complex wizards could
    /// provide branching by having tasks navigate to specific pages by index or even instance.  Tasks
    /// to determine if they must actually run, and then decide to skip them accordingly.
    /// </summary>
    /// <remarks>
    /// UI templates for this class are in /wizard/View/CommonWizardWindow.xaml
    /// CommonWizard is also used by /wizard/View/CommonPropertyDialog.xaml, which is constructed
    /// by passing in <see cref="PropertyBaseViewModel"/> instead of <see cref="WizardBaseViewModel"/>
    /// into the constructor.  The CommonPropertyDialog uses the Apply/OK/Cancel buttons instead of
    /// Finish, and the T6 overlay user experience.  Although these classes derive from
    /// <see cref="WizardBaseViewModel"/>, much of the wizard functionality is not present if the
    /// derived class is <see cref="PropertyBaseViewModel"/>.  Stick with <see cref="CommonWizardWindow"/>
    /// if you don't need any specialized behavior
    /// </remarks>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Intentional: Length of parent constructors.", "S107")]
    public abstract class WizardBaseViewModel : PageContainerViewModel, ISummaryProvider
    {
        #region Constructor
        /// <summary>
        /// Create a new instance of WizardBaseViewModel.
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="container">An unity container for instantiating new instances.</param>
        protected WizardBaseViewModel(IUnityContainer container, [Localizable(true)]string title) :
            this(container, title, false)
        {
        }

        /// <summary>
        /// Create a new instance of WizardBaseViewModel.
        /// </summary>
        /// <param name="container">An unity container for instantiating new instances.</param>
        protected WizardBaseViewModel(IUnityContainer container) :
            this(container, null, false)
        {
        }

        /// <summary>
        /// Create a new instance of WizardBaseViewModel.
        /// </summary>
        /// <param name="canCancelCommit">Indicates whether this instance can be cancelled on commit process</param>
        /// <param name="container">An unity container for instantiating new instances.</param>
        protected WizardBaseViewModel(IUnityContainer container, bool canCancelCommit) :
            this(container, null, canCancelCommit)
        {
        }

        /// <summary>
        /// Create a new instance of WizardBaseViewModel.
        /// </summary>
        /// <param name="container">An unity container for instantiating new instances.</param>
        /// <param name="title">Title</param>
        /// <param name="canCancelCommit">Indicates whether this instance can be cancelled on commit process</param>
        protected WizardBaseViewModel(IUnityContainer container, [Localizable(true)] string title, bool canCancelCommit) :
            base(container, title, canCancelCommit)
        {
            // Default caption. Derived classes can replace it through the protected setter.
            FinishButtonText = CommonResources.Wizard_FinishButtonDefaultText;

            MovePreviousCommand = NewSimpleCommand(MoveToPreviousPage);
            MoveNextCommand = NewSimpleCommand(MoveToNextPage);
            FinishCommand = NewSimpleCommand(FinishWizard);
            CancelCommand = NewSimpleCommand(CancelWizard);

            // Keeps the cached button flags in step when the last-page state or the current page
            // index changes.
            this.RegisterOnPropertyChangedHandler(() => IsOnLastPage, UpdateNavigationButtonsState);
            CurrentPageIndexChanged += (s, e) => UpdateNavigationButtonsState();

            // The wizard window's summary box is rebuilt from the pages when the window opens and
            // on every later change of the current page.
            Summary = new SummaryBoxViewModel(container);
            Summary.SummaryUpdateRequest += (s, e) => GenerateSummary(Summary);
            Loaded += (s, e) => Summary.UpdateSummary();
            CurrentPageIndexChanged += (s, e) => { if (IsVisible) Invoke(Summary.UpdateSummary); };
        }

        #endregion

        #region ISummaryProvider members
        /// <summary>
        /// The summary shown in the wizard window, filled by GenerateSummary.
        /// </summary>
        public SummaryBoxViewModel Summary { get; private set; }

        /// <summary>
        /// Builds the summary from visible pages only, in page order. The before and after hooks
        /// run for every visible page, even one that adds nothing itself. A null summary throws.
        /// </summary>
        public void GenerateSummary(SummaryBoxViewModel summaryViewModel)
        {
            if (summaryViewModel == null)
            {
                throw new ArgumentNullException(nameof(summaryViewModel));
            }

            foreach (var page in from page in Pages
                                 where page.CombinedVisibility
                                 select page)
            {
                BeforePageSummaryGeneration(summaryViewModel, page);

                if (page is ISummaryProvider provider)
                {
                    provider.GenerateSummary(summaryViewModel);
                }

                AfterPageSummaryGeneration(summaryViewModel, page);
            }
        }

        /// <summary>
        /// Hook that runs before each visible page adds to the summary. The default does nothing.
        /// </summary>
        protected virtual void BeforePageSummaryGeneration(SummaryBoxViewModel summaryViewModel, PageBaseViewModel page)
        {
        }

        /// <summary>
        /// Hook that runs after each visible page adds to the summary. The default does nothing.
        /// </summary>
        protected virtual void AfterPageSummaryGeneration(SummaryBoxViewModel summaryViewModel, PageBaseViewModel page)
        {
        }

        #endregion

        #region Cancel Command

        /// <summary>
        /// Command for cancelling the wizard.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Holds a cached value that UpdateNavigationButtonsState sets from the current page.
        /// </summary>
        public bool CanCancelWizard
        {
            get
            {
                return PropertyBag.GetAuto<bool>();
            }
            set
            {
                PropertyBag.SetAuto(value);
            }
        }


        private bool GetWizardCancelable()
        {
            return (CurrentPage != null && CurrentPage.IsCancelEnabled);
        }

        private void CancelWizard()
        {
            TraceMsg("Wizard:CancelWizard()");
            OnRequestClose(true);
        }

        #endregion

        #region Move Previous Command

        /// <summary>
        /// Command for moving to the previous page.
        /// </summary>
        public ICommand MovePreviousCommand { get; private set; }
        
        public bool CanMoveToPreviousPage
        {
            get
            {
                return PropertyBag.GetAuto<bool>();
            }
            set
            {
                PropertyBag.SetAuto(value);
            }
        }

        /// <summary>
        /// Back is allowed only if the current page permits it and an earlier page is visible. With
        /// no current page, only the visibility scan decides. Example: at index 3 with pages 1 and
        /// 2 hidden and page 0 visible, the result is true. At index 0 it is always false.
        /// </summary>
        private bool GetCanMoveToPreviousPage()
        {
            if (CurrentPage != null && !CurrentPage.IsBackEnabled)
            {
                return false;
            }
            
            for (var index = CurrentPageIndex - 1; index >= 0; index--)
            {
                if (Pages[index].CombinedVisibility)
                {
                    return true;
                }
            }

            return false;
        }

        private void MoveToPreviousPage()
        {
            TraceMsg("Wizard:MoveToPreviousPage()");
            
            // Tests the cached flag again, so a call while Back is disabled does nothing.
            if (!CanMoveToPreviousPage)
            {
                return;
            }

            CurrentPageIndex = GetBackPageIndex();
        }

        #endregion

        #region Move Next Command

        /// <summary>
        /// Command for moving to the next page.
        /// </summary>
        public ICommand MoveNextCommand { get; private set; }

        public bool CanMoveToNextPage
        {
            get
            {
                return PropertyBag.GetAuto<bool>();
            }
            set
            {
                PropertyBag.SetAuto(value);
            }
        }

        /// <summary>
        /// Unlike Back, this checks only the current page's flag and not whether a later visible
        /// page exists.
        /// </summary>
        private bool GetCanMoveToNextPage()
        {
            return (CurrentPage != null && CurrentPage.IsNextEnabled); 
        }

        private void MoveToNextPage()
        {
            TraceMsg("Wizard:MoveToNextPage()");
            
            if (!CanMoveToNextPage)
            {
                return;
            }

            // Pages are validated only when moving forward. Moving back skips validation.
            ValidateAndMoveToPage(GetNextPageIndex);
        }

        public Visibility NextVisible
        {
            get
            {
                return PropertyBag.GetAuto<Visibility>();
            }
            set
            {
                PropertyBag.SetAuto(value);
            }
        }

        #endregion

        #region Finish Command

        public string FinishButtonText
        {
            get
            {
                return PropertyBag.GetAuto<string>();
            }
            protected set
            {
                PropertyBag.SetAuto(value);
            }
        }

        /// <summary>
        /// Command for finishing the wizard.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        private void FinishWizard()
        {
            TraceMsg("Wizard:FinishWizard()");

            // Commit runs only when validation returns true. Otherwise the wizard stays open on
            // its current page.
            if (!PerformValidationOnUIThreadInternal())
            {
                return;
            }

            CommitInternal(true);
        }

        internal bool PerformValidationOnUIThreadInternal()
        {
            // Throws when called from a thread other than the one that owns the dispatcher, so
            // ValidateOnUIThread always runs on the UI thread.
            Dispatcher.VerifyAccess();
            return ValidateOnUIThread();
        }

        /// <summary>
        /// For perform the validation on UI thread before finish action is starting
        /// </summary>
        protected virtual bool ValidateOnUIThread() => true;

        public Visibility FinishVisible
        {
            get
            {
                return PropertyBag.GetAuto<Visibility>();
            }
            set
            {
                PropertyBag.SetAuto(value);
            }
        }
        #endregion

        #region Pages methods

        protected override void PagesLoaded()
        {
            foreach (var page in Pages)
            {
                // Lets a page turn its own buttons on or off after loading.
                page.IsBackEnabledChanged += PageIsBackEnabledChanged;
                page.IsNextEnabledChanged += PageIsNextEnabledChanged;
                page.IsCancelEnabledChanged += PageIsCancelEnabledChanged;
            }

            // Button state is computed once before the base class finishes loading the pages.
            UpdateNavigationButtonsState();
            base.PagesLoaded();
        }

        private void PageIsCancelEnabledChanged(object sender, EventArgs e)
        {
            PageButtonEnabledChanged(sender);
        }

        private void PageIsBackEnabledChanged(object sender, EventArgs e)
        {
            PageButtonEnabledChanged(sender);
        }

        private void PageIsNextEnabledChanged(object sender, EventArgs e)
        {
            PageButtonEnabledChanged(sender);
        }

        private void PageButtonEnabledChanged(object sender)
        {
            var page = sender as PageBaseViewModel;

            // The sender must be a page. Any other sender throws.
            if (!(sender is PageBaseViewModel))
            {
                throw new InvalidOperationException("Must be called for a PageBaseViewModel");
            }

            // Only the current page's flags feed the button state, so changes raised by other
            // pages are ignored.
            if (page.IsCurrentPage)
            {
                UpdateNavigationButtonsState();
            }
        }

        private void UpdateNavigationButtonsState()
        {
            CanMoveToPreviousPage = GetCanMoveToPreviousPage();
            CanMoveToNextPage = GetCanMoveToNextPage();
            CanCancelWizard = GetWizardCancelable();

            // Handle the button visibility
            FinishVisible = IsOnLastPage ? Visibility.Visible : Visibility.Collapsed;
            // Next and Finish are mutually exclusive. Finish replaces Next on the last page.
            NextVisible = !IsOnLastPage ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
