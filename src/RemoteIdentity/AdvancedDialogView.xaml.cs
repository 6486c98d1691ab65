/*
 * View for AdvancedDialogViewModel that gives each newly set view model its results grid's column
 * manager.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    /// <summary>
    /// Interaction logic for AdvancedDialogView.xaml
    /// </summary>
    [DataTemplated(typeof(AdvancedDialogViewModel))]
    public partial class AdvancedDialogView : UserControl
    {
        public AdvancedDialogView()
        {
            this.InitializeComponent();

            // Throws if the new data context is null or not an AdvancedDialogViewModel.
            this.DataContextChanged += (s, e) => ((AdvancedDialogViewModel) this.DataContext).ColumnManager = this.ResultsGridView.ColumnManager;
        }
    }
}
