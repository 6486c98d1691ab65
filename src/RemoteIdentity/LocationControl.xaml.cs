/*
 * View for LocationControlViewModel, matched through DataTemplated; the constructor only loads its
 * XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{

    [DataTemplated(typeof(LocationControlViewModel))]
    public partial class LocationControl : UserControl
    {
        public LocationControl()
        {
            this.InitializeComponent();
        }
    }
}
