namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    /// <summary>
    /// Lets a running operation publish details in its progress window and ask for the window to
    /// close.
    /// </summary>
    public interface IProgressDetailsReporter
    {
        /// <summary>
        /// The details shown in the progress window; null shows none.
        /// </summary>
        object Details { get; set; }

        /// <summary>
        /// Closes the progress window, or closes it as soon as it opens.
        /// </summary>
        void RequestClose();
    }
}
