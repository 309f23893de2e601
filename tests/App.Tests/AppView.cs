/*
 * Implements IApplicationView as a recorder. Every message-box call appends its text to Warnings,
 * as caption, a colon and the message, or the bare message alone. Sync count, finish, notes, task
 * preview and the completed-task count are kept in public fields that a test can assert on, and
 * the other calls do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using desktoptodo;
using desktoptodo.View;
using Galvonix.DesktopTodo.Model;
using Task = Galvonix.DesktopTodo.Model.Task;

namespace App.Tests
{
    /// <summary>
    /// Stands where the main window stands for a controller under test, and records what it is
    /// handed.
    /// </summary>
    internal class AppView : IApplicationView
    {
        public readonly List<string> Warnings = new List<string>();
        public List<Note> Notes;
        public Task Preview;
        /// <summary>
        /// Both counts start at -1 so a test can tell a reported count of 0 from no call at all.
        /// </summary>
        public int SyncCount = -1;
        public int CompletedCount = -1;
        public bool Finished;

        public void ShowWarningMessageBox(string message, string caption) { Warnings.Add(caption + ": " + message); }
        public void ShowErrorMessageBox(string message, string caption) { Warnings.Add(caption + ": " + message); }
        public void ShowInfoMessageBox(string message, string caption) { Warnings.Add(caption + ": " + message); }
        public void ShowSimpleMessageBox(string message) { Warnings.Add(message); }
        public void ShowSyncCount(int count) { SyncCount = count; }
        public void FinishSync() { Finished = true; }
        public void StartSync() { }
        public void ShowNavigationPopupMenu(Navigation navigation) { }
        public void ShowProgressBar(bool show) { }
        public void SetAppStatus(string caption) { }
        /// <summary>
        /// Keeps only how many of the listed tasks are completed, not the list itself: three tasks
        /// with one completed store 1.
        /// </summary>
        public void SetTaskStatus(List<Task> tasks) { CompletedCount = tasks.Count(t => t.Completed); }
        public void SetNoteStatus(List<Note> notes) { Notes = notes; }
        public void SetNavigationStatus(Navigation navigation, List<Navigation> navs) { }
        public void ShowTaskPreview(Task task) { Preview = task; }
        public void ShowItemNewPopupMenu() { }
        public void ShowItemEditPopupMenu() { }
    }
}
