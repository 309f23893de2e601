/*
 * Carries the outcome of a context sync: the contexts that appeared locally, those that were
 * removed or replaced, and the exception that stopped the sync, which stays null when the sync
 * finished without error.
 */
using System;
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    public class ContextSyncEventArgs : EventArgs
    {
        private List<Context> mContextsAdded;
        public List<Context> ContextsAdded
        {
            get { return mContextsAdded; }
            set { mContextsAdded = value; }
        }

        private List<Context> mContextsDeleted;
        public List<Context> ContextsDeleted
        {
            get { return mContextsDeleted; }
            set { mContextsDeleted = value; }
        }

        private Exception mError;
        public Exception Error
        {
            get { return mError; }
            set { mError = value; }
        }
    }
}
