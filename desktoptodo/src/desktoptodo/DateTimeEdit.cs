/*
 * Wraps a DevExpress date editor and time editor, each with a clear button, and reads both back as
 * DateTime through DateTimeUtil.GetValue. Before either popup opens, an empty value is swapped for
 * the current moment. The date editor's text is replaced by a natural-language form of its value.
 */
namespace desktoptodo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Galvonix.DesktopTodo.Util;

    /// <summary>
    /// Combines a date editor and a time editor, each with a clear button. An empty date is held as
    /// the Unix epoch rather than null, while an empty time is held as null.
    /// </summary>
    public class DateTimeEdit : XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private DateEdit deDate;
        private SimpleButton sbDateClear;
        private SimpleButton sbTimeClear;
        private TimeEdit teTime;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The date editor's MinValue and NullDate are both the epoch, which ties the epoch to the
        /// "No due date" text and keeps earlier dates out.
        /// </summary>
        private void InitializeComponent()
        {
            this.sbTimeClear = new DevExpress.XtraEditors.SimpleButton();
            this.sbDateClear = new DevExpress.XtraEditors.SimpleButton();
            this.teTime = new DevExpress.XtraEditors.TimeEdit();
            this.deDate = new DevExpress.XtraEditors.DateEdit();
            ((System.ComponentModel.ISupportInitialize)(this.teTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // sbTimeClear
            // 
            this.sbTimeClear.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.sbTimeClear.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.sbTimeClear.Image = global::desktoptodo.Properties.Resources.remove;
            this.sbTimeClear.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.sbTimeClear.Location = new System.Drawing.Point(187, 0);
            this.sbTimeClear.Name = "sbTimeClear";
            this.sbTimeClear.Size = new System.Drawing.Size(25, 20);
            this.sbTimeClear.TabIndex = 23;
            this.sbTimeClear.Click += new System.EventHandler(this.sbTimeClear_Click);
            // 
            // sbDateClear
            // 
            this.sbDateClear.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.sbDateClear.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.sbDateClear.Image = global::desktoptodo.Properties.Resources.remove;
            this.sbDateClear.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.sbDateClear.Location = new System.Drawing.Point(95, 0);
            this.sbDateClear.Name = "sbDateClear";
            this.sbDateClear.Size = new System.Drawing.Size(25, 20);
            this.sbDateClear.TabIndex = 21;
            this.sbDateClear.Click += new System.EventHandler(this.sbDateClear_Click);
            // 
            // teTime
            // 
            this.teTime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.teTime.EditValue = new System.DateTime(2013, 2, 12, 0, 0, 0, 0);
            this.teTime.Location = new System.Drawing.Point(121, 0);
            this.teTime.Name = "teTime";
            this.teTime.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.teTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.teTime.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F4);
            this.teTime.Properties.NullText = "No due time";
            this.teTime.Properties.NullValuePrompt = "Choose due time...";
            this.teTime.Properties.NullValuePromptShowForEmptyValue = true;
            this.teTime.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Default;
            this.teTime.Size = new System.Drawing.Size(65, 20);
            this.teTime.TabIndex = 22;
            this.teTime.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.time_QueryPopUp);
            // 
            // deDate
            // 
            this.deDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.deDate.EditValue = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.deDate.Location = new System.Drawing.Point(0, 0);
            this.deDate.Name = "deDate";
            this.deDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.deDate.Properties.CalendarTimeProperties.CloseUpKey = new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.F4);
            this.deDate.Properties.CalendarTimeProperties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Default;
            this.deDate.Properties.MinValue = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.deDate.Properties.NullDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.deDate.Properties.NullText = "No due date";
            this.deDate.Properties.NullValuePrompt = "Choose due date...";
            this.deDate.Properties.NullValuePromptShowForEmptyValue = true;
            this.deDate.Size = new System.Drawing.Size(94, 20);
            this.deDate.TabIndex = 12;
            this.deDate.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.date_CustomDisplayText);
            this.deDate.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.date_QueryPopUp);
            // 
            // DateTimeEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sbDateClear);
            this.Controls.Add(this.teTime);
            this.Controls.Add(this.sbTimeClear);
            this.Controls.Add(this.deDate);
            this.Name = "DateTimeEdit";
            this.Size = new System.Drawing.Size(212, 20);
            ((System.ComponentModel.ISupportInitialize)(this.teTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDate.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        public DateTimeEdit()
        {
            InitializeComponent();
        }

        public DateTime Date
        {
            // The clear button sets the epoch, but a date emptied with the keyboard is null, which
            // stands for the epoch too.
            get { return DateTimeUtil.GetValue(deDate.EditValue); }
            // The value is written unchanged, so setting the epoch shows the editor's null text.
            set { deDate.EditValue = value; }
        }

        public DateTime Time
        {
            get { return DateTimeUtil.GetValue(teTime.EditValue); }
            set { teTime.EditValue = DateTimeUtil.GetEditValue(value); }
        }

        private void date_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The epoch stands for "no due date", so the calendar opens on today instead of 1
            // January 1970.
            if (Date == UnixDateTimeHelper.UnixEpoch)
            {
                // This replaces the stored value itself, so opening the popup and closing it
                // without a pick leaves today's date, not an empty one.
                deDate.EditValue = DateTime.Now;
            }
        }

        private void time_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The time can be null after a clear or equal the epoch, and both mean "no time"; the
            // picker then starts from the current time.
            if (teTime.EditValue == null || (DateTime)teTime.EditValue == UnixDateTimeHelper.UnixEpoch)
            {
                teTime.EditValue = DateTime.Now;
            }
        }

        private void date_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // Null has no natural-language form, so the editor's own text is kept.
            if (e.Value == null) return;
            // Every non-null value, the epoch included, is shown in natural form here.
            e.DisplayText = DateTimeUtil.GetNaturalDate((DateTime)e.Value);
        }

        private void sbDateClear_Click(object sender, EventArgs e)
        {
            // Clearing writes the epoch, not null, because the date editor treats the epoch as its
            // null date.
            deDate.EditValue = UnixDateTimeHelper.UnixEpoch;
        }

        private void sbTimeClear_Click(object sender, EventArgs e)
        {
            // Null makes the time editor show "No due time", and the time popup counts it as
            // empty.
            teTime.EditValue = null;
        }

    }
}
