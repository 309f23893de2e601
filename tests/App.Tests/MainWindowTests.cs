/*
 * Opens DesktopTodoForm as the program would and drives it through its private fields, read by
 * reflection, by clicking bar items and typing into named controls. Each modal dialog that a click
 * opens is answered by a handler that Answer hooks to Application.Idle before the click. The
 * handler unhooks itself after one use, and TearDown unhooks any that never ran and disposes every
 * opened form. Outcomes are checked in a second context on the window's data path, or in the
 * settings after Reload, as the next start would see them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using desktoptodo;
using desktoptodo.View;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using NUnit.Framework;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// The main window as the program makes it (behind the licence check), on a fresh profile
    /// and database per test. Modal dialogs are answered from Application.Idle.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class MainWindowTests : Profile
    {
        private readonly List<Form> mForms = new List<Form>();
        private readonly List<EventHandler> mAnswers = new List<EventHandler>();

        [TearDown]
        public void TearDown()
        {
            // A handler whose dialog never appeared is still hooked, and left in place it would
            // answer a dialog in a later test.
            mAnswers.ForEach(h => Application.Idle -= h);
            mAnswers.Clear();
            mForms.ForEach(f => f.Dispose());
            mForms.Clear();
        }

        #region Helpers
        private DesktopTodoForm Open()
        {
            var form = new DesktopTodoForm();
            mForms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField returns null when the object has no non-public instance field of that name,
            // so a renamed field surfaces here as a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(Form form, string item)
        {
            Field<BarItem>(form, item).PerformClick();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>What another context reads back from the window's database.</summary>
        private static DesktopTodoContext Stored()
        {
            // Opens a new context on the path that ConfigManager reports, and the caller disposes
            // it.
            return new DesktopTodoContext(new ConfigManager().AppDataPath);
        }

        /// <summary>Runs act on the first shown modal form, once.</summary>
        private void Answer(Action<Form> act)
        {
            EventHandler handler = null;
            handler = delegate
            {
                // Idle also fires inside a modal form's message loop, so this finds the dialog
                // while the click that opened it has not yet returned.
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null) return;
                // Unhooked before act runs so that act fires once, even if it opens another modal
                // form.
                Application.Idle -= handler;
                act(form);
            };
            mAnswers.Add(handler);
            Application.Idle += handler;
        }

        private void AnswerName(string name)
        {
            Answer(f =>
            {
                Find<TextEdit>(f, "textEdit_ItemName").Text = name;
                // Confirms through the dialog's accept button rather than a button found by name.
                f.AcceptButton.PerformClick();
            });
        }

        /// <summary>Reads the stored settings back from the profile, as the next start does.</summary>
        private static void ReloadSettings()
        {
            // The settings class is found by name in the program's assembly, and Reload drops
            // cached values so that the next ConfigManager reads what was saved.
            var settings = typeof(ConfigManager).Assembly.GetType("desktoptodo.Properties.Settings");
            ((ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null)).Reload();
        }
        #endregion

        [Test]
        public void FolderAddAndRenameReachTheDatabase()
        {
            var form = Open();
            var nav = Field<NavigationView>(form, "navigationView");
            // With the Folder node focused, the add command creates a folder with the name that
            // the answered dialog types in.
            nav.FocusedNavigation = nav.NavFolder;

            AnswerName("Work");
            Click(form, "barButtonItemNavigationAdd");
            var added = nav.NavList.OfType<FolderNavigation>().Single(n => n.Title == "Work");
            nav.FocusedNavigation = added;
            Click(form, "barButtonItemNavigationRename");
            // The name is typed into the tree's label editor and committed with Enter.
            var editor = Field<TreeList>(nav, "navigationTreeList").Controls.OfType<TextBox>().Single();
            editor.Text = "Office";
            // OnKeyDown is protected, so it is called through reflection to send Enter to the
            // editor.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(editor, new object[] { new KeyEventArgs(Keys.Enter) });

            // Only None and Office remain, so the rename changed Work in place instead of adding a
            // second folder.
            using (var db = Stored())
                CollectionAssert.AreEquivalent(new[] { Folder.None.Name, "Office" }, db.Folders.Select(f => f.Name).ToList());
        }

        [Test]
        public void DeletingAFolderMovesItsTasksAndNotesToNone()
        {
            var form = Open();
            // Data is added through the window's own context so that its navigation tree sees the
            // new folder.
            var db = Field<DesktopTodoContext>(form, "mDbContext");
            var folder = new Folder { Name = "Old" };
            db.AddFolder(folder);
            db.SaveChanges();
            var task = new Task { Title = "kept", Folder = folder.Id };
            db.AddTask(task);
            db.AddNote(new Note { Title = "kept", Folder = folder.Id });
            db.SaveChanges();
            var nav = Field<NavigationView>(form, "navigationView");
            nav.FocusedNavigation = nav.NavList.OfType<FolderNavigation>().Single(n => n.Folder == folder);

            // The delete confirmation is answered with OK.
            Answer(f => f.DialogResult = DialogResult.OK);
            Click(form, "barButtonItemNavigationDelete");

            using (var stored = Stored())
            {
                Assert.IsFalse(stored.Folders.Any(f => f.Id == folder.Id));
                Assert.AreEqual(Folder.None.Id, stored.Tasks.Single(t => t.Id == task.Id).Folder);
                Assert.AreEqual(Folder.None.Id, stored.Notes.Single().Folder);
            }
            // The folder's node also leaves the navigation tree.
            Assert.IsFalse(nav.NavList.OfType<FolderNavigation>().Any(n => n.Folder == folder));
        }

        [Test]
        public void OptionsAreSavedAndApplied()
        {
            // An interval the combo does not list is kept.
            var stored = new ConfigManager { SyncInterval = TimeSpan.FromMinutes(15) };
            stored.Save();
            var form = Open();
            // The current value is read so that the check can flip it, whatever the profile holds.
            bool lines = new ConfigManager().ShowVerticalGridLines;

            Answer(f =>
            {
                Find<CheckEdit>(f, "checkEdit_GridVerticalLines").Checked = !lines;
                Find<CheckEdit>(f, "checkEdit_SyncOnInterval").Checked = true;
                Find<SimpleButton>(f, "simpleButton_OK").PerformClick();
            });
            Click(form, "barButtonItemOptions");
            // Reloading makes the new ConfigManager below read the saved values rather than ones
            // cached before the dialog.
            ReloadSettings();

            var config = new ConfigManager();
            Assert.AreEqual(!lines, config.ShowVerticalGridLines);
            Assert.IsTrue(config.SyncOnInterval);
            Assert.AreEqual(TimeSpan.FromMinutes(15), config.SyncInterval);
            // A setting nothing assigned keeps its default through the save.
            Assert.AreEqual("http://api.toodledo.com/2/", config.ServiceUrl);
            // The new options also reach the running window, in the task grid's lines and the sync
            // timer.
            Assert.AreEqual(!lines, Field<TaskView>(form, "taskView").ShowVerticalLines);
            Assert.IsTrue(Field<System.Windows.Forms.Timer>(form, "timerSync").Enabled);

            // Writes back the grid-line value read at the start, with interval sync turned off and
            // a 30-minute interval.
            config.ShowVerticalGridLines = lines;
            config.SyncOnInterval = false;
            config.SyncInterval = TimeSpan.FromMinutes(30);
            config.Save();
        }

        [Test]
        public void LastNodeAndExpandStatesComeBackAtTheNextStart()
        {
            var config = new ConfigManager();
            // An empty node id and an expanded Folder node are saved first, so the check sees only
            // the states set during this run.
            config.CurrentNavigation = "";
            config.FolderExpanded = true;
            config.Save();
            var form = Open();
            var nav = Field<NavigationView>(form, "navigationView");
            var tree = Field<TreeList>(nav, "navigationTreeList");
            var tomorrow = nav.NavList.OfType<DueTomorrowNavigation>().Single();
            nav.FocusedNavigation = tomorrow;
            nav.NavFolder.GetView(tree).Expanded = false;
            // The test relies on the focused node and the expand states being stored when the
            // window closes.
            form.Close();
            ReloadSettings();

            form = Open();
            nav = Field<NavigationView>(form, "navigationView");
            tree = Field<TreeList>(nav, "navigationTreeList");
            // Compared by Id, because the new window builds its own navigation objects.
            Assert.AreEqual(tomorrow.Id, nav.FocusedNavigation.Id);
            Assert.IsFalse(nav.NavFolder.GetView(tree).Expanded);
            Assert.IsTrue(nav.NavContext.GetView(tree).Expanded);
        }

        [Test]
        public void ChoosingANodeShowsItsPathAndCountInTheStatusBar()
        {
            var form = Open();
            var db = Field<DesktopTodoContext>(form, "mDbContext");
            var folder = new Folder { Name = "Home" };
            db.AddFolder(folder);
            db.AddTask(new Task { Title = "a", Folder = folder.Id });
            db.AddTask(new Task { Title = "b", Folder = folder.Id });
            // Stored with no folder given, so it is not counted under Home: the count reads 2, not
            // 3.
            db.AddTask(new Task { Title = "elsewhere" });
            db.SaveChanges();
            var nav = Field<NavigationView>(form, "navigationView");

            nav.FocusedNavigation = nav.NavList.OfType<FolderNavigation>().Single(n => n.Folder == folder);

            Assert.AreEqual("Folder > Home", Field<BarStaticItem>(form, "barStaticItemNavigation").Caption);
            StringAssert.StartsWith("Tasks: 2 ", Field<BarStaticItem>(form, "barStaticItemCount").Caption);
        }

        [Test]
        public void ChosenSkinComesBackAtTheNextStart()
        {
            var form = Open();
            // Picks the last skin item that is not checked, so clicking it changes the skin; its
            // Tag holds the name compared with SkinName after the restart.
            var skin = Field<BarSubItem>(form, "barSubItemSkins").ItemLinks.Cast<BarItemLink>()
                .Select(l => l.Item).OfType<BarCheckItem>().Last(i => !i.Checked);
            skin.PerformClick();
            form.Close();
            ReloadSettings();
            // Program sets its own skin before the window loads the saved one.
            UserLookAndFeel.Default.SetSkinStyle("Office 2010 Blue");

            Open();
            Assert.AreEqual(skin.Tag, UserLookAndFeel.Default.SkinName);
        }

        [Test]
        public void AnErrorOnTheWindowThreadShowsTheReportAndEndsTheProgram()
        {
            // Even a sync round that the error cut short does not keep the window open.
            var form = Open();
            // Marks a sync round as running through the private mSyncing flag, to show that the
            // window still closes.
            form.GetType().GetField("mSyncing", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
            string shown = null;
            Func<Control, string> texts = null;
            // Joins a control's text with that of all its nested controls, recursively, so the
            // message is found wherever the report shows it.
            texts = c => c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(texts));
            Answer(f => { shown = texts(f); f.Close(); });
            var program = typeof(DesktopTodoForm).Assembly.GetType("desktoptodo.Program");
            // The program's static thread-exception handler is called directly, with a null
            // sender.
            program.GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { null, new ThreadExceptionEventArgs(new InvalidOperationException("grid broke")) });

            StringAssert.Contains("grid broke", shown);
            // The window is hidden once the report has been closed.
            Assert.IsFalse(form.Visible);
        }
    }
}
