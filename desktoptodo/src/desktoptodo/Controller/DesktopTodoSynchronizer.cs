/*
 * Runs a chained, event-driven sync of folders, contexts, tasks and notes between the local
 * database context and a remote account. Sync checks credentials, then each request's completion
 * handler starts the next step: user id (only when none is stored, after local data is deleted),
 * token, account info, then folders, contexts, tasks and notes in that order, each applying the
 * server's deleted and added items. Local edits reported by the database context are recorded in
 * the four synchronizers, whose pending id lists SaveSyncList writes into the session and
 * LoadSyncList reads back. After notes, the server's stamps go into the session, changes are saved
 * and account info is requested again, so passes repeat while the server is newer or local changes
 * are pending. Any failing step ends the run through FinishOnError.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Sync;
using desktoptodo.View;

namespace desktoptodo.Controller
{
    public class DesktopTodoSynchronizer
    {
        /// <summary>
        /// Set through DbContext; Sync, LoadSyncList and every completion handler use it, so it
        /// must be assigned before any of them runs.
        /// </summary>
        private DesktopTodoContext _dbContext;
        private readonly IApplicationView _applicationView;
        private readonly RequestUserId _requestUserId;
        private readonly RequestToken _requestToken;
        private readonly RequestAccountInfo _requestAccountInfo;
        private readonly FolderSynchronizer _folderSynchronizer;
        private readonly ContextSynchronizer _contextSynchronizer;
        private readonly TaskSynchronizer _taskSynchronizer;
        private readonly NoteSynchronizer _noteSynchronizer;
        /// <summary>
        /// Shared session holding credentials, token and its update time, the server stamps last
        /// seen, and the persisted pending id lists.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Latest account info from the server; its stamps decide whether a pass runs and are
        /// copied into the session once a pass ends.
        /// </summary>
        private AccountInfo _accountInfo;
        /// <summary>
        /// Refilled from the database's tags after each task step.
        /// </summary>
        private readonly TagManager _tagManager;

        /// <summary>
        /// Subscribing every request and synchronizer to its completion handler here is what chains
        /// the steps: each step only starts a request, and the next step runs when the event
        /// arrives.
        /// </summary>
        public DesktopTodoSynchronizer(IApplicationView applicationView, TagManager tagManager)
        {
            _applicationView = applicationView;
            _tagManager = tagManager;
            _session = Session.CurrentSession();

            _requestUserId = new RequestUserId();
            _requestUserId.GotUserId += RequestUserIdCompleted;
            _requestToken = new RequestToken();
            _requestToken.GotToken += RequestTokenCompleted;
            _requestAccountInfo = new RequestAccountInfo();
            _requestAccountInfo.GotAccountInfo += RequestAccountInfoCompleted;

            _folderSynchronizer = new FolderSynchronizer();
            _folderSynchronizer.FolderSyncDone += FolderSyncCompleted;
            _contextSynchronizer = new ContextSynchronizer();
            _contextSynchronizer.ContextSyncDone += ContextSyncCompleted;
            _taskSynchronizer = new TaskSynchronizer();
            _taskSynchronizer.TaskSyncDone += TaskSyncCompleted;
            _noteSynchronizer = new NoteSynchronizer();
            _noteSynchronizer.NoteSyncDone += NoteSyncCompleted;
        }

        public DesktopTodoContext DbContext
        {
            get { return _dbContext; }
            // Each assignment adds the twelve local-change handlers to the assigned context;
            // handlers added to an earlier context are not detached.
            set
            {
                _dbContext = value;
                _dbContext.FolderAdded += GetFolderAdded;
                _dbContext.FolderEdited += GetFolderEdited;
                _dbContext.FolderDeleted += GetFolderDeleted;
                _dbContext.ContextAdded += GetContextAdded;
                _dbContext.ContextEdited += GetContextEdited;
                _dbContext.ContextDeleted += GetContextDeleted;
                _dbContext.TaskAdded += GetTaskAdded;
                _dbContext.TaskEdited += GetTaskEdited;
                _dbContext.TaskDeleted += GetTaskDeleted;
                _dbContext.NoteAdded += GetNoteAdded;
                _dbContext.NoteEdited += GetNoteEdited;
                _dbContext.NoteDeleted += GetNoteDeleted;
            }
        }

        /// <summary>
        /// Total pending local changes across the four synchronizers, shown by
        /// SetAppStatusSyncCount.
        /// </summary>
        public int SyncCount
        {
            get { return _folderSynchronizer.SynCount + _contextSynchronizer.SynCount + _taskSynchronizer.SynCount + _noteSynchronizer.SynCount; }
        }

        /// <summary>
        /// The Get* methods only update the status text and start a request; the result lands in
        /// the matching *Completed handler, which picks the next step.
        /// </summary>
        public void GetUserId()
        {
            _applicationView.SetAppStatus("Getting UserId");
            _requestUserId.GetUserId(_session.Account);
        }

        public void GetToken()
        {
            _applicationView.SetAppStatus("Getting Token");
            _requestToken.GetToken(_session);
        }

        public void GetAccountInfo()
        {
            _applicationView.SetAppStatus("Getting AccountInfo");
            _requestAccountInfo.GetAccountInfo(_session);
        }

        /// <summary>
        /// Clears pending tracking in all four synchronizers; called before the local wipe on a
        /// first sync and after each finished pass.
        /// </summary>
        public void Reset()
        {
            _folderSynchronizer.Clear();
            _contextSynchronizer.Clear();
            _taskSynchronizer.Clear();
            _noteSynchronizer.Clear();
        }

        /// <summary>
        /// Entry point of a run; an empty username or password ends it at once with a message and a
        /// FinishSync call, otherwise SyncAccount picks the first step.
        /// </summary>
        public void Sync()
        {
            if (_session.Account.UserName == "" || _session.Account.Password == "")
            {
                _applicationView.ShowInfoMessageBox("Please go to Setting page to write your username and password", "Username or Password is not defined");
                _applicationView.FinishSync();
                return;
            }

            SyncAccount();
        }

        /// <summary>
        /// Restores pending ids from the session into each synchronizer; new and dirty ids are
        /// matched against the current database rows, deleted ids take no row list. The status
        /// count is refreshed at the end.
        /// </summary>
        public void LoadSyncList()
        {
            List<Folder> folders = _dbContext.Folders.ToList();
            _folderSynchronizer.LoadNewIds(_session.FolderNew, folders);
            _folderSynchronizer.LoadDeletedIds(_session.FolderDelete);
            _folderSynchronizer.LoadDirtyIds(_session.FolderDirty, folders);

            List<Context> contexts = _dbContext.Contexts.ToList();
            _contextSynchronizer.LoadNewIds(_session.ContextNew, contexts);
            _contextSynchronizer.LoadDeletedIds(_session.ContextDelete);
            _contextSynchronizer.LoadDirtyIds(_session.ContextDirty, contexts);

            List<Task> tasks = _dbContext.Tasks.ToList();
            _taskSynchronizer.LoadNewIds(_session.TaskNew, tasks);
            _taskSynchronizer.LoadDeletedIds(_session.TaskDelete);
            _taskSynchronizer.LoadDirtyIds(_session.TaskDirty, tasks);

            List<Note> notes = _dbContext.Notes.ToList();
            _noteSynchronizer.LoadNewIds(_session.NoteNew, notes);
            _noteSynchronizer.LoadDeletedIds(_session.NoteDelete);
            _noteSynchronizer.LoadDirtyIds(_session.NoteDirty, notes);
            SetAppStatusSyncCount();
        }

        /// <summary>
        /// Reverse of LoadSyncList: writes each synchronizer's pending new, deleted and dirty ids
        /// into the session.
        /// </summary>
        public void SaveSyncList()
        {
            _session.FolderNew = _folderSynchronizer.GetNewIds();
            _session.FolderDelete = _folderSynchronizer.GetDeletedIds();
            _session.FolderDirty = _folderSynchronizer.GetDirtyIds();

            _session.ContextNew = _contextSynchronizer.GetNewIds();
            _session.ContextDelete = _contextSynchronizer.GetDeletedIds();
            _session.ContextDirty = _contextSynchronizer.GetDirtyIds();

            _session.TaskNew = _taskSynchronizer.GetNewIds();
            _session.TaskDelete = _taskSynchronizer.GetDeletedIds();
            _session.TaskDirty = _taskSynchronizer.GetDirtyIds();

            _session.NoteNew = _noteSynchronizer.GetNewIds();
            _session.NoteDelete = _noteSynchronizer.GetDeletedIds();
            _session.NoteDirty = _noteSynchronizer.GetDirtyIds();
        }


        /// <summary>
        /// On success the user id is stored and the token step follows.
        /// </summary>
        private void RequestUserIdCompleted(object sender, ResponseStringEventArgs e)
        {
            if (e.Error == null)
            {
                _session.Account.UserId = e.Response;
                SyncToken();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Getting User Id");
            }
        }

        private void RequestTokenCompleted(object sender, ResponseStringEventArgs e)
        {
            // Set before the error check, so a failed attempt also counts as the last token
            // update; this time feeds the four-hour check in SyncToken and the one-minute retry
            // guard in RequestAccountInfoCompleted.
            _session.TokenLastUpdated = DateTime.Now;
            if (e.Error == null)
            {
                _session.Token = e.Response;
                GetAccountInfo();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Getting Token");
            }
        }

        private void RequestAccountInfoCompleted(object sender, ResponseGetAccountInfoEventArgs e)
        {
            
            if (e.Error == null)
            {
                _accountInfo = e.AccountInfo;
                // A pass runs when any server stamp is newer than the session's or any
                // synchronizer has local changes; otherwise the run ends here.
                if (IsThisSyncNeeded() || IsLocalChanged())
                {
                    PerformSync();
                }
                else
                {
                    // Validation errors raised while finishing are shown as one message: the
                    // exception message, a blank line, then each validation error on its own line.
                    try
                    {
                        _applicationView.FinishSync();
                    }
                    catch (DbEntityValidationException dbEx)
                    {
                        IEnumerable<DbValidationError> errors = dbEx.EntityValidationErrors.SelectMany(r => r.ValidationErrors);
                        IEnumerable<string> errorMessages = errors.Select(v => v.ErrorMessage);
                        string allErrors = string.Join(Environment.NewLine, errorMessages);
                        string exMessage = dbEx.Message + Environment.NewLine + Environment.NewLine + allErrors;
                        _applicationView.ShowErrorMessageBox(exMessage, "Failed to save changes on database");
                    }

                }

            }
            else
            {
                // Network failures (WebException) skip the token retry and end the run directly.
                var webException = e.Error as System.Net.WebException;
                if (webException == null)
                {
                    // An invalid key is treated as a token problem: a fresh token is fetched and the
                    // chain restarts, but only if the last attempt was over a minute ago, which
                    // keeps it from retrying in a tight loop.
                    if ((int) e.Error.Data["ErrorCode"] == RequestAccountInfo.ERROR_INVALID_KEY)
                    {
                        if ((DateTime.Now - _session.TokenLastUpdated) > TimeSpan.FromMinutes(1))
                        {
                            GetToken();
                            return;
                        }
                    }
                }
                // Reached for any error that did not start a token refresh, including an invalid
                // key within a minute of the last token attempt.
                FinishOnError(e.Error.Message, "Error on Getting Account Info");
            }
        }

        private void FolderSyncCompleted(object sender, FolderSyncEventArgs e)
        {
            // Deletions are applied before additions; nothing is saved here, the SaveChanges in
            // TaskSyncCompleted commits these changes.
            if (e.Error == null)
            {
                e.FoldersDeleted.ForEach(i => _dbContext.Folders.Remove(i));
                e.FoldersAdded.ForEach(i => _dbContext.Folders.Add(i));
                SyncContext();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Syncing Folders");
            }
        }

        private void ContextSyncCompleted(object sender, ContextSyncEventArgs e)
        {
            // Same pattern as folders, then the task step follows.
            if (e.Error == null)
            {
                e.ContextsDeleted.ForEach(i => _dbContext.Contexts.Remove(i));
                e.ContextsAdded.ForEach(i => _dbContext.Contexts.Add(i));
                SyncTask();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Syncing Contexts");
            }
        }

        private void TaskSyncCompleted(object sender, TaskSyncEventArgs e)
        {
            if (e.Error == null)
            {
                // Each deleted task is removed along with its subtasks; an exception from one
                // removal is caught so the remaining deletions and the pass continue.
                e.TasksDeleted.ForEach(i =>
                    {
                        try
                        {
                            _dbContext.Tasks.Remove(i);
                            foreach (Task subTask in _dbContext.GetSubTasks(i))
                                _dbContext.Tasks.Remove(subTask);
                        }
                        catch
                        {
                        }
                    });
                // An incoming task replaces any tracked task with the same id, so a server update
                // to a known task is applied as remove then add.
                e.TasksAdded.ForEach(i =>
                    {
                        Task task = _dbContext.Tasks.FirstOrDefault(p => p.Id == i.Id);
                        if (task != null)
                            _dbContext.Tasks.Remove(task);
                        _dbContext.Tasks.Add(i);
                    });

                // Commits the folder, context and task changes of this pass before the tag manager
                // is refilled.
                _dbContext.SaveChanges();

                // Every tag in the database is parsed into the tag manager between BeginUpdate and
                // EndUpdate.
                _tagManager.BeginUpdate();
                _dbContext.GetTags().ForEach(i => _tagManager.Parse(i));
                _tagManager.EndUpdate();

                SyncNote();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Syncing Tasks");
            }
        }

        private void NoteSyncCompleted(object sender, NoteSyncEventArgs e)
        {
            // Last sync step; the note changes are committed in SaveToDbAndUpdateUI.
            if (e.Error == null)
            {
                e.NotesDeleted.ForEach(i => _dbContext.Notes.Remove(i));
                e.NotesAdded.ForEach(i => _dbContext.Notes.Add(i));
                SaveToDbAndUpdateUI();
            }
            else
            {
                FinishOnError(e.Error.Message, "Error on Syncing Notes");
            }
        }

        #region Local Changes Events
        /// <summary>
        /// Each local change handler records the item in the matching synchronizer as new, dirty or
        /// deleted, then refreshes the pending count.
        /// </summary>
        private void GetFolderAdded(object sender, FolderEventArgs e)
        {
            _folderSynchronizer.RegisterNew(e.Folder);
            SetAppStatusSyncCount();
        }

        private void GetFolderEdited(object sender, FolderEventArgs e)
        {
            _folderSynchronizer.RegisterDirty(e.Folder);
            SetAppStatusSyncCount();
        }

        private void GetFolderDeleted(object sender, FolderEventArgs e)
        {
            _folderSynchronizer.RegisterDelete(e.Folder);
            SetAppStatusSyncCount();
        }

        private void GetContextAdded(object sender, ContextEventArgs e)
        {
            _contextSynchronizer.RegisterNew(e.Context);
            SetAppStatusSyncCount();
        }

        private void GetContextEdited(object sender, ContextEventArgs e)
        {
            _contextSynchronizer.RegisterDirty(e.Context);
            SetAppStatusSyncCount();
        }

        private void GetContextDeleted(object sender, ContextEventArgs e)
        {
            _contextSynchronizer.RegisterDelete(e.Context);
            SetAppStatusSyncCount();
        }

        private void GetTaskAdded(object sender, TaskEventArgs e)
        {
            _taskSynchronizer.RegisterNew(e.Task);
            SetAppStatusSyncCount();
        }

        private void GetTaskEdited(object sender, TaskEventArgs e)
        {
            _taskSynchronizer.RegisterDirty(e.Task);
            SetAppStatusSyncCount();
        }

        private void GetTaskDeleted(object sender, TaskEventArgs e)
        {
            _taskSynchronizer.RegisterDelete(e.Task);
            SetAppStatusSyncCount();
        }

        private void GetNoteAdded(object sender, NoteEventArgs e)
        {
            _noteSynchronizer.RegisterNew(e.Note);
            SetAppStatusSyncCount();
        }

        private void GetNoteEdited(object sender, NoteEventArgs e)
        {
            _noteSynchronizer.RegisterDirty(e.Note);
            SetAppStatusSyncCount();
        }

        private void GetNoteDeleted(object sender, NoteEventArgs e)
        {
            _noteSynchronizer.RegisterDelete(e.Note);
            SetAppStatusSyncCount();
        }
        #endregion


        

        //Helper Methods
        private void SetAppStatusSyncCount()
        {
            // Without a user id the count shown is 0, whatever the synchronizers hold.
            if (_session.Account.UserId != "")
            {
                _applicationView.ShowSyncCount(SyncCount);
            }
            else
            {
                _applicationView.ShowSyncCount(0);
            }
        }

        private void SyncAccount()
        {
            // With no stored user id, tracking is cleared and all local data deleted before the
            // user id is requested, so the pass starts from the server's data alone.
            if (_session.Account.UserId == "")
            {
                Reset();
                _dbContext.DeleteAll();
                GetUserId();
            }
            else
            {
                SyncToken();
            }
        }

        private void SyncToken()
        {
            // A token is requested when none is stored or the last update is over four hours old,
            // e.g. updated at 09:00 and checked at 13:30 gives 4.5 hours and a new token;
            // otherwise the chain goes straight to account info.
            if (_session.Token == "" || (DateTime.Now - _session.TokenLastUpdated) > TimeSpan.FromHours(4))
            {
                GetToken();
                return;
            }

            GetAccountInfo();
        }

        private void PerformSync()
        {
            // Starts a pass with folders; each later step is started by the previous step's
            // completion handler.
            _applicationView.SetAppStatus("Syncing Folders");
            // The first argument tells the synchronizer whether the server has folder edits newer
            // than the last seen ones; tasks and notes are passed along with folders.
            _folderSynchronizer.Sync(_accountInfo.LastEditFolder > _session.LastEditFolder, _dbContext.Folders.ToList(), _dbContext.Tasks.ToList(), _dbContext.Notes.ToList());
        }

        private void SyncContext()
        {
            _applicationView.SetAppStatus("Syncing Contexts");
            // Contexts get the same newer-than-session flag, with the task rows passed alongside.
            _contextSynchronizer.Sync(_accountInfo.LastEditContext > _session.LastEditContext, _dbContext.Contexts.ToList(), _dbContext.Tasks.ToList());
        }

        private void SyncTask()
        {
            _applicationView.SetAppStatus("Syncing Tasks");
            // Tasks get no newer-than-session flag, only the current rows; notes are handled the
            // same way.
            _taskSynchronizer.Sync(_dbContext.Tasks.ToList());
        }

        private void SyncNote()
        {
            _applicationView.SetAppStatus("Syncing Notes");
            _noteSynchronizer.Sync(_dbContext.Notes.ToList());
        }

        private void SaveToDbAndUpdateUI()
        {
            // Server stamps are copied only when account info is present; then everything is
            // saved, tracking cleared and account info requested again, and that request decides
            // whether another pass follows or the run finishes.
            if (_accountInfo != null)
            {
                _session.LastEditFolder = _accountInfo.LastEditFolder;
                _session.LastEditContext = _accountInfo.LastEditContext;
                _session.LastEditTask = _accountInfo.LastEditTask;
                _session.LastDeleteTask = _accountInfo.LastDeleteTask;
                _session.LastEditNote = _accountInfo.LastEditNote;
                _session.LastDeleteNote = _accountInfo.LastDeleteNote;
            }
            
            _dbContext.SaveChanges();
            Reset();
            SetAppStatusSyncCount();
            GetAccountInfo();
        }

        private bool IsThisSyncNeeded()
        {
            // True when any of the six server stamps is newer than the session's copy; a newer
            // task deletion alone is enough even if every other stamp matches.
            if (_accountInfo.LastEditFolder > _session.LastEditFolder
                || _accountInfo.LastEditContext > _session.LastEditContext
                || _accountInfo.LastEditTask > _session.LastEditTask
                || _accountInfo.LastDeleteTask > _session.LastDeleteTask
                || _accountInfo.LastEditNote > _session.LastEditNote
                || _accountInfo.LastDeleteNote > _session.LastDeleteNote)
            {
                return true;
            }
            return false;
        }

        private bool IsLocalChanged()
        {
            // True if any synchronizer still holds unsent local changes.
            if (_folderSynchronizer.HasLocalChanges || _contextSynchronizer.HasLocalChanges
                || _taskSynchronizer.HasLocalChanges || _noteSynchronizer.HasLocalChanges)
            {
                return true;
            }
            return false;
        }

        private void FinishOnError(string exceptionMessage, string caption)
        {
            // Every failing step ends here: the run is finished, the message shown, and the status
            // set to Error.
            _applicationView.FinishSync();
            _applicationView.ShowWarningMessageBox(exceptionMessage, caption);
            _applicationView.SetAppStatus("Error");
        }
    }
}
