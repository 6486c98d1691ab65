using System.Windows;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A class to provide extended properties to the TabControl.
    /// </summary>
    public static class TabControlExtension
    {
        #region Attached Properties

        /// <summary>
        /// There is no change callback, so the flag only stores a value. It takes effect only where
        /// a style or template reads it. It defaults to false.
        /// </summary>
        public static readonly DependencyProperty DisableIndentProperty = 
            DependencyProperty.RegisterAttached("DisableIndent", typeof(bool),
                typeof(TabControlExtension), new UIPropertyMetadata(false));

        /// <summary>
        /// Gets the DisableIndent Property
        /// </summary>
        public static bool GetDisableIndent(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisableIndentProperty);
        }

        /// <summary>
        /// Sets the DisableIndent Property
        /// </summary>
        public static void SetDisableIndent(DependencyObject obj, bool value)
        {
            obj.SetValue(DisableIndentProperty, value);
        }
        #endregion
    }
}
