using System;
using System.Windows;
using Obrotro.Console.Common;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Helpers for the library's own XAML components.
    /// </summary>
    internal static class CommonControlsHelper
    {
        /// <summary>
        /// Loads the component's compiled XAML from the assembly of anchorType through a full pack
        /// URI, then sets contentLoaded so that the generated InitializeComponent does nothing. The
        /// XAML path follows the class's namespace below the assembly name, e.g.
        /// MessageDialog/MessageDialog.xaml.
        /// </summary>
        public static void SafeInitializeComponent(ref bool contentLoaded, Type anchorType, object component)
        {
            if (contentLoaded)
            {
                return;
            }

            contentLoaded = true;

            // A class derived in another assembly has no XAML of its own: use the library's class.
            var componentType = component.GetType();
            while (componentType.Assembly != anchorType.Assembly)
            {
                componentType = componentType.BaseType;
            }

            var rootNamespace = anchorType.Assembly.GetName().Name + ".";
            var xamlPath = componentType.FullName.Substring(rootNamespace.Length).Replace('.', '/') + ".xaml";
            var uri = new Uri(PackUriHelpers.GetPackUriDllReference(anchorType) + ";component/" + xamlPath, UriKind.Relative);
            Application.LoadComponent(component, uri);
        }
    }
}
