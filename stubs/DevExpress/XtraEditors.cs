// Stands in for the DevExpress WinForms suite (the editors of DevExpress.XtraEditors), which no
// registry serves: a plain stand-in on the nearest System.Windows.Forms controls, written from this
// project's callers. Each editor's Properties is a repository item whose settings the editor applies
// to its control; borders and buttons are stored and otherwise ignored.
namespace DevExpress.XtraEditors
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    #region Text editors

    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit mProperties;

        public TextEdit()
        {
            mProperties = CreateProperties();
            mProperties.PropertiesChanged += (s, e) => ApplyProperties();
        }

        public RepositoryItemTextEdit Properties
        {
            get { return mProperties; }
        }

        /// <summary>The text; null clears it.</summary>
        public object EditValue
        {
            // The value comes back as a string, and as "" after null was set; the DevExpress
            // TextEdit returns the object that was assigned, null included.
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }

        public IStyleController StyleController { get; set; }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        protected virtual void ApplyProperties()
        {
            ReadOnly = mProperties.ReadOnly;
            UseSystemPasswordChar = mProperties.UseSystemPasswordChar;
            BorderStyle = mProperties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                : mProperties.BorderStyle == BorderStyles.Default ? System.Windows.Forms.BorderStyle.Fixed3D
                : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = Properties.ScrollBars;
        }

        public new RepositoryItemMemoEdit Properties
        {
            get { return (RepositoryItemMemoEdit)base.Properties; }
        }

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemMemoEdit();
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            ScrollBars = Properties.ScrollBars;
        }
    }

    /// <summary>A read-only link-styled text box.</summary>
    public class HyperLinkEdit : TextEdit
    {
        /// <summary>
        /// This control opens nothing when clicked, so it only looks like a link; the DevExpress
        /// HyperLinkEdit opens its link on a click and raises OpenLink first.
        /// </summary>
        public HyperLinkEdit()
        {
            ForeColor = Color.Blue;
            Font = new Font(Font, FontStyle.Underline);
        }

        public new RepositoryItemHyperLinkEdit Properties
        {
            get { return (RepositoryItemHyperLinkEdit)base.Properties; }
        }

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemHyperLinkEdit();
        }
    }

    #endregion

    #region Choice editors

    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit mProperties = new RepositoryItemCheckEdit();
        private SuperToolTip mSuperTip;
        private ToolTip mToolTip;

        public CheckEdit()
        {
            mProperties.PropertiesChanged += (s, e) => Text = mProperties.Caption ?? "";
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return mProperties; }
        }

        /// <summary>Checked as a bool; null unchecks.</summary>
        public object EditValue
        {
            get { return Checked; }
            set { Checked = value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>Shown as a plain tool tip.</summary>
        public SuperToolTip SuperTip
        {
            get { return mSuperTip; }
            set
            {
                mSuperTip = value;
                if (mToolTip == null) mToolTip = new ToolTip();
                mToolTip.SetToolTip(this, value == null ? null : value.ToString());
            }
        }

        public IStyleController StyleController { get; set; }
    }

    /// <summary>A drop-down list of Properties.Items; EditValue is the chosen item or null.</summary>
    public class ComboBoxEdit : ComboBox
    {
        private readonly RepositoryItemComboBox mProperties = new RepositoryItemComboBox();

        public ComboBoxEdit()
        {
            // Only entries of Items can be chosen here, and a value that is not in Items clears
            // the selection. The DevExpress ComboBoxEdit lets the user type free text by default
            // and keeps an EditValue that is not in its Items.
            DropDownStyle = ComboBoxStyle.DropDownList;
            mProperties.Items.AttachTo(Items);
        }

        public RepositoryItemComboBox Properties
        {
            get { return mProperties; }
        }

        public object EditValue
        {
            get { return SelectedItem; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }

        public IStyleController StyleController { get; set; }
    }

    /// <summary>A drop-down list of Properties.DataSource showing DisplayMember; EditValue is the
    /// chosen item's ValueMember or null. The list follows the source's changes; the items are
    /// copied, so editors sharing a source do not share a position.</summary>
    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItemLookUpEdit mProperties = new RepositoryItemLookUpEdit();
        private IBindingList mSource;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            mProperties.PropertiesChanged += (s, e) => LoadItems();
        }

        public RepositoryItemLookUpEdit Properties
        {
            get { return mProperties; }
        }

        public object EditValue
        {
            get
            {
                LookUpItem item = SelectedItem as LookUpItem;
                return item == null ? null : item.Value;
            }
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count && value != null; i++)
                    if (Equals(((LookUpItem)Items[i]).Value, value)) index = i;
                SelectedIndex = index;
            }
        }

        private void LoadItems()
        {
            object value = EditValue;
            if (mSource != null) mSource.ListChanged -= OnSourceChanged;
            System.Collections.IList items = mProperties.GetItems();
            mSource = items as IBindingList;
            if (mSource != null) mSource.ListChanged += OnSourceChanged;
            BeginUpdate();
            Items.Clear();
            if (items != null)
                foreach (object item in items) Items.Add(new LookUpItem(mProperties.GetItemValue(item), mProperties.GetItemText(item)));
            EndUpdate();
            EditValue = value;
        }

        private void OnSourceChanged(object sender, ListChangedEventArgs e)
        {
            LoadItems();
        }

        private class LookUpItem
        {
            public readonly object Value;
            private readonly string mText;

            public LookUpItem(object value, string text)
            {
                Value = value;
                mText = text;
            }

            public override string ToString()
            {
                return mText;
            }
        }
    }

    #endregion

    #region Number and date editors

    /// <summary>A NumericUpDown whose range is Properties.MinValue..MaxValue (no limit while both
    /// are 0); values outside it are clamped, not refused.</summary>
    public class SpinEdit : NumericUpDown
    {
        private readonly RepositoryItemSpinEdit mProperties = new RepositoryItemSpinEdit();

        public SpinEdit()
        {
            mProperties.PropertiesChanged += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties
        {
            get { return mProperties; }
        }

        public object EditValue
        {
            get { return Value; }
            // Here null becomes 0, so EditValue never reads back as null; the DevExpress SpinEdit
            // keeps a null EditValue and shows an empty box.
            set { Value = value == null ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        }

        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Min(Maximum, Math.Max(Minimum, value)); }
        }

        public IStyleController StyleController { get; set; }

        private void ApplyProperties()
        {
            bool limited = mProperties.MinValue != mProperties.MaxValue;
            Minimum = decimal.MinValue;
            Maximum = limited ? mProperties.MaxValue : decimal.MaxValue;
            Minimum = limited ? mProperties.MinValue : decimal.MinValue;
            DecimalPlaces = mProperties.IsFloatValue ? 2 : 0;
        }
    }

    /// <summary>
    /// A DateTimePicker that always holds a DateTime. It shows Properties.NullText for NullDate and
    /// otherwise the short date as CustomDisplayText makes it; dates are picked from the calendar.
    /// </summary>
    public class DateEdit : DateTimePicker
    {
        private readonly RepositoryItemDateEdit mProperties = new RepositoryItemDateEdit();

        public DateEdit()
        {
            Format = DateTimePickerFormat.Custom;
            mProperties.PropertiesChanged += (s, e) => ApplyProperties();
            UpdateDisplayText();
        }

        public event CustomDisplayTextEventHandler CustomDisplayText
        {
            add { mProperties.CustomDisplayText += value; UpdateDisplayText(); }
            remove { mProperties.CustomDisplayText -= value; }
        }

        /// <summary>Raised before the calendar opens; the handler may change the value.</summary>
        public event CancelEventHandler QueryPopUp;

        public RepositoryItemDateEdit Properties
        {
            get { return mProperties; }
        }

        /// <summary>The date; null sets the null date.</summary>
        public object EditValue
        {
            // In this stub the value is always a DateTime: null is stored as NullDate, or as
            // MinDate when NullDate is not a DateTime. The DevExpress DateEdit returns null after
            // null was set.
            get { return Value; }
            set
            {
                object date = value ?? mProperties.NullDate;
                Value = date is DateTime ? Clamp((DateTime)date, MinDate, MaxDate) : MinDate;
                UpdateDisplayText();
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            UpdateDisplayText();
            base.OnValueChanged(eventargs);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any left click raises QueryPopUp here, wherever it lands on the control; DevExpress
            // raises QueryPopUp only when the popup is about to open.
            if (e.Button == MouseButtons.Left && !RaiseQueryPopUp()) return;
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) && !RaiseQueryPopUp())
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private bool RaiseQueryPopUp()
        {
            CancelEventArgs e = new CancelEventArgs(false);
            if (QueryPopUp != null) QueryPopUp(this, e);
            return !e.Cancel;
        }

        private void ApplyProperties()
        {
            DateTime min = Clamp(mProperties.MinValue, DateTimePicker.MinimumDateTime, MaxDate);
            if (MinDate != min) MinDate = min;
            UpdateDisplayText();
        }

        private void UpdateDisplayText()
        {
            CustomFormat = Literal(mProperties.GetDisplayText(this, Value));
        }

        internal static string Literal(string text)
        {
            return "'" + (text ?? "").Replace("'", "''") + "'";
        }

        internal static DateTime Clamp(DateTime value, DateTime min, DateTime max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    /// <summary>
    /// A time spinner whose EditValue is a DateTime or null; null shows Properties.NullText.
    /// </summary>
    public class TimeEdit : DateTimePicker
    {
        private readonly RepositoryItemTimeEdit mProperties = new RepositoryItemTimeEdit();
        private object mEditValue;
        private bool mSetting;

        public TimeEdit()
        {
            Format = DateTimePickerFormat.Custom;
            ShowUpDown = true;
            mProperties.PropertiesChanged += (s, e) => UpdateDisplayText();
            UpdateDisplayText();
        }

        /// <summary>Raised when the user starts to change the time; the handler may set a value.</summary>
        public event CancelEventHandler QueryPopUp;

        public RepositoryItemTimeEdit Properties
        {
            get { return mProperties; }
        }

        public object EditValue
        {
            get { return mEditValue; }
            set
            {
                mEditValue = value is DateTime ? value : null;
                if (mEditValue != null)
                {
                    mSetting = true;
                    try { Value = DateEdit.Clamp((DateTime)mEditValue, MinDate, MaxDate); }
                    finally { mSetting = false; }
                }
                UpdateDisplayText();
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (!mSetting)
            {
                mEditValue = Value;
                UpdateDisplayText();
            }
            base.OnValueChanged(eventargs);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            RaiseQueryPopUp();
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) RaiseQueryPopUp();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A handler's Cancel has no effect in this stub. In DevExpress, setting Cancel in
        /// QueryPopUp keeps the popup closed.
        /// </summary>
        private void RaiseQueryPopUp()
        {
            if (QueryPopUp != null) QueryPopUp(this, new CancelEventArgs(false));
        }

        private void UpdateDisplayText()
        {
            CustomFormat = mEditValue == null ? DateEdit.Literal(mProperties.NullText)
                : CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }
    }

    #endregion
}
