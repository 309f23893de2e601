/*
 * Defines a task that serializes to JSON, maps to an entity, and raises PropertyChanged for each
 * stored field and for the derived display and calendar properties that depend on it. Start and
 * due values are kept as separate date and time parts, combined into full date-times, and then
 * resolved into calendar start and end values. Any value equal to UnixEpoch counts as unset.
 * Changing a schedule or reminder value clears ReminderDismissed, so ReminderInfo produces a
 * reminder again. Repeat and Completed derive extra state: a repeat code gives the task a due
 * date, and completion is stored as a date.
 */
using Galvonix.DesktopTodo.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core.Objects.DataClasses;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.Services.Description;

namespace Galvonix.DesktopTodo.Model
{	
	public class Task : DesktopTodoObject, INotifyPropertyChanged
	{
        /// <summary>
        /// Placeholder task with Id "0", matching the "0" a new task holds in Parent.
        /// </summary>
        public static readonly Task None = CreateNone();

        /// <summary>
        /// Starts with the model's defaults: no folder, context or parent ("0"), Normal priority
        /// and every date at UnixEpoch, so a new task is open and undated.
        /// </summary>
        public Task() {
            Title = "";
            Note = "";
            Folder = "0";
            Context = "0";
            Parent = "0";
            Tag = "";
            Priority = 1;
            StartDate = UnixDateTimeHelper.UnixEpoch;
            StartTime = UnixDateTimeHelper.UnixEpoch;
            DueDate = UnixDateTimeHelper.UnixEpoch;
            DueTime = UnixDateTimeHelper.UnixEpoch;
            CompletionDate = UnixDateTimeHelper.UnixEpoch;
            Repeat = "";
        }

        public static Task CreateNone() {
            var None = new Task();
            None.Id = "0";
            None.Title = "None";
            return None;
        }

        public override string ToString() {
            return Title;
        }

        /// <summary>
        /// Copies every stored value except Id and ReminderDismissed, so a copy keeps its own
        /// identity. A null source changes nothing. DueDate is copied before Repeat. If the source
        /// has a repeat code but an unset due date, the Repeat setter gives the target DueDate =
        /// DateTime.Now. The source already holds repeat codes such as "rw", which are not
        /// dictionary keys, so they are stored unchanged.
        /// </summary>
        public void Copy(Task task) {
            if (task != null) {
                Title = task.Title;
                Folder = task.Folder;
                Context = task.Context;
                Priority = task.Priority;
                Status = task.Status;
                Tag = task.Tag;
                Parent = task.Parent;
                Children = task.Children;
                StartDate = task.StartDate;
                StartTime = task.StartTime;
                DueDate = task.DueDate;
                DueTime = task.DueTime;
                Reminder = task.Reminder;
                CompletionDate = task.CompletionDate;
                Repeat = task.Repeat;
                Note = task.Note;
            }
        }

        /// <summary>
        /// The new task's constructor gives it a fresh GUID Id, and Copy leaves that Id alone, so a
        /// clone is a separate entity with the same content.
        /// </summary>
        public Task Clone() {
            var task = new Task();
            task.Copy(this);
            return task;
        }

        private string _title;
        [JsonProperty(PropertyName = "title")]
        public string Title {
            get { return _title; }
			set {
                if (String.Equals(_title, value, System.StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged("Title");
            }
		}
		
		private string _note;
        /// <summary>
        /// Marked for Entity Framework as an unbounded ntext column.
        /// </summary>
        [Column(TypeName = "ntext")]
        [MaxLength]
        [JsonProperty(PropertyName = "note")]
        public string Note {	
			get { return _note; }
			set {
                if (String.Equals(_note, value, System.StringComparison.Ordinal))
                    return;
                // The stored text is the assigned value after passing through Util.DecodeNewLine.
                // The equality check above compares the incoming, undecoded value.
                _note = Util.Util.DecodeNewLine(value);
                OnPropertyChanged("Note");
            }
		}
		
		private string _folder;
        [JsonProperty(PropertyName = "folder")]
        [DefaultValue("0")]
        public string Folder {
			get { return _folder; }
			set {
                if (String.Equals(_folder, value, System.StringComparison.Ordinal))
                    return;
                _folder = value;
                OnPropertyChanged("Folder");
            }
		}
		
		private string _context;
        [JsonProperty(PropertyName = "context")]
        [DefaultValue("0")]
        public string Context {
			get { return _context; }
			set {
                if (String.Equals(_context, value, System.StringComparison.Ordinal))
                    return;
                _context = value;
				OnPropertyChanged("Context");
			}
		}
		
		private int _priority;
		/// <summary>
		/// Priority is 0, 1 or 2. Setting it also notifies PriorityString, so bound text labels
		/// refresh.
		/// </summary>
		[DefaultValue(1)]
        [JsonProperty(PropertyName = "priority")]
        public int Priority {
			get { return _priority; }
			set {
                if (_priority == value)
                    return;
                _priority = value;
                OnPropertyChanged("Priority");
                OnPropertyChanged("PriorityString");
            }
        }

        /// <summary>
        /// Maps each priority number to its display name. The reverse lookup in PriorityString goes
        /// by value.
        /// </summary>
        private static Dictionary<int, string> _priorityDictionary = new Dictionary<int, string>()
        {
            { 0, "High" },
            { 1, "Normal" },
            { 2, "Low" },
        };

        [NotMapped]
        [JsonIgnore]
        public string PriorityString {
            // Throws KeyNotFoundException if Priority is outside 0–2.
            get { return _priorityDictionary[Priority]; }
            set {
                if (String.Equals(PriorityString, value, StringComparison.Ordinal))
                    return;
                // An unknown name finds no pair. FirstOrDefault then returns the default pair,
                // whose Key is 0, so for example "Urgent" sets Priority to 0 (High).
                Priority = _priorityDictionary.FirstOrDefault(x => x.Value == value).Key;
                OnPropertyChanged("PriorityString");
            }
        }
		
		private int _status;
		[DefaultValue(0)]
        [JsonProperty(PropertyName = "status")]
        public int Status {
			get { return _status; }
			set {
                if (_status == value)
                    return;
                _status = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("StatusString");
            }
        }

        private static Dictionary<int, string> _statusDictionary = new Dictionary<int, string>()
        {
            { 0, "Not Started" },
            { 1, "In Progress" },
            { 2, "On Hold" },
            { 3, "Completed" },
            { 4, "Cancelled" },
        };

        [NotMapped]
        [JsonIgnore]
        public string StatusString {
            // Status must be 0–4 (Not Started to Cancelled), or this lookup throws
            // KeyNotFoundException.
            get { return _statusDictionary[Status]; }
            set {
                if (String.Equals(StatusString, value, StringComparison.Ordinal))
                    return;
                // As with priority, an unknown name falls back to key 0, here "Not Started".
                Status = _statusDictionary.FirstOrDefault(x => x.Value == value).Key;
                OnPropertyChanged("StatusString");
            }
        }
		
		private string _tag;
        [JsonProperty(PropertyName = "tag")]
        public string Tag {
			get { return _tag; }
			set {
                if (String.Equals(_tag, value, System.StringComparison.Ordinal))
                    return;
                _tag = value;
                OnPropertyChanged("Tag");
            }
		}

		private string _parent;
        [JsonProperty(PropertyName = "parent")]
        [DefaultValue("0")]
        public string Parent {
			get { return _parent; }
			set {
                if (String.Equals(_parent, value, System.StringComparison.Ordinal))
                    return;
                _parent = value;
                OnPropertyChanged("Parent");
            }
		}

        private int _children;
        [JsonProperty(PropertyName = "children")]
        [DefaultValue(0)]
        public int Children {
            get { return _children; }
            set {
                if (_children == value)
                    return;
                _children = value;
                OnPropertyChanged("Children");
            }
        }

        /// <summary>
        /// Both calendar values depend on this date, so both are notified. The same applies to
        /// StartTime, DueDate and DueTime.
        /// </summary>
        private DateTime _startDate;
        [JsonProperty(PropertyName = "startdate")]
        [DefaultValue("0")]        
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime StartDate {
            get { return _startDate; }
            set {
                if (DateTime.Equals(_startDate, value))
                    return;
                _startDate = value;
                OnPropertyChanged("StartDate");
                OnPropertyChanged("StartDateTime");
                OnPropertyChanged("StartDateTimeString");
                OnPropertyChanged("StartCalendar");
                OnPropertyChanged("EndCalendar");
                // A changed schedule re-arms a reminder the user had dismissed.
                ReminderDismissed = false;
            }
		}
		
		private DateTime _startTime;
        [JsonProperty(PropertyName = "starttime")]
        [DefaultValue("0")]        
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime StartTime {
			get { return _startTime; }
			set {
                if (DateTime.Equals(_startTime, value))
                    return;
                _startTime = value;
                OnPropertyChanged("StartTime");
                OnPropertyChanged("StartDateTime");
                OnPropertyChanged("StartDateTimeString");
                OnPropertyChanged("StartCalendar");
                OnPropertyChanged("EndCalendar");
                ReminderDismissed = false;
            }
		}

        [NotMapped]
        [JsonIgnore]
        public DateTime StartDateTime {
            // Takes the day from StartDate and the clock time from StartTime. For example,
            // StartDate at 14:30 on some day plus StartTime at 09:00 gives 09:00 on that day.
            get { return StartDate.Date.Add(StartTime.TimeOfDay); }
        }

        [NotMapped]
        [JsonIgnore]
        public string StartDateTimeString {
            get { return Util.DateTimeUtil.GetDisplayString(StartDate, StartTime); }
            // Stores nothing. It only raises a notification when the text differs, so bindings
            // re-read the string built from StartDate and StartTime.
            set {
                if (String.Equals(StartDateTimeString, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanged("StartDateTimeString");
            }
        }

        private DateTime _dueDate;
        [JsonProperty(PropertyName = "duedate")]
        [DefaultValue("0")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime DueDate {
            get { return _dueDate; }
            set {
                if (DateTime.Equals(_dueDate, value))
                    return;
                _dueDate = value;
                OnPropertyChanged("DueDate");
                OnPropertyChanged("DueDateTime");
                OnPropertyChanged("DueDateTimeString");
                OnPropertyChanged("StartCalendar");
                OnPropertyChanged("EndCalendar");
                ReminderDismissed = false;
            }
        }
        
        private DateTime _dueTime;
        [JsonProperty(PropertyName = "duetime")]
        [DefaultValue("0")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime DueTime {
            get { return _dueTime; }
            set {
                if (DateTime.Equals(_dueTime, value))
                    return;
                _dueTime = value;
                OnPropertyChanged("DueTime");
                OnPropertyChanged("DueDateTime");
                OnPropertyChanged("DueDateTimeString");
                OnPropertyChanged("StartCalendar");
                OnPropertyChanged("EndCalendar");
                ReminderDismissed = false;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime DueDateTime {
            get { return DueDate.Date.Add(DueTime.TimeOfDay); }
        }

        [NotMapped]
        [JsonIgnore]
        public string DueDateTimeString {
            // Display text comes from DueDate and DueTime, and the setter only raises a
            // notification, the same as StartDateTimeString.
            get { return Util.DateTimeUtil.GetDisplayString(DueDate, DueTime); }
            set {
                if (String.Equals(DueDateTimeString, value, StringComparison.Ordinal))
                    return;
                OnPropertyChanged("DueDateTimeString");
            }
        }


		private int _remind;
        [JsonProperty(PropertyName = "remind")]
        [DefaultValue(0)]
        public int Reminder {
            get { return _remind; }
			set {
                if (_remind == value)
                    return;
                _remind = value;
                OnPropertyChanged("Reminder");
                OnPropertyChanged("ReminderInfo");
                ReminderDismissed = false;
            }
		}

        private bool _reminderDismissed;
        /// <summary>
        /// Has no JsonIgnore or NotMapped attribute, unlike the derived properties. Every schedule
        /// or Reminder change sets it back to false.
        /// </summary>
        public bool ReminderDismissed {
            get { return _reminderDismissed; }
            set {
                if (_reminderDismissed == value)
                    return;
                _reminderDismissed = value;
                OnPropertyChanged("ReminderDismissed");
                OnPropertyChanged("ReminderInfo");
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string ReminderInfo {
            // Returns an XML fragment without a declaration. It is either an empty root element or
            // a root holding one reminder element with a "datetime" attribute.
            get { 
                using(var sw = new StringWriter())
                {
                    var settings = new System.Xml.XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    // Fires relative to the start when a start date-time is set. Otherwise it uses
                    // the due date-time.
                    var dt = StartDateTime > UnixDateTimeHelper.UnixEpoch ? StartDateTime : DueDateTime;
                    using (var xw = System.Xml.XmlWriter.Create(sw, settings))
                    {
                        xw.WriteStartElement("root");
                        // No reminder element when the task is completed, has no date later than
                        // UnixEpoch, has Reminder 0 or less, or was dismissed.
                        if (!Completed && dt > UnixDateTimeHelper.UnixEpoch && Reminder > 0 && !ReminderDismissed) {
                            // For example, a start of 09:00 with Reminder 15 gives a datetime
                            // attribute of 08:45 on the same day, formatted with milliseconds.
                            var remindDate = dt - TimeSpan.FromMinutes(Reminder);
                            xw.WriteStartElement("reminder");
                            xw.WriteAttributeString("datetime", remindDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();
                    }
                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// The constructor sets it to UnixEpoch; Completed is false only while this date equals
        /// UnixEpoch.
        /// </summary>
        private DateTime _completionDate = new DateTime();
        [JsonProperty(PropertyName = "completed")]
        [DefaultValue("0")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime CompletionDate {
            // Returns only the date part, so Completed compares the date with UnixEpoch even when
            // a time was stored.
            get { return _completionDate.Date; }
            set {
                if (DateTime.Equals(_completionDate, value))
                    return;
                _completionDate = value;
                OnPropertyChanged("CompletionDate");
                OnPropertyChanged("Completed");
                OnPropertyChanged("StartCalendar");
            }
		}

        /// <summary>
        /// Instance field mapping case-insensitive repeat names to the short codes that Repeat
        /// stores. "none" maps to the empty string.
        /// </summary>
        private Dictionary<string, string> repeatDictionary = new Dictionary<string, string>()
        {
            { "none", "" },
            { "daily", "rd" },
            { "weekly", "rw" },
            { "biweekly", "r2w" },
            { "monthly", "rm" },
            { "bimonthly", "r2m" },
            { "yearly", "ry" },
        };
		
		private string _repeat;
		[JsonProperty(PropertyName = "repeat")]
		public string Repeat { 
			get { return _repeat;}	
			set { 
                if (String.Equals(_repeat, value, StringComparison.Ordinal))
                    return;
                // A null value becomes key "", which is not in the dictionary, so null is stored
                // as is.
                var key = value == null ? "" : value.ToLower();
                // For example, "Weekly" becomes key "weekly" and stores "rw". Text that is not a
                // known name, including a code such as "r2m", is stored unchanged.
                _repeat = repeatDictionary.ContainsKey(key) ? repeatDictionary[key] : value;
                OnPropertyChanged("Repeat");
                // A repeating task needs an anchor, so an unset DueDate becomes the current
                // date-time. This runs through the DueDate setter and raises its notifications.
                if (_repeat != "" && DueDate == UnixDateTimeHelper.UnixEpoch)
                    DueDate = DateTime.Now;
            }
		}
		
        [NotMapped]
        [JsonIgnore]
		public bool Completed {
            // True once any completion date other than UnixEpoch is stored.
            get { return CompletionDate != UnixDateTimeHelper.UnixEpoch; }
            set {
                if (Completed == value)
                    return;
                // Marking the task complete stamps the current time, and clearing it resets the
                // date to UnixEpoch. The CompletionDate setter raises notifications as well.
                CompletionDate = value ? DateTime.Now : UnixDateTimeHelper.UnixEpoch;
                OnPropertyChanged("Completed");
                OnPropertyChanged("CompletionDate");
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool AllDay { 
			get {
                // True only when start and end resolve to the same instant at midnight. For
                // example, a task with only a due date and a midnight DueTime has both values
                // equal to DueDateTime, with TimeOfDay zero.
                if (StartCalendar == EndCalendar)
                    return StartCalendar.TimeOfDay == TimeSpan.Zero;
                else
                    return false;
			}
		}

        [NotMapped]
        [JsonIgnore]
        public DateTime StartCalendar {
            get {
                // Falls back to the due date-time when no start is set. If neither is set, this
                // returns the unset due value.
                return StartDateTime > UnixDateTimeHelper.UnixEpoch ? StartDateTime : DueDateTime;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime EndCalendar {
            get {
                // Mirror of StartCalendar: it uses the due date-time and falls back to the start
                // date-time when no due is set.
                return DueDateTime > UnixDateTimeHelper.UnixEpoch ? DueDateTime : StartDateTime;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when there are subscribers. Setters call it once for each affected
        /// property name, including derived ones.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
