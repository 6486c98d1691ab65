/*
 * View for MultipleFoundDialogViewModel, matched through DataTemplated; the constructor only loads
 * its XAML.
 */
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{

    [DataTemplated(typeof(MultipleFoundDialogViewModel))]
    public partial class MultipleFoundDialogView : UserControl
    {
        public MultipleFoundDialogView()
        {
            this.InitializeComponent();
        }
    }
}
