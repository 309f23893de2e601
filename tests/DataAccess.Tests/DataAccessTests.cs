/*
 * Integration tests for DesktopTodoContext. Each test gets its own temporary data directory, opens
 * contexts through a helper that also calls InitData, and checks saved results by opening a second
 * context on the same directory. SetUp must point MigrationsContextFactory.DATA_PATH at the
 * directory before any context opens, and TearDown deletes the directory.
 */
using System;
using System.IO;
using System.Linq;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using NUnit.Framework;

namespace DataAccess.Tests
{
    /// <summary>
    /// Each test runs DesktopTodoContext on a fresh database file in its own temporary directory
    /// (SQLite standing in for SQL Server Compact, see App.config).
    /// </summary>
    [TestFixture]
    public class DataAccessTests
    {
        private string mDataDir;

        [SetUp]
        public void SetUp()
        {
            // N format gives 32 hex digits without hyphens, so each test gets a new directory
            // name.
            mDataDir = Path.Combine(Path.GetTempPath(), "desktoptodo-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDataDir);
            // As the program does: EF's migrator builds its context from this path.
            MigrationsContextFactory.DATA_PATH = mDataDir;
        }

        [TearDown]
        public void TearDown()
        {
            // A recursive delete removes the database file along with the directory, and it runs
            // after every test, including failed ones.
            Directory.Delete(mDataDir, true);
        }

        /// <summary>
        /// Every context in these tests comes through this helper, so InitData has run on each one;
        /// the tests expect exactly the None folder and the None context afterwards.
        /// </summary>
        private DesktopTodoContext Open()
        {
            var db = new DesktopTodoContext(mDataDir);
            db.InitData();
            return db;
        }

        [Test]
        public void SecondContextOnTheSameDirectorySeesTheSavedRows()
        {
            var task = new Task { Title = "Buy milk" };
            using (var db = Open())
            {
                db.AddTask(task);
                db.AddNote(new Note { Title = "Shop", Text = "milk, bread" });
                db.SaveChanges();
            }

            using (var db = Open())
            {
                // Only the None entries appear, so reopening and calling InitData again did not
                // add a second copy of them.
                Assert.That(db.Folders.Select(x => x.Id).ToList(), Is.EqualTo(new[] { Folder.None.Id }));
                Assert.That(db.Contexts.Select(x => x.Id).ToList(), Is.EqualTo(new[] { Context.None.Id }));
                Assert.That(db.Tasks.Single().Title, Is.EqualTo("Buy milk"));
                Assert.That(db.Notes.Single().Text, Is.EqualTo("milk, bread"));
            }
            // Migrations and the app used one database file.
            Assert.That(Directory.GetFiles(mDataDir).Length, Is.EqualTo(1));
        }

        [Test]
        public void AddingSubtasksCountsThemAndDeletingTheParentRemovesThem()
        {
            var parent = new Task { Title = "Trip" };
            var other = new Task { Title = "Other" };
            using (var db = Open())
            {
                db.AddTask(parent);
                db.AddTask(other);
                // Saving here stores the parent before any subtask that points at it by Id is
                // added.
                db.SaveChanges();
                db.AddTask(new Task { Title = "Tickets", Parent = parent.Id });
                db.AddTask(new Task { Title = "Hotel", Parent = parent.Id });
                db.SaveChanges();
            }

            using (var db = Open())
            {
                var stored = db.Tasks.Single(x => x.Id == parent.Id);
                // The stored parent's Children value counts both subtasks, even though they were
                // added after the parent was saved.
                Assert.That(stored.Children, Is.EqualTo(2));
                Assert.That(db.GetSubTasks(stored).Count, Is.EqualTo(2));

                db.DeleteTask(stored);
                db.SaveChanges();
            }

            // Only 'other' remains, so deleting the parent removed both of its subtasks but left
            // the unrelated task.
            using (var db = Open())
                Assert.That(db.Tasks.Select(x => x.Id).ToList(), Is.EqualTo(new[] { other.Id }));
        }

        [Test]
        public void GetTasksAppliesCompletionDatePriorityStatusAndTopLevelFilters()
        {
            var today = DateTime.Today;
            var open = new Task { Title = "open" };
            using (var db = Open())
            {
                db.AddTask(open);
                db.AddTask(new Task { Title = "done today", CompletionDate = today });
                db.AddTask(new Task { Title = "done long ago", CompletionDate = today.AddYears(-1) });
                db.AddTask(new Task { Title = "due later", DueDate = today.AddDays(30) });
                db.AddTask(new Task { Title = "low priority", Priority = 0 });
                db.AddTask(new Task { Title = "cancelled", Status = 4 });
                db.AddTask(new Task { Title = "subtask", Parent = open.Id });
                db.SaveChanges();

                var tasks = db.GetTasks(new TaskSelectionParam
                {
                    CompletedStart = today.AddDays(-1),
                    MaxDate = today.AddDays(7),
                    MinPriority = 1,
                    MaxStatus = 3
                });

                // Trace of the filters: 'done long ago' was completed before CompletedStart, 'due
                // later' is due 30 days out, past MaxDate, 'low priority' has 0, below MinPriority
                // 1, 'cancelled' has status 4, above MaxStatus 3, and 'subtask' is not top level;
                // 'open' passes with its default values, and 'done today' lies inside the
                // completion window.
                Assert.That(tasks.Select(x => x.Title), Is.EquivalentTo(new[] { "open", "done today" }));
            }
        }

        [Test]
        public void DeleteAllLeavesOnlyFreshNoneEntriesAfterOneSave()
        {
            using (var db = Open())
            {
                db.AddFolder(new Folder { Name = "Work" });
                db.AddTask(new Task { Title = "Report" });
                db.SaveChanges();

                // The None folder and context are removed and re-added in the same unit of work.
                db.DeleteAll();
                db.SaveChanges();
            }

            using (var db = Open())
            {
                Assert.That(db.Folders.Select(x => x.Id).ToList(), Is.EqualTo(new[] { Folder.None.Id }));
                Assert.That(db.Contexts.Select(x => x.Id).ToList(), Is.EqualTo(new[] { Context.None.Id }));
                // The Work folder and the Report task are gone after reopening, and only the None
                // rows are left.
                Assert.That(db.Tasks.Count(), Is.EqualTo(0));
            }
        }
    }
}
