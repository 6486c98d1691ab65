/*
 * Defines a templated divider whose only setting is an Orientation dependency property, which
 * defaults to Horizontal. Its whole appearance comes from the default style keyed on its own type,
 * which the static constructor selects.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    public class SlabButtonDividerControl : Control
    {
        #region Properties

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(SlabButtonDividerControl),
            new UIPropertyMetadata(Orientation.Horizontal));

        #endregion

        static SlabButtonDividerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SlabButtonDividerControl),
                new FrameworkPropertyMetadata(typeof(SlabButtonDividerControl)));
        }

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue, so bindings skip it.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }
    }
}
