/*
 * Navigation node under a parent node that selects tasks without a tag; a tag made only of
 * whitespace counts as none, because it is trimmed before being compared with the empty string.
 */
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    public class NoTagNavigation : Navigation
    {
        private const string TitleText = "No Tag";

        public NoTagNavigation(Navigation parent)
        {
            Id = parent.Id + "No_Tag";
            Title = TitleText;
            ParentId = parent.Id;
            ImageIndex = 10;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            return tasks.FindAll(HasNoTag);
        }

        static bool HasNoTag(Task x) => x.Tag.Trim().Equals("");
    }
}
