namespace desktoptodo
{
    partial class MultiEditDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chkFolder = new DevExpress.XtraEditors.CheckEdit();
            this.cbFolder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkContext = new DevExpress.XtraEditors.CheckEdit();
            this.cbContext = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkParent = new DevExpress.XtraEditors.CheckEdit();
            this.cbParent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkPriority = new DevExpress.XtraEditors.CheckEdit();
            this.cbPriority = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkStatus = new DevExpress.XtraEditors.CheckEdit();
            this.cbStatus = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkTag = new DevExpress.XtraEditors.CheckEdit();
            this.txtTag = new DevExpress.XtraEditors.TextEdit();
            this.chkStart = new DevExpress.XtraEditors.CheckEdit();
            this.dteStart = new desktoptodo.DateTimeEdit();
            this.chkDue = new DevExpress.XtraEditors.CheckEdit();
            this.dteDue = new desktoptodo.DateTimeEdit();
            this.chkReminder = new DevExpress.XtraEditors.CheckEdit();
            this.spnReminder = new DevExpress.XtraEditors.SpinEdit();
            this.chkRepeat = new DevExpress.XtraEditors.CheckEdit();
            this.cbRepeat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkCompleted = new DevExpress.XtraEditors.CheckEdit();
            this.chkCompletedValue = new DevExpress.XtraEditors.CheckEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.chkFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkContext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbContext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkParent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReminder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnReminder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRepeat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRepeat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompleted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompletedValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // chkFolder
            // 
            this.chkFolder.Location = new System.Drawing.Point(12, 12);
            this.chkFolder.Name = "chkFolder";
            this.chkFolder.Properties.Caption = "Folder";
            this.chkFolder.Size = new System.Drawing.Size(90, 20);
            this.chkFolder.TabIndex = 0;
            this.chkFolder.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbFolder
            // 
            this.cbFolder.Location = new System.Drawing.Point(110, 12);
            this.cbFolder.Name = "cbFolder";
            this.cbFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFolder.Size = new System.Drawing.Size(280, 20);
            this.cbFolder.TabIndex = 1;
            // 
            // chkContext
            // 
            this.chkContext.Location = new System.Drawing.Point(12, 38);
            this.chkContext.Name = "chkContext";
            this.chkContext.Properties.Caption = "Context";
            this.chkContext.Size = new System.Drawing.Size(90, 20);
            this.chkContext.TabIndex = 2;
            this.chkContext.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbContext
            // 
            this.cbContext.Location = new System.Drawing.Point(110, 38);
            this.cbContext.Name = "cbContext";
            this.cbContext.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbContext.Size = new System.Drawing.Size(280, 20);
            this.cbContext.TabIndex = 3;
            // 
            // chkParent
            // 
            this.chkParent.Location = new System.Drawing.Point(12, 64);
            this.chkParent.Name = "chkParent";
            this.chkParent.Properties.Caption = "Parent";
            this.chkParent.Size = new System.Drawing.Size(90, 20);
            this.chkParent.TabIndex = 4;
            this.chkParent.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbParent
            // 
            this.cbParent.Location = new System.Drawing.Point(110, 64);
            this.cbParent.Name = "cbParent";
            this.cbParent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbParent.Size = new System.Drawing.Size(280, 20);
            this.cbParent.TabIndex = 5;
            // 
            // chkPriority
            // 
            this.chkPriority.Location = new System.Drawing.Point(12, 90);
            this.chkPriority.Name = "chkPriority";
            this.chkPriority.Properties.Caption = "Priority";
            this.chkPriority.Size = new System.Drawing.Size(90, 20);
            this.chkPriority.TabIndex = 6;
            this.chkPriority.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbPriority
            // 
            this.cbPriority.Location = new System.Drawing.Point(110, 90);
            this.cbPriority.Name = "cbPriority";
            this.cbPriority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPriority.Properties.Items.AddRange(new object[] {
            "High",
            "Normal",
            "Low"});
            this.cbPriority.Size = new System.Drawing.Size(280, 20);
            this.cbPriority.TabIndex = 7;
            // 
            // chkStatus
            // 
            this.chkStatus.Location = new System.Drawing.Point(12, 116);
            this.chkStatus.Name = "chkStatus";
            this.chkStatus.Properties.Caption = "Status";
            this.chkStatus.Size = new System.Drawing.Size(90, 20);
            this.chkStatus.TabIndex = 8;
            this.chkStatus.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbStatus
            // 
            this.cbStatus.Location = new System.Drawing.Point(110, 116);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbStatus.Properties.Items.AddRange(new object[] {
            "Not Started",
            "In Progress",
            "On Hold",
            "Completed",
            "Cancelled"});
            this.cbStatus.Size = new System.Drawing.Size(280, 20);
            this.cbStatus.TabIndex = 9;
            // 
            // chkTag
            // 
            this.chkTag.Location = new System.Drawing.Point(12, 142);
            this.chkTag.Name = "chkTag";
            this.chkTag.Properties.Caption = "Tag";
            this.chkTag.Size = new System.Drawing.Size(90, 20);
            this.chkTag.TabIndex = 10;
            this.chkTag.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // txtTag
            // 
            this.txtTag.Location = new System.Drawing.Point(110, 142);
            this.txtTag.Name = "txtTag";
            this.txtTag.Size = new System.Drawing.Size(280, 20);
            this.txtTag.TabIndex = 11;
            // 
            // chkStart
            // 
            this.chkStart.Location = new System.Drawing.Point(12, 168);
            this.chkStart.Name = "chkStart";
            this.chkStart.Properties.Caption = "Start";
            this.chkStart.Size = new System.Drawing.Size(90, 20);
            this.chkStart.TabIndex = 12;
            this.chkStart.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // dteStart
            // 
            this.dteStart.Location = new System.Drawing.Point(110, 168);
            this.dteStart.Name = "dteStart";
            this.dteStart.Size = new System.Drawing.Size(212, 20);
            this.dteStart.TabIndex = 13;
            // 
            // chkDue
            // 
            this.chkDue.Location = new System.Drawing.Point(12, 194);
            this.chkDue.Name = "chkDue";
            this.chkDue.Properties.Caption = "Due";
            this.chkDue.Size = new System.Drawing.Size(90, 20);
            this.chkDue.TabIndex = 14;
            this.chkDue.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // dteDue
            // 
            this.dteDue.Location = new System.Drawing.Point(110, 194);
            this.dteDue.Name = "dteDue";
            this.dteDue.Size = new System.Drawing.Size(212, 20);
            this.dteDue.TabIndex = 15;
            // 
            // chkReminder
            // 
            this.chkReminder.Location = new System.Drawing.Point(12, 220);
            this.chkReminder.Name = "chkReminder";
            this.chkReminder.Properties.Caption = "Reminder";
            this.chkReminder.Size = new System.Drawing.Size(90, 20);
            this.chkReminder.TabIndex = 16;
            this.chkReminder.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // spnReminder
            // 
            this.spnReminder.Location = new System.Drawing.Point(110, 220);
            this.spnReminder.Name = "spnReminder";
            this.spnReminder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spnReminder.Properties.IsFloatValue = false;
            this.spnReminder.Properties.MaxValue = new decimal(new int[] {
            43200,
            0,
            0,
            0});
            this.spnReminder.Size = new System.Drawing.Size(80, 20);
            this.spnReminder.TabIndex = 17;
            // 
            // chkRepeat
            // 
            this.chkRepeat.Location = new System.Drawing.Point(12, 246);
            this.chkRepeat.Name = "chkRepeat";
            this.chkRepeat.Properties.Caption = "Repeat";
            this.chkRepeat.Size = new System.Drawing.Size(90, 20);
            this.chkRepeat.TabIndex = 18;
            this.chkRepeat.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // cbRepeat
            // 
            this.cbRepeat.Location = new System.Drawing.Point(110, 246);
            this.cbRepeat.Name = "cbRepeat";
            this.cbRepeat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbRepeat.Properties.Items.AddRange(new object[] {
            "None",
            "Daily",
            "Weekly",
            "Biweekly",
            "Monthly",
            "Bimonthly",
            "Yearly"});
            this.cbRepeat.Size = new System.Drawing.Size(280, 20);
            this.cbRepeat.TabIndex = 19;
            // 
            // chkCompleted
            // 
            this.chkCompleted.Location = new System.Drawing.Point(12, 272);
            this.chkCompleted.Name = "chkCompleted";
            this.chkCompleted.Properties.Caption = "Completed";
            this.chkCompleted.Size = new System.Drawing.Size(90, 20);
            this.chkCompleted.TabIndex = 20;
            this.chkCompleted.CheckedChanged += new System.EventHandler(this.OnEditCheckedChanged);
            // 
            // chkCompletedValue
            // 
            this.chkCompletedValue.Location = new System.Drawing.Point(110, 272);
            this.chkCompletedValue.Name = "chkCompletedValue";
            this.chkCompletedValue.Properties.Caption = "Done";
            this.chkCompletedValue.Size = new System.Drawing.Size(120, 20);
            this.chkCompletedValue.TabIndex = 21;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Image = global::desktoptodo.Properties.Resources.dialog_ok_apply;
            this.btnOk.Location = new System.Drawing.Point(234, 308);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 24);
            this.btnOk.TabIndex = 22;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::desktoptodo.Properties.Resources.dialog_cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 308);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            // 
            // MultiEditDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(402, 344);
            this.Controls.Add(this.chkCompletedValue);
            this.Controls.Add(this.chkCompleted);
            this.Controls.Add(this.cbRepeat);
            this.Controls.Add(this.chkRepeat);
            this.Controls.Add(this.spnReminder);
            this.Controls.Add(this.chkReminder);
            this.Controls.Add(this.dteDue);
            this.Controls.Add(this.chkDue);
            this.Controls.Add(this.dteStart);
            this.Controls.Add(this.chkStart);
            this.Controls.Add(this.txtTag);
            this.Controls.Add(this.chkTag);
            this.Controls.Add(this.cbStatus);
            this.Controls.Add(this.chkStatus);
            this.Controls.Add(this.cbPriority);
            this.Controls.Add(this.chkPriority);
            this.Controls.Add(this.cbParent);
            this.Controls.Add(this.chkParent);
            this.Controls.Add(this.cbContext);
            this.Controls.Add(this.chkContext);
            this.Controls.Add(this.cbFolder);
            this.Controls.Add(this.chkFolder);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiEditDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Multiple Edit";
            ((System.ComponentModel.ISupportInitialize)(this.chkFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkContext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbContext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkParent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReminder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnReminder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRepeat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRepeat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompleted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompletedValue.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.CheckEdit chkFolder;
        private DevExpress.XtraEditors.ComboBoxEdit cbFolder;
        private DevExpress.XtraEditors.CheckEdit chkContext;
        private DevExpress.XtraEditors.ComboBoxEdit cbContext;
        private DevExpress.XtraEditors.CheckEdit chkParent;
        private DevExpress.XtraEditors.ComboBoxEdit cbParent;
        private DevExpress.XtraEditors.CheckEdit chkPriority;
        private DevExpress.XtraEditors.ComboBoxEdit cbPriority;
        private DevExpress.XtraEditors.CheckEdit chkStatus;
        private DevExpress.XtraEditors.ComboBoxEdit cbStatus;
        private DevExpress.XtraEditors.CheckEdit chkTag;
        private DevExpress.XtraEditors.TextEdit txtTag;
        private DevExpress.XtraEditors.CheckEdit chkStart;
        private desktoptodo.DateTimeEdit dteStart;
        private DevExpress.XtraEditors.CheckEdit chkDue;
        private desktoptodo.DateTimeEdit dteDue;
        private DevExpress.XtraEditors.CheckEdit chkReminder;
        private DevExpress.XtraEditors.SpinEdit spnReminder;
        private DevExpress.XtraEditors.CheckEdit chkRepeat;
        private DevExpress.XtraEditors.ComboBoxEdit cbRepeat;
        private DevExpress.XtraEditors.CheckEdit chkCompleted;
        private DevExpress.XtraEditors.CheckEdit chkCompletedValue;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
