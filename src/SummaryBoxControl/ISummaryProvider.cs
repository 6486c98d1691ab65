namespace Obrotro.Console.CommonControls.SummaryBoxControl
{
    /// <summary>
    /// A wizard or page that adds its lines to a summary box.
    /// </summary>
    public interface ISummaryProvider
    {
        /// <summary>
        /// Adds this object's lines to the summary.
        /// </summary>
        void GenerateSummary(SummaryBoxViewModel summaryViewModel);
    }
}
