/*
 * Fetches the session's account info asynchronously and reports it through GotAccountInfo.
 * GetAccountInfo first puts fresh event args and its two callbacks into the inherited fields, then
 * starts a GET with the session key as the eid parameter. ParseResponse turns the reply JSON into
 * an AccountInfo on those args, and NotifyResponse hands the same args to subscribers.
 */
using System;
using System.Linq;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Galvonix.DesktopTodo.Sync
{
    public class RequestAccountInfo : Request
    {
        public const int ERROR_INVALID_KEY = 2;

        /// <summary>
        /// Request the account info of the session from the Server.
        /// </summary>
        public void GetAccountInfo(Model.Session session)
        {
            mArg = new ResponseGetAccountInfoEventArgs();
            mDoParseResponse = this.ParseResponse;
            mDoNotifyResponse = this.NotifyResponse;
            ASyncGet(_SERVER_URL + "?user_info" + "&eid=" + session.Key);
        }

        protected void ParseResponse(string response)
        {
            ResponseGetAccountInfoEventArgs arg = this.mArg as ResponseGetAccountInfoEventArgs;
            arg.AccountInfo = JsonConvert.DeserializeObject<AccountInfo>(response);
        }

        protected void NotifyResponse()
        {
            if (this.GotAccountInfo != null)
                this.GotAccountInfo(this, this.mArg as ResponseGetAccountInfoEventArgs);
        }

        public event EventHandler<ResponseGetAccountInfoEventArgs> GotAccountInfo;
    }
}
