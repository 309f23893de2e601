using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    /// <summary>
    /// One entry of the navigation pane, bound to the tree by Id and ParentId. The plain entry is
    /// used for the five roots: it filters nothing and prefills nothing; subclasses narrow the
    /// lists and prefill new items.
    /// </summary>
    public class Navigation
    {
        public string Id { get; set; }

        /// <summary>
        /// Id of the parent entry; null for a root.
        /// </summary>
        public string ParentId { get; set; }

        public string Title { get; set; }

        public int ImageIndex { get; set; }

        public virtual List<Task> GetTasks(List<Task> tasks)
        {
            return tasks;
        }

        public virtual List<Note> GetNotes(List<Note> notes)
        {
            return notes;
        }

        /// <summary>
        /// A task with the model's defaults: no folder, context or parent, no dates, not completed.
        /// </summary>
        public virtual Task NewTask()
        {
            return new Task();
        }

        public virtual Note NewNote()
        {
            return new Note();
        }

        /// <summary>
        /// Called after the title was edited in the tree; entries without a record keep nothing.
        /// </summary>
        public virtual void Save()
        {
        }

        /// <summary>
        /// The tree node bound to this entry, found by its key; null while the entry is not loaded.
        /// </summary>
        public TreeListNode GetView(TreeList treeList)
        {
            return treeList.FindNodeByKeyID(Id);
        }
    }
}
