/*
 * Navigation node under a parent that lists only tasks whose Completed is false; its Id is the
 * parent Id plus "|COMPLETED", so parent "P" gives "P|COMPLETED".
 */
using Galvonix.DesktopTodo.Model;
using System.Collections.Generic;

namespace desktoptodo
{
    public class NotCompletedNavigation : Navigation
    {
        //constructors
        public NotCompletedNavigation(Navigation parent)
        {
            Id = parent.Id + "|COMPLETED";
            Title = "Not Completed";
            ParentId = parent.Id;
            ImageIndex = 3;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            return tasks.FindAll(e => e.Completed == false);
        }
    }
}
