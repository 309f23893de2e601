/*
 * Holds the process-wide login state as a singleton created on first request. It carries the
 * account, the current token, the Key and Sig derived from them, six sync time stamps, and strings
 * for new, deleted and changed folders, contexts, tasks and notes. Key and Sig are md5 values
 * computed on first read and cached. Setting Token empties both caches and records when the token
 * changed, so the next read rebuilds them. Reset returns the six time stamps to the Unix epoch.
 */
using System;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.Model
{
    public class Session
    {
        public const string APPID = "YOUR_APP_ID";
        public const string APPTOKEN = "YOUR_APP_TOKEN";

        private static Session _currentSession;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static Session CurrentSession()
        {
            if (_currentSession == null)
                _currentSession = new Session();

            return _currentSession;
        }

        /// <summary>
        /// Private Constructor
        /// </summary>
        private Session()
        {            
            // Empty strings, not null, mark Key and Sig as not yet computed, because their getters
            // test for "".
            _token = "";
            _key = "";
            _sig = "";

            //Init
            Account = new Account();  
        }
        
        private string _token;
        public string Token
        {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
                // An empty token dates the token to the Unix epoch, as if it were never set. Any
                // other value records the current local time.
                _timeStamp = (value == "") ? UnixDateTimeHelper.UnixEpoch : DateTime.Now;

                // Key uses Token, so its cache must be cleared. Sig does not use Token but is
                // cleared as well and rebuilt on its next read.
                _key = "";
                _sig = "";
            }
        }

        private string _key;
        public string Key
        {
            get
            {
                // Built as md5(md5(Password) + APPTOKEN + Token) and cached. Changing Password or
                // replacing Account alone does not refresh a Key that is already cached; only
                // setting Token does.
                if (_key == "" && Account != null)
                    _key = Util.Util.md5(Util.Util.md5(Account.Password) + APPTOKEN + Token);

                return _key;
            }
        }

        private string _sig;
        public string Sig
        {
            get
            {
                // Built from UserId and APPTOKEN alone, and cached and cleared the same way as
                // Key.
                if (_sig == "" && Account != null)
                    _sig = Util.Util.md5(Account.UserId + APPTOKEN);

                return _sig;
            }            
        }

        public Account Account { get; set; }

        private DateTime _timeStamp;
        public DateTime TokenLastUpdated
        {
            get
            {
                return _timeStamp;
            }
            set
            {
                _timeStamp = value;
            }
        }

        private DateTime _lastEditFolder;
        public DateTime LastEditFolder
        {
            get
            {
                return _lastEditFolder;
            }
            set
            {
                _lastEditFolder = value;
            }
        }

        private DateTime _lastEditContext;
        public DateTime LastEditContext
        {
            get
            {
                return _lastEditContext;
            }
            set
            {
                _lastEditContext = value;
            }
        }

        private DateTime _lastEditTask;
        public DateTime LastEditTask
        {
            get
            {
                return _lastEditTask;
            }
            set
            {
                _lastEditTask = value;
            }
        }

        private DateTime _lastDeleteTask;
        public DateTime LastDeleteTask
        {
            get
            {
                return _lastDeleteTask;
            }
            set
            {
                _lastDeleteTask = value;
            }
        }

        private DateTime _lastEditNote;
        public DateTime LastEditNote
        {
            get
            {
                return _lastEditNote;
            }
            set
            {
                _lastEditNote = value;
            }
        }

        private DateTime _lastDeleteNote;
        public DateTime LastDeleteNote
        {
            get
            {
                return _lastDeleteNote;
            }
            set
            {
                _lastDeleteNote = value;
            }
        }
        
        public void Reset()
        {
            // The chained assignment sets all six time stamps to the epoch. TokenLastUpdated and
            // the new, delete and dirty strings are left as they are.
            LastEditFolder = LastEditContext = LastEditTask = LastDeleteTask = LastEditNote = LastDeleteNote = UnixDateTimeHelper.UnixEpoch;
        }

        /// <summary>
        /// These strings have no behaviour here and nothing in this class clears them, Reset
        /// included.
        /// </summary>
        public string FolderNew { get; set; }
        public string FolderDelete { get; set; }
        public string FolderDirty { get; set; }
        public string ContextNew { get; set; }
        public string ContextDelete { get; set; }
        public string ContextDirty { get; set; }

        public string TaskNew { get; set; }
        public string TaskDelete { get; set; }
        public string TaskDirty { get; set; }

        public string NoteNew { get; set; }
        public string NoteDelete { get; set; }
        public string NoteDirty { get; set; }
    }
}
