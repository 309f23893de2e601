using System.Collections.Generic;

namespace Galvonix.DesktopTodo.Sync
{
    public class ResponseGetDeletedTasksEventArgs : ResponseEventArgs
    {
        /// <summary>
        /// Server ids of the tasks deleted since the asked time.
        /// </summary>
        public List<string> DeletedIds { get; set; }
    }
}
