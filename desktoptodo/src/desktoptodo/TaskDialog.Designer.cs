namespace desktoptodo
{
    partial class TaskDialog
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
            this.txtTitle = new DevExpress.XtraEditors.TextEdit();
            this.cbFolder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbContext = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbParent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbPriority = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbStatus = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtTag = new DevExpress.XtraEditors.TextEdit();
            this.dteStart = new desktoptodo.DateTimeEdit();
            this.dteDue = new desktoptodo.DateTimeEdit();
            this.spnReminder = new DevExpress.XtraEditors.SpinEdit();
            this.cbRepeat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkCompleted = new DevExpress.XtraEditors.CheckEdit();
            this.memoNote = new DevExpress.XtraEditors.MemoEdit();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.lblFolder = new DevExpress.XtraEditors.LabelControl();
            this.lblContext = new DevExpress.XtraEditors.LabelControl();
            this.lblParent = new DevExpress.XtraEditors.LabelControl();
            this.lblPriority = new DevExpress.XtraEditors.LabelControl();
            this.lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblTag = new DevExpress.XtraEditors.LabelControl();
            this.lblStart = new DevExpress.XtraEditors.LabelControl();
            this.lblDue = new DevExpress.XtraEditors.LabelControl();
            this.lblReminder = new DevExpress.XtraEditors.LabelControl();
            this.lblRepeat = new DevExpress.XtraEditors.LabelControl();
            this.lblNote = new DevExpress.XtraEditors.LabelControl();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbContext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnReminder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRepeat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompleted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "Title:";
            // 
            // lblFolder
            // 
            this.lblFolder.Location = new System.Drawing.Point(12, 41);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Text = "Folder:";
            // 
            // lblContext
            // 
            this.lblContext.Location = new System.Drawing.Point(12, 67);
            this.lblContext.Name = "lblContext";
            this.lblContext.Text = "Context:";
            // 
            // lblParent
            // 
            this.lblParent.Location = new System.Drawing.Point(12, 93);
            this.lblParent.Name = "lblParent";
            this.lblParent.Text = "Parent:";
            // 
            // lblPriority
            // 
            this.lblPriority.Location = new System.Drawing.Point(12, 119);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Text = "Priority:";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 145);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "Status:";
            // 
            // lblTag
            // 
            this.lblTag.Location = new System.Drawing.Point(12, 171);
            this.lblTag.Name = "lblTag";
            this.lblTag.Text = "Tag:";
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(12, 197);
            this.lblStart.Name = "lblStart";
            this.lblStart.Text = "Start:";
            // 
            // lblDue
            // 
            this.lblDue.Location = new System.Drawing.Point(12, 223);
            this.lblDue.Name = "lblDue";
            this.lblDue.Text = "Due:";
            // 
            // lblReminder
            // 
            this.lblReminder.Location = new System.Drawing.Point(12, 249);
            this.lblReminder.Name = "lblReminder";
            this.lblReminder.Text = "Reminder:";
            // 
            // lblRepeat
            // 
            this.lblRepeat.Location = new System.Drawing.Point(12, 275);
            this.lblRepeat.Name = "lblRepeat";
            this.lblRepeat.Text = "Repeat:";
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(12, 327);
            this.lblNote.Name = "lblNote";
            this.lblNote.Text = "Note:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(90, 12);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(300, 20);
            this.txtTitle.TabIndex = 0;
            // 
            // cbFolder
            // 
            this.cbFolder.Location = new System.Drawing.Point(90, 38);
            this.cbFolder.Name = "cbFolder";
            this.cbFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFolder.Size = new System.Drawing.Size(300, 20);
            this.cbFolder.TabIndex = 1;
            // 
            // cbContext
            // 
            this.cbContext.Location = new System.Drawing.Point(90, 64);
            this.cbContext.Name = "cbContext";
            this.cbContext.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbContext.Size = new System.Drawing.Size(300, 20);
            this.cbContext.TabIndex = 2;
            // 
            // cbParent
            // 
            this.cbParent.Location = new System.Drawing.Point(90, 90);
            this.cbParent.Name = "cbParent";
            this.cbParent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbParent.Size = new System.Drawing.Size(300, 20);
            this.cbParent.TabIndex = 3;
            // 
            // cbPriority
            // 
            this.cbPriority.Location = new System.Drawing.Point(90, 116);
            this.cbPriority.Name = "cbPriority";
            this.cbPriority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPriority.Properties.Items.AddRange(new object[] {
            "High",
            "Normal",
            "Low"});
            this.cbPriority.Size = new System.Drawing.Size(300, 20);
            this.cbPriority.TabIndex = 4;
            // 
            // cbStatus
            // 
            this.cbStatus.Location = new System.Drawing.Point(90, 142);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbStatus.Properties.Items.AddRange(new object[] {
            "Not Started",
            "In Progress",
            "On Hold",
            "Completed",
            "Cancelled"});
            this.cbStatus.Size = new System.Drawing.Size(300, 20);
            this.cbStatus.TabIndex = 5;
            // 
            // txtTag
            // 
            this.txtTag.Location = new System.Drawing.Point(90, 168);
            this.txtTag.Name = "txtTag";
            this.txtTag.Size = new System.Drawing.Size(300, 20);
            this.txtTag.TabIndex = 6;
            // 
            // dteStart
            // 
            this.dteStart.Location = new System.Drawing.Point(90, 194);
            this.dteStart.Name = "dteStart";
            this.dteStart.Size = new System.Drawing.Size(212, 20);
            this.dteStart.TabIndex = 7;
            // 
            // dteDue
            // 
            this.dteDue.Location = new System.Drawing.Point(90, 220);
            this.dteDue.Name = "dteDue";
            this.dteDue.Size = new System.Drawing.Size(212, 20);
            this.dteDue.TabIndex = 8;
            // 
            // spnReminder
            // 
            this.spnReminder.Location = new System.Drawing.Point(90, 246);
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
            this.spnReminder.TabIndex = 9;
            // 
            // cbRepeat
            // 
            this.cbRepeat.Location = new System.Drawing.Point(90, 272);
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
            this.cbRepeat.Size = new System.Drawing.Size(300, 20);
            this.cbRepeat.TabIndex = 10;
            // 
            // chkCompleted
            // 
            this.chkCompleted.Location = new System.Drawing.Point(88, 298);
            this.chkCompleted.Name = "chkCompleted";
            this.chkCompleted.Properties.Caption = "Completed";
            this.chkCompleted.Size = new System.Drawing.Size(120, 20);
            this.chkCompleted.TabIndex = 11;
            // 
            // memoNote
            // 
            this.memoNote.Location = new System.Drawing.Point(90, 324);
            this.memoNote.Name = "memoNote";
            this.memoNote.Size = new System.Drawing.Size(300, 90);
            this.memoNote.TabIndex = 12;
            // 
            // btnOk
            // 
            this.btnOk.Image = global::desktoptodo.Properties.Resources.dialog_ok_apply;
            this.btnOk.Location = new System.Drawing.Point(234, 426);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 24);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.OkClicked);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::desktoptodo.Properties.Resources.dialog_cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 426);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            // 
            // TaskDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(402, 462);
            this.Controls.Add(this.memoNote);
            this.Controls.Add(this.chkCompleted);
            this.Controls.Add(this.cbRepeat);
            this.Controls.Add(this.spnReminder);
            this.Controls.Add(this.dteDue);
            this.Controls.Add(this.dteStart);
            this.Controls.Add(this.txtTag);
            this.Controls.Add(this.cbStatus);
            this.Controls.Add(this.cbPriority);
            this.Controls.Add(this.cbParent);
            this.Controls.Add(this.cbContext);
            this.Controls.Add(this.cbFolder);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblRepeat);
            this.Controls.Add(this.lblReminder);
            this.Controls.Add(this.lblDue);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.lblTag);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.lblParent);
            this.Controls.Add(this.lblContext);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Task";
            ((System.ComponentModel.ISupportInitialize)(this.txtTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbContext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnReminder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRepeat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompleted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtTitle;
        private DevExpress.XtraEditors.ComboBoxEdit cbFolder;
        private DevExpress.XtraEditors.ComboBoxEdit cbContext;
        private DevExpress.XtraEditors.ComboBoxEdit cbParent;
        private DevExpress.XtraEditors.ComboBoxEdit cbPriority;
        private DevExpress.XtraEditors.ComboBoxEdit cbStatus;
        private DevExpress.XtraEditors.TextEdit txtTag;
        private desktoptodo.DateTimeEdit dteStart;
        private desktoptodo.DateTimeEdit dteDue;
        private DevExpress.XtraEditors.SpinEdit spnReminder;
        private DevExpress.XtraEditors.ComboBoxEdit cbRepeat;
        private DevExpress.XtraEditors.CheckEdit chkCompleted;
        private DevExpress.XtraEditors.MemoEdit memoNote;
        private DevExpress.XtraEditors.LabelControl lblTitle;
        private DevExpress.XtraEditors.LabelControl lblFolder;
        private DevExpress.XtraEditors.LabelControl lblContext;
        private DevExpress.XtraEditors.LabelControl lblParent;
        private DevExpress.XtraEditors.LabelControl lblPriority;
        private DevExpress.XtraEditors.LabelControl lblStatus;
        private DevExpress.XtraEditors.LabelControl lblTag;
        private DevExpress.XtraEditors.LabelControl lblStart;
        private DevExpress.XtraEditors.LabelControl lblDue;
        private DevExpress.XtraEditors.LabelControl lblReminder;
        private DevExpress.XtraEditors.LabelControl lblRepeat;
        private DevExpress.XtraEditors.LabelControl lblNote;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
