/*
 * Event argument holding one string result, set at construction and replaced by parse steps such
 * as RequestUserId's.
 */
namespace Galvonix.DesktopTodo.Sync
{
    using Model;

    public class ResponseStringEventArgs : ResponseEventArgs
    {
        private string mResponse;

        public string Response
        {
            get { return mResponse; }
            set { mResponse = value; }
        }

        public ResponseStringEventArgs(string response)
        {
            this.Response = response;
        }
    }
}
