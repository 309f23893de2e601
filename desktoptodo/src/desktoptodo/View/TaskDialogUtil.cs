/*
 * Opens task editing dialogs and applies what they return. One task opens TaskDialog with its
 * parent task looked up from the database context; several tasks first ask for confirmation, then
 * open MultiEditDialog and copy each value marked edited onto every selected task by property
 * name. Parent changes also move child counts from the old parent to the new one, and completing a
 * repeating task hands it to TaskUtil.CompleteRepeatedTask. An empty list shows nothing and
 * returns Cancel.
 */
using Galvonix.DesktopTodo.Model;
using System.Collections.Generic;
using System.Windows.Forms;
using Galvonix.DesktopTodo.DataAccess;
using DevExpress.XtraEditors;
using desktoptodo.Controller;
using System.Linq;

namespace desktoptodo.View
{
    public class TaskDialogUtil
    {
        public static DialogResult ShowTaskDialog(Control parent, string title, Task task, List<Folder> folders, List<Context> contexts, List<Task> activeTasks, DesktopTodoContext dbContext)
        {
            // The using block disposes the dialog once ShowDialog returns, so only its result
            // leaves this method.
            using (var dialog = new TaskDialog(folders, contexts, activeTasks, dbContext))
            {
                dialog.Text = title;
                dialog.Task = task;
                dialog.ParentTask = dbContext.GetParentTask(task);

                return dialog.ShowDialog(parent);
            }
        }

        public static DialogResult ShowTaskDialog(Control parent, List<Task> tasks, List<Folder> folders, List<Context> contexts, List<Task> activeTasks, DesktopTodoContext dbContext)
        {
            if (tasks.Count == 1)
            {
                return ShowTaskDialog(parent, "Edit Task", tasks.First(), folders, contexts, activeTasks, dbContext);
            }
            else if (tasks.Count > 1)
            {
                // Answering No returns Cancel without opening the multi-edit dialog.
                if (XtraMessageBox.Show(
                    "Are you sure you want to do multiple edit?",
                    "Multiple Edit",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    using (var dialog = new MultiEditDialog(folders, contexts, activeTasks))
                    {
                        bool hasChildren = false;
                        foreach(Task task in tasks)
                        {
                            // Becomes true if any selected task has children; child counts of 0, 2
                            // and 0 give true, and parent selection is then disabled.
                            hasChildren = hasChildren || task.Children > 0;
                        }
                        dialog.SetEnableParentSelection(!hasChildren);

                        var result = dialog.ShowDialog();

                        // Values are applied only on OK; any other result is returned with the
                        // tasks left as they were.
                        if (result == DialogResult.OK)
                        {
                            var editedValues = dialog.MultiEditValues;
                            foreach (var item in editedValues)
                            {
                                var propertyName = item.Key;
                                var multiEditValue = item.Value;
                                // Only entries flagged Edited are written, so every other property
                                // keeps each task's own value.
                                if (multiEditValue.Edited)
                                {
                                    foreach (var task in tasks)
                                    {
                                        // A task at the root has no parent record (GetParentTask
                                        // gives a throw-away None task), nor has the root as a new
                                        // parent, so no child count is kept for the root.
                                        if (propertyName == "Parent")
                                        {
                                            Task oldParent = dbContext.GetParentTask(task);
                                            string newParentId = (string)multiEditValue.Value;
                                            // Counts change only when the parent really differs:
                                            // the old parent loses one child and the new one gains
                                            // one if a task with that id exists, so moving three
                                            // tasks from A to B leaves A down by three and B up by
                                            // three.
                                            if (oldParent.Id != newParentId)
                                            {
                                                Task newParent = dbContext.Tasks.FirstOrDefault(e => e.Id == newParentId);
                                                oldParent.Children = oldParent.Children - 1;
                                                if (newParent != null) newParent.Children = newParent.Children + 1;
                                            }
                                        }

                                        // The dictionary key must name a public Task property
                                        // whose type accepts the stored value; the child counts
                                        // above are adjusted before this write.
                                        task.GetType().GetProperty(propertyName).SetValue(task, multiEditValue.Value, null);

                                        // Repeat handling runs only when a repeating task is being
                                        // set to completed, not when it is cleared.
                                        if (propertyName == "Completed" && task.Completed && task.Repeat != "")
                                        {
                                            TaskUtil.CompleteRepeatedTask(task, dbContext);
                                        }
                                    }
                                }
                            }
                        }

                        return result;
                    }
                }
                else
                {
                    return DialogResult.Cancel;
                }
            }

            // Reached only when the task list is empty.
            return DialogResult.Cancel;
        }
    }
}
