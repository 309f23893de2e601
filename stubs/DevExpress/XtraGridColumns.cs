// Stands in for the DevExpress WinForms suite (DevExpress.XtraGrid.Columns), which no registry
// serves: a plain stand-in written from this project's callers. A column names a field of the bound
// rows, its editor and its place; the view that owns it shows it as a DataGridView column.
namespace DevExpress.XtraGrid.Columns
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Keeps a grid column's field, caption, editor, width, sort and place, with two option sets,
    /// and a list that binds columns to one view. Until the owning view is live, Visible and
    /// VisibleIndex only store their values and keep each other consistent: a negative index means
    /// hidden, and hiding resets the index to -1. Once the view is live, both go through the view's
    /// SetColumnVisible, and the Caption, ColumnEdit, FieldName and Width setters report through
    /// OnColumnChanged. Adding a column first takes it out of another view's list and then tells
    /// the view once per call. Assign copies every stored value except the owning view.
    /// </summary>
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart }

    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowSize = true;
            ShowCaption = true;
            AllowShowHide = true;
        }

        public bool AllowSize { get; set; }

        public bool FixedWidth { get; set; }

        public bool ShowCaption { get; set; }

        /// <summary>False keeps the column out of the group panel's list.</summary>
        public DefaultBoolean AllowGroup { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>False keeps the column out of the column chooser.</summary>
        public bool AllowShowHide { get; set; }

        internal void Assign(OptionsColumn source)
        {
            AllowSize = source.AllowSize;
            FixedWidth = source.FixedWidth;
            ShowCaption = source.ShowCaption;
            AllowGroup = source.AllowGroup;
            ReadOnly = source.ReadOnly;
            AllowShowHide = source.AllowShowHide;
        }
    }

    public class OptionsColumnFilter
    {
        public OptionsColumnFilter()
        {
            AllowFilter = true;
        }

        public FilterPopupMode FilterPopupMode { get; set; }

        /// <summary>False keeps the column out of the filter editor's list.</summary>
        public bool AllowFilter { get; set; }

        public bool ShowEmptyDateFilter { get; set; }

        internal void Assign(OptionsColumnFilter source)
        {
            FilterPopupMode = source.FilterPopupMode;
            AllowFilter = source.AllowFilter;
            ShowEmptyDateFilter = source.ShowEmptyDateFilter;
        }
    }

    /// <summary>
    /// A column of a grid view. Visible and VisibleIndex may be set in any order before the view is
    /// initialised; afterwards VisibleIndex is the column's place among the visible columns (-1 when
    /// hidden) and every setter applies at once.
    /// </summary>
    public class GridColumn
    {
        private readonly OptionsColumn mOptionsColumn = new OptionsColumn();
        private readonly OptionsColumnFilter mOptionsFilter = new OptionsColumnFilter();
        private string mCaption;
        private RepositoryItem mColumnEdit;
        private string mFieldName = "";
        private bool mVisible;
        private int mVisibleIndex = -1;
        private int mWidth = 75;

        internal GridView mView;
        internal SortOrder mSortOrder = SortOrder.None;

        public string Caption
        {
            get { return mCaption ?? mFieldName; }
            set { mCaption = value; Changed(); }
        }

        public RepositoryItem ColumnEdit
        {
            get { return mColumnEdit; }
            set { mColumnEdit = value; Changed(); }
        }

        public string FieldName
        {
            get { return mFieldName; }
            set { mFieldName = value ?? ""; Changed(); }
        }

        public string Name { get; set; }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (mView != null && mView.IsLive) mView.SetColumnVisible(this, value, -1);
                else
                {
                    mVisible = value;
                    if (!value) mVisibleIndex = -1;
                }
            }
        }

        public int VisibleIndex
        {
            get { return mVisibleIndex; }
            set
            {
                if (mView != null && mView.IsLive) mView.SetColumnVisible(this, value >= 0, value);
                else
                {
                    mVisibleIndex = value;
                    mVisible = value >= 0;
                }
            }
        }

        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; Changed(); }
        }

        public ColumnSortMode SortMode { get; set; }

        public OptionsColumn OptionsColumn
        {
            get { return mOptionsColumn; }
        }

        public OptionsColumnFilter OptionsFilter
        {
            get { return mOptionsFilter; }
        }

        public override string ToString()
        {
            return Caption;
        }

        /// <summary>Sets the stored place without applying it; the view applies the whole order.</summary>
        internal void SetPlace(bool visible, int visibleIndex)
        {
            mVisible = visible;
            mVisibleIndex = visible ? visibleIndex : -1;
        }

        internal void SetWidthFromGrid(int width)
        {
            mWidth = width;
        }

        internal void Assign(GridColumn source)
        {
            mCaption = source.mCaption;
            mColumnEdit = source.mColumnEdit;
            mFieldName = source.mFieldName;
            Name = source.Name;
            mVisible = source.mVisible;
            mVisibleIndex = source.mVisibleIndex;
            mWidth = source.mWidth;
            mSortOrder = source.mSortOrder;
            SortMode = source.SortMode;
            mOptionsColumn.Assign(source.mOptionsColumn);
            mOptionsFilter.Assign(source.mOptionsFilter);
        }

        private void Changed()
        {
            if (mView != null && mView.IsLive) mView.OnColumnChanged(this);
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> mColumns = new List<GridColumn>();
        private readonly GridView mView;

        internal GridColumnCollection(GridView view)
        {
            mView = view;
        }

        public int Count
        {
            get { return mColumns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return mColumns[index]; }
        }

        /// <summary>The column bound to fieldName, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn column in mColumns)
                    if (column.FieldName == fieldName) return column;
                return null;
            }
        }

        public void Add(GridColumn column)
        {
            AddRange(new[] { column });
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                if (column.mView != null && column.mView != mView) column.mView.Columns.mColumns.Remove(column);
                column.mView = mView;
                mColumns.Add(column);
            }
            mView.OnColumnsChanged();
        }

        public void Clear()
        {
            foreach (GridColumn column in mColumns) column.mView = null;
            mColumns.Clear();
            mView.OnColumnsChanged();
        }

        public int IndexOf(GridColumn column)
        {
            return mColumns.IndexOf(column);
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }
    }
}
