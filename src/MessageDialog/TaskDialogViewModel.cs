using System;
using System.Collections.Generic;
using System.Windows.Input;
using Obrotro.Console.CommonControls.Services;
using Unity;

namespace Obrotro.Console.CommonControls.MessageDialog
{
    /// <summary>
    /// View model of the task dialog: it offers the model's tasks, and Result is the task the user
    /// chose, or null when the dialog was cancelled.
    /// </summary>
    public class TaskDialogViewModel : WindowBaseViewModel
    {
        /// <summary>
        /// Creates the view model for the model's instruction and tasks.
        /// </summary>
        public TaskDialogViewModel(IUnityContainer container, string title, TaskDialogModel model)
            : base(container, title)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            Instruction = model.Instruction;
            Tasks = model.Tasks;
            ChooseTaskCommand = NewDelegateCommand(task => ChooseTask((TaskDialogTaskModel)task));
            CancelCommand = NewSimpleCommand(() => Close(true));
        }

        /// <summary>
        /// The text shown above the tasks.
        /// </summary>
        public string Instruction { get; private set; }

        /// <summary>
        /// The tasks to choose from.
        /// </summary>
        public IList<TaskDialogTaskModel> Tasks { get; private set; }

        /// <summary>
        /// Chooses the task given as the command parameter and closes the dialog.
        /// </summary>
        public ICommand ChooseTaskCommand { get; private set; }

        /// <summary>
        /// Closes the dialog without a task.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// The chosen task; null until one is chosen.
        /// </summary>
        public TaskDialogTaskModel Result { get; private set; }

        private void ChooseTask(TaskDialogTaskModel task)
        {
            Result = task;
            Close(false);
        }
    }
}
