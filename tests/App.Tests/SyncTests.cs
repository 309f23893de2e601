/*
 * Runs sync rounds of DesktopTodoSynchronizer through Client objects, each with its own database
 * and Session, against a TaskService.TaskServer that is started once per fixture on a free
 * loopback port with five user:password pairs. The configured service URLs are saved at one-time
 * setup, pointed at the server before each test, and restored at teardown. Client.Sync swaps its
 * Session into the singleton, starts a round and pumps the message loop until the view reports
 * Finished. Each test that reaches the server signs in as a different account, so data one test
 * leaves on the shared server does not reach another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using desktoptodo;
using desktoptodo.Controller;
using desktoptodo.View;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Sync;
using Galvonix.DesktopTodo.Util;
using NUnit.Framework;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// Sync rounds of DesktopTodoSynchronizer against stubs/TaskService on loopback. Replies are
    /// handled on this thread's WinForms message loop, as in the program.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class SyncTests
    {
        /// <summary>
        /// Holds a quote, a backslash, an ampersand, a plus, a percent sign, a non-ASCII letter and
        /// a newline; AssertData checks that it comes back from the server unchanged.
        /// </summary>
        private const string Text = "Quote \" back\\slash & plus+ 100% é\nsecond line";

        /// <summary>
        /// One server serves every test in the fixture.
        /// </summary>
        private TaskService.TaskServer mServer;
        private readonly ConfigManager mConfig = new ConfigManager();
        private string[] mServiceUrls;

        [OneTimeSetUp]
        public void StartServer()
        {
            // Saved before any test changes them, so StopServer can put them back.
            mServiceUrls = new[] { mConfig.ServiceUrl, mConfig.ServiceSslUrl };
            // Each entry is "user:password"; the Client calls below use these pairs, and "wrong"
            // does not match cat's password.
            mServer = new TaskService.TaskServer(FreePort(), new[] { "ann:pw1", "bob:pw2", "cat:pw3", "dan:pw4", "eve:pw5" });
            mServer.Start();
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            // The server is stopped before the URLs are restored.
            mServer.Stop();
            mConfig.ServiceUrl = mServiceUrls[0];
            mConfig.ServiceSslUrl = mServiceUrls[1];
        }

        [SetUp]
        public void PointAtServer()
        {
            // Both the plain and the SSL URL point at the loopback server, so a request reaches it
            // whichever URL it uses.
            mConfig.ServiceUrl = mConfig.ServiceSslUrl = mServer.BaseUrl;
        }

        [Test]
        public void LocalAddsEditsAndDeletesReachTheServer()
        {
            var a = new Client("ann", "pw1");
            // What was made before the first sign-in is discarded, a subtask included.
            var early = new Task { Title = "Early" };
            a.Db.AddTask(early);
            a.Db.SaveChanges();
            a.Db.AddTask(new Task { Title = "Early sub", Parent = early.Id });
            a.Db.SaveChanges();
            // First round, which signs in; SyncCount at zero shows that the early task and its
            // subtask were not queued.
            a.Sync();
            Assert.That(a.View.Warnings, Is.Empty);
            Assert.That(a.Synchronizer.SyncCount, Is.EqualTo(0));
            // These changes come after the sign-in, so they are queued for upload.
            AddData(a);
            // SyncCount above zero after Restart shows that the queue was saved by the old
            // synchronizer and loaded by the new one.
            a.Restart();
            Assert.That(a.Synchronizer.SyncCount, Is.GreaterThan(0));
            a.Sync();
            Assert.That(a.View.Warnings, Is.Empty);
            Assert.That(a.View.SyncCount, Is.EqualTo(0));

            Folder folder = a.Db.Folders.Single(x => x.Name == "Work");
            folder.Name = "Job";
            a.Db.EditFolder(folder);
            a.Db.DeleteFolder(a.Db.Folders.Single(x => x.Name == "Spare"));
            a.Db.DeleteContext(a.Db.Contexts.Single(x => x.Name == "Office"));
            Task task = a.Db.Tasks.Single(x => x.Title == "Plan");
            task.Title = "Plan v2";
            a.Db.EditTask(task);
            a.Db.DeleteTask(a.Db.Tasks.Single(x => x.Title == "Other"));
            Note note = a.Db.Notes.Single(x => x.Title == "Quote");
            note.Title = "Quote & more";
            a.Db.EditNote(note);
            a.Db.DeleteNote(a.Db.Notes.Single(x => x.Title == "Scrap"));
            // One SaveChanges commits every rename and delete above before the round.
            a.Db.SaveChanges();
            a.Sync();
            Assert.That(a.View.Warnings, Is.Empty);
            // After the round nothing is left queued.
            Assert.That(a.Synchronizer.SyncCount, Is.EqualTo(0));

            // A second client on the same account starts from an empty database, so everything it
            // holds after Sync came from the server.
            var b = new Client("ann", "pw1");
            b.Sync();
            AssertData(b, "Job", "Plan v2");
            // Spare is gone and Work is now Job; "(None)" remains beside it.
            Assert.That(b.Db.Folders.Select(x => x.Name), Is.EquivalentTo(new[] { "(None)", "Job" }));
            Assert.That(b.Db.Contexts.Select(x => x.Name), Is.EquivalentTo(new[] { "None", "Home" }));
            // Scrap was deleted, so only the renamed Quote is left.
            Assert.That(b.Db.Notes.Count(), Is.EqualTo(1));
        }

        [Test]
        public void OtherClientsChangesComeBack()
        {
            var a = new Client("bob", "pw2");
            a.Sync();
            AddData(a);
            // a uploads the data, so b can download it.
            a.Sync();

            var b = new Client("bob", "pw2");
            b.Sync();
            Folder folder = b.Db.Folders.Single(x => x.Name == "Work");
            folder.Name = "Job";
            b.Db.EditFolder(folder);
            b.Db.AddFolder(new Folder { Name = "New" });
            b.Db.DeleteContext(b.Db.Contexts.Single(x => x.Name == "Office"));
            Task task = b.Db.Tasks.Single(x => x.Title == "Plan");
            task.Title = "Plan v2";
            b.Db.EditTask(task);
            b.Db.DeleteTask(b.Db.Tasks.Single(x => x.Title == "Other"));
            Note note = b.Db.Notes.Single(x => x.Title == "Quote");
            note.Title = "Quote & more";
            b.Db.EditNote(note);
            b.Db.DeleteNote(b.Db.Notes.Single(x => x.Title == "Scrap"));
            b.Db.AddNote(new Note { Title = "Fresh" });
            b.Db.SaveChanges();
            // b uploads its renames, deletes and additions (the folder New and the note Fresh).
            b.Sync();

            a.Sync();
            Assert.That(a.View.Warnings, Is.Empty);
            AssertData(a, "Job", "Plan v2");
            // Spare survives because b never deleted it, and New arrives from b.
            Assert.That(a.Db.Folders.Select(x => x.Name), Is.EquivalentTo(new[] { "(None)", "Job", "Spare", "New" }));
            Assert.That(a.Db.Contexts.Select(x => x.Name), Is.EquivalentTo(new[] { "None", "Home" }));
            Assert.That(a.Db.Notes.Select(x => x.Title), Is.EquivalentTo(new[] { "Quote & more", "Fresh" }));
            // Changes that a receives are not queued to be sent back.
            Assert.That(a.Synchronizer.SyncCount, Is.EqualTo(0));
        }

        [Test]
        public void WrongPasswordAndRefusedConnectionAreReported()
        {
            var c = new Client("cat", "wrong");
            c.Sync();
            // A rejected password is reported with the server's message and nothing else.
            Assert.That(c.View.Warnings, Is.EqualTo(new[] { "Error on Getting User Id: Invalid username or password" }));

            // A port found free has no listener, so the connection is refused; only the prefix is
            // checked, because the rest is the transport error's message.
            mConfig.ServiceUrl = mConfig.ServiceSslUrl = "http://127.0.0.1:" + FreePort() + "/2/";
            c = new Client("cat", "pw3");
            c.Sync();
            Assert.That(c.View.Warnings.Single(), Does.StartWith("Error on Getting User Id: "));
        }

        [Test]
        public void SignInKeepsThePasswordOutOfTheUrl()
        {
            var web = new RecordingWebClient();
            // No reply event is ever raised, so GetUserId only records what it would send.
            new RequestUserId(web).GetUserId(new Account { UserName = "ann", Password = "pw1" });
            Assert.That(web.Url, Does.Not.Contain("pw1"));
            // The password travels in the POST body instead of the URL.
            Assert.That(web.Body, Does.Contain("password=pw1"));
        }

        [Test]
        public void EachTaskSyncReportsOnlyItsOwnEdits()
        {
            var e = new Client("eve", "pw5");
            e.Sync();
            e.Db.AddTask(new Task { Title = "Plan" });
            e.Db.SaveChanges();
            // Plan is uploaded, so the server holds it for the runs below.
            e.Sync();
            // Without marks, each run takes the task from the server again.
            Session.CurrentSession().LastEditTask = UnixDateTimeHelper.UnixEpoch;
            var tasks = new TaskSynchronizer();
            TaskSyncEventArgs done = null;
            // The handler keeps the arguments of the last TaskSyncDone.
            tasks.TaskSyncDone += (s, a) => done = a;
            // Two runs on the same TaskSynchronizer. If edited tasks carried over between runs,
            // the second report would list Plan twice, and the exact match below would fail.
            for (int i = 0; i < 2; i++)
            {
                // Reset, so Pump waits for this run's event instead of the last one.
                done = null;
                tasks.Sync(e.Db.Tasks.ToList());
                Pump(() => done != null);
            }
            Assert.That(done.TasksEdited.Select(x => x.Title), Is.EqualTo(new[] { "Plan" }));
        }

        [Test]
        public void MissingCredentialsAreReported()
        {
            var c = new Client("", "");
            c.Sync();
            // Empty credentials are reported with this prefix.
            Assert.That(c.View.Warnings.Single(), Does.StartWith("Username or Password is not defined: "));
        }

        /// <summary>
        /// Service errors (HTTP 200 with errorCode) and transport errors, a failed POST included,
        /// reach the handlers with the code in Data["ErrorCode"].
        /// </summary>
        [Test]
        public void ErrorsCarryTheirCode()
        {
            var d = new Client("dan", "pw4");
            // A round first, so that Session.CurrentSession() below is d's session, already signed
            // in.
            d.Sync();
            var request = new RequestTask();
            ResponseGetTasksEventArgs reply = null;
            request.TaskAdded += (s, e) => reply = e;

            // Parent "999999" names no task, so the server answers with an error code even though
            // the transport succeeds.
            request.AddTask(new List<Task> { new Task { Title = "orphan", Parent = "999999" } }, Session.CurrentSession());
            Pump(() => reply != null);
            Assert.That(reply.Error.Data["ErrorCode"], Is.EqualTo(RequestTask.ERROR_INVALID_PARENT_ID));

            reply = null;
            // Only ServiceUrl is moved to a port with no listener; the failed POST must arrive as
            // a WebException with code 0.
            mConfig.ServiceUrl = "http://127.0.0.1:" + FreePort() + "/2/";
            request.AddTask(new List<Task> { new Task { Title = "offline" } }, Session.CurrentSession());
            Pump(() => reply != null);
            Assert.That(reply.Error, Is.InstanceOf<WebException>());
            Assert.That(reply.Error.Data["ErrorCode"], Is.EqualTo(0));
        }

        #region Helpers
        /// <summary>
        /// Folders Work and Spare, contexts Home and Office, task Plan (with a subtask) and Other,
        /// notes Quote (in Work) and Scrap; Plan's texts and the first note carry characters that need escaping.
        /// </summary>
        private static void AddData(Client c)
        {
            var work = new Folder { Name = "Work" };
            var home = new Context { Name = "Home" };
            c.Db.AddFolder(work);
            c.Db.AddFolder(new Folder { Name = "Spare" });
            c.Db.AddContext(home);
            c.Db.AddContext(new Context { Name = "Office" });
            // Tag holds an ampersand and a comma, and Note holds Text, to test escaping.
            var task = new Task { Title = "Plan", Note = Text, Tag = "a & b,c", Folder = work.Id, Context = home.Id, Repeat = "rw" };
            c.Db.AddTask(task);
            c.Db.AddTask(new Task { Title = "Other" });
            // Plan and Other are saved before Sub is added with Parent = task.Id.
            c.Db.SaveChanges();
            c.Db.AddTask(new Task { Title = "Sub", Parent = task.Id });
            c.Db.AddNote(new Note { Title = "Quote", Text = Text, Folder = work.Id });
            c.Db.AddNote(new Note { Title = "Scrap" });
            c.Db.SaveChanges();
        }

        /// <summary>
        /// Checks the tree that AddData built, after the renames that both callers make: folder and
        /// context are found through the task's Ids, and the texts must match exactly.
        /// </summary>
        private static void AssertData(Client c, string folder, string title)
        {
            Task task = c.Db.Tasks.Single(x => x.Title == title);
            Assert.That(c.Db.Folders.Single(x => x.Id == task.Folder).Name, Is.EqualTo(folder));
            Assert.That(c.Db.Contexts.Single(x => x.Id == task.Context).Name, Is.EqualTo("Home"));
            Assert.That(new[] { task.Note, task.Tag, task.Repeat }, Is.EqualTo(new[] { Text, "a & b,c", "rw" }));
            Assert.That(task.Children, Is.EqualTo(1));
            Assert.That(c.Db.GetSubTasks(task).Single().Title, Is.EqualTo("Sub"));
            // Two tasks means the named task and its subtask; Other was deleted by both callers.
            Assert.That(c.Db.Tasks.Count(), Is.EqualTo(2));
            Note note = c.Db.Notes.Single(x => x.Title == "Quote & more");
            Assert.That(note.Text, Is.EqualTo(Text));
            // The note and the task must still share a folder after the round trip.
            Assert.That(note.Folder, Is.EqualTo(task.Folder));
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick an unused loopback port. The listener is stopped before
            // returning, so the port is free for the server or is left with no listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Pump(Func<bool> done)
        {
            // Gives up after 30 seconds by failing with "no reply".
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.That(DateTime.Now, Is.LessThan(end), "no reply");
                // DoEvents runs replies posted to this thread's
                // WindowsFormsSynchronizationContext. Without it, done() would never turn true.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>Records what a request would send.</summary>
        private class RecordingWebClient : IWebClient
        {
            /// <summary>
            /// The last command and body that a request passed in.
            /// </summary>
            public string Url, Body;
            /// <summary>
            /// These events are never raised, so a caller waiting on a reply gets none.
            /// </summary>
            public event EventHandler<WebClientResponseEventArgs> ResponseGet, ResponsePost;
            public void Get(string command, bool useSSL) { Url = command; }
            public void Post(string command, string data, bool useSSL) { Url = command; Body = data; }
        }

        /// <summary>
        /// One program instance: its own database and synchronizer, and its own Session (a
        /// per-process singleton, swapped in while this client works).
        /// </summary>
        private class Client
        {
            /// <summary>
            /// Private static field behind Session.CurrentSession(); setting it swaps which Session
            /// object the code under test sees.
            /// </summary>
            private static readonly FieldInfo CurrentSession = typeof(Session).GetField("_currentSession", BindingFlags.NonPublic | BindingFlags.Static);

            /// <summary>
            /// Records warnings, SyncCount and Finished for the tests to read.
            /// </summary>
            public readonly AppView View = new AppView();
            public readonly DesktopTodoContext Db;
            public DesktopTodoSynchronizer Synchronizer;
            private readonly Session mSession;

            public Client(string user, string password)
            {
                // As on the program's UI thread, replies come through this thread's message loop.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // Clearing the field first makes the next CurrentSession() call return a new
                // Session instead of another client's.
                CurrentSession.SetValue(null, null);
                mSession = Session.CurrentSession();
                // Settings are loaded first, then the account is replaced. With UserId set to "",
                // the first round must sign in.
                new ConfigManager().LoadSession(mSession);
                mSession.Account = new Account { UserName = user, Password = password, UserId = "" };

                // A new folder for each client, so two clients never share a database file.
                Db = Profile.NewDatabase(Profile.NewFolder());
                Synchronizer = new DesktopTodoSynchronizer(View, new TagManager()) { DbContext = Db };
                Synchronizer.LoadSyncList();
            }

            /// <summary>The next start: pending changes reach a new synchronizer through the session.</summary>
            public void Restart()
            {
                // Queued changes are saved before the old synchronizer is dropped.
                Synchronizer.SaveSyncList();
                CurrentSession.SetValue(null, mSession);
                Synchronizer = new DesktopTodoSynchronizer(View, new TagManager()) { DbContext = Db };
                Synchronizer.LoadSyncList();
            }

            public void Sync()
            {
                // Another client may have become current since this one last ran, so its session
                // is put back before every round.
                CurrentSession.SetValue(null, mSession);
                View.Finished = false;
                View.StartSync();
                Synchronizer.Sync();
                // Returns only once the view reports the round finished.
                Pump(() => View.Finished);
            }
        }
        #endregion
    }
}
