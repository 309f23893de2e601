/*
 * Wraps the folder commands of the task service. Each public method builds a fresh result object,
 * points the base class's parse and notify callbacks at its own pair, then issues a GET; the base
 * class routes the reply through those callbacks. Listing and creating parse a JSON array of
 * folders. Editing and removing set no parser, so their events carry only Error, which is null on
 * success.
 */
namespace Galvonix.DesktopTodo.Sync
{
    using System;
    using System.Collections.Generic;
    using Model;
    using Newtonsoft.Json;
    using System.Web;

    /// <summary>
    /// Creates, reads, edits and removes folders on the task service. Each call replaces the
    /// shared result and callbacks, so one instance should run only one request at a time.
    /// </summary>
    public class RequestFolder : Request
    {
        public event EventHandler<ResponseGetFoldersEventArgs> GotFolders;
        public event EventHandler<ResponseAddFolderEventArgs> FolderAdded;
        public event EventHandler<ResponseEventArgs> FolderEdited;
        public event EventHandler<ResponseEventArgs> FolderDeleted;

        public void GetFolders(Session session)
        {
            // The constructor leaves Folders as an empty list, so when the reply fails before
            // parsing, the event still gets a list, empty and with Error set.
            mArg = new ResponseGetFoldersEventArgs();

            mDoParseResponse = new DoParseResponse(ParseFolders);
            mDoNotifyResponse = new DoNotifyResponse(NotifyGotFolders);

            get("ext/folders/format/js?key=" + session.Key);
        }

        public void AddFolder(Folder folder, Session session)
        {
            mArg = new ResponseAddFolderEventArgs();

            mDoParseResponse = new DoParseResponse(ParseAddFolder);
            mDoNotifyResponse = new DoNotifyResponse(NotifyAddFolder);

            get(string.Format("ext/folders/create/format/js?name={0}&key={1}", HttpUtility.UrlEncode(folder.Name), session.Key));
        }

        public void EditFolder(Folder folder, Session session)
        {
            mArg = new ResponseEventArgs();

            // The parser is cleared so the previous call's parser cannot run on this reply and
            // cast mArg to a type it no longer has.
            mDoParseResponse = null;
            mDoNotifyResponse = new DoNotifyResponse(NotifyEditFolder);

            get(string.Format("ext/folders/edit/format/js?folder_id={0}&name={1}&key={2}", folder.Id, HttpUtility.UrlEncode(folder.Name), session.Key));
        }

        public void DeleteFolder(string folderId, Session session)
        {
            mArg = new ResponseEventArgs();

            mDoParseResponse = null;
            mDoNotifyResponse = new DoNotifyResponse(NotifyDeleteFolder);

            get(string.Format("ext/folders/remove/format/js?folder_id={0}&key={1}", folderId, session.Key));
        }

        private void ParseFolders(string responseStr)
        {
            ResponseGetFoldersEventArgs eventArg = (ResponseGetFoldersEventArgs)mArg;
            // Deserializing throws on a reply that is not a JSON array. The base class catches
            // that and reports it through Error.
            eventArg.Folders = JsonConvert.DeserializeObject<List<Folder>>(responseStr);
            // The service does not list the "none" folder, so it is put first as for contexts;
            // otherwise the local one would look deleted on the server.
            eventArg.Folders.Insert(0, Folder.CreateNone());
        }

        private void NotifyGotFolders()
        {
            if (GotFolders != null) GotFolders(this, mArg as ResponseGetFoldersEventArgs);
        }

        private void ParseAddFolder(string responseStr)
        {
            ResponseAddFolderEventArgs eventArg = (ResponseAddFolderEventArgs)mArg;
            List<Folder> folders = JsonConvert.DeserializeObject<List<Folder>>(responseStr);
            // The reply is expected to be an array whose first element is the created folder. An
            // empty array throws ArgumentOutOfRangeException, which reaches the handler as Error.
            eventArg.Folder = folders[0];
        }

        private void NotifyAddFolder()
        {
            if (FolderAdded != null) FolderAdded(this, mArg as ResponseAddFolderEventArgs);
        }

        private void NotifyEditFolder()
        {
            // Edit and delete report through the plain ResponseEventArgs, so a handler tests only
            // Error.
            if (FolderEdited != null) FolderEdited(this, mArg);
        }

        private void NotifyDeleteFolder()
        {
            if (FolderDeleted != null) FolderDeleted(this, mArg);
        }
    }
}
