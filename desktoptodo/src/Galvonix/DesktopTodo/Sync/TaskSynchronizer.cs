/*
 * Sends local task changes to the server and pulls its state back as a chain of asynchronous
 * requests, where each RequestTask response handler starts the next step. The order is: new tasks,
 * then subtasks, then deletes, then a paged fetch of tasks, then the server's deleted ids, then
 * edits. The list passed to Sync is changed in place alongside the base Synchronizer's pending
 * new, dirty and deleted sets. A failed step, apart from the two error codes handled below, ends
 * the chain by raising TaskSyncDone with the error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
	/// <summary>
	/// Result of one Sync: tasks added, edited and deleted locally, plus the error that stopped the
	/// chain, null on success.
	/// </summary>
	public class TaskSyncEventArgs : EventArgs
	{
		private List<Task> mTasksAdded;
		private List<Task> mTasksEdited;
		private List<Task> mTasksDeleted;
		private Exception mError;

		public List<Task> TasksAdded
		{
			get { return mTasksAdded; }
			set { mTasksAdded = value; }
		}
		public List<Task> TasksEdited
		{
			get { return mTasksEdited; }
			set { mTasksEdited = value; }
		}
		public List<Task> TasksDeleted
		{
			get { return mTasksDeleted; }
			set { mTasksDeleted = value; }
		}

		public Exception Error
		{
			get { return mError; }
			set { mError = value; }
		}

		public TaskSyncEventArgs(){}
	}

	public class TaskSynchronizer : Synchronizer<Task>
	{
		public event EventHandler<TaskSyncEventArgs> TaskSyncDone;

		private desktoptodo.ConfigManager mConfigManager;

		private RequestTask mRequestTask;

		private List<Task> mTasks;
		private List<Task> mTasksAdded;
		private List<Task> mTasksEdited;
		private List<Task> mTasksDeleted;

		protected List<Task> mNewSubtask;

		/// <summary>
		/// Offset of the next page in the paged fetch; GetTask resets it to 0 and each page's count
		/// advances it.
		/// </summary>
		private int mCurrentIndex;

		public TaskSynchronizer()
		{
			mConfigManager = new desktoptodo.ConfigManager();
			mRequestTask = new RequestTask();
			mTasksAdded = new List<Task>();
			mTasksEdited = new List<Task>();
			mTasksDeleted = new List<Task>();
			mNewSubtask = new List<Task>();

			// Each handler below starts the next step, so the sync chain depends on these
			// subscriptions.
			mRequestTask.GotTasks += OnGetTasks;
			mRequestTask.GotDeletedTasks += OnGetDeletedTasks;
			mRequestTask.TaskAdded += OnAddTask;
			mRequestTask.TaskDeleted += OnTaskDeleted;
			mRequestTask.TaskEdited += OnTaskEdited;
		}

		public override int NewCount
		{
			// Counts held subtasks too, since they stay outside mNewObjects until AddTasks moves
			// them in.
			get { return mNewObjects.Count + mNewSubtask.Count; }
		}

		/// <summary>
		/// Pending subtasks are stored with the new tasks, and LoadNewIds sorts them back into
		/// their own list, so they still follow their parents after a restart.
		/// </summary>
		public override string GetNewIds()
		{
			return string.Join(",", mNewObjects.Concat(mNewSubtask).Select(x => x.Id));
		}

		public override void LoadNewIds(string newIdsString, List<Task> items)
		{
			base.LoadNewIds(newIdsString, items);
			// Whatever the base load put in mNewObjects, tasks with a parent are moved out into
			// mNewSubtask.
			mNewSubtask = mNewObjects.FindAll(x => x.Parent != Task.None.Id);
			mNewObjects.RemoveAll(x => x.Parent != Task.None.Id);
		}

		/// <summary>
		/// Tasks whose Parent is not Task.None's id are subtasks; they are held back until every
		/// top-level new task has been added, so their parent's server id is known first.
		/// </summary>
		public void RegisterNew(Task task)
		{
			if (task.Parent != Task.None.Id)
			{
				mNewSubtask.Add(task);
				return;
			}

			base.RegisterNew(task);
		}

		public override void Clear()
		{
			base.Clear();
			mNewSubtask.Clear();
		}

		public void RegisterDirty(Task dirtyObject)
		{
			// A task still waiting to be added is not queued as dirty, since the add sends its
			// current state; duplicates are ignored.
			if (!mNewObjects.Contains(dirtyObject) &&
				!mNewSubtask.Contains(dirtyObject) &&
				!mDirtyObjects.Contains(dirtyObject))
				mDirtyObjects.Add(dirtyObject);
		}

		public void RegisterDelete(Task deletedObject)
		{
			// A subtask not yet sent is simply dropped, and no server delete is queued for it.
			if (mNewSubtask.Contains(deletedObject))
			{
				mNewSubtask.Remove(deletedObject);
				return;
			}

			base.RegisterDelete(deletedObject);
		}

		public void Sync(List<Task> tasks)
		{
			// Result lists are cleared so that each TaskSyncDone reports only this run.
			mTasks = tasks;
			mTasksAdded.Clear();
			mTasksEdited.Clear();
			mTasksDeleted.Clear();

			AddTasks();
		}

		private void OnGetTasks(object sender, ResponseGetTasksEventArgs args)
		{
			if (args.Error == null)
			{
				foreach (Task serverTask in args.Tasks)
				{
					// Matched by id: unknown tasks are appended, and known ones are overwritten by
					// the server copy and removed from the dirty set, so the server version
					// replaces a pending local edit.
					Task task = mTasks.Find(
						delegate(Task x) { return x.Id == serverTask.Id; }
					);

					if (task == null)
					{
						mTasks.Add(serverTask);
						mTasksAdded.Add(serverTask);
					}
					else
					{
						task.Copy(serverTask);
						mTasksEdited.Add(task);
						mDirtyObjects.Remove(task);
					}
				}

				// Example: Total 250 and pages of 100, 100 and 50 give offsets 100, 200 and 250;
				// the last page starts the deleted-id fetch.
				mCurrentIndex += args.Count;
				
				// There is more, retrieve them
				if (mCurrentIndex < args.Total)
				{
					mRequestTask.GetTasks(
							Session.CurrentSession(),
							mCurrentIndex,
							mConfigManager.RetrieveCompletedTask
					);
				}
				else
				{
					GetDeletedTask();
				}
			}
			else
			{
				OnSyncDone(args.Error);
			}
		}

		private void OnGetDeletedTasks(object sender, ResponseGetDeletedTasksEventArgs args)
		{
			if (args.Error == null)
			{
				foreach (String deletedId in args.DeletedIds)
				{
					Task task = mTasks.Find(
						delegate(Task x)
						{
							return x.Id == deletedId;
						}
					);

					if (task != null)
					{
						// Removed from the dirty set too, so EditTask sends no edit for a task the
						// server deleted.
						mTasks.Remove(task);
						mDirtyObjects.Remove(task);
						mTasksDeleted.Add(task);
					}
				}

				EditTask();
			}
			else
			{
				OnSyncDone(args.Error);
			}
		}

		private void OnAddTask(object sender, ResponseGetTasksEventArgs e)
		{
			if (e.Error == null)
			{
				List<Task> tasks = e.Tasks;

				// Pairs each returned task with the head of mNewObjects in order, removing both on
				// each pass.
				int j = tasks.Count;
				for (int i = 0; i < j; i++)
				{
					if (mNewObjects[0].Children > 0)
					{
						// Children still point at the local id, so they are moved to the server id
						// before the local task is replaced.
						List<Task> list = mTasks.FindAll(
							delegate(Task x) { return x.Parent == mNewObjects[0].Id; }
						);

						foreach (Task child in list)
							child.Parent = tasks[0].Id;
					}

					tasks[0].Copy(mNewObjects[0]);
					mTasks.Remove(mNewObjects[0]); // because it has no Id
					mTasks.Add(tasks[0]);

					// The local copy is reported deleted and the server copy added.
					mTasksDeleted.Add(mNewObjects[0]);
					mTasksAdded.Add(tasks[0]);

					mNewObjects.RemoveAt(0);
					tasks.RemoveAt(0);
				}

				// If anything is left in mNewObjects it is resent, or else the held subtasks go
				// out; once both are empty, the chain moves on to deletes.
				AddTasks();
			}
			else
			{
				// An invalid parent id skips the rest of the add step and carries on with deletes
				// rather than ending the sync.
				if ((int)e.Error.Data["ErrorCode"] == RequestTask.ERROR_INVALID_PARENT_ID)
				{
					DeleteTask();
				}
				else
				{
					OnSyncDone(e.Error);
				}
			}
		}

		private void OnTaskDeleted(object sender, ResponseEventArgs args)
		{
			// An invalid id is handled like success: the batch is dropped and the next one is sent.
			if (args.Error == null || (int)args.Error.Data["ErrorCode"] == RequestTask.ERROR_INVALID_ID)
			{
				// Example: 120 ids shrink to 70, 20, then 0, and then DeleteTask moves on to the
				// fetch.
				mDeletedIds.RemoveRange(0, (mDeletedIds.Count < 50 ? mDeletedIds.Count : 50));
				DeleteTask();
			}
			else
			{
				OnSyncDone(args.Error);
			}
		}

		private void OnTaskEdited(object sender, ResponseEventArgs e)
		{
			if (e.Error == null)
			{
				// Same batching as deletes, up to 50 dirty tasks per reply.
				mDirtyObjects.RemoveRange(0, (mDirtyObjects.Count < 50 ? mDirtyObjects.Count : 50));
				EditTask();
			}
			else
			{
				OnSyncDone(e.Error);
			}
		}

		#region Helpers
		private void AddTasks()
		{
			if (mNewObjects.Count == 0)
			{
				mNewObjects.AddRange(mNewSubtask);
				mNewSubtask.Clear();
			}

			if (mNewObjects.Count > 0)
			{
				mRequestTask.AddTask(mNewObjects, Session.CurrentSession());
			}
			else
			{
				DeleteTask();
			}
		}

		private void DeleteTask()
		{
			if (mDeletedIds.Count > 0)
			{
				mRequestTask.DeleteTask(mDeletedIds, Session.CurrentSession());
			}
			else
			{
				GetTask();
			}
		}

		private void GetTask()
		{
			mCurrentIndex = 0;
			mRequestTask.GetTasks(
					Session.CurrentSession(),
					mConfigManager.RetrieveCompletedTask
			);
		}

		private void GetDeletedTask()
		{
			mRequestTask.GetDeletedTasks(Session.CurrentSession());
		}

		private void EditTask()
		{
			if (mDirtyObjects.Count > 0)
				mRequestTask.EditTask(mDirtyObjects, Session.CurrentSession());
			else
				OnSyncDone(null);
		}

		private void OnSyncDone(Exception e)
		{
			// Handlers get the same list instances that the next Sync clears.
			TaskSyncEventArgs a = new TaskSyncEventArgs
			{
				TasksAdded = mTasksAdded,
				TasksEdited = mTasksEdited,
				TasksDeleted = mTasksDeleted,
			};
			a.Error = e;
			if (TaskSyncDone != null)
				TaskSyncDone(this, a);
		}
		#endregion Helpers
	}
}
