using Obrotro.Console.Common.Services;
using Unity;

namespace Obrotro.Console.CommonControls.Wizard
{
    /// <summary>
    /// Base view model for sub pages. It reports each display of the sub page as a screen view
    /// and offers hooks for validation and for being shown or hidden.
    /// </summary>

    public abstract class SubpageViewModel : ViewModelBase
    {
        protected SubpageViewModel(IUnityContainer container)
            : base(container)
        {
        }

        public bool IsNextEnabled
        {
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }

        }

        /// <summary>
        /// This method is called to validate the page before moving to the next page.
        /// Found errors are added to the given collection.
        /// </summary>
        protected virtual void ValidatePage(UIErrorCollection errors)
        {
        }

        /// <summary>
        /// This method is called on the UI thread prior to leaving the current page.
        /// If the method returns false, the page stays unchanged.
        /// </summary>
        protected virtual bool ValidateOnUIThread()
        {
            return true;
        }

        /// <summary>
        /// Method is called when the page is shown to the user.
        /// </summary>
        protected virtual void OnShown()
        {

        }

        /// <summary>
        /// Method is called when the page is hidden from the user.
        /// </summary>
        protected virtual void OnHidden()
        {
             
        }

        /// <summary>
        /// Exceptions from OnHidden are shown to the user instead of propagating. OnShown has no
        /// such guard.
        /// </summary>
        internal void InternalOnHidden()
        {
            try
            {
                OnHidden();
            }

            catch (System.Exception ex)
            {
                ShowErrorMessage(ex);
            }
        }


        internal void InternalOnShown()
        {
            // The screen view is recorded under the full type name before OnShown runs, so it is
            // recorded even if OnShown throws.
            Container.Resolve<IAnalyticsService>().ScreenView(GetType().ToString());
            OnShown();
        }


        /// <summary>
        /// The caller owns the collection, and ValidatePage only adds to it.
        /// </summary>
        internal void InternalValidatePage(UIErrorCollection errors)
        {
            ValidatePage(errors);
        }

        internal bool InternalValidateOnUIThread()
        {
            return ValidateOnUIThread();
        }
    }
}
