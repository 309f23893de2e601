using System;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Reply of an IWebClient call: the body, or the transport error.
    /// </summary>
    public class WebClientResponseEventArgs : EventArgs
    {
        public Exception Error { get; set; }

        public string Result { get; set; }
    }
}
