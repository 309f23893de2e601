/*
 * Sends task sync requests: fetch changed tasks, fetch deleted task ids, add, edit and delete.
 * Each reply is reported through its own event. Every public request method first replaces the
 * inherited mArg, mDoParseResponse and mDoNotifyResponse with args and callbacks for that kind of
 * call, then starts an asynchronous GET or POST. Where a parse callback is set, it fills mArg from
 * the reply text, and the notify callback raises the matching event with that same mArg. Because
 * these fields are shared, starting a new request on the same instance replaces the args and
 * callbacks of the one before it.
 */
using Galvonix.DesktopTodo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galvonix.DesktopTodo.Util;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Galvonix.DesktopTodo.Sync
{
    public class RequestTask : Request
    {
        public const int ERROR_INVALID_ID = 7;
        public const int ERROR_INVALID_PARENT_ID = 13;

        /// <summary>
        /// Get the list of tasks for the specified parameters.
        /// </summary>
        public void GetTasks(Session session, bool completed)
        {
            // Starts at offset 0, so the first page of changed tasks is requested.
            GetTasks(session,0,completed);
        }

        public void GetTasks(Session session, int start, bool completed)
        {
            mArg = new ResponseGetTasksEventArgs();
            mDoParseResponse = this.ParseGetTask;
            mDoNotifyResponse = this.NotifyGetTask;
            // Only tasks changed since session.LastEditTask (as Unix seconds) are asked for; for
            // example, GetTasks(session, 0, true) ends the query with "&start=0&include=-", and
            // with completed false the include value is empty.
            ASyncGet(
                _SERVER_SYNC_URL + "eid=" + session.Key
                + "&change_since=" + UnixDateTimeHelper.ToUnixTime(session.LastEditTask)
                + "&start=" + start
                + "&include=" + (completed ? "-" : "")
                );
        }

        private void ParseGetTask(string response)
        {
            ResponseGetTasksEventArgs arg = this.mArg as ResponseGetTasksEventArgs;
            arg.Tasks = new List<Task>();

            // The reply array is read as a header object holding count and total, followed by one
            // object per task, so reply[0] must be that header.
            JArray reply = JArray.Parse(response);
            arg.Count = int.Parse(reply[0]["count"].ToString());
            arg.Total = int.Parse(reply[0]["total"].ToString());

            // Starts at 1 to skip the header; a reply of three elements yields Count and Total
            // plus two tasks.
            for (int i = 1; i < reply.Count; i++)
            {
                Task task = JsonConvert.DeserializeObject<Task>(reply[i].ToString());
                arg.Tasks.Add(task);
            }
        }

        private void NotifyGetTask()
        {
            if(this.GotTasks != null)
                this.GotTasks(this,this.mArg as ResponseGetTasksEventArgs);
        }

        public event EventHandler<ResponseGetTasksEventArgs> GotTasks;

        /// <summary>
        /// Get the list of deleted tasks for the specified parameters.
        /// </summary>
        public void GetDeletedTasks(Session session)
        {
            mArg = new ResponseGetDeletedTasksEventArgs();
            mDoParseResponse = this.ParseGetDeletedTasks;
            mDoNotifyResponse = this.NotifyGetDeletedTasks;
            // Deleted tasks are keyed on session.LastDeleteTask instead of LastEditTask, and there
            // is no start offset or include flag.
            ASyncGet(
                _SERVER_SYNC_URL + "eid=" + session.Key
                + "&change_since=" + UnixDateTimeHelper.ToUnixTime(session.LastDeleteTask)
                );
        }

        private void ParseGetDeletedTasks(string response)
        {
            JArray reply = JArray.Parse(response);
            List<string> ids = new List<string>();
            // Unlike the task list, this reply has no header, so every element from index 0 is
            // read for its tid.
            for (int i = 0; i < reply.Count; i++)
            {
                ids.Add((string)reply[i]["tid"]);
            }
            ResponseGetDeletedTasksEventArgs arg = this.mArg as ResponseGetDeletedTasksEventArgs;
            arg.DeletedIds = ids;
        }

        private void NotifyGetDeletedTasks()
        {
            if(this.GotDeletedTasks != null)
                this.GotDeletedTasks(this, this.mArg as ResponseGetDeletedTasksEventArgs);
        }

        public event EventHandler<ResponseGetDeletedTasksEventArgs> GotDeletedTasks;

        /// <summary>
        /// Add the given tasks.
        /// </summary>
        public void AddTask(List<Model.Task> tasks, Session session)
        {
            // An empty list returns before any field is set or request sent, so TaskAdded is not
            // raised.
            if (tasks.Count == 0) return;

            // Reuses the task-list args; only Tasks is filled by ParseAddTask, and Count and Total
            // keep their defaults.
            mArg = new ResponseGetTasksEventArgs();
            mDoParseResponse = this.ParseAddTask;
            mDoNotifyResponse = this.NotifyAddTask;

            StringBuilder bTasks = new StringBuilder();
            for (int i = 0; i < tasks.Count; i++)
            {
                // At most 50 tasks go into one request; given 120 tasks, only indexes 0 to 49 are
                // sent and the caller must send the rest in later calls.
                if (i >= 50) break;

                Task t = tasks[i];
                // A comma goes before every object but the first, so the joined text forms the
                // inside of a JSON array.
                if (bTasks.Length > 0) bTasks.Append(",");
                // Title, tag and note pass through EncodeText; the dates are sent as Unix-time
                // numbers; priority, status, parent and reminder are written unquoted.
                bTasks.Append("{"
                    + "\"title\": \"" + EncodeText(t.Title) + "\","
                    + "\"folder\": \"" + t.Folder + "\","
                    + "\"context\": \"" + t.Context + "\","
                    + "\"priority\": " + t.Priority + ","
                    + "\"status\": " + t.Status + ","
                    + "\"tag\": \"" + EncodeText(t.Tag) + "\","
                    + "\"parent\": " + t.Parent + ","
                    + "\"repeat\": \"" + t.Repeat + "\","
                    + "\"start_date\": " + UnixDateTimeHelper.ToUnixTime(t.StartDate) + ","
                    + "\"start_time\": " + UnixDateTimeHelper.ToUnixTime(t.StartTime) + ","
                    + "\"due_date\": " + UnixDateTimeHelper.ToUnixTime(t.DueDate) + ","
                    + "\"due_time\": " + UnixDateTimeHelper.ToUnixTime(t.DueTime) + ","
                    + "\"reminder\": " + t.Reminder + ","
                    + "\"completion_date\": " + UnixDateTimeHelper.ToUnixTime(t.CompletionDate) + ","
                    + "\"note\": \"" + EncodeText(t.Note) + "\""
                    + "}");
            }
            // The body is _REQUEST followed by the session key and the bracketed task array.
            ASyncPost(_SERVER_URL, _REQUEST + "eid=" + session.Key + "&tasks=[" + bTasks.ToString() + "]");
        }

        private void ParseAddTask(string response)
        {
            ResponseGetTasksEventArgs arg = this.mArg as ResponseGetTasksEventArgs;
            // The reply is read as a JSON array of task objects.
            arg.Tasks = JsonConvert.DeserializeObject<List<Task>>(response);
        }

        private void NotifyAddTask()
        {
            if(this.TaskAdded != null)
                this.TaskAdded(this, this.mArg as ResponseGetTasksEventArgs);
        }

        public event EventHandler<ResponseGetTasksEventArgs> TaskAdded;

        public void EditTask(List<Model.Task> tasks, Session session)
        {
            // No parse callback is set, so TaskEdited carries plain ResponseEventArgs that this
            // class never fills from the reply.
            mArg = new ResponseEventArgs();
            mDoParseResponse = null;
            mDoNotifyResponse = this.NotifyEditTask;

            StringBuilder bTasks = new StringBuilder();
            for (int i = 0; i < tasks.Count; i++)
            {
                // Same 50-task cap as AddTask, without the early return on an empty list.
                if (i >= 50) break;

                Task t = tasks[i];
                if (bTasks.Length > 0) bTasks.Append(",");
                // Same object shape as in AddTask, with the task's id written first and unquoted.
                bTasks.Append("{"
                    + "\"id\": " + t.Id + ","
                    + "\"title\": \"" + EncodeText(t.Title) + "\","
                    + "\"folder\": \"" + t.Folder + "\","
                    + "\"context\": \"" + t.Context + "\","
                    + "\"priority\": " + t.Priority + ","
                    + "\"status\": " + t.Status + ","
                    + "\"tag\": \"" + EncodeText(t.Tag) + "\","
                    + "\"parent\": " + t.Parent + ","
                    + "\"repeat\": \"" + t.Repeat + "\","
                    + "\"start_date\": " + UnixDateTimeHelper.ToUnixTime(t.StartDate) + ","
                    + "\"start_time\": " + UnixDateTimeHelper.ToUnixTime(t.StartTime) + ","
                    + "\"due_date\": " + UnixDateTimeHelper.ToUnixTime(t.DueDate) + ","
                    + "\"due_time\": " + UnixDateTimeHelper.ToUnixTime(t.DueTime) + ","
                    + "\"reminder\": " + t.Reminder + ","
                    + "\"completion_date\": " + UnixDateTimeHelper.ToUnixTime(t.CompletionDate) + ","
                    + "\"note\": \"" + EncodeText(t.Note) + "\""
                    + "}");
            }
            ASyncPost(_SERVER_URL, _REQUEST + "eid=" + session.Key + "&tasks=[" + bTasks.ToString() + "]");
        }

        private void NotifyEditTask()
        {
            if(this.TaskEdited != null)
                this.TaskEdited(this, this.mArg);
        }

        public event EventHandler<ResponseEventArgs> TaskEdited;

        public void DeleteTask(List<string> taskIds, Session session)
        {
            mArg = new ResponseEventArgs();
            mDoParseResponse = null;
            mDoNotifyResponse = this.NotifyDelete;

            StringBuilder bTasks = new StringBuilder();
            for (int i = 0; i < taskIds.Count; i++)
            {
                if (i >= 50) break;

                string taskId = taskIds[i];
                if (bTasks.Length > 0) bTasks.Append(",");
                // Each id is inserted as written, unquoted; ids "5" and "9" give remove=[{"id":
                // 5},{"id": 9}].
                bTasks.Append("{\"id\": " + taskId + "}");
            }
            // Deletion goes out as a GET, with the array carried in the query string.
            ASyncGet(_SERVER_SYNC_URL + "eid=" + session.Key + "&remove=[" + bTasks.ToString() + "]");
        }

        private void NotifyDelete()
        {
            // With no subscribers the null check skips raising the event, and nothing else
            // happens.
            if(this.TaskDeleted != null)
                this.TaskDeleted(this,this.mArg);
        }

        public event EventHandler<ResponseEventArgs> TaskDeleted;
    }
}
