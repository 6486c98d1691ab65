/*
 * Abstract base for wizard page view models that keeps page position, visibility and
 * button-enabled flags in a property bag. A container binds the page once through
 * SetPageContainerViewModel, which subscribes to the container's current-index change. Each change
 * is copied into CurrentPageIndex, whose handler recomputes the current, completed and future
 * flags and then loads data if this page has become current. Changes to the button flags and to
 * combined visibility are re-raised as plain events. Internal entry points wrap the virtual hooks
 * for preparing, validating, committing and cleaning up, and check which thread they run on first:
 * off the dispatcher thread for preparing and validating, on it for UI validation, data loading
 * and cleanup.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Input;
using Unity;

namespace Obrotro.Console.CommonControls.Wizard
{
    /// <summary>
    /// Base class from which Wizard page view models derive.
    /// </summary>
    public abstract class PageBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Multiplier for PageIndentSize: an IndentLevel of 2 gives 2 * 10 = 20.
        /// </summary>
        private const int IndentSize = 10;

        #region Events

        /// <summary>
        /// Raised from the CombinedVisibility handler after OnVisibilityChanged has run, and still
        /// raised if that override threw.
        /// </summary>
        public event EventHandler CombinedVisibilityChanged;
        public event EventHandler IsBackEnabledChanged;
        public event EventHandler IsNextEnabledChanged;
        public event EventHandler IsApplyEnabledChanged;
        public event EventHandler IsCancelEnabledChanged;

        #endregion Events

        #region Constructor

        protected PageBaseViewModel(Unity.IUnityContainer container)
            : base(container)
        {
            // Stays -1 until SetPageContainerViewModel assigns the page its real position in the
            // container.
            this.PageIndex = -1;

            // Pages start cancellable, navigable, enabled and visible; IsApplyEnabled is not set
            // here.
            this.IsCancelEnabled = true;
            this.IsBackEnabled = true;
            this.IsNextEnabled = true;
            this.PageEnabled = true;
            this.IsVisible = true;
            this.IsVisibleViaWizard = true;

            // Flags are recomputed before data is loaded, so IsCurrentPage is already true when
            // LoadPageData runs; only the page whose index matches the new current index loads its
            // data.
            this.RegisterOnPropertyChangedHandler(() => CurrentPageIndex, () =>
                this.Invoke(
                    () =>
                    {
                        UpdatePageState();
                        if (this.CurrentPageIndex == this.PageIndex)
                        {
                            LoadPageDataInternal();
                        }
                    })
                );

            // The state flags compare PageIndex with CurrentPageIndex, so a change to either one
            // has to refresh them.
            this.RegisterOnPropertyChangedHandler(
                () => PageIndex,
                () => this.Invoke(UpdatePageState));

            // PageIndentSize is computed from IndentLevel, so the two are linked here.
            this.LinkDependentProperty(
                () => IndentLevel,
                () => PageIndentSize);

            // CombinedVisibility reads both IsVisible and IsVisibleViaWizard, so each of them is
            // linked to it.
            this.LinkDependentProperty(
                () => IsVisible,
                () => CombinedVisibility);

            this.LinkDependentProperty(
                () => IsVisibleViaWizard,
                () => CombinedVisibility);

            // Each enabled flag is also re-raised as its own event for listeners that use events
            // rather than property change handlers.
            this.RegisterOnPropertyChangedHandler(
                () => IsBackEnabled,
                () => FireEvent(this.IsBackEnabledChanged)
                );

            this.RegisterOnPropertyChangedHandler(
                () => IsNextEnabled,
                () => FireEvent(this.IsNextEnabledChanged)
                );

            this.RegisterOnPropertyChangedHandler(
                () => IsApplyEnabled,
                () => FireEvent(this.IsApplyEnabledChanged)
                );

            this.RegisterOnPropertyChangedHandler(
                () => IsCancelEnabled,
                () => FireEvent(this.IsCancelEnabledChanged)
                );

            this.RegisterOnPropertyChangedHandler(
                () => CombinedVisibility,
                () =>
                {
                    // An exception from the OnVisibilityChanged override is shown as an error
                    // message and not rethrown, so CombinedVisibilityChanged still fires.
                    try
                    {
                        this.Invoke(() => this.OnVisibilityChanged(this.CombinedVisibility));
                    }
                    catch (Exception ex)
                    {
                        this.ShowErrorMessage(ex);
                    }

                    FireEvent(this.CombinedVisibilityChanged);
                });

            this.ChangePageCommand = NewSimpleCommand(this.ChangePage);
        }

        #endregion

        #region Public Properties

        #region PageIndex

        public int PageIndex
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<int>(); }
            set { PropertyBag.SetAuto(value); }
        }

        #endregion PageIndex

        #region CurrentPageIndex

        public int CurrentPageIndex
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<int>(); }
            set { PropertyBag.SetAuto(value); }
        }

        #endregion CurrentPageIndex

        #region ChangePageCommand

        public ICommand ChangePageCommand { get; private set; }
        /// <summary>
        /// Clicks on a disabled page are ignored; otherwise the container is asked to move to this
        /// page.
        /// </summary>
        private void ChangePage()
        {
            if (this.PageEnabled)
            {
                this.PageContainerViewModel.MoveToPage(this);
            }
        }
        #endregion ChangePageCommand

        /// <summary>
        /// A page can be bound to a container only once; a second call throws. The handler is
        /// subscribed before PageIndex is set, and setting PageIndex recomputes the state flags
        /// against whatever CurrentPageIndex holds at that moment.
        /// </summary>
        internal void SetPageContainerViewModel(PageContainerViewModel pageContainerViewModel, int pageIndex)
        {
            if (pageContainerViewModel == null)
                throw new ArgumentNullException("pageContainerViewModel");
            if (this.PageContainerViewModel != null)
                throw new InvalidOperationException("SetPageContainerViewModel already called");

            this.PageContainerViewModel = pageContainerViewModel;
            this.PageContainerViewModel.CurrentPageIndexChanged += PageContainerCurrentPageIndexChanged;
            this.PageIndex = pageIndex;
        }

        /// <summary>
        /// Copies the container's index into this page, which starts the CurrentPageIndex handler
        /// registered in the constructor.
        /// </summary>
        private void PageContainerCurrentPageIndexChanged(object sender, EventArgs e)
        {
            this.CurrentPageIndex = this.PageContainerViewModel.CurrentPageIndex;
        }

        #region IndentLevel

        public int IndentLevel
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<int>(); }
            set { PropertyBag.SetAuto(value); }
        }

        #endregion IndentLevel

        #region IsVisible

        public bool IsVisible
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            protected set { PropertyBag.SetAuto(value); }
        }

        #endregion IsVisible

        #region IsVisibleViaWizard

        internal bool IsVisibleViaWizard
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        #endregion IsVisibleViaWizard

        #region CombinedVisibility

        /// <summary>
        /// True only when the page itself and the wizard both allow it to be shown.
        /// </summary>
        public bool CombinedVisibility { get { return this.IsVisible && this.IsVisibleViaWizard; } }

        #endregion CombinedVisibility

        #region PageIndentSize

        /// <summary>
        /// Derived value; for example IndentLevel 3 gives 30.
        /// </summary>
        public int PageIndentSize { get { return (this.IndentLevel * IndentSize); } }

        #endregion PageIndentSize

        #region IsCompletedPage
        public bool IsCompletedPage
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsCompletedPage

        #region IsFuturePage
        public bool IsFuturePage
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsFuturePage

        #region IsCurrentPage
        public bool IsCurrentPage
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsCurrentPage

        #region PageEnabled
        public bool PageEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion PageEnabled

        #region ValidationText
        /// <summary>
        /// This property can be set by the WizardViewModel to initialize the validation message text on the page.
        /// </summary>
        public string ValidationText
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<string>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion ValidationText

        #region IsBackEnabled
        public bool IsBackEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsBackEnabled

        #region IsNextEnabled
        public bool IsNextEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsNextEnabled

        #region IsCancelEnabled
        public bool IsCancelEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsCancelEnabled

        #region IsApplyEnabled
        public bool IsApplyEnabled
        {
            [DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
        #endregion IsApplyEnabled

        #region DisplayName
        /// <summary>
        /// This property is used for the actual display of the page.
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        public abstract string DisplayName { get; }
        #endregion DisplayName

        /// <summary>
        /// Null until SetPageContainerViewModel runs, so ChangePage and MoveNext depend on that
        /// call having been made.
        /// </summary>
        internal PageContainerViewModel PageContainerViewModel { get; private set; }
        #endregion Public Properties

        #region Virtual Methods
        /// <summary>
        /// By default this records a screen view with the analytics service under the page's
        /// runtime type name and returns null, meaning no errors.
        /// </summary>
        protected virtual UIErrorCollection PrepareToBeShown()
        {
            Container.Resolve<Obrotro.Console.Common.Services.IAnalyticsService>().ScreenView(this.GetType().ToString());
            return null;
        }

        /// <summary>
        /// Throws if called on the dispatcher thread; the preparation work must run off it.
        /// </summary>
        internal UIErrorCollection PrepareToBeShownInternal()
        {
            this.VerifyNotOnDispatcherThread();
            return PrepareToBeShown();
        }

        public virtual void LoadPageData()
        {
        }

        protected virtual void Commit()
        {
        }

        protected virtual UIErrorCollection ValidatePage()
        {
            return null;
        }

        protected virtual bool ShowValidationErrorsCustomUI()
        {
            return false;
        }

        /// <summary>
        /// Requires the dispatcher thread, unlike PerformValidation, which must run off it.
        /// </summary>
        internal bool PerformValidationOnUIThreadInternal()
        {
            this.Dispatcher.VerifyAccess();
            return ValidateOnUIThread();
        }

        protected virtual bool ValidateOnUIThread()
        {
            return true;
        }

        /// <summary>
        /// Off-thread validation; the default ValidatePage returns null, meaning no errors.
        /// </summary>
        public UIErrorCollection PerformValidation()
        {
            this.VerifyNotOnDispatcherThread();
            return ValidatePage();
        }

        public bool PresentValidationErrorsCustomUI()
        {
            return ShowValidationErrorsCustomUI();
        }

        /// <summary>
        /// This method gets called every time a wizard page is shown.
        /// </summary>
        public virtual void InitPage()
        {
        }
        #endregion Virtual Methods

        /// <summary>
        /// This method shows the next page (if applicable) from a page.
        /// </summary>
        protected void MoveNext()
        {
            // Has an effect only when the container is a WizardBaseViewModel; with any other
            // container nothing happens.
            if(this.PageContainerViewModel is WizardBaseViewModel wizardBaseViewModel)
            {
                wizardBaseViewModel.MoveNextCommand.Execute(null);
            }            
        }

        internal void CancelOperationsInternal(bool preventNewOperations)
        {
            CancelOperations(preventNewOperations);
        }
        internal void CleanUpResourcesInternal()
        {
            TraceMsg("CleanUpResourcesInternal()");

            // Throws unless called on the dispatcher thread, so overrides of CleanUpResources can
            // touch UI state.
            this.Dispatcher.VerifyAccess();
            CleanUpResources();
        }

        protected virtual void CleanUpResources()
        {
        }

        protected virtual void OnVisibilityChanged(bool newVisibility)
        {
        }

        /// <summary>
        /// The using block disposes the timer once LoadPageData returns, so the timed span covers
        /// the subclass's load and is labelled with the runtime type name.
        /// </summary>
        private void LoadPageDataInternal()
        {
            this.Dispatcher.VerifyAccess();

            TraceMsg("LoadPageData()");
            using (var uiTimer = new UIResponseTimer(this, String.Format(CultureInfo.InvariantCulture, "{0}.LoadPageData()", this.GetType())))
            {
                LoadPageData();
            }
        }

        /// <summary>
        /// Example: with PageIndex 2 and CurrentPageIndex 3 the page is completed, not current and
        /// not future. At most one of the three flags is true at a time.
        /// </summary>
        private void UpdatePageState()
        {
            IsCurrentPage = CurrentPageIndex == PageIndex;
            IsCompletedPage = PageIndex < CurrentPageIndex;
            IsFuturePage = PageIndex > CurrentPageIndex;
        }

        /// <summary>
        /// An exception from Commit is shown in an error dialog and swallowed, so the caller
        /// carries on as if the commit had finished.
        /// </summary>
        internal void InternalCommit()
        {
            try
            {
                Commit();
            }
            catch (Exception e)
            {
                this.MessageDialog.ShowError(this.DialogHost, e);
            }
        }
    }
}
