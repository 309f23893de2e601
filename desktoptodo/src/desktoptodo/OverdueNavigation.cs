/*
 * A navigation node that narrows a task list to incomplete tasks whose due date has passed.
 */
using System;
using System.Collections.Generic;

namespace desktoptodo
{
    /// <summary>
    /// Lists all overdue tasks
    /// </summary>
    public class OverdueNavigation : Navigation
    {
        const string TITLE = "Overdue";

        public OverdueNavigation(Navigation parent)
        {
            // The id nests under the parent's id, so a parent with id "root" gives "root.Overdue".
            this.Id = parent.Id + "." + TITLE;
            this.Title = "Overdue";
            this.ParentId = parent.Id;
            this.ImageIndex = 11;
        }

        public override List<Galvonix.DesktopTodo.Model.Task> GetTasks(List<Galvonix.DesktopTodo.Model.Task> tasks)
        {
            // Due times at or before UnixEpoch are left out, and since the cutoff is today's
            // midnight, a task due at 9:00 today is not yet overdue.
            return tasks.FindAll(x => { return (!x.Completed && x.DueDateTime > Galvonix.DesktopTodo.Util.UnixDateTimeHelper.UnixEpoch && x.DueDateTime < DateTime.Now.Date); });
        }
    }
}
