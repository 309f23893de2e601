/*
 * Carries the result of a note sync to event handlers: the notes added and deleted, and the error
 * that ended the sync, null unless set.
 */
using System;
using System.Collections.Generic;

using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
	public class NoteSyncEventArgs : EventArgs
	{
		private List<Note> mNotesAdded;
		private List<Note> mNotesDeleted;
		private Exception mError;

		public List<Note> NotesAdded
		{
			get { return mNotesAdded; }
			set { mNotesAdded = value; }
		}
		public List<Note> NotesDeleted
		{
			get { return mNotesDeleted; }
			set { mNotesDeleted = value; }
		}

		public Exception Error
		{
			get { return mError; }
			set { mError = value; }
		}

		public NoteSyncEventArgs() { }
	}
}
