using Galvonix.DesktopTodo.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace desktoptodo
{
    public class TagNavigation : Navigation
    {
        string _Tag;
        public string Tag { get { return _Tag; } }

        public TagNavigation(string tag, Navigation parent)
        {
            _Tag = tag;
            // The id is the parent id with the tag appended, so the same tag under different
            // parents gets distinct ids.
            Id = parent.Id + tag;
            Title = tag;
            ParentId = parent.Id;
            ImageIndex = 10;
        }

        public override Task NewTask()
        {
            Task newTask = base.NewTask();
            newTask.Tag = Tag;
            return newTask;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            // Whole tags: the task's Tag is split on commas and each is trimmed; a null task Tag
            // throws.
            return tasks.FindAll(e => { return e.Tag.Split(',').Any(t => t.Trim() == Tag); });
        }
    }
}
