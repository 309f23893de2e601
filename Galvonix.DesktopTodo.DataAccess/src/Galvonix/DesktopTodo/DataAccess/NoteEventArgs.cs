/*
 * Carries a Model.Note as the payload of an event; its property reads and writes one private
 * field, null until assigned.
 */
namespace Galvonix.DesktopTodo.DataAccess
{
    using System;

    public class NoteEventArgs : EventArgs
    {
        #region Public Properties

        public Model.Note Note
        {
            get
            {
                return this.note;
            }

            set
            {
                this.note = value;
            }
        }

        #endregion

        #region Fields

        private Model.Note note;

        #endregion
    }
}
