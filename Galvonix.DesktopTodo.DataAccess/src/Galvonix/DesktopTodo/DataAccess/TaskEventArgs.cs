/*
 * Carries a Model.Task as the payload of an event; its property reads and writes one private
 * field, null until assigned.
 */
namespace Galvonix.DesktopTodo.DataAccess
{
    using System;

    public class TaskEventArgs : EventArgs
    {
        #region Public Properties

        public Model.Task Task
        {
            get
            {
                return this.task;
            }

            set
            {
                this.task = value;
            }
        }

        #endregion

        #region Fields

        private Model.Task task;

        #endregion
    }
}
