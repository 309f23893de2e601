using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View
{
    /// <summary>
    /// Shows one note beside the notes grid and edits it in place: Save writes the editors into the
    /// note and raises NoteViewSaved; Cancel shows the note's values again.
    /// </summary>
    public partial class NoteView : XtraUserControl
    {
        private Note mNote;
        private BindingList<Folder> mFolders;
        private bool mIsEditing;

        public event EventHandler NoteViewSaved;

        public NoteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caption above the editors; NotesView also reads it to tell a new note from an edit.
        /// </summary>
        public string BarLabel
        {
            get { return lblBar.Text; }
            set { lblBar.Text = value; }
        }

        public bool IsEditing
        {
            get { return mIsEditing; }
            set { mIsEditing = value; }
        }

        /// <summary>
        /// The note shown; null clears the editors.
        /// </summary>
        public Note Note
        {
            get { return mNote; }
            set
            {
                mNote = value;
                ShowNote();
            }
        }

        public BindingList<Folder> Folders
        {
            get { return mFolders; }
            set
            {
                mFolders = value;
                lueFolder.Properties.DataSource = value;
                ShowNote();
            }
        }

        /// <summary>
        /// Editing needs a note; without one the editors stay read-only.
        /// </summary>
        public void ShowNoteEditing(bool edit)
        {
            IsEditing = edit && mNote != null;
            txtTitle.Properties.ReadOnly = !IsEditing;
            lueFolder.Enabled = IsEditing;
            memoText.Properties.ReadOnly = !IsEditing;
            btnSave.Visible = IsEditing;
            btnCancel.Visible = IsEditing;
            if (IsEditing) txtTitle.Focus();
        }

        private void ShowNote()
        {
            txtTitle.Text = mNote != null ? mNote.Title : "";
            lueFolder.EditValue = mNote != null ? mNote.Folder : null;
            memoText.Text = mNote != null ? mNote.Text : "";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (mNote == null) return;

            mNote.Title = txtTitle.Text;
            if (lueFolder.EditValue != null) mNote.Folder = (string)lueFolder.EditValue;
            mNote.Text = memoText.Text;
            ShowNoteEditing(false);

            if (NoteViewSaved != null) NoteViewSaved(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ShowNote();
            ShowNoteEditing(false);
        }
    }
}
