using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View {
    /// <summary>
    /// Interface that describes every app logic's method.
    /// </summary>
    public interface IApplicationView
    {
        /// <summary>
        /// Show popup menu containing selection for navigation
        /// </summary>
        void ShowNavigationPopupMenu(Navigation navigation);

        /// <summary>
        /// Display a simple MessageBox
        /// </summary>
        void ShowSimpleMessageBox(string message);

        /// <summary>
        /// Display a warning message
        /// </summary>
        void ShowWarningMessageBox(string message, string caption);

        /// <summary>
        /// Display a error message
        /// </summary>
        void ShowErrorMessageBox(string message, string caption);

        /// <summary>
        /// Display at info message
        /// </summary>
        void ShowInfoMessageBox(string message, string caption);
        
        /// <summary>
        /// Display the sync count
        /// </summary>
        void ShowSyncCount(int count);

        /// <summary>
        /// Show or hide progress bar. 
        /// </summary>
        void ShowProgressBar(bool show);

        /// <summary>
        /// Set app status
        /// </summary>
        void SetAppStatus(string caption);

        /// <summary>
        /// Set task status
        /// </summary>
        void SetTaskStatus(List<Galvonix.DesktopTodo.Model.Task> tasks);

        /// <summary>
        /// Set note status
        /// </summary>
        void SetNoteStatus(List<Galvonix.DesktopTodo.Model.Note> notes);

        /// <summary>
        /// Set navigation status
        /// </summary>
        void SetNavigationStatus(Navigation navigation, List<Navigation> navs);

        /// <summary>
        /// Show task preview form
        /// </summary>
        void ShowTaskPreview(Galvonix.DesktopTodo.Model.Task task);

        /// <summary>
        /// Show popup menu on itemNew button
        /// </summary>
        void ShowItemNewPopupMenu();

        /// <summary>
        /// Show popup menu on itemEdit button
        /// </summary>
        void ShowItemEditPopupMenu();

        /// <summary>
        /// Used when sync start
        /// </summary>
        void StartSync();

        /// <summary>
        /// Used when sync finish
        /// </summary>
        void FinishSync();
    }
}
