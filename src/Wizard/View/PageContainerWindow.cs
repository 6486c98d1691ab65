using System.Windows;

namespace Obrotro.Console.CommonControls.Wizard.View
{
    /// <summary>
    /// A window base class designed to allow viewing pages one at a time
    /// like a wizard or a single page at a time (property dialog). 
    /// </summary>
    public abstract class PageContainerWindow : WindowBase
    {
        /// <summary>
        /// Protected, so only derived windows such as wizards and property dialogs can be created.
        /// </summary>
        protected PageContainerWindow()
        {
        }
    }
}
