/*
 * View marked DataTemplated for AccountTypesDialogViewModel; its code only loads the XAML markup
 * and adds no behavior.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    /// <summary>
    /// Interaction logic for AccountTypesDialogView.xaml
    /// </summary>
    [DataTemplated(typeof(AccountTypesDialogViewModel))]
    public partial class AccountTypesDialogView : UserControl
    {
        public AccountTypesDialogView()
        {
            this.InitializeComponent();
        }
    }
}
