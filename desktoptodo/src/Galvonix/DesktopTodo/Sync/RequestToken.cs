/*
 * Asks the server for a login token and reports it through GotToken. GetToken stores a fresh
 * result object and the parse and notify methods in the base request's fields, then issues a GET
 * with the account's user id and signature. ParseResponse copies the JSON Value property into the
 * result, and NotifyResponse raises the event with it.
 */
using System;

using Newtonsoft.Json.Linq;

using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.Sync
{
    public class RequestToken : Request
    {
        public event EventHandler<ResponseStringEventArgs> GotToken;

        public void GetToken(Session session)
        {
            mArg = new ResponseStringEventArgs("");

            mDoParseResponse = new DoParseResponse(ParseResponse);
            mDoNotifyResponse = new DoNotifyResponse(NotifyResponse);

            string url = ("account/login?userid=" + session.Account.UserId
                    + "&sig=" + session.Sig);

            // app request
            get(url, true);
        }

        protected void ParseResponse(String responseStr)
        {
            ResponseStringEventArgs e = mArg as ResponseStringEventArgs;

            JObject jsonContent = JObject.Parse(responseStr);
            e.Response = (string)jsonContent["Value"];
        }

        protected void NotifyResponse()
        {
            //notify the UI of the response
            if (GotToken != null)
                GotToken(this, mArg as ResponseStringEventArgs);
        }
    }
}
