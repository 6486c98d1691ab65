/*
 * Points the control's default style key at its own type, so a theme style targeting it supplies
 * its look.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class NodeStatusBarControl : ContentControl
    {
        static NodeStatusBarControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NodeStatusBarControl), new FrameworkPropertyMetadata(typeof(NodeStatusBarControl)));
        }
    }
}
