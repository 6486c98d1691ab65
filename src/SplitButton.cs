/*
 * Defines a Button subclass styled by a default style keyed on its own type, plus an attached
 * ButtonType property. SplitButtonContainer sets ButtonType on its items to First, Central or Last
 * by position, so a style can shape each button by where it sits.
 */
using Obrotro.Console.Chrome;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A custom class to wrap the buttons in the container with
    /// ObrotroSlabButtonStyle.
    /// </summary>
    public class SplitButton : Button
    {
        /// <summary>
        /// The property is registered as attached, so it can be set on any DependencyObject and not
        /// only on a SplitButton. Unset objects read as First.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty =
            DependencyProperty.RegisterAttached("ButtonType", typeof(SplitButtonType),
            typeof(SplitButton),
            new UIPropertyMetadata(SplitButtonType.First));

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton),
                new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public static SplitButtonType GetButtonType(DependencyObject obj)
        {
            return (SplitButtonType)obj.GetValue(ButtonTypeProperty);
        }

        public static void SetButtonType(DependencyObject obj, SplitButtonType value)
        {
            obj.SetValue(ButtonTypeProperty, value);
        }
    }
}
