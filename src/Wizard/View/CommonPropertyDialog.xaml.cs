/*
 * Loads the dialog's XAML content and then binds the given property view model to it as the data
 * context.
 */
namespace Obrotro.Console.CommonControls.Wizard.View
{
    public partial class CommonPropertyDialog : PropertyPageWindow
    {
        public CommonPropertyDialog(PropertyBaseViewModel viewModel)
        {
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
