using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Tasks of a list or add reply. Count is the number in this page and Total the number of all
    /// matches, so paging goes on while the received count is below Total.
    /// </summary>
    public class ResponseGetTasksEventArgs : ResponseEventArgs
    {
        public List<Task> Tasks { get; set; }

        public int Count { get; set; }

        public int Total { get; set; }
    }
}
