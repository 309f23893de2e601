/*
 * Shows the options dialog, copying settings from the ConfigManager and the current session's
 * account into the editors on Load, and writing them back only when OK is clicked, ending with a
 * Save. The constructor fills the interval combo from the intervals table. Load turns the stored
 * TimeSpan back into its label, and OK turns the label into a TimeSpan again. Two CheckedChanged
 * handlers enable the editors that depend on a check box, and Load calls both after filling the
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace desktoptodo
{
    using DevExpress.XtraEditors;

    public partial class OptionDialog : XtraForm
    {
        ConfigManager _configManager;

        public OptionDialog(ConfigManager configManager)
        {
            InitializeComponent();

            this._configManager = configManager;

            // Every key of intervals becomes a combo item, so an entry added to the table appears
            // here and can be looked up again on OK.
            foreach (var key in intervals.Keys)
                comboBoxEdit_SyncInterval.Properties.Items.Add(key);            
        }

        public int SelectedTabPageIndex
        {
            get { return this.xtraTabControl.SelectedTabPageIndex; }
            set { this.xtraTabControl.SelectedTabPageIndex = value; }
        }

        private void OptionDialog_Load(object sender, EventArgs e)
        {
            // General
            this.checkEdit_UseNativeWindowsBorder.Checked = this._configManager.UseNativeWindowsBorder;
            

            // Sync
            var session = Galvonix.DesktopTodo.Model.Session.CurrentSession();
            var account = session.Account;

            this.textEdit_AccountUserName.Text = account.UserName;
            this.textEdit_AccountPassword.Text = account.Password;

            this.checkEdit_SyncOnStart.Checked = this._configManager.SyncOnStart;
            this.checkEdit_SyncOnExit.Checked = this._configManager.SyncOnExit;
            this.checkEdit_SyncOnInterval.Checked = this._configManager.SyncOnInterval;
            // When no entry matches the stored interval, FirstOrDefault returns a default pair
            // whose Key is null, so the combo is left empty. For example, a stored 45 minutes
            // shows nothing.
            this.comboBoxEdit_SyncInterval.EditValue = intervals
                .FirstOrDefault(x => x.Value == this._configManager.SyncInterval)
                .Key;
            this.checkEdit_RetrieveCompletedTask.EditValue = this._configManager.RetrieveCompletedTask;

            // Proxy
            this.checkEdit_UseProxy.Checked = this._configManager.UseProxy;
            this.textEdit_ProxyHost.Text = this._configManager.ProxyHost;
            this.spinEdit_ProxyPort.EditValue = this._configManager.ProxyPort;
            this.textEdit_ProxyUserName.Text = this._configManager.ProxyUserName;
            this.textEdit_ProxyPassword.Text = this._configManager.ProxyPassword;

            // These are called directly so the enabled state of the dependent editors follows the
            // loaded check boxes, even when loading raised no change event.
            this.checkEdit_SyncOnInterval_CheckedChanged(this, EventArgs.Empty);
            this.checkEdit_ProxySettings_CheckedChanged(this, EventArgs.Empty);

            // Appearence
            this.checkEdit_GridVerticalLines.Checked = this._configManager.ShowVerticalGridLines;
        }

        private void checkEdit_SyncOnInterval_CheckedChanged(object sender, EventArgs e)
        {
            this.comboBoxEdit_SyncInterval.Enabled = this.checkEdit_SyncOnInterval.Checked;
        }

        private void checkEdit_ProxySettings_CheckedChanged(object sender, EventArgs e)
        {
            this.textEdit_ProxyHost.Enabled = this.spinEdit_ProxyPort.Enabled = this.textEdit_ProxyUserName.Enabled =
                this.textEdit_ProxyPassword.Enabled = this.checkEdit_UseProxy.Checked;
        }

        private void simpleButton_OK_Click(object sender, EventArgs e)
        {
            // General
            this._configManager.UseNativeWindowsBorder = this.checkEdit_UseNativeWindowsBorder.Checked;

            // Account Info
            var session = Galvonix.DesktopTodo.Model.Session.CurrentSession();
            var account = session.Account;

            // A changed user name clears the stored user id and token, so the session no longer
            // carries the ones obtained for the previous name.
            if (account.UserName != this.textEdit_AccountUserName.Text)
            {
                account.UserId = "";
                session.Token = "";
            }

            account.UserName = this.textEdit_AccountUserName.Text;
            account.Password = this.textEdit_AccountPassword.Text;

            // The session is stored before the other settings are assigned. The Save at the end
            // then writes everything together.
            this._configManager.StoreSession(session);

            // Sync
            this._configManager.SyncOnStart = this.checkEdit_SyncOnStart.Checked;
            this._configManager.SyncOnExit = this.checkEdit_SyncOnExit.Checked;
            this._configManager.SyncOnInterval = this.checkEdit_SyncOnInterval.Checked;
            // An empty combo, as loaded for a stored interval that matches no entry, keeps the
            // stored interval.
            TimeSpan interval;
            if (intervals.TryGetValue(this.comboBoxEdit_SyncInterval.EditValue as string ?? "", out interval))
                this._configManager.SyncInterval = interval;
            this._configManager.RetrieveCompletedTask = checkEdit_RetrieveCompletedTask.Checked;

            // Proxy
            this._configManager.UseProxy = this.checkEdit_UseProxy.Checked;
            this._configManager.ProxyHost = this.textEdit_ProxyHost.Text;
            // The spin editor allows only whole numbers up to 65535, so the cast to Int32 keeps
            // the full value.
            this._configManager.ProxyPort = (Int32)this.spinEdit_ProxyPort.Value;
            this._configManager.ProxyUserName = this.textEdit_ProxyUserName.Text;
            this._configManager.ProxyPassword = this.textEdit_ProxyPassword.Text;

            // Appearence
            this._configManager.ShowVerticalGridLines = checkEdit_GridVerticalLines.Checked;

            // This handler runs before the OK button's DialogResult closes the form. Cancel closes
            // the form without running it, so nothing is saved.
            this._configManager.Save();
        }

        /// <summary>
        /// The label strings are both the text shown in the combo and the lookup keys for OK, so
        /// renaming one changes both.
        /// </summary>
        private static readonly Dictionary<string, TimeSpan> intervals = new Dictionary<string, TimeSpan> { 
            { "30 minutes", TimeSpan.FromMinutes(30) },
            { "1 hour", TimeSpan.FromHours(1) }
        };
    }
}
