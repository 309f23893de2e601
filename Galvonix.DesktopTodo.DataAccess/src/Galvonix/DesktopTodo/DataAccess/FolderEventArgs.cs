/*
 * Carries a Folder as the payload of an event; the settable property reads and writes one private
 * field, which stays null until assigned.
 */
namespace Galvonix.DesktopTodo.DataAccess
{
    using System;

    using Galvonix.DesktopTodo.Model;

    public class FolderEventArgs : EventArgs
    {
        #region Public Properties

        public Folder Folder
        {
            get
            {
                return this.folder;
            }

            set
            {
                this.folder = value;
            }
        }

        #endregion

        #region Fields

        private Folder folder;

        #endregion
    }
}
