namespace desktoptodo.View
{
    partial class CalendarView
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
            this.schedulerControl = new DevExpress.XtraScheduler.SchedulerControl();
            this.SuspendLayout();
            // 
            // schedulerControl
            // 
            this.schedulerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schedulerControl.Location = new System.Drawing.Point(0, 0);
            this.schedulerControl.Name = "schedulerControl";
            this.schedulerControl.Size = new System.Drawing.Size(600, 400);
            this.schedulerControl.TabIndex = 0;
            this.schedulerControl.AppointmentDoubleClick += new System.EventHandler<DevExpress.XtraScheduler.AppointmentEventArgs>(this.schedulerControl_AppointmentDoubleClick);
            this.schedulerControl.DayDoubleClick += new System.EventHandler<DevExpress.XtraScheduler.DayEventArgs>(this.schedulerControl_DayDoubleClick);
            this.schedulerControl.AppointmentMoved += new System.EventHandler<DevExpress.XtraScheduler.AppointmentEventArgs>(this.schedulerControl_AppointmentMoved);
            this.schedulerControl.AppointmentDeleting += new System.EventHandler<DevExpress.XtraScheduler.AppointmentEventArgs>(this.schedulerControl_AppointmentDeleting);
            this.schedulerControl.ReminderDismissed += new System.EventHandler<DevExpress.XtraScheduler.AppointmentEventArgs>(this.schedulerControl_ReminderDismissed);
            this.schedulerControl.PopupMenuShowing += new System.EventHandler<DevExpress.XtraScheduler.SchedulerPopupMenuEventArgs>(this.schedulerControl_PopupMenuShowing);
            this.schedulerControl.SelectionChanged += new System.EventHandler(this.schedulerControl_SelectionChanged);
            // 
            // CalendarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.schedulerControl);
            this.Name = "CalendarView";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraScheduler.SchedulerControl schedulerControl;
    }
}
