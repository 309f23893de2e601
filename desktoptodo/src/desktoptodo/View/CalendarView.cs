/*
 * Shows the tasks of a TaskList as scheduler appointments and turns scheduler gestures into task
 * events. LoadTasks hooks the list's ListChanged event. A change to one task that already has an
 * appointment updates only that appointment; any other change runs LoadAppointments, which drops
 * stale appointments, adds missing ones and refreshes all of them from their tasks. Each
 * appointment carries its Task in Tag, and the handlers cast it back. A move or a dismissed
 * reminder changes the task only in memory and raises an event for the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using desktoptodo.Controller;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;

namespace desktoptodo.View
{
    /// <summary>
    /// Month calendar of the tasks, from StartCalendar to EndCalendar. The view changes a task only
    /// in memory and raises TaskOpen, TaskChanging or TaskDeleting; the controller saves.
    /// </summary>
    public partial class CalendarView : XtraUserControl, ITaskView
    {
        /// <summary>
        /// The list last given to LoadTasks; only this list's ListChanged is subscribed.
        /// </summary>
        private TaskList mTasks;
        // One appointment per task, kept across reloads so an alerted reminder is not alerted again.
        private readonly Dictionary<Task, Appointment> mAppointments = new Dictionary<Task, Appointment>();

        public event EventHandler<TaskCalendarEventArgs> TaskOpen;
        public event EventHandler<TaskEventArgs> TaskChanging;
        public event EventHandler<TaskEventArgs> TaskDeleting;

        public event EventHandler<TaskEventArgs> TaskEdited;
        public event EventHandler<TaskEventArgs> TaskCompleted;
        public event EventHandler<TaskEventArgs> TaskTagged;
        public event EventHandler<TaskEventArgs> FocusedTaskChanged;
        public event EventHandler PopupOnTaskArea;
        public event EventHandler PopupOutsideTaskArea;

        public CalendarView()
        {
            InitializeComponent();
        }

        #region IDataView Implementation

        public Control View
        {
            get { return this; }
        }

        public DataViewController Controller { get; set; }

        public void ExpandGroups()
        {
        }

        public void CollapseGroups()
        {
        }

        public void LoadFolders(BindingList<Folder> folders)
        {
        }

        #endregion

        #region ITaskView Implementation

        /// <summary>
        /// Holds at most one task, that of the selected appointment, and is empty when none is
        /// selected.
        /// </summary>
        public List<Task> SelectedTasks
        {
            get
            {
                List<Task> tasks = new List<Task>();
                if (schedulerControl.SelectedAppointment != null)
                    tasks.Add((Task)schedulerControl.SelectedAppointment.Tag);
                return tasks;
            }
        }

        public void LoadTasks(TaskList tasks)
        {
            // Unhooking the old list stops its later changes from rebuilding appointments after
            // the switch.
            if (mTasks != null) mTasks.ListChanged -= Tasks_ListChanged;
            mTasks = tasks;
            mTasks.ListChanged += Tasks_ListChanged;
            LoadAppointments();
        }

        public void LoadContexts(BindingList<Context> contexts)
        {
        }

        public void Filter()
        {
        }

        #endregion

        private void Tasks_ListChanged(object sender, ListChangedEventArgs e)
        {
            // ItemChanged on a task with an appointment needs only that appointment redone; adds,
            // deletes, resets, or a changed task with no appointment yet fall to a full reload.
            if (e.ListChangedType == ListChangedType.ItemChanged && mAppointments.ContainsKey(mTasks[e.NewIndex]))
            {
                UpdateAppointment(mTasks[e.NewIndex], mAppointments[mTasks[e.NewIndex]]);
                schedulerControl.RefreshData();
            }
            else
                LoadAppointments();
        }

        private void LoadAppointments()
        {
            // The keys are copied with ToList first, since removing entries while enumerating the
            // dictionary would throw.
            foreach (Task task in mAppointments.Keys.Where(t => !mTasks.Contains(t)).ToList())
            {
                schedulerControl.Appointments.Remove(mAppointments[task]);
                mAppointments.Remove(task);
            }
            foreach (Task task in mTasks)
            {
                Appointment appointment;
                // Existing appointments are reused rather than recreated, so they keep their
                // reminder state.
                if (!mAppointments.TryGetValue(task, out appointment))
                {
                    appointment = new Appointment { Tag = task };
                    mAppointments.Add(task, appointment);
                    schedulerControl.Appointments.Add(appointment);
                }
                UpdateAppointment(task, appointment);
            }
            schedulerControl.RefreshData();
        }

        private static void UpdateAppointment(Task task, Appointment appointment)
        {
            appointment.Subject = task.Title;
            appointment.Description = task.Note;
            // Dates without times cover whole days, like an AllDay task.
            appointment.AllDay = task.AllDay || (task.StartCalendar.TimeOfDay == TimeSpan.Zero && task.EndCalendar.TimeOfDay == TimeSpan.Zero);
            appointment.Start = task.StartCalendar;
            // A midnight end means the whole end day, so the appointment runs to the next
            // midnight; an end of 00:00 becomes 00:00 of the following day, while an end of 17:30
            // stays as it is.
            appointment.End = task.EndCalendar.TimeOfDay == TimeSpan.Zero ? task.EndCalendar.Date.AddDays(1) : task.EndCalendar;
            appointment.ReminderTime = GetReminderTime(task);
        }

        /// <summary>
        /// ReminderInfo holds &lt;root&gt;&lt;reminder datetime="..."/&gt;&lt;/root&gt;, written
        /// in the current culture, or an empty root when no reminder is due.
        /// </summary>
        private static DateTime? GetReminderTime(Task task)
        {
            // An empty root has no reminder element, which yields null and so no reminder time.
            XElement reminder = XElement.Parse(task.ReminderInfo).Element("reminder");
            if (reminder == null) return null;
            // ParseExact needs this exact pattern, milliseconds included; any other text throws
            // FormatException.
            return DateTime.ParseExact((string)reminder.Attribute("datetime"), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.CurrentCulture);
        }

        private void schedulerControl_AppointmentDoubleClick(object sender, AppointmentEventArgs e)
        {
            // IsNew is left false here, so the handler opens the existing task.
            if (TaskOpen != null) TaskOpen(this, new TaskCalendarEventArgs { Task = (Task)e.Appointment.Tag });
        }

        private void schedulerControl_DayDoubleClick(object sender, DayEventArgs e)
        {
            // The defaults of Navigation.NewTask(), on the day clicked.
            Task task = new Task();
            task.StartDate = e.Date;
            task.DueDate = e.Date;
            if (TaskOpen != null) TaskOpen(this, new TaskCalendarEventArgs { Task = task, IsNew = true });
        }

        private void schedulerControl_AppointmentMoved(object sender, AppointmentEventArgs e)
        {
            Task task = (Task)e.Appointment.Tag;
            // Whole calendar days between the new start and the task's old start; dragging from a
            // Monday to the Wednesday gives 2, and each date is moved by 2 while its time of day
            // stays.
            int days = (e.Appointment.Start.Date - task.StartCalendar.Date).Days;
            // Only a date later than the Unix epoch is shifted; one at or before it keeps its
            // value.
            if (task.StartDateTime > UnixDateTimeHelper.UnixEpoch) task.StartDate = task.StartDate.AddDays(days);
            if (task.DueDateTime > UnixDateTimeHelper.UnixEpoch) task.DueDate = task.DueDate.AddDays(days);
            // The task already holds the new dates when listeners get it.
            if (TaskChanging != null) TaskChanging(this, new TaskEventArgs { Task = task });
        }

        private void schedulerControl_AppointmentDeleting(object sender, AppointmentEventArgs e)
        {
            if (TaskDeleting != null) TaskDeleting(this, new TaskEventArgs { Task = (Task)e.Appointment.Tag });
        }

        private void schedulerControl_ReminderDismissed(object sender, AppointmentEventArgs e)
        {
            Task task = (Task)e.Appointment.Tag;
            // The flag is set in memory first so that the controller saves it along with the task.
            task.ReminderDismissed = true;
            if (TaskChanging != null) TaskChanging(this, new TaskEventArgs { Task = task });
        }

        private void schedulerControl_PopupMenuShowing(object sender, SchedulerPopupMenuEventArgs e)
        {
            // A non-null appointment means the menu opened over a task.
            if (e.Appointment != null)
            {
                if (PopupOnTaskArea != null) PopupOnTaskArea(this, EventArgs.Empty);
            }
            else if (PopupOutsideTaskArea != null) PopupOutsideTaskArea(this, EventArgs.Empty);
        }

        private void schedulerControl_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing the selection raises nothing, so listeners keep the last focused task.
            if (schedulerControl.SelectedAppointment != null && FocusedTaskChanged != null)
                FocusedTaskChanged(this, new TaskEventArgs { Task = (Task)schedulerControl.SelectedAppointment.Tag });
        }
    }
}
