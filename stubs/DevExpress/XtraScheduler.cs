// Stands in for the DevExpress scheduler (DevExpress.XtraScheduler and the namespaces TaskList.cs
// imports: .Drawing, .Localization, .UI, .Native), which no registry serves: a plain month view on
// System.Windows.Forms, own code written from this project's callers (CalendarView): days listing
// their appointments, selection, double click, drag to another day, delete, and the reminder alert.
namespace DevExpress.XtraScheduler
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraScheduler.Drawing;
    using DevExpress.XtraScheduler.Native;
    using DevExpress.XtraScheduler.UI;

    /// <summary>
    /// One entry of the scheduler. Tag carries the caller's object; ReminderTime, when set, is the
    /// moment the reminder alerts.
    /// </summary>
    public class Appointment
    {
        public string Subject { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public bool AllDay { get; set; }

        public DateTime? ReminderTime { get; set; }

        public object Tag { get; set; }

        /// <summary>The reminder time already alerted, so each reminder time alerts once.</summary>
        internal DateTime? AlertedTime { get; set; }

        public override string ToString()
        {
            return AllDay ? Subject : Start.ToShortTimeString() + " " + Subject;
        }
    }

    public class AppointmentCollection : Collection<Appointment>
    {
    }

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }
    }

    public class DayEventArgs : EventArgs
    {
        public DayEventArgs(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; private set; }
    }

    /// <summary>Appointment is the one under the mouse, null over an empty part of a day.</summary>
    public class SchedulerPopupMenuEventArgs : EventArgs
    {
        public SchedulerPopupMenuEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }
    }

    /// <summary>
    /// A month view: six weeks of day cells listing the appointments that touch each day. The
    /// caller owns the data: moving, opening and deleting raise events, and the caller refreshes
    /// the appointments and calls RefreshData. A timer alerts due reminders.
    /// </summary>
    public class SchedulerControl : UserControl
    {
        private readonly AppointmentCollection mAppointments = new AppointmentCollection();
        /// <summary>
        /// The view is always one fixed grid of 42 day cells, six weeks of one month. DevExpress
        /// offers several views (day, week, month and others) chosen through ActiveViewType.
        /// </summary>
        private readonly DayCell[] mCells = new DayCell[42];
        private readonly Label mCaption = new Label();
        private readonly Timer mReminderTimer = new Timer();
        private RemindersForm mRemindersForm;
        private DateTime mStart = DateTime.Today;
        private Appointment mSelectedAppointment;
        private bool mRefreshPending;

        public event EventHandler<AppointmentEventArgs> AppointmentDoubleClick;
        public event EventHandler<DayEventArgs> DayDoubleClick;
        public event EventHandler<AppointmentEventArgs> AppointmentMoved;
        public event EventHandler<AppointmentEventArgs> AppointmentDeleting;
        public event EventHandler<AppointmentEventArgs> ReminderDismissed;
        public event EventHandler<SchedulerPopupMenuEventArgs> PopupMenuShowing;
        public event EventHandler SelectionChanged;

        public SchedulerControl()
        {
            var header = new Panel { Dock = DockStyle.Top, Height = 28 };
            var prev = new Button { Text = "<", Dock = DockStyle.Left, Width = 32 };
            var next = new Button { Text = ">", Dock = DockStyle.Right, Width = 32 };
            prev.Click += (s, e) => Start = mStart.AddMonths(-1);
            next.Click += (s, e) => Start = mStart.AddMonths(1);
            mCaption.Dock = DockStyle.Fill;
            mCaption.TextAlign = ContentAlignment.MiddleCenter;
            header.Controls.Add(mCaption);
            header.Controls.Add(prev);
            header.Controls.Add(next);

            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 7, RowCount = 6 };
            for (int i = 0; i < 7; i++) grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 7));
            for (int i = 0; i < 6; i++) grid.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / 6));
            for (int i = 0; i < mCells.Length; i++)
            {
                mCells[i] = new DayCell(this) { Dock = DockStyle.Fill, Margin = new Padding(1) };
                grid.Controls.Add(mCells[i], i % 7, i / 7);
            }

            Controls.Add(grid);
            Controls.Add(header);

            mReminderTimer.Interval = 1000;
            mReminderTimer.Tick += (s, e) => CheckReminders();
            mReminderTimer.Start();

            FillCells();
        }

        public AppointmentCollection Appointments
        {
            get { return mAppointments; }
        }

        /// <summary>Any day of the month shown.</summary>
        public DateTime Start
        {
            get { return mStart; }
            set
            {
                mStart = value.Date;
                FillCells();
            }
        }

        public Appointment SelectedAppointment
        {
            get { return mSelectedAppointment; }
            set
            {
                if (mSelectedAppointment == value) return;
                mSelectedAppointment = value;
                foreach (DayCell cell in mCells) cell.ShowSelection(value);
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The cell showing the given day, or null when the day is outside the view.</summary>
        public DayCell GetDayCell(DateTime date)
        {
            return mCells.FirstOrDefault(c => c.Date == date.Date);
        }

        /// <summary>
        /// Shows the appointments' current values. Calls made while the window runs are joined
        /// into one redraw.
        /// </summary>
        public void RefreshData()
        {
            if (!IsHandleCreated)
            {
                FillCells();
                return;
            }
            if (mRefreshPending) return;
            mRefreshPending = true;
            BeginInvoke((Action)(() =>
            {
                mRefreshPending = false;
                FillCells();
            }));
        }

        /// <summary>
        /// Only raises AppointmentDoubleClick and opens no window of its own. DevExpress shows its
        /// built-in appointment edit form on a double click unless a handler takes it over.
        /// </summary>
        public void OpenAppointment(Appointment appointment)
        {
            if (AppointmentDoubleClick != null) AppointmentDoubleClick(this, new AppointmentEventArgs(appointment));
        }

        public void OpenDay(DateTime date)
        {
            if (DayDoubleClick != null) DayDoubleClick(this, new DayEventArgs(date.Date));
        }

        /// <summary>Moves the appointment by whole days so that it starts on the given day.</summary>
        public void MoveAppointment(Appointment appointment, DateTime date)
        {
            TimeSpan shift = date.Date - appointment.Start.Date;
            if (shift == TimeSpan.Zero) return;
            appointment.Start += shift;
            appointment.End += shift;
            if (AppointmentMoved != null) AppointmentMoved(this, new AppointmentEventArgs(appointment));
            RefreshData();
        }

        /// <summary>
        /// Only raises AppointmentDeleting and removes nothing, so the caller must delete the
        /// appointment and call RefreshData. In DevExpress the control deletes the appointment
        /// itself unless a handler cancels, and these event arguments have no way to cancel.
        /// </summary>
        public void DeleteSelectedAppointment()
        {
            if (mSelectedAppointment != null && AppointmentDeleting != null)
                AppointmentDeleting(this, new AppointmentEventArgs(mSelectedAppointment));
        }

        /// <summary>Alerts the reminders that are due and not alerted yet for their time.</summary>
        public void CheckReminders()
        {
            DateTime now = DateTime.Now;
            List<Appointment> due = mAppointments.Where(a =>
                a.ReminderTime.HasValue && a.ReminderTime.Value <= now && a.AlertedTime != a.ReminderTime).ToList();
            if (due.Count == 0) return;

            if (mRemindersForm == null || mRemindersForm.IsDisposed) mRemindersForm = new RemindersForm(this);
            foreach (Appointment appointment in due)
            {
                appointment.AlertedTime = appointment.ReminderTime;
                mRemindersForm.AddAlert(appointment);
            }
            if (!mRemindersForm.Visible) mRemindersForm.Show();
        }

        /// <summary>Called by the alert window; the reminder does not alert again.</summary>
        public void DismissReminder(Appointment appointment)
        {
            appointment.ReminderTime = null;
            if (ReminderDismissed != null) ReminderDismissed(this, new AppointmentEventArgs(appointment));
        }

        internal void ShowPopupMenu(Appointment appointment)
        {
            if (PopupMenuShowing != null) PopupMenuShowing(this, new SchedulerPopupMenuEventArgs(appointment));
        }

        private void FillCells()
        {
            mCaption.Text = mStart.ToString("MMMM yyyy");
            DateTime day = SchedulerDateHelper.FirstDayOfMonthView(mStart);
            foreach (DayCell cell in mCells)
            {
                cell.SetDay(day, day.Month == mStart.Month,
                    mAppointments.Where(a => SchedulerDateHelper.IsOnDay(a, day)).OrderBy(a => a.Start).ToList());
                cell.ShowSelection(mSelectedAppointment);
                day = day.AddDays(1);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mReminderTimer.Dispose();
                if (mRemindersForm != null) mRemindersForm.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One day of the month view: its number and the list of its appointments. Double click,
    /// dragging, the Delete key and the context menu go to the owning scheduler.
    /// </summary>
    public class DayCell : Panel
    {
        private readonly SchedulerControl mOwner;
        private readonly Label mDayLabel = new Label();
        private readonly ListBox mList = new ListBox();
        private Font mTodayFont;
        private bool mFilling;
        private Point mDragStart;
        private Appointment mDragAppointment;

        public DayCell(SchedulerControl owner)
        {
            mOwner = owner;
            BorderStyle = BorderStyle.FixedSingle;
            AllowDrop = true;
            mDayLabel.Dock = DockStyle.Top;
            mDayLabel.Height = 16;
            mList.Dock = DockStyle.Fill;
            mList.BorderStyle = BorderStyle.None;
            mList.IntegralHeight = false;
            mList.AllowDrop = true;
            Controls.Add(mList);
            Controls.Add(mDayLabel);

            mDayLabel.DoubleClick += (s, e) => mOwner.OpenDay(Date);
            mList.MouseDoubleClick += OnListDoubleClick;
            mList.SelectedIndexChanged += (s, e) =>
            {
                if (!mFilling && mList.SelectedItem != null) mOwner.SelectedAppointment = (Appointment)mList.SelectedItem;
            };
            mList.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete) mOwner.DeleteSelectedAppointment();
            };
            mList.MouseDown += OnListMouseDown;
            mList.MouseMove += OnListMouseMove;
            mList.MouseUp += OnListMouseUp;
            mList.DragEnter += OnDragEnter;
            mList.DragDrop += OnDragDrop;
            DragEnter += OnDragEnter;
            DragDrop += OnDragDrop;
        }

        public DateTime Date { get; private set; }

        /// <summary>The appointments listed on this day, in start order.</summary>
        public List<Appointment> Appointments { get; private set; }

        internal void SetDay(DateTime date, bool inMonth, List<Appointment> appointments)
        {
            Date = date;
            Appointments = appointments;
            mDayLabel.Text = date.Day.ToString();
            mDayLabel.ForeColor = inMonth ? SystemColors.ControlText : SystemColors.GrayText;
            if (mTodayFont == null) mTodayFont = new Font(Font, FontStyle.Bold);
            mDayLabel.Font = date == DateTime.Today ? mTodayFont : Font;
            mFilling = true;
            mList.BeginUpdate();
            mList.Items.Clear();
            mList.Items.AddRange(appointments.ToArray());
            mList.EndUpdate();
            mFilling = false;
        }

        internal void ShowSelection(Appointment appointment)
        {
            mFilling = true;
            mList.SelectedIndex = appointment == null ? -1 : mList.Items.IndexOf(appointment);
            mFilling = false;
        }

        private void OnListDoubleClick(object sender, MouseEventArgs e)
        {
            int index = mList.IndexFromPoint(e.Location);
            if (index >= 0) mOwner.OpenAppointment((Appointment)mList.Items[index]);
            else mOwner.OpenDay(Date);
        }

        private void OnListMouseDown(object sender, MouseEventArgs e)
        {
            int index = mList.IndexFromPoint(e.Location);
            mDragAppointment = index >= 0 && e.Button == MouseButtons.Left ? (Appointment)mList.Items[index] : null;
            mDragStart = e.Location;
            if (index < 0) mOwner.SelectedAppointment = null;
        }

        private void OnListMouseMove(object sender, MouseEventArgs e)
        {
            if (mDragAppointment == null || e.Button != MouseButtons.Left) return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - mDragStart.X) < drag.Width && Math.Abs(e.Y - mDragStart.Y) < drag.Height) return;
            Appointment appointment = mDragAppointment;
            mDragAppointment = null;
            mList.DoDragDrop(appointment, DragDropEffects.Move);
        }

        private void OnListMouseUp(object sender, MouseEventArgs e)
        {
            mDragAppointment = null;
            if (e.Button != MouseButtons.Right) return;
            int index = mList.IndexFromPoint(e.Location);
            Appointment appointment = index >= 0 ? (Appointment)mList.Items[index] : null;
            mOwner.SelectedAppointment = appointment;
            mOwner.ShowPopupMenu(appointment);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(Appointment)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            var appointment = e.Data.GetData(typeof(Appointment)) as Appointment;
            if (appointment != null) mOwner.MoveAppointment(appointment, Date);
        }
    }
}

namespace DevExpress.XtraScheduler.Localization
{
    public enum SchedulerStringId { Caption_Reminder, Caption_Dismiss }

    /// <summary>The texts of the reminder alert window.</summary>
    public static class SchedulerLocalizer
    {
        public static string GetString(SchedulerStringId id)
        {
            // Returns fixed English text whatever the culture, and "Reminder" for any identifier
            // other than Caption_Dismiss. DevExpress localizers give culture-dependent text and
            // can be replaced.
            switch (id)
            {
                case SchedulerStringId.Caption_Dismiss: return "Dismiss";
                default: return "Reminder";
            }
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraScheduler.Localization;

    /// <summary>
    /// The alert window: lists the due reminders; Dismiss dismisses the selected one (the first
    /// when none is selected) and the window closes when none is left.
    /// </summary>
    public class RemindersForm : Form
    {
        private readonly SchedulerControl mOwner;
        private readonly ListBox mList = new ListBox();

        public RemindersForm(SchedulerControl owner)
        {
            mOwner = owner;
            Text = SchedulerLocalizer.GetString(SchedulerStringId.Caption_Reminder);
            TopMost = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 160);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // The alert window has only a Dismiss button. The DevExpress reminders form also lets
            // the user snooze a reminder or open its appointment.
            DismissButton = new Button { Text = SchedulerLocalizer.GetString(SchedulerStringId.Caption_Dismiss) };
            DismissButton.Click += (s, e) => DismissSelected();
            buttons.Controls.Add(DismissButton);
            mList.Dock = DockStyle.Fill;
            Controls.Add(mList);
            Controls.Add(buttons);
        }

        public Button DismissButton { get; private set; }

        public ListBox.ObjectCollection Alerts
        {
            get { return mList.Items; }
        }

        internal void AddAlert(Appointment appointment)
        {
            if (!mList.Items.Contains(appointment)) mList.Items.Add(appointment);
            if (mList.SelectedIndex < 0) mList.SelectedIndex = 0;
        }

        private void DismissSelected()
        {
            var appointment = (mList.SelectedItem ?? (mList.Items.Count > 0 ? mList.Items[0] : null)) as Appointment;
            if (appointment == null) return;
            mList.Items.Remove(appointment);
            mOwner.DismissReminder(appointment);
            if (mList.Items.Count == 0) Close();
            else mList.SelectedIndex = 0;
        }
    }
}

namespace DevExpress.XtraScheduler.Native
{
    using System;

    public static class SchedulerDateHelper
    {
        /// <summary>The Monday on or before the first of the month.</summary>
        public static DateTime FirstDayOfMonthView(DateTime month)
        {
            DateTime first = new DateTime(month.Year, month.Month, 1);
            // Weeks always start on Monday here, whatever the culture. DevExpress takes the first
            // day of the week from its view options.
            return first.AddDays(-(((int)first.DayOfWeek + 6) % 7));
        }

        /// <summary>
        /// Whether the appointment touches the day; an end at midnight belongs to the day before,
        /// and an appointment without length shows on its start day.
        /// </summary>
        public static bool IsOnDay(Appointment appointment, DateTime day)
        {
            DateTime start = appointment.Start, end = appointment.End > start ? appointment.End : start;
            if (end == start) return start.Date == day;
            return start < day.AddDays(1) && end > day;
        }
    }
}
