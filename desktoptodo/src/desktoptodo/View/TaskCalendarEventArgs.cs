/*
 * Event arguments that carry a Task and a flag for whether it is new; both can be set after
 * construction, with no checks.
 */
using System;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View
{
    public class TaskCalendarEventArgs : EventArgs
    {
        private Task task;
        /// <summary>
        /// Stays false unless a sender sets it, just as task stays null until assigned.
        /// </summary>
        private bool isNew;
        public Task Task
        {
            get
            {
                return task;
            }
            set
            {
                task = value;
            }
        }
        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = value;
            }
        }
    }
}
