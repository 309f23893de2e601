// Stands in for the DevExpress WinForms suite (the grid view's own controls in
// DevExpress.XtraGrid.Views.Grid), which no registry serves: a plain stand-in on System.Windows.Forms,
// written from this project's callers. Here are the view's DataGridView and the bars around it (find
// panel, "group by" bar, filter bar), the cell editors that DataGridView lacks (drop-down lists,
// look-ups, dates, memo text, the popup container), the column chooser, the filter editor, the
// painting of check boxes, expand buttons and group rows, and the layout XML.
namespace DevExpress.XtraGrid.Views.Grid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;

    public partial class GridView
    {
        #region Private Fields
        private ViewHost mHost;
        private bool mFindPanelVisible;
        private string mFindText = "";
        private FilterCondition mFilter;
        private Form mCustomizationForm;
        private Control mEditor;
        private GridColumn mEditorColumn;
        private object mEditorRow;
        private PopupForm mPopup;
        private int mDownColumn = -1;
        private int mDownRow = -1;
        private bool mDownWasCurrent;
        private bool mDownRowWasFocused;
        #endregion

        internal ViewHost Host
        {
            get { return mHost; }
        }

        internal DataGridView Grid
        {
            get { return mHost.Grid; }
        }

        private void CreateHost()
        {
            mHost = new ViewHost(this);
            DataGridView grid = mHost.Grid;
            grid.CellValueNeeded += OnGridCellValueNeeded;
            grid.CellValuePushed += OnGridCellValuePushed;
            grid.CellFormatting += OnGridCellFormatting;
            grid.CellPainting += OnGridCellPainting;
            grid.RowPostPaint += OnGridRowPostPaint;
            grid.CurrentCellChanged += OnGridCurrentCellChanged;
            grid.ColumnWidthChanged += OnGridColumnWidthChanged;
            grid.ColumnDisplayIndexChanged += OnGridColumnDisplayIndexChanged;
            grid.ColumnHeaderMouseClick += OnGridColumnHeaderMouseClick;
            grid.DataError += OnGridDataError;
            mHost.FindBox.TextChanged += (s, e) =>
            {
                mFindText = mHost.FindBox.Text.Trim();
                Rebuild();
            };
            mHost.FindBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) HideFindPanel(); };
            mHost.FindClear.Click += (s, e) => mHost.FindBox.Text = "";
            mHost.FindClose.Click += (s, e) => HideFindPanel();
            mHost.GroupBox.SelectionChangeCommitted += (s, e) =>
                SetGroupColumn(mHost.GroupBox.SelectedItem as GridColumn, true);
            mHost.FilterClear.LinkClicked += (s, e) =>
            {
                mFilter = null;
                Rebuild();
            };
            mHost.FilterEdit.LinkClicked += (s, e) => ShowFilterEditor(mFilter == null ? null : mFilter.Column);
        }

        #region Find Panel, Group Panel and Filter
        public bool IsFindPanelVisible
        {
            get { return mFindPanelVisible; }
        }

        /// <summary>Shows a search box above the rows; only rows with the text in a visible column stay.</summary>
        public void ShowFindPanel()
        {
            mFindPanelVisible = true;
            mHost.FindPanel.Visible = true;
            mHost.FindBox.Focus();
            OnPanelsChanged();
        }

        public void HideFindPanel()
        {
            mFindPanelVisible = false;
            mHost.FindPanel.Visible = false;
            mHost.FindBox.Text = "";
            OnPanelsChanged();
        }

        /// <summary>Asks for one condition on a column's display text; OK applies it, Clear removes it.</summary>
        public void ShowFilterEditor(GridColumn column)
        {
            // Only one condition on one column's display text is held, and a new one replaces it.
            // The DevExpress filter editor instead builds criteria that join many conditions.
            using (FilterEditorForm form = new FilterEditorForm(this, mFilter, column))
            {
                if (form.ShowDialog(Grid.FindForm()) != DialogResult.OK) return;
                mFilter = form.Result;
                Rebuild();
            }
        }

        private void UpdateFilterPanel()
        {
            mHost.FilterPanel.Visible = mFilter != null;
            mHost.FilterLabel.Text = mFilter == null ? "" : "Filter: " + mFilter;
        }

        private void UpdateGroupPanel()
        {
            if (mHost == null) return;
            ComboBox box = mHost.GroupBox;
            // At most one column groups the rows here, and it is picked from a combo box.
            // DevExpress lets several columns group the rows in nested levels, by dragging their
            // headers to the group panel.
            box.Items.Clear();
            box.Items.Add("(none)");
            foreach (GridColumn column in mColumns)
                if (column.OptionsColumn.AllowGroup != DefaultBoolean.False) box.Items.Add(column);
            box.SelectedItem = mGroupColumn != null && box.Items.Contains(mGroupColumn) ? (object)mGroupColumn : "(none)";
            bool visible = mOptionsView.ShowGroupPanel;
            if (mHost.GroupPanel.Visible != visible)
            {
                mHost.GroupPanel.Visible = visible;
                OnPanelsChanged();
            }
        }

        private int PanelsHeight
        {
            get
            {
                return (mFindPanelVisible ? mHost.FindPanel.Height : 0)
                    + (mOptionsView.ShowGroupPanel ? mHost.GroupPanel.Height : 0)
                    + (mFilter != null ? mHost.FilterPanel.Height : 0);
            }
        }

        private void OnPanelsChanged()
        {
            if (ParentView != null) ((GridView)ParentView).OnDetailResized();
        }
        #endregion

        #region Column Chooser
        /// <summary>The column chooser while it is shown; null otherwise.</summary>
        public Form CustomizationForm
        {
            get { return mCustomizationForm; }
        }

        /// <summary>Shows a small window whose check boxes show and hide the columns.</summary>
        public void ShowCustomization()
        {
            if (mCustomizationForm != null) return;
            ColumnChooserForm form = new ColumnChooserForm(this);
            form.FormClosed += (s, e) => { if (mCustomizationForm == form) mCustomizationForm = null; };
            Rectangle bounds = Grid.RectangleToScreen(Grid.ClientRectangle);
            form.Location = new Point(Math.Max(0, bounds.Right - form.Width - 20), Math.Max(0, bounds.Bottom - form.Height - 20));
            mCustomizationForm = form;
            Form owner = Grid.FindForm();
            if (owner != null) form.Show(owner);
            else form.Show();
        }

        public void HideCustomization()
        {
            Form form = mCustomizationForm;
            mCustomizationForm = null;
            if (form != null && !form.IsDisposed) form.Close();
        }

        private void RefreshCustomizationForm()
        {
            ColumnChooserForm form = mCustomizationForm as ColumnChooserForm;
            if (form != null) form.Reload();
        }

        internal void SetColumnVisibleByUser(GridColumn column, bool visible)
        {
            if (column.Visible == visible) return;
            SetColumnVisible(column, visible, -1);
            RaiseLayout();
        }
        #endregion

        #region Layout Persistence
        /// <summary>Writes each column's visibility, place, width and sort, and the grouping.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            using (FileStream stream = File.Create(xmlFile)) WriteLayout(stream);
        }

        /// <summary>Applies a saved layout; a missing or unreadable file changes nothing.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            try
            {
                using (FileStream stream = File.OpenRead(xmlFile)) ReadLayout(stream);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException
                || ex is NotSupportedException)
            {
            }
        }

        /// <summary>Writes from the stream's position and leaves the stream open.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            WriteLayout(stream);
            if (stream.CanSeek && stream.Position < stream.Length) stream.SetLength(stream.Position);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            ReadLayout(stream);
        }

        private void WriteLayout(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                // The XML has this stub's own shape: a GridViewLayout root with one Column element
                // for each column. It is not the XtraSerializer layout that DevExpress writes, so
                // ReadLayout ignores a layout saved by the real suite, since the root name
                // differs. Only visibility, place, width, sort order and the group column are
                // kept, while DevExpress also stores filters and other view settings.
                writer.WriteStartElement("GridViewLayout");
                writer.WriteAttributeString("GroupColumn", mGroupColumn == null ? "" : mGroupColumn.FieldName);
                foreach (GridColumn column in mColumns)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("Name", column.Name ?? "");
                    writer.WriteAttributeString("FieldName", column.FieldName);
                    writer.WriteAttributeString("Visible", XmlConvert.ToString(column.Visible));
                    writer.WriteAttributeString("VisibleIndex", XmlConvert.ToString(column.VisibleIndex));
                    writer.WriteAttributeString("Width", XmlConvert.ToString(column.Width));
                    writer.WriteAttributeString("SortOrder", column.mSortOrder.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private void ReadLayout(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false }))
                    document.Load(reader);
            }
            catch (XmlException)
            {
                return;
            }
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "GridViewLayout") return;
            bool applying = mApplying;
            mApplying = true;
            try
            {
                foreach (XmlElement element in root.GetElementsByTagName("Column"))
                {
                    string name = element.GetAttribute("Name"), fieldName = element.GetAttribute("FieldName");
                    GridColumn column = mColumns.FirstOrDefault(c => name.Length > 0 && c.Name == name) ?? mColumns[fieldName];
                    if (column == null) continue;
                    bool visible;
                    int index, width;
                    SortOrder order;
                    if (bool.TryParse(element.GetAttribute("Visible"), out visible)
                        && int.TryParse(element.GetAttribute("VisibleIndex"), NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                        column.SetPlace(visible, visible ? Math.Max(0, index) : -1);
                    if (int.TryParse(element.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width) && width > 0)
                        column.SetWidthFromGrid(width);
                    if (Enum.TryParse(element.GetAttribute("SortOrder"), out order)) column.mSortOrder = order;
                }
                mGroupColumn = mColumns[root.GetAttribute("GroupColumn")];
                if (IsLive)
                {
                    NormalizeColumns();
                    foreach (GridColumn column in mColumns) ApplyColumn(column);
                    ApplyColumnOrder();
                    RefreshCustomizationForm();
                }
            }
            finally
            {
                mApplying = applying;
            }
            UpdateGroupPanel();
            Rebuild();
        }
        #endregion

        #region Mouse and Keys
        internal void OnGridGotFocus()
        {
            if (GridControl != null) GridControl.FocusedView = this;
        }

        /// <summary>Handles the expand buttons and group rows; true when the grid must not see the press.</summary>
        internal bool OnGridMouseDown(MouseEventArgs e)
        {
            if (GridControl != null) GridControl.FocusedView = this;
            DataGridView.HitTestInfo hit = Grid.HitTest(e.X, e.Y);
            DataGridViewCell current = Grid.CurrentCell;
            mDownColumn = hit.ColumnIndex;
            mDownRow = hit.RowIndex;
            mDownWasCurrent = current != null && current.RowIndex == hit.RowIndex && current.ColumnIndex == hit.ColumnIndex;
            mDownRowWasFocused = current != null && current.RowIndex == hit.RowIndex;
            if (e.Button != MouseButtons.Left || hit.Type != DataGridViewHitTestType.Cell) return false;
            int handle = HandleAt(hit.RowIndex);
            if (GroupOf(handle) != null)
            {
                if (e.Clicks < 2 && e.X > GroupButtonRight) return false;
                ToggleGroup(handle);
                return true;
            }
            if (mExpanderColumn != null && hit.ColumnIndex == mExpanderColumn.Index && handle >= 0)
            {
                Grid.Focus();
                FocusedRowHandle = handle;
                if (!IsMasterRowEmpty(handle)) SetMasterRowExpanded(handle, !IsExpanded(GetRow(handle)));
                return true;
            }
            return false;
        }

        /// <summary>A left click on a data cell raises RowCellClick, then opens the cell's editor if the
        /// cell was already focused (or its drop button was hit); a right click raises PopupMenuShowing.</summary>
        internal void OnGridMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (PopupMenuShowing != null) PopupMenuShowing(this, new PopupMenuShowingEventArgs(e.Location));
                return;
            }
            DataGridView.HitTestInfo hit = Grid.HitTest(e.X, e.Y);
            if (e.Button != MouseButtons.Left || hit.Type != DataGridViewHitTestType.Cell
                || hit.RowIndex != mDownRow || hit.ColumnIndex != mDownColumn) return;
            int handle = HandleAt(hit.RowIndex);
            object row = GetRow(handle);
            GridColumn column = Grid.Columns[hit.ColumnIndex].Tag as GridColumn;
            if (row == null || column == null) return;
            Rectangle cell = RowPart(hit.ColumnIndex, hit.RowIndex);
            if (e.Y >= cell.Bottom) return;
            bool open = mDownWasCurrent || (mDownRowWasFocused && ButtonRect(cell).Contains(e.Location));
            if (RowCellClick != null) RowCellClick(this, new RowCellClickEventArgs(e, handle, column));
            DataGridViewCell current = Grid.CurrentCell;
            if (open && current != null && current.ColumnIndex == hit.ColumnIndex && ReferenceEquals(GetRow(HandleAt(current.RowIndex)), row))
                OpenEditor(column, HandleOf(row));
        }

        internal bool OnGridKeyDown(KeyEventArgs e)
        {
            if (Grid.IsCurrentCellInEditMode) return false;
            GroupRow group = GroupOf(mFocusedHandle);
            if (group != null && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Enter))
            {
                if (group.Expanded != (e.KeyCode == Keys.Right) || e.KeyCode == Keys.Enter) ToggleGroup(mFocusedHandle);
                return true;
            }
            GridColumn column = FocusedColumn;
            if (mFocusedHandle < 0 || column == null) return false;
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down) || (e.KeyCode == Keys.F2 && !IsNativeEditable(column)))
            {
                OpenEditor(column, mFocusedHandle);
                return true;
            }
            return false;
        }

        internal void OnGridScrolled()
        {
            if (mEditor != null) CommitEditor(mEditor);
            LayoutDetails();
        }

        private int GroupButtonRight
        {
            get { return (Grid.RowHeadersVisible ? Grid.RowHeadersWidth : 0) + 18; }
        }

        /// <summary>The cell's bounds without the detail space under an expanded row.</summary>
        private Rectangle RowPart(int column, int row)
        {
            Rectangle cell = Grid.GetCellDisplayRectangle(column, row, false);
            cell.Height -= Grid.Rows.SharedRow(row).DividerHeight;
            return cell;
        }

        private static Rectangle ButtonRect(Rectangle cell)
        {
            int width = Math.Min(16, cell.Width);
            return new Rectangle(cell.Right - width - 1, cell.Top + 1, width, Math.Max(1, cell.Height - 3));
        }
        #endregion

        #region Painting
        private void OnGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn column = e.ColumnIndex >= 0 ? Grid.Columns[e.ColumnIndex].Tag as GridColumn : null;
            object row = GetRow(HandleAt(e.RowIndex));
            if (column == null || row == null) return;
            if (!(column.ColumnEdit is RepositoryItemCheckEdit))
            {
                e.Value = GetDisplayText(column, e.Value);
                e.FormattingApplied = true;
            }
            ApplyConditions(row, column, e.CellStyle);
        }

        /// <summary>Equal conditions colour their column's cells (or the row); high-priority ones win.</summary>
        private void ApplyConditions(object row, GridColumn column, DataGridViewCellStyle style)
        {
            foreach (StyleFormatCondition condition in mFormatConditions.OrderBy(c => c.Appearance.Options.HighPriority))
            {
                // Only Equal conditions bound to a column take effect in this stub. DevExpress
                // also applies the other FormatConditionEnum operators, such as Between, Greater
                // and Expression.
                if (condition.Condition != FormatConditionEnum.Equal || condition.Column == null) continue;
                if (!condition.ApplyToRow && condition.Column != column) continue;
                if (!ValuesEqual(GetValue(row, condition.Column), condition.Value1)) continue;
                AppearanceObject appearance = condition.Appearance;
                if (appearance.Options.UseForeColor)
                {
                    style.ForeColor = appearance.ForeColor;
                    style.SelectionForeColor = appearance.ForeColor;
                }
                if (appearance.Options.UseBackColor) style.BackColor = appearance.BackColor;
                if (appearance.Options.UseFont && appearance.Font != null) style.Font = appearance.Font;
            }
        }

        private void OnGridCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            int handle = HandleAt(e.RowIndex);
            if (handle == InvalidRowHandle) return;
            if (handle < 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
                e.Handled = true;
                return;
            }
            Rectangle rowPart = e.CellBounds;
            rowPart.Height -= Grid.Rows.SharedRow(e.RowIndex).DividerHeight;
            GridColumn first = mColumns.FirstOrDefault(c => c.Visible && c.VisibleIndex == 0);
            if (mExpanderColumn != null && e.ColumnIndex == mExpanderColumn.Index)
            {
                e.PaintBackground(e.ClipBounds, false);
                Rectangle box = new Rectangle(rowPart.X + (rowPart.Width - 9) / 2, rowPart.Y + (rowPart.Height - 9) / 2, 9, 9);
                ViewInfo.GridCellInfo info = new ViewInfo.GridCellInfo { CellButtonRect = IsMasterRowEmpty(handle) ? Rectangle.Empty : box };
                if (first != null && CustomDrawCell != null)
                    CustomDrawCell(this, new Base.RowCellCustomDrawEventArgs(first, handle, info));
                if (!info.CellButtonRect.IsEmpty) DrawExpandButton(e.Graphics, info.CellButtonRect, IsExpanded(GetRow(handle)));
                e.Handled = true;
                return;
            }
            GridColumn column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) return;
            if (CustomDrawCell != null && (mExpanderColumn == null || column != first))
                CustomDrawCell(this, new Base.RowCellCustomDrawEventArgs(column, handle, new ViewInfo.GridCellInfo()));
            if (column.ColumnEdit is RepositoryItemCheckEdit)
            {
                e.PaintBackground(e.ClipBounds, true);
                Rectangle box = new Rectangle(rowPart.X + (rowPart.Width - 13) / 2, rowPart.Y + (rowPart.Height - 13) / 2, 13, 13);
                bool check = e.Value is bool && (bool)e.Value;
                ControlPaint.DrawCheckBox(e.Graphics, box, (check ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
                e.Handled = true;
            }
            else if (handle == mFocusedHandle && column.ColumnEdit is RepositoryItemButtonEdit && mOptionsBehavior.Editable
                && !column.OptionsColumn.ReadOnly && rowPart.Width > 24)
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                ControlPaint.DrawComboButton(e.Graphics, ButtonRect(rowPart), ButtonState.Flat);
                e.Handled = true;
            }
        }

        private void OnGridRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            GroupRow group = GroupOf(HandleAt(e.RowIndex));
            if (group == null) return;
            Rectangle bounds = e.RowBounds;
            int x = bounds.Left + (Grid.RowHeadersVisible ? Grid.RowHeadersWidth : 0) + 4;
            DrawExpandButton(e.Graphics, new Rectangle(x, bounds.Top + (bounds.Height - 9) / 2, 9, 9), group.Expanded);
            using (Font bold = new Font(Grid.Font, FontStyle.Bold))
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
                e.Graphics.DrawString(GroupText(group), bold, SystemBrushes.ControlText,
                    new RectangleF(x + 14, bounds.Top, Math.Max(1, bounds.Right - x - 14), bounds.Height), format);
        }

        private string GroupText(GroupRow group)
        {
            string format = (GroupFormat ?? "{0}: {1} {2}").Replace("[#image]", "");
            string count = "(" + group.Count + (group.Count == 1 ? " item)" : " items)");
            try
            {
                return string.Format(CultureInfo.CurrentCulture, format, mGroupColumn.Caption, group.Text, count).Trim();
            }
            catch (FormatException)
            {
                return mGroupColumn.Caption + ": " + group.Text + " " + count;
            }
        }

        private static void DrawExpandButton(Graphics graphics, Rectangle box, bool expanded)
        {
            graphics.FillRectangle(Brushes.White, box);
            graphics.DrawRectangle(Pens.Gray, box);
            int middleY = box.Top + box.Height / 2, middleX = box.Left + box.Width / 2;
            graphics.DrawLine(Pens.Black, box.Left + 2, middleY, box.Right - 2, middleY);
            if (!expanded) graphics.DrawLine(Pens.Black, middleX, box.Top + 2, middleX, box.Bottom - 2);
        }
        #endregion

        #region Cell Editors
        private bool IsWritable(GridColumn column)
        {
            System.ComponentModel.PropertyDescriptor property = FindProperty(column.FieldName, mFocusedRow);
            return property != null && !property.IsReadOnly;
        }

        /// <summary>Opens the editor of a cell: the grid's own text box for text, an editor control
        /// over the cell for lists, look-ups, dates and memos, a drop-down window for a popup
        /// container (which opens on read-only fields too, since its handlers write the row).</summary>
        private void OpenEditor(GridColumn column, int handle)
        {
            if (!mOptionsBehavior.Editable || column.OptionsColumn.ReadOnly || GetRow(handle) == null) return;
            RepositoryItem edit = column.ColumnEdit;
            RepositoryItemPopupContainerEdit popup = edit as RepositoryItemPopupContainerEdit;
            if (popup != null)
            {
                ShowPopup(column, handle, popup);
                return;
            }
            if (edit is RepositoryItemCheckEdit) return;
            if (IsNativeEditable(column))
            {
                Grid.BeginEdit(true);
                return;
            }
            if (!IsWritable(column)) return;
            object value = GetRowCellValue(handle, column);
            Rectangle cell = RowPart(mGridColumns[column].Index, DisplayIndexOf(handle));
            if (edit is RepositoryItemComboBox || edit is RepositoryItemLookUpEdit) ShowListEditor(column, handle, cell, value);
            else if (edit is RepositoryItemDateEdit) ShowDateEditor(column, handle, cell, value, (RepositoryItemDateEdit)edit);
            else ShowMemoEditor(column, handle, cell, value);
        }

        private void ShowListEditor(GridColumn column, int handle, Rectangle cell, object value)
        {
            // The drop-down list accepts only its listed items. A DevExpress combo box editor also
            // takes typed text unless its TextEditStyle forbids it.
            ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = cell };
            RepositoryItemLookUpEdit lookUp = column.ColumnEdit as RepositoryItemLookUpEdit;
            if (lookUp != null)
            {
                System.Collections.IList items = lookUp.GetItems();
                if (items != null)
                    foreach (object item in items) box.Items.Add(new ListEntry(lookUp.GetItemValue(item), lookUp.GetItemText(item)));
            }
            else
            {
                foreach (object item in ((RepositoryItemComboBox)column.ColumnEdit).Items) box.Items.Add(new ListEntry(item, Convert.ToString(item)));
            }
            for (int i = 0; i < box.Items.Count; i++)
                if (ValuesEqual(((ListEntry)box.Items[i]).Value, value)) box.SelectedIndex = i;
            box.Tag = new Func<object>(() => box.SelectedItem == null ? NoValue : ((ListEntry)box.SelectedItem).Value);
            box.SelectionChangeCommitted += (s, e) => CommitEditor(box);
            AttachEditor(box, column, handle);
            Post(() => { if (mEditor == box) box.DroppedDown = true; });
        }

        private void ShowDateEditor(GridColumn column, int handle, Rectangle cell, object value, RepositoryItemDateEdit edit)
        {
            DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Short, Bounds = cell };
            DateTime min = edit.MinValue < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : edit.MinValue;
            picker.MinDate = min;
            // A null or empty date opens at today's date, and the picker always hands back a
            // DateTime, so this editor can post no empty date. A DevExpress date editor can clear
            // its value instead.
            DateTime date = value is DateTime && !edit.IsNullDate(value) ? (DateTime)value : DateTime.Today;
            picker.Value = date < min ? min : date;
            picker.Tag = new Func<object>(() => picker.Value);
            picker.CloseUp += (s, e) => CommitEditor(picker);
            AttachEditor(picker, column, handle);
        }

        private void ShowMemoEditor(GridColumn column, int handle, Rectangle cell, object value)
        {
            TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, WordWrap = true };
            Rectangle client = Grid.ClientRectangle;
            int width = Math.Min(Math.Max(cell.Width, 260), client.Width);
            int height = Math.Min(120, client.Height);
            box.Bounds = new Rectangle(Math.Max(0, Math.Min(cell.X, client.Right - width)), Math.Max(0, Math.Min(cell.Y, client.Bottom - height)), width, height);
            box.Text = value == null ? "" : value.ToString();
            box.Tag = new Func<object>(() => box.Text);
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && e.Control) { e.SuppressKeyPress = true; CommitEditor(box); } };
            AttachEditor(box, column, handle);
            box.SelectAll();
        }

        private static readonly object NoValue = new object();

        /// <summary>Shows an editor control over the cell. Leaving it or its commit key posts the value;
        /// Escape drops it.</summary>
        private void AttachEditor(Control editor, GridColumn column, int handle)
        {
            CloseEditor();
            mEditor = editor;
            mEditorColumn = column;
            mEditorRow = GetRow(handle);
            editor.Font = Grid.Font;
            editor.Leave += (s, e) => CommitEditor(editor);
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    e.Handled = true;
                    Post(() => { if (mEditor == editor) CloseEditor(); Grid.Focus(); });
                }
                else if (e.KeyCode == Keys.Enter && !(editor is TextBox))
                {
                    e.Handled = true;
                    CommitEditor(editor);
                }
            };
            Grid.Controls.Add(editor);
            editor.BringToFront();
            editor.Focus();
        }

        /// <summary>Takes the editor's value now and, once the current event is over, closes the
        /// editor and writes the value if it changed (raising CellValueChanged).</summary>
        private void CommitEditor(Control editor)
        {
            if (mEditor != editor) return;
            object value = ((Func<object>)editor.Tag)();
            GridColumn column = mEditorColumn;
            object row = mEditorRow;
            mEditorRow = null;
            Post(() =>
            {
                if (mEditor == editor)
                {
                    CloseEditor();
                    Grid.Focus();
                }
                if (row == null || value == NoValue || ValuesEqual(GetValue(row, column), value)) return;
                int handle = HandleOf(row);
                if (handle >= 0) SetRowCellValue(handle, column, value);
            });
        }

        internal void CloseEditor()
        {
            if (Grid.IsCurrentCellInEditMode && !mRebuilding) Grid.EndEdit();
            if (mEditor == null) return;
            Control editor = mEditor;
            mEditor = null;
            mEditorColumn = null;
            mEditorRow = null;
            if (editor.Parent != null) editor.Parent.Controls.Remove(editor);
            editor.Dispose();
        }

        private void ShowPopup(GridColumn column, int handle, RepositoryItemPopupContainerEdit edit)
        {
            CloseEditor();
            if (edit.PopupControl == null || mPopup != null) return;
            edit.RaisePopup(edit);
            PopupForm popup = new PopupForm(this, edit, GetRow(handle));
            Rectangle cell = Grid.RectangleToScreen(RowPart(mGridColumns[column].Index, DisplayIndexOf(handle)));
            Rectangle screen = Screen.FromControl(Grid).WorkingArea;
            popup.Location = new Point(Math.Max(screen.Left, Math.Min(cell.Left, screen.Right - popup.Width)),
                cell.Bottom + popup.Height <= screen.Bottom ? cell.Bottom : Math.Max(screen.Top, cell.Top - popup.Height));
            mPopup = popup;
            Form owner = Grid.FindForm();
            if (owner != null) popup.Show(owner);
            else popup.Show();
        }

        /// <summary>The value and text of an item in a list editor.</summary>
        private class ListEntry
        {
            public readonly object Value;
            private readonly string mText;

            public ListEntry(object value, string text)
            {
                Value = value;
                mText = text;
            }

            public override string ToString()
            {
                return mText;
            }
        }

        /// <summary>
        /// The drop-down window of a popup container editor. Enter or a click elsewhere accepts
        /// (QueryCloseUp, QueryResultValue, Closed) before that click goes on; Escape cancels
        /// (Closed only). A click in a date picker's calendar opened from inside it is no click
        /// elsewhere.
        /// </summary>
        private class PopupForm : Form, IMessageFilter
        {
            private const int WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207;
            private const int WM_NCLBUTTONDOWN = 0xA1, WM_NCRBUTTONDOWN = 0xA4;
            private readonly GridView mView;
            private readonly RepositoryItemPopupContainerEdit mEdit;
            private readonly object mRow;
            private bool mFinished;

            public PopupForm(GridView view, RepositoryItemPopupContainerEdit edit, object row)
            {
                mView = view;
                mEdit = edit;
                mRow = row;
                FormBorderStyle = edit.PopupSizeable ? FormBorderStyle.SizableToolWindow : FormBorderStyle.None;
                ControlBox = false;
                Text = "";
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                KeyPreview = true;
                ClientSize = edit.PopupFormSize;
                edit.PopupControl.Dock = DockStyle.Fill;
                Controls.Add(edit.PopupControl);
                Application.AddMessageFilter(this);
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (mFinished || (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN
                    && m.Msg != WM_NCLBUTTONDOWN && m.Msg != WM_NCRBUTTONDOWN)) return false;
                Control target = Control.FromChildHandle(m.HWnd);
                if (target == null) return false;
                for (Control c = target; c != null; c = c.Parent)
                    if (c == this || c is MonthCalendar) return false;
                Finish(true);
                return false;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    Finish(e.KeyCode == Keys.Enter);
                    return;
                }
                base.OnKeyDown(e);
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                // Another window of the program took over (a click there is caught above).
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!mFinished && ActiveForm != null && ActiveForm != this) Finish(true);
                }));
            }

            internal void Finish(bool accept)
            {
                if (mFinished) return;
                if (accept && !mEdit.RaiseQueryCloseUp(mEdit)) return;
                mFinished = true;
                Application.RemoveMessageFilter(this);
                Controls.Remove(mEdit.PopupControl);
                Hide();
                if (mView.mPopup == this) mView.mPopup = null;
                if (accept) mEdit.RaiseQueryResultValue(mEdit);
                mEdit.RaiseClosed(mEdit);
                mView.InvalidateHandle(mView.HandleOf(mRow));
                if (!mView.Grid.IsDisposed) mView.Grid.Focus();
                Close();
            }
        }
        #endregion

        #region Column Chooser and Filter Editor Forms
        private class ColumnChooserForm : Form
        {
            private readonly GridView mView;
            private readonly CheckedListBox mList = new CheckedListBox();
            private bool mLoading;

            public ColumnChooserForm(GridView view)
            {
                mView = view;
                Text = "Columns";
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ClientSize = new Size(180, 240);
                mList.Dock = DockStyle.Fill;
                mList.CheckOnClick = true;
                mList.IntegralHeight = false;
                mList.ItemCheck += (s, e) =>
                {
                    if (mLoading) return;
                    GridColumn column = (GridColumn)mList.Items[e.Index];
                    bool visible = e.NewValue == CheckState.Checked;
                    mView.Post(() => mView.SetColumnVisibleByUser(column, visible));
                };
                Controls.Add(mList);
                Reload();
            }

            public void Reload()
            {
                mLoading = true;
                try
                {
                    mList.Items.Clear();
                    foreach (GridColumn column in mView.Columns)
                        if (column.OptionsColumn.AllowShowHide) mList.Items.Add(column, column.Visible);
                }
                finally
                {
                    mLoading = false;
                }
            }
        }

        private enum FilterOperator { Contains, Equals, DoesNotEqual, BeginsWith, IsBlank, IsNotBlank }

        /// <summary>One condition on a column's display text.</summary>
        private class FilterCondition
        {
            public GridColumn Column;
            public FilterOperator Operator;
            public string Value = "";

            public bool Matches(string text)
            {
                text = text ?? "";
                switch (Operator)
                {
                    case FilterOperator.Contains: return text.IndexOf(Value, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    case FilterOperator.Equals: return string.Equals(text, Value, StringComparison.CurrentCultureIgnoreCase);
                    case FilterOperator.DoesNotEqual: return !string.Equals(text, Value, StringComparison.CurrentCultureIgnoreCase);
                    case FilterOperator.BeginsWith: return text.StartsWith(Value, StringComparison.CurrentCultureIgnoreCase);
                    case FilterOperator.IsBlank: return text.Trim().Length == 0;
                    default: return text.Trim().Length > 0;
                }
            }

            public override string ToString()
            {
                string op = Operator.ToString();
                return "[" + Column.Caption + "] " + op + (Operator == FilterOperator.IsBlank || Operator == FilterOperator.IsNotBlank ? "" : " '" + Value + "'");
            }
        }

        private class FilterEditorForm : Form
        {
            private readonly ComboBox mColumns = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            private readonly ComboBox mOperators = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            private readonly TextBox mValue = new TextBox();

            public FilterEditorForm(GridView view, FilterCondition current, GridColumn column)
            {
                Text = "Filter Editor";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(420, 84);
                foreach (GridColumn c in view.Columns)
                    if (c.OptionsFilter.AllowFilter && !(c.ColumnEdit is RepositoryItemCheckEdit)) mColumns.Items.Add(c);
                foreach (FilterOperator op in Enum.GetValues(typeof(FilterOperator))) mOperators.Items.Add(op);
                GridColumn selected = current != null ? current.Column : column;
                mColumns.SelectedItem = selected != null && mColumns.Items.Contains(selected) ? selected : (mColumns.Items.Count > 0 ? mColumns.Items[0] : null);
                mOperators.SelectedItem = current != null ? current.Operator : FilterOperator.Contains;
                mValue.Text = current != null ? current.Value : "";
                mColumns.Bounds = new Rectangle(10, 12, 130, 21);
                mOperators.Bounds = new Rectangle(146, 12, 110, 21);
                mValue.Bounds = new Rectangle(262, 12, 148, 21);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(170, 50, 75, 24) };
                Button clear = new Button { Text = "Clear", DialogResult = DialogResult.OK, Bounds = new Rectangle(252, 50, 75, 24) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(334, 50, 75, 24) };
                ok.Click += (s, e) =>
                {
                    GridColumn c = mColumns.SelectedItem as GridColumn;
                    Result = c == null ? null : new FilterCondition { Column = c, Operator = (FilterOperator)mOperators.SelectedItem, Value = mValue.Text };
                };
                clear.Click += (s, e) => Result = null;
                Controls.AddRange(new Control[] { mColumns, mOperators, mValue, ok, clear, cancel });
                AcceptButton = ok;
                CancelButton = cancel;
                Result = current;
            }

            public FilterCondition Result { get; private set; }
        }
        #endregion
    }

    /// <summary>The view's area: the find panel and group bar above its grid, the filter bar below.</summary>
    internal class ViewHost : Panel
    {
        public readonly ViewGrid Grid;
        public readonly Panel FindPanel = new Panel { Dock = DockStyle.Top, Height = 30, Visible = false };
        public readonly TextBox FindBox = new TextBox();
        public readonly Button FindClear = new Button { Text = "Clear" };
        public readonly Button FindClose = new Button { Text = "Close" };
        public readonly Panel GroupPanel = new Panel { Dock = DockStyle.Top, Height = 30, Visible = false };
        public readonly ComboBox GroupBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public readonly Panel FilterPanel = new Panel { Dock = DockStyle.Bottom, Height = 24, Visible = false };
        public readonly Label FilterLabel = new Label { AutoSize = true };
        public readonly LinkLabel FilterEdit = new LinkLabel { Text = "Edit", AutoSize = true };
        public readonly LinkLabel FilterClear = new LinkLabel { Text = "Clear", AutoSize = true };

        public ViewHost(GridView view)
        {
            Grid = new ViewGrid(view);
            FindPanel.Controls.Add(new Label { Text = "Find:", AutoSize = true, Location = new Point(6, 8) });
            FindBox.Bounds = new Rectangle(44, 4, 220, 21);
            FindClear.Bounds = new Rectangle(270, 3, 60, 23);
            FindClose.Bounds = new Rectangle(334, 3, 60, 23);
            FindPanel.Controls.AddRange(new Control[] { FindBox, FindClear, FindClose });
            GroupPanel.Controls.Add(new Label { Text = "Group by:", AutoSize = true, Location = new Point(6, 8) });
            GroupBox.Bounds = new Rectangle(70, 4, 160, 21);
            GroupPanel.Controls.Add(GroupBox);
            FilterLabel.Location = new Point(6, 5);
            FilterPanel.Controls.Add(FilterLabel);
            FilterLabel.SizeChanged += (s, e) =>
            {
                FilterEdit.Location = new Point(FilterLabel.Right + 12, 5);
                FilterClear.Location = new Point(FilterEdit.Right + 8, 5);
            };
            FilterPanel.Controls.AddRange(new Control[] { FilterEdit, FilterClear });
            Controls.AddRange(new Control[] { Grid, GroupPanel, FindPanel, FilterPanel });
        }
    }

    /// <summary>The DataGridView a GridView drives; it hands mouse, key, focus and scroll events to the view.</summary>
    internal class ViewGrid : DataGridView
    {
        private readonly GridView mView;

        public ViewGrid(GridView view)
        {
            mView = view;
            VirtualMode = true;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToOrderColumns = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            Dock = DockStyle.Fill;
            RowHeadersWidth = 24;
            DoubleBuffered = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            mView.OnGridGotFocus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (mView.OnGridMouseDown(e)) return;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mView.OnGridMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (mView.OnGridKeyDown(e))
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            mView.OnGridScrolled();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            mView.LayoutDetails();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            mView.LayoutDetails();
            base.OnPaint(e);
        }
    }
}
