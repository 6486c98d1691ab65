/*
 * Base window for property-page dialogs that adds a bindable ApplyButtonAvailable flag, which is
 * true unless a binding, style or setter changes it.
 */
using System.Windows;

namespace Obrotro.Console.CommonControls.Wizard.View
{
    public abstract class PropertyPageWindow : PageContainerWindow
    {
        public static readonly DependencyProperty ApplyButtonAvailableProperty =
            DependencyProperty.Register("ApplyButtonAvailable", typeof(bool), typeof(PropertyPageWindow),
            new UIPropertyMetadata(true));

        protected PropertyPageWindow()
        {
        }

        /// <summary>
        /// Goes through the dependency property, so the getter returns whatever a binding, style or
        /// SetValue last set.
        /// </summary>
        public bool ApplyButtonAvailable
        {
            get
            {
                return (bool)GetValue(ApplyButtonAvailableProperty);
            }
            set
            {
                SetValue(ApplyButtonAvailableProperty, value);
            }
        }
    }
}
