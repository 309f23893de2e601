/*
 * Shows a list of Task objects in a DevExpress grid with one level of subtasks, and turns grid
 * activity into events: inline edits, completion ticks, tag changes, focus moves and right-clicks.
 * Each detail view copies the master view's settings and handlers when it is registered, so the
 * handlers read the acting view from the sender or from the grid's focused view. Find, Group,
 * Filter and Columns act on whichever level has focus. The master layout is loaded at construction
 * and saved on disposal, while the subtask layout is loaded on each expand and written on each
 * detail layout change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using desktoptodo.Controller;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using Galvonix.DesktopTodo.DataAccess;
using DevExpress.XtraEditors;

namespace desktoptodo.View
{
    /// <summary>
    /// Grid panel for tasks with one level of subtasks, shown through the "SubTasks" relation. The
    /// subtask level reuses the master view's columns and handlers.
    /// </summary>
    public class TaskView : DevExpress.XtraEditors.XtraUserControl, ITaskView, IDataView
    {
        #region Private Fields
        /// <summary>
        /// Built once by PrepareLayoutManager and bound to gridView1 and MasterView.xml.
        /// ResetLayout reloads through it and Dispose saves through it, so it covers the master
        /// level alone.
        /// </summary>
        private GridLayoutManager layoutManager;
        /// <summary>
        /// Supplies AppDataPath, which is joined to each layout file name by plain string
        /// concatenation with no separator added.
        /// </summary>
        private ConfigManager configManager;
        /// <summary>
        /// One picker instance serves both date columns at every level. OnPopup loads it from the
        /// focused Task and OnResultValueNeeded copies it back, so its contents only mean something
        /// between those two calls.
        /// </summary>
        private DateTimeEdit dateTimeControl1;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colCompleted;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repCheckCompleted;
        private DevExpress.XtraGrid.Columns.GridColumn colTitle;
        private DevExpress.XtraGrid.Columns.GridColumn colFolder;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repLookupFolder;
        private DevExpress.XtraGrid.Columns.GridColumn colContext;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repLookupContext;
        private DevExpress.XtraGrid.Columns.GridColumn colPriority;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repComboPriority;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repComboStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colTags;
        private DevExpress.XtraGrid.Columns.GridColumn colNote;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repMemoNote;
        private DevExpress.XtraGrid.Columns.GridColumn colStartDateTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit popupContainerEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colDueDateTime;
        private DevExpress.XtraGrid.Columns.GridColumn colCompletedDateTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repDateCompleted;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repComboLength;
        private DevExpress.XtraGrid.Columns.GridColumn colRepeat;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repComboRepeat;
        /// <summary>
        /// Bound to Parent and read only. It gets no VisibleIndex in the designer, and
        /// OnMasterRowExpanded forces it hidden in each subtask view.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colParentId;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because the two Prepare calls use popupContainerEdit1
        /// and gridView1. configManager must exist before PrepareLayoutManager, which reads
        /// AppDataPath and loads the saved master layout at once.
        /// </summary>
        public TaskView()
        {
            InitializeComponent();

            configManager = new ConfigManager();

            dateTimeControl1 = new DateTimeEdit();

            PreparePopupDateTimeControl();

            PrepareLayoutManager();
        }
        #endregion

        #region Task View Interface

        /// <summary>
        /// Raised from OnCellValueChanged for columns other than Completed and Tag, and from
        /// OnResultValueNeeded after a date pick. The sender is this control, not the grid view.
        /// </summary>
        public event EventHandler<TaskEventArgs> TaskEdited;

        /// <summary>
        /// Raised when a Completed cell value changes, including through OnCellClick's toggle. The
        /// args carry that row's Task, which may be a subtask.
        /// </summary>
        public event EventHandler<TaskEventArgs> TaskCompleted;

        public event EventHandler<TaskEventArgs> TaskTagged;

        /// <summary>
        /// Carries the task focused in the focused view, so it is a subtask while the user works in
        /// a detail view. Rows that do not hold a Task raise nothing.
        /// </summary>
        public event EventHandler<TaskEventArgs> FocusedTaskChanged;

        /// <summary>
        /// Raised after the clicked row has been focused, so listeners can read FocusedTask or
        /// SelectedTasks to build the menu.
        /// </summary>
        public event EventHandler PopupOnTaskArea;

        /// <summary>
        /// Raised for right-clicks that land neither on a row nor on the group, filter or column
        /// header panels.
        /// </summary>
        public event EventHandler PopupOutsideTaskArea;

        public Control View
        {
            get
            {
                return this;
            }
        }

        public DataViewController Controller { get; set; }

        public Task FocusedTask
        {
            get
            {
                // Reads gridView1 only. OnFocusedRowChanged moves master focus to a subtask's
                // parent, so this returns the parent while a subtask is focused. SelectedTasks
                // reads the focused level instead.
                return gridView1.GetFocusedRow() as Task;
            }
        }

        public List<Task> SelectedTasks
        {
            get
            {
                List<Task> tasks = new List<Task>();

                // Reads from the focused view, which may be a subtask view, so the selection comes
                // from whichever level the user is working in.
                GridView parentView = gridControl1.FocusedView as GridView;
                // With MultiSelect on, this holds every selected handle of that one view. Rows
                // selected in other detail views are not included.
                int[] rows = parentView.GetSelectedRows();

                Task task;
                foreach (int row in rows)
                {
                    task = parentView.GetRow(row) as Task;
                    tasks.Add(task);
                }

                return tasks;
            }
        }

        public void ExpandGroups()
        {
            gridView1.ExpandAllGroups();
        }

        public void CollapseGroups()
        {
            gridView1.CollapseAllGroups();
        }

        public bool ShowVerticalLines
        {
            get
            {
                // Default counts as shown; only an explicit False hides the lines.
                return gridView1.OptionsView.ShowVerticalLines != DefaultBoolean.False;
            }
            set
            {
                // Only gridView1 changes here. Each detail view copies the value when its master
                // row is expanded in OnMasterRowExpanded.
                gridView1.OptionsView.ShowVerticalLines = value ? DefaultBoolean.True : DefaultBoolean.False;
            }
        }

        public void LoadTasks(TaskList tasks)
        {
            // Clearing the DataSource first forces a full rebind even when the same list instance
            // is passed again.
            gridControl1.DataSource = null;
            gridControl1.DataSource = tasks;

            // All parents are expanded on load so subtasks are visible straight away.
            ExpandAllMasterViews();
        }

        public void LoadFolders(BindingList<Folder> folders)
        {
            // The lookup maps a stored Id to the Folder's Name for display. Setting null first
            // makes a reused list rebind, as in LoadTasks.
            repLookupFolder.DataSource = null;
            repLookupFolder.DataSource = folders;
        }

        public void LoadContexts(BindingList<Context> contexts)
        {
            repLookupContext.DataSource = null;
            repLookupContext.DataSource = contexts;
        }

        public void Filter()
        {
            // Opens the filter editor on the focused level with no column preselected.
            GridView parentView = gridControl1.FocusedView as GridView;
            if (parentView == null) return;

            parentView.ShowFilterEditor(null);
        }

        public void ExpandDetailFocusedRow()
        {
            // Acts on gridView1's focused row. Focus on a subtask moves master focus to its
            // parent, so this targets that parent.
            gridView1.ExpandMasterRow(gridView1.FocusedRowHandle);
        }

        public void CollapseDetailFocusedRow()
        {
            gridView1.CollapseMasterRow(gridView1.FocusedRowHandle);
        }

        public void Find()
        {
            GridView parentView = gridControl1.FocusedView as GridView;
            if (parentView == null) return;

            // A second call closes the panel the first one opened, so one command toggles it.
            if (parentView.IsFindPanelVisible == true)
            {
                parentView.HideFindPanel();
            }
            else
            {
                parentView.ShowFindPanel();
            }
        }

        public void Group()
        {
            GridView parentView = gridControl1.FocusedView as GridView;
            if (parentView == null) return;

            // Toggles the focused level alone. Other levels keep their own setting.
            parentView.OptionsView.ShowGroupPanel = !parentView.OptionsView.ShowGroupPanel;
        }

        public void Columns()
        {
            GridView parentView = gridControl1.FocusedView as GridView;
            if (parentView == null) return;

            // A null CustomizationForm means the chooser is closed, so the same call either opens
            // or closes it.
            if (parentView.CustomizationForm == null)
            {
                parentView.ShowCustomization();
                // The caption tells the user which level the column chooser edits.
                parentView.CustomizationForm.Text = gridControl1.FocusedView.IsDetailView ? "Subtask Columns" : "Task Columns";
            }
            else
            {
                parentView.HideCustomization();
            }
        }

        public void ResetLayout()
        {
            // Loads the layout from the stream the manager holds, then deletes the saved master
            // file so the reset layout is not reloaded next session.
            layoutManager.LoadFromStream();

            // Only the master file is removed. DetailView.xml stays and is loaded again the next
            // time a row expands.
            string appDataPath = configManager.AppDataPath + @"MasterView.xml";
            if (File.Exists(appDataPath)) File.Delete(appDataPath);
        }

        public void ClearData()
        {
            // The lookup sources are cleared too, so Folder and Context cells have nothing to
            // resolve their ids against until LoadFolders and LoadContexts run again.
            gridControl1.DataSource = null;
            repLookupFolder.DataSource = null;
            repLookupContext.DataSource = null;
        }

        public void BeginUpdate()
        {
            // Must be matched by EndUpdate. Only the master view's data processing is suspended.
            gridView1.BeginDataUpdate();
        }

        public void EndUpdate()
        {
            gridView1.EndDataUpdate();
        }

        public void Print()
        {
            // The designer sets PrintDetails and ExpandAllDetails, so subtasks print under their
            // parents.
            gridControl1.PrintDialog();
        }

        public void ExportToText(string fileName)
        {
            // Exports go through the grid's main view, gridView1.
            gridControl1.ExportToText(fileName);
        }

        public void ExportToPdf(string fileName)
        {
            gridControl1.ExportToPdf(fileName);
        }

        public void ExportToXlsx(string fileName)
        {
            gridControl1.ExportToXlsx(fileName);
        }
        #endregion

        #region Protected Method
        protected override void Dispose(bool disposing)
        {
            // The master layout is written only when disposing is true. Any other call goes
            // straight to base.Dispose.
            if (disposing)
            {
                // Details are collapsed before the master layout is saved.
                gridView1.CollapseAllDetails();

                if (layoutManager != null)
                {
                    layoutManager.SaveToXml();
                }

                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region Event Handler

        void OnViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
        {
            // Each detail view created for subtasks copies gridView1's settings and handlers, so
            // subtask rows sort, tick and draw the same way as tasks.
            e.View.Assign(gridView1, true);
        }

        void OnCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            // Uses the sender rather than gridView1 because the same handler runs for each detail
            // view copied in OnViewRegistered.
            GridView parentView = sender as GridView;

            Task task = parentView.GetRow(e.RowHandle) as Task;

            if (task == null) return;
            // A task that still has subtasks cannot be ticked from its own check box.
            if (task.Children != 0) return;

            // The click flips the Completed value by hand, so one click toggles it. The new value
            // then reaches OnCellValueChanged and raises TaskCompleted.
            if (e.Column.FieldName == "Completed") parentView.SetFocusedValue(!(bool)parentView.GetFocusedValue());
        }

        void OnCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Columns are found by field name on the sender view. Each detail view has its own
            // column objects, so comparing against colCompleted would match the master level only.
            GridView parentView = sender as GridView;

            Task task = parentView.GetRow(e.RowHandle) as Task;

            // Completed and Tag changes raise their own events. Every other inline edit raises
            // TaskEdited.
            if (e.Column == parentView.Columns["Completed"])
            {
                if (TaskCompleted != null)
                {
                    TaskCompleted(this, new TaskEventArgs() { Task = task });
                }
            }
            else if (e.Column == parentView.Columns["Tag"])
            {
                if (TaskTagged != null)
                {
                    TaskTagged(this, new TaskEventArgs() { Task = task });
                }
            }
            else
            {
                if (TaskEdited != null) // Task property changed from inline editor.
                {
                    TaskEdited(this, new TaskEventArgs() { Task = task });
                }
            }
        }

        void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView parentView = sender as GridView;

            // Hides the expand button on the first visible column for rows with no subtasks, so
            // only parents show a plus sign.
            if (e.Column.VisibleIndex == 0 && parentView.IsMasterRowEmpty(e.RowHandle) == true)
            {
                (e.Cell as GridCellInfo).CellButtonRect = Rectangle.Empty;
            }
        }

        void OnPopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            GridView parentView = sender as GridView;

            GridHitInfo info = parentView.CalcHitInfo(e.Point);
            // A right-click on a row focuses that row first, so the context menu acts on the
            // clicked task. Clicks on the group, filter or column panels raise no event.
            if (info.InRow)
            {
                parentView.FocusedRowHandle = info.RowHandle;

                if (PopupOnTaskArea != null)
                {
                    PopupOnTaskArea(this, EventArgs.Empty);
                }
            }
            else if (!(info.InGroupPanel || info.InFilterPanel || info.InColumnPanel))
            {
                if (PopupOutsideTaskArea != null)
                    PopupOutsideTaskArea(this, EventArgs.Empty);
            }
        }

        void OnCustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            // Fires for the columns whose SortMode is Custom: Status, Priority, Start, Due and
            // Completed Date. Completed Date keeps its cell values, which OnCustomDisplayText also
            // treats as DateTime.
            GridView parentView = sender as GridView;
            Task row1 = e.RowObject1 as Task;
            Task row2 = e.RowObject2 as Task;
            object value1 = e.Value1;
            object value2 = e.Value2;

            // Date, priority and status columns compare the raw Task properties instead of the
            // cell values, because those cells show edited or display text rather than sortable
            // values.
            if (e.Column == parentView.Columns["StartDateTime"])
            {
                value1 = row1.StartDateTime;
                value2 = row2.StartDateTime;
            }
            else if (e.Column == parentView.Columns["DueDateTime"])
            {
                value1 = row1.DueDateTime;
                value2 = row2.DueDateTime;
            }
            else if (e.Column == parentView.Columns["PriorityString"])
            {
                value1 = row1.Priority;
                value2 = row2.Priority;
            }
            else if (e.Column == parentView.Columns["StatusString"])
            {
                value1 = row1.Status;
                value2 = row2.Status;
            }

            // Only date and int values get a custom comparison. Anything else falls back to the
            // grid's own sort.
            if (value1 is DateTime)
            {
                // Only value1's type is checked, so value2 must hold the same type.
                DateTime dt1 = (DateTime)value1;
                DateTime dt2 = (DateTime)value2;


                // An unset start, due or completed date is held as the Unix epoch. Empty values
                // sort after every real date when ascending, so a row with no due date goes below
                // one due tomorrow. Two empty values compare equal.
                if (dt2 == UnixDateTimeHelper.UnixEpoch) // compare to default value (empty start time, due time, etc.)
                    e.Result = (dt1 == dt2 ? 0 : -1);
                else if (dt1 == UnixDateTimeHelper.UnixEpoch)
                    e.Result = 1;
                else
                    e.Result = DateTime.Compare(dt1, dt2);

                e.Handled = true;
            }
            else if (value1 is int)
            {
                // Worked example: 2 against 5 gives -1, 5 against 5 gives 0, and 5 against 2 gives
                // 1.
                int nValue1 = (int)value1;
                int nValue2 = (int)value2;

                e.Result = (nValue1 < nValue2 ? -1 : (nValue1 == nValue2 ? 0 : 1));
                e.Handled = true;
            }
            else
            {
                // Handled false hands the pair back to the grid's default comparison, for example
                // for string cell values.
                e.Handled = false;
            }
        }

        void OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Reads the grid's focused view rather than the sender. For a master-level row
            // ParentView is null, so no parent focus is set.
            GridView parentView = gridControl1.FocusedView as GridView;
            // When a subtask is focused, the parent row in the master view is focused too, so
            // master-level commands act on the right task.
            GridView rootView = parentView.ParentView as GridView;

            // SourceRowHandle is the handle of the master row this detail view was opened from.
            if (rootView != null) rootView.FocusedRowHandle = parentView.SourceRowHandle;

            Task task = parentView.GetFocusedRow() as Task;
            if (FocusedTaskChanged != null && task != null)
                FocusedTaskChanged(this, new TaskEventArgs() { Task = task });
        }

        private void OnMasterRowExpanded(object sender, DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs e)
        {
            // The detail view only exists once the master row is expanded, so its saved layout is
            // loaded here rather than at startup. Every subtask view shares one DetailView.xml
            // file.
            GridView parentView = gridView1.GetDetailView(e.RowHandle, e.RelationIndex) as GridView;

            // The manager is disposed as soon as the file is read, so each expand opens and closes
            // DetailView.xml once.
            using (GridLayoutManager gridLayoutManager = new GridLayoutManager(configManager.AppDataPath + @"DetailView.xml", parentView))
            {
                gridLayoutManager.LoadFromXml();
            }

            // Parent would repeat the same value on every subtask row, so it stays hidden
            // whatever the saved layout says.
            parentView.Columns["Parent"].Visible = false;
            // Copies the master's current setting because ShowVerticalLines changes gridView1
            // alone.
            parentView.OptionsView.ShowVerticalLines = gridView1.OptionsView.ShowVerticalLines;
        }

        void OnDetailViewLayout(object sender, EventArgs e)
        {
            // gridView1.Layout is copied to detail views, so this handler fires for both levels.
            // Only a detail view's layout is written here; the master layout is saved on Dispose.
            if (gridControl1.FocusedView.IsDetailView)
            {
                GridView detailView = gridControl1.FocusedView as GridView;

                // Every detail view writes this same file, so the last detail layout that changed
                // applies to all subtask views.
                using (GridLayoutManager detailViewManager = new GridLayoutManager(configManager.AppDataPath + @"DetailView.xml", detailView))
                {
                    detailViewManager.SaveToXml();
                }
            }
        }

        /// <summary>
        /// Writes the picker's date and time straight onto the Task, then raises TaskEdited. The
        /// column value itself is derived, so nothing else is read back from the editor.
        /// </summary>
        void OnResultValueNeeded(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // The focused view is whichever level holds the open editor, master or detail.
            GridView masterView = gridControl1.FocusedView as GridView;
            Task task = masterView.GetFocusedRow() as Task;

            if (task == null) return;

            // If the focused column is neither date column, the task is left unchanged but
            // TaskEdited still fires.
            if (masterView.FocusedColumn == masterView.Columns["StartDateTime"])
            {
                task.StartDate = dateTimeControl1.Date;
                task.StartTime = dateTimeControl1.Time;
            }
            else if (masterView.FocusedColumn == masterView.Columns["DueDateTime"])
            {
                task.DueDate = dateTimeControl1.Date;
                task.DueTime = dateTimeControl1.Time;
            }

            if (TaskEdited != null)
            {
                TaskEdited(this, new TaskEventArgs() { Task = task });
            }
        }

        /// <summary>
        /// One popup editor serves both the Start and Due columns. The focused column decides which
        /// pair of date and time fields is loaded into the picker.
        /// </summary>
        void OnPopup(object sender, EventArgs e)
        {
            // Reads the focused view for the same reason as OnResultValueNeeded, since the editor
            // can open in a detail view.
            GridView masterView = gridControl1.FocusedView as GridView;
            Task task = masterView.GetFocusedRow() as Task;

            if (task == null) return;

            // If the focused column is neither date column, the picker keeps whatever it held from
            // the last popup.
            if (masterView.FocusedColumn == masterView.Columns["StartDateTime"])
            {
                dateTimeControl1.Date = task.StartDate;
                dateTimeControl1.Time = task.StartTime;
            }
            else if (masterView.FocusedColumn == masterView.Columns["DueDateTime"])
            {
                dateTimeControl1.Date = task.DueDate;
                dateTimeControl1.Time = task.DueTime;
            }
        }

        /// <summary>
        /// Marks the row modified when the close is not cancelled, so the grid commits the change.
        /// </summary>
        void OnQueryCloseUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (e.Cancel == false)
            {
                // Marks the row on the focused level, where the editor is open.
                GridView masterView = gridControl1.FocusedView as GridView;

                masterView.SetFocusedRowModified();
            }
        }

        /// <summary>
        /// Refreshes the row so the derived date column shows the new value after the popup closes.
        /// </summary>
        void OnClosed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            (gridControl1.FocusedView as GridView).UpdateCurrentRow();
        }

        void OnCustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // Completed dates are shown as natural text; a value equal to the editor's NullDate,
            // the Unix epoch, means no date.
            e.DisplayText = DateTimeUtil.GetNaturalDate((DateTime)e.Value);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The picker fills the popup, whose size is fixed at 245 by 85 in the designer.
        /// </summary>
        void PreparePopupDateTimeControl()
        {
            // The popup control is created here rather than in the designer, and the picker is
            // docked to fill it.
            dateTimeControl1.Dock = DockStyle.Fill;
            popupContainerEdit1.PopupControl = new PopupContainerControl();
            popupContainerEdit1.PopupControl.Controls.Add(dateTimeControl1);
        }

        /// <summary>
        /// The layout manager is created once per control and loads the saved master layout
        /// immediately.
        /// </summary>
        void PrepareLayoutManager()
        {
            // The null check turns a second call into a no-op, so the saved master file is read
            // once per control.
            if (layoutManager == null)
            {
                layoutManager = new GridLayoutManager(configManager.AppDataPath + @"MasterView.xml", this.gridView1);
                layoutManager.LoadFromXml();
            }
        }

        void ExpandAllMasterViews()
        {
            gridView1.BeginUpdate();

            try
            {
                // Row handles 0 to DataRowCount-1 are data rows. BeginUpdate keeps the grid from
                // redrawing after each expansion.
                int n = gridView1.DataRowCount;
                for (int i = 0; i < n; i++)
                    gridView1.SetMasterRowExpanded(i, true);
            }
            finally
            {
                // Runs even if an expand throws, so the view is not left inside an update.
                gridView1.EndUpdate();
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// One level node on the SubTasks relation creates the subtask level. All handlers attach
        /// to gridView1 only and reach detail views through OnViewRegistered. The format conditions
        /// grey Folder and Context values of "0", a zero Length and Status "None". They grey and
        /// strike through a whole row whose Completed is true and bold High priority. The Start and
        /// Due styles use expressions read from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskView));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition3 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition4 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition5 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition6 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition7 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition8 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition9 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition10 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition11 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition12 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition13 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition14 = new DevExpress.XtraGrid.StyleFormatCondition();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition15 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repLookupFolder = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colContext = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repLookupContext = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCompleted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCheckCompleted = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repComboStatus = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colPriority = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repComboPriority = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colDueDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.popupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.colStartDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repComboLength = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repMemoNote = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.repDateCompleted = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repComboRepeat = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTags = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCompletedDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRepeat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colParentId = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repLookupFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLookupContext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCheckCompleted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repMemoNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateCompleted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateCompleted.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboRepeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // colFolder
            // 
            this.colFolder.Caption = "Folder";
            this.colFolder.ColumnEdit = this.repLookupFolder;
            this.colFolder.FieldName = "Folder";
            this.colFolder.Name = "colFolder";
            this.colFolder.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colFolder.Visible = true;
            this.colFolder.VisibleIndex = 2;
            this.colFolder.Width = 59;
            // 
            // repLookupFolder
            // 
            this.repLookupFolder.AutoHeight = false;
            this.repLookupFolder.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repLookupFolder.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
            this.repLookupFolder.DisplayMember = "Name";
            this.repLookupFolder.Name = "repLookupFolder";
            this.repLookupFolder.ShowHeader = false;
            this.repLookupFolder.ValueMember = "Id";
            // 
            // colContext
            // 
            this.colContext.Caption = "Context";
            this.colContext.ColumnEdit = this.repLookupContext;
            this.colContext.FieldName = "Context";
            this.colContext.Name = "colContext";
            this.colContext.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colContext.Visible = true;
            this.colContext.VisibleIndex = 3;
            this.colContext.Width = 48;
            // 
            // repLookupContext
            // 
            this.repLookupContext.AutoHeight = false;
            this.repLookupContext.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repLookupContext.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
            this.repLookupContext.DisplayMember = "Name";
            this.repLookupContext.Name = "repLookupContext";
            this.repLookupContext.ShowHeader = false;
            this.repLookupContext.ValueMember = "Id";
            // 
            // colCompleted
            // 
            this.colCompleted.Caption = "Completed";
            this.colCompleted.ColumnEdit = this.repCheckCompleted;
            this.colCompleted.FieldName = "Completed";
            this.colCompleted.Name = "colCompleted";
            this.colCompleted.OptionsColumn.AllowSize = false;
            this.colCompleted.OptionsColumn.FixedWidth = true;
            this.colCompleted.OptionsColumn.ShowCaption = false;
            this.colCompleted.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colCompleted.Visible = true;
            this.colCompleted.VisibleIndex = 0;
            this.colCompleted.Width = 20;
            // 
            // repCheckCompleted
            // 
            this.repCheckCompleted.AutoHeight = false;
            this.repCheckCompleted.Caption = "Check";
            this.repCheckCompleted.Name = "repCheckCompleted";
            // 
            // colStatus
            // 
            this.colStatus.Caption = "Status";
            this.colStatus.ColumnEdit = this.repComboStatus;
            this.colStatus.FieldName = "StatusString";
            this.colStatus.Name = "colStatus";
            this.colStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colStatus.Visible = true;
            this.colStatus.VisibleIndex = 9;
            this.colStatus.Width = 66;
            // 
            // repComboStatus
            // 
            this.repComboStatus.AutoHeight = false;
            this.repComboStatus.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repComboStatus.Items.AddRange(new object[] {
                "Not Started",
                "In Progress",
                "On Hold",
                "Completed",
                "Cancelled"});
            this.repComboStatus.Name = "repComboStatus";
            // 
            // colPriority
            // 
            this.colPriority.Caption = "Priority";
            this.colPriority.ColumnEdit = this.repComboPriority;
            this.colPriority.FieldName = "PriorityString";
            this.colPriority.Name = "colPriority";
            this.colPriority.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colPriority.Visible = true;
            this.colPriority.VisibleIndex = 8;
            this.colPriority.Width = 54;
            // 
            // repComboPriority
            // 
            this.repComboPriority.AutoHeight = false;
            this.repComboPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repComboPriority.Items.AddRange(new object[] {
                "High",
                "Normal",
                "Low"});
            this.repComboPriority.Name = "repComboPriority";
            // 
            // colDueDateTime
            // 
            this.colDueDateTime.Caption = "Due";
            this.colDueDateTime.ColumnEdit = this.popupContainerEdit1;
            this.colDueDateTime.FieldName = "DueDateTime";
            this.colDueDateTime.Name = "colDueDateTime";
            this.colDueDateTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.colDueDateTime.OptionsFilter.AllowFilter = false;
            this.colDueDateTime.OptionsFilter.ShowEmptyDateFilter = true;
            this.colDueDateTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colDueDateTime.Visible = true;
            this.colDueDateTime.VisibleIndex = 5;
            this.colDueDateTime.Width = 58;
            // 
            // popupContainerEdit1
            // 
            this.popupContainerEdit1.AutoHeight = false;
            this.popupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.popupContainerEdit1.Name = "popupContainerEdit1";
            this.popupContainerEdit1.PopupFormSize = new System.Drawing.Size(245, 85);
            this.popupContainerEdit1.PopupSizeable = false;
            this.popupContainerEdit1.ShowPopupCloseButton = false;
            this.popupContainerEdit1.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.OnResultValueNeeded);
            this.popupContainerEdit1.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.OnQueryCloseUp);
            this.popupContainerEdit1.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.OnClosed);
            this.popupContainerEdit1.Popup += new System.EventHandler(this.OnPopup);
            // 
            // colStartDateTime
            // 
            this.colStartDateTime.Caption = "Start";
            this.colStartDateTime.ColumnEdit = this.popupContainerEdit1;
            this.colStartDateTime.FieldName = "StartDateTime";
            this.colStartDateTime.Name = "colStartDateTime";
            this.colStartDateTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colStartDateTime.OptionsFilter.AllowFilter = false;
            this.colStartDateTime.OptionsFilter.ShowEmptyDateFilter = true;
            this.colStartDateTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colStartDateTime.Width = 44;
            // 
            // colLength
            // 
            this.colLength.Caption = "Length";
            this.colLength.ColumnEdit = this.repComboLength;
            this.colLength.FieldName = "Length";
            this.colLength.Name = "colLength";
            this.colLength.OptionsFilter.AllowFilter = false;
            this.colLength.Width = 45;
            // 
            // repComboLength
            // 
            this.repComboLength.AutoHeight = false;
            this.repComboLength.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repComboLength.Items.AddRange(new object[] {
                "0",
                "5",
                "15",
                "30",
                "45",
                "60",
                "90",
                "120"});
            this.repComboLength.Name = "repComboLength";
            // 
            // repMemoNote
            // 
            this.repMemoNote.AutoHeight = false;
            this.repMemoNote.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repMemoNote.Name = "repMemoNote";
            // 
            // repDateCompleted
            // 
            this.repDateCompleted.AutoHeight = false;
            this.repDateCompleted.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repDateCompleted.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repDateCompleted.MinValue = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.repDateCompleted.Name = "repDateCompleted";
            this.repDateCompleted.NullDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.repDateCompleted.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.OnCustomDisplayText);
            // 
            // repComboRepeat
            // 
            this.repComboRepeat.AutoHeight = false;
            this.repComboRepeat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repComboRepeat.Items.AddRange(new object[] {
                "None",
                "Daily",
                "Weekly",
                "Biweekly",
                "Monthly",
                "Bimonthly",
                "Yearly"});
            this.repComboRepeat.Name = "repComboRepeat";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.RelationName = "SubTasks";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
                gridLevelNode1});
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.repCheckCompleted,
                this.repLookupFolder,
                this.repLookupContext,
                this.repMemoNote,
                this.repDateCompleted,
                this.repComboRepeat,
                this.popupContainerEdit1,
                this.repComboStatus,
                this.repComboPriority,
                this.repComboLength});
            this.gridControl1.Size = new System.Drawing.Size(642, 436);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});
            this.gridControl1.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.OnViewRegistered);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.colCompleted,
                this.colTitle,
                this.colFolder,
                this.colContext,
                this.colPriority,
                this.colStatus,
                this.colTags,
                this.colNote,
                this.colStartDateTime,
                this.colDueDateTime,
                this.colCompletedDateTime,
                this.colRepeat,
                this.colLength,
                this.colParentId});
            this.gridView1.DetailVerticalIndent = 7;
            styleFormatCondition1.Appearance.ForeColor = System.Drawing.Color.Silver;
            styleFormatCondition1.Appearance.Options.UseForeColor = true;
            styleFormatCondition1.Column = this.colFolder;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition1.Value1 = "0";
            styleFormatCondition2.Appearance.ForeColor = System.Drawing.Color.Silver;
            styleFormatCondition2.Appearance.Options.UseForeColor = true;
            styleFormatCondition2.Column = this.colContext;
            styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition2.Value1 = "0";
            styleFormatCondition3.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, (System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Strikeout));
            styleFormatCondition3.Appearance.ForeColor = System.Drawing.Color.Gray;
            styleFormatCondition3.Appearance.Options.HighPriority = true;
            styleFormatCondition3.Appearance.Options.UseFont = true;
            styleFormatCondition3.Appearance.Options.UseForeColor = true;
            styleFormatCondition3.ApplyToRow = true;
            styleFormatCondition3.Column = this.colCompleted;
            styleFormatCondition3.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition3.Value1 = true;
            styleFormatCondition4.Appearance.ForeColor = System.Drawing.Color.Silver;
            styleFormatCondition4.Appearance.Options.UseForeColor = true;
            styleFormatCondition4.Column = this.colStatus;
            styleFormatCondition4.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition4.Value1 = "None";
            styleFormatCondition5.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition5.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            styleFormatCondition5.Appearance.Options.UseFont = true;
            styleFormatCondition5.Appearance.Options.UseForeColor = true;
            styleFormatCondition5.Column = this.colStatus;
            styleFormatCondition5.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition5.Value1 = "Next Action";
            styleFormatCondition6.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition6.Appearance.ForeColor = System.Drawing.Color.Maroon;
            styleFormatCondition6.Appearance.Options.UseFont = true;
            styleFormatCondition6.Appearance.Options.UseForeColor = true;
            styleFormatCondition6.Column = this.colStatus;
            styleFormatCondition6.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition6.Value1 = "Active";
            styleFormatCondition7.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition7.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            styleFormatCondition7.Appearance.Options.UseFont = true;
            styleFormatCondition7.Appearance.Options.UseForeColor = true;
            styleFormatCondition7.Column = this.colPriority;
            styleFormatCondition7.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition7.Value1 = "High";
            styleFormatCondition8.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition8.Appearance.ForeColor = System.Drawing.Color.Maroon;
            styleFormatCondition8.Appearance.Options.UseFont = true;
            styleFormatCondition8.Appearance.Options.UseForeColor = true;
            styleFormatCondition8.Column = this.colPriority;
            styleFormatCondition8.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition8.Value1 = "Highest";
            styleFormatCondition9.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition9.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            styleFormatCondition9.Appearance.Options.UseFont = true;
            styleFormatCondition9.Appearance.Options.UseForeColor = true;
            styleFormatCondition9.Column = this.colDueDateTime;
            styleFormatCondition9.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition9.Expression = resources.GetString("formatConditionRuleExpression1.Expression");
            styleFormatCondition10.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition10.Appearance.Options.UseFont = true;
            styleFormatCondition10.Column = this.colDueDateTime;
            styleFormatCondition10.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition10.Expression = resources.GetString("formatConditionRuleExpression2.Expression");
            styleFormatCondition11.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition11.Appearance.ForeColor = System.Drawing.Color.Maroon;
            styleFormatCondition11.Appearance.Options.UseFont = true;
            styleFormatCondition11.Appearance.Options.UseForeColor = true;
            styleFormatCondition11.Column = this.colDueDateTime;
            styleFormatCondition11.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition11.Expression = resources.GetString("formatConditionRuleExpression3.Expression");
            styleFormatCondition12.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition12.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            styleFormatCondition12.Appearance.Options.UseFont = true;
            styleFormatCondition12.Appearance.Options.UseForeColor = true;
            styleFormatCondition12.Column = this.colStartDateTime;
            styleFormatCondition12.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition12.Expression = resources.GetString("formatConditionRuleExpression7.Expression");
            styleFormatCondition13.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition13.Appearance.Options.UseFont = true;
            styleFormatCondition13.Column = this.colStartDateTime;
            styleFormatCondition13.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition13.Expression = resources.GetString("formatConditionRuleExpression5.Expression");
            styleFormatCondition14.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            styleFormatCondition14.Appearance.ForeColor = System.Drawing.Color.Maroon;
            styleFormatCondition14.Appearance.Options.UseFont = true;
            styleFormatCondition14.Appearance.Options.UseForeColor = true;
            styleFormatCondition14.Column = this.colStartDateTime;
            styleFormatCondition14.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition14.Expression = resources.GetString("formatConditionRuleExpression6.Expression");
            styleFormatCondition15.Appearance.ForeColor = System.Drawing.Color.Silver;
            styleFormatCondition15.Appearance.Options.UseForeColor = true;
            styleFormatCondition15.Column = this.colLength;
            styleFormatCondition15.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition15.Value1 = 0;
            this.gridView1.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
                styleFormatCondition1,
                styleFormatCondition2,
                styleFormatCondition3,
                styleFormatCondition4,
                styleFormatCondition5,
                styleFormatCondition6,
                styleFormatCondition7,
                styleFormatCondition8,
                styleFormatCondition9,
                styleFormatCondition10,
                styleFormatCondition11,
                styleFormatCondition12,
                styleFormatCondition13,
                styleFormatCondition14,
                styleFormatCondition15});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.GroupFormat = "[#image]{1} {2}";
            this.gridView1.LevelIndent = 30;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridView1.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.gridView1.OptionsDetail.ShowDetailTabs = false;
            this.gridView1.OptionsPrint.ExpandAllDetails = true;
            this.gridView1.OptionsPrint.PrintDetails = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupedColumns = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.OnCellClick);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
            this.gridView1.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.OnMasterRowExpanded);
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnPopupMenuShowing);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
            this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnCustomColumnSort);
            this.gridView1.Layout += new System.EventHandler(this.OnDetailViewLayout);
            // 
            // colTitle
            // 
            this.colTitle.Caption = "Task";
            this.colTitle.FieldName = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colTitle.OptionsFilter.AllowFilter = false;
            this.colTitle.Visible = true;
            this.colTitle.VisibleIndex = 1;
            this.colTitle.Width = 198;
            // 
            // colTags
            // 
            this.colTags.Caption = "Tags";
            this.colTags.FieldName = "Tag";
            this.colTags.Name = "colTags";
            this.colTags.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colTags.Visible = true;
            this.colTags.VisibleIndex = 4;
            this.colTags.Width = 38;
            // 
            // colNote
            // 
            this.colNote.Caption = "Note";
            this.colNote.ColumnEdit = this.repMemoNote;
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            this.colNote.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colNote.OptionsFilter.AllowFilter = false;
            this.colNote.Visible = true;
            this.colNote.VisibleIndex = 6;
            this.colNote.Width = 41;
            // 
            // colCompletedDateTime
            // 
            this.colCompletedDateTime.Caption = "Completed Date";
            this.colCompletedDateTime.ColumnEdit = this.repDateCompleted;
            this.colCompletedDateTime.FieldName = "CompletionDate";
            this.colCompletedDateTime.Name = "colCompletedDateTime";
            this.colCompletedDateTime.OptionsFilter.ShowEmptyDateFilter = true;
            this.colCompletedDateTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colCompletedDateTime.Width = 53;
            // 
            // colRepeat
            // 
            this.colRepeat.Caption = "Repeat";
            this.colRepeat.ColumnEdit = this.repComboRepeat;
            this.colRepeat.FieldName = "Repeat";
            this.colRepeat.Name = "colRepeat";
            this.colRepeat.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colRepeat.Visible = true;
            this.colRepeat.VisibleIndex = 7;
            this.colRepeat.Width = 48;
            // 
            // colParentId
            // 
            this.colParentId.Caption = "Parent";
            this.colParentId.FieldName = "Parent";
            this.colParentId.Name = "colParentId";
            this.colParentId.OptionsColumn.ReadOnly = true;
            // 
            // TaskView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = "TaskView";
            this.Size = new System.Drawing.Size(642, 436);
            ((System.ComponentModel.ISupportInitialize)(this.repLookupFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLookupContext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCheckCompleted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repMemoNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateCompleted.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateCompleted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repComboRepeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
