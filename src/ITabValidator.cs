namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Decides whether an ObrotroTabControl may leave its selected tab.
    /// </summary>
    public interface ITabValidator
    {
        /// <summary>
        /// Returns true when the tab control may change its selected tab.
        /// </summary>
        bool ValidateTab(ObrotroTabControl self, TabValidationEventArgs eventArgs);
    }
}
