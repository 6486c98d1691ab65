using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A TabControl that asks its TabValidator before it leaves the selected tab, and goes back to
    /// that tab when the validator refuses.
    /// </summary>
    public class ObrotroTabControl : TabControl
    {
        /// <summary>
        /// Null by default, so every tab change is allowed.
        /// </summary>
        public static readonly DependencyProperty TabValidatorProperty =
            DependencyProperty.Register("TabValidator",
                typeof(ITabValidator),
                typeof(ObrotroTabControl),
                new UIPropertyMetadata(null));

        private bool _revertingSelection;

        /// <summary>
        /// Gets or sets the validator asked before the selected tab changes.
        /// </summary>
        public ITabValidator TabValidator
        {
            get { return (ITabValidator)GetValue(TabValidatorProperty); }
            set { SetValue(TabValidatorProperty, value); }
        }

        /// <summary>
        /// Restores the tab that was left when the validator refuses the change.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!_revertingSelection && TabValidator != null && e.RemovedItems.Count == 1 && e.AddedItems.Count == 1
                && !TabValidator.ValidateTab(this, new TabValidationEventArgs()))
            {
                _revertingSelection = true;
                try
                {
                    SelectedItem = e.RemovedItems[0];
                }
                finally
                {
                    _revertingSelection = false;
                }

                return;
            }

            base.OnSelectionChanged(e);
        }
    }
}
