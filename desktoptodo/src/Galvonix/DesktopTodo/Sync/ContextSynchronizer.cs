/*
 * Pushes local context changes to the server and pulls server changes back, as a chain of
 * asynchronous requests where each response handler starts the next step. The order is adds, then
 * deletes, then a fetch of all server contexts only when the caller reports server changes, then
 * edits, and finally ContextSyncDone. Each step sends one item per request from the head of the
 * inherited new, deleted-id and dirty lists and removes that head once the server confirms it. A
 * failed response ends the chain and reports the error with whatever was added or deleted so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    public class ContextSynchronizer : Synchronizer<Context>
    {
        public event EventHandler<ContextSyncEventArgs> ContextSyncDone;

        private RequestContext mRequestContext;

        private bool mServerHasChanges;

        private List<Context> mContextsToSync;

        private List<Task> mTasksToSync;

        private List<Context> mContextsAdded;

        private List<Context> mContextsDeleted;

        public ContextSynchronizer()
        {
            mRequestContext = new RequestContext();
            mContextsAdded = new List<Context>();
            mContextsDeleted = new List<Context>();

            mRequestContext.GotContexts += new EventHandler<ResponseGetContextsEventArgs>(mRequestContext_GotContexts);
            mRequestContext.ContextAdded += new EventHandler<ResponseAddContextEventArgs>(mRequestContext_ContextAdded);
            mRequestContext.ContextDeleted += new EventHandler<ResponseEventArgs>(mRequestContext_ContextDeleted);
            mRequestContext.ContextEdited += new EventHandler<ResponseEventArgs>(mRequestContext_ContextEdited);
        }

        /// <summary>
        /// The contexts and tasks lists belong to the caller and are changed in place, so after a
        /// run they hold the server's ids and data. The added and deleted lists are cleared here
        /// because DoneSyncing hands these same list instances to subscribers.
        /// </summary>
        public void Sync(bool serverHasChanges, List<Context> contexts, List<Task> tasks)
        {
            mServerHasChanges = serverHasChanges;
            mContextsToSync = contexts;
            mTasksToSync = tasks;
            mContextsAdded.Clear();
            mContextsDeleted.Clear();
            DoAddContext();
        }

        #region Events

        private void mRequestContext_GotContexts(object sender, ResponseGetContextsEventArgs e)
		{
            if (e.Error == null)
            {
                List<Context> contexts = e.Contexts;
                // take care of contexts that exist only on the server
                var localIds = mContextsToSync.Select(x => x.Id);
                // localIds is evaluated lazily over mContextsToSync, so the ToList must finish
                // picking the server-only contexts before any are added; otherwise the enumeration
                // would see the list change under it.
                foreach (Context context in contexts.Where(x => !localIds.Contains(x.Id)).ToList())
                {
                    mContextsToSync.Add(context);
                    mContextsAdded.Add(context);
                }

                // take care of deleted local contexts
                var serverIds = contexts.Select(x => x.Id);
                // This runs after the server-only contexts were added, so only local contexts
                // whose id the server no longer lists are dropped; they also leave mDirtyObjects
                // so that no edit is sent for them.
                foreach (Context localContext in mContextsToSync.Where(x => !serverIds.Contains(x.Id)).ToList())
                {
                    mContextsToSync.Remove(localContext);
                    mDirtyObjects.Remove(localContext);
                    mContextsDeleted.Add(localContext);
                }

                // take care of edited local contexts
                foreach (Context localContext in mContextsToSync.Where(x => !mDirtyObjects.Contains(x)).ToList())
                {
                    // Contexts without local edits take the server's values, while dirty ones keep
                    // theirs and are pushed by DoEditContext next.
                    Context serverContext = contexts.Find(x => x.Id == localContext.Id);
                    if (serverContext != null)
                        localContext.Copy(serverContext);
                }
                
                DoEditContext();
            }
            else
            {
                DoneSyncing(e.Error);
            }
		}

		private void mRequestContext_ContextAdded(object sender, ResponseAddContextEventArgs e)
		{
            if (e.Error == null)
            {
                // The server assigns its own id to a new context, so tasks that pointed at the
                // local id are repointed; for example, tasks with Context 5 become 12 when the
                // server returns id 12.
                mTasksToSync.FindAll(task => task.Context == mNewObjects[0].Id).ForEach(task => task.Context = e.Context.Id);
                mContextsToSync.Remove(mNewObjects[0]);
                mContextsToSync.Add(e.Context);

                // The local object is reported as deleted and the server copy as added, so
                // subscribers can swap one for the other.
                mContextsDeleted.Add(mNewObjects[0]);
                mContextsAdded.Add(e.Context);

                mNewObjects.RemoveAt(0);

                DoAddContext();
            }
            else
            {
                DoneSyncing(e.Error);
            }
		}

		private void mRequestContext_ContextDeleted(object sender, ResponseEventArgs e)
		{
            if (e.Error == null)
            {
                // The head id is the one DoDeleteContext just sent, so removing it moves the chain
                // on to the next id.
                mDeletedIds.RemoveAt(0);
                DoDeleteContext();
            }
            else
            {
                DoneSyncing(e.Error);
            }
		}

		private void mRequestContext_ContextEdited(object sender, ResponseEventArgs e)
		{
 	        if (e.Error == null)
            {
                mDirtyObjects.RemoveAt(0);
                DoEditContext();
            }
            else
            {
                DoneSyncing(e.Error);
            }
        }

        #endregion

        #region Helper methods

        private void DoAddContext()
        {
            if (mNewObjects.Count > 0)
                mRequestContext.AddContext(mNewObjects[0], Session.CurrentSession());
            else
                DoDeleteContext();
        }

        private void DoDeleteContext()
        {
            if (mDeletedIds.Count > 0)
                mRequestContext.DeleteContext(mDeletedIds[0], Session.CurrentSession());
            else
            {
                // Once adds and deletes are done, the server's list is fetched only when the
                // caller reported changes there; otherwise the edits go out directly.
                if (mServerHasChanges)
                    DoGetContext();
                else
                    DoEditContext();
            }  
        }

        private void DoGetContext()
        {
            mRequestContext.GetContexts(Session.CurrentSession());
        }

        private void DoEditContext()
        {
            if (mDirtyObjects.Count > 0)
                mRequestContext.EditContext(mDirtyObjects[0], Session.CurrentSession());
            else
                DoneSyncing(null);
        }

        private void DoneSyncing(Exception e)
        {
            ContextSyncEventArgs result = new ContextSyncEventArgs{ContextsAdded = mContextsAdded, ContextsDeleted = mContextsDeleted};
            result.Error = e;
            if (ContextSyncDone != null)
                ContextSyncDone(this, result);
        }

        #endregion
    }
}
