using System;

namespace Obrotro.Console.CommonControls.Wizard.View
{
    /// <summary>
    /// A specialized subclass of <see cref="WizardWindow"/> using the SummaryBox layout with
    /// three content areas for Instructions, Page Work, and Summary Generation.
    /// CommonWizard maps back/next/summary/help buttons to the default wizard flow page navigation/summary/help file path.
    /// </summary>
    public partial class CommonWizardWindow : WizardWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CommonWizardWindow(WizardBaseViewModel viewModel)
        {
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            InitializeComponent();
            // The wizard view model becomes the data context for the navigation buttons and pages.
            this.DataContext = viewModel;
        }

        /// <summary>
        /// OnSourceInitialized
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var screenRect = GetAvailableScreenArea();

            // A window that fits the available screen area is moved so it lies fully inside that
            // area. A larger window cannot fit, so only its top edge is pulled down to 0 to keep
            // the title bar reachable.
            if ((Width <= screenRect.Width) && (Height <= screenRect.Height))
            {
                Top = GetPositionToStayInScreenVertical(screenRect);
                Left = GetPositionToStayInScreenHorizontal(screenRect);
            }
            else if (Top < 0.0)
            {
                Top = 0.0;
            }
        }
    }
}
