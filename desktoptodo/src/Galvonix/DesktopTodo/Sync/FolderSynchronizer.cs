/*
 * Sends asynchronous HTTP requests to a configured service and reconciles a local folder list with
 * that service. The web client builds each request on a fresh System.Net.WebClient and re-raises
 * completion as its own Get or Post event, carrying either the response body or the error message.
 * The generic synchronizer base keeps three queues of pending local changes (new objects, edited
 * objects and deleted ids) and can save and reload them as comma-separated id strings.
 * FolderSynchronizer drains those queues one request at a time, in the order new, deleted, an
 * optional server fetch, then edited. Each add, delete and edit response handler removes the head
 * item and calls the next step, and the chain ends by raising FolderSyncDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// WebClient for Toodledo 
    /// </summary>
    public class WebClientToodledo : IWebClient
    {
        /// <summary>
        /// Raised when a GET finishes, whether it succeeded or failed; Result holds the body or the
        /// exception message, so callers must check Error before treating Result as data.
        /// </summary>
        public event EventHandler<WebClientResponseEventArgs> ResponseGet;
        
        public event EventHandler<WebClientResponseEventArgs> ResponsePost;

        /// <summary>
        /// Replaced by a new instance on every Get or Post, so completion handlers never accumulate
        /// across calls.
        /// </summary>
        protected System.Net.WebClient mWebClient;

        private desktoptodo.ConfigManager mConfigManager;

        public void Get(string command, bool useSSL)
        {
            // The command is appended to the base URL unchanged, so it must carry its own path and
            // query text.
            string baseUrl = useSSL ? mConfigManager.ServiceSslUrl : mConfigManager.ServiceUrl;

            InitializeWebClient();
            
            mWebClient.DownloadStringCompleted += new System.Net.DownloadStringCompletedEventHandler(WebClient_DownloadStringCompleted);
            // Returns immediately; the result arrives later through
            // WebClient_DownloadStringCompleted and the ResponseGet event.
            mWebClient.DownloadStringAsync(new Uri(baseUrl + command));
        }

        public void Post(string command, string data, bool useSSL)
        {
            string baseUrl = useSSL ? mConfigManager.ServiceSslUrl : mConfigManager.ServiceUrl;

            InitializeWebClient();

            mWebClient.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(WebClient_UploadStringCompleted);
            // The header declares the body as form-urlencoded, so data must already be in that
            // encoding.
            mWebClient.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            mWebClient.UploadStringAsync(new Uri(baseUrl + command), data);
        }

        private void WebClient_DownloadStringCompleted(object sender, System.Net.DownloadStringCompletedEventArgs e)
        {
            WebClientResponseEventArgs res;
            // Reading e.Result after a failed download throws, which is why the failure branch
            // substitutes the exception message.
            if (e.Error == null)
            {
                res = new WebClientResponseEventArgs()
                {
                    Error = e.Error,
                    Result = e.Result
                };
            }
            else
            {
                res = new WebClientResponseEventArgs()
                {
                    Error = e.Error,
                    Result = e.Error.Message
                };
            }

            // The underlying WebClient is passed on as sender, not this object.
            if (ResponseGet != null)
                ResponseGet(sender, res);
        }

        private void WebClient_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            // Uses the same mapping as the download handler, with the conditional ensuring
            // e.Result is read only when there is no error.
            WebClientResponseEventArgs res = new WebClientResponseEventArgs()
            {
                Error = e.Error,
                Result = e.Error == null ? e.Result : e.Error.Message
            };

            if (ResponsePost != null)
                ResponsePost(sender, res);
        }

        private void InitializeWebClient()
        {
            mWebClient = new System.Net.WebClient();

            // With UseProxy off, the WebClient keeps its default proxy behaviour.
            if (mConfigManager.UseProxy)
            {
                mWebClient.Proxy = new System.Net.WebProxy(mConfigManager.ProxyHost, mConfigManager.ProxyPort);
                mWebClient.Proxy.Credentials = new System.Net.NetworkCredential(mConfigManager.ProxyUserName, mConfigManager.ProxyPassword);
            }
        }

        public WebClientToodledo() 
        {
            mConfigManager = new desktoptodo.ConfigManager();
        }
    }

    /// <summary>
    /// Result of one FolderSynchronizer run: folders added locally, folders removed locally, and
    /// the error that stopped the run, if any. The lists are the synchronizer's own instances,
    /// which are cleared at the start of the next Sync.
    /// </summary>
    public class FolderSyncEventArgs : EventArgs
    {
        private List<Folder> mFoldersAdded;
        private List<Folder> mFoldersDeleted;
        private Exception mError;

        public List<Folder> FoldersAdded
        {
            get { return mFoldersAdded; }
            set { mFoldersAdded = value; }
        }

        public List<Folder> FoldersDeleted 
        { 
            get { return mFoldersDeleted; }
            set { mFoldersDeleted = value; }
        }

        public Exception Error
        {
            get { return mError; }
            set { mError = value; }
        }

    }

    /// <summary>
    /// Tracks pending local changes for one kind of object. Id serialization and RegisterDelete
    /// cast items to DesktopTodoObject, so T must be such a type.
    /// </summary>
    public abstract class Synchronizer<T>
    {
        protected List<T> mNewObjects;
        protected List<T> mDirtyObjects;
        protected List<string> mDeletedIds;
        
        public virtual int NewCount
        {
            get { return mNewObjects.Count; }
        }

        public int DirtyCount
        {
            get { return mDirtyObjects.Count; }
        }

        public int DeletedCount
        {
            get { return mDeletedIds.Count; }
        }

        public bool HasLocalChanges
        {
            // True when any of the three queues is non-empty; SynCount gives their total, e.g. 2
            // new, 1 deleted and 0 dirty gives 3.
            get { return (NewCount > 0 || DeletedCount > 0 || DirtyCount > 0); }
        }

        public int SynCount
        {
            get { return NewCount + DeletedCount + DirtyCount; }
        }

        public virtual void Clear()
        {
            mNewObjects.Clear();
            mDeletedIds.Clear();
            mDirtyObjects.Clear();
        }

        public void RegisterNew(T newObject)
        {
            mNewObjects.Add(newObject);
        }

        /// <summary>
        /// Duplicates and objects still queued as new are ignored, so an object is queued for
        /// editing at most once and never before it has been created on the server.
        /// </summary>
        public void RegisterDirty(T dirtyObject)
        {
            if (!mNewObjects.Contains(dirtyObject) && !mDirtyObjects.Contains(dirtyObject))
                mDirtyObjects.Add(dirtyObject);
        }

        /// <summary>
        /// A new object never reached the server, so deleting it only drops it from the new queue
        /// and records no id. Otherwise any pending edit is discarded and the id is queued;
        /// deleting the same object twice queues its id twice.
        /// </summary>
        public void RegisterDelete(T deletedObject)
        {
            if (mNewObjects.Contains(deletedObject))
            {
                mNewObjects.Remove(deletedObject);
                return;
            }

            if (mDirtyObjects.Contains(deletedObject))
                mDirtyObjects.Remove(deletedObject);

            DesktopTodoObject o = deletedObject as DesktopTodoObject;
            mDeletedIds.Add(o.Id);
        }

        /// <summary>
        /// Ids are joined with commas, and an empty queue gives an empty string. These strings are
        /// what the Load methods split again.
        /// </summary>
        public virtual string GetNewIds()
        {
            return string.Join(",", mNewObjects.Cast<DesktopTodoObject>().Select(c => c.Id));
        }

        public string GetDeletedIds()
        {
            return string.Join(",", mDeletedIds);
        }

        public string GetDirtyIds()
        {
            return string.Join(",", mDirtyObjects.Cast<DesktopTodoObject>().Select(c => c.Id));
        }

        /// <summary>
        /// Rebuilds the queue by matching ids against the full item list, so it holds the same
        /// instances as items, in items' order, and drops ids with no match. For "c,a" with items
        /// [a,b,c] the queue becomes [a,c].
        /// </summary>
        public virtual void LoadNewIds(string newIdsString, List<T> items)
        {
            string[] newIds = newIdsString.Split(',');

            mNewObjects = items.Cast<DesktopTodoObject>().Where(x => newIds.Contains(x.Id)).Cast<T>().ToList();
        }

        public void LoadDeletedIds(string deletedIdString)
        {
            // An empty string would split into one empty id, so the current list is left as it is
            // instead.
            if (deletedIdString != "")
                mDeletedIds = deletedIdString.Split(',').ToList<string>();
        }

        public void LoadDirtyIds(string dirtyIdsString, List<T> items)
        {
            string[] dirtyIds = dirtyIdsString.Split(',');

            mDirtyObjects = items.Cast<DesktopTodoObject>().Where(x => dirtyIds.Contains(x.Id)).Cast<T>().ToList();
        }

        protected Synchronizer()
        {
            mNewObjects = new List<T>();
            mDirtyObjects = new List<T>();
            mDeletedIds = new List<string>();
        }
    }

    /// <summary>
    /// Runs one folder sync as a chain of asynchronous requests. Each Process step either sends the
    /// request for the head of its queue or moves on to the next step, and each response handler
    /// dequeues and re-enters the same step. Within a run only one request is outstanding, which
    /// lets handlers assume that the queue head is the item their response belongs to. Any error
    /// stops the chain and is reported through FolderSyncDone.
    /// </summary>
    public class FolderSynchronizer : Synchronizer<Folder>
    {
        public event EventHandler<FolderSyncEventArgs> FolderSyncDone;

        private RequestFolder mRequestFolder;

        private bool mServerHasChanges;

        private List<Folder> mLocalFolders;
        private List<Task> mLocalTasks;
        private List<Note> mLocalNotes;

        private List<Folder> mFoldersAdded;
        private List<Folder> mFoldersDeleted;

        public FolderSynchronizer()
        {
            mRequestFolder = new RequestFolder();
            mFoldersAdded = new List<Folder>();
            mFoldersDeleted = new List<Folder>();

            // Subscribed once for the synchronizer's lifetime; these handlers are what drive the
            // chain forward.
            mRequestFolder.GotFolders += OnGetFolders;
            mRequestFolder.FolderAdded += OnAddFolder;
            mRequestFolder.FolderDeleted += OnDeleteFolder;
            mRequestFolder.FolderEdited += OnEditFolder;
        }

        /// <summary>
        /// The passed lists are kept by reference and changed in place: folders are added and
        /// removed, and task and note folder ids are rewritten. The state fields are shared, so
        /// another Sync must not start before FolderSyncDone fires.
        /// </summary>
        public void Sync(bool serverHasChanges, List<Folder> folders, List<Task> tasks, List<Note> notes)
        {
            mServerHasChanges = serverHasChanges;
            mLocalFolders = folders;
            mLocalTasks = tasks;
            mLocalNotes = notes;

            mFoldersAdded.Clear();
            mFoldersDeleted.Clear();
            
            ProcessNew();
        }

        private void OnGetFolders(object sender, ResponseGetFoldersEventArgs e)
        {
            if (e.Error == null)
            {
                List<Folder> serverFolders = e.Folders;

                foreach (var serverFolder in serverFolders)
                {
                    // Server folders unknown locally are added to the local list and reported as
                    // added.
                    if (mLocalFolders.Find(x => x.Id == serverFolder.Id) == null)
                    {
                        mLocalFolders.Add(serverFolder);
                        mFoldersAdded.Add(serverFolder);
                    }
                }

                // This runs after local adds were sent and swapped for the server's copies, so a
                // folder created locally in this run is not mistaken for a remote deletion.
                foreach (var localFolder in mLocalFolders)
                {
                    if (serverFolders.Find(x => x.Id == localFolder.Id) == null)
                    {
                        // A folder missing on the server is dropped from the pending edits, so it
                        // is not sent back to the server.
                        mDirtyObjects.Remove(localFolder);
                        mFoldersDeleted.Add(localFolder);
                    }
                }

                // Removal happens after the loop because the list cannot change while it is being
                // enumerated.
                mLocalFolders.RemoveAll(mFoldersDeleted.Contains);

                // Folders without local edits take the server's values; folders with pending edits
                // keep their local values, which ProcessDirty then sends.
                foreach (var localFolder in mLocalFolders)
                {
                    Folder serverFolder = serverFolders.Find(x => x.Id == localFolder.Id);
                    if (serverFolder != null && !mDirtyObjects.Contains(localFolder))
                    {
                        localFolder.Copy(serverFolder);
                        mDirtyObjects.Remove(localFolder);
                    }
                }

                // Edits go out after the fetch, so local changes overwrite server values instead
                // of being overwritten by them.
                ProcessDirty();
            }
            else
            {
                OnSyncDone(e.Error);
            }
        }

        private void OnAddFolder(object sender, ResponseAddFolderEventArgs e)
        {
            if (e.Error == null)
            {
                // Requests always take the head of the queue, so mNewObjects[0] is the folder this
                // response belongs to. Its tasks and notes move to the id the server assigned.
                var tasks = mLocalTasks.FindAll(x => x.Folder == mNewObjects[0].Id);
                tasks.ForEach(task => task.Folder = e.Folder.Id);
                mLocalNotes.FindAll(x => x.Folder == mNewObjects[0].Id).ForEach(note => note.Folder = e.Folder.Id);

                // The local object is replaced by the server's instance rather than updated, and
                // the swap is reported as one deletion plus one addition.
                mLocalFolders.Remove(mNewObjects[0]);
                mLocalFolders.Add(e.Folder);

                mFoldersDeleted.Add(mNewObjects[0]);
                mFoldersAdded.Add(e.Folder);

                // The folder is dequeued only after every use of mNewObjects[0] above, and then
                // the next add is sent.
                mNewObjects.RemoveAt(0);
                ProcessNew();
            }
            else
            {
                OnSyncDone(e.Error);
            }
        }

        private void OnDeleteFolder(object sender, ResponseEventArgs e)
        {
            if (e.Error == null)
            {
                // Ids leave the queue only after the server confirms them, so on an error the
                // failed id and all later ones stay queued.
                mDeletedIds.RemoveAt(0);
                ProcessDeleted();
            }
            else
            {
                OnSyncDone(e.Error);
            }
        }

        private void OnEditFolder(object sender, ResponseEventArgs e)
        {
            if (e.Error == null)
            {
                // Like deletes, edits are dequeued only on success.
                mDirtyObjects.RemoveAt(0);
                ProcessDirty();
            }
            else
            {
                OnSyncDone(e.Error);
            }
        }

        private void ProcessNew()
        {
            // Adds go first, so the later fetch already contains the created folders and their
            // server ids.
            if (mNewObjects.Count > 0)
            {
                mRequestFolder.AddFolder(mNewObjects[0], Session.CurrentSession());
            }
            else
            {
                ProcessDeleted();
            }
        }

        private void ProcessDeleted()
        {
            if (mDeletedIds.Count > 0)
            {
                mRequestFolder.DeleteFolder(mDeletedIds[0], Session.CurrentSession());
            }
            else
            {
                // Without server changes, the fetch is skipped and local edits are sent straight
                // away.
                if (mServerHasChanges)
                    mRequestFolder.GetFolders(Session.CurrentSession());
                else
                    ProcessDirty();
            }
        }

        private void ProcessDirty()
        {
            if (mDirtyObjects.Count > 0)
            {
                mRequestFolder.EditFolder(mDirtyObjects[0], Session.CurrentSession());
            }
            else
            {
                OnSyncDone();
            }
        }

        /// <summary>
        /// Used for both success and failure; after an error, the lists still report what changed
        /// before it.
        /// </summary>
        private void OnSyncDone(Exception error=null)
        {
            FolderSyncEventArgs e = new FolderSyncEventArgs()
            {
                FoldersAdded = mFoldersAdded,
                FoldersDeleted = mFoldersDeleted,
            };

            e.Error = error;

            if (FolderSyncDone != null)
                FolderSyncDone(this, e);
        }
    }
}
