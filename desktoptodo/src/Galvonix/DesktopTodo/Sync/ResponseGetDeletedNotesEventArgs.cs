/*
 * Carries the ids of deleted notes parsed from a sync reply.
 */
using System.Collections.Generic;

namespace Galvonix.DesktopTodo.Sync
{
    public class ResponseGetDeletedNotesEventArgs : ResponseEventArgs
    {
        public List<string> DeletedIds { get; set; }
    }
}
