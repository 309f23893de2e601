using System;
using Galvonix.DesktopTodo.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvonix.DesktopTodo.Sync
{
    /// <summary>
    /// Base of every request class. A call sets mArg, mDoParseResponse and mDoNotifyResponse, then
    /// sends; the reply is parsed into mArg, or a failure is put into mArg.Error with
    /// Data["ErrorCode"] (the service's errorCode, 0 for other failures), and mDoNotifyResponse
    /// runs once.
    /// </summary>
    public abstract class Request
    {
        /// <summary>
        /// Commands relative to the service base URL of the web client.
        /// </summary>
        protected const string _SERVER_URL = "api.php";
        protected const string _SERVER_SYNC_URL = "api.php?sync&";
        protected const string _REQUEST = "request=tasks&";

        protected ResponseEventArgs mArg;
        protected DoParseResponse mDoParseResponse;
        protected DoNotifyResponse mDoNotifyResponse;

        private IWebClient mWebClient;

        protected Request()
            : this(new WebClientToodledo())
        {
        }

        protected Request(IWebClient webClient)
        {
            mWebClient = webClient;
            mWebClient.ResponseGet += OnResponse;
            mWebClient.ResponsePost += OnResponse;
        }

        protected void get(string command, bool useSSL = false)
        {
            mWebClient.Get(command, useSSL);
        }

        protected void post(string command, string data, bool useSSL = false)
        {
            mWebClient.Post(command, data, useSSL);
        }

        protected void ASyncGet(string url)
        {
            get(url);
        }

        protected void ASyncPost(string url, string data)
        {
            post(url, data);
        }

        /// <summary>
        /// The text escaped for a JSON string, without the quotes, then URL-escaped, so it can go
        /// inside a quoted JSON value that travels in a query or a form body.
        /// </summary>
        protected static string EncodeText(string text)
        {
            string json = JsonConvert.ToString(text ?? "");
            return Uri.EscapeDataString(json.Substring(1, json.Length - 2));
        }

        private void OnResponse(object sender, WebClientResponseEventArgs e)
        {
            Exception error = e.Error;
            int code = 0;

            if (error == null)
            {
                try
                {
                    JObject reply = e.Result.TrimStart().StartsWith("{") ? JObject.Parse(e.Result) : null;
                    if (reply != null && reply["errorCode"] != null)
                    {
                        Error serviceError = reply.ToObject<Error>();
                        error = new Exception(serviceError.Description);
                        code = serviceError.Code;
                    }
                    else if (mDoParseResponse != null)
                    {
                        mDoParseResponse(e.Result);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }

            if (error != null)
            {
                error.Data["ErrorCode"] = code;
                mArg.Error = error;
            }

            if (mDoNotifyResponse != null)
                mDoNotifyResponse();
        }
    }
}
