// Stands in for the to-do web service that desktoptodo's Sync classes (Request* and the
// synchronizers) talk to, which cannot be reached here: a small HTTP server on 127.0.0.1 that
// keeps users, tokens and per-user folders, contexts, tasks and notes in memory and answers
// every request those classes send (see shared/sync-protocol.md). Written from the client code.
namespace TaskService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>Command line: TaskService.exe PORT USER:PASSWORD [USER:PASSWORD ...]</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: TaskService.exe PORT USER:PASSWORD [USER:PASSWORD ...]");
                return 1;
            }
            var server = new TaskServer(int.Parse(args[0]), args.Skip(1));
            server.Start();
            Console.WriteLine("Listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    public class TaskServer
    {
        // Session.APPTOKEN and the salt of RequestUserId, which the hashes are made with.
        private const string AppToken = "YOUR_APP_TOKEN";
        private const string Salt = ":API_SALT_PLACEHOLDER";
        private const int MaxItems = 50;

        private readonly HttpListener mListener = new HttpListener();
        private readonly Dictionary<string, User> mUsers = new Dictionary<string, User>();
        private readonly Dictionary<string, User> mKeys = new Dictionary<string, User>();
        private long mNextId = 1000;

        public string BaseUrl { get; private set; }

        public TaskServer(int port, IEnumerable<string> users)
        {
            BaseUrl = "http://127.0.0.1:" + port + "/2/";
            mListener.Prefixes.Add(BaseUrl);
            foreach (string pair in users)
            {
                int i = pair.IndexOf(':');
                var user = new User { Name = pair.Substring(0, i), Password = pair.Substring(i + 1), Id = NewId() };
                mUsers[user.Name] = user;
            }
        }

        public void Start()
        {
            mListener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (Exception) { return; }

                string reply;
                try
                {
                    lock (this) reply = Handle(context.Request).ToString(Formatting.None);
                }
                catch (Exception ex)
                {
                    reply = Error(4, "Bad request: " + ex.Message).ToString(Formatting.None);
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        #region Dispatch
        private JToken Handle(HttpListenerRequest request)
        {
            string raw = request.RawUrl;
            int q = raw.IndexOf('?');
            string path = (q < 0 ? raw : raw.Substring(0, q)).Substring(new Uri(BaseUrl).AbsolutePath.Length);
            var p = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
            if (request.HttpMethod == "POST")
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    foreach (var pair in ParseQuery(reader.ReadToEnd())) p[pair.Key] = pair.Value;

            if (path.StartsWith("ext/authenticate_hash/"))
                return GetUserId(path.Split('/')[2], Param(p, "login"), Param(p, "password"));
            if (path == "account/login")
                return GetToken(Param(p, "userid"), Param(p, "sig"));

            User user;
            if (!mKeys.TryGetValue(Param(p, "eid") ?? Param(p, "key") ?? "", out user))
                return Error(2, "Invalid key");

            switch (path)
            {
                case "api.php":
                    if (p.ContainsKey("user_info")) return AccountInfo(user);
                    if (p.ContainsKey("tasks")) return SaveTasks(user, JArray.Parse(p["tasks"]));
                    if (p.ContainsKey("remove")) return DeleteTasks(user, JArray.Parse(p["remove"]));
                    if (p.ContainsKey("start"))
                        return GetTasks(user, long.Parse(p["change_since"]), int.Parse(p["start"]), Param(p, "include") == "-");
                    if (p.ContainsKey("change_since")) return GetDeletedTasks(user, long.Parse(p["change_since"]));
                    break;
                case "ext/folders/format/js": return List(user.Folders);
                case "ext/folders/create/format/js": return AddNamed(user, user.Folders, "lastedit_folder", Param(p, "name"));
                case "ext/folders/edit/format/js": return EditNamed(user, user.Folders, "lastedit_folder", Param(p, "folder_id"), Param(p, "name"));
                case "ext/folders/remove/format/js": return RemoveNamed(user, user.Folders, "lastedit_folder", Param(p, "folder_id"), "folder");
                case "ext/tags/format/js": return List(user.Contexts);
                case "ext/tags/create/format/js": return AddNamed(user, user.Contexts, "lastedit_context", Param(p, "name"));
                case "ext/tags/edit/format/js": return EditNamed(user, user.Contexts, "lastedit_context", Param(p, "tag_id"), Param(p, "name"));
                case "ext/tags/remove/format/js": return RemoveNamed(user, user.Contexts, "lastedit_context", Param(p, "tag_id"), "context");
                case "get_notes.php": return GetNotes(user, long.Parse(p["last_edit"]));
                case "get_deleted_notes.php": return Deleted(user.DeletedNotes, long.Parse(p["last_delete"]), "id");
                case "add_notes.php": return SaveNotes(user, JArray.Parse("[" + p["notes"] + "]"), true);
                case "edit_notes.php": return SaveNotes(user, JArray.Parse("[" + p["notes"] + "]"), false);
                case "delete_notes.php": return DeleteNotes(user, JArray.Parse("[" + p["notes"] + "]"));
            }
            return Error(4, "Unknown request " + path);
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string part in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = part.IndexOf('=');
                result[WebUtility.UrlDecode(i < 0 ? part : part.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(part.Substring(i + 1));
            }
            return result;
        }

        private static string Param(Dictionary<string, string> p, string name)
        {
            string value;
            return p.TryGetValue(name, out value) ? value : null;
        }

        private static JObject Error(int code, string desc)
        {
            return new JObject { ["errorCode"] = code, ["errorDesc"] = desc };
        }
        #endregion

        #region Account
        private JToken GetUserId(string hash, string login, string password)
        {
            User user;
            if (login == null || hash != Md5(login + Salt) || !mUsers.TryGetValue(login, out user) || user.Password != password)
                return Error(1, "Invalid username or password");
            return new JObject { ["id"] = user.Id };
        }

        private JToken GetToken(string userId, string sig)
        {
            User user = mUsers.Values.FirstOrDefault(u => u.Id == userId);
            if (user == null || sig != Md5(userId + AppToken))
                return Error(1, "Invalid user id or signature");
            string token = Guid.NewGuid().ToString("N").Substring(0, 12);
            // A session key registered here stays valid until the server stops. The service's keys
            // expire after four hours.
            mKeys[Md5(Md5(user.Password) + AppToken + token)] = user;
            return new JObject { ["Value"] = token };
        }

        private JToken AccountInfo(User user)
        {
            // The timezone is always 0 in this stub. The service reports the account's own
            // timezone setting.
            var info = new JObject { ["userid"] = user.Id, ["alias"] = user.Name, ["timezone"] = 0 };
            foreach (var mark in user.Marks) info[mark.Key] = mark.Value;
            return info;
        }
        #endregion

        #region Folders and contexts
        private static JToken List(Dictionary<string, JObject> items)
        {
            return new JArray(items.Values.OrderBy(x => long.Parse((string)x["id"])));
        }

        private JToken AddNamed(User user, Dictionary<string, JObject> items, string mark, string name)
        {
            var item = new JObject { ["id"] = NewId(), ["name"] = name ?? "" };
            items[(string)item["id"]] = item;
            user.Bump(mark);
            return new JArray(item);
        }

        private JToken EditNamed(User user, Dictionary<string, JObject> items, string mark, string id, string name)
        {
            // An id deleted meanwhile by another client is no error: the edit is simply lost.
            if (id != null && items.ContainsKey(id))
            {
                items[id]["name"] = name ?? "";
                user.Bump(mark);
            }
            return new JArray();
        }

        private JToken RemoveNamed(User user, Dictionary<string, JObject> items, string mark, string id, string field)
        {
            if (id != null && items.Remove(id))
            {
                user.Bump(mark);
                // What pointed at the removed folder or context goes to none ("0"), and changes.
                foreach (var task in user.Tasks.Values.Where(t => (string)t[field] == id).ToList())
                {
                    task[field] = "0";
                    user.TaskStamps[(string)task["id"]] = user.Bump("lastedit_task");
                }
                if (field == "folder")
                    foreach (var note in user.Notes.Values.Where(n => (string)n["folder"] == id).ToList())
                    {
                        note["folder"] = "0";
                        user.NoteStamps[(string)note["id"]] = user.Bump("lastedit_notebook");
                    }
            }
            return new JArray();
        }
        #endregion

        #region Tasks
        // Names the client sends -> names of the task JSON it reads.
        private static readonly string[,] TaskFields =
        {
            { "title", "title" }, { "note", "note" }, { "folder", "folder" }, { "context", "context" },
            { "priority", "priority" }, { "status", "status" }, { "tag", "tag" }, { "parent", "parent" },
            { "start_date", "startdate" }, { "start_time", "starttime" }, { "due_date", "duedate" },
            { "due_time", "duetime" }, { "reminder", "remind" }, { "completion_date", "completed" }, { "repeat", "repeat" }
        };

        private JToken GetTasks(User user, long changeSince, int start, bool withCompleted)
        {
            var matches = user.Tasks.Values
                .Where(t => user.TaskStamps[(string)t["id"]] > changeSince && (withCompleted || (long)t["completed"] == 0))
                .OrderBy(t => long.Parse((string)t["id"])).ToList();
            var page = matches.Skip(start).Take(MaxItems).ToList();
            var reply = new JArray(new JObject { ["count"] = page.Count, ["total"] = matches.Count });
            foreach (var task in page) reply.Add(TaskJson(user, task));
            return reply;
        }

        private static JToken GetDeletedTasks(User user, long changeSince)
        {
            return Deleted(user.DeletedTasks, changeSince, "tid");
        }

        private JToken SaveTasks(User user, JArray tasks)
        {
            if (tasks.Count > MaxItems) return Error(4, "Too many tasks");
            // A parent must exist before its subtask is added: all of the call is refused otherwise.
            foreach (JObject sent in tasks)
            {
                string parent = Str(sent["parent"]);
                if (parent != "" && parent != "0" && !user.Tasks.ContainsKey(parent))
                    return Error(13, "Invalid parent id");
            }

            var reply = new JArray();
            foreach (JObject sent in tasks)
            {
                string id = Str(sent["id"]);
                JObject task;
                if (id == "")
                {
                    task = new JObject { ["id"] = NewId(), ["title"] = "", ["note"] = "", ["folder"] = "0", ["context"] = "0",
                        ["priority"] = 1, ["status"] = 0, ["tag"] = "", ["parent"] = "0", ["startdate"] = 0, ["starttime"] = 0,
                        ["duedate"] = 0, ["duetime"] = 0, ["remind"] = 0, ["completed"] = 0, ["repeat"] = "" };
                    user.Tasks[(string)task["id"]] = task;
                }
                else if (!user.Tasks.TryGetValue(id, out task))
                    continue; // deleted meanwhile by another client

                string oldParent = (string)task["parent"];
                for (int i = 0; i < TaskFields.GetLength(0); i++)
                {
                    JToken value = sent[TaskFields[i, 0]];
                    if (value == null) continue;
                    task[TaskFields[i, 1]] = value.Type == JTokenType.Integer ? value : (JToken)Str(value);
                }
                // Ids come unquoted (numbers) from the client; they are kept as strings.
                foreach (string field in new[] { "folder", "context", "parent" }) task[field] = Str(task[field]) == "" ? "0" : Str(task[field]);
                user.TaskStamps[(string)task["id"]] = user.Bump("lastedit_task");
                // The parents' children counts change with the subtask.
                TouchTask(user, oldParent);
                TouchTask(user, (string)task["parent"]);
                reply.Add(TaskJson(user, task));
            }
            return reply;
        }

        private JToken DeleteTasks(User user, JArray ids)
        {
            if (ids.Count > MaxItems) return Error(4, "Too many tasks");
            bool unknown = false;
            foreach (JToken item in ids)
            {
                string id = Str(item["id"]);
                JObject task;
                if (!user.Tasks.TryGetValue(id, out task)) { unknown = true; continue; }
                foreach (var sub in user.Tasks.Values.Where(t => (string)t["parent"] == id).ToList())
                    RemoveTask(user, (string)sub["id"]);
                RemoveTask(user, id);
                TouchTask(user, (string)task["parent"]);
            }
            return unknown ? (JToken)Error(7, "Invalid task id") : new JArray();
        }

        private void RemoveTask(User user, string id)
        {
            user.Tasks.Remove(id);
            user.TaskStamps.Remove(id);
            user.DeletedTasks.Add(new KeyValuePair<string, long>(id, user.Bump("lastdelete_task")));
        }

        private void TouchTask(User user, string id)
        {
            if (id != null && user.Tasks.ContainsKey(id))
                user.TaskStamps[id] = user.Bump("lastedit_task");
        }

        private static JObject TaskJson(User user, JObject task)
        {
            var json = (JObject)task.DeepClone();
            json["children"] = user.Tasks.Values.Count(t => (string)t["parent"] == (string)task["id"]);
            return json;
        }
        #endregion

        #region Notes
        private JToken GetNotes(User user, long lastEdit)
        {
            var notes = user.Notes.Values.Where(n => user.NoteStamps[(string)n["id"]] > lastEdit)
                .OrderBy(n => long.Parse((string)n["id"])).ToList();
            // The client skips the first element.
            var reply = new JArray(new JObject { ["count"] = notes.Count, ["total"] = notes.Count });
            foreach (var note in notes) reply.Add(note.DeepClone());
            return reply;
        }

        private JToken SaveNotes(User user, JArray notes, bool add)
        {
            if (notes.Count > MaxItems) return Error(4, "Too many notes");
            var reply = new JArray();
            foreach (JObject sent in notes)
            {
                JObject note;
                if (add)
                {
                    note = new JObject { ["id"] = NewId() };
                    user.Notes[(string)note["id"]] = note;
                }
                else if (!user.Notes.TryGetValue(Str(sent["id"]), out note))
                    continue;
                note["title"] = Str(sent["title"]);
                note["folder"] = Str(sent["folder"]) == "" ? "0" : Str(sent["folder"]);
                note["text"] = Str(sent["text"]);
                user.NoteStamps[(string)note["id"]] = user.Bump("lastedit_notebook");
                reply.Add(note.DeepClone());
            }
            return reply;
        }

        private JToken DeleteNotes(User user, JArray notes)
        {
            if (notes.Count > MaxItems) return Error(4, "Too many notes");
            foreach (JToken item in notes)
            {
                string id = Str(item["id"]);
                if (user.Notes.Remove(id))
                {
                    user.NoteStamps.Remove(id);
                    user.DeletedNotes.Add(new KeyValuePair<string, long>(id, user.Bump("lastdelete_notebook")));
                }
            }
            return new JArray();
        }
        #endregion

        #region Helpers
        private static JToken Deleted(List<KeyValuePair<string, long>> log, long since, string name)
        {
            return new JArray(log.Where(d => d.Value > since).Select(d => new JObject { [name] = d.Key }));
        }

        private string NewId()
        {
            return (mNextId++).ToString();
        }

        private static string Str(JToken token)
        {
            return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private class User
        {
            public string Name, Password, Id;
            public readonly Dictionary<string, JObject> Folders = new Dictionary<string, JObject>();
            public readonly Dictionary<string, JObject> Contexts = new Dictionary<string, JObject>();
            public readonly Dictionary<string, JObject> Tasks = new Dictionary<string, JObject>();
            public readonly Dictionary<string, JObject> Notes = new Dictionary<string, JObject>();
            public readonly Dictionary<string, long> TaskStamps = new Dictionary<string, long>();
            public readonly Dictionary<string, long> NoteStamps = new Dictionary<string, long>();
            public readonly List<KeyValuePair<string, long>> DeletedTasks = new List<KeyValuePair<string, long>>();
            public readonly List<KeyValuePair<string, long>> DeletedNotes = new List<KeyValuePair<string, long>>();
            public readonly Dictionary<string, long> Marks = new[] { "lastedit_folder", "lastedit_context", "lastedit_task",
                "lastdelete_task", "lastedit_notebook", "lastdelete_notebook" }.ToDictionary(x => x, x => 0L);
            private long mClock;

            /// <summary>
            /// Sets the mark to a time (Unix seconds) later than any given before, so that each
            /// change is newer than every mark a client has already seen.
            /// </summary>
            public long Bump(string mark)
            {
                mClock = Math.Max(mClock + 1, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
                return Marks[mark] = mClock;
            }
        }
        #endregion
    }
}
