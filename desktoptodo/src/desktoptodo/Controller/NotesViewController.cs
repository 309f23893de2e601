/*
 * Connects the notes view to the data context. The constructor subscribes to the view's save and
 * popup events and to the context's note and folder events, then loads folders. LoadData writes
 * pending changes, filters the context's full note list through the navigation node, and hands the
 * result to the view and the status bar. It then remembers that node, so Refresh and note add or
 * delete events reload the same node. Saving a new or edited note, or deleting selected notes, is
 * followed at once by SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using desktoptodo.View;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.Controller
{
	/// <summary>
	/// Controller of the notes view: lists the notes of the navigation node and saves the notes
	/// added, edited and deleted there.
	/// </summary>
	public class NotesViewController : DataViewController
	{
		private NotesView mNotesView;

		/// <summary>
		/// Null until LoadData first receives a non-null node; a Refresh before then calls
		/// LoadData(null), which returns without changing anything.
		/// </summary>
		private Navigation mCurrentNavigation;

		public NotesViewController(IApplicationView appView, NotesView notesView, DesktopTodoContext dbContext)
			: base(appView, notesView, dbContext)
		{
			mNotesView = notesView;

			notesView.NewNoteEditSaved += new EventHandler<NoteEditEventArgs>(NewNoteEditSaved);
			notesView.NoteEditSaved += new EventHandler<NoteEditEventArgs>(NoteEditSaved);
			notesView.PopupOnNoteArea += new EventHandler(PageShowEditPopupMenu);
			notesView.PopupOutsideNoteArea += new EventHandler(PageShowNewPopupMenu);

			// A note added to or deleted from the context reloads the current node's list; the
			// folder events keep the shared folder list in step.
			dbContext.NoteAdded += new EventHandler<NoteEventArgs>(OnNoteAddedOrDeleted);
			dbContext.NoteDeleted += new EventHandler<NoteEventArgs>(OnNoteAddedOrDeleted);
			dbContext.FolderAdded += new EventHandler<FolderEventArgs>(OnFolderAdded);
			dbContext.FolderDeleted += new EventHandler<FolderEventArgs>(OnRemoveFolder);

			// Runs after the subscriptions, so the view has its folders before any navigation node
			// is chosen.
			ReloadData();
		}

		public void ReloadData()
		{
			LoadFolders();
		}

		/// <summary>
		/// A null navigation leaves the view unchanged.
		/// </summary>
		public override void LoadData(Navigation navigation)
		{
			if (navigation == null)
				return;

			// Pending changes are written before the list is rebuilt from the context's full note
			// set.
			mDbContext.SaveChanges();

			List<Note> notes = navigation.GetNotes(mDbContext.Notes.ToList());
			mNotesView.LoadNotes(new BindingList<Note>(notes));
			mAppView.SetNoteStatus(notes);

			// Stored only after a successful load; if anything above throws, Refresh keeps using
			// the previous node.
			mCurrentNavigation = navigation;
		}

		/// <summary>
		/// Opens a note prefilled by the navigation node in the editor; it is stored when saved.
		/// </summary>
		public void NewNote(Navigation navigation)
		{
			mNotesView.Add(navigation.NewNote());
		}

		public override void EditItem()
		{
			mNotesView.Edit();
		}

		public override void DeleteItem()
		{
			// Group rows give null entries.
			foreach (Note note in mNotesView.SelectedNotes)
			{
				if (note != null)
					mDbContext.DeleteNote(note);
			}

			// A single save follows all the deletions; it still runs when nothing is selected.
			mDbContext.SaveChanges();
		}

		public override void Refresh()
		{
			LoadData(mCurrentNavigation);
		}

		public override void Find()
		{
			mNotesView.Find();
		}

		public override void Group()
		{
			mNotesView.Group();
		}

		private void NewNoteEditSaved(object sender, NoteEditEventArgs args)
		{
			mDbContext.AddNote(args.Note);

			mDbContext.SaveChanges();
		}

		private void NoteEditSaved(object sender, NoteEditEventArgs args)
		{
			mDbContext.EditNote(args.Note);

			mDbContext.SaveChanges();
		}

		private void PageShowEditPopupMenu(object sender, EventArgs e)
		{
			mAppView.ShowItemEditPopupMenu();
		}

		private void PageShowNewPopupMenu(object sender, EventArgs e)
		{
			mAppView.ShowItemNewPopupMenu();
		}

		private void OnNoteAddedOrDeleted(object sender, NoteEventArgs args)
		{
			LoadData(mCurrentNavigation);
		}

		private void OnFolderAdded(object sender, FolderEventArgs args)
		{
			// BindingList raises a change notification, so the view sharing this list shows the
			// new folder without a reload.
			mFolders.Add(args.Folder);
		}

		private void OnRemoveFolder(object sender, FolderEventArgs args)
		{
			// BindingList.Remove returns false and changes nothing when the folder is not in the
			// list.
			mFolders.Remove(args.Folder);
		}
	}
}
