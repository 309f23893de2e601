/*
 * Client contract: Get and Post take a command and an SSL flag, and ResponseGet and ResponsePost
 * events accompany them.
 */
using System;

namespace Galvonix.DesktopTodo.Sync
{
    public interface IWebClient
    {
        event EventHandler<WebClientResponseEventArgs> ResponseGet;
        event EventHandler<WebClientResponseEventArgs> ResponsePost;

        void Get(string command, bool useSSL);
        void Post(string command, string data, bool useSSL);
    }
}
