namespace desktoptodo
{
    partial class DesktopTodoForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barMainMenu = new DevExpress.XtraBars.Bar();
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barSubItemFile = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemEdit = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemView = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemTools = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemExport = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemSkins = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemNewTask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNewSubtask = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNewNote = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNewNavigation = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportText = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportPdf = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportXlsx = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSync = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFind = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFilter = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemTasks = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemNotes = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendar = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItemGroup = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemColumns = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExpandGroups = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCollapseGroups = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExpandSubtasks = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCollapseSubtasks = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemResetLayout = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOptions = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNavigationAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNavigationRename = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNavigationDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemAppStatus = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemCount = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemNavigation = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemSyncCount = new DevExpress.XtraBars.BarStaticItem();
            this.popupMenuNavigation = new DevExpress.XtraBars.PopupMenu(this.barManager);
            this.popupMenuNew = new DevExpress.XtraBars.PopupMenu(this.barManager);
            this.popupMenuEdit = new DevExpress.XtraBars.PopupMenu(this.barManager);
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.navigationView = new desktoptodo.View.NavigationView();
            this.splitContainerData = new System.Windows.Forms.SplitContainer();
            this.taskView = new desktoptodo.View.TaskView();
            this.notesView = new desktoptodo.View.NotesView();
            this.calendarView = new desktoptodo.View.CalendarView();
            this.taskPreview = new desktoptodo.TaskPreview();
            this.progressBarSync = new System.Windows.Forms.ProgressBar();
            this.timerSync = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.splitContainerData.Panel1.SuspendLayout();
            this.splitContainerData.Panel2.SuspendLayout();
            this.splitContainerData.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMainMenu,
            this.barTools,
            this.barStatus});
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemFile,
            this.barSubItemEdit,
            this.barSubItemView,
            this.barSubItemTools,
            this.barSubItemExport,
            this.barSubItemSkins,
            this.barButtonItemNewTask,
            this.barButtonItemNewSubtask,
            this.barButtonItemNewNote,
            this.barButtonItemNewNavigation,
            this.barButtonItemExportText,
            this.barButtonItemExportPdf,
            this.barButtonItemExportXlsx,
            this.barButtonItemPrint,
            this.barButtonItemSync,
            this.barButtonItemExit,
            this.barButtonItemEdit,
            this.barButtonItemDelete,
            this.barButtonItemFind,
            this.barButtonItemFilter,
            this.barCheckItemTasks,
            this.barCheckItemNotes,
            this.barCheckItemCalendar,
            this.barButtonItemGroup,
            this.barButtonItemColumns,
            this.barButtonItemExpandGroups,
            this.barButtonItemCollapseGroups,
            this.barButtonItemExpandSubtasks,
            this.barButtonItemCollapseSubtasks,
            this.barButtonItemRefresh,
            this.barButtonItemResetLayout,
            this.barButtonItemOptions,
            this.barButtonItemNavigationAdd,
            this.barButtonItemNavigationRename,
            this.barButtonItemNavigationDelete,
            this.barStaticItemAppStatus,
            this.barStaticItemCount,
            this.barStaticItemNavigation,
            this.barStaticItemSyncCount});
            this.barManager.MainMenu = this.barMainMenu;
            this.barManager.StatusBar = this.barStatus;
            // 
            // barMainMenu
            // 
            this.barMainMenu.BarName = "Main Menu";
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemFile,
            this.barSubItemEdit,
            this.barSubItemView,
            this.barSubItemTools});
            this.barMainMenu.Text = "Main Menu";
            // 
            // barTools
            // 
            this.barTools.BarName = "Tools";
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.ItemLinks.Add(this.barButtonItemNewTask);
            this.barTools.ItemLinks.Add(this.barButtonItemNewNote);
            this.barTools.ItemLinks.Add(this.barButtonItemEdit);
            this.barTools.ItemLinks.Add(this.barButtonItemDelete);
            this.barTools.ItemLinks.Add(this.barCheckItemTasks, true);
            this.barTools.ItemLinks.Add(this.barCheckItemNotes);
            this.barTools.ItemLinks.Add(this.barCheckItemCalendar);
            this.barTools.ItemLinks.Add(this.barButtonItemFind, true);
            this.barTools.ItemLinks.Add(this.barButtonItemRefresh);
            this.barTools.ItemLinks.Add(this.barButtonItemSync, true);
            this.barTools.Text = "Tools";
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status Bar";
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.ItemLinks.Add(this.barStaticItemAppStatus);
            this.barStatus.ItemLinks.Add(this.barStaticItemCount, true);
            this.barStatus.ItemLinks.Add(this.barStaticItemNavigation, true);
            this.barStatus.ItemLinks.Add(this.barStaticItemSyncCount, true);
            this.barStatus.Text = "Status Bar";
            // 
            // barSubItemFile
            // 
            this.barSubItemFile.Caption = "&File";
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemNewTask);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemNewSubtask);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemNewNote);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemNewNavigation);
            this.barSubItemFile.ItemLinks.Add(this.barSubItemExport, true);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemPrint);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemSync, true);
            this.barSubItemFile.ItemLinks.Add(this.barButtonItemExit, true);
            this.barSubItemFile.Name = "barSubItemFile";
            // 
            // barSubItemEdit
            // 
            this.barSubItemEdit.Caption = "&Edit";
            this.barSubItemEdit.ItemLinks.Add(this.barButtonItemEdit);
            this.barSubItemEdit.ItemLinks.Add(this.barButtonItemDelete);
            this.barSubItemEdit.ItemLinks.Add(this.barButtonItemFind, true);
            this.barSubItemEdit.ItemLinks.Add(this.barButtonItemFilter);
            this.barSubItemEdit.Name = "barSubItemEdit";
            // 
            // barSubItemView
            // 
            this.barSubItemView.Caption = "&View";
            this.barSubItemView.ItemLinks.Add(this.barCheckItemTasks);
            this.barSubItemView.ItemLinks.Add(this.barCheckItemNotes);
            this.barSubItemView.ItemLinks.Add(this.barCheckItemCalendar);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemGroup, true);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemColumns);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemExpandGroups, true);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemCollapseGroups);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemExpandSubtasks);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemCollapseSubtasks);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemRefresh, true);
            this.barSubItemView.ItemLinks.Add(this.barButtonItemResetLayout);
            this.barSubItemView.Name = "barSubItemView";
            // 
            // barSubItemTools
            // 
            this.barSubItemTools.Caption = "&Tools";
            this.barSubItemTools.ItemLinks.Add(this.barButtonItemOptions);
            this.barSubItemTools.ItemLinks.Add(this.barSubItemSkins);
            this.barSubItemTools.Name = "barSubItemTools";
            // 
            // barSubItemExport
            // 
            this.barSubItemExport.Caption = "Export";
            this.barSubItemExport.ItemLinks.Add(this.barButtonItemExportText);
            this.barSubItemExport.ItemLinks.Add(this.barButtonItemExportPdf);
            this.barSubItemExport.ItemLinks.Add(this.barButtonItemExportXlsx);
            this.barSubItemExport.Name = "barSubItemExport";
            // 
            // barSubItemSkins
            // 
            this.barSubItemSkins.Caption = "Skins";
            this.barSubItemSkins.Name = "barSubItemSkins";
            // 
            // barButtonItemNewTask
            // 
            this.barButtonItemNewTask.Caption = "New Task";
            this.barButtonItemNewTask.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
            this.barButtonItemNewTask.Name = "barButtonItemNewTask";
            this.barButtonItemNewTask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNewTask_ItemClick);
            // 
            // barButtonItemNewSubtask
            // 
            this.barButtonItemNewSubtask.Caption = "New Subtask";
            this.barButtonItemNewSubtask.Name = "barButtonItemNewSubtask";
            this.barButtonItemNewSubtask.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNewSubtask_ItemClick);
            // 
            // barButtonItemNewNote
            // 
            this.barButtonItemNewNote.Caption = "New Note";
            this.barButtonItemNewNote.Name = "barButtonItemNewNote";
            this.barButtonItemNewNote.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNewNote_ItemClick);
            // 
            // barButtonItemNewNavigation
            // 
            this.barButtonItemNewNavigation.Caption = "New Folder or Context";
            this.barButtonItemNewNavigation.Name = "barButtonItemNewNavigation";
            this.barButtonItemNewNavigation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNavigationAdd_ItemClick);
            // 
            // barButtonItemExportText
            // 
            this.barButtonItemExportText.Caption = "Text...";
            this.barButtonItemExportText.Name = "barButtonItemExportText";
            this.barButtonItemExportText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportText_ItemClick);
            // 
            // barButtonItemExportPdf
            // 
            this.barButtonItemExportPdf.Caption = "PDF...";
            this.barButtonItemExportPdf.Name = "barButtonItemExportPdf";
            this.barButtonItemExportPdf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportPdf_ItemClick);
            // 
            // barButtonItemExportXlsx
            // 
            this.barButtonItemExportXlsx.Caption = "XLSX...";
            this.barButtonItemExportXlsx.Name = "barButtonItemExportXlsx";
            this.barButtonItemExportXlsx.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportXlsx_ItemClick);
            // 
            // barButtonItemPrint
            // 
            this.barButtonItemPrint.Caption = "Print...";
            this.barButtonItemPrint.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P);
            this.barButtonItemPrint.Name = "barButtonItemPrint";
            this.barButtonItemPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPrint_ItemClick);
            // 
            // barButtonItemSync
            // 
            this.barButtonItemSync.Caption = "Sync";
            this.barButtonItemSync.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.barButtonItemSync.Name = "barButtonItemSync";
            this.barButtonItemSync.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSync_ItemClick);
            // 
            // barButtonItemExit
            // 
            this.barButtonItemExit.Caption = "Exit";
            this.barButtonItemExit.Name = "barButtonItemExit";
            this.barButtonItemExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExit_ItemClick);
            // 
            // barButtonItemEdit
            // 
            this.barButtonItemEdit.Caption = "Edit";
            this.barButtonItemEdit.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E);
            this.barButtonItemEdit.Name = "barButtonItemEdit";
            this.barButtonItemEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEdit_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Caption = "Delete";
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barButtonItemFind
            // 
            this.barButtonItemFind.Caption = "Find";
            this.barButtonItemFind.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
            this.barButtonItemFind.Name = "barButtonItemFind";
            this.barButtonItemFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemFind_ItemClick);
            // 
            // barButtonItemFilter
            // 
            this.barButtonItemFilter.Caption = "Filter...";
            this.barButtonItemFilter.Name = "barButtonItemFilter";
            this.barButtonItemFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemFilter_ItemClick);
            // 
            // barCheckItemTasks
            // 
            this.barCheckItemTasks.Caption = "Tasks";
            this.barCheckItemTasks.Name = "barCheckItemTasks";
            this.barCheckItemTasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemTasks_ItemClick);
            // 
            // barCheckItemNotes
            // 
            this.barCheckItemNotes.Caption = "Notes";
            this.barCheckItemNotes.Name = "barCheckItemNotes";
            this.barCheckItemNotes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemNotes_ItemClick);
            // 
            // barCheckItemCalendar
            // 
            this.barCheckItemCalendar.Caption = "Calendar";
            this.barCheckItemCalendar.Name = "barCheckItemCalendar";
            this.barCheckItemCalendar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendar_ItemClick);
            // 
            // barButtonItemGroup
            // 
            this.barButtonItemGroup.Caption = "Group Panel";
            this.barButtonItemGroup.Name = "barButtonItemGroup";
            this.barButtonItemGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGroup_ItemClick);
            // 
            // barButtonItemColumns
            // 
            this.barButtonItemColumns.Caption = "Columns...";
            this.barButtonItemColumns.Name = "barButtonItemColumns";
            this.barButtonItemColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemColumns_ItemClick);
            // 
            // barButtonItemExpandGroups
            // 
            this.barButtonItemExpandGroups.Caption = "Expand Groups";
            this.barButtonItemExpandGroups.Name = "barButtonItemExpandGroups";
            this.barButtonItemExpandGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExpandGroups_ItemClick);
            // 
            // barButtonItemCollapseGroups
            // 
            this.barButtonItemCollapseGroups.Caption = "Collapse Groups";
            this.barButtonItemCollapseGroups.Name = "barButtonItemCollapseGroups";
            this.barButtonItemCollapseGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCollapseGroups_ItemClick);
            // 
            // barButtonItemExpandSubtasks
            // 
            this.barButtonItemExpandSubtasks.Caption = "Expand Subtasks";
            this.barButtonItemExpandSubtasks.Name = "barButtonItemExpandSubtasks";
            this.barButtonItemExpandSubtasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExpandSubtasks_ItemClick);
            // 
            // barButtonItemCollapseSubtasks
            // 
            this.barButtonItemCollapseSubtasks.Caption = "Collapse Subtasks";
            this.barButtonItemCollapseSubtasks.Name = "barButtonItemCollapseSubtasks";
            this.barButtonItemCollapseSubtasks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCollapseSubtasks_ItemClick);
            // 
            // barButtonItemRefresh
            // 
            this.barButtonItemRefresh.Caption = "Refresh";
            this.barButtonItemRefresh.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            this.barButtonItemRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            // 
            // barButtonItemResetLayout
            // 
            this.barButtonItemResetLayout.Caption = "Reset Layout";
            this.barButtonItemResetLayout.Name = "barButtonItemResetLayout";
            this.barButtonItemResetLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemResetLayout_ItemClick);
            // 
            // barButtonItemOptions
            // 
            this.barButtonItemOptions.Caption = "Options...";
            this.barButtonItemOptions.Name = "barButtonItemOptions";
            this.barButtonItemOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOptions_ItemClick);
            // 
            // barButtonItemNavigationAdd
            // 
            this.barButtonItemNavigationAdd.Caption = "Add...";
            this.barButtonItemNavigationAdd.Name = "barButtonItemNavigationAdd";
            this.barButtonItemNavigationAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNavigationAdd_ItemClick);
            // 
            // barButtonItemNavigationRename
            // 
            this.barButtonItemNavigationRename.Caption = "Rename";
            this.barButtonItemNavigationRename.Name = "barButtonItemNavigationRename";
            this.barButtonItemNavigationRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNavigationRename_ItemClick);
            // 
            // barButtonItemNavigationDelete
            // 
            this.barButtonItemNavigationDelete.Caption = "Delete";
            this.barButtonItemNavigationDelete.Name = "barButtonItemNavigationDelete";
            this.barButtonItemNavigationDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNavigationDelete_ItemClick);
            // 
            // barStaticItemAppStatus
            // 
            this.barStaticItemAppStatus.Caption = "Ready";
            this.barStaticItemAppStatus.Name = "barStaticItemAppStatus";
            // 
            // barStaticItemCount
            // 
            this.barStaticItemCount.Name = "barStaticItemCount";
            // 
            // barStaticItemNavigation
            // 
            this.barStaticItemNavigation.Name = "barStaticItemNavigation";
            // 
            // barStaticItemSyncCount
            // 
            this.barStaticItemSyncCount.Name = "barStaticItemSyncCount";
            // 
            // popupMenuNavigation
            // 
            this.popupMenuNavigation.ItemLinks.Add(this.barButtonItemNavigationAdd);
            this.popupMenuNavigation.ItemLinks.Add(this.barButtonItemNavigationRename);
            this.popupMenuNavigation.ItemLinks.Add(this.barButtonItemNavigationDelete);
            // 
            // popupMenuNew
            // 
            this.popupMenuNew.ItemLinks.Add(this.barButtonItemNewTask);
            this.popupMenuNew.ItemLinks.Add(this.barButtonItemNewNote);
            this.popupMenuNew.ItemLinks.Add(this.barButtonItemRefresh, true);
            // 
            // popupMenuEdit
            // 
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemEdit);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemDelete);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemNewTask, true);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemNewSubtask);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemNewNote);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemExpandSubtasks, true);
            this.popupMenuEdit.ItemLinks.Add(this.barButtonItemCollapseSubtasks);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 49);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.navigationView);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerData);
            this.splitContainerMain.Size = new System.Drawing.Size(984, 582);
            this.splitContainerMain.SplitterDistance = 220;
            this.splitContainerMain.TabIndex = 0;
            // 
            // navigationView
            // 
            this.navigationView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationView.Location = new System.Drawing.Point(0, 0);
            this.navigationView.Name = "navigationView";
            this.navigationView.Size = new System.Drawing.Size(220, 582);
            this.navigationView.TabIndex = 0;
            // 
            // splitContainerData
            // 
            this.splitContainerData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerData.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerData.Location = new System.Drawing.Point(0, 0);
            this.splitContainerData.Name = "splitContainerData";
            this.splitContainerData.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerData.Panel1
            // 
            this.splitContainerData.Panel1.Controls.Add(this.taskView);
            this.splitContainerData.Panel1.Controls.Add(this.notesView);
            this.splitContainerData.Panel1.Controls.Add(this.calendarView);
            // 
            // splitContainerData.Panel2
            // 
            this.splitContainerData.Panel2.Controls.Add(this.taskPreview);
            this.splitContainerData.Size = new System.Drawing.Size(760, 582);
            this.splitContainerData.SplitterDistance = 420;
            this.splitContainerData.TabIndex = 0;
            // 
            // taskView
            // 
            this.taskView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskView.Location = new System.Drawing.Point(0, 0);
            this.taskView.Name = "taskView";
            this.taskView.Size = new System.Drawing.Size(760, 420);
            this.taskView.TabIndex = 0;
            // 
            // notesView
            // 
            this.notesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notesView.Location = new System.Drawing.Point(0, 0);
            this.notesView.Name = "notesView";
            this.notesView.Size = new System.Drawing.Size(760, 420);
            this.notesView.TabIndex = 1;
            this.notesView.Visible = false;
            // 
            // calendarView
            // 
            this.calendarView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calendarView.Location = new System.Drawing.Point(0, 0);
            this.calendarView.Name = "calendarView";
            this.calendarView.Size = new System.Drawing.Size(760, 420);
            this.calendarView.TabIndex = 2;
            this.calendarView.Visible = false;
            // 
            // taskPreview
            // 
            this.taskPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskPreview.Location = new System.Drawing.Point(0, 0);
            this.taskPreview.Name = "taskPreview";
            this.taskPreview.Size = new System.Drawing.Size(760, 158);
            this.taskPreview.TabIndex = 0;
            // 
            // progressBarSync
            // 
            this.progressBarSync.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarSync.Location = new System.Drawing.Point(0, 631);
            this.progressBarSync.Name = "progressBarSync";
            this.progressBarSync.Size = new System.Drawing.Size(984, 8);
            this.progressBarSync.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarSync.TabIndex = 1;
            this.progressBarSync.Visible = false;
            // 
            // timerSync
            // 
            this.timerSync.Tick += new System.EventHandler(this.timerSync_Tick);
            // 
            // DesktopTodoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.progressBarSync);
            this.Name = "DesktopTodoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DesktopTodo";
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerData.Panel1.ResumeLayout(false);
            this.splitContainerData.Panel2.ResumeLayout(false);
            this.splitContainerData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barMainMenu;
        private DevExpress.XtraBars.Bar barTools;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarSubItem barSubItemFile;
        private DevExpress.XtraBars.BarSubItem barSubItemEdit;
        private DevExpress.XtraBars.BarSubItem barSubItemView;
        private DevExpress.XtraBars.BarSubItem barSubItemTools;
        private DevExpress.XtraBars.BarSubItem barSubItemExport;
        private DevExpress.XtraBars.BarSubItem barSubItemSkins;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNewTask;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNewSubtask;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNewNote;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNewNavigation;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportText;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportPdf;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportXlsx;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrint;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSync;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEdit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemFind;
        private DevExpress.XtraBars.BarButtonItem barButtonItemFilter;
        private DevExpress.XtraBars.BarCheckItem barCheckItemTasks;
        private DevExpress.XtraBars.BarCheckItem barCheckItemNotes;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGroup;
        private DevExpress.XtraBars.BarButtonItem barButtonItemColumns;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExpandGroups;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCollapseGroups;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExpandSubtasks;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCollapseSubtasks;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRefresh;
        private DevExpress.XtraBars.BarButtonItem barButtonItemResetLayout;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOptions;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNavigationAdd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNavigationRename;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNavigationDelete;
        private DevExpress.XtraBars.BarStaticItem barStaticItemAppStatus;
        private DevExpress.XtraBars.BarStaticItem barStaticItemCount;
        private DevExpress.XtraBars.BarStaticItem barStaticItemNavigation;
        private DevExpress.XtraBars.BarStaticItem barStaticItemSyncCount;
        private DevExpress.XtraBars.PopupMenu popupMenuNavigation;
        private DevExpress.XtraBars.PopupMenu popupMenuNew;
        private DevExpress.XtraBars.PopupMenu popupMenuEdit;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private desktoptodo.View.NavigationView navigationView;
        private System.Windows.Forms.SplitContainer splitContainerData;
        private desktoptodo.View.TaskView taskView;
        private desktoptodo.View.NotesView notesView;
        private desktoptodo.View.CalendarView calendarView;
        private desktoptodo.TaskPreview taskPreview;
        private System.Windows.Forms.ProgressBar progressBarSync;
        private System.Windows.Forms.Timer timerSync;
    }
}
