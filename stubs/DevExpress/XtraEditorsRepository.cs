// Stands in for the DevExpress WinForms suite (DevExpress.XtraEditors.Repository), which no registry
// serves: a plain stand-in written from this project's callers. A repository item holds an editor's
// settings; it serves a standalone editor as its Properties (the editor applies the settings to its
// control) and a grid column as its ColumnEdit (the grid shows and edits cells with them).
namespace DevExpress.XtraEditors.Repository
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItem : Component, ISupportInitialize
    {
        private int mInitCount;

        public RepositoryItem()
        {
            AutoHeight = true;
        }

        /// <summary>Raised when a setting changes; the owning editor or grid applies it.</summary>
        internal event EventHandler PropertiesChanged;

        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        public void BeginInit()
        {
            mInitCount++;
        }

        public void EndInit()
        {
            if (mInitCount > 0) mInitCount--;
            if (mInitCount == 0) OnPropertiesChanged();
        }

        protected void OnPropertiesChanged()
        {
            if (mInitCount == 0 && PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private BorderStyles mBorderStyle;
        private bool mReadOnly;
        private bool mUseSystemPasswordChar;

        public BorderStyles BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; OnPropertiesChanged(); }
        }

        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; OnPropertiesChanged(); }
        }

        public bool UseSystemPasswordChar
        {
            get { return mUseSystemPasswordChar; }
            set { mUseSystemPasswordChar = value; OnPropertiesChanged(); }
        }

        /// <summary>Text shown for an empty value.</summary>
        public string NullText { get; set; }

        /// <summary>
        /// Unlike the other settings in this file, NullText, NullValuePrompt and
        /// NullValuePromptShowForEmptyValue raise no PropertiesChanged in this stub. An owner
        /// therefore learns of a change to them only when another setting changes or EndInit runs.
        /// DevExpress's setters notify the owner.
        /// </summary>
        public string NullValuePrompt { get; set; }

        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private ScrollBars mScrollBars = System.Windows.Forms.ScrollBars.Vertical;

        public ScrollBars ScrollBars
        {
            get { return mScrollBars; }
            set { mScrollBars = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection mButtons = new EditorButtonCollection();

        public EditorButtonCollection Buttons
        {
            get { return mButtons; }
        }

        public KeyShortcut CloseUpKey { get; set; }

        public PopupBorderStyles PopupBorderStyle { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string mCaption;

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; OnPropertiesChanged(); }
        }
    }

    /// <summary>
    /// The items of a combo box. Once an editor owns them they live in its ComboBox, so the list and
    /// the control never differ.
    /// </summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private IList mItems = new ArrayList();

        public int Count
        {
            get { return mItems.Count; }
        }

        public object this[int index]
        {
            get { return mItems[index]; }
        }

        public int Add(object item)
        {
            return mItems.Add(item);
        }

        public void AddRange(object[] items)
        {
            foreach (object item in items) mItems.Add(item);
        }

        public void Clear()
        {
            mItems.Clear();
        }

        public void Remove(object item)
        {
            mItems.Remove(item);
        }

        public int IndexOf(object item)
        {
            return mItems.IndexOf(item);
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Unlike DevExpress, where the collection keeps its own items, this stub hands its storage
        /// over to the given list. The items held so far are copied into the target after clearing
        /// it, and then mItems becomes that list, so later Add, Remove and Clear calls act on the
        /// target directly. For example, two items added before attaching end up as the only two
        /// entries of the target.
        /// </summary>
        internal void AttachTo(IList target)
        {
            target.Clear();
            foreach (object item in mItems) target.Add(item);
            mItems = target;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ComboBoxItemCollection mItems = new ComboBoxItemCollection();

        public ComboBoxItemCollection Items
        {
            get { return mItems; }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal mMinValue;
        private decimal mMaxValue;
        private bool mIsFloatValue = true;

        /// <summary>With MinValue, the range of the value; both 0 means no limit.</summary>
        public decimal MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; OnPropertiesChanged(); }
        }

        public decimal MinValue
        {
            get { return mMinValue; }
            set { mMinValue = value; OnPropertiesChanged(); }
        }

        public bool IsFloatValue
        {
            get { return mIsFloatValue; }
            set { mIsFloatValue = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        /// <summary>Stored only: the editor takes null through EditValue in any case.</summary>
        public DefaultBoolean AllowNullInput { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        private readonly RepositoryItemTimeEdit mCalendarTimeProperties = new RepositoryItemTimeEdit();
        private DateTime mMinValue = DateTime.MinValue;
        private object mNullDate;

        public event CustomDisplayTextEventHandler CustomDisplayText;

        public RepositoryItemTimeEdit CalendarTimeProperties
        {
            get { return mCalendarTimeProperties; }
        }

        public DateTime MinValue
        {
            get { return mMinValue; }
            set { mMinValue = value; OnPropertiesChanged(); }
        }

        /// <summary>The value that counts as no date; it shows as NullText.</summary>
        public object NullDate
        {
            get { return mNullDate; }
            set { mNullDate = value; OnPropertiesChanged(); }
        }

        internal bool IsNullDate(object value)
        {
            return value == null || (mNullDate != null && mNullDate.Equals(value));
        }

        /// <summary>The text for a value: NullText for the null date, else the short date, then
        /// CustomDisplayText may change it. Null is never passed to the handlers.</summary>
        internal string GetDisplayText(object sender, object value)
        {
            if (value == null) return NullText ?? "";
            string text = IsNullDate(value) ? (NullText ?? "")
                : value is DateTime ? ((DateTime)value).ToShortDateString() : value.ToString();
            if (CustomDisplayText != null)
            {
                CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(value, text);
                CustomDisplayText(sender, e);
                text = e.DisplayText;
            }
            return text ?? "";
        }
    }

    /// <summary>A drop-down list of the DataSource's items showing DisplayMember; the value is the
    /// chosen item's ValueMember.</summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private readonly LookUpColumnInfoCollection mColumns = new LookUpColumnInfoCollection();
        private object mDataSource;
        private string mDisplayMember = "";
        private string mValueMember = "";

        public LookUpColumnInfoCollection Columns
        {
            get { return mColumns; }
        }

        public object DataSource
        {
            get { return mDataSource; }
            set { mDataSource = value; OnPropertiesChanged(); }
        }

        public string DisplayMember
        {
            get { return mDisplayMember; }
            set { mDisplayMember = value ?? ""; OnPropertiesChanged(); }
        }

        public string ValueMember
        {
            get { return mValueMember; }
            set { mValueMember = value ?? ""; OnPropertiesChanged(); }
        }

        public bool ShowHeader { get; set; }

        internal IList GetItems()
        {
            IListSource source = mDataSource as IListSource;
            return source != null ? source.GetList() : mDataSource as IList;
        }

        internal object GetItemValue(object item)
        {
            return GetMember(item, mValueMember);
        }

        internal string GetItemText(object item)
        {
            object text = GetMember(item, mDisplayMember);
            return text == null ? "" : text.ToString();
        }

        /// <summary>The DisplayMember of the item whose ValueMember equals value; blank if none.</summary>
        internal string GetDisplayText(object value)
        {
            object item = FindItem(value);
            return item != null ? GetItemText(item) : (value == null ? NullText ?? "" : "");
        }

        internal object FindItem(object value)
        {
            IList items = GetItems();
            if (items == null || value == null) return null;
            foreach (object item in items)
            {
                object itemValue = GetItemValue(item);
                // This stub's own matching also accepts equal ToString texts. So a value of "5"
                // finds an item whose ValueMember is the int 5. The first match in list order
                // wins.
                if (Equals(itemValue, value) || (itemValue != null && itemValue.ToString() == value.ToString()))
                    return item;
            }
            return null;
        }

        private static object GetMember(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member)) return item;
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, true);
            return property != null ? property.GetValue(item) : null;
        }
    }

    /// <summary>
    /// A drop-down that shows PopupControl. Opening raises Popup; accepting raises QueryCloseUp,
    /// QueryResultValue and Closed; cancelling (Escape) raises Closed only.
    /// </summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupContainerEdit()
        {
            PopupFormSize = new Size(250, 150);
            PopupSizeable = true;
            ShowPopupCloseButton = true;
        }

        public event EventHandler Popup;

        public event CancelEventHandler QueryCloseUp;

        public event QueryResultValueEventHandler QueryResultValue;

        public event ClosedEventHandler Closed;

        public PopupContainerControl PopupControl { get; set; }

        public Size PopupFormSize { get; set; }

        public bool PopupSizeable { get; set; }

        public bool ShowPopupCloseButton { get; set; }

        internal void RaisePopup(object sender)
        {
            if (Popup != null) Popup(sender, EventArgs.Empty);
        }

        /// <summary>Asks whether the drop-down may close with its value accepted.</summary>
        internal bool RaiseQueryCloseUp(object sender)
        {
            CancelEventArgs e = new CancelEventArgs(false);
            if (QueryCloseUp != null) QueryCloseUp(sender, e);
            return !e.Cancel;
        }

        internal void RaiseQueryResultValue(object sender)
        {
            if (QueryResultValue != null) QueryResultValue(sender, new QueryResultValueEventArgs());
        }

        internal void RaiseClosed(object sender)
        {
            if (Closed != null) Closed(sender, new ClosedEventArgs());
        }
    }
}
