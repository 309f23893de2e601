/*
 * Connects a task view to the database context. View events such as editing, completing, tagging
 * and focusing a task are saved through the context or passed to the application view. Context
 * events for added or deleted tasks, folders and contexts update what is shown. LoadTasks is the
 * one path that fills the view: it saves pending changes, queries tasks by the selection
 * parameter, filters them through a navigation node, and remembers both for Refresh and the add
 * and delete reloads. Tags are re-parsed after new-task, edit and tag changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.Controller
{
	public class TaskViewController : DataViewController
	{
		protected desktoptodo.View.ITaskView mTaskView;
		protected desktoptodo.View.TaskList mTasks;

		/// <summary>
		/// Cast to the concrete view for Find, Group, Columns and FocusedTask; it throws if a
		/// different ITaskView implementation was passed.
		/// </summary>
		private View.TaskView TaskView { get { return (View.TaskView)mTaskView; } }
	
		private BindingList<Context> mContexts;

		/// <summary>
		/// Last navigation given to LoadTasks; while null, Refresh and the reload handlers return
		/// without loading.
		/// </summary>
		private Navigation mCurrentNavigation;

		private TagManager mTagManager;

		private TaskSelectionParam mSelectionParam;
		public TaskSelectionParam TasksSelectionParam
		{
			get { return mSelectionParam; }
			set { mSelectionParam = value; }
		}

		public TaskViewController(desktoptodo.View.IApplicationView appView, desktoptodo.View.ITaskView taskView, DesktopTodoContext dbContext,
			TagManager tagManager, TaskSelectionParam selectionParam)
			: base(appView, taskView, dbContext)
		{
			mTaskView = taskView;
			mTagManager = tagManager;
			mSelectionParam = selectionParam;

			taskView.TaskEdited += new EventHandler<TaskEventArgs>(PageEditTask);
			taskView.TaskCompleted += new EventHandler<TaskEventArgs>(PageAcceptTask);
			taskView.TaskTagged += new EventHandler<TaskEventArgs>(PageEditTask);
			taskView.FocusedTaskChanged += new EventHandler<TaskEventArgs>(PageShowTaskPreview);
			taskView.PopupOnTaskArea += new EventHandler(PageShowPreviewPopupMenu);
			taskView.PopupOutsideTaskArea += new EventHandler(PageShowNewPopupMenu);

			LoadDbContext(dbContext);
		}

		/// <summary>
		/// Each call subscribes to the given context's events and reloads folders and contexts.
		/// </summary>
		public void LoadDbContext(DesktopTodoContext dbContext)
		{
			mDbContext = dbContext;
			dbContext.TaskAdded += new EventHandler<TaskEventArgs>(OnTaskAdded);
			dbContext.TaskEdited += new EventHandler<TaskEventArgs>(OnTaskEdited);
			dbContext.TaskDeleted += new EventHandler<TaskEventArgs>(OnTaskDeleted);

			dbContext.FolderAdded += new EventHandler<FolderEventArgs>(OnFolderAdded);
			dbContext.FolderDeleted += new EventHandler<FolderEventArgs>(OnRemoveFolder);

			dbContext.ContextAdded += new EventHandler<ContextEventArgs>(OnContextAdded);
			dbContext.ContextDeleted += new EventHandler<ContextEventArgs>(OnContextDeleted);

			ReloadData();
		}

		public void ReloadData()
		{
			LoadFolders();
			LoadContexts();

		}

		public override void LoadData(Navigation navigation)
		{
			// Uses the current selection parameter; the navigation becomes the one Refresh reuses.
			LoadTasks(TasksSelectionParam, navigation);
		}

		/// <summary>
		/// Opens a new task, prefilled by the navigation node, in the task dialog and saves it on
		/// OK. A subtask goes under the focused task.
		/// </summary>
		public void NewTask(Navigation navigation, bool subtask)
		{
			Task task = navigation.NewTask();
			// Without a focused task, the subtask flag only changes the dialog title and the task
			// stays as the navigation built it.
			if (subtask && TaskView.FocusedTask != null) task.Parent = TaskView.FocusedTask.Id;

			DialogResult result = View.TaskDialogUtil.ShowTaskDialog(
				mTaskView.View,
				subtask ? "New Subtask" : "New Task",
				task,
				mDbContext.Folders.ToList(),
				mDbContext.Contexts.ToList(),
				mDbContext.GetActiveTasks(),
				mDbContext
			);

			if (result == DialogResult.OK)
			{
				mDbContext.AddTask(task);
				mDbContext.SaveChanges();

				mTagManager.Parse(task.Tag);
			}
		}

		public override void EditItem()
		{
			DialogResult result = View.TaskDialogUtil.ShowTaskDialog(
				mTaskView.View,
				mTaskView.SelectedTasks,
				mDbContext.Folders.ToList(),
				mDbContext.Contexts.ToList(),
				mDbContext.GetActiveTasks(),
                mDbContext
			);

			// Either OK or Yes saves the edits to every selected task, with one SaveChanges after
			// the loop.
			if (result == DialogResult.OK || result == DialogResult.Yes)
			{
				List<Task> tasks = mTaskView.SelectedTasks;
				tasks.ForEach(
					delegate(Task e)
					{
						mDbContext.EditTask(e);
						
						mTagManager.Parse(e.Tag);
					}
				);

				mDbContext.SaveChanges();
			}
		}

		public override void DeleteItem()
		{
			List<Task> tasks = mTaskView.SelectedTasks;

			// A single task is deleted without asking; only several tasks bring up the
			// confirmation, and an empty selection does nothing.
			if (tasks.Count == 1)
			{
				mDbContext.DeleteTask(tasks.First());

				mDbContext.SaveChanges();
			}
			else if (tasks.Count > 1)
			{
				DialogResult result = XtraMessageBox.Show(
					"Are you sure you want to delete the selected tasks?", "Delete Task", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1
					);

				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					foreach (Task t in tasks)
						mDbContext.DeleteTask(t);

					mDbContext.SaveChanges();
				}
			}

		}

		public override void Refresh()
		{
			LoadTasks(TasksSelectionParam, mCurrentNavigation);
		}

		public override void Find()
		{
			TaskView.Find();
		}

		public override void Group()
		{
			TaskView.Group();
		}

		public override void Columns()
		{
			TaskView.Columns();
		}

		public override void Filter()
		{
			mTaskView.Filter();
		}

		public void LoadTasks(TaskSelectionParam param, Navigation navigation)
		{
			if (navigation == null)
				return;

			// Saves first, so edits made through the context are written before the list is
			// rebuilt.
			mDbContext.SaveChanges();

			List<Task> tasks = mDbContext.GetTasks(param);

			// The selection parameter picks tasks from the database, then the navigation narrows
			// them; for example, FolderNavigation keeps one folder's tasks.
			mTasks = new desktoptodo.View.TaskList(mDbContext, navigation.GetTasks(tasks));
			mTaskView.LoadTasks(mTasks);
			mAppView.SetTaskStatus(mTasks.ToList());

			// Stored only after a non-null navigation loads, so Refresh repeats the last completed
			// load.
			this.TasksSelectionParam = param;
			mCurrentNavigation = navigation;
		}

		private void LoadContexts()
		{
			mContexts = new BindingList<Context>(mDbContext.Contexts.ToList());
			mTaskView.LoadContexts(mContexts);
		}

		private void EditTaskHandler(object sender, TaskEventArgs args)
		{
			mDbContext.EditTask(args.Task);

			mDbContext.SaveChanges();
		}

		private void PageAcceptTask(object sender, TaskEventArgs args)
		{
			EditTaskHandler(this, args);

			// An empty Repeat means the task does not repeat; otherwise completing it (not
			// un-ticking it) also runs the repeat handling.
			if (args.Task.Repeat != "" && args.Task.Completed)
				TaskUtil.CompleteRepeatedTask(args.Task, mDbContext);
		}

		private void PageEditTask(object sender, TaskEventArgs args)
		{
			EditTaskHandler(this, args);

			mTagManager.Parse(args.Task.Tag);
		}

		private void PageShowTaskPreview(object sender, TaskEventArgs args)
		{
			mAppView.ShowTaskPreview(args.Task);
		}

		private void PageShowPreviewPopupMenu(object sender, EventArgs e)
		{
			mAppView.ShowItemEditPopupMenu();
		}

		private void PageShowNewPopupMenu(object sender, EventArgs e)
		{
			mAppView.ShowItemNewPopupMenu();
		}

		protected virtual void OnTaskAdded(object sender, TaskEventArgs args)
		{
			LoadTasks(TasksSelectionParam, mCurrentNavigation);
		}

		/// <summary>
		/// Left empty, unlike add and delete, which reload the list; it is virtual so subclasses
		/// can react.
		/// </summary>
		protected virtual void OnTaskEdited(object sender, TaskEventArgs args)
		{
		}

		protected virtual void OnTaskDeleted(object sender, TaskEventArgs args)
		{
			LoadTasks(TasksSelectionParam, mCurrentNavigation);
		}

		private void OnFolderAdded(object sender, FolderEventArgs args)
		{
			mFolders.Add(args.Folder);
		}

		private void OnRemoveFolder(object sender, FolderEventArgs args)
		{
          	mFolders.Remove(args.Folder);
		}

		/// <summary>
		/// mContexts is a BindingList, so adding or removing here updates the view it was loaded
		/// into without calling LoadContexts again.
		/// </summary>
		private void OnContextAdded(object sender, ContextEventArgs args)
		{
            mContexts.Add(args.Context);
		}

		private void OnContextDeleted(object sender, ContextEventArgs args)
		{
			mContexts.Remove(args.Context);
		}
	}
}
