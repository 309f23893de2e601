/*
 * Asks the sync service for a user's id. GetUserId sets up the shared parse and notify delegates,
 * then posts the credentials. ParseResponse reads the id field from the JSON reply, and
 * NotifyResponse raises GotUserId with it.
 */
namespace Galvonix.DesktopTodo.Sync
{
    using System;

    public class RequestUserId : Request
    {
        public event EventHandler<ResponseStringEventArgs> GotUserId;

        public RequestUserId()
        {
        }

        public RequestUserId(IWebClient webClient)
            : base(webClient)
        {
        }

        public void GetUserId(Model.Account account)
        {
            // The hash of the user name joined with a fixed suffix becomes part of the request
            // path.
            string md5Hash = Util.Util.md5(account.UserName + ":API_SALT_PLACEHOLDER");

            mArg = new ResponseStringEventArgs("");
            
            mDoParseResponse = new DoParseResponse(ParseResponse);
            mDoNotifyResponse = new DoNotifyResponse(NotifyResponse);

            // The login and password go in the form body, not the query string.
            post("ext/authenticate_hash/" 
                + md5Hash + "/format/js", "login=" 
                + EncodeText(account.UserName) + "&password=" + 
                EncodeText(account.Password), true);
        }

        protected void ParseResponse(string responseStr)
        {
            ResponseStringEventArgs eventArg = (ResponseStringEventArgs)mArg;
            Newtonsoft.Json.Linq.JObject jObject = Newtonsoft.Json.Linq.JObject.Parse(responseStr);
            // The id comes from the reply's top-level id property; if that property is absent, the
            // indexer yields null and Response becomes null.
            eventArg.Response = (string)jObject["id"];
        }
        
        protected void NotifyResponse()
        {
            if (GotUserId != null) GotUserId(this, mArg as ResponseStringEventArgs);
        }
    }
}
