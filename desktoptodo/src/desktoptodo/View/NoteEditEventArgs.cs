/*
 * Event data carrying a single note to its handlers; Note starts null.
 */
using System;

using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View
{
	public class NoteEditEventArgs : EventArgs
	{
		private Note mNote;
		public Note Note
		{
			get { return mNote; }
			set { mNote = value; }
		}
		public NoteEditEventArgs()
		{
		}
	}
}
