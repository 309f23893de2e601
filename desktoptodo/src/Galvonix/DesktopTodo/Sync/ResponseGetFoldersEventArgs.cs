using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Result of fetching folders; the list's first entry is always the "none" folder.
    /// </summary>
    public class ResponseGetFoldersEventArgs : ResponseEventArgs
    {
        private List<Folder> mFolders;

        public List<Folder> Folders
        {
            get { return mFolders; }
            set { mFolders = value; }
        }

        public ResponseGetFoldersEventArgs()
        {
            Folders = new List<Folder>();
        }
    }
}
