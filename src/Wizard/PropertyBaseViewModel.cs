using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Obrotro.Console.CommonControls.Commands;
using Unity;

namespace Obrotro.Console.CommonControls.Wizard
{
    /// <summary>
    /// A base view model that implements a simple dialog box. The interface is comprised of a
    /// single content area in which to place a wpf control and three buttons, for Cancel, Apply and Ok
    /// </summary>
    public abstract class PropertyBaseViewModel : PageContainerViewModel
    {
        private readonly SimpleCommand _cancelCommand;
        private readonly SimpleCommand _applyCommand;
        private readonly SimpleCommand _okCommand;

        protected PropertyBaseViewModel(IUnityContainer container, [Localizable(true)] string title)
            : this(container, title, false)
        {
        }

        protected PropertyBaseViewModel(IUnityContainer container)
            : this(container, null, false)
        {
        }

        protected PropertyBaseViewModel(IUnityContainer container, bool canCancelCommit)
            : this(container, null, canCancelCommit)
        {
        }

        protected PropertyBaseViewModel(IUnityContainer container, [Localizable(true)] string title, bool canCancelCommit)
            : base(container, title, canCancelCommit)
        {
            // Cancel closes without validation or commit. Apply commits and stays open, while Ok
            // commits and closes.
            _cancelCommand = NewSimpleCommand(() => OnRequestClose(true));
            _applyCommand = NewSimpleCommand(() => CommitInternal(false));
            _okCommand = NewSimpleCommand(() => CommitInternal(true));
            HasApplyButton = true;
        }

        /// <summary>
        /// Called once after the pages are built, so each page's IsApplyEnabled change re-evaluates
        /// the Apply button.
        /// </summary>
        protected override void PagesLoaded()
        {
            foreach (PageBaseViewModel childPage in Pages)
            {
                childPage.IsApplyEnabledChanged += (s, e) => UpdateApplyEnabled();
            }

            UpdateApplyEnabled();
            base.PagesLoaded();
        }

        private bool UpdateApplyEnabled()
        {
            bool applyEnabled = false;

            // With SupportsDisabledApplyButton false, Apply is always enabled. When it is true,
            // Apply is enabled only if at least one page has IsApplyEnabled.
            Invoke(() => applyEnabled = _applyCommand.CanExecute = SupportsDisabledApplyButton ? Pages.Any(p => p.IsApplyEnabled) : true);

            return applyEnabled;
        }

        /// <summary>
        /// Gets the cancel command that is bound to the cancel button
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Gets the apply command that is bound to the apply button
        /// </summary>
        public ICommand ApplyCommand
        {
            get { return _applyCommand; }
        }

        /// <summary>
        /// Gets the OK command that is bound to the OK button
        /// </summary>
        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// Lets derived dialogs enable or disable OK independently of Apply.
        /// </summary>
        protected bool OkCommandCanExecute { get { return _okCommand.CanExecute; } set { _okCommand.CanExecute = value; } }

        /// <summary>
        /// Gets a value indicating whether the apply button is available
        /// </summary>
        public bool HasApplyButton
        {
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }

        public bool SupportsDisabledApplyButton
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return PropertyBag.GetAuto<bool>(); }
            set { PropertyBag.SetAuto(value); }
        }
    }
}
