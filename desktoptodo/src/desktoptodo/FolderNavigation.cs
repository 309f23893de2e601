/*
 * Navigation node for one folder: it filters tasks and notes to those whose Folder matches the
 * folder's id, gives new tasks and notes that folder, and writes an edited Title back to the
 * folder's name on Save.
 */
using System.Collections.Generic;

using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
	public class FolderNavigation : Navigation
	{
		private Folder mFolder;

		public FolderNavigation(Folder folder, Navigation parent)
		{
			mFolder = folder;

			// The id joins the parent's id and the folder's, keeping nodes distinct per parent.
			Id = parent.Id + folder.Id;
			Title = folder.Name;
			ParentId = parent.Id;
			ImageIndex = 0;
		}

		public Folder Folder
		{
			get { return mFolder; }
		}

		public override Task NewTask()
		{
			Task task = base.NewTask();
			task.Folder = Folder.Id;

			return task;
		}

		public override Note NewNote()
		{
			Note note = base.NewNote();
			note.Folder = Folder.Id;

			return note;
		}

		public override List<Task> GetTasks(List<Task> tasks)
		{
			return tasks.FindAll(delegate(Task e)
			{
				return e.Folder == Folder.Id;
			});
		}

		public override List<Note> GetNotes(List<Note> notes)
		{
			return notes.FindAll(delegate(Note e)
			{
				return e.Folder == Folder.Id;
			});
		}

		public override void Save()
		{
			Folder.Name = Title;
		}
	}
}
