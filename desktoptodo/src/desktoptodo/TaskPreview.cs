/*
 * A read-only panel that shows one task from the model. It fills a title label and nine borderless
 * text boxes with that task's values, and looks up folder and context names by id in an optional
 * DesktopTodoContext. Once a context is assigned, its TaskEdited event pushes each edited task
 * back into the same Task setter, so the panel follows edits without being asked.
 * InitializeComponent has to run before the setter, because the setter writes to the controls it
 * creates.
 */
namespace desktoptodo
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using Galvonix.DesktopTodo.DataAccess;
    using Galvonix.DesktopTodo.Model;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// A read-only panel showing one task. Editors are borderless and ReadOnly, so text can be
    /// selected but not changed.
    /// </summary>
    public class TaskPreview : XtraUserControl
    {
        private IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private LayoutControlGroup Root;
        private LabelControl lblTitle;
        private LayoutControlItem layoutControlItem1;
        private MemoEdit txtNote;
        private LayoutControlItem layoutControlItem2;
        private TextEdit txtTag;
        private TextEdit txtStatus;
        private TextEdit txtPriority;
        private TextEdit txtContext;
        private TextEdit txtFolder;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem5;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem layoutControlItem7;
        private TextEdit txtDueDate;
        private TextEdit txtStartDate;
        private LayoutControlItem layoutControlItem8;
        private LayoutControlItem layoutControlItem9;
        private EmptySpaceItem emptySpaceItem1;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem3;
        private TextEdit txtRepeat;
        private LayoutControlItem layoutControlItem10;
        /// <summary>
        /// Backing store for DbContext. While it is null, the Task setter skips the folder and
        /// context lookup.
        /// </summary>
        private DesktopTodoContext _DbContext;

        /// <summary>
        /// Control.Dispose also disposes child controls, so base.Dispose releases layoutControl1
        /// and the editors inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control and item is wrapped in BeginInit/SuspendLayout before its properties are
        /// set, and EndInit/ResumeLayout afterwards, so the layout is not recalculated after each
        /// property. The rows are 24 pixels (0x18) high. The title row is followed by a 10-pixel
        /// gap, so the field rows start at y 34 (0x22), 58 (0x3a) and 82 (0x52). The left column is
        /// 153 (0x99) wide and the middle one 161 (0xa1), so the Note item starts at x 314 (0x13a)
        /// and its 86-pixel height spans all three field rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.txtRepeat = new DevExpress.XtraEditors.TextEdit();
            this.txtDueDate = new DevExpress.XtraEditors.TextEdit();
            this.txtStartDate = new DevExpress.XtraEditors.TextEdit();
            this.txtTag = new DevExpress.XtraEditors.TextEdit();
            this.txtStatus = new DevExpress.XtraEditors.TextEdit();
            this.txtPriority = new DevExpress.XtraEditors.TextEdit();
            this.txtContext = new DevExpress.XtraEditors.TextEdit();
            this.txtFolder = new DevExpress.XtraEditors.TextEdit();
            this.txtNote = new DevExpress.XtraEditors.MemoEdit();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControl1.BeginInit();
            this.layoutControl1.SuspendLayout();
            this.txtRepeat.Properties.BeginInit();
            this.txtDueDate.Properties.BeginInit();
            this.txtStartDate.Properties.BeginInit();
            this.txtTag.Properties.BeginInit();
            this.txtStatus.Properties.BeginInit();
            this.txtPriority.Properties.BeginInit();
            this.txtContext.Properties.BeginInit();
            this.txtFolder.Properties.BeginInit();
            this.txtNote.Properties.BeginInit();
            this.Root.BeginInit();
            this.layoutControlItem5.BeginInit();
            this.layoutControlItem4.BeginInit();
            this.layoutControlItem1.BeginInit();
            this.layoutControlItem2.BeginInit();
            this.layoutControlItem6.BeginInit();
            this.layoutControlItem7.BeginInit();
            this.emptySpaceItem3.BeginInit();
            this.layoutControlItem3.BeginInit();
            this.layoutControlItem10.BeginInit();
            this.emptySpaceItem1.BeginInit();
            this.layoutControlItem9.BeginInit();
            this.emptySpaceItem2.BeginInit();
            this.layoutControlItem8.BeginInit();
            base.SuspendLayout();
            this.layoutControl1.AllowCustomizationMenu = false;
            this.layoutControl1.Controls.Add(this.txtRepeat);
            this.layoutControl1.Controls.Add(this.txtDueDate);
            this.layoutControl1.Controls.Add(this.txtStartDate);
            this.layoutControl1.Controls.Add(this.txtTag);
            this.layoutControl1.Controls.Add(this.txtStatus);
            this.layoutControl1.Controls.Add(this.txtPriority);
            this.layoutControl1.Controls.Add(this.txtContext);
            this.layoutControl1.Controls.Add(this.txtFolder);
            this.layoutControl1.Controls.Add(this.txtNote);
            this.layoutControl1.Controls.Add(this.lblTitle);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle?(new Rectangle(0xed, 0xf9, 250, 350));
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new Size(0x250, 140);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            this.txtRepeat.Location = new System.Drawing.Point(0xd4, 0x5e);
            this.txtRepeat.Name = "txtRepeat";
            this.txtRepeat.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtRepeat.Properties.ReadOnly = true;
            this.txtRepeat.Size = new Size(110, 20);
            this.txtRepeat.StyleController = this.layoutControl1;
            this.txtRepeat.TabIndex = 13;
            this.txtDueDate.Location = new System.Drawing.Point(0xd4, 70);
            this.txtDueDate.Name = "txtDueDate";
            this.txtDueDate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtDueDate.Properties.ReadOnly = true;
            this.txtDueDate.Size = new Size(110, 20);
            this.txtDueDate.StyleController = this.layoutControl1;
            this.txtDueDate.TabIndex = 12;
            this.txtStartDate.Location = new System.Drawing.Point(0x3b, 70);
            this.txtStartDate.Name = "txtStartDate";
            this.txtStartDate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtStartDate.Properties.ReadOnly = true;
            this.txtStartDate.Size = new Size(0x66, 20);
            this.txtStartDate.StyleController = this.layoutControl1;
            this.txtStartDate.TabIndex = 11;
            this.txtTag.Location = new System.Drawing.Point(0x3b, 0x5e);
            this.txtTag.Name = "txtTag";
            this.txtTag.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtTag.Properties.ReadOnly = true;
            this.txtTag.Size = new Size(0x66, 20);
            this.txtTag.StyleController = this.layoutControl1;
            this.txtTag.TabIndex = 10;
            this.txtStatus.EditValue = "";
            this.txtStatus.Location = new System.Drawing.Point(0x201, 12);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtStatus.Properties.ReadOnly = true;
            this.txtStatus.Size = new Size(0x43, 20);
            this.txtStatus.StyleController = this.layoutControl1;
            this.txtStatus.TabIndex = 9;
            this.txtPriority.EditValue = "";
            this.txtPriority.Location = new System.Drawing.Point(0x197, 12);
            this.txtPriority.Name = "txtPriority";
            this.txtPriority.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtPriority.Properties.ReadOnly = true;
            this.txtPriority.Size = new Size(0x37, 20);
            this.txtPriority.StyleController = this.layoutControl1;
            this.txtPriority.TabIndex = 8;
            this.txtContext.Location = new System.Drawing.Point(0xd4, 0x2e);
            this.txtContext.Name = "txtContext";
            this.txtContext.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtContext.Properties.ReadOnly = true;
            this.txtContext.Size = new Size(110, 20);
            this.txtContext.StyleController = this.layoutControl1;
            this.txtContext.TabIndex = 7;
            this.txtFolder.Location = new System.Drawing.Point(0x3b, 0x2e);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtFolder.Properties.ReadOnly = true;
            this.txtFolder.Size = new Size(0x66, 20);
            this.txtFolder.StyleController = this.layoutControl1;
            this.txtFolder.TabIndex = 6;
            this.txtNote.Location = new System.Drawing.Point(0x175, 0x2e);
            this.txtNote.Name = "txtNote";
            this.txtNote.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtNote.Properties.ReadOnly = true;
            this.txtNote.Properties.ScrollBars = ScrollBars.None;
            this.txtNote.Size = new Size(0xcf, 0x52);
            this.txtNote.StyleController = this.layoutControl1;
            this.txtNote.TabIndex = 5;
            this.lblTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0x19, 13);
            this.lblTitle.StyleController = this.layoutControl1;
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "Title";
            this.Root.CustomizationFormText = "Root";
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] { this.layoutControlItem5, this.layoutControlItem4, this.layoutControlItem1, this.layoutControlItem2, this.layoutControlItem6, this.layoutControlItem7, this.emptySpaceItem3, this.layoutControlItem3, this.layoutControlItem10, this.emptySpaceItem1, this.layoutControlItem9, this.emptySpaceItem2, this.layoutControlItem8 });
            this.Root.Location = new System.Drawing.Point(0, 0);
            this.Root.Name = "Root";
            this.Root.Size = new Size(0x250, 140);
            this.Root.Text = "Root";
            this.Root.TextVisible = false;
            this.layoutControlItem5.Control = this.txtContext;
            this.layoutControlItem5.CustomizationFormText = "layoutControlItem5";
            this.layoutControlItem5.Location = new System.Drawing.Point(0x99, 0x22);
            this.layoutControlItem5.MaxSize = new Size(0xa1, 0x18);
            this.layoutControlItem5.MinSize = new Size(0xa1, 0x18);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new Size(0xa1, 0x18);
            this.layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem5.Text = "Context:";
            this.layoutControlItem5.TextSize = new Size(0x2b, 13);
            this.layoutControlItem4.AppearanceItemCaption.Options.UseTextOptions = true;
            this.layoutControlItem4.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.layoutControlItem4.Control = this.txtNote;
            this.layoutControlItem4.CustomizationFormText = "layoutControlItem4";
            this.layoutControlItem4.Location = new System.Drawing.Point(0x13a, 0x22);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(0x102, 0x56);
            this.layoutControlItem4.Text = "Note:";
            this.layoutControlItem4.TextSize = new Size(0x2b, 13);
            this.layoutControlItem1.Control = this.lblTitle;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(0x1d, 0x18);
            this.layoutControlItem1.Text = "ITitle:";
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            this.layoutControlItem2.Control = this.txtFolder;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0x22);
            this.layoutControlItem2.MaxSize = new Size(0x99, 0x18);
            this.layoutControlItem2.MinSize = new Size(0x99, 0x18);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(0x99, 0x18);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.Text = "Folder:";
            this.layoutControlItem2.TextSize = new Size(0x2b, 13);
            this.layoutControlItem6.Control = this.txtStartDate;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 0x3a);
            this.layoutControlItem6.MaxSize = new Size(0x99, 0x18);
            this.layoutControlItem6.MinSize = new Size(0x99, 0x18);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new Size(0x99, 0x18);
            this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.Text = "Start date:";
            this.layoutControlItem6.TextSize = new Size(0x2b, 13);
            this.layoutControlItem7.Control = this.txtDueDate;
            this.layoutControlItem7.CustomizationFormText = "layoutControlItem7";
            this.layoutControlItem7.Location = new System.Drawing.Point(0x99, 0x3a);
            this.layoutControlItem7.MaxSize = new Size(0xa1, 0x18);
            this.layoutControlItem7.MinSize = new Size(0xa1, 0x18);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new Size(0xa1, 0x18);
            this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.Text = "Due date:";
            this.layoutControlItem7.TextSize = new Size(0x2b, 13);
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.CustomizationFormText = "emptySpaceItem3";
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 0x18);
            this.emptySpaceItem3.MaxSize = new Size(0, 10);
            this.emptySpaceItem3.MinSize = new Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new Size(0x23c, 10);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.Text = "emptySpaceItem3";
            this.emptySpaceItem3.TextSize = new Size(0, 0);
            this.layoutControlItem3.Control = this.txtPriority;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new System.Drawing.Point(0x15c, 0);
            this.layoutControlItem3.MaxSize = new Size(0x6a, 0);
            this.layoutControlItem3.MinSize = new Size(0x6a, 0x18);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new Size(0x6a, 0x18);
            this.layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem3.Text = "Priority:";
            this.layoutControlItem3.TextSize = new Size(0x2b, 13);
            this.layoutControlItem10.Control = this.txtStatus;
            this.layoutControlItem10.ControlAlignment = ContentAlignment.MiddleRight;
            this.layoutControlItem10.CustomizationFormText = "layoutControlItem10";
            this.layoutControlItem10.Location = new System.Drawing.Point(0x1c6, 0);
            this.layoutControlItem10.MaxSize = new Size(0x76, 0);
            this.layoutControlItem10.MinSize = new Size(0x76, 0x18);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new Size(0x76, 0x18);
            this.layoutControlItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem10.Text = "Status:";
            this.layoutControlItem10.TextSize = new Size(0x2b, 13);
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0x1d, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new Size(0x13f, 0x18);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new Size(0, 0);
            this.layoutControlItem9.Control = this.txtTag;
            this.layoutControlItem9.CustomizationFormText = "layoutControlItem9";
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 0x52);
            this.layoutControlItem9.MaxSize = new Size(0x99, 0x18);
            this.layoutControlItem9.MinSize = new Size(0x99, 0x18);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new Size(0x99, 0x18);
            this.layoutControlItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem9.Text = "Tag:";
            this.layoutControlItem9.TextSize = new Size(0x2b, 13);
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 0x6a);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new Size(0x13a, 14);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new Size(0, 0);
            this.layoutControlItem8.Control = this.txtRepeat;
            this.layoutControlItem8.CustomizationFormText = "layoutControlItem8";
            this.layoutControlItem8.Location = new System.Drawing.Point(0x99, 0x52);
            this.layoutControlItem8.MaxSize = new Size(0xa1, 0x18);
            this.layoutControlItem8.MinSize = new Size(0xa1, 0x18);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new Size(0xa1, 0x18);
            this.layoutControlItem8.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem8.Text = "Repeat:";
            this.layoutControlItem8.TextSize = new Size(0x2b, 13);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.layoutControl1);
            base.Name = "TaskPreview";
            base.Size = new Size(0x250, 140);
            this.layoutControl1.EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.txtRepeat.Properties.EndInit();
            this.txtDueDate.Properties.EndInit();
            this.txtStartDate.Properties.EndInit();
            this.txtTag.Properties.EndInit();
            this.txtStatus.Properties.EndInit();
            this.txtPriority.Properties.EndInit();
            this.txtContext.Properties.EndInit();
            this.txtFolder.Properties.EndInit();
            this.txtNote.Properties.EndInit();
            this.Root.EndInit();
            this.layoutControlItem5.EndInit();
            this.layoutControlItem4.EndInit();
            this.layoutControlItem1.EndInit();
            this.layoutControlItem2.EndInit();
            this.layoutControlItem6.EndInit();
            this.layoutControlItem7.EndInit();
            this.emptySpaceItem3.EndInit();
            this.layoutControlItem3.EndInit();
            this.layoutControlItem10.EndInit();
            this.emptySpaceItem1.EndInit();
            this.layoutControlItem9.EndInit();
            this.emptySpaceItem2.EndInit();
            this.layoutControlItem8.EndInit();
            base.ResumeLayout(false);
        }

        public TaskPreview()
        {
            // Must come first, since the Task assignment below writes into controls created here.
            this.InitializeComponent();
            // This clears the designer's "Title" placeholder, so the panel starts empty.
            this.Task = null;
        }

        /// <summary>
        /// Also reached when the event carries a null task, which blanks the panel through the
        /// setter's null branch.
        /// </summary>
        private void DbContext_TaskEdited(object sender, TaskEventArgs e)
        {
            this.Task = e.Task;
        }

        public DesktopTodoContext DbContext
        {
            get
            {
                return this._DbContext;
            }
            set
            {
                this._DbContext = value;
                if (this._DbContext != null)
                {
                    // Every non-null assignment adds one more handler, and no handler is ever
                    // removed from a context. The handler shows whatever task the event carries,
                    // without checking that it is the task already shown.
                    this._DbContext.TaskEdited += new EventHandler<TaskEventArgs>(this.DbContext_TaskEdited);
                }
            }
        }

        /// <summary>
        /// The property is write-only. Setting it only refreshes the display, and the task is not
        /// stored.
        /// </summary>
        public Galvonix.DesktopTodo.Model.Task Task
        {
            set
            {
                if (value != null)
                {
                    this.lblTitle.Text = value.Title;
                    // Without a DbContext, the folder and context fields are not touched and keep
                    // their earlier text.
                    if (this.DbContext != null)
                    {
                        // Both are assigned only inside the row-count checks below.
                        Galvonix.DesktopTodo.Model.Folder folder;
                        Galvonix.DesktopTodo.Model.Context context;
                        // The lookup runs only when the set has rows. If no row matches the task's
                        // Folder id, the field is shown empty.
                        if (this.DbContext.Folders.Count() > 0)
                        {
                            // The set is enumerated twice, once for Count and once for the search.
                            // For example, a task whose Folder is 3, with folders 1 and 2 only,
                            // shows an empty Folder field.
                            folder = this.DbContext.Folders.FirstOrDefault(f => f.Id == value.Folder);
                            this.txtFolder.Text = folder != null ? folder.Name : "";
                        }
                        // If the Contexts set has no rows, txtContext keeps the text of the
                        // previously shown task.
                        if (this.DbContext.Contexts.Count() > 0)
                        {
                            context = this.DbContext.Contexts.FirstOrDefault(c => c.Id == value.Context);
                            this.txtContext.Text = context != null ? context.Name : "";
                        }
                    }
                    // These values are copied as the model formats them. The panel does no
                    // formatting of its own for priority, status or dates.
                    this.txtPriority.Text = value.PriorityString;
                    this.txtStatus.Text = value.StatusString;
                    this.txtStartDate.Text = value.StartDateTimeString;
                    this.txtDueDate.Text = value.DueDateTimeString;
                    this.txtTag.Text = value.Tag;
                    this.txtRepeat.Text = value.Repeat;
                    this.txtNote.Text = value.Note;
                    // A new Font is built from the current one each time, so the style is replaced
                    // rather than combined. Completed tasks get bold, italic and strikeout. Other
                    // tasks go back to bold only.
                    this.lblTitle.Font = value.Completed ? new Font(this.lblTitle.Font, FontStyle.Bold | FontStyle.Italic | FontStyle.Strikeout) : new Font(this.lblTitle.Font, FontStyle.Bold);
                }
                else
                {
                    // A null task blanks every field in one chained assignment. The title font is
                    // not reset here.
                    this.lblTitle.Text = this.txtFolder.Text = this.txtPriority.Text = this.txtContext.Text = this.txtStatus.Text = this.txtStartDate.Text = this.txtDueDate.Text = this.txtTag.Text = this.txtRepeat.Text = this.txtNote.Text = "";
                }
            }
        }
    }
}
