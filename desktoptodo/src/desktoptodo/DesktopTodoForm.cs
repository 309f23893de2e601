/*
 * Builds all parts in a fixed order: data before controllers, controllers before the first
 * ShowDataView, and the saved navigation state is restored on load. Commands go to a fixed
 * controller or view, or to whichever controller ShowDataView has made active. The mSyncing and
 * mCloseAfterSync flags join sync rounds to closing: StartSync sets mSyncing, FinishSync clears it
 * and then either reloads the views or closes the window. Closing stores the session, layouts,
 * theme, configuration, sync lists and pending changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using desktoptodo.Controller;
using desktoptodo.View;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    /// <summary>
    /// The main window. It makes the configuration, the database context, the tag manager, the
    /// views with their controllers and the synchronizer, joins them, and owns the commands of
    /// every view.
    /// </summary>
    public partial class DesktopTodoForm : XtraForm, IApplicationView
    {
        #region Fields

        /// <summary>
        /// Holds the data path, the session and the sync and grid options; it is saved on close and
        /// after each sync round.
        /// </summary>
        private ConfigManager mConfig;
        private DesktopTodoContext mDbContext;
        private TagManager mTagManager;
        /// <summary>
        /// One instance is shared by the task and calendar controllers, so it must exist before
        /// InitializeControllers runs.
        /// </summary>
        private TaskSelectionParam mSelectionParam;

        private NavigationViewController mNavigationController;
        private TaskViewController mTaskController;
        private NotesViewController mNotesController;
        private CalendarViewController mCalendarController;
        /// <summary>
        /// The data view now visible, set only by ShowDataView; the expand and collapse group
        /// commands go to it.
        /// </summary>
        private IDataView mActiveDataView;

        private ThemeManager mThemeManager;
        private BarLayoutManager mBarLayout;
        private DesktopTodoSynchronizer mSynchronizer;

        /// <summary>
        /// True from StartSync until FinishSync; SyncNow returns early while it is set, so a timer
        /// tick or click during a round starts no second round.
        /// </summary>
        private bool mSyncing;
        /// <summary>
        /// Set when a close was cancelled to wait for a round, and never cleared, so the second
        /// Close passes OnFormClosing even with Sync on exit.
        /// </summary>
        private bool mCloseAfterSync;

        #endregion

        #region Constructor

        public DesktopTodoForm()
        {
            // The designer controls must exist first, because the controllers are handed the views
            // and the preview.
            InitializeComponent();

            // InitializeControllers reads mDbContext, mTagManager and mSelectionParam, so the data
            // must be ready first.
            InitializeData();
            InitializeControllers();

            // The static call fills the skins submenu; the instance then loads the saved theme.
            ThemeManager.initThemeMenu(barSubItemSkins);
            mThemeManager = new ThemeManager();
            mThemeManager.Load();

            // The manager keeps the bars as designed, for Reset Layout, before the saved layout is
            // applied.
            mBarLayout = new BarLayoutManager(mConfig.AppDataPath + "BarLayout.xml", barManager);
            mBarLayout.LoadFromXml();

            // Runs last, so the grid lines and the sync timer follow the loaded configuration.
            ApplyOptions();
        }

        private void InitializeData()
        {
            mConfig = new ConfigManager();
            // The migrator makes its own context from this path, so it must name the same folder
            // before the first context is made.
            MigrationsContextFactory.DATA_PATH = mConfig.AppDataPath;
            mConfig.LoadSession(Session.CurrentSession());

            // InitData runs before any controller queries the context.
            mDbContext = new DesktopTodoContext(mConfig.AppDataPath);
            mDbContext.InitData();

            mTagManager = new TagManager();
            mTagManager.BeginUpdate();
            // Every stored tag is parsed into the manager inside one BeginUpdate and EndUpdate
            // pair.
            mDbContext.GetTags().ForEach(mTagManager.Parse);
            mTagManager.EndUpdate();

            // Open tasks always pass; completed ones are kept back to yesterday, which the
            // Completed Yesterday node needs. The other bounds let every date, priority and status
            // through.
            mSelectionParam = new TaskSelectionParam
            {
                CompletedStart = DateTime.Today.AddDays(-1),
                MaxDate = DateTime.MaxValue,
                MinPriority = 0,
                MaxStatus = 4
            };
        }

        private void InitializeControllers()
        {
            // Each controller's base constructor sets its view's Controller, which ShowDataView
            // later reads.
            mNavigationController = new NavigationViewController(this, navigationView, mDbContext, mTagManager);
            mTaskController = new TaskViewController(this, taskView, mDbContext, mTagManager, mSelectionParam);
            mNotesController = new NotesViewController(this, notesView, mDbContext);
            mCalendarController = new CalendarViewController(this, calendarView, mDbContext, mTagManager, mSelectionParam);

            taskPreview.DbContext = mDbContext;

            // The synchronizer gets this form as its IApplicationView and shares the one context;
            // LoadSyncList restores the pending lists that SaveSyncList stored.
            mSynchronizer = new DesktopTodoSynchronizer(this, mTagManager) { DbContext = mDbContext };
            mSynchronizer.LoadSyncList();

            // Called only after every controller exists, so dataView.Controller is set; the task
            // view is the start view.
            ShowDataView(taskView);
        }

        #endregion

        #region Start and close

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Saved states are restored before the current node is loaded into the active
            // controller.
            mNavigationController.LoadStates();
            mNavigationController.LoadCurrentNavigation();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Syncing from OnShown means the progress bar and status appear on a visible window.
            if (mConfig.SyncOnStart) SyncNow();
        }

        /// <summary>
        /// A sync round runs on asynchronous replies, so closing waits for it: with Sync on exit a
        /// round is started first, and FinishSync closes the window when the round has ended.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Application.Exit, after the crash report, ends the program without waiting.
            if (e.CloseReason != CloseReason.ApplicationExitCall && (mSyncing || (mConfig.SyncOnExit && !mCloseAfterSync)))
            {
                // Example with Sync on exit: the first close is cancelled, the flag is set and a
                // round starts; FinishSync then calls Close, and with mSyncing false and
                // mCloseAfterSync true the close goes on. If a round was already running, no new
                // one starts and its FinishSync closes.
                e.Cancel = true;
                mCloseAfterSync = true;
                if (!mSyncing) SyncNow();
                return;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Stores the state of the window and the pending changes; the views store their grid
        /// layouts when the window disposes them.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopped first, so no tick starts a sync while the state is being stored.
            timerSync.Stop();

            mNavigationController.SaveStates();
            mSynchronizer.SaveSyncList();
            mConfig.StoreSession(Session.CurrentSession());
            mThemeManager.Save();
            mBarLayout.SaveToXml();
            mBarLayout.Dispose();
            mConfig.Save();
            // Pending database changes are saved after everything else.
            mDbContext.SaveChanges();

            base.OnFormClosed(e);
        }

        #endregion

        #region Views

        /// <summary>
        /// Shows one data view and makes its controller the one the navigation pane loads; the
        /// task preview belongs to the task list.
        /// </summary>
        private void ShowDataView(IDataView dataView)
        {
            mActiveDataView = dataView;

            taskView.Visible = dataView == taskView;
            notesView.Visible = dataView == notesView;
            calendarView.Visible = dataView == calendarView;
            // The second panel holds the task preview, so it is shown only with the task list.
            splitContainerData.Panel2Collapsed = dataView != taskView;

            barCheckItemTasks.Checked = dataView == taskView;
            barCheckItemNotes.Checked = dataView == notesView;
            barCheckItemCalendar.Checked = dataView == calendarView;

            // This is what ActiveController and LoadCurrentNavigation use, so commands always
            // reach the visible view's controller.
            mNavigationController.ActiveDataViewController = dataView.Controller;
        }

        private void SwitchDataView(IDataView dataView)
        {
            ShowDataView(dataView);
            // ShowDataView loads nothing; this call fills the newly shown view with the focused
            // node's items.
            mNavigationController.LoadCurrentNavigation();
        }

        /// <summary>
        /// Reloads what a sync may have changed: the folder and context lists, the tree and the
        /// focused node's items.
        /// </summary>
        private void ReloadViews()
        {
            // The controllers reload their folder lists before the tree is rebuilt and the focused
            // node is loaded again.
            mTaskController.ReloadData();
            mNotesController.ReloadData();
            mNavigationController.ReloadData();
            mNavigationController.LoadCurrentNavigation();
        }

        private void ApplyOptions()
        {
            taskView.ShowVerticalLines = mConfig.ShowVerticalGridLines;
            notesView.ShowVerticalLines = mConfig.ShowVerticalGridLines;

            // The interval is taken in milliseconds and cast to int; for example, 15 minutes gives
            // 900000.
            timerSync.Interval = (int)mConfig.SyncInterval.TotalMilliseconds;
            timerSync.Enabled = mConfig.SyncOnInterval;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The note editor is part of the notes view, so that view is shown first.
        /// </summary>
        private void NewNote()
        {
            // Switching first also loads the focused node's notes into that view.
            if (mActiveDataView != notesView) SwitchDataView(notesView);
            mNotesController.NewNote(navigationView.FocusedNavigation);
        }

        private void Export(string filter, Action<string> export)
        {
            using (var dialog = new SaveFileDialog { Filter = filter })
            {
                // The export runs only on OK; a cancelled dialog does nothing, and the dialog is
                // disposed either way.
                if (dialog.ShowDialog(this) == DialogResult.OK) export(dialog.FileName);
            }
        }

        private void ShowOptions()
        {
            using (var dialog = new OptionDialog(mConfig))
            {
                // The grid lines and timer are reapplied from mConfig only when the dialog ends
                // with OK.
                if (dialog.ShowDialog(this) == DialogResult.OK) ApplyOptions();
            }
        }

        private void ResetLayout()
        {
            // Restores the bar layout kept when the manager was made, then the two grids reset
            // their own layouts.
            mBarLayout.LoadFromStream();
            taskView.ResetLayout();
            notesView.ResetLayout();
        }

        private void SyncNow()
        {
            if (mSyncing) return;

            // The flag, button and progress bar are set before the round starts.
            StartSync();
            mSynchronizer.Sync();
        }

        private DataViewController ActiveController
        {
            // Read from the navigation controller, which ShowDataView keeps in step with
            // mActiveDataView.
            get { return mNavigationController.ActiveDataViewController; }
        }

        /// <summary>
        /// The second argument is false here and true for the subtask command below.
        /// </summary>
        private void barButtonItemNewTask_ItemClick(object sender, ItemClickEventArgs e)
            => mTaskController.NewTask(navigationView.FocusedNavigation, false);

        private void barButtonItemNewSubtask_ItemClick(object sender, ItemClickEventArgs e)
            => mTaskController.NewTask(navigationView.FocusedNavigation, true);

        private void barButtonItemNewNote_ItemClick(object sender, ItemClickEventArgs e) => NewNote();

        /// <summary>
        /// The exports and print always use the task list, whatever view is shown.
        /// </summary>
        private void barButtonItemExportText_ItemClick(object sender, ItemClickEventArgs e)
            => Export("Text files (*.txt)|*.txt", taskView.ExportToText);

        private void barButtonItemExportPdf_ItemClick(object sender, ItemClickEventArgs e)
            => Export("PDF files (*.pdf)|*.pdf", taskView.ExportToPdf);

        private void barButtonItemExportXlsx_ItemClick(object sender, ItemClickEventArgs e)
            => Export("Excel workbooks (*.xlsx)|*.xlsx", taskView.ExportToXlsx);

        private void barButtonItemPrint_ItemClick(object sender, ItemClickEventArgs e) => taskView.Print();

        private void barButtonItemSync_ItemClick(object sender, ItemClickEventArgs e) => SyncNow();

        private void barButtonItemExit_ItemClick(object sender, ItemClickEventArgs e) => Close();

        private void barButtonItemEdit_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.EditItem();

        private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.DeleteItem();

        private void barButtonItemFind_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.Find();

        private void barButtonItemFilter_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.Filter();

        private void barButtonItemGroup_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.Group();

        private void barButtonItemColumns_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.Columns();

        private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e) => ActiveController.Refresh();

        private void barCheckItemTasks_ItemClick(object sender, ItemClickEventArgs e) => SwitchDataView(taskView);

        private void barCheckItemNotes_ItemClick(object sender, ItemClickEventArgs e) => SwitchDataView(notesView);

        private void barCheckItemCalendar_ItemClick(object sender, ItemClickEventArgs e) => SwitchDataView(calendarView);

        /// <summary>
        /// Group commands go to the visible view, while the subtask commands below always go to the
        /// task list.
        /// </summary>
        private void barButtonItemExpandGroups_ItemClick(object sender, ItemClickEventArgs e) => mActiveDataView.ExpandGroups();

        private void barButtonItemCollapseGroups_ItemClick(object sender, ItemClickEventArgs e) => mActiveDataView.CollapseGroups();

        private void barButtonItemExpandSubtasks_ItemClick(object sender, ItemClickEventArgs e) => taskView.ExpandDetailFocusedRow();

        private void barButtonItemCollapseSubtasks_ItemClick(object sender, ItemClickEventArgs e) => taskView.CollapseDetailFocusedRow();

        private void barButtonItemResetLayout_ItemClick(object sender, ItemClickEventArgs e) => ResetLayout();

        private void barButtonItemOptions_ItemClick(object sender, ItemClickEventArgs e) => ShowOptions();

        private void barButtonItemNavigationAdd_ItemClick(object sender, ItemClickEventArgs e) => mNavigationController.Add();

        private void barButtonItemNavigationRename_ItemClick(object sender, ItemClickEventArgs e) => mNavigationController.Edit();

        private void barButtonItemNavigationDelete_ItemClick(object sender, ItemClickEventArgs e) => mNavigationController.Delete();

        /// <summary>
        /// Goes through SyncNow, so a tick during a running round is ignored.
        /// </summary>
        private void timerSync_Tick(object sender, EventArgs e) => SyncNow();

        #endregion

        #region IApplicationView

        /// <summary>
        /// Add works on the roots and their items; only folders and contexts can be renamed or
        /// deleted.
        /// </summary>
        public void ShowNavigationPopupMenu(Navigation navigation)
        {
            // Rename and Delete share one rule, enabled only for folder and context nodes.
            barButtonItemNavigationRename.Enabled = navigation is FolderNavigation || navigation is ContextNavigation;
            barButtonItemNavigationDelete.Enabled = barButtonItemNavigationRename.Enabled;
            popupMenuNavigation.ShowPopup(Control.MousePosition);
        }

        public void ShowSimpleMessageBox(string message)
        {
            XtraMessageBox.Show(message);
        }

        public void ShowWarningMessageBox(string message, string caption)
        {
            XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowErrorMessageBox(string message, string caption)
        {
            XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowInfoMessageBox(string message, string caption)
        {
            XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowSyncCount(int count)
        {
            barStaticItemSyncCount.Caption = "Changes to sync: " + count;
        }

        public void ShowProgressBar(bool show)
        {
            progressBarSync.Visible = show;
        }

        public void SetAppStatus(string caption)
        {
            barStaticItemAppStatus.Caption = caption;
        }

        public void SetTaskStatus(List<Task> tasks)
        {
            // Example: ten tasks with three completed gives "Tasks: 10 (3 completed)".
            barStaticItemCount.Caption = string.Format("Tasks: {0} ({1} completed)", tasks.Count, tasks.Count(t => t.Completed));
        }

        public void SetNoteStatus(List<Note> notes)
        {
            barStaticItemCount.Caption = "Notes: " + notes.Count;
        }

        /// <summary>
        /// Shows the node's path from its root, found through the ParentId chain.
        /// </summary>
        public void SetNavigationStatus(Navigation navigation, List<Navigation> navs)
        {
            var titles = new List<string>();
            // Each step looks up the node whose Id equals the current ParentId and puts its title
            // in front; the loop ends when no node matches. A context Home under a root Contexts
            // gives "Contexts > Home".
            for (Navigation nav = navigation; nav != null; nav = navs.FirstOrDefault(n => n.Id == nav.ParentId))
                titles.Insert(0, nav.Title);

            barStaticItemNavigation.Caption = string.Join(" > ", titles);
        }

        public void ShowTaskPreview(Task task)
        {
            taskPreview.Task = task;
        }

        public void ShowItemNewPopupMenu()
        {
            popupMenuNew.ShowPopup(Control.MousePosition);
        }

        public void ShowItemEditPopupMenu()
        {
            popupMenuEdit.ShowPopup(Control.MousePosition);
        }

        public void StartSync()
        {
            // Disabling the Sync button keeps a click from reaching SyncNow during the round.
            mSyncing = true;
            barButtonItemSync.Enabled = false;
            ShowProgressBar(true);
            SetAppStatus("Syncing");
        }

        /// <summary>
        /// Ends a round, whether it succeeded or not: saves the changes and the pending sync lists,
        /// then reloads the views, or closes the window when it waited for the round.
        /// </summary>
        public void FinishSync()
        {
            // The flag is cleared before the close below, so OnFormClosing lets that close go
            // through.
            mSyncing = false;
            barButtonItemSync.Enabled = true;
            ShowProgressBar(false);
            SetAppStatus("Ready");

            // The changes and the pending sync lists are stored after each round, so a later crash
            // does not lose them.
            mDbContext.SaveChanges();
            mSynchronizer.SaveSyncList();
            mConfig.StoreSession(Session.CurrentSession());
            mConfig.Save();

            // BeginInvoke delays the Close until FinishSync has returned, so the window does not
            // close in the middle of this call.
            if (mCloseAfterSync)
                BeginInvoke(new MethodInvoker(Close));
            else
                ReloadViews();
        }

        #endregion
    }
}
