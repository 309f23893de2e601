/*
 * Builds and sends note sync requests and turns their JSON replies into event arguments. Each
 * public method first sets mArg, mDoParseResponse and mDoNotifyResponse, then issues the inherited
 * get or post with the session key in the query string. The private parse methods fill mArg from
 * the reply text, and the notify methods raise the matching event with it. All calls share these
 * fields, so each request overwrites the state of the one before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvonix.DesktopTodo.Sync
{
    public class RequestNote : Request
    {
        public event EventHandler<ResponseGetNotesEventArgs> GotNotes;
        public event EventHandler<ResponseGetDeletedNotesEventArgs> GotDeletedNotes;
        public event EventHandler<ResponseGetNotesEventArgs> NotesAdded;
        public event EventHandler<ResponseEventArgs> NoteEdited;
        public event EventHandler<ResponseEventArgs> NoteDeleted;

        public void GetNotes(Session session)
        {
            mArg = new ResponseGetNotesEventArgs();
            mDoParseResponse = DoParseGetNotesResponse;
            mDoNotifyResponse = DoNotifyGotNotes;

            get("get_notes.php?key=" + session.Key + "&last_edit=" + UnixDateTimeHelper.ToUnixTime(session.LastEditNote));
        }

        public void GetDeletedNotes(Session session)
        {
            mArg = new ResponseGetDeletedNotesEventArgs();
            mDoParseResponse = DoParseGetDeletedNotesResponse;
            mDoNotifyResponse = DoNotifyGotDeletedNotes;

            get("get_deleted_notes.php?key=" + session.Key + "&last_delete=" + UnixDateTimeHelper.ToUnixTime(session.LastDeleteNote));
        }

        public void AddNote(List<Note> notes, Session session)
        {
            mArg = new ResponseGetNotesEventArgs();
            mDoParseResponse = DoParseNotesResponse;
            mDoNotifyResponse = DoNotifyNotesAdded;

            // Builds a comma-separated list of JSON objects, one per note, with id written as JSON
            // null and folder as a bare value. Only the first 50 notes go out, so a list of 120
            // yields 50 objects and the other 70 are not sent.
            var sb = new StringBuilder();
            for (int i = 0; i < notes.Count; i++)
            {
                if (i >= 50)
                {
                    break;
                }
                Note note = notes[i];
                // The comma goes before every object except the first, so two notes give
                // {...},{...} with no outer brackets.
                if (sb.Length > 0) sb.Append(",");
                sb.Append("{\"id\": null, \"title\": \"" + EncodeText(note.Title) + "\", \"folder\": " + note.Folder + ", \"text\": \"" + EncodeText(note.Text) + "\"}");
            }

            // The note list travels in the query string and the body is empty.
            post("add_notes.php?key=" + session.Key + "&notes=" + sb, "");
        }

        public void EditNote(List<Note> notes, Session session)
        {
            mArg = new ResponseEventArgs();
            // No parser is set for edits or deletes, so handlers of these requests get only a
            // plain ResponseEventArgs.
            mDoParseResponse = null;
            mDoNotifyResponse = DoNotifyNoteEdited;

            var sb = new StringBuilder();
            for (int i = 0; i < notes.Count; i++)
            {
                if (i >= 50)
                {
                    break;
                }
                Note note = notes[i];
                if (sb.Length > 0) sb.Append(",");
                // Unlike AddNote, the note's Id is written as a quoted string.
                sb.Append("{\"id\": \"" + note.Id + "\", \"title\": \"" + EncodeText(note.Title) + "\", \"folder\": " + note.Folder + ", \"text\": \"" + EncodeText(note.Text) + "\"}");
            }

            post("edit_notes.php?key=" + session.Key + "&notes=" + sb, "");
        }

        public void DeleteNote(List<string> noteIds, Session session)
        {
            mArg = new ResponseEventArgs();
            mDoParseResponse = null;
            mDoNotifyResponse = DoNotifyNoteDeleted;

            var sb = new StringBuilder();
            for (int i = 0; i < noteIds.Count; i++)
            {
                if (i >= 50)
                {
                    break;
                }
                if (sb.Length > 0) sb.Append(",");
                // Only ids are sent, with the same 50-item cap as the add and edit batches.
                sb.Append("{\"id\": \"" + noteIds[i] + "\"}");
            }

            get("delete_notes.php?key=" + session.Key + "&notes=" + sb);
        }

        /// <summary>
        /// Expects a JSON array; element 0 is skipped and every later element is deserialized into
        /// a Note, so a three-element reply yields two notes. The list is replaced, not appended
        /// to.
        /// </summary>
        private void DoParseGetNotesResponse(string response)
        {
            var arg = mArg as ResponseGetNotesEventArgs;

            arg.Notes = new List<Note>();
            JArray reply = JArray.Parse(response);
            for (int i = 1; i < reply.Count; i++)
            {
                Note note = JsonConvert.DeserializeObject<Note>(reply[i].ToString());
                arg.Notes.Add(note);
            }
        }

        private void DoNotifyGotNotes()
        {
            // Raised only when a handler is attached; mArg is cast back to the type GetNotes
            // stored.
            if (GotNotes != null) GotNotes(this, mArg as ResponseGetNotesEventArgs);
        }

        /// <summary>
        /// Each array element must be an object with an id field, whose value is cast to string; an
        /// empty array gives an empty id list.
        /// </summary>
        private void DoParseGetDeletedNotesResponse(string response)
        {
            JArray reply = JArray.Parse(response);
            List<string> ids = new List<string>();
            for (int i = 0; i < reply.Count; i++) ids.Add((string)reply[i]["id"]);

            var arg = mArg as ResponseGetDeletedNotesEventArgs;
            arg.DeletedIds = ids;
        }

        private void DoNotifyGotDeletedNotes()
        {
            if (GotDeletedNotes != null) GotDeletedNotes(this, mArg as ResponseGetDeletedNotesEventArgs);
        }

        private void DoParseNotesResponse(string response)
        {
            var arg = mArg as ResponseGetNotesEventArgs;
            // Here the whole reply is the note list, with no leading element skipped as in
            // DoParseGetNotesResponse.
            arg.Notes = JsonConvert.DeserializeObject<List<Note>>(response);
        }

        private void DoNotifyNotesAdded()
        {
            if (NotesAdded != null) NotesAdded(this, mArg as ResponseGetNotesEventArgs);
        }

        private void DoNotifyNoteEdited()
        {
            if (NoteEdited != null) NoteEdited(this, mArg );
        }

        private void DoNotifyNoteDeleted()
        {
            if (NoteDeleted != null) NoteDeleted(this, mArg);
        }
    }
}
