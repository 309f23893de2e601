namespace desktoptodo.View
{
    partial class NoteView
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
            this.panelBar = new System.Windows.Forms.Panel();
            this.lblBar = new DevExpress.XtraEditors.LabelControl();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtTitle = new DevExpress.XtraEditors.TextEdit();
            this.lueFolder = new DevExpress.XtraEditors.LookUpEdit();
            this.memoText = new DevExpress.XtraEditors.MemoEdit();
            this.panelBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBar
            // 
            this.panelBar.Controls.Add(this.lblBar);
            this.panelBar.Controls.Add(this.btnSave);
            this.panelBar.Controls.Add(this.btnCancel);
            this.panelBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBar.Location = new System.Drawing.Point(0, 0);
            this.panelBar.Name = "panelBar";
            this.panelBar.Size = new System.Drawing.Size(300, 26);
            this.panelBar.TabIndex = 0;
            // 
            // lblBar
            // 
            this.lblBar.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblBar.Appearance.Options.UseFont = true;
            this.lblBar.AutoSize = false;
            this.lblBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBar.Name = "lblBar";
            this.lblBar.TabIndex = 0;
            this.lblBar.Text = "Note";
            this.lblBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 26);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtTitle
            // 
            this.txtTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Properties.ReadOnly = true;
            this.txtTitle.TabIndex = 1;
            // 
            // lueFolder
            // 
            this.lueFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.lueFolder.Enabled = false;
            this.lueFolder.Name = "lueFolder";
            this.lueFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueFolder.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Folder")});
            this.lueFolder.Properties.DisplayMember = "Name";
            this.lueFolder.Properties.ShowHeader = false;
            this.lueFolder.Properties.ValueMember = "Id";
            this.lueFolder.TabIndex = 2;
            // 
            // memoText
            // 
            this.memoText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoText.Name = "memoText";
            this.memoText.Properties.ReadOnly = true;
            this.memoText.TabIndex = 3;
            // 
            // NoteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.memoText);
            this.Controls.Add(this.lueFolder);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.panelBar);
            this.Name = "NoteView";
            this.Size = new System.Drawing.Size(300, 336);
            this.panelBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelBar;
        private DevExpress.XtraEditors.LabelControl lblBar;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.TextEdit txtTitle;
        private DevExpress.XtraEditors.LookUpEdit lueFolder;
        private DevExpress.XtraEditors.MemoEdit memoText;
    }
}
