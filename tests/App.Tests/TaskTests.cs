/*
 * Drives TaskViewController against a TaskView hosted in a shown Form, with a fresh database and
 * profile for each test. A modal dialog runs its own message loop inside the controller call that
 * opens it; Answer hooks Application.Idle, which fires inside that loop, to find the visible modal
 * form, fill it, close it and unhook itself. So every Answer must be registered before the call
 * that opens the dialog, and handlers that never fire are removed in TearDown. Private members of
 * the view and the grid are reached by reflection, and Stored() reads back what was written to the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using desktoptodo;
using desktoptodo.Controller;
using desktoptodo.View;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using NUnit.Framework;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// The task grid and its controller joined as the main window joins them, on a fresh database
    /// and profile per test. Modal dialogs are answered from Application.Idle.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class TaskTests : Profile
    {
        private DesktopTodoContext mDb;
        private Folder mFolder;
        /// <summary>
        /// The Work folder's node under a "Folder" root, as the navigation tree gives it.
        /// </summary>
        private Navigation mNav;
        private Form mForm;
        private TaskView mView;
        private TaskViewController mController;
        private AppView mApp;
        /// <summary>
        /// Shared with the controller; tests check that tags typed in edits are added to it.
        /// </summary>
        private TagManager mTags;
        /// <summary>
        /// Every Idle handler that Answer registered, so TearDown can unhook the ones that never
        /// found their form.
        /// </summary>
        private readonly List<EventHandler> mAnswers = new List<EventHandler>();

        [SetUp]
        public void SetUp()
        {
            mDb = NewDatabase(mDir);
            mFolder = new Folder { Name = "Work" };
            mDb.AddFolder(mFolder);
            mDb.SaveChanges();
            mNav = new FolderNavigation(mFolder, new Navigation { Id = "Folder", Title = "Folder" });

            mForm = new Form { Width = 900, Height = 500 };
            mView = new TaskView { Dock = DockStyle.Fill };
            mForm.Controls.Add(mView);
            // Shown before the controller is built, so the controls have handles.
            mForm.Show();
            mTags = new TagManager();
            mApp = new AppView();
            var param = new TaskSelectionParam { CompletedStart = DateTime.Today.AddDays(-1), MaxDate = DateTime.MaxValue, MinPriority = 0, MaxStatus = 4 };
            mController = new TaskViewController(mApp, mView, mDb, mTags, param);
        }

        [TearDown]
        public void TearDown()
        {
            // An unfired handler left hooked would answer dialogs in later tests on this thread.
            mAnswers.ForEach(h => Application.Idle -= h);
            mAnswers.Clear();
            mForm.Dispose();
            mDb.Dispose();
        }

        #region Helpers
        private Task Add(string title, string parent = "0", string repeat = "")
        {
            // Parent "0" makes a top-level task, and every task is due today unless a test changes
            // it.
            var task = new Task { Title = title, Folder = mFolder.Id, Parent = parent, DueDate = DateTime.Today, Repeat = repeat };
            mDb.AddTask(task);
            mDb.SaveChanges();
            return task;
        }

        private GridView Grid
        {
            // Reflection on the field name; if it is renamed, the tests fail only when run.
            get { return (GridView)typeof(TaskView).GetField("gridView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mView); }
        }

        private List<string> Rows(GridView view)
        {
            // Works on the master view or on a detail view returned by GetDetailView.
            return Enumerable.Range(0, view.DataRowCount).Select(i => ((Task)view.GetRow(i)).Title).ToList();
        }

        private int RowOf(string title)
        {
            // Returns -1 when missing. The index is used both as a row handle and as a Table.Rows
            // index, which holds only while both list rows in the same order.
            return Rows(Grid).IndexOf(title);
        }

        /// <summary>What another context reads back from the database file.</summary>
        private List<Task> Stored()
        {
            using (var db = new DesktopTodoContext(mDir))
                return db.Tasks.ToList();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all descendants, and Single requires exactly one control with this name.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Runs act on the first shown modal form it accepts (returns true for), once.</summary>
        private void Answer(Func<Form, bool> act)
        {
            // Declared before it is assigned, so the delegate can unhook itself.
            EventHandler handler = null;
            handler = delegate
            {
                // Copied to a list first, because act may close a form and change OpenForms during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Visible && form.Modal && act(form))
                    {
                        // Unhooked after the first accepted form, so each Answer acts only once.
                        Application.Idle -= handler;
                        return;
                    }
            };
            mAnswers.Add(handler);
            Application.Idle += handler;
        }

        private void AnswerTaskDialog(string title)
        {
            Answer(f =>
            {
                if (!(f is TaskDialog)) return false;
                Find<TextEdit>(f, "txtTitle").Text = title;
                // OK closes the dialog with the typed title.
                Find<SimpleButton>(f, "btnOk").PerformClick();
                return true;
            });
        }

        private void AnswerQuestion(DialogResult result, Action asked = null)
        {
            Answer(f =>
            {
                // Any other modal form, such as a confirmation, is answered; setting DialogResult
                // closes it.
                if (f is TaskDialog || f is MultiEditDialog) return false;
                if (asked != null) asked();
                f.DialogResult = result;
                return true;
            });
        }

        /// <summary>The grid view's table, where the user selects rows and clicks headers.</summary>
        private DataGridView Table
        {
            // The DataGridView comes from the grid view's non-public Grid property.
            get { return (DataGridView)typeof(GridView).GetProperty("Grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Grid); }
        }

        private void SelectAll()
        {
            Table.SelectAll();
        }

        private static void Press(Control control, Keys key)
        {
            // Calls the protected OnKeyDown directly, so the key takes effect without the control
            // having focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        private void ClickHeader(string fieldName)
        {
            // Matches the Table column whose Tag is this grid column, then sends a left single
            // click with row index -1, which is the header.
            int index = Table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == Grid.Columns[fieldName]).Index;
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Table,
                new object[] { new DataGridViewCellMouseEventArgs(index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        }
        #endregion

        [Test]
        public void EachNodeShowsItsTasksWithSubtasksUnderTheirParents()
        {
            Task parent = Add("parent");
            Add("child", parent.Id);
            // In no folder, with two tags; one of them contains "home" only as part of a word.
            mDb.AddTask(new Task { Title = "elsewhere", Tag = "homework, errand" });
            mDb.SaveChanges();

            mController.LoadData(mNav);

            Assert.AreEqual(new[] { "parent" }, Rows(Grid));
            // "child" is shown in the detail view under row 0, not as a top-level row.
            Assert.AreEqual(new[] { "child" }, Rows((GridView)Grid.GetDetailView(0, 0)));
            // Tag nodes match whole tags.
            var tags = new Navigation { Id = "Tag" };
            mController.LoadData(new TagNavigation("errand", tags));
            Assert.AreEqual(new[] { "elsewhere" }, Rows(Grid));
            mController.LoadData(new TagNavigation("home", tags));
            // "home" does not match the tag "homework".
            Assert.AreEqual(0, Grid.DataRowCount);
            mController.LoadData(new Navigation { Id = "Folder" });
            // The root node shows top-level tasks from every folder, and the subtask still stays
            // under its parent.
            CollectionAssert.AreEquivalent(new[] { "parent", "elsewhere" }, Rows(Grid));
            // A reload while a later row is focused keeps the rows.
            Grid.FocusedRowHandle = 1;
            mController.Refresh();
            CollectionAssert.AreEquivalent(new[] { "parent", "elsewhere" }, Rows(Grid));
        }

        [Test]
        public void NewTaskAndSubtaskAreSavedAndShown()
        {
            mController.LoadData(mNav);

            // Registered first, because NewTask blocks until the dialog closes.
            AnswerTaskDialog("new");
            mController.NewTask(mNav, false);
            // With "new" focused, the subtask created next goes under it.
            Grid.FocusedRowHandle = RowOf("new");
            AnswerTaskDialog("sub");
            mController.NewTask(mNav, true);

            List<Task> stored = Stored();
            Task task = stored.Single(t => t.Title == "new");
            Assert.AreEqual(mFolder.Id, task.Folder);
            // The parent's Children count is raised when the subtask is saved.
            Assert.AreEqual(1, task.Children);
            Assert.AreEqual(task.Id, stored.Single(t => t.Title == "sub").Parent);
            Assert.AreEqual(new[] { "sub" }, Rows((GridView)Grid.GetDetailView(RowOf("new"), 0)));
        }

        [Test]
        public void OneAndSeveralTasksAreEditedInTheDialogs()
        {
            Add("a");
            Add("b");
            mController.LoadData(mNav);

            Grid.FocusedRowHandle = RowOf("a");
            AnswerTaskDialog("a2");
            mController.EditItem();
            Assert.IsTrue(Stored().Any(t => t.Title == "a2"));

            // With several rows selected, EditItem asks a question first and then opens
            // MultiEditDialog; both answers are registered, each matching its own form type.
            SelectAll();
            AnswerQuestion(DialogResult.Yes);
            Answer(f =>
            {
                if (!(f is MultiEditDialog)) return false;
                Find<CheckEdit>(f, "chkPriority").Checked = true;
                // Index 2 gives Priority 2, which the check below expects.
                Find<ComboBoxEdit>(f, "cbPriority").SelectedIndex = 2;
                Find<CheckEdit>(f, "chkTag").Checked = true;
                Find<TextEdit>(f, "txtTag").Text = "home";
                Find<SimpleButton>(f, "btnOk").PerformClick();
                return true;
            });
            mController.EditItem();

            // Title != "a" also confirms that the single edit above was saved.
            Assert.IsTrue(Stored().All(t => t.Priority == 2 && t.Tag == "home" && t.Title != "a"));
            CollectionAssert.Contains(mTags.Tags, "home");
        }

        [Test]
        public void SeveralTasksMoveUnderAParentAndCompleteWithoutCopies()
        {
            Task parent = Add("parent");
            Add("a");
            Add("b");
            mController.LoadData(mNav);

            Table.ClearSelection();
            Table.Rows[RowOf("a")].Selected = true;
            Table.Rows[RowOf("b")].Selected = true;
            // The question is answered Yes before the multi-edit dialog opens.
            AnswerQuestion(DialogResult.Yes);
            Answer(f =>
            {
                if (!(f is MultiEditDialog)) return false;
                Find<CheckEdit>(f, "chkParent").Checked = true;
                var parents = Find<ComboBoxEdit>(f, "cbParent");
                // Selects the combo entry whose Id is the parent's.
                parents.SelectedIndex = parents.Items.Cast<Task>().ToList().FindIndex(t => t.Id == parent.Id);
                Find<CheckEdit>(f, "chkCompleted").Checked = true;
                Find<CheckEdit>(f, "chkCompletedValue").Checked = true;
                Find<SimpleButton>(f, "btnOk").PerformClick();
                return true;
            });
            mController.EditItem();

            List<Task> stored = Stored();
            // Three tasks means completing the non-repeating tasks made no copies.
            Assert.AreEqual(3, stored.Count);
            Assert.AreEqual(2, stored.Single(t => t.Id == parent.Id).Children);
            Assert.IsTrue(stored.Where(t => t.Id != parent.Id).All(t => t.Parent == parent.Id && t.Completed));

            // Subtasks moved back to the root leave their parent without children.
            AnswerQuestion(DialogResult.Yes);
            Answer(f =>
            {
                if (!(f is MultiEditDialog)) return false;
                Find<CheckEdit>(f, "chkParent").Checked = true;
                Find<ComboBoxEdit>(f, "cbParent").SelectedIndex = 0;
                Find<SimpleButton>(f, "btnOk").PerformClick();
                return true;
            });
            // Called directly with the two subtasks; index 0 in cbParent moves them back to the
            // top level.
            TaskDialogUtil.ShowTaskDialog(mView, mDb.Tasks.Where(t => t.Id != parent.Id).ToList(), mDb.Folders.ToList(), mDb.Contexts.ToList(), null, mDb);
            // parent is the instance added to mDb, so it shows the new count without being read
            // again.
            Assert.AreEqual(0, parent.Children);
        }

        [Test]
        public void InlineGridEditsAreSaved()
        {
            Add("a");
            mController.LoadData(mNav);

            Grid.FocusedRowHandle = 0;
            Grid.FocusedColumn = Grid.Columns["PriorityString"];
            // The text "Low" is stored as Priority 2, as checked below.
            Grid.SetFocusedValue("Low");
            Grid.FocusedColumn = Grid.Columns["Tag"];
            Grid.SetFocusedValue("errand");
            // The date popup saves the date it was accepted with.
            Grid.FocusedColumn = Grid.Columns["DueDateTime"];
            // F4 opens the date popup, which becomes the last entry in OpenForms.
            Press(Table, Keys.F4);
            Form popup = Application.OpenForms.Cast<Form>().Last();
            popup.Controls[0].Controls.OfType<DateTimeEdit>().Single().Date = DateTime.Today.AddDays(14);
            // Enter accepts the popup with the date set on its editor.
            Press(popup, Keys.Enter);

            Task stored = Stored().Single();
            Assert.AreEqual(2, stored.Priority);
            Assert.AreEqual("errand", stored.Tag);
            Assert.AreEqual(DateTime.Today.AddDays(14), stored.DueDate);
            // The tag typed in the cell is also added to the tag manager.
            CollectionAssert.Contains(mTags.Tags, "errand");

            // Every repeat the grid offers is stored as a code.
            Grid.FocusedColumn = Grid.Columns["Repeat"];
            foreach (string repeat in ((RepositoryItemComboBox)Grid.FocusedColumn.ColumnEdit).Items)
            {
                Grid.SetFocusedValue(repeat);
                // The third argument is only the failure message; the stored value must be one of
                // TaskUtil.RepeatCodes.
                CollectionAssert.Contains(TaskUtil.RepeatCodes, Stored().Single().Repeat, repeat);
            }
        }

        [Test]
        public void CompletingADailyTaskKeepsACompletedCopyAndMovesItToTomorrow()
        {
            Task task = Add("daily", repeat: "rd");
            mController.LoadData(mNav);

            Grid.FocusedRowHandle = 0;
            Grid.FocusedColumn = Grid.Columns["Completed"];
            // Completing an "rd" task through the grid keeps a completed copy and moves the
            // original.
            Grid.SetFocusedValue(true);

            List<Task> stored = Stored();
            Task moved = stored.Single(t => t.Id == task.Id);
            Task copy = stored.Single(t => t.Id != task.Id);
            Assert.IsFalse(moved.Completed);
            // Example: the task was due today, so after one "rd" step it is due tomorrow, still
            // repeating and not completed.
            Assert.AreEqual(DateTime.Today.AddDays(1), moved.DueDate);
            Assert.AreEqual("rd", moved.Repeat);
            Assert.IsTrue(copy.Completed);
            // The copy keeps today's date and has no repeat, so it never spawns copies itself.
            Assert.AreEqual("", copy.Repeat);
            Assert.AreEqual(DateTime.Today, copy.DueDate);
            Assert.AreEqual(1, mApp.CompletedCount);
        }

        [Test]
        public void ReopeningARepeatingTaskAddsNoCopy()
        {
            Task task = Add("daily", repeat: "rd");
            task.Completed = true;
            mDb.SaveChanges();
            mController.LoadData(mNav);

            Grid.FocusedRowHandle = 0;
            Grid.FocusedColumn = Grid.Columns["Completed"];
            // Reopening only clears Completed: the due date stays today and no copy is made.
            Grid.SetFocusedValue(false);

            Task stored = Stored().Single();
            Assert.IsFalse(stored.Completed);
            Assert.AreEqual(DateTime.Today, stored.DueDate);
        }

        [Test]
        public void DeletingOneTaskDoesNotAskButSeveralAskOnce()
        {
            Add("a");
            Add("b");
            Add("c");
            mController.LoadData(mNav);
            int asked = 0;
            // Counts each question asked; every question is answered Yes.
            AnswerQuestion(DialogResult.Yes, () => asked++);

            // Built before the deletes so SaveSyncList shows what they queued.
            var sync = new DesktopTodoSynchronizer(mApp, mTags) { DbContext = mDb };
            Grid.FocusedRowHandle = RowOf("a");
            // A title editor left open when the list reloads queues nothing for sync.
            Grid.FocusedColumn = Grid.Columns["Title"];
            // Opens the editor on a's Title cell before a is deleted.
            Table.BeginEdit(false);
            mController.DeleteItem();
            // Lets posted work run, including anything the still-open editor does.
            Application.DoEvents();
            sync.SaveSyncList();
            // Exactly one queued change: the delete itself, with nothing from the editor.
            Assert.AreEqual(1, sync.SyncCount);
            Assert.AreEqual(0, asked);
            Assert.AreEqual(2, Stored().Count);

            SelectAll();
            mController.DeleteItem();
            Assert.AreEqual(1, asked);
            // One question is asked for all remaining rows, then both are deleted.
            Assert.AreEqual(0, Stored().Count);
        }

        [Test]
        public void PreviewFollowsTheFocusedTask()
        {
            Add("a");
            Add("b");
            mController.LoadData(mNav);

            Grid.FocusedRowHandle = RowOf("b");

            // Focusing a row updates the app's preview to that task.
            Assert.AreEqual("b", mApp.Preview.Title);
        }

        [Test]
        public void FindGroupAndColumnsToggleTheirTools()
        {
            Add("a");
            mController.LoadData(mNav);

            mController.Find();
            mController.Group();
            mController.Columns();

            Assert.IsTrue(Grid.IsFindPanelVisible);
            Assert.IsTrue(Grid.OptionsView.ShowGroupPanel);
            Assert.AreEqual("Task Columns", Grid.CustomizationForm.Text);
            // A second call closes the customization form, so the property is null.
            mController.Columns();
            Assert.IsNull(Grid.CustomizationForm);
        }

        [Test]
        public void ExportsWriteReadableFiles()
        {
            Add("exported task");
            mController.LoadData(mNav);
            string text = Path.Combine(mDir, "t.txt"), pdf = Path.Combine(mDir, "t.pdf"), xlsx = Path.Combine(mDir, "t.xlsx");

            mView.ExportToText(text);
            mView.ExportToPdf(pdf);
            mView.ExportToXlsx(xlsx);

            StringAssert.Contains("exported task", File.ReadAllText(text));
            // A PDF file starts with "%PDF", and an xlsx file is a ZIP archive, which starts with
            // "PK".
            StringAssert.StartsWith("%PDF", File.ReadAllText(pdf));
            StringAssert.StartsWith("PK", File.ReadAllText(xlsx));
        }

        [Test]
        public void LayoutSurvivesARestartAndResets()
        {
            Grid.Columns["Note"].Visible = false;
            mForm.Controls.Remove(mView);
            // Disposing the view ends its life in this profile.
            mView.Dispose();

            mView = new TaskView();
            mForm.Controls.Add(mView);
            // The new TaskView in the same profile starts with Note still hidden.
            Assert.IsFalse(Grid.Columns["Note"].Visible);
            mView.ResetLayout();
            Assert.IsTrue(Grid.Columns["Note"].Visible);
        }

        [Test]
        public void SortingByDueDatePutsTasksWithoutOneLast()
        {
            Add("today");
            Task none = Add("none");
            // A due date at the Unix epoch counts as no due date.
            none.DueDate = new DateTime(1970, 1, 1);
            Task early = Add("early");
            early.DueDate = DateTime.Today.AddDays(-3);
            mDb.SaveChanges();
            mController.LoadData(mNav);

            ClickHeader("DueDateTime");

            // Ascending order puts early (3 days ago) before today, and none last even though its
            // date is the oldest.
            Assert.AreEqual(new[] { "early", "today", "none" }, Rows(Grid));
        }

        [Test]
        public void RepeatCodesMoveTheDueDate()
        {
            // Jan 31 tests month-end clamping; the reminder of 10 lets the check below show that
            // copies drop it.
            var task = new Task { Title = "r", DueDate = new DateTime(2024, 1, 31), Reminder = 10 };
            mDb.AddTask(task);
            // Example: rm moves Jan 31 to Feb 29 (2024 is a leap year), and the day stays 29
            // afterwards. r2m moves it to Apr 29, ry to 2025-04-29, rw adds 7 days to May 6, and
            // r2w adds 14 days to May 20.
            var expected = new[] { "rm 2024-02-29", "r2m 2024-04-29", "ry 2025-04-29", "rw 2025-05-06", "r2w 2025-05-20" };

            foreach (string step in expected)
            {
                task.Repeat = step.Split(' ')[0];
                task.Completed = true;
                TaskUtil.CompleteRepeatedTask(task, mDb);
                Assert.AreEqual(DateTime.Parse(step.Split(' ')[1]), task.DueDate, step);
                // Each completion also clears Completed on the original.
                Assert.IsFalse(task.Completed);
            }

            List<Task> copies = Stored().Where(t => t.Id != task.Id).ToList();
            Assert.AreEqual(expected.Length, copies.Count);
            // Each of the five steps left one completed copy with no repeat and no reminder.
            Assert.IsTrue(copies.All(t => t.Completed && t.Repeat == "" && t.Reminder == 0));
        }
    }
}
