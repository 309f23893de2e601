namespace desktoptodo
{
    partial class OptionDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem = new DevExpress.Utils.ToolTipItem();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage_General = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl_General = new DevExpress.XtraLayout.LayoutControl();
            this.checkEdit_GridVerticalLines = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_UseNativeWindowsBorder = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroup_GeneralRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_UseNativeWindowsBorder = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_GridVerticalLines = new DevExpress.XtraLayout.LayoutControlItem();
            this.xtraTabPage_Sync = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl_Sync = new DevExpress.XtraLayout.LayoutControl();
            this.checkEdit_RetrieveCompletedTask = new DevExpress.XtraEditors.CheckEdit();
            this.hyperLinkEdit_Link = new DevExpress.XtraEditors.HyperLinkEdit();
            this.comboBoxEdit_SyncInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEdit_SyncOnInterval = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_SyncOnExit = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_SyncOnStart = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_AccountPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_AccountUserName = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup_SyncRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup_Account = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_AccountUserName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_AccountPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_RetrieveCompletedTask = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup_Sync = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_SyncOnStart = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_SyncOnExit = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_SyncOnInterval = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_SyncInterval = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem_SyncIntervalIndent = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem_SyncIntervalRight = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem_Link = new DevExpress.XtraLayout.LayoutControlItem();
            this.xtraTabPage_Proxy = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl_Proxy = new DevExpress.XtraLayout.LayoutControl();
            this.textEdit_ProxyPassword = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_ProxyPort = new DevExpress.XtraEditors.SpinEdit();
            this.textEdit_ProxyHost = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_ProxyUserName = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit_UseProxy = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroup_ProxyRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_UseProxy = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_ProxyHost = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_ProxyPort = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup_ProxyCredentials = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_ProxyUserName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_ProxyPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem_Proxy = new DevExpress.XtraLayout.EmptySpaceItem();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPage_General.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_General)).BeginInit();
            this.layoutControl_General.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_GridVerticalLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseNativeWindowsBorder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_GeneralRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_UseNativeWindowsBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_GridVerticalLines)).BeginInit();
            this.xtraTabPage_Sync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Sync)).BeginInit();
            this.layoutControl_Sync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RetrieveCompletedTask.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit_Link.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SyncInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnExit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccountPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccountUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_SyncRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Account)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_AccountUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_AccountPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_RetrieveCompletedTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Sync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_SyncIntervalIndent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_SyncIntervalRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Link)).BeginInit();
            this.xtraTabPage_Proxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Proxy)).BeginInit();
            this.layoutControl_Proxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProxyPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyHost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ProxyRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_UseProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyHost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ProxyCredentials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_Proxy)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.xtraTabControl.Location = new System.Drawing.Point(3, 2);
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage_General;
            this.xtraTabControl.Size = new System.Drawing.Size(363, 312);
            this.xtraTabControl.TabIndex = 0;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage_General,
            this.xtraTabPage_Sync,
            this.xtraTabPage_Proxy});
            // 
            // xtraTabPage_General
            // 
            this.xtraTabPage_General.Controls.Add(this.layoutControl_General);
            this.xtraTabPage_General.Name = "xtraTabPage_General";
            this.xtraTabPage_General.Size = new System.Drawing.Size(357, 284);
            this.xtraTabPage_General.Text = "General";
            // 
            // layoutControl_General
            // 
            this.layoutControl_General.Controls.Add(this.checkEdit_GridVerticalLines);
            this.layoutControl_General.Controls.Add(this.checkEdit_UseNativeWindowsBorder);
            this.layoutControl_General.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl_General.Location = new System.Drawing.Point(0, 0);
            this.layoutControl_General.Name = "layoutControl_General";
            this.layoutControl_General.Root = this.layoutControlGroup_GeneralRoot;
            this.layoutControl_General.Size = new System.Drawing.Size(357, 284);
            this.layoutControl_General.TabIndex = 0;
            // 
            // checkEdit_GridVerticalLines
            // 
            this.checkEdit_GridVerticalLines.Location = new System.Drawing.Point(12, 35);
            this.checkEdit_GridVerticalLines.Name = "checkEdit_GridVerticalLines";
            this.checkEdit_GridVerticalLines.Properties.Caption = "Show vertical grid lines";
            this.checkEdit_GridVerticalLines.Size = new System.Drawing.Size(333, 19);
            this.checkEdit_GridVerticalLines.StyleController = this.layoutControl_General;
            this.checkEdit_GridVerticalLines.TabIndex = 5;
            // 
            // checkEdit_UseNativeWindowsBorder
            // 
            this.checkEdit_UseNativeWindowsBorder.Location = new System.Drawing.Point(12, 12);
            this.checkEdit_UseNativeWindowsBorder.Name = "checkEdit_UseNativeWindowsBorder";
            this.checkEdit_UseNativeWindowsBorder.Properties.Caption = "Use native windows border";
            this.checkEdit_UseNativeWindowsBorder.Size = new System.Drawing.Size(333, 19);
            this.checkEdit_UseNativeWindowsBorder.StyleController = this.layoutControl_General;
            this.checkEdit_UseNativeWindowsBorder.TabIndex = 4;
            // 
            // layoutControlGroup_GeneralRoot
            // 
            this.layoutControlGroup_GeneralRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup_GeneralRoot.GroupBordersVisible = false;
            this.layoutControlGroup_GeneralRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_UseNativeWindowsBorder,
            this.layoutControlItem_GridVerticalLines});
            this.layoutControlGroup_GeneralRoot.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup_GeneralRoot.Name = "layoutControlGroup_GeneralRoot";
            this.layoutControlGroup_GeneralRoot.Size = new System.Drawing.Size(357, 284);
            this.layoutControlGroup_GeneralRoot.TextVisible = false;
            // 
            // layoutControlItem_UseNativeWindowsBorder
            // 
            this.layoutControlItem_UseNativeWindowsBorder.Control = this.checkEdit_UseNativeWindowsBorder;
            this.layoutControlItem_UseNativeWindowsBorder.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_UseNativeWindowsBorder.Name = "layoutControlItem_UseNativeWindowsBorder";
            this.layoutControlItem_UseNativeWindowsBorder.Size = new System.Drawing.Size(337, 23);
            this.layoutControlItem_UseNativeWindowsBorder.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_UseNativeWindowsBorder.TextToControlDistance = 0;
            this.layoutControlItem_UseNativeWindowsBorder.TextVisible = false;
            // 
            // layoutControlItem_GridVerticalLines
            // 
            this.layoutControlItem_GridVerticalLines.Control = this.checkEdit_GridVerticalLines;
            this.layoutControlItem_GridVerticalLines.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem_GridVerticalLines.Name = "layoutControlItem_GridVerticalLines";
            this.layoutControlItem_GridVerticalLines.Size = new System.Drawing.Size(337, 241);
            this.layoutControlItem_GridVerticalLines.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_GridVerticalLines.TextToControlDistance = 0;
            this.layoutControlItem_GridVerticalLines.TextVisible = false;
            // 
            // xtraTabPage_Sync
            // 
            this.xtraTabPage_Sync.Controls.Add(this.layoutControl_Sync);
            this.xtraTabPage_Sync.Name = "xtraTabPage_Sync";
            this.xtraTabPage_Sync.Size = new System.Drawing.Size(357, 284);
            this.xtraTabPage_Sync.Text = "Sync";
            // 
            // layoutControl_Sync
            // 
            this.layoutControl_Sync.AllowCustomizationMenu = false;
            this.layoutControl_Sync.Controls.Add(this.checkEdit_RetrieveCompletedTask);
            this.layoutControl_Sync.Controls.Add(this.hyperLinkEdit_Link);
            this.layoutControl_Sync.Controls.Add(this.comboBoxEdit_SyncInterval);
            this.layoutControl_Sync.Controls.Add(this.checkEdit_SyncOnInterval);
            this.layoutControl_Sync.Controls.Add(this.checkEdit_SyncOnExit);
            this.layoutControl_Sync.Controls.Add(this.checkEdit_SyncOnStart);
            this.layoutControl_Sync.Controls.Add(this.textEdit_AccountPassword);
            this.layoutControl_Sync.Controls.Add(this.textEdit_AccountUserName);
            this.layoutControl_Sync.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl_Sync.Location = new System.Drawing.Point(0, 0);
            this.layoutControl_Sync.Name = "layoutControl_Sync";
            this.layoutControl_Sync.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(991, 149, 250, 350);
            this.layoutControl_Sync.Root = this.layoutControlGroup_SyncRoot;
            this.layoutControl_Sync.Size = new System.Drawing.Size(357, 284);
            this.layoutControl_Sync.TabIndex = 0;
            // 
            // checkEdit_RetrieveCompletedTask
            // 
            this.checkEdit_RetrieveCompletedTask.Location = new System.Drawing.Point(24, 91);
            this.checkEdit_RetrieveCompletedTask.Name = "checkEdit_RetrieveCompletedTask";
            this.checkEdit_RetrieveCompletedTask.Properties.Caption = "Retrieve completed tasks";
            this.checkEdit_RetrieveCompletedTask.Size = new System.Drawing.Size(309, 19);
            this.checkEdit_RetrieveCompletedTask.StyleController = this.layoutControl_Sync;
            toolTipItem.LeftIndent = 6;
            superToolTip.Items.Add(toolTipTitleItem);
            superToolTip.Items.Add(toolTipItem);
            this.checkEdit_RetrieveCompletedTask.SuperTip = superToolTip;
            this.checkEdit_RetrieveCompletedTask.TabIndex = 11;
            // 
            // hyperLinkEdit_Link
            // 
            this.hyperLinkEdit_Link.Location = new System.Drawing.Point(154, 243);
            this.hyperLinkEdit_Link.Name = "hyperLinkEdit_Link";
            this.hyperLinkEdit_Link.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkEdit_Link.Size = new System.Drawing.Size(191, 18);
            this.hyperLinkEdit_Link.StyleController = this.layoutControl_Sync;
            this.hyperLinkEdit_Link.TabIndex = 10;
            // 
            // comboBoxEdit_SyncInterval
            // 
            this.comboBoxEdit_SyncInterval.Location = new System.Drawing.Point(44, 207);
            this.comboBoxEdit_SyncInterval.Name = "comboBoxEdit_SyncInterval";
            this.comboBoxEdit_SyncInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_SyncInterval.Size = new System.Drawing.Size(118, 20);
            this.comboBoxEdit_SyncInterval.StyleController = this.layoutControl_Sync;
            this.comboBoxEdit_SyncInterval.TabIndex = 9;
            // 
            // checkEdit_SyncOnInterval
            // 
            this.checkEdit_SyncOnInterval.Location = new System.Drawing.Point(24, 184);
            this.checkEdit_SyncOnInterval.Name = "checkEdit_SyncOnInterval";
            this.checkEdit_SyncOnInterval.Properties.Caption = "Sync on interval";
            this.checkEdit_SyncOnInterval.Size = new System.Drawing.Size(309, 19);
            this.checkEdit_SyncOnInterval.StyleController = this.layoutControl_Sync;
            this.checkEdit_SyncOnInterval.TabIndex = 8;
            this.checkEdit_SyncOnInterval.CheckedChanged += new System.EventHandler(this.checkEdit_SyncOnInterval_CheckedChanged);
            // 
            // checkEdit_SyncOnExit
            // 
            this.checkEdit_SyncOnExit.Location = new System.Drawing.Point(24, 161);
            this.checkEdit_SyncOnExit.Name = "checkEdit_SyncOnExit";
            this.checkEdit_SyncOnExit.Properties.Caption = "Sync on exit";
            this.checkEdit_SyncOnExit.Size = new System.Drawing.Size(309, 19);
            this.checkEdit_SyncOnExit.StyleController = this.layoutControl_Sync;
            this.checkEdit_SyncOnExit.TabIndex = 7;
            // 
            // checkEdit_SyncOnStart
            // 
            this.checkEdit_SyncOnStart.Location = new System.Drawing.Point(24, 138);
            this.checkEdit_SyncOnStart.Name = "checkEdit_SyncOnStart";
            this.checkEdit_SyncOnStart.Properties.Caption = "Sync on start";
            this.checkEdit_SyncOnStart.Size = new System.Drawing.Size(309, 19);
            this.checkEdit_SyncOnStart.StyleController = this.layoutControl_Sync;
            this.checkEdit_SyncOnStart.TabIndex = 6;
            // 
            // textEdit_AccountPassword
            // 
            this.textEdit_AccountPassword.Location = new System.Drawing.Point(166, 67);
            this.textEdit_AccountPassword.Name = "textEdit_AccountPassword";
            this.textEdit_AccountPassword.Properties.UseSystemPasswordChar = true;
            this.textEdit_AccountPassword.Size = new System.Drawing.Size(167, 20);
            this.textEdit_AccountPassword.StyleController = this.layoutControl_Sync;
            this.textEdit_AccountPassword.TabIndex = 5;
            // 
            // textEdit_AccountUserName
            // 
            this.textEdit_AccountUserName.Location = new System.Drawing.Point(166, 43);
            this.textEdit_AccountUserName.Name = "textEdit_AccountUserName";
            this.textEdit_AccountUserName.Size = new System.Drawing.Size(167, 20);
            this.textEdit_AccountUserName.StyleController = this.layoutControl_Sync;
            this.textEdit_AccountUserName.TabIndex = 4;
            // 
            // layoutControlGroup_SyncRoot
            // 
            this.layoutControlGroup_SyncRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup_SyncRoot.GroupBordersVisible = false;
            this.layoutControlGroup_SyncRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup_Account,
            this.layoutControlGroup_Sync,
            this.layoutControlItem_Link});
            this.layoutControlGroup_SyncRoot.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup_SyncRoot.Name = "layoutControlGroup_SyncRoot";
            this.layoutControlGroup_SyncRoot.Size = new System.Drawing.Size(357, 284);
            this.layoutControlGroup_SyncRoot.TextVisible = false;
            // 
            // layoutControlGroup_Account
            // 
            this.layoutControlGroup_Account.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_AccountUserName,
            this.layoutControlItem_AccountPassword,
            this.layoutControlItem_RetrieveCompletedTask});
            this.layoutControlGroup_Account.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup_Account.Name = "layoutControlGroup_Account";
            this.layoutControlGroup_Account.Size = new System.Drawing.Size(337, 114);
            this.layoutControlGroup_Account.Text = "Account";
            // 
            // layoutControlItem_AccountUserName
            // 
            this.layoutControlItem_AccountUserName.Control = this.textEdit_AccountUserName;
            this.layoutControlItem_AccountUserName.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_AccountUserName.Name = "layoutControlItem_AccountUserName";
            this.layoutControlItem_AccountUserName.Size = new System.Drawing.Size(313, 24);
            this.layoutControlItem_AccountUserName.Text = "User Name";
            this.layoutControlItem_AccountUserName.TextSize = new System.Drawing.Size(138, 13);
            // 
            // layoutControlItem_AccountPassword
            // 
            this.layoutControlItem_AccountPassword.Control = this.textEdit_AccountPassword;
            this.layoutControlItem_AccountPassword.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem_AccountPassword.Name = "layoutControlItem_AccountPassword";
            this.layoutControlItem_AccountPassword.Size = new System.Drawing.Size(313, 24);
            this.layoutControlItem_AccountPassword.Text = "Password";
            this.layoutControlItem_AccountPassword.TextSize = new System.Drawing.Size(138, 13);
            // 
            // layoutControlItem_RetrieveCompletedTask
            // 
            this.layoutControlItem_RetrieveCompletedTask.Control = this.checkEdit_RetrieveCompletedTask;
            this.layoutControlItem_RetrieveCompletedTask.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItem_RetrieveCompletedTask.Name = "layoutControlItem_RetrieveCompletedTask";
            this.layoutControlItem_RetrieveCompletedTask.Size = new System.Drawing.Size(313, 23);
            this.layoutControlItem_RetrieveCompletedTask.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_RetrieveCompletedTask.TextToControlDistance = 0;
            this.layoutControlItem_RetrieveCompletedTask.TextVisible = false;
            // 
            // layoutControlGroup_Sync
            // 
            this.layoutControlGroup_Sync.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_SyncOnStart,
            this.layoutControlItem_SyncOnExit,
            this.layoutControlItem_SyncOnInterval,
            this.layoutControlItem_SyncInterval,
            this.emptySpaceItem_SyncIntervalIndent,
            this.emptySpaceItem_SyncIntervalRight});
            this.layoutControlGroup_Sync.Location = new System.Drawing.Point(0, 114);
            this.layoutControlGroup_Sync.Name = "layoutControlGroup_Sync";
            this.layoutControlGroup_Sync.Size = new System.Drawing.Size(337, 117);
            this.layoutControlGroup_Sync.TextVisible = false;
            // 
            // layoutControlItem_SyncOnStart
            // 
            this.layoutControlItem_SyncOnStart.Control = this.checkEdit_SyncOnStart;
            this.layoutControlItem_SyncOnStart.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_SyncOnStart.Name = "layoutControlItem_SyncOnStart";
            this.layoutControlItem_SyncOnStart.Size = new System.Drawing.Size(313, 23);
            this.layoutControlItem_SyncOnStart.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_SyncOnStart.TextToControlDistance = 0;
            this.layoutControlItem_SyncOnStart.TextVisible = false;
            // 
            // layoutControlItem_SyncOnExit
            // 
            this.layoutControlItem_SyncOnExit.Control = this.checkEdit_SyncOnExit;
            this.layoutControlItem_SyncOnExit.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem_SyncOnExit.Name = "layoutControlItem_SyncOnExit";
            this.layoutControlItem_SyncOnExit.Size = new System.Drawing.Size(313, 23);
            this.layoutControlItem_SyncOnExit.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_SyncOnExit.TextToControlDistance = 0;
            this.layoutControlItem_SyncOnExit.TextVisible = false;
            // 
            // layoutControlItem_SyncOnInterval
            // 
            this.layoutControlItem_SyncOnInterval.Control = this.checkEdit_SyncOnInterval;
            this.layoutControlItem_SyncOnInterval.Location = new System.Drawing.Point(0, 46);
            this.layoutControlItem_SyncOnInterval.Name = "layoutControlItem_SyncOnInterval";
            this.layoutControlItem_SyncOnInterval.Size = new System.Drawing.Size(313, 23);
            this.layoutControlItem_SyncOnInterval.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_SyncOnInterval.TextToControlDistance = 0;
            this.layoutControlItem_SyncOnInterval.TextVisible = false;
            // 
            // layoutControlItem_SyncInterval
            // 
            this.layoutControlItem_SyncInterval.Control = this.comboBoxEdit_SyncInterval;
            this.layoutControlItem_SyncInterval.Location = new System.Drawing.Point(20, 69);
            this.layoutControlItem_SyncInterval.Name = "layoutControlItem_SyncInterval";
            this.layoutControlItem_SyncInterval.Size = new System.Drawing.Size(122, 24);
            this.layoutControlItem_SyncInterval.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_SyncInterval.TextToControlDistance = 0;
            this.layoutControlItem_SyncInterval.TextVisible = false;
            // 
            // emptySpaceItem_SyncIntervalIndent
            // 
            this.emptySpaceItem_SyncIntervalIndent.AllowHotTrack = false;
            this.emptySpaceItem_SyncIntervalIndent.Location = new System.Drawing.Point(0, 69);
            this.emptySpaceItem_SyncIntervalIndent.Name = "emptySpaceItem_SyncIntervalIndent";
            this.emptySpaceItem_SyncIntervalIndent.Size = new System.Drawing.Size(20, 24);
            this.emptySpaceItem_SyncIntervalIndent.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem_SyncIntervalRight
            // 
            this.emptySpaceItem_SyncIntervalRight.AllowHotTrack = false;
            this.emptySpaceItem_SyncIntervalRight.Location = new System.Drawing.Point(142, 69);
            this.emptySpaceItem_SyncIntervalRight.Name = "emptySpaceItem_SyncIntervalRight";
            this.emptySpaceItem_SyncIntervalRight.Size = new System.Drawing.Size(171, 24);
            this.emptySpaceItem_SyncIntervalRight.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem_Link
            // 
            this.layoutControlItem_Link.Control = this.hyperLinkEdit_Link;
            this.layoutControlItem_Link.Location = new System.Drawing.Point(0, 231);
            this.layoutControlItem_Link.Name = "layoutControlItem_Link";
            this.layoutControlItem_Link.Size = new System.Drawing.Size(337, 33);
            this.layoutControlItem_Link.TextSize = new System.Drawing.Size(138, 13);
            // 
            // xtraTabPage_Proxy
            // 
            this.xtraTabPage_Proxy.Controls.Add(this.layoutControl_Proxy);
            this.xtraTabPage_Proxy.Name = "xtraTabPage_Proxy";
            this.xtraTabPage_Proxy.Size = new System.Drawing.Size(357, 284);
            this.xtraTabPage_Proxy.Text = "Proxy";
            // 
            // layoutControl_Proxy
            // 
            this.layoutControl_Proxy.Controls.Add(this.textEdit_ProxyPassword);
            this.layoutControl_Proxy.Controls.Add(this.spinEdit_ProxyPort);
            this.layoutControl_Proxy.Controls.Add(this.textEdit_ProxyHost);
            this.layoutControl_Proxy.Controls.Add(this.textEdit_ProxyUserName);
            this.layoutControl_Proxy.Controls.Add(this.checkEdit_UseProxy);
            this.layoutControl_Proxy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl_Proxy.Location = new System.Drawing.Point(0, 0);
            this.layoutControl_Proxy.Name = "layoutControl_Proxy";
            this.layoutControl_Proxy.Root = this.layoutControlGroup_ProxyRoot;
            this.layoutControl_Proxy.Size = new System.Drawing.Size(357, 256);
            this.layoutControl_Proxy.TabIndex = 0;
            // 
            // textEdit_ProxyPassword
            // 
            this.textEdit_ProxyPassword.Location = new System.Drawing.Point(84, 114);
            this.textEdit_ProxyPassword.Name = "textEdit_ProxyPassword";
            this.textEdit_ProxyPassword.Properties.UseSystemPasswordChar = true;
            this.textEdit_ProxyPassword.Size = new System.Drawing.Size(249, 20);
            this.textEdit_ProxyPassword.StyleController = this.layoutControl_Proxy;
            this.textEdit_ProxyPassword.TabIndex = 6;
            // 
            // spinEdit_ProxyPort
            // 
            this.spinEdit_ProxyPort.EditValue = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            this.spinEdit_ProxyPort.Location = new System.Drawing.Point(277, 35);
            this.spinEdit_ProxyPort.Name = "spinEdit_ProxyPort";
            this.spinEdit_ProxyPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEdit_ProxyPort.Properties.IsFloatValue = false;
            this.spinEdit_ProxyPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_ProxyPort.Size = new System.Drawing.Size(68, 20);
            this.spinEdit_ProxyPort.StyleController = this.layoutControl_Proxy;
            this.spinEdit_ProxyPort.TabIndex = 8;
            // 
            // textEdit_ProxyHost
            // 
            this.textEdit_ProxyHost.Location = new System.Drawing.Point(72, 35);
            this.textEdit_ProxyHost.Name = "textEdit_ProxyHost";
            this.textEdit_ProxyHost.Size = new System.Drawing.Size(141, 20);
            this.textEdit_ProxyHost.StyleController = this.layoutControl_Proxy;
            this.textEdit_ProxyHost.TabIndex = 7;
            // 
            // textEdit_ProxyUserName
            // 
            this.textEdit_ProxyUserName.Location = new System.Drawing.Point(84, 90);
            this.textEdit_ProxyUserName.Name = "textEdit_ProxyUserName";
            this.textEdit_ProxyUserName.Size = new System.Drawing.Size(249, 20);
            this.textEdit_ProxyUserName.StyleController = this.layoutControl_Proxy;
            this.textEdit_ProxyUserName.TabIndex = 5;
            // 
            // checkEdit_UseProxy
            // 
            this.checkEdit_UseProxy.Location = new System.Drawing.Point(12, 12);
            this.checkEdit_UseProxy.Name = "checkEdit_UseProxy";
            this.checkEdit_UseProxy.Properties.Caption = "Use proxy";
            this.checkEdit_UseProxy.Size = new System.Drawing.Size(333, 19);
            this.checkEdit_UseProxy.StyleController = this.layoutControl_Proxy;
            this.checkEdit_UseProxy.TabIndex = 4;
            this.checkEdit_UseProxy.CheckedChanged += new System.EventHandler(this.checkEdit_ProxySettings_CheckedChanged);
            // 
            // layoutControlGroup_ProxyRoot
            // 
            this.layoutControlGroup_ProxyRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup_ProxyRoot.GroupBordersVisible = false;
            this.layoutControlGroup_ProxyRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_UseProxy,
            this.layoutControlItem_ProxyHost,
            this.layoutControlItem_ProxyPort,
            this.layoutControlGroup_ProxyCredentials,
            this.emptySpaceItem_Proxy});
            this.layoutControlGroup_ProxyRoot.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup_ProxyRoot.Name = "layoutControlGroup_ProxyRoot";
            this.layoutControlGroup_ProxyRoot.Size = new System.Drawing.Size(357, 256);
            this.layoutControlGroup_ProxyRoot.TextVisible = false;
            // 
            // layoutControlItem_UseProxy
            // 
            this.layoutControlItem_UseProxy.Control = this.checkEdit_UseProxy;
            this.layoutControlItem_UseProxy.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_UseProxy.Name = "layoutControlItem_UseProxy";
            this.layoutControlItem_UseProxy.Size = new System.Drawing.Size(337, 23);
            this.layoutControlItem_UseProxy.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_UseProxy.TextToControlDistance = 0;
            this.layoutControlItem_UseProxy.TextVisible = false;
            // 
            // layoutControlItem_ProxyHost
            // 
            this.layoutControlItem_ProxyHost.Control = this.textEdit_ProxyHost;
            this.layoutControlItem_ProxyHost.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem_ProxyHost.Name = "layoutControlItem_ProxyHost";
            this.layoutControlItem_ProxyHost.Size = new System.Drawing.Size(205, 24);
            this.layoutControlItem_ProxyHost.Text = "Host";
            this.layoutControlItem_ProxyHost.TextSize = new System.Drawing.Size(56, 13);
            // 
            // layoutControlItem_ProxyPort
            // 
            this.layoutControlItem_ProxyPort.Control = this.spinEdit_ProxyPort;
            this.layoutControlItem_ProxyPort.Location = new System.Drawing.Point(205, 23);
            this.layoutControlItem_ProxyPort.Name = "layoutControlItem_ProxyPort";
            this.layoutControlItem_ProxyPort.Size = new System.Drawing.Size(132, 24);
            this.layoutControlItem_ProxyPort.Text = "Port";
            this.layoutControlItem_ProxyPort.TextSize = new System.Drawing.Size(56, 13);
            // 
            // layoutControlGroup_ProxyCredentials
            // 
            this.layoutControlGroup_ProxyCredentials.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_ProxyUserName,
            this.layoutControlItem_ProxyPassword});
            this.layoutControlGroup_ProxyCredentials.Location = new System.Drawing.Point(0, 47);
            this.layoutControlGroup_ProxyCredentials.Name = "layoutControlGroup_ProxyCredentials";
            this.layoutControlGroup_ProxyCredentials.Size = new System.Drawing.Size(337, 91);
            this.layoutControlGroup_ProxyCredentials.Text = "Credentials";
            // 
            // layoutControlItem_ProxyUserName
            // 
            this.layoutControlItem_ProxyUserName.Control = this.textEdit_ProxyUserName;
            this.layoutControlItem_ProxyUserName.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_ProxyUserName.Name = "layoutControlItem_ProxyUserName";
            this.layoutControlItem_ProxyUserName.Size = new System.Drawing.Size(313, 24);
            this.layoutControlItem_ProxyUserName.Text = "User Name";
            this.layoutControlItem_ProxyUserName.TextSize = new System.Drawing.Size(56, 13);
            // 
            // layoutControlItem_ProxyPassword
            // 
            this.layoutControlItem_ProxyPassword.Control = this.textEdit_ProxyPassword;
            this.layoutControlItem_ProxyPassword.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem_ProxyPassword.Name = "layoutControlItem_ProxyPassword";
            this.layoutControlItem_ProxyPassword.Size = new System.Drawing.Size(313, 24);
            this.layoutControlItem_ProxyPassword.Text = "Password";
            this.layoutControlItem_ProxyPassword.TextSize = new System.Drawing.Size(56, 13);
            // 
            // emptySpaceItem_Proxy
            // 
            this.emptySpaceItem_Proxy.AllowHotTrack = false;
            this.emptySpaceItem_Proxy.Location = new System.Drawing.Point(0, 138);
            this.emptySpaceItem_Proxy.Name = "emptySpaceItem_Proxy";
            this.emptySpaceItem_Proxy.Size = new System.Drawing.Size(337, 98);
            this.emptySpaceItem_Proxy.TextSize = new System.Drawing.Size(0, 0);
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_OK.Location = new System.Drawing.Point(204, 318);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(75, 23);
            this.simpleButton_OK.TabIndex = 1;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton_Cancel.Location = new System.Drawing.Point(285, 318);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButton_Cancel.TabIndex = 2;
            this.simpleButton_Cancel.Text = "Cancel";
            // 
            // OptionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 349);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.xtraTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPage_General.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_General)).EndInit();
            this.layoutControl_General.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_GridVerticalLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseNativeWindowsBorder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_GeneralRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_UseNativeWindowsBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_GridVerticalLines)).EndInit();
            this.xtraTabPage_Sync.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Sync)).EndInit();
            this.layoutControl_Sync.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_RetrieveCompletedTask.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit_Link.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SyncInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnExit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SyncOnStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccountPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccountUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_SyncRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Account)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_AccountUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_AccountPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_RetrieveCompletedTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Sync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncOnInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_SyncInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_SyncIntervalIndent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_SyncIntervalRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Link)).EndInit();
            this.xtraTabPage_Proxy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Proxy)).EndInit();
            this.layoutControl_Proxy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProxyPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyHost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ProxyUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ProxyRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_UseProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyHost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ProxyCredentials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ProxyPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_Proxy)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_Sync;
        private DevExpress.XtraLayout.LayoutControl layoutControl_Sync;
        private DevExpress.XtraEditors.TextEdit textEdit_AccountPassword;
        private DevExpress.XtraEditors.TextEdit textEdit_AccountUserName;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_SyncRoot;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Account;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_AccountUserName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_AccountPassword;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_General;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SyncInterval;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SyncOnInterval;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SyncOnExit;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SyncOnStart;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_SyncOnStart;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_SyncOnExit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_SyncOnInterval;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_SyncInterval;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_SyncIntervalIndent;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_SyncIntervalRight;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Sync;
        private DevExpress.XtraLayout.LayoutControl layoutControl_General;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseNativeWindowsBorder;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_GeneralRoot;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_UseNativeWindowsBorder;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkEdit_Link;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Link;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_Proxy;
        private DevExpress.XtraLayout.LayoutControl layoutControl_Proxy;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ProxyPort;
        private DevExpress.XtraEditors.TextEdit textEdit_ProxyHost;
        private DevExpress.XtraEditors.TextEdit textEdit_ProxyUserName;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseProxy;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_ProxyRoot;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_UseProxy;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ProxyHost;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ProxyPort;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_ProxyCredentials;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ProxyUserName;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_Proxy;
        private DevExpress.XtraEditors.TextEdit textEdit_ProxyPassword;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ProxyPassword;
        private DevExpress.XtraEditors.CheckEdit checkEdit_GridVerticalLines;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_GridVerticalLines;
        private DevExpress.XtraEditors.CheckEdit checkEdit_RetrieveCompletedTask;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_RetrieveCompletedTask;
    }
}
