/*
 * Models a note with a title, a folder id and text, and raises PropertyChanged on each real change
 * to any of them. Assigned text is passed through Util.DecodeNewLine before it is stored. Folder
 * defaults to "0", the Id of Folder.None. JsonProperty attributes bind the fields to JSON keys,
 * and the schema attributes mark Text as an ntext column with no fixed maximum length.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Galvonix.DesktopTodo.Model
{
    public class Note : DesktopTodoObject, INotifyPropertyChanged
    {
        public Note()
        {
            // _text is set first so the Text setter compares against "" rather than null.
            // Assigning "" below then matches, returns early and raises no event.
            _text = "";
            Title = "";
            // "0" is Folder.None's Id, so a new note belongs to no folder.
            Folder = "0";
            Text = "";
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Goes through the setters, so each field that differs raises PropertyChanged and the text
        /// is decoded again.
        /// </summary>
        public void Copy(Note note)
        {
            Title = note.Title;
            Folder = note.Folder;
            Text = note.Text;
        }

        private string _title;
        [JsonProperty("title")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _folder;
        [JsonProperty("folder")]
        [DefaultValue("0")]
        public string Folder
        {
            get
            {
                return _folder;
            }
            set
            {
                if (string.Equals(_folder, value, StringComparison.Ordinal))
                    return;

                _folder = value;
                OnPropertyChanged("Folder");
            }
        }

        private string _text;
        [JsonProperty("text")]
        [MaxLength]
        [Column(TypeName = "ntext")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // The raw value is compared before decoding. Input that differs from the stored
                // text but decodes to the same string is still assigned and still raises the
                // event.
                if (string.Equals(_text, value, StringComparison.Ordinal))
                    return;

                _text = Util.Util.DecodeNewLine(value);
                OnPropertyChanged("Text");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
