namespace Obrotro.Console.CommonControls.IdlePoolGraphs.CustomControls
{
    using System.Windows.Controls;

    /// <summary>
    /// Cell representing peak hours.
    /// </summary>
    public class PeakCell : Control
    {
    }
}
