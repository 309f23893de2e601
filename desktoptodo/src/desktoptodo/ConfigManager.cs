/*
 * Presents the application's user settings as typed properties that read and write the generated
 * settings object directly, and carries a sync session in and out of those settings. StoreSession
 * copies a session's account, token, last-edit markers and change-tracking values into the
 * settings, and LoadSession copies them back into an existing session. Nothing reaches storage
 * until Save is called, so the expected order is StoreSession (or property setters), then Save.
 * AppDataPath builds the data folder path on each read and creates the folder if it is absent.
 */
using System;
using System.IO;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
    /// <summary>
    /// Every instance reads and writes the one shared Properties.Settings.Default, so values set
    /// through any instance are seen by all and stored by Save.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// Holds the generated singleton, not a new instance, so every setter here changes the same
        /// values that any other code reads through Settings.Default.
        /// </summary>
        private Properties.Settings mSettings = Properties.Settings.Default;

        /// <summary>
        /// The per-user data folder, ending with a separator; it also holds the database.
        /// </summary>
        public string AppDataPath
        {
            // The path is rebuilt on every read, so there is no cached value to go stale.
            get
            {
                // Path.Combine adds no trailing separator, so one is appended; callers can then
                // add a file name directly, giving for example the ApplicationData folder, then
                // DesktopTodo, then the file name.
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DesktopTodo") + Path.DirectorySeparatorChar;
                // CreateDirectory does nothing when the folder already exists, so a fresh user
                // profile gets the folder before anything is written to it and later reads return
                // the path unchanged.
                Directory.CreateDirectory(path);
                return path;
            }
        }

        #region Appearance
        /// <summary>
        /// This property and the others in these regions pass values straight through with no
        /// validation or defaulting; a change takes effect in memory at once and in storage only
        /// after Save.
        /// </summary>
        public string SkinName
        {
            get { return mSettings.SkinName; }
            set { mSettings.SkinName = value; }
        }

        public bool UseNativeWindowsBorder
        {
            get { return mSettings.UseNativeWindowsBorder; }
            set { mSettings.UseNativeWindowsBorder = value; }
        }

        public bool ShowVerticalGridLines
        {
            get { return mSettings.ShowVerticalGridLines; }
            set { mSettings.ShowVerticalGridLines = value; }
        }

        #endregion

        #region Sync
        public bool SyncOnStart
        {
            get { return mSettings.SyncOnStart; }
            set { mSettings.SyncOnStart = value; }
        }

        public bool SyncOnExit
        {
            get { return mSettings.SyncOnExit; }
            set { mSettings.SyncOnExit = value; }
        }

        public bool SyncOnInterval
        {
            get { return mSettings.SyncOnInterval; }
            set { mSettings.SyncOnInterval = value; }
        }

        /// <summary>
        /// No range check is made here, so a zero or negative span is stored exactly as given.
        /// </summary>
        public TimeSpan SyncInterval
        {
            get { return mSettings.SyncInterval; }
            set { mSettings.SyncInterval = value; }
        }

        public bool RetrieveCompletedTask
        {
            get { return mSettings.RetrieveCompletedTask; }
            set { mSettings.RetrieveCompletedTask = value; }
        }

        #endregion

        #region Proxy
        public bool UseProxy
        {
            get { return mSettings.UseProxy; }
            set { mSettings.UseProxy = value; }
        }

        public string ProxyHost
        {
            get { return mSettings.ProxyHost; }
            set { mSettings.ProxyHost = value; }
        }

        /// <summary>
        /// Any int is accepted, including values outside the valid port range.
        /// </summary>
        public int ProxyPort
        {
            get { return mSettings.ProxyPort; }
            set { mSettings.ProxyPort = value; }
        }

        public string ProxyUserName
        {
            get { return mSettings.ProxyUserName; }
            set { mSettings.ProxyUserName = value; }
        }

        public string ProxyPassword
        {
            get { return mSettings.ProxyPassword; }
            set { mSettings.ProxyPassword = value; }
        }

        #endregion

        #region Service
        public string ServiceUrl
        {
            get { return mSettings.ServiceUrl; }
            set { mSettings.ServiceUrl = value; }
        }

        public string ServiceSslUrl
        {
            get { return mSettings.ServiceSslUrl; }
            set { mSettings.ServiceSslUrl = value; }
        }

        #endregion

        #region Navigation
        public string CurrentNavigation
        {
            get { return mSettings.CurrentNavigation; }
            set { mSettings.CurrentNavigation = value; }
        }

        public bool FolderExpanded
        {
            get { return mSettings.FolderExpanded; }
            set { mSettings.FolderExpanded = value; }
        }

        public bool ContextExpanded
        {
            get { return mSettings.ContextExpanded; }
            set { mSettings.ContextExpanded = value; }
        }

        public bool TagExpanded
        {
            get { return mSettings.TagExpanded; }
            set { mSettings.TagExpanded = value; }
        }

        public bool DueDateExpanded
        {
            get { return mSettings.DueDateExpanded; }
            set { mSettings.DueDateExpanded = value; }
        }

        public bool CompletionExpanded
        {
            get { return mSettings.CompletionExpanded; }
            set { mSettings.CompletionExpanded = value; }
        }

        #endregion

        #region Session
        /// <summary>
        /// Session and session.Account must both be non-null, or the first line throws; the values
        /// are only held in memory until Save.
        /// </summary>
        public void StoreSession(Session session)
        {
            mSettings.UserName = session.Account.UserName;
            mSettings.Password = session.Account.Password;
            mSettings.UserId = session.Account.UserId;
            // Token and its timestamp are stored separately, so LoadSession can restore the
            // original time rather than the moment of loading.
            mSettings.Token = session.Token;
            mSettings.TokenLastUpdated = session.TokenLastUpdated;
            mSettings.LastEditFolder = session.LastEditFolder;
            mSettings.LastEditContext = session.LastEditContext;
            mSettings.LastEditTask = session.LastEditTask;
            mSettings.LastDeleteTask = session.LastDeleteTask;
            mSettings.LastEditNote = session.LastEditNote;
            mSettings.LastDeleteNote = session.LastDeleteNote;
            mSettings.FolderNew = session.FolderNew;
            mSettings.FolderDelete = session.FolderDelete;
            mSettings.FolderDirty = session.FolderDirty;
            mSettings.ContextNew = session.ContextNew;
            mSettings.ContextDelete = session.ContextDelete;
            mSettings.ContextDirty = session.ContextDirty;
            mSettings.TaskNew = session.TaskNew;
            mSettings.TaskDelete = session.TaskDelete;
            mSettings.TaskDirty = session.TaskDirty;
            mSettings.NoteNew = session.NoteNew;
            mSettings.NoteDelete = session.NoteDelete;
            mSettings.NoteDirty = session.NoteDirty;
        }

        /// <summary>
        /// Restores what StoreSession kept. The token goes first, because setting it also stamps
        /// TokenLastUpdated.
        /// </summary>
        public void LoadSession(Session session)
        {
            // Fills an existing session and its Account in place, so both must be non-null; any
            // value that was never stored comes back as the setting's default.
            session.Account.UserName = mSettings.UserName;
            session.Account.Password = mSettings.Password;
            session.Account.UserId = mSettings.UserId;
            session.Token = mSettings.Token;
            // This assignment must stay after the Token line, so that the stored time replaces the
            // stamp made when the token is set; swapping the two lines would leave the load time
            // in place instead.
            session.TokenLastUpdated = mSettings.TokenLastUpdated;
            session.LastEditFolder = mSettings.LastEditFolder;
            session.LastEditContext = mSettings.LastEditContext;
            session.LastEditTask = mSettings.LastEditTask;
            session.LastDeleteTask = mSettings.LastDeleteTask;
            session.LastEditNote = mSettings.LastEditNote;
            session.LastDeleteNote = mSettings.LastDeleteNote;
            session.FolderNew = mSettings.FolderNew;
            session.FolderDelete = mSettings.FolderDelete;
            session.FolderDirty = mSettings.FolderDirty;
            session.ContextNew = mSettings.ContextNew;
            session.ContextDelete = mSettings.ContextDelete;
            session.ContextDirty = mSettings.ContextDirty;
            session.TaskNew = mSettings.TaskNew;
            session.TaskDelete = mSettings.TaskDelete;
            session.TaskDirty = mSettings.TaskDirty;
            session.NoteNew = mSettings.NoteNew;
            session.NoteDelete = mSettings.NoteDelete;
            session.NoteDirty = mSettings.NoteDirty;
        }
        #endregion

        public void Save()
        {
            // Mono's settings provider writes a setting that was never assigned as an empty value,
            // so each one is assigned its current value before saving.
            foreach (System.Configuration.SettingsProperty property in mSettings.Properties)
                mSettings[property.Name] = mSettings[property.Name];
            // Writes the user-scoped values to the settings store; until this call, changes made
            // through the setters or StoreSession are lost when the process ends.
            mSettings.Save();
        }
    }
}
