/*
 * Navigation node listed under a parent node that selects the tasks whose due date falls on the
 * current local day, comparing only the date parts so any time of day matches.
 */
using System;
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    public class DueTodayNavigation : Navigation
    {
        private const string TitleText = "Today";

        public DueTodayNavigation(Navigation parent)
        {
            Id = parent.Id + "today";
            Title = TitleText;
            ParentId = parent.Id;
            ImageIndex = 5;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            return tasks.FindAll(IsDueToday);
        }

        private static bool IsDueToday(Task x) => x.DueDate.Date == DateTime.Now.Date;
    }
}
