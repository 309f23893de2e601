/*
 * Provides the Entity Framework data context for tasks, notes, folders and contexts, stored in a
 * SQL Server Compact database under a given data directory. The constructor sets the process-wide
 * initializer and connection factory. Each Add, Edit and Delete method changes the matching set
 * and then raises the matching event for listeners. Only folder and context deletion call
 * SaveChanges themselves, so other changes are written on the caller's next SaveChanges. Deleting
 * a folder or context moves its items to the "none" entry that InitData seeds, and tasks keep a
 * Children count on their parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Galvonix.DesktopTodo.Model;
using System.Data.Entity.Infrastructure;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.DataAccess
{
    public class DesktopTodoContext : DbContext
    {
        #region Fields
        public event EventHandler<FolderEventArgs> FolderAdded;
        public event EventHandler<FolderEventArgs> FolderEdited;
        public event EventHandler<FolderEventArgs> FolderDeleted;

        public event EventHandler<ContextEventArgs> ContextAdded;
        public event EventHandler<ContextEventArgs> ContextEdited;
        public event EventHandler<ContextEventArgs> ContextDeleted;

        public event EventHandler<TaskEventArgs> TaskAdded;
        public event EventHandler<TaskEventArgs> TaskEdited;
        public event EventHandler<TaskEventArgs> TaskDeleted;

        public event EventHandler<NoteEventArgs> NoteAdded;
        public event EventHandler<NoteEventArgs> NoteEdited;
        public event EventHandler<NoteEventArgs> NoteDeleted;
        #endregion

        #region Constructors
        /// <summary>
        /// The settings made here are static, so they also apply to every other instance of this
        /// context created later in the process.
        /// </summary>
        public DesktopTodoContext(String datadir)
        {
            SetContext(datadir);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Seeds the "none" folder and context when their tables are empty, saving each one
        /// separately. Any exception is written to the console and swallowed, so callers cannot
        /// tell that seeding failed.
        /// </summary>
        public void InitData()
        {
            try
            {
                if (Folders.Count() == 0)
                {
                    Folders.Add(Folder.CreateNone());
                    SaveChanges();
                }

                if (Contexts != null && Contexts.Count() == 0)
                {
                    Contexts.Add(Context.CreateNone());
                    SaveChanges();
                }



            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                    Console.Write(ex.InnerException.Message);
                else
                    Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Deletes every row with raw SQL, bypassing the change tracker, in the order tasks, notes,
        /// folders, contexts. The "none" entries are not recreated here, so call InitData
        /// afterwards to restore them.
        /// </summary>
        public void ClearData()
        {
            this.Database.ExecuteSqlCommand("DELETE FROM Tasks");
            this.Database.ExecuteSqlCommand("DELETE FROM Notes");
            this.Database.ExecuteSqlCommand("DELETE FROM Folders");
            this.Database.ExecuteSqlCommand("DELETE FROM Contexts");
            SaveChanges();
        }

        /// <summary>
        /// Loads every entity, marks it for removal and queues fresh "none" folder and context
        /// entries. Nothing reaches the database until SaveChanges is called.
        /// </summary>
        public void DeleteAll()
        {
            Tasks.ToList().ForEach(x => Tasks.Remove(x));
            Notes.ToList().ForEach(x => Notes.Remove(x));
            Folders.ToList().ForEach(x => Folders.Remove(x));
            Contexts.ToList().ForEach(x => Contexts.Remove(x));

            Folders.Add(Folder.CreateNone());
            Contexts.Add(Context.CreateNone());
        }

        #region Folder
        /// <summary>
        /// The folder is only added to the tracker, not saved, yet FolderAdded fires at once.
        /// </summary>
        public void AddFolder(Folder folder)
        {
            Folders.Add(folder);

            if (FolderAdded != null)
                FolderAdded(this, new FolderEventArgs { Folder = folder });
        }

        /// <summary>
        /// Changes nothing in the context. It only notifies listeners.
        /// </summary>
        public void EditFolder(Folder folder)
        {
            if (FolderEdited != null)
                FolderEdited(this, new FolderEventArgs { Folder = folder });
        }

        public void DeleteFolder(Folder folder)
        {
            // Move tasks and notes of the folder to the none folder
            var foundTasks = Tasks.Where(x => x.Folder == folder.Id).ToList();
            // ToList loads the matches as tracked entities, so the reassignments below are saved
            // along with the removal. For example, a folder with Id 5 holding three tasks leaves
            // those three tasks pointing at Folder.None.Id after the single SaveChanges.
            var foundNotes = Notes.Where(x => x.Folder == folder.Id).ToList();
            foundTasks.ForEach(x => x.Folder = Folder.None.Id);
            foundNotes.ForEach(x => x.Folder = Folder.None.Id);

            Folders.Remove(folder);
            SaveChanges();

            if (FolderDeleted != null)
                FolderDeleted(this, new FolderEventArgs { Folder = folder });
        }

        /// <summary>
        /// Returns true if at least one folder has exactly this name.
        /// </summary>
        public bool FolderExists(string name)
        {
            var found = Folders.Where(x => x.Name == name).FirstOrDefault();
            return found != null;
        }
        #endregion

        #region Context
        public void AddContext(Context context)
        {
            Contexts.Add(context);

            if (ContextAdded != null)
                ContextAdded(this, new ContextEventArgs { Context = context });
        }

        public void EditContext(Context context)
        {
            if (ContextEdited != null)
                ContextEdited(this, new ContextEventArgs { Context = context });
        }

        public void DeleteContext(Context context)
        {
            // Only tasks carry a context. Notes are not touched here.
            var foundTasks = Tasks.Where(x => x.Context == context.Id).ToList();
            foundTasks.ForEach(x => x.Context = Context.None.Id);

            Contexts.Remove(context);
            SaveChanges();

            if (ContextDeleted != null)
                ContextDeleted(this, new ContextEventArgs { Context = context });
        }

        public bool ContextExists(string name)
        {
            var found = Contexts.Where(x => x.Name == name).FirstOrDefault();
            return found != null;
        }
        #endregion

        #region Task
        /// <summary>
        /// Returns only top-level tasks. A task qualifies if it is either uncompleted (completion
        /// date equals the Unix epoch) or completed on or after CompletedStart. Its start and due
        /// dates must both be strictly before MaxDate, its priority at least MinPriority and its
        /// status at most MaxStatus.
        /// </summary>
        public List<Task> GetTasks(TaskSelectionParam param)
        {
            return Tasks.Where(x =>
                (x.CompletionDate >= param.CompletedStart || x.CompletionDate == UnixDateTimeHelper.UnixEpoch) &&
                (x.StartDate < param.MaxDate) &&
                (x.DueDate < param.MaxDate) &&
                (x.Priority >= param.MinPriority) &&
                (x.Status <= param.MaxStatus) &&
                (x.Parent == Task.None.Id)
                ).ToList();
        }

        /// <summary>
        /// Top-level tasks whose completion date is still the Unix epoch, meaning they are not
        /// completed.
        /// </summary>
        public List<Task> GetActiveTasks()
        {
            return Tasks.Where(x =>
                (x.CompletionDate == UnixDateTimeHelper.UnixEpoch) &&
                (x.Parent == Task.None.Id)
                ).ToList();
        }

        public List<Task> GetSubTasks(Task parentTask)
        {
            return Tasks.Where(x => x.Parent == parentTask.Id).ToList();
        }

        /// <summary>
        /// Never returns null. When no parent matches, it returns a new "none" task.
        /// </summary>
        public Task GetParentTask(Task task)
        {
            var parentTask = Tasks.Where(x => x.Id == task.Parent).FirstOrDefault();
            return parentTask ?? Task.CreateNone();
        }

        /// <summary>
        /// Returns each distinct tag value across all tasks.
        /// </summary>
        public List<String> GetTags()
        {
            return Tasks.Select(x => x.Tag).Distinct().ToList();
        }

        public void AddTask(Task task)
        {
            Tasks.Add(task);

            // Keeps the parent's Children count in step. The increment is written on the next
            // SaveChanges.
            if (task.Parent != Task.None.Id)
            {
                var parentTask = GetParentTask(task);
                parentTask.Children += 1;
            }

            if (TaskAdded != null)
                TaskAdded(this, new TaskEventArgs { Task = task });
        }

        public void EditTask(Task task)
        {
            if (TaskEdited != null)
                TaskEdited(this, new TaskEventArgs { Task = task });
        }

        /// <summary>
        /// Deleting a subtask decrements its parent's count. Deleting a top-level task with
        /// children deletes each child recursively. For example, a parent with Children 2 reaches 0
        /// as its two children go, and their TaskDeleted events fire before the parent's.
        /// </summary>
        public void DeleteTask(Task task)
        {
            Tasks.Remove(task);

            if (task.Parent != Task.None.Id)
            {
                var parentTask = GetParentTask(task);
                if (parentTask != null)
                    parentTask.Children -= 1;
            }
            else
            {
                if (task.Children > 0)
                {
                    var childTasks = Tasks.Where(x => x.Parent == task.Id);
                    foreach (var c in childTasks)
                        DeleteTask(c);
                }
            }

            if (TaskDeleted != null)
                TaskDeleted(this, new TaskEventArgs { Task = task });
        }
        #endregion

        #region Note
        public void AddNote(Note note)
        {
            Notes.Add(note);

            if (NoteAdded != null)
                NoteAdded(this, new NoteEventArgs { Note = note });
        }

        public void EditNote(Note note)
        {
            if (NoteEdited != null)
                NoteEdited(this, new NoteEventArgs { Note = note });
        }

        public void DeleteNote(Note note)
        {
            // The note is only marked for removal. NoteDeleted fires before anything is saved.
            Notes.Remove(note);

            if (NoteDeleted != null)
                NoteDeleted(this, new NoteEventArgs { Note = note });
        }

        #endregion

        private static void SetContext(string dataDir)
        {
            // Migrates the database schema to the latest version when a context first touches it.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DesktopTodoContext, global::MigrationSetup.DesktopTodoMigrationConfiguration>());
            // Uses the SQL Server Compact 4.0 provider with dataDir as the directory for the
            // database file and an empty base connection string.
            Database.DefaultConnectionFactory = new SqlCeConnectionFactory("System.Data.SqlServerCe.4.0", dataDir, "");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Entity Framework fills these set properties when the context is constructed.
        /// </summary>
        public DbSet<Task> Tasks { get; set; }
        public DbSet<Note> Notes { get; set; }
        public DbSet<Folder> Folders { get; set; }
        public DbSet<Context> Contexts { get; set; }
        #endregion
    }
}
