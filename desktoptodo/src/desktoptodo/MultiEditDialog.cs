using System;
using System.Collections.Generic;

namespace desktoptodo
{
    using desktoptodo.Controller;
    using DevExpress.XtraEditors;
    using Galvonix.DesktopTodo.Model;
    using Galvonix.DesktopTodo.Util;

    /// <summary>
    /// Edits chosen fields of several tasks at once: each field has a check box that marks it as
    /// edited and enables its editor. The caller writes the edited values onto every task.
    /// </summary>
    public partial class MultiEditDialog : XtraForm
    {
        private List<Folder> mFolders;
        private List<Context> mContexts;
        private List<Task> mParentTasks;

        public MultiEditDialog(List<Folder> folders, List<Context> contexts, List<Task> activeTasks)
        {
            InitializeComponent();

            mFolders = folders;
            mContexts = contexts;
            // "None" is inserted at index 0, so choosing it puts the tasks at the root.
            mParentTasks = TaskUtil.InitParentSelectionList(activeTasks);

            mFolders.ForEach(f => cbFolder.Properties.Items.Add(f));
            mContexts.ForEach(c => cbContext.Properties.Items.Add(c));
            mParentTasks.ForEach(t => cbParent.Properties.Items.Add(t));
            cbPriority.SelectedIndex = 1;
            cbStatus.SelectedIndex = 0;
            cbRepeat.SelectedIndex = 0;
            dteStart.Time = UnixDateTimeHelper.UnixEpoch;
            dteDue.Time = UnixDateTimeHelper.UnixEpoch;

            OnEditCheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tasks with subtasks stay at the root, so the caller turns the parent off for them.
        /// </summary>
        public void SetEnableParentSelection(bool enable)
        {
            chkParent.Enabled = enable;
            if (!enable) chkParent.Checked = false;
        }

        /// <summary>
        /// Keyed by Task property names, each value of that property's type, since the caller sets
        /// them by reflection. Read after OK; a field with no choice made counts as not edited.
        /// </summary>
        public Dictionary<string, MultiEditValue> MultiEditValues
        {
            get
            {
                var values = new Dictionary<string, MultiEditValue>();
                int folder = cbFolder.SelectedIndex, context = cbContext.SelectedIndex, parent = cbParent.SelectedIndex;

                AddValue(values, "Folder", chkFolder.Checked && folder >= 0, folder >= 0 ? mFolders[folder].Id : null);
                AddValue(values, "Context", chkContext.Checked && context >= 0, context >= 0 ? mContexts[context].Id : null);
                AddValue(values, "Parent", chkParent.Checked && parent >= 0, parent >= 0 ? mParentTasks[parent].Id : null);
                AddValue(values, "Priority", chkPriority.Checked && cbPriority.SelectedIndex >= 0, cbPriority.SelectedIndex);
                AddValue(values, "Status", chkStatus.Checked && cbStatus.SelectedIndex >= 0, cbStatus.SelectedIndex);
                AddValue(values, "Tag", chkTag.Checked, txtTag.Text);
                AddValue(values, "StartDate", chkStart.Checked, dteStart.Date);
                AddValue(values, "StartTime", chkStart.Checked, dteStart.Time);
                AddValue(values, "DueDate", chkDue.Checked, dteDue.Date);
                AddValue(values, "DueTime", chkDue.Checked, dteDue.Time);
                AddValue(values, "Reminder", chkReminder.Checked, (int)spnReminder.Value);
                // Repeat after the due date, whose value its setter reads; Completed last, since
                // completing a repeating task reads the other fields.
                AddValue(values, "Repeat", chkRepeat.Checked && cbRepeat.SelectedIndex >= 0, cbRepeat.SelectedIndex >= 0 ? TaskUtil.RepeatCodes[cbRepeat.SelectedIndex] : "");
                AddValue(values, "Completed", chkCompleted.Checked, chkCompletedValue.Checked);

                return values;
            }
        }

        private static void AddValue(Dictionary<string, MultiEditValue> values, string propertyName, bool edited, object value)
        {
            values.Add(propertyName, new MultiEditValue() { Edited = edited, Value = value });
        }

        #region Event
        private void OnEditCheckedChanged(object sender, EventArgs e)
        {
            cbFolder.Enabled = chkFolder.Checked;
            cbContext.Enabled = chkContext.Checked;
            cbParent.Enabled = chkParent.Checked;
            cbPriority.Enabled = chkPriority.Checked;
            cbStatus.Enabled = chkStatus.Checked;
            txtTag.Enabled = chkTag.Checked;
            dteStart.Enabled = chkStart.Checked;
            dteDue.Enabled = chkDue.Checked;
            spnReminder.Enabled = chkReminder.Checked;
            cbRepeat.Enabled = chkRepeat.Checked;
            chkCompletedValue.Enabled = chkCompleted.Checked;
        }
        #endregion
    }
}
