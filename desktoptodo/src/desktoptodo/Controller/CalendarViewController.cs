/*
 * Drives a calendar task view. It loads the active tasks from the database context into a TaskList
 * and passes them to the view, then handles the view's open, change and delete events by writing
 * the task through the context and saving at once. The added and deleted handlers keep the loaded
 * list in step, and Find, Group and Columns do nothing here.
 */
#region

using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using desktoptodo.Properties;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using desktoptodo.View;

#endregion

namespace desktoptodo.Controller
{
  public class CalendarViewController : TaskViewController
  {
    public CalendarViewController(IApplicationView appView, ITaskView taskView, DesktopTodoContext dbContext,
      TagManager tagManager, TaskSelectionParam selectionParam)
      : base(appView, taskView, dbContext, tagManager, selectionParam)
    {
      // The casts below require taskView to be a CalendarView; any other view makes the
      // constructor throw InvalidCastException after the tasks have loaded.
      Load();

      ((CalendarView)taskView).TaskOpen += OpenTask;
      ((CalendarView)taskView).TaskChanging += SaveAndRefreshTask;
      ((CalendarView)taskView).TaskDeleting += DeleteTask;
    }

    public override void LoadData(Navigation navigation)
    {
      // The navigation argument is ignored, so every load shows all active tasks.
      Load();
    }

    public override void Refresh()
    {
      Load();
    }

    public override void Find()
    {
    }

    public override void Group()
    {
    }

    public override void Columns()
    {
    }

    private void Load()
    {
      // Builds a new list from a fresh query each time instead of patching the old one.
      mTasks = new TaskList(mDbContext, mDbContext.GetActiveTasks());
      mTaskView.LoadTasks(mTasks);
    }

    protected override void OnTaskAdded(object sender, TaskEventArgs args)
    {
      mTasks.Add(args.Task);
    }

    protected override void OnTaskDeleted(object sender, TaskEventArgs args)
    {
      mTasks.Remove(args.Task);
    }

    private void OpenTask(object t, TaskCalendarEventArgs e)
    {
      if (TaskDialogUtil.ShowTaskDialog(mTaskView.View, Resources.Task_DialogCaption, e.Task,
        mDbContext.Folders.ToList(), mDbContext.Contexts.ToList(), mDbContext.GetActiveTasks(),
        mDbContext) == DialogResult.OK)
      {
        // Only an OK result writes anything, and IsNew decides whether the task is added or
        // edited.
        if (e.IsNew)
          mDbContext.AddTask(e.Task);
        else
          mDbContext.EditTask(e.Task);

        mDbContext.SaveChanges();
      }
    }

    private void SaveAndRefreshTask(object t, TaskEventArgs e)
    {
      mDbContext.EditTask(e.Task);

      mDbContext.SaveChanges();
    }

    private void DeleteTask(object t, TaskEventArgs e)
    {
      mDbContext.DeleteTask(e.Task);

      mDbContext.SaveChanges();
    }
  }
}
