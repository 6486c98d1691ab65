/*
 * View for LocationDialogViewModel; it copies the tree's selected item into the view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{

    [DataTemplated(typeof(LocationDialogViewModel))]
    public partial class LocationDialogView : UserControl
    {
        public LocationDialogView()
        {
            this.InitializeComponent();
        }

        public void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var viewModel = (LocationDialogViewModel)this.DataContext;
            // The direct DataContext cast throws for any other context type. The as cast stores
            // null when the selection is not a LocationTreeItemViewModel.
            viewModel.SelectedTreeItem = e.NewValue as LocationTreeItemViewModel;
        }
    }
}
