/*
 * Shows notes in a grid docked on the left and the selected note in a NoteView editor that fills
 * the rest, with a splitter between them. Loading notes and folders rebinds the grid and the
 * folder lookup, and gives the same folder list to the editor. Focusing a row loads that note into
 * the editor as read-only, while Add and Edit switch the editor into editing. A save in the editor
 * is raised again as either NewNoteEditSaved or NoteEditSaved. The grid layout is read from a file
 * when the control is built and written back when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galvonix.DesktopTodo.Model;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Galvonix.DesktopTodo.Util;
using desktoptodo.Controller;

namespace desktoptodo.View
{
    /// <summary>
    /// Implements IDataView, so a controller can host the control through View and drive loading,
    /// adding, editing, clearing and group expansion.
    /// </summary>
    public class NotesView : DevExpress.XtraEditors.XtraUserControl, IDataView
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControlNotes;
        private DevExpress.XtraGrid.Views.Grid.GridView gridNotes;
        private DevExpress.XtraGrid.Columns.GridColumn colTitle;
        private DevExpress.XtraGrid.Columns.GridColumn colFolder;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit noteFolder;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private NoteView noteView;

        /// <summary>
        /// Only noteView_NoteViewSaved raises these two events, and it picks between them from the
        /// editor's bar label.
        /// </summary>
        public event EventHandler<NoteEditEventArgs> NewNoteEditSaved;
        public event EventHandler<NoteEditEventArgs> NoteEditSaved;

        public event EventHandler PopupOnNoteArea;
        public event EventHandler PopupOutsideNoteArea;

        /// <summary>
        /// Stays null until PrepareLayoutManager runs in the constructor, which is why Dispose
        /// checks it before saving.
        /// </summary>
        GridLayoutManager layoutManager;

        ConfigManager config = new ConfigManager();

        public bool ShowVerticalLines
        {
            get
            {
                // Default counts as shown, so only an explicit False reports the lines as hidden.
                return this.gridNotes.OptionsView.ShowVerticalLines != DevExpress.Utils.DefaultBoolean.False;
            }
            set
            {
                // Any set stores an explicit True or False, so the getter no longer sees the
                // Default value afterwards.
                this.gridNotes.OptionsView.ShowVerticalLines = value ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            }
        }

        public List<Note> SelectedNotes
        {
            get
            {
                List<Note> notes = new List<Note>();
                // Group rows can be among the selected handles, and their GetRow result adds a
                // null entry to the list.
                int[] selRows = gridNotes.GetSelectedRows();
                foreach (int i in selRows)
                {
                    Note note = gridNotes.GetRow(i) as Note;
                    notes.Add(note);
                }
                return notes;
            }
        }
 
        public NotesView()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the layout manager is built around gridNotes
            // and needs that view to exist.
            PrepareLayoutManager();
       } 

        /// <summary>
        /// WinForms docks the control added last first, so the grid takes the left edge, then the
        /// splitter, and noteView fills what is left. The folder lookup shows each folder's Name
        /// but stores its Id. Folder cells whose value equals "0" are drawn in silver, and group
        /// rows show only the grouped value.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.noteFolder = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridControlNotes = new DevExpress.XtraGrid.GridControl();
            this.gridNotes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.noteView = new NoteView();
            ((System.ComponentModel.ISupportInitialize)(this.noteFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNotes)).BeginInit();
            this.SuspendLayout();
            // 
            // colFolder
            // 
            this.colFolder.Caption = "Folder";
            this.colFolder.ColumnEdit = this.noteFolder;
            this.colFolder.FieldName = "Folder";
            this.colFolder.Name = "colFolder";
            this.colFolder.OptionsColumn.AllowShowHide = false;
            this.colFolder.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colFolder.Visible = true;
            this.colFolder.VisibleIndex = 1;
            this.colFolder.Width = 83;
            // 
            // noteFolder
            // 
            this.noteFolder.AutoHeight = false;
            this.noteFolder.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.noteFolder.DisplayMember = "Name";
            this.noteFolder.Name = "noteFolder";
            this.noteFolder.ValueMember = "Id";
            // 
            // gridControlNotes
            // 
            this.gridControlNotes.Dock = System.Windows.Forms.DockStyle.Left;
            this.gridControlNotes.Location = new System.Drawing.Point(0, 0);
            this.gridControlNotes.MainView = this.gridNotes;
            this.gridControlNotes.Name = "gridControlNotes";
            this.gridControlNotes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.noteFolder});
            this.gridControlNotes.Size = new System.Drawing.Size(250, 336);
            this.gridControlNotes.TabIndex = 1;
            this.gridControlNotes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridNotes});
            // 
            // gridNotes
            // 
            this.gridNotes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTitle,
            this.colFolder});
            styleFormatCondition1.Appearance.ForeColor = System.Drawing.Color.Silver;
            styleFormatCondition1.Appearance.Options.UseForeColor = true;
            styleFormatCondition1.Column = this.colFolder;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            styleFormatCondition1.Value1 = "0";
            this.gridNotes.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.gridNotes.GridControl = this.gridControlNotes;
            this.gridNotes.GroupFormat = "{1}";
            this.gridNotes.Name = "gridNotes";
            this.gridNotes.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridNotes.OptionsBehavior.Editable = false;
            this.gridNotes.OptionsSelection.MultiSelect = true;
            this.gridNotes.OptionsView.ShowGroupPanel = false;
            this.gridNotes.OptionsView.ShowIndicator = false;
            this.gridNotes.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridNotes_PopupMenuShowing);
            this.gridNotes.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridNotes_FocusedRowChanged);
            // 
            // colTitle
            // 
            this.colTitle.Caption = "Title";
            this.colTitle.FieldName = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colTitle.OptionsColumn.AllowShowHide = false;
            this.colTitle.OptionsFilter.AllowFilter = false;
            this.colTitle.Visible = true;
            this.colTitle.VisibleIndex = 0;
            this.colTitle.Width = 165;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Location = new System.Drawing.Point(250, 0);
            this.splitterControl1.MinExtra = 200;
            this.splitterControl1.MinSize = 150;
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(5, 336);
            this.splitterControl1.TabIndex = 2;
            this.splitterControl1.TabStop = false;
            // 
            // noteView
            // 
            this.noteView.BarLabel = "Note";
            this.noteView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noteView.IsEditing = false;
            this.noteView.Location = new System.Drawing.Point(255, 0);
            this.noteView.Name = "noteView";
            this.noteView.Note = null;
            this.noteView.Size = new System.Drawing.Size(231, 336);
            this.noteView.TabIndex = 3;
            this.noteView.NoteViewSaved += new System.EventHandler(this.noteView_NoteViewSaved);
            // 
            // NotesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.noteView);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.gridControlNotes);
            this.Name = "NotesView";
            this.Size = new System.Drawing.Size(486, 336);
            ((System.ComponentModel.ISupportInitialize)(this.noteFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridNotes)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each call toggles the find panel, so calling it twice returns the grid to its first
        /// state.
        /// </summary>
        public void Find()
        {
            if (gridNotes.IsFindPanelVisible) gridNotes.HideFindPanel();
            else gridNotes.ShowFindPanel();
        }

        /// <summary>
        /// Toggles the group panel, which the designer settings start hidden.
        /// </summary>
        public void Group()
        {
            gridNotes.OptionsView.ShowGroupPanel = !gridNotes.OptionsView.ShowGroupPanel;
        }

        public void ResetLayout()
        {
            // Reset reloads the layout from a stream, not from the saved XML file that Dispose
            // writes.
            layoutManager.LoadFromStream();
        }

        public void BeginUpdate()
        {
            // Pair every call with EndUpdate; the grid holds off refreshing until the matching
            // end.
            gridNotes.BeginDataUpdate();
        }

        public void EndUpdate()
        {
            // Closes the update opened by BeginUpdate, after which the grid refreshes once for all
            // the changes made in between.
            gridNotes.EndDataUpdate();
        }
 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The layout is written back on disposal so column and grouping changes persist to
                // the next session.
                if (layoutManager != null) layoutManager.SaveToXml();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #region "IDataView Implementation"

        /// <summary>
        /// Returns the control itself, so the host can place it without knowing the concrete type.
        /// </summary>
        public Control View
        {
            get
            {
                return this;
            }
        }
        
        DataViewController controller;
        public DataViewController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                controller = value;
            }
        }

        /// <summary>
        /// Applies only when a column is grouped; otherwise there are no groups to expand or
        /// collapse.
        /// </summary>
        public void ExpandGroups()
        {
            this.gridNotes.ExpandAllGroups();
        }

        public void CollapseGroups()
        {
            this.gridNotes.CollapseAllGroups(); 
        }

        public void LoadFolders(BindingList<Folder> folders)
        {
            // Clearing the source first forces the lookup to rebind even when the same list
            // instance is passed again.
            noteFolder.DataSource = null;
            noteFolder.DataSource = folders;
            // The editor receives the same list instance as the grid lookup, so both offer the
            // same folders.
            noteView.Folders = folders;
        }

        public void LoadNotes(BindingList<Note> notes)
        {
            // Resetting to null first makes the grid rebind even when the same list is loaded
            // again.
            gridControlNotes.DataSource = null;
            gridControlNotes.DataSource = notes;
        }

        public void Add(Note note)
        {
            // The label set here is the value noteView_NoteViewSaved compares against later, so a
            // later save of this note raises NewNoteEditSaved.
            noteView.BarLabel = "New Note";
            noteView.Note = note;
            noteView.ShowNoteEditing(true);
        }
        
        /// <summary>
        /// Edits whatever note the editor already shows; nothing is reassigned here.
        /// </summary>
        public void Edit()
        {
            noteView.BarLabel = "Edit Note:";
            noteView.ShowNoteEditing(true);
        }

        public void ClearData()
        {
            // Clearing the grid source and setting the editor's note to null leaves the view empty
            // until LoadNotes runs again.
            gridControlNotes.DataSource = null;
            noteView.Note = null;
            noteView.Folders = null;
        }

        void gridNotes_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // GetRow yields null for group rows or an invalid handle, so focusing a group header
            // clears the editor rather than keeping the previous note.
            noteView.Note = gridNotes.GetRow(e.FocusedRowHandle) as Note;
            // Moving to another row always drops the editor back to read-only, discarding the edit
            // mode started by Add or Edit.
            noteView.ShowNoteEditing(false);
            // Takes input focus back from the editor after it is refreshed, so keyboard navigation
            // stays in the grid.
            gridNotes.Focus();
        }

        void gridNotes_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            // The hit test at the menu point tells whether the click landed on a data row or on
            // one of the grid's panels.
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(e.Point);

            if (info.InRow)
            {
                // Right-clicking a row focuses it first, so handlers of PopupOnNoteArea see that
                // row as the current note.
                view.FocusedRowHandle = info.RowHandle;
                if (PopupOnNoteArea != null) PopupOnNoteArea(this, EventArgs.Empty);
            }
            else
            {
                // Menus over the group, filter or column panels raise neither event, leaving those
                // areas to the grid's own menus.
                if (!info.InGroupPanel && !info.InFilterPanel && !info.InColumnPanel && PopupOutsideNoteArea != null)
                    PopupOutsideNoteArea(this, EventArgs.Empty);
            }
        }

        #endregion

        private void noteView_NoteViewSaved(object sender, EventArgs e)
        {
            // Which event fires depends only on the bar label text, so this literal must match the
            // one set in Add; any other label, including the one Edit sets, raises NoteEditSaved.
            if (noteView.BarLabel == "New Note")
            {
                // The event carries the note the editor holds at save time, which is the object
                // that Add handed to it.
                if (NewNoteEditSaved != null)
                    NewNoteEditSaved(this, new NoteEditEventArgs() { Note = noteView.Note });
            }
            else
            {
                if (NoteEditSaved != null)
                    NoteEditSaved(this, new NoteEditEventArgs() { Note = noteView.Note});
            }
        }
        private void PrepareLayoutManager()
        {
            // The load reads grdnotes.plm from the folder given by ConfigManager's AppDataPath,
            // and Dispose saves back to the same path.
            if (layoutManager == null)
            {
                // The layout file sits under the application data folder; the null check makes the
                // load happen once per instance.
                layoutManager = new GridLayoutManager(config.AppDataPath + @"\grdnotes.plm", gridNotes);
                layoutManager.LoadFromXml();
            }
        }
    }
}
