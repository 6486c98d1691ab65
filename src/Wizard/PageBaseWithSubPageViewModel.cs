/*
 * Wizard page that hosts one swappable subpage and folds it into its own life cycle. ChangeSubpage
 * hides the old subpage, then shows the new one at once inside a progress window if this page is
 * current; otherwise it flags the show for the next PrepareToBeShown. Validation adds the
 * subpage's errors and UI-thread check to the base results, and Next follows the subpage's
 * IsNextEnabled.
 */
namespace Obrotro.Console.CommonControls.Wizard
{
    public abstract class PageBaseWithSubpageViewModel : PageBaseViewModel
    {
        /// <summary>
        /// Set when a subpage is assigned while this page is not current, so its show is deferred
        /// until the page is prepared.
        /// </summary>
        private bool _propagateOnShown;

        protected PageBaseWithSubpageViewModel(Unity.IUnityContainer container) : base(container)
        {
            RegisterOnPropertyChangedHandler(()=>Subpage.IsNextEnabled, SubPageNextEnabledChanged);
        }

        protected void ChangeSubpage(SubpageViewModel page)
        {
            Dispatcher.VerifyAccess();

            // Assigning the same subpage again does nothing, which avoids hiding and reshowing it.
            if (page == Subpage)
                return;

            if (Subpage != null)
            {
                Subpage.InternalOnHidden();
            }

            Subpage = page;
            // Cleared first so that a show still pending for a replaced subpage never fires.
            _propagateOnShown = false;

            if (Subpage != null)
            {
                if (IsCurrentPage)
                {
                    MessageDialog.ShowProgressWindow(DialogHost, Subpage.InternalOnShown);
                    return;
                }

                _propagateOnShown = true;
            }
        }

        protected override UIErrorCollection PrepareToBeShown()
        {
            if (_propagateOnShown)
            {
                _propagateOnShown = false;
                if (Subpage != null)
                {
                    Subpage.InternalOnShown();
                }
            }

            return base.PrepareToBeShown();
        }

        protected override UIErrorCollection ValidatePage()
        {
            var uiErrors = base.ValidatePage();
            if (Subpage != null)
            {
                // The base may return null, so a collection is created here; whenever a subpage
                // exists, the result is never null.
                if (uiErrors == null)
                    uiErrors = new UIErrorCollection();

                Subpage.InternalValidatePage(uiErrors);
            }

            return uiErrors;
        }

        protected override bool ValidateOnUIThread()
        {
            if (!base.ValidateOnUIThread())
                return false;

            return Subpage == null || Subpage.InternalValidateOnUIThread();
        }

        public SubpageViewModel Subpage
        {
            get { return PropertyBag.GetAuto<SubpageViewModel>(); }
            private set { PropertyBag.SetAuto(value); }
        }

        private void SubPageNextEnabledChanged()
        {
            // Without a subpage, Next is enabled.
            IsNextEnabled = Subpage == null ? true : Subpage.IsNextEnabled;
        }
    }
}
