namespace Obrotro.Console.CommonControls.Wizard.View
{
    /// <summary>
    /// A Wizard contains optional wizard buttons (Back, Next, and optional Cancel), and designated
    /// areas for insertion of instructions, page content, and summary.  The location for page content
    /// used to be its own area, and templates that place it other places in the window are still supported and
    /// used extensively for anyone who wants to have a three column dialog box.
    /// </summary>
    public abstract class WizardWindow : PageContainerWindow
    {
        /// <summary>
        /// Protected, so only derived wizard windows such as CommonWizardWindow can be constructed.
        /// </summary>
        protected WizardWindow()
        {
        }
    }
}
