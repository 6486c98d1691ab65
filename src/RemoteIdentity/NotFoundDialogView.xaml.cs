/*
 * View for NotFoundDialogViewModel through DataTemplated; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{

    [DataTemplated(typeof(NotFoundDialogViewModel))]
    public partial class NotFoundDialogView : UserControl
    {
        public NotFoundDialogView()
        {
            this.InitializeComponent();
        }
    }
}
