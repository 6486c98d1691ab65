namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The look of a HeaderedPanel.
    /// </summary>
    public enum HeaderedPanelStyle
    {
        /// <summary>
        /// A plain panel with its header above the content.
        /// </summary>
        Normal
    }
}
