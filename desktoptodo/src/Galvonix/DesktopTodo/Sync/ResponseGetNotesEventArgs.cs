/*
 * Carries the notes from a sync reply; the list starts empty until a parser replaces it.
 */
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    public class ResponseGetNotesEventArgs : ResponseEventArgs
    {
        public List<Note> Notes { get; set; }

        public ResponseGetNotesEventArgs()
        {
            Notes = new List<Note>();
        }
    };
}
