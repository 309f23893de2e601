/*
 * Runs a CalendarView inside a shown form, with a CalendarViewController that writes to mDb and
 * reports to a recording AppView, and drives the scheduler control found inside the view as a user
 * would. Tasks are saved through mDb before Refresh so that the controller loads them. Checks read
 * the scheduler's day cells and a second context opened on mDir. Scheduler dialogs are modal, so
 * AnswerTaskDialog must be hooked before the call that opens one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using desktoptodo;
using desktoptodo.Controller;
using desktoptodo.View;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using NUnit.Framework;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// The calendar view and its controller joined as the main window joins them, on a fresh
    /// database and profile per test. The task dialog is answered from Application.Idle.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class CalendarTests : Profile
    {
        private DesktopTodoContext mDb;
        private Form mForm;
        private CalendarView mView;
        private CalendarViewController mController;
        private EventHandler mAnswer;

        [SetUp]
        public void SetUp()
        {
            mDb = NewDatabase(mDir);

            mForm = new Form { Width = 900, Height = 600 };
            mView = new CalendarView { Dock = DockStyle.Fill };
            mForm.Controls.Add(mView);
            mForm.Show();
            var param = new TaskSelectionParam { CompletedStart = DateTime.Today, MaxDate = DateTime.MaxValue, MaxStatus = 4 };
            mController = new CalendarViewController(new AppView(), mView, mDb, new TagManager(), param);
        }

        [TearDown]
        public void TearDown()
        {
            // A dialog that never appeared leaves its handler hooked, and removing it here keeps
            // that handler from firing during a later test.
            if (mAnswer != null) Application.Idle -= mAnswer;
            mAnswer = null;
            mForm.Dispose();
            mDb.Dispose();
        }

        #region Helpers
        private Task Add(Task task)
        {
            mDb.AddTask(task);
            mDb.SaveChanges();
            return task;
        }

        private SchedulerControl Scheduler
        {
            // Searches the view's child controls at every depth, and Single throws unless exactly
            // one is named schedulerControl.
            get { return (SchedulerControl)mView.Controls.Find("schedulerControl", true).Single(); }
        }

        private Appointment Of(Task task)
        {
            // Matches by reference to the Task object, so it needs the very instance the
            // controller loaded from the shared mDb; Single throws on none or several.
            return Scheduler.Appointments.Single(a => a.Tag == task);
        }

        /// <summary>The titles the month view lists on the day.</summary>
        private List<string> On(DateTime day)
        {
            // Moving Start brings the day into the visible range, and DoEvents lets the control
            // lay it out before its day cell is read.
            Scheduler.Start = day;
            Application.DoEvents();
            return Scheduler.GetDayCell(day).Appointments.Select(a => ((Task)a.Tag).Title).ToList();
        }

        private List<Task> Stored()
        {
            // A separate context reads from storage, so changes that mDb or the controller track
            // but have not saved do not show here.
            using (var db = new DesktopTodoContext(mDir))
                return db.Tasks.ToList();
        }

        private void AnswerTaskDialog(string title)
        {
            mAnswer = delegate
            {
                // Runs on every idle, including those of a modal dialog's own message loop, so it
                // reaches a dialog that is shown while the opening call has not yet returned; it
                // waits until one is visible.
                TaskDialog dialog = Application.OpenForms.OfType<TaskDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                // Unhooked before acting so that it fills in and confirms just one dialog.
                Application.Idle -= mAnswer;
                ((TextEdit)dialog.Controls.Find("txtTitle", true).Single()).Text = title;
                ((SimpleButton)dialog.Controls.Find("btnOk", true).Single()).PerformClick();
            };
            Application.Idle += mAnswer;
        }
        #endregion

        [Test]
        public void ActiveTasksAreShownOnTheirDates()
        {
            DateTime today = DateTime.Today;
            Add(new Task { Title = "due", DueDate = today });
            // Spans from tomorrow to three days ahead, so it is expected on both its start day and
            // its due day and gone on the fourth.
            Add(new Task { Title = "span", StartDate = today.AddDays(1), StartTime = today.AddHours(10), DueDate = today.AddDays(3) });
            Add(new Task { Title = "done", DueDate = today, Completed = true });

            mController.Refresh();

            Assert.AreEqual(new[] { "due" }, On(today));
            Assert.AreEqual(new[] { "span" }, On(today.AddDays(1)));
            Assert.AreEqual(new[] { "span" }, On(today.AddDays(3)));
            Assert.IsEmpty(On(today.AddDays(4)));
        }

        [Test]
        public void OpeningATaskAndCreatingOneOnADayAreSaved()
        {
            DateTime day = DateTime.Today.AddDays(2);
            Task task = Add(new Task { Title = "a", DueDate = DateTime.Today });
            mController.Refresh();

            // Each answer is hooked just before the call that opens its dialog, and the first
            // handler has unhooked itself by the time the second replaces mAnswer.
            AnswerTaskDialog("a2");
            Scheduler.OpenAppointment(Of(task));
            AnswerTaskDialog("new");
            Scheduler.OpenDay(day);

            Assert.IsTrue(Stored().Any(t => t.Title == "a2"));
            Task created = Stored().Single(t => t.Title == "new");
            // A task created from a day cell starts and is due on that day, with priority 1.
            Assert.AreEqual(day, created.StartDate);
            Assert.AreEqual(day, created.DueDate);
            Assert.AreEqual(1, created.Priority);
            Assert.AreEqual(new[] { "new" }, On(day));
        }

        [Test]
        public void MovingATaskToAnotherDayAndDeletingItAreSaved()
        {
            DateTime today = DateTime.Today;
            Task task = Add(new Task { Title = "a", StartDate = today, StartTime = today.AddHours(9), DueDate = today.AddDays(1) });
            mController.Refresh();

            // Shifts start and due by the same two days: start today becomes today+2, due today+1
            // becomes today+3, and the 9 o'clock start time stays.
            Scheduler.MoveAppointment(Of(task), today.AddDays(2));

            Task stored = Stored().Single();
            Assert.AreEqual(today.AddDays(2), stored.StartDate);
            Assert.AreEqual(9, stored.StartTime.Hour);
            Assert.AreEqual(today.AddDays(3), stored.DueDate);
            Assert.AreEqual(new[] { "a" }, On(today.AddDays(3)));

            Scheduler.SelectedAppointment = Of(task);
            Scheduler.DeleteSelectedAppointment();

            Assert.IsEmpty(Stored());
            Assert.IsEmpty(Scheduler.Appointments);
        }

        [Test]
        public void ReminderTimeIsReminderMinutesBeforeStartOrDue()
        {
            // Only the time of StartTime counts, joined to StartDate, so 09:00 on 2 January less
            // 15 minutes gives 08:45; the due-only task gives 10:00 on 3 January less 60 minutes,
            // which is 09:00.
            var task = new Task { StartDate = new DateTime(2024, 1, 2), StartTime = new DateTime(2024, 1, 1, 9, 0, 0), Reminder = 15 };
            var dueOnly = new Task { DueDate = new DateTime(2024, 1, 3), DueTime = new DateTime(2024, 1, 1, 10, 0, 0), Reminder = 60 };

            StringAssert.Contains("datetime=\"2024-01-02 08:45:00.000\"", task.ReminderInfo);
            StringAssert.Contains("datetime=\"2024-01-03 09:00:00.000\"", dueOnly.ReminderInfo);
            task.ReminderDismissed = true;
            dueOnly.Completed = true;
            StringAssert.DoesNotContain("reminder", task.ReminderInfo);
            StringAssert.DoesNotContain("reminder", dueOnly.ReminderInfo);
            // Moving the task arms the reminder again.
            task.StartDate = new DateTime(2024, 1, 5);
            StringAssert.Contains("datetime=\"2024-01-05 08:45:00.000\"", task.ReminderInfo);
        }

        [Test]
        public void ADueReminderAlertsAndCanBeDismissed()
        {
            // One minute's reminder before a start 63 seconds away is due in 3 seconds.
            DateTime start = DateTime.Now.AddSeconds(63);
            Task task = Add(new Task { Title = "call", StartDate = start.Date, StartTime = start, Reminder = 1 });
            Application.DoEvents();
            Assert.IsFalse(Application.OpenForms.OfType<RemindersForm>().Any());

            RemindersForm alert = null;
            // Polls for up to 200 × 50 ms, about ten seconds, pumping messages so that the
            // reminder timer can raise the alert.
            for (int i = 0; i < 200 && alert == null; i++)
            {
                Thread.Sleep(50);
                Application.DoEvents();
                alert = Application.OpenForms.OfType<RemindersForm>().FirstOrDefault();
            }
            Assert.IsNotNull(alert);
            // The alert must not come before the reminder time, which is one minute before the
            // start.
            Assert.GreaterOrEqual(DateTime.Now, start.AddMinutes(-1));
            Assert.AreSame(task, alert.Alerts.Cast<Appointment>().Single().Tag);

            alert.DismissButton.PerformClick();

            // The dismissal is written to storage, as a separate context reads it back.
            Assert.IsTrue(Stored().Single().ReminderDismissed);
            Assert.IsFalse(Application.OpenForms.OfType<RemindersForm>().Any());
        }
    }
}
