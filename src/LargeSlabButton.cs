/*
 * A Button subclass that carries a main text, a supplemental text, an icon and a style choice as
 * dependency properties. The static constructor points the default style key at this type, so a
 * style keyed by LargeSlabButton is looked up for its template. Click and Command behaviour come
 * from Button. The added properties have no change callbacks, so setting them runs no code here.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class LargeSlabButton : Button
    {
        public static readonly DependencyProperty MainTextProperty =
            DependencyProperty.Register("MainText",
                typeof(string),
                typeof(LargeSlabButton),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Null by default, like MainText. Neither text falls back to the other.
        /// </summary>
        public static readonly DependencyProperty SupplementalTextProperty =
            DependencyProperty.Register("SupplementalText",
                typeof(string),
                typeof(LargeSlabButton),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to LargeSlabButtonStyle.PrimaryComponent. It has the same name as the
        /// ButtonStyle on FrontPageButton but a different enum type. The two registrations do not
        /// clash because their owner types differ.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle",
                typeof(LargeSlabButtonStyle),
                typeof(LargeSlabButton),
                new UIPropertyMetadata(LargeSlabButtonStyle.PrimaryComponent));                   

        /// <summary>
        /// Typed object, so it accepts any content, and the getter returns it without a cast.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon",
                typeof(object),
                typeof(LargeSlabButton),
                new UIPropertyMetadata(null));

        static LargeSlabButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LargeSlabButton),
                new FrameworkPropertyMetadata(typeof(LargeSlabButton)));
        }

        public string MainText
        {
            get { return (string)GetValue(MainTextProperty); }
            set { SetValue(MainTextProperty, value); }
        }

        public string SupplementalText
        {
            get { return (string)GetValue(SupplementalTextProperty); }
            set { SetValue(SupplementalTextProperty, value); }
        }

        public LargeSlabButtonStyle ButtonStyle
        {
            get { return (LargeSlabButtonStyle)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
