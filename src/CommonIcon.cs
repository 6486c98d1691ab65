/*
 * Defines an icon control that gets its look from a default style, which the static constructor's
 * style-key override selects. It has two dependency properties, the icon kind (default Message)
 * and an outline color (default Transparent), each with a CLR wrapper so they can be bound and
 * styled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obrotro.Console.CommonControls.Services;

namespace Obrotro.Console.CommonControls
{
	public class CommonIcon : Control
	{
		static CommonIcon()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CommonIcon), new FrameworkPropertyMetadata(typeof(CommonIcon)));
		}

		public static readonly DependencyProperty IconTypeProperty = DependencyProperty.Register("IconType", typeof(MessageDialogIcon), typeof(CommonIcon), new PropertyMetadata(MessageDialogIcon.Message));
		public static readonly DependencyProperty OutlineColorProperty = DependencyProperty.Register("OutlineColor", typeof(Color), typeof(CommonIcon), new UIPropertyMetadata(Colors.Transparent));

		public MessageDialogIcon IconType
		{
			set { this.SetValue(IconTypeProperty, value); }
			get { return (MessageDialogIcon)this.GetValue(IconTypeProperty); }
		}

		public Color OutlineColor
		{
			set { this.SetValue(OutlineColorProperty, value); }
			get { return (Color)this.GetValue(OutlineColorProperty); }
		}
	}
}
