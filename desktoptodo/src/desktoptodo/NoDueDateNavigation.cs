/*
 * Navigation node under a parent node that selects tasks with no due date, meaning tasks whose due
 * date's date part equals UnixDateTimeHelper.UnixEpoch; its Id is the parent's Id plus a fixed
 * suffix.
 */
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;

namespace desktoptodo
{
    public class NoDueDateNavigation : Navigation
    {
        private const string TitleText = "No Due Date";

        public NoDueDateNavigation(Navigation parent)
        {
            Id = parent.Id + "no_due_date";
            Title = TitleText;
            ParentId = parent.Id;
            ImageIndex = 3;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            return tasks.FindAll(HasNoDueDate);
        }

        private static bool HasNoDueDate(Task x) => x.DueDate.Date == UnixDateTimeHelper.UnixEpoch;
    }
}
