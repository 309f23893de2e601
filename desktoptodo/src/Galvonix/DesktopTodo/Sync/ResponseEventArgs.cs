using System;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Outcome of a request; Error is null on success.
    /// </summary>
    public class ResponseEventArgs : EventArgs
    {
        public Exception Error { get; set; }
    }
}
