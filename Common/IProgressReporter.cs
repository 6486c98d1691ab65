using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// The progress model that background work writes to: value, maximum, indeterminate flag and description.
    /// </summary>
    public interface IProgressReporter
    {
        /// <summary>
        /// Updates the progress value: the function gets the current value and returns the new one.
        /// </summary>
        void UpdateProgress(Func<float, float> update);

        /// <summary>
        /// Gets or sets the description shown with the progress.
        /// </summary>
        string DescriptionContents { get; set; }

        /// <summary>
        /// Gets or sets the value at which the work is complete.
        /// </summary>
        float ProgressMaximum { get; set; }

        /// <summary>
        /// Gets or sets whether the progress is unknown.
        /// </summary>
        bool IsIndeterminate { get; set; }
    }
}
