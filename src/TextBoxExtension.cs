using System.Windows;
using System.Windows.Controls;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// A class to provide extended properties to the TextBox.
    /// </summary>
    public static class TextBoxExtension
    {
        #region Attached Properties

        /// <summary>
        /// Gets or sets the flag to monitor the Password Change
        /// </summary>
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.RegisterAttached("IsMonitoring", typeof(bool),
                typeof(TextBoxExtension), new UIPropertyMetadata(false, OnIsMonitoringChanged));

        /// <summary>
        /// Gets the flag indicating whether password has some text or not
        /// </summary>
        public static readonly DependencyProperty HasPasswordProperty =
            DependencyProperty.RegisterAttached("HasPassword", typeof(bool),
                typeof(TextBoxExtension), new UIPropertyMetadata(false));

        /// <summary>
        /// Gets the Password monitor property
        /// </summary>
        public static bool GetIsMonitoring(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMonitoringProperty);
        }

        /// <summary>
        /// Sets the Password monitor property
        /// </summary>
        public static void SetIsMonitoring(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMonitoringProperty, value);
        }

        /// <summary>
        /// Gets the Has Password Flag
        /// </summary>
        public static bool GetHasPassword(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasPasswordProperty);
        }

        /// <summary>
        /// Sets the Has Password Flag
        /// </summary>
        public static void SetHasPassword(DependencyObject obj, bool value)
        {
            obj.SetValue(HasPasswordProperty, value);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Signs for the password changed event when IsMonitoringProperty is set to True
        /// </summary>
        private static void OnIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pbox = d as PasswordBox;
            if (pbox == null) return;

            // The callback fires only when the value actually changes, so the handler is added
            // once for each false-to-true change and removed on the way back.
            if ((bool)e.NewValue)
            {
                // PasswordBox.Password is not a dependency property, so HasPassword exposes its
                // presence to triggers and bindings. HasPassword stays false until the first
                // change after monitoring starts.
                pbox.PasswordChanged += PasswordChanged;
            }
            else
            {
                pbox.PasswordChanged -= PasswordChanged;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Event raised when the password is changed.
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pbox = sender as PasswordBox;
            if (pbox == null)
                return;
            // Only the length is read; the password text itself is never read here. An emptied box
            // sets the flag back to false.
            SetHasPassword(pbox, (pbox.SecurePassword.Length > 0));
        }
        #endregion
    }
}
