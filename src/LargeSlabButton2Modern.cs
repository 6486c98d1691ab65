/*
 * A Button subclass with MainText, SupplementalText and an AdditionalContent slot, each null by
 * default and stored as a dependency property without a change callback. It has the two text
 * properties that LargeSlabButton also has, but not Icon or ButtonStyle, and the two classes
 * register their properties separately. The static constructor sets the default style key to this
 * type, so a style keyed by LargeSlabButton2Modern supplies its look.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class LargeSlabButton2Modern : Button
    {
        public static readonly DependencyProperty MainTextProperty =
            DependencyProperty.Register("MainText",
                typeof(string),
                typeof(LargeSlabButton2Modern),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty SupplementalTextProperty =
            DependencyProperty.Register("SupplementalText",
                typeof(string),
                typeof(LargeSlabButton2Modern),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Typed object, so it accepts strings, elements or other content. The getter returns it
        /// without a cast.
        /// </summary>
        public static readonly DependencyProperty AdditionalContentProperty =
            DependencyProperty.Register("AdditionalContent",
                typeof(object),
                typeof(LargeSlabButton2Modern),
                new UIPropertyMetadata(null));  

        static LargeSlabButton2Modern()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LargeSlabButton2Modern),
                new FrameworkPropertyMetadata(typeof(LargeSlabButton2Modern)));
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

        public object AdditionalContent
        {
            get { return GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }
    }
}
