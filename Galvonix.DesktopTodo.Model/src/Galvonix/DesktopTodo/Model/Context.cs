/*
 * Defines a named context that tasks can point to by Id, with change notification on its name. The
 * shared None instance has Id "0", the same value a new Task holds in its Context property. Copy
 * transfers only the name, so the target keeps its own Id.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.Model
{
    public class Context : DesktopTodoObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared placeholder built once. CreateNone still returns a new, separate instance on
        /// every call.
        /// </summary>
        public static readonly Context None = CreateNone();

        public static Context CreateNone() {
            var None = new Context();
            None.Id = "0";
            None.Name = "None";
            return None;
        }
        
        public override string ToString() {
            return Name;
        }

        public void Copy(Context context) {
            Name = context.Name;
        }

        private string _name;
        [JsonProperty(PropertyName = "name")]
        public string Name {
            get { return _name; }
            set {
                // Uses an ordinal comparison, so only a change of characters or case raises
                // PropertyChanged. Re-assigning the same text raises nothing.
                if (String.Equals(_name, value, System.StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
