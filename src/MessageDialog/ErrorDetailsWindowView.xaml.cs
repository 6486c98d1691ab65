/*
 * Code-behind for the view that the DataTemplated attribute pairs with
 * ErrorDetailsWindowViewModel; its constructor calls the helper's initializer before
 * InitializeComponent.
 */
using System.Windows;

namespace Obrotro.Console.CommonControls.MessageDialog
{
	/// <summary>
	/// Interaction logic for ErrorDetailsWindowView.xaml
	/// </summary>
	[DataTemplated(typeof(ErrorDetailsWindowViewModel))]
	public partial class ErrorDetailsWindowView
	{
		public ErrorDetailsWindowView()
		{
			CommonControlsHelper.SafeInitializeComponent(ref _contentLoaded, typeof(CommonControlsHelper), this);
			InitializeComponent();
		}
	}
}
