namespace desktoptodo.Controller
{
    using Galvonix.DesktopTodo.Model;
    using System.Collections.Generic;

    public class TaskUtil
    {
        /// <summary>
        /// The codes the model stores for the names in the dialogs' repeat combos (None, Daily,
        /// Weekly, Biweekly, Monthly, Bimonthly, Yearly), in the same order.
        /// </summary>
        public static readonly string[] RepeatCodes = { "", "rd", "rw", "r2w", "rm", "r2m", "ry" };

        /// <summary>
        /// Keeps a completed copy as history and moves the original repeating task to its next due
        /// date. The original's id stays with the repeat.
        /// </summary>
        public static void CompleteRepeatedTask(Task task, Galvonix.DesktopTodo.DataAccess.DesktopTodoContext dbContext)
        {
            // copy new repeated task object from existing one but
            // with no reminder and repeat            
            Task newTask = task.Clone();
            // The copy has no repeat or reminder so it does not repeat or remind again.
            newTask.Repeat = "";
            newTask.Reminder = 0;
            
            // this is the repeated task and thus keep the task id
            task.Completed = false;
            
            // A task with a reminder gets its reminder back for the new due date.
            if(task.Reminder > 0) task.ReminderDismissed = false;

            switch (task.Repeat)
            {
                // if repeat every day
                case "rd": task.DueDate = task.DueDate.AddDays(1);
                    break;
                // if repeat every week
                case "rw": task.DueDate = task.DueDate.AddDays(7);
                    break;
                // if repeat every 2 weeks
                case "r2w": task.DueDate = task.DueDate.AddDays(14);
                    break;
                // if repeat every month
                case "rm": task.DueDate = task.DueDate.AddMonths(1);
                    // AddMonths clamps to the month's last day, e.g. 31 Jan becomes 28 or 29 Feb.
                    break;
                // if repeat every 2 months
                case "r2m": task.DueDate = task.DueDate.AddMonths(2);
                    break;
                // Yearly repeat; 29 Feb moves to 28 Feb.
                case "ry": task.DueDate = task.DueDate.AddYears(1);
                    break;
                // Unknown codes leave the due date as it is, yet the task is still reopened.
                default: // if has no repeat
                    break;
            }

            // Added last: its addition reloads the list and counts, which then see the original moved.
            dbContext.AddTask(newTask);

            // One save stores both the new copy and the changed original.
            dbContext.SaveChanges();
        }

        public static List<Task> InitParentSelectionList(List<Task> tasks)
        {
            // add "None" selection to parent task selection list
            if (tasks == null) tasks = new List<Task>();
            // The list passed in is changed in place; "None" is placed at index 0.
            tasks.Insert(0, Task.CreateNone());
            return tasks;
        }
    }
}
