using System;
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    public class DueTomorrowNavigation : Navigation
    {
        private const string TitleText = "Tomorrow";

        public DueTomorrowNavigation(Navigation parent)
        {
            Id = parent.Id + "tomorrow";
            Title = TitleText;
            ParentId = parent.Id;
            ImageIndex = 2;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            return tasks.FindAll(IsDueTomorrow);
        }

        /// <summary>
        /// Compares calendar days in local time, so any time on the next date matches.
        /// </summary>
        private static bool IsDueTomorrow(Task x) => x.DueDate.Date == DateTime.Now.Date.AddDays(1);
    }
}
