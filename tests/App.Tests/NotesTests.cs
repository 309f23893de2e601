/*
 * Drives NotesViewController against a NotesView hosted in a shown Form, with a fresh database in
 * the per-test folder that Profile creates. NUnit runs the base class's SetUp before this class's
 * SetUp, so mDir is set before NewDatabase uses it. Each test seeds notes, calls a controller
 * method (LoadData, NewNote, EditItem, DeleteItem) and then checks up to three views of the
 * result: the private DevExpress grid's data rows, the cell texts of the DataGridView found among
 * the view's child controls, and what a second context reads back from the database file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using desktoptodo;
using desktoptodo.Controller;
using desktoptodo.View;
using DevExpress.XtraGrid.Views.Grid;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using NUnit.Framework;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// The notes view and its controller joined as the main window joins them, on a fresh database
    /// and profile per test.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class NotesTests : Profile
    {
        private DesktopTodoContext mDb;
        private Folder mWork;
        private Folder mHome;
        /// <summary>
        /// mRoot is the top "Folder" node; mNav is the Work folder's node under it. Loading mRoot
        /// lists the notes of every folder, while loading mNav lists only Work's notes.
        /// </summary>
        private Navigation mRoot;
        private Navigation mNav;
        private Form mForm;
        private NotesView mView;
        private NotesViewController mController;
        private AppView mApp;

        [SetUp]
        public void SetUp()
        {
            // mDir was filled by Profile.NewProfile, which has already run by this point.
            mDb = NewDatabase(mDir);
            mWork = new Folder { Name = "Work" };
            mHome = new Folder { Name = "Home" };
            mDb.AddFolder(mWork);
            mDb.AddFolder(mHome);
            // Both folders are saved before any note refers to folder.Id.
            mDb.SaveChanges();
            mRoot = new Navigation { Id = "Folder", Title = "Folder" };
            mNav = new FolderNavigation(mWork, mRoot);

            mForm = new Form { Width = 700, Height = 400 };
            mView = new NotesView { Dock = DockStyle.Fill };
            mForm.Controls.Add(mView);
            // The form is shown before the controller is built, so the view's controls have window
            // handles when data is first loaded.
            mForm.Show();
            mApp = new AppView();
            mController = new NotesViewController(mApp, mView, mDb);
        }

        [TearDown]
        public void TearDown()
        {
            // Disposing the form also disposes the view it holds.
            mForm.Dispose();
            mDb.Dispose();
        }

        #region Helpers
        private void Add(string title, Folder folder)
        {
            // Each note is saved at once, so a later LoadData or Stored() sees it.
            mDb.AddNote(new Note { Title = title, Folder = folder.Id });
            mDb.SaveChanges();
        }

        private GridView Grid
        {
            // The field is looked up by name through reflection; if it is renamed, the tests
            // compile but fail when run.
            get { return (GridView)typeof(NotesView).GetField("gridNotes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mView); }
        }

        private List<string> Rows()
        {
            // Titles are listed in data-row order, from index 0 to DataRowCount - 1.
            return Enumerable.Range(0, Grid.DataRowCount).Select(i => ((Note)Grid.GetRow(i)).Title).ToList();
        }

        /// <summary>The grid as the user sees it: the displayed rows and their cell texts.</summary>
        private DataGridView Table
        {
            // First DataGridView in a depth-first walk of the view's descendants.
            get { return All(mView).OfType<DataGridView>().First(); }
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Pre-order and recursive: each child comes first, then all of its descendants.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private string Cell(int row, string caption)
        {
            // Single throws when no header, or more than one header, has this caption.
            int column = Table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == caption).Index;
            return (string)Table.Rows[row].Cells[column].FormattedValue;
        }

        private int DisplayRow(string title)
        {
            // Index of the one displayed row whose Title cell equals title; zero or duplicate
            // matches throw.
            return Enumerable.Range(0, Table.RowCount).Single(r => Cell(r, "Title") == title);
        }

        private List<Note> Stored()
        {
            // A separate context on the same folder shows only what was written to the file, not
            // the state of mDb.
            using (var db = new DesktopTodoContext(mDir))
                return db.Notes.ToList();
        }

        /// <summary>Types into the note editor and presses Save.</summary>
        private void SaveEditor(string title, string text)
        {
            // Find searches all descendants by name, and Single requires exactly one match.
            mView.Controls.Find("txtTitle", true).Single().Text = title;
            mView.Controls.Find("memoText", true).Single().Text = text;
            ((Button)mView.Controls.Find("btnSave", true).Single()).PerformClick();
        }
        #endregion

        [Test]
        public void AFoldersNotesAreListedWithTheirFolderNames()
        {
            Add("a", mWork);
            Add("b", mHome);

            mController.LoadData(mNav);

            // Only Work's note "a" is listed; "b" belongs to Home.
            Assert.AreEqual(new[] { "a" }, Rows());
            Assert.AreEqual(1, mApp.Notes.Count);
            mController.LoadData(mRoot);
            CollectionAssert.AreEquivalent(new[] { "a", "b" }, Rows());
            // The Folder column shows the folder's name, not its Id.
            Assert.AreEqual("Home", Cell(DisplayRow("b"), "Folder"));
        }

        [Test]
        public void ANewNoteIsSavedIntoTheFocusedFolder()
        {
            mController.LoadData(mNav);

            mController.NewNote(mNav);
            // NewNote opens the editor, and SaveEditor fills it in and presses Save.
            SaveEditor("new", "line 1");

            Note stored = Stored().Single();
            Assert.AreEqual("new", stored.Title);
            Assert.AreEqual(mWork.Id, stored.Folder);
            Assert.AreEqual("line 1", stored.Text);
            Assert.AreEqual(new[] { "new" }, Rows());
        }

        [Test]
        public void AnEditedNoteIsSaved()
        {
            Add("a", mWork);
            mController.LoadData(mNav);

            // Focusing row 0 makes "a" the note that EditItem opens.
            Grid.FocusedRowHandle = 0;
            mController.EditItem();
            SaveEditor("a2", "changed");

            Note stored = Stored().Single();
            Assert.AreEqual("a2", stored.Title);
            Assert.AreEqual("changed", stored.Text);
        }

        [Test]
        public void SeveralSelectedNotesAreDeleted()
        {
            Add("a", mWork);
            Add("b", mWork);
            Add("c", mWork);
            mController.LoadData(mNav);

            // Clearing first means only "a" and "c" are selected for deletion.
            Table.ClearSelection();
            Table.Rows[DisplayRow("a")].Selected = true;
            Table.Rows[DisplayRow("c")].Selected = true;
            mController.DeleteItem();

            Assert.AreEqual(new[] { "b" }, Stored().Select(n => n.Title));
            Assert.AreEqual(new[] { "b" }, Rows());
        }
    }
}
