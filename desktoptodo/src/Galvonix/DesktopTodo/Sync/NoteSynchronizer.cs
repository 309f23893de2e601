/*
 * Synchronizes notes with the server through a chain of asynchronous requests in which each
 * response handler starts the next step. The steps are: send new notes, send deleted ids, fetch
 * all server notes, fetch the ids the server reports as deleted, send edited notes, then raise
 * NoteSyncDone. New, deleted and edited notes go out as whole lists, and the server fetch always
 * runs. The inherited lists are consumed from their heads as responses confirm them, and a failed
 * response stops the chain and reports the error with the changes gathered so far.
 */
using System;
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.Sync
{
    public class NoteSynchronizer : Synchronizer<Note>
    {
        public event EventHandler<NoteSyncEventArgs> NoteSyncDone;

        private RequestNote mRequestNote;

        private List<Note> mNotesToSync;

        private List<Note> mNotesAdded;

        private List<Note> mNotesDeleted;

        public NoteSynchronizer()
        {
            mRequestNote = new RequestNote();

            mNotesAdded = new List<Note>();
            mNotesDeleted = new List<Note>();

            mRequestNote.GotNotes += mRequestNote_GotNotes;
            mRequestNote.GotDeletedNotes += new EventHandler<ResponseGetDeletedNotesEventArgs>(mRequestNote_GotDeletedNotes);
            mRequestNote.NotesAdded += new EventHandler<ResponseGetNotesEventArgs>(mRequestNote_NotesAdded);
            mRequestNote.NoteDeleted += new EventHandler<ResponseEventArgs>(mRequestNote_NoteDeleted);
            mRequestNote.NoteEdited += new EventHandler<ResponseEventArgs>(mRequestNote_NoteEdited);
        }

        /// <summary>
        /// The notes list belongs to the caller and is changed in place; the added and deleted
        /// lists are reused across runs and handed to subscribers by DoneSyncing.
        /// </summary>
        public void Sync(List<Note> notes)
        {
            mNotesToSync = notes;
            mNotesAdded.Clear();
            mNotesDeleted.Clear();
            DoAddNotes();
        }

        #region Events
        
        private void mRequestNote_GotNotes(object sender, ResponseGetNotesEventArgs e)
       {
            if (e.Error == null)
            {
                List<Note> notes = e.Notes;
                for (int i = 0; i < notes.Count; i++)
                {
                    Note serverNote = notes[i];
                    Note localNote = mNotesToSync.Find(x => x.Id == serverNote.Id);

                    // A server note is either new here and gets added, or it overwrites the local
                    // copy and leaves mDirtyObjects, so the server's version wins over a local
                    // edit of the same note.
                    if (localNote == null)
                    {
                        mNotesToSync.Add(serverNote);
                        mNotesAdded.Add(serverNote);
                    }
                    else
                    {
                        localNote.Copy(serverNote);
                        mDirtyObjects.Remove(localNote);
                    }

                }
                DoGetDeletedNotes();
            }
            else
            { 
                DoneSyncing(e.Error);
            }
        }

        private void mRequestNote_GotDeletedNotes(object sender, ResponseGetDeletedNotesEventArgs e)
        {
 	        if (e.Error == null)
            {
                // Ids the server reports as deleted that match no local note are ignored.
                foreach (var deletedId in e.DeletedIds)
                {
                    Note serverNote = mNotesToSync.Find(x => x.Id == deletedId);
                    if (serverNote != null)
                    {
                        mNotesToSync.Remove(serverNote);
                        mNotesDeleted.Add(serverNote);
                    }
                }
               
                DoEditNotes();
            }
            else
            {
                DoneSyncing(e.Error);
            }
        }

        private void mRequestNote_NotesAdded(object sender, ResponseGetNotesEventArgs e)
        {
            if (e.Error == null)
            {           
                List<Note> addedNotes = e.Notes; 
                // Server copies are paired with mNewObjects by position, always taking index 0 of
                // both, so length is read once before the loop shrinks addedNotes. If the server
                // returns fewer notes than were sent, the unmatched new notes stay queued and
                // DoAddNotes sends them again.
                int length = addedNotes.Count;
                for (int i = 0; i < length; i++)
                {
                    mNotesToSync.Remove(mNewObjects[0]); // remove local object
                    mNotesToSync.Add(addedNotes[0]); // put server copy instead
                    // The local note is reported as deleted and its server copy as added, so
                    // subscribers can replace one with the other.
                    mNotesDeleted.Add(mNewObjects[0]);
                    mNotesAdded.Add(addedNotes[0]);
                    mNewObjects.RemoveAt(0);
                    addedNotes.RemoveAt(0);
                }
               
                DoAddNotes();
            }
            else
            {
                DoneSyncing(e.Error);
            }
        }

        private void mRequestNote_NoteDeleted(object sender, ResponseEventArgs e)
        {
            if (e.Error == null)
            {
                // Drops at most the first 50 ids and calls DoDeleteNotes again until none are
                // left; for example, 120 ids leave 70, then 20, then 0.
                mDeletedIds.RemoveRange(0, mDeletedIds.Count < 50 ? mDeletedIds.Count : 50);
                DoDeleteNotes();
            }
            else
            {
                DoneSyncing(e.Error);
            }
        }

        private void mRequestNote_NoteEdited(object sender, ResponseEventArgs e)
        {
            if (e.Error == null)
            {
                // Dirty notes are trimmed from the head by up to 50 in the same way as deletions,
                // repeating until none remain and DoneSyncing runs.
                mDirtyObjects.RemoveRange(0, mDirtyObjects.Count < 50 ? mDirtyObjects.Count : 50);
                DoEditNotes();
            }
            else
            {
                DoneSyncing(e.Error);
            }
        }

        #endregion

        #region Helper methods

        private void DoAddNotes()
        {
            if (mNewObjects.Count > 0)
                mRequestNote.AddNote(mNewObjects, Session.CurrentSession());
            else
                DoDeleteNotes();
        }

        private void DoDeleteNotes()
        {
            if (mDeletedIds.Count > 0)
                mRequestNote.DeleteNote(mDeletedIds, Session.CurrentSession());
            else
                DoGetNotes();
        }

        private void DoGetNotes()
        {
            mRequestNote.GetNotes(Session.CurrentSession());
        }

        private void DoGetDeletedNotes()
        {
            mRequestNote.GetDeletedNotes(Session.CurrentSession());
        }

        private void DoEditNotes()
        {
            if (mDirtyObjects.Count > 0)
                mRequestNote.EditNote(mDirtyObjects, Session.CurrentSession());
            else
                DoneSyncing(null);
        }

        /// <summary>
        /// Error is null only when DoEditNotes found nothing left to edit.
        /// </summary>
        private void DoneSyncing(Exception e)
        {
            NoteSyncEventArgs result = new NoteSyncEventArgs{NotesAdded = mNotesAdded, NotesDeleted = mNotesDeleted};
            result.Error = e;
            if (NoteSyncDone != null)
                NoteSyncDone(this, result);
        }

        #endregion
    }
}
