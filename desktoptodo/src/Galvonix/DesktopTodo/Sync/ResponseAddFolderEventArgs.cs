using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Holds the folder that the service returns after creating it.
    /// </summary>
    public class ResponseAddFolderEventArgs : ResponseEventArgs
    {
        private Folder mFolder;

        public Folder Folder
        {
            get { return mFolder; }
            set { mFolder = value; }
        }
    }
}
