/*
 * Sends the tag requests to the sync service and turns their JSON replies into events. Each public
 * method first sets three fields inherited from Request: mArg, a parse delegate and a notify
 * delegate. It then calls get, with the session key in the query string. The matching Parse method
 * fills mArg from the reply text, and the Notify method raises the event with it. These fields are
 * shared, so a method's setup must come before its get call, and a later call replaces them.
 */
namespace Galvonix.DesktopTodo.Sync
{
    using System;
    using System.Collections.Generic;
    using Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Web;

    public class ResponseGetContextsEventArgs : ResponseEventArgs
    {
        private List<Context> mContexts;

        public List<Context> Contexts
        {
            get { return mContexts; }
            set { mContexts = value; }
        }

        public ResponseGetContextsEventArgs()
        {
            // Starts as an empty list; ParseContexts replaces it with the deserialized list rather
            // than adding to it.
            Contexts = new List<Context>();
        }
    }

    public class ResponseAddContextEventArgs : ResponseEventArgs
    {
        /// <summary>
        /// Stays null until ParseAddContext stores the context the server returned.
        /// </summary>
        private Context mContext;

        public Context Context
        {
            get { return mContext; }
            set { mContext = value; }
        }

    }

    public class RequestContext : Request
    {
        public event EventHandler<ResponseGetContextsEventArgs> GotContexts;
        public event EventHandler<ResponseAddContextEventArgs> ContextAdded;
        public event EventHandler<ResponseEventArgs> ContextEdited;
        public event EventHandler<ResponseEventArgs> ContextDeleted;

        public void GetContexts(Session session)
        {
            mArg = new ResponseGetContextsEventArgs();
            
            mDoParseResponse = new DoParseResponse(ParseContexts);
            mDoNotifyResponse = new DoNotifyResponse(NotifyGotContexts);

            get("ext/tags/format/js?key=" + session.Key);
        }

        public void AddContext(Context context, Session session)
        {
            mArg = new ResponseAddContextEventArgs();

            mDoParseResponse = new DoParseResponse(ParseAddContext);
            mDoNotifyResponse = new DoNotifyResponse(NotifyAddContext);
            
            get(string.Format("ext/tags/create/format/js?name={0}&key={1}", HttpUtility.UrlEncode(context.Name), session.Key));
        }

        public void EditContext(Context context, Session session)
        {
            mArg = new ResponseEventArgs();

            // There is no parse step, so the reply body is not read and listeners receive a bare
            // ResponseEventArgs.
            mDoParseResponse = null;
            mDoNotifyResponse = new DoNotifyResponse(NotifyEditContext);
            
            get(string.Format("ext/tags/edit/format/js?tag_id={0}&name={1}&key={2}", context.Id, HttpUtility.UrlEncode(context.Name), session.Key));
        }

        public void DeleteContext(string contextId, Session session)
        {
            mArg = new ResponseEventArgs();

            mDoParseResponse = null;
            mDoNotifyResponse = new DoNotifyResponse(NotifyDeleteContext);
            
            get(string.Format("ext/tags/remove/format/js?tag_id={0}&key={1}", contextId, session.Key));
        }

        private void ParseContexts(string responseStr)
        {
            ResponseGetContextsEventArgs eventArg = (ResponseGetContextsEventArgs)mArg;
            eventArg.Contexts = JsonConvert.DeserializeObject<List<Context>>(responseStr);
            // Puts the 'none' entry ahead of the server's items: a reply of two contexts A and B
            // yields [None, A, B].
            eventArg.Contexts.Insert(0, Context.CreateNone());
        }

        private void NotifyGotContexts()
        {
            // The as cast matches the type GetContexts stored in mArg.
            if (GotContexts != null) GotContexts(this, mArg as ResponseGetContextsEventArgs);
        }

        private void ParseAddContext(string responseStr)
        {
            ResponseAddContextEventArgs eventArg = (ResponseAddContextEventArgs)mArg;
            List<Context> contexts = JsonConvert.DeserializeObject<List<Context>>(responseStr);
            // The reply is read as a list, and only its first element is kept as the created
            // context.
            eventArg.Context = contexts[0];
        }

        private void NotifyAddContext()
        {
            if (ContextAdded != null) ContextAdded(this, mArg as ResponseAddContextEventArgs);
        }

        private void NotifyEditContext()
        {
            if (ContextEdited != null) ContextEdited(this, mArg);
        }

        private void NotifyDeleteContext()
        {
            if (ContextDeleted != null) ContextDeleted(this, mArg);
        }        
    }
}
