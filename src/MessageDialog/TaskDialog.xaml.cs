/*
 * Shows a task dialog: Show builds a TaskDialogViewModel from the title and model, binds it as
 * DataContext, and returns its Result after ShowDialog returns.
 */
namespace Obrotro.Console.CommonControls.MessageDialog
{
    public partial class TaskDialog : WindowBase
    {
        public TaskDialog()
        {
            NeedToUseShowWindow = false;
            CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
            InitializeComponent();
        }

        public static Services.TaskDialogTaskModel Show(Unity.IUnityContainer container, DialogHost.IDialogHost dialogHost, string title, Services.TaskDialogModel model)
        {
            var vm = new TaskDialogViewModel(container, title, model);
            var dlg = new TaskDialog { DataContext = vm };
            dialogHost.ShowDialog(dlg);
            return vm.Result;
        }
    }
}
