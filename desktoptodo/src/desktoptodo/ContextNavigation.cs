/*
 * Ties a navigation entry to one context: new tasks get the context's id, task lists are filtered
 * to it, and saving copies the entry's title back to the context's name.
 */
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    public class ContextNavigation : Navigation
    {
        private readonly Context _context;

        public ContextNavigation(Context context, Navigation parent)
        {
            _context = context;
            Id = parent.Id + context.Id;
            Title = context.Name;
            ParentId = parent.Id;
            ImageIndex = 1;
        }

        public Context Context
        {
            get { return _context; }
        }

        public override Task NewTask()
        {
            Task task = base.NewTask();
            task.Context = Context.Id;
            return task;
        }

        public override List<Task> GetTasks(List<Task> tasks)
        {
            // Matches on the context id alone, so tasks with another or no context are dropped; an
            // empty input gives an empty list.
            return tasks.FindAll(e => e.Context == Context.Id);
        }

        public override void Save()
        {
            _context.Name = Title;
        }
    }
}
