using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View {

    /// <summary>
    /// Interface that describes every method that can be done in the task view. 
    /// </summary>
    public interface ITaskView : IDataView {
        /// <summary>
        /// Each task event carries the affected task in TaskEventArgs.
        /// </summary>
        event EventHandler<TaskEventArgs> TaskEdited;
        event EventHandler<TaskEventArgs> TaskCompleted;
        event EventHandler<TaskEventArgs> TaskTagged;
        event EventHandler<TaskEventArgs> FocusedTaskChanged;
        /// <summary>
        /// Raised when a popup is requested over a task, so the controller can offer task actions.
        /// </summary>
        event EventHandler PopupOnTaskArea;
        /// <summary>
        /// Raised when a popup is requested outside any task, where only view-wide actions apply.
        /// </summary>
        event EventHandler PopupOutsideTaskArea;

        // all selected tasks in view
        List<Task> SelectedTasks { get; } 
        
        /// <summary>
        /// Load tasks into tasks view
        /// </summary>
        void LoadTasks(TaskList tasks);

        /// <summary>
        /// Load contexts into the view
        /// </summary>
        void LoadContexts(BindingList<Context> contexts);

        /// <summary>
        /// Filter task
        /// </summary>
        void Filter();
    }
}
