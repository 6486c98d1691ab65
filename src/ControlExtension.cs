using System.Windows;
using Obrotro.Console.Chrome;

namespace Obrotro.Console.CommonControls
{
	/// <summary>
	/// Attached appearance settings that any element can set and pass down to its child elements.
	/// </summary>
	public static class ControlExtension
	{
		// Mark DependencyProperty as inheritable, so that child controls can inherit this value through logical tree lookups.
		public static readonly DependencyProperty VisualStyleProperty =
		DependencyProperty.RegisterAttached("VisualStyle", typeof(VisualStyle), typeof(ControlExtension),
		new FrameworkPropertyMetadata(VisualStyle.NotSet, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns VisualStyle.NotSet when neither the element nor any ancestor sets a value.
		/// </summary>
		public static VisualStyle GetVisualStyle(DependencyObject obj)
		{
			return (VisualStyle)obj.GetValue(VisualStyleProperty);
		}

		public static void SetVisualStyle(DependencyObject obj, VisualStyle value)
		{
			obj.SetValue(VisualStyleProperty, value);
		}

		// Mark DependencyProperty as inheritable, so that child controls can inherit this value through logical tree lookups.
		public static readonly DependencyProperty ColorSchemeProperty =
			DependencyProperty.RegisterAttached("ColorScheme", typeof(ColorScheme), typeof(ControlExtension),
				new FrameworkPropertyMetadata(ColorScheme.NotSet, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns ColorScheme.NotSet when neither the element nor any ancestor sets a value.
		/// </summary>
		public static ColorScheme GetColorScheme(DependencyObject obj)
		{
			return (ColorScheme)obj.GetValue(ColorSchemeProperty);
		}

		public static void SetColorScheme(DependencyObject obj, ColorScheme value)
		{
			obj.SetValue(ColorSchemeProperty, value);
		}
	}
}
