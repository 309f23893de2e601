using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Windows.Forms;

namespace desktoptodo
{
    using desktoptodo.Controller;
    using DevExpress.XtraEditors;
    using Galvonix.DesktopTodo.DataAccess;
    using Galvonix.DesktopTodo.Model;

    /// <summary>
    /// Edits every field of one task. The task is changed in place, and only when OK is pressed;
    /// the caller then adds or saves it.
    /// </summary>
    public partial class TaskDialog : XtraForm
    {
        private List<Folder> mFolders;
        private List<Context> mContexts;
        private List<Task> mParentTasks;
        private DesktopTodoContext mDbContext;
        private Task mTask;
        private Task mParentTask;

        public TaskDialog(List<Folder> folders, List<Context> contexts, List<Task> activeTasks, DesktopTodoContext dbContext)
        {
            InitializeComponent();

            mFolders = folders;
            mContexts = contexts;
            mDbContext = dbContext;
            // "None" is inserted at index 0, so choosing it puts the task at the root.
            mParentTasks = TaskUtil.InitParentSelectionList(activeTasks);

            mFolders.ForEach(f => cbFolder.Properties.Items.Add(f));
            mContexts.ForEach(c => cbContext.Properties.Items.Add(c));
        }

        #region Properties
        public Task Task
        {
            get { return mTask; }
            set
            {
                mTask = value;

                // A task is not its own parent, and a task with subtasks stays at the root, since
                // subtasks have only one level.
                mParentTasks.RemoveAll(t => t.Id == value.Id);
                mParentTasks.ForEach(t => cbParent.Properties.Items.Add(t));
                cbParent.Enabled = value.Children == 0;

                txtTitle.Text = value.Title;
                cbFolder.SelectedIndex = mFolders.FindIndex(f => f.Id == value.Folder);
                cbContext.SelectedIndex = mContexts.FindIndex(c => c.Id == value.Context);
                cbPriority.SelectedIndex = value.Priority;
                cbStatus.SelectedIndex = value.Status;
                txtTag.Text = value.Tag;
                dteStart.Date = value.StartDate;
                dteStart.Time = value.StartTime;
                dteDue.Date = value.DueDate;
                dteDue.Time = value.DueTime;
                spnReminder.Value = value.Reminder;
                cbRepeat.SelectedIndex = Array.IndexOf(TaskUtil.RepeatCodes, value.Repeat);
                chkCompleted.Checked = value.Completed;
                memoNote.Text = value.Note;
            }
        }

        /// <summary>
        /// The task's current parent, or a None task at the root. Set after Task.
        /// </summary>
        public Task ParentTask
        {
            get { return mParentTask; }
            set
            {
                mParentTask = value;
                cbParent.SelectedIndex = mParentTasks.FindIndex(t => t.Id == value.Id);
            }
        }
        #endregion

        #region Event
        private void OkClicked(object sender, EventArgs e)
        {
            mTask.Title = txtTitle.Text;
            // An entry the lists do not hold (-1) leaves the field as it was.
            if (cbFolder.SelectedIndex >= 0) mTask.Folder = mFolders[cbFolder.SelectedIndex].Id;
            if (cbContext.SelectedIndex >= 0) mTask.Context = mContexts[cbContext.SelectedIndex].Id;
            // The combo entries are in the order of the model's values.
            if (cbPriority.SelectedIndex >= 0) mTask.Priority = cbPriority.SelectedIndex;
            if (cbStatus.SelectedIndex >= 0) mTask.Status = cbStatus.SelectedIndex;
            mTask.Tag = txtTag.Text;
            mTask.StartDate = dteStart.Date;
            mTask.StartTime = dteStart.Time;
            mTask.DueDate = dteDue.Date;
            mTask.DueTime = dteDue.Time;
            mTask.Reminder = (int)spnReminder.Value;
            // Repeat comes after the due date, since its setter reads it.
            if (cbRepeat.SelectedIndex >= 0) mTask.Repeat = TaskUtil.RepeatCodes[cbRepeat.SelectedIndex];
            mTask.Note = memoNote.Text;

            // A task not yet in the context is new: AddTask counts it to its parent later.
            bool stored = mDbContext.Entry(mTask).State != EntityState.Detached;
            if (cbParent.SelectedIndex >= 0 && mParentTasks[cbParent.SelectedIndex].Id != mTask.Parent)
            {
                Task newParent = mParentTasks[cbParent.SelectedIndex];
                if (stored)
                {
                    // At the root both sides are throw-away None tasks.
                    mParentTask.Children = mParentTask.Children - 1;
                    newParent.Children = newParent.Children + 1;
                }
                mTask.Parent = newParent.Id;
            }

            // Completing a stored repeating task keeps a completed copy and moves the task on.
            bool completing = chkCompleted.Checked && !mTask.Completed;
            mTask.Completed = chkCompleted.Checked;
            if (completing && stored && mTask.Repeat != "") TaskUtil.CompleteRepeatedTask(mTask, mDbContext);

            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
