namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// One task offered by a task dialog.
    /// </summary>
    public class TaskDialogTaskModel
    {
        /// <summary>
        /// The task's caption.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The line shown under the caption.
        /// </summary>
        public string Description { get; set; }
    }
}
