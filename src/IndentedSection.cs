/*
 * A ContentControl that exposes two dependency properties for a style or template to use:
 * IsIndented, which defaults to true, and SectionType, which defaults to
 * IndentedSectionType.StandardIndent. The static constructor sets the default style key to this
 * type, so its own style is looked up instead of the ContentControl one. Neither property has a
 * change callback, so the class runs no code when they change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class IndentedSection : ContentControl
    {
        public static readonly DependencyProperty IsIndentedProperty =
            DependencyProperty.Register("IsIndented",
                    typeof(bool),
                    typeof(IndentedSection),
                    new UIPropertyMetadata(true));

        public static readonly DependencyProperty SectionTypeProperty =
            DependencyProperty.Register("SectionType",
                typeof(IndentedSectionType),
                typeof(IndentedSection),
                new UIPropertyMetadata(IndentedSectionType.StandardIndent));

        static IndentedSection()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IndentedSection),
                    new FrameworkPropertyMetadata(typeof(IndentedSection)));
        }

        public bool IsIndented
        {
            get { return (bool)GetValue(IsIndentedProperty); }
            set { SetValue(IsIndentedProperty, value); }
        }

        public IndentedSectionType SectionType
        {
            get { return (IndentedSectionType)GetValue(SectionTypeProperty); }
            set { SetValue(SectionTypeProperty, value); }
        }
    }
}
