using System.Collections.Generic;

namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// What a task dialog asks: an instruction and the tasks to choose from.
    /// </summary>
    public class TaskDialogModel
    {
        /// <summary>
        /// Creates a model with no tasks.
        /// </summary>
        public TaskDialogModel()
        {
            Tasks = new List<TaskDialogTaskModel>();
        }

        /// <summary>
        /// The text shown above the tasks.
        /// </summary>
        public string Instruction { get; set; }

        /// <summary>
        /// The tasks, in the order shown.
        /// </summary>
        public IList<TaskDialogTaskModel> Tasks { get; private set; }
    }
}
