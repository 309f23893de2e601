/*
 * Models a named folder that raises PropertyChanged only when its name really changes, so bound
 * views refresh on real edits alone. A shared None instance with Id "0" stands for no folder and
 * matches Note's default Folder value.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Galvonix.DesktopTodo.Model
{
    public class Folder : DesktopTodoObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Built once and shared by every reference, so renaming it changes it everywhere.
        /// </summary>
        public static readonly Folder None = CreateNone();

        public static Folder CreateNone()
        {
            var folder = new Folder();
            folder.Id = "0";
            folder.Name = "(None)";
            return folder;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Copies only Name, going through the setter; Id is left untouched.
        /// </summary>
        public void Copy(Folder folder)
        {
            Name = folder.Name;
        }

        private string _name;
        [JsonProperty("name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Ordinal comparison treats a case-only change as a change, which raises the
                // event.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged("Name");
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
