/*
 * Response args that carry the AccountInfo which RequestAccountInfo reads from the server reply.
 */
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    public class ResponseGetAccountInfoEventArgs : ResponseEventArgs
    {
        AccountInfo mAccountInfo;

        public AccountInfo AccountInfo
        {
            get { return mAccountInfo; }
            set { mAccountInfo = value; }
        }
    }
}
