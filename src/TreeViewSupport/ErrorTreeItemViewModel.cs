using Obrotro.Console.CommonControls.Properties;
using Unity;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    // This class represents the error message when any error occurred while the views are being populated. 
    public class ErrorTreeItemViewModel : TreeItemViewModel
    {
        /// <summary>
        /// A null or empty message falls back to the generic resource text, so the error item never
        /// shows blank.
        /// </summary>
        public ErrorTreeItemViewModel(IUnityContainer container, string message)
            : base(container)
        {
            ErrorMessage = string.IsNullOrEmpty(message)
                ? ControlResources.TreeNode_Error
                : message;
        }

        public string ErrorMessage { get; private set; }
    }
}
