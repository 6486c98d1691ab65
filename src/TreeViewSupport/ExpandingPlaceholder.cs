using Unity;

namespace Obrotro.Console.CommonControls.TreeViewSupport
{
    // Represents the loading icon to be shown when the population of the children has happened.
    public sealed class ExpandingPlaceholder : TreeItemViewModel
    {
        public ExpandingPlaceholder(IUnityContainer container)
            : base(container)
        {
        } 
    }
}
