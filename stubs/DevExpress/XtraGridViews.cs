// Stands in for the DevExpress WinForms suite (DevExpress.XtraGrid.Views.Base, .Views.Grid and
// .Views.Grid.ViewInfo), which no registry serves: a plain stand-in on System.Windows.Forms,
// written from this project's callers. A GridView is a Component that drives its own DataGridView
// in virtual mode: it keeps the bound rows in display order (filtered by the find panel and the
// filter editor, sorted, optionally grouped), maps row handles to rows, raises the view's events
// and shows the detail views of expanded master rows inside its grid, under their rows.
namespace DevExpress.XtraGrid.Views.Base
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Columns;

    public abstract class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }

        public string Name { get; set; }

        /// <summary>The master view of a detail view; null for the main view.</summary>
        public BaseView ParentView { get; internal set; }

        public bool IsDetailView
        {
            get { return ParentView != null; }
        }

        /// <summary>The master row handle a detail view belongs to.</summary>
        public abstract int SourceRowHandle { get; }

        /// <summary>Copies the columns, options and format conditions (and, with copyEvents, the
        /// event handlers) of another view.</summary>
        public abstract void Assign(BaseView v, bool copyEvents);

        public abstract void BeginInit();

        public abstract void EndInit();
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>Raised while a cell is drawn; Cell is the cell's GridCellInfo.</summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments carry only the column, the row handle and the cell. The DevExpress class
        /// also gives the Graphics, Bounds, Appearance, DisplayText and a Handled flag, so a
        /// handler cannot paint the cell itself through these arguments.
        /// </summary>
        public RowCellCustomDrawEventArgs(GridColumn column, int rowHandle, object cell)
        {
            Column = column;
            RowHandle = rowHandle;
            Cell = cell;
        }

        public GridColumn Column { get; private set; }

        public int RowHandle { get; private set; }

        public object Cell { get; private set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>
    /// Raised to compare two rows of a column whose SortMode is Custom. Result is for ascending
    /// order (the view reverses it for descending); unless Handled, the values' own order is used.
    /// </summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments lack the ListSourceRowIndex1, ListSourceRowIndex2 and SortOrder members of
        /// the DevExpress class. A handler here gets the two row objects and their values only.
        /// </summary>
        public CustomColumnSortEventArgs(GridColumn column, object row1, object row2, object value1, object value2)
        {
            Column = column;
            RowObject1 = row1;
            RowObject2 = row2;
            Value1 = value1;
            Value2 = value2;
        }

        public GridColumn Column { get; private set; }

        public object RowObject1 { get; private set; }

        public object RowObject2 { get; private set; }

        public object Value1 { get; private set; }

        public object Value2 { get; private set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>
    /// Only the new handle is passed. The DevExpress class also carries PrevFocusedRowHandle, which
    /// a handler of this stub cannot read.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int focusedRowHandle)
        {
            FocusedRowHandle = focusedRowHandle;
        }

        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    using System.Drawing;
    using DevExpress.XtraGrid.Columns;

    /// <summary>What lies under a point of a view's grid (in the grid's client coordinates).</summary>
    public class GridHitInfo
    {
        internal GridHitInfo()
        {
            RowHandle = GridView.InvalidRowHandle;
        }

        /// <summary>Over a data or group row.</summary>
        public bool InRow { get; internal set; }

        public int RowHandle { get; internal set; }

        public bool InColumnPanel { get; internal set; }

        public bool InGroupPanel { get; internal set; }

        public bool InFilterPanel { get; internal set; }
    }

    /// <summary>A cell being drawn. The first column's cell carries the master row's expand
    /// button; an empty CellButtonRect hides it.</summary>
    public class GridCellInfo
    {
        public Rectangle CellButtonRect { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    #region Event arguments

    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }
    }

    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex)
        {
            RowHandle = rowHandle;
            RelationIndex = relationIndex;
        }

        public int RowHandle { get; private set; }

        public int RelationIndex { get; private set; }
    }

    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

    /// <summary>A right click in the view's grid; Point is in the coordinates CalcHitInfo takes.</summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        /// <summary>
        /// Only the point is carried. The DevExpress arguments also give the Menu, MenuType,
        /// HitInfo and an Allow flag, so a handler here has to call CalcHitInfo with Point itself
        /// to find the row under the click.
        /// </summary>
        public PopupMenuShowingEventArgs(Point point)
        {
            Point = point;
        }

        public Point Point { get; private set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    #endregion

    #region Options

    public abstract class ViewOptions
    {
        private readonly GridView mView;

        internal ViewOptions(GridView view)
        {
            mView = view;
        }

        protected void Changed()
        {
            mView.OnOptionsChanged();
        }
    }

    public class GridOptionsBehavior : ViewOptions
    {
        private bool mEditable = true;

        internal GridOptionsBehavior(GridView view) : base(view) { AutoExpandAllGroups = false; }

        public bool AutoExpandAllGroups { get; set; }

        public EditorShowMode EditorShowMode { get; set; }

        /// <summary>False makes the whole view read-only.</summary>
        public bool Editable
        {
            get { return mEditable; }
            set { mEditable = value; Changed(); }
        }

        internal void Assign(GridOptionsBehavior source)
        {
            AutoExpandAllGroups = source.AutoExpandAllGroups;
            EditorShowMode = source.EditorShowMode;
            mEditable = source.mEditable;
        }
    }

    public class GridOptionsDetail : ViewOptions
    {
        internal GridOptionsDetail(GridView view) : base(view) { ShowDetailTabs = true; }

        public bool ShowDetailTabs { get; set; }

        internal void Assign(GridOptionsDetail source)
        {
            ShowDetailTabs = source.ShowDetailTabs;
        }
    }

    public class GridOptionsPrint : ViewOptions
    {
        internal GridOptionsPrint(GridView view) : base(view) { }

        public bool ExpandAllDetails { get; set; }

        /// <summary>Prints and exports the rows of expanded details under their master rows.</summary>
        public bool PrintDetails { get; set; }

        internal void Assign(GridOptionsPrint source)
        {
            ExpandAllDetails = source.ExpandAllDetails;
            PrintDetails = source.PrintDetails;
        }
    }

    public class GridOptionsSelection : ViewOptions
    {
        private bool mMultiSelect;

        internal GridOptionsSelection(GridView view) : base(view) { }

        public bool MultiSelect
        {
            get { return mMultiSelect; }
            set { mMultiSelect = value; Changed(); }
        }

        internal void Assign(GridOptionsSelection source)
        {
            mMultiSelect = source.mMultiSelect;
        }
    }

    public class GridOptionsView : ViewOptions
    {
        private bool mShowGroupPanel = true;
        private bool mShowIndicator = true;
        private DefaultBoolean mShowVerticalLines;

        internal GridOptionsView(GridView view) : base(view) { ShowGroupedColumns = false; }

        public bool ShowGroupedColumns { get; set; }

        /// <summary>Shows the "Group by" bar above the rows.</summary>
        public bool ShowGroupPanel
        {
            get { return mShowGroupPanel; }
            set { mShowGroupPanel = value; Changed(); }
        }

        public bool ShowIndicator
        {
            get { return mShowIndicator; }
            set { mShowIndicator = value; Changed(); }
        }

        /// <summary>Only False hides the lines between columns.</summary>
        public DefaultBoolean ShowVerticalLines
        {
            get { return mShowVerticalLines; }
            set { mShowVerticalLines = value; Changed(); }
        }

        internal void Assign(GridOptionsView source)
        {
            ShowGroupedColumns = source.ShowGroupedColumns;
            mShowGroupPanel = source.mShowGroupPanel;
            mShowIndicator = source.mShowIndicator;
            mShowVerticalLines = source.mShowVerticalLines;
        }
    }

    #endregion

    /// <summary>
    /// A grid view. Row handles 0..DataRowCount-1 are the data rows in display order; group rows
    /// have negative handles. Detail views are made when a master row of an IRelationList source
    /// is expanded; they share the GridControl, whose FocusedView is the view the user works in.
    /// </summary>
    public partial class GridView : BaseView
    {
        /// <summary>
        /// Has the same value as DevExpress's public GridControl.InvalidRowHandle (int.MinValue).
        /// Here it is an internal constant declared on GridView rather than on GridControl.
        /// </summary>
        internal const int InvalidRowHandle = int.MinValue;

        #region Private Fields
        private readonly GridColumnCollection mColumns;
        private readonly StyleFormatConditionCollection mFormatConditions = new StyleFormatConditionCollection();
        private readonly GridOptionsBehavior mOptionsBehavior;
        private readonly GridOptionsDetail mOptionsDetail;
        private readonly GridOptionsPrint mOptionsPrint;
        private readonly GridOptionsSelection mOptionsSelection;
        private readonly GridOptionsView mOptionsView;
        private readonly Dictionary<GridColumn, DataGridViewColumn> mGridColumns = new Dictionary<GridColumn, DataGridViewColumn>();
        private DataGridViewColumn mExpanderColumn;
        private int mInitCount;

        private object mDataSource;
        private IList mList;
        private IBindingList mBindingList;
        private IRelationList mRelations;
        private PropertyDescriptorCollection mProperties;

        // Handle -> index in the source list; grid row -> handle; handle -> grid row.
        private readonly List<int> mData = new List<int>();
        private readonly List<int> mDisplay = new List<int>();
        private int[] mDisplayOfHandle = new int[0];
        private readonly Dictionary<object, int> mHandleOfRow = new Dictionary<object, int>(RowComparer.Instance);
        private readonly List<GroupRow> mGroups = new List<GroupRow>();
        private readonly Dictionary<string, bool> mGroupExpanded = new Dictionary<string, bool>();
        /// <summary>
        /// One column at most: the stub groups by a single level. DevExpress nests a group level
        /// for each grouped column.
        /// </summary>
        private GridColumn mGroupColumn;

        private int mFocusedHandle = InvalidRowHandle;
        private object mFocusedRow;
        private readonly Dictionary<object, GridView> mDetails = new Dictionary<object, GridView>(RowComparer.Instance);
        private object mSourceRow;

        private int mUpdateCount;
        private int mDataUpdateCount;
        private bool mDataDirty;
        private bool mRebuilding;
        private bool mApplying;
        private bool mMovingFocus;
        private bool mRaisingFocus;
        private bool mOrderSyncPending;
        #endregion

        public GridView()
        {
            mColumns = new GridColumnCollection(this);
            mOptionsBehavior = new GridOptionsBehavior(this);
            mOptionsDetail = new GridOptionsDetail(this);
            mOptionsPrint = new GridOptionsPrint(this);
            mOptionsSelection = new GridOptionsSelection(this);
            mOptionsView = new GridOptionsView(this);
            GroupFormat = "{0}: {1} {2}";
            LevelIndent = 20;
            DetailVerticalIndent = 4;
            CreateHost();
            ApplyOptions();
        }

        #region Events
        public event RowCellClickEventHandler RowCellClick;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event CustomMasterRowEventHandler MasterRowExpanded;

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CustomColumnSortEventHandler CustomColumnSort;

        /// <summary>Raised when the user changes the columns (order, width, visibility, sorting,
        /// grouping); never by a restore.</summary>
        public event EventHandler Layout;
        #endregion

        #region Design-time Properties
        public GridColumnCollection Columns
        {
            get { return mColumns; }
        }

        public StyleFormatConditionCollection FormatConditions
        {
            get { return mFormatConditions; }
        }

        /// <summary>Space above and below a detail view inside its master row.</summary>
        public int DetailVerticalIndent { get; set; }

        /// <summary>Left offset of a detail view inside its master row.</summary>
        public int LevelIndent { get; set; }

        /// <summary>Group row text: {0} the column caption, {1} the value, {2} the row count.</summary>
        public string GroupFormat { get; set; }

        public GridOptionsBehavior OptionsBehavior
        {
            get { return mOptionsBehavior; }
        }

        public GridOptionsDetail OptionsDetail
        {
            get { return mOptionsDetail; }
        }

        public GridOptionsPrint OptionsPrint
        {
            get { return mOptionsPrint; }
        }

        public GridOptionsSelection OptionsSelection
        {
            get { return mOptionsSelection; }
        }

        public GridOptionsView OptionsView
        {
            get { return mOptionsView; }
        }

        internal bool IsLive
        {
            get { return mInitCount == 0; }
        }

        internal IList List
        {
            get { return mList; }
        }
        #endregion

        #region ISupportInitialize and Assign
        public override void BeginInit()
        {
            mInitCount++;
        }

        public override void EndInit()
        {
            if (mInitCount == 0 || --mInitCount > 0) return;
            NormalizeColumns();
            BuildGridColumns();
            ApplyOptions();
            Rebuild();
        }

        public override void Assign(BaseView v, bool copyEvents)
        {
            GridView source = v as GridView;
            if (source == null) return;
            mInitCount++;
            try
            {
                Dictionary<GridColumn, GridColumn> copies = new Dictionary<GridColumn, GridColumn>();
                List<GridColumn> columns = new List<GridColumn>();
                foreach (GridColumn column in source.Columns)
                {
                    GridColumn copy = new GridColumn();
                    copy.Assign(column);
                    copies[column] = copy;
                    columns.Add(copy);
                }
                mColumns.Clear();
                mColumns.AddRange(columns.ToArray());
                mFormatConditions.Clear();
                foreach (StyleFormatCondition condition in source.FormatConditions)
                {
                    StyleFormatCondition copy = condition.Clone();
                    GridColumn column;
                    copy.Column = condition.Column != null && copies.TryGetValue(condition.Column, out column) ? column : null;
                    mFormatConditions.Add(copy);
                }
                mOptionsBehavior.Assign(source.mOptionsBehavior);
                mOptionsDetail.Assign(source.mOptionsDetail);
                mOptionsPrint.Assign(source.mOptionsPrint);
                mOptionsSelection.Assign(source.mOptionsSelection);
                mOptionsView.Assign(source.mOptionsView);
                GroupFormat = source.GroupFormat;
                LevelIndent = source.LevelIndent;
                DetailVerticalIndent = source.DetailVerticalIndent;
                if (source.mGroupColumn != null) copies.TryGetValue(source.mGroupColumn, out mGroupColumn);
                if (copyEvents)
                {
                    RowCellClick += source.RowCellClick;
                    CustomDrawCell += source.CustomDrawCell;
                    MasterRowExpanded += source.MasterRowExpanded;
                    PopupMenuShowing += source.PopupMenuShowing;
                    FocusedRowChanged += source.FocusedRowChanged;
                    CellValueChanged += source.CellValueChanged;
                    CustomColumnSort += source.CustomColumnSort;
                    Layout += source.Layout;
                }
            }
            finally
            {
                mInitCount--;
            }
            if (!IsLive) return;
            NormalizeColumns();
            BuildGridColumns();
            ApplyOptions();
            Rebuild();
        }
        #endregion

        #region Rows and Focus
        public int DataRowCount
        {
            get { return mData.Count; }
        }

        /// <summary>Setting it moves the grid's current row; FocusedRowChanged follows a change.</summary>
        public int FocusedRowHandle
        {
            get { return mFocusedHandle; }
            set
            {
                if (value != InvalidRowHandle && GetRow(value) == null && GroupOf(value) == null) return;
                if (value == mFocusedHandle) return;
                ShowHandle(value);
                if (mRaisingFocus) Post(() => MoveFocus(value, -1));
                else MoveFocus(value, -1);
            }
        }

        /// <summary>The column of the grid's current cell.</summary>
        public GridColumn FocusedColumn
        {
            get
            {
                DataGridViewCell cell = Grid.CurrentCell;
                return cell == null ? null : Grid.Columns[cell.ColumnIndex].Tag as GridColumn;
            }
            set
            {
                DataGridViewColumn column;
                if (value == null || !mGridColumns.TryGetValue(value, out column) || !column.Visible) return;
                int row = DisplayIndexOf(mFocusedHandle);
                if (row >= 0 && row < Grid.RowCount) MoveCurrentCell(column.Index, row);
            }
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < mData.Count ? mList[mData[rowHandle]] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(mFocusedHandle);
        }

        /// <summary>The selected rows' handles in display order, or the focused row's if none is selected.</summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in Grid.SelectedRows)
                if (row.Index >= 0 && row.Index < mDisplay.Count) rows.Add(row.Index);
            rows.Sort();
            if (rows.Count == 0)
                return mFocusedHandle == InvalidRowHandle ? new int[0] : new[] { mFocusedHandle };
            return rows.Select(r => mDisplay[r]).ToArray();
        }

        public object GetFocusedValue()
        {
            return GetRowCellValue(mFocusedHandle, FocusedColumn);
        }

        /// <summary>Writes the value into the focused cell's row and raises CellValueChanged.</summary>
        public void SetFocusedValue(object value)
        {
            SetRowCellValue(mFocusedHandle, FocusedColumn, value);
        }

        /// <summary>Nothing is buffered: edits go straight to the row, so this only repaints it.</summary>
        public void SetFocusedRowModified()
        {
            InvalidateHandle(mFocusedHandle);
        }

        public void UpdateCurrentRow()
        {
            // Only repaints the focused row. Nothing is validated or posted, unlike DevExpress,
            // where UpdateCurrentRow validates the focused row and saves its edited values to the
            // data source.
            InvalidateHandle(mFocusedHandle);
        }

        public void BeginUpdate()
        {
            // Only holds off the placing of detail views until the count returns to zero; the grid
            // keeps repainting meanwhile. DevExpress's BeginUpdate locks the view's painting until
            // the matching EndUpdate.
            mUpdateCount++;
        }

        public void EndUpdate()
        {
            if (mUpdateCount > 0 && --mUpdateCount == 0)
            {
                LayoutDetails();
                Grid.Invalidate();
            }
        }

        /// <summary>Holds off rebuilding the rows on list changes until EndDataUpdate.</summary>
        public void BeginDataUpdate()
        {
            mDataUpdateCount++;
        }

        public void EndDataUpdate()
        {
            if (mDataUpdateCount > 0 && --mDataUpdateCount == 0 && mDataDirty)
            {
                mDataDirty = false;
                Rebuild();
            }
        }

        public void Focus()
        {
            Grid.Focus();
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            GridHitInfo info = new GridHitInfo();
            DataGridView.HitTestInfo hit = Grid.HitTest(pt.X, pt.Y);
            // Only column headers and data or group rows are recognised here, so InGroupPanel and
            // InFilterPanel stay false. DevExpress sets them when the point lies over its group
            // panel or filter panel.
            if (hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.TopLeftHeader)
                info.InColumnPanel = true;
            else if ((hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader)
                && hit.RowIndex >= 0 && hit.RowIndex < mDisplay.Count)
            {
                info.InRow = true;
                info.RowHandle = mDisplay[hit.RowIndex];
            }
            return info;
        }
        #endregion

        #region Master-Detail
        public override int SourceRowHandle
        {
            get
            {
                GridView parent = ParentView as GridView;
                return parent == null ? InvalidRowHandle : parent.HandleOf(mSourceRow);
            }
        }

        public bool IsMasterRowEmpty(int rowHandle)
        {
            if (mRelations == null || rowHandle < 0 || rowHandle >= mData.Count) return true;
            return mRelations.IsMasterRowEmpty(mData[rowHandle], 0);
        }

        public void ExpandMasterRow(int rowHandle)
        {
            SetMasterRowExpanded(rowHandle, true);
        }

        public void CollapseMasterRow(int rowHandle)
        {
            SetMasterRowExpanded(rowHandle, false);
        }

        /// <summary>
        /// Expanding asks the source list for the row's detail list, makes a detail view, raises
        /// the GridControl's ViewRegistered for it, binds it and then raises MasterRowExpanded.
        /// </summary>
        public void SetMasterRowExpanded(int rowHandle, bool expand)
        {
            object row = GetRow(rowHandle);
            if (row == null) return;
            GridView detail;
            if (!expand)
            {
                // Collapsing raises no event in this stub. DevExpress raises MasterRowCollapsing,
                // which can cancel, and then MasterRowCollapsed.
                if (!mDetails.TryGetValue(row, out detail)) return;
                mDetails.Remove(row);
                DisposeDetail(detail);
                ApplyDetailRowHeights();
                LayoutDetails();
                return;
            }
            // Expanding raises only MasterRowExpanded, after the detail is bound. DevExpress first
            // raises the cancelable MasterRowExpanding, which this stub does not have.
            if (mDetails.ContainsKey(row) || IsMasterRowEmpty(rowHandle)) return;
            IList list = mRelations.GetDetailList(mData[rowHandle], 0);
            if (list == null) return;
            detail = new GridView();
            detail.ParentView = this;
            detail.mSourceRow = row;
            detail.GridControl = GridControl;
            detail.Host.BorderStyle = BorderStyle.FixedSingle;
            mDetails[row] = detail;
            if (GridControl != null) GridControl.RaiseViewRegistered(detail);
            detail.SetDataSource(list);
            Grid.Controls.Add(detail.Host);
            ApplyDetailRowHeights();
            LayoutDetails();
            if (MasterRowExpanded != null) MasterRowExpanded(this, new CustomMasterRowEventArgs(rowHandle, 0));
        }

        public void CollapseAllDetails()
        {
            if (mDetails.Count == 0) return;
            List<GridView> details = mDetails.Values.ToList();
            mDetails.Clear();
            foreach (GridView detail in details) DisposeDetail(detail);
            if (!Grid.IsDisposed) ApplyDetailRowHeights();
        }

        public BaseView GetDetailView(int rowHandle, int relationIndex)
        {
            object row = GetRow(rowHandle);
            GridView detail;
            return row != null && relationIndex == 0 && mDetails.TryGetValue(row, out detail) ? detail : null;
        }

        private void DisposeDetail(GridView detail)
        {
            if (GridControl != null && GridControl.IsFocusedViewIn(detail)) GridControl.FocusedView = this;
            detail.Dispose();
        }

        /// <summary>Grows each expanded row by its detail's height; the detail sits in that space.</summary>
        private void ApplyDetailRowHeights()
        {
            if (Grid.RowCount == 0) return;
            int baseHeight = Grid.RowTemplate.Height;
            foreach (KeyValuePair<object, GridView> pair in mDetails)
            {
                int row = DisplayIndexOf(HandleOf(pair.Key));
                if (row < 0 || row >= Grid.RowCount) continue;
                int height = pair.Value.PreferredHeight + 2 * DetailVerticalIndent;
                DataGridViewRow gridRow = Grid.Rows[row];
                if (gridRow.DividerHeight != height)
                {
                    gridRow.Height = baseHeight + height;
                    gridRow.DividerHeight = height;
                }
            }
            // Rows whose detail went away get their own height back.
            for (int i = 0; i < Grid.RowCount; i++)
            {
                DataGridViewRow gridRow = Grid.Rows.SharedRow(i);
                if (gridRow.Index < 0 || gridRow.DividerHeight == 0) continue;
                object rowObject = GetRow(mDisplay[i]);
                if (rowObject == null || !mDetails.ContainsKey(rowObject))
                {
                    gridRow.DividerHeight = 0;
                    gridRow.Height = baseHeight;
                }
            }
        }

        internal int PreferredHeight
        {
            get
            {
                int rows = Math.Max(1, Math.Min(Grid.RowCount, 12));
                int width = Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Sum(c => c.Width);
                int height = Grid.ColumnHeadersHeight + rows * Grid.RowTemplate.Height + 4 + PanelsHeight;
                if (Host.Width > 0 && width > Host.Width) height += SystemInformation.HorizontalScrollBarHeight;
                return height;
            }
        }

        internal void OnDetailResized()
        {
            ApplyDetailRowHeights();
            LayoutDetails();
        }

        /// <summary>Places each detail view in the space under its master row.</summary>
        internal void LayoutDetails()
        {
            if (mDetails.Count == 0 || mUpdateCount > 0 || Grid.IsDisposed) return;
            int left = LevelIndent + (Grid.RowHeadersVisible ? Grid.RowHeadersWidth : 0);
            foreach (KeyValuePair<object, GridView> pair in mDetails)
            {
                Control host = pair.Value.Host;
                int row = DisplayIndexOf(HandleOf(pair.Key));
                Rectangle bounds = row >= 0 && row < Grid.RowCount ? Grid.GetRowDisplayRectangle(row, false) : Rectangle.Empty;
                if (bounds.Height == 0)
                {
                    if (host.Visible) host.Visible = false;
                    continue;
                }
                int divider = Grid.Rows[row].DividerHeight;
                Rectangle target = new Rectangle(left, bounds.Bottom - divider + DetailVerticalIndent,
                    Math.Max(60, bounds.Right - left - 4), Math.Max(20, divider - 2 * DetailVerticalIndent));
                if (host.Bounds != target) host.Bounds = target;
                if (!host.Visible) host.Visible = true;
            }
        }

        private bool IsExpanded(object row)
        {
            return row != null && mDetails.ContainsKey(row);
        }
        #endregion

        #region Groups
        public void ExpandAllGroups()
        {
            SetAllGroups(true);
        }

        public void CollapseAllGroups()
        {
            SetAllGroups(false);
        }

        private void SetAllGroups(bool expanded)
        {
            if (mGroups.Count == 0) return;
            foreach (GroupRow group in mGroups) mGroupExpanded[group.Text] = expanded;
            Rebuild();
        }

        internal void ToggleGroup(int handle)
        {
            GroupRow group = GroupOf(handle);
            if (group == null) return;
            mGroupExpanded[group.Text] = !group.Expanded;
            Rebuild();
        }

        internal GridColumn GroupColumn
        {
            get { return mGroupColumn; }
        }

        internal void SetGroupColumn(GridColumn column, bool byUser)
        {
            if (column == mGroupColumn) return;
            mGroupColumn = column;
            mGroupExpanded.Clear();
            Rebuild();
            UpdateGroupPanel();
            if (byUser) RaiseLayout();
        }

        private GroupRow GroupOf(int handle)
        {
            int index = -handle - 1;
            return handle < 0 && handle != InvalidRowHandle && index < mGroups.Count ? mGroups[index] : null;
        }

        private void ShowHandle(int handle)
        {
            if (handle < 0 || mGroupColumn == null || DisplayIndexOf(handle) >= 0) return;
            foreach (GroupRow group in mGroups)
                if (handle >= group.FirstHandle && handle < group.FirstHandle + group.Count)
                {
                    mGroupExpanded[group.Text] = true;
                    Rebuild();
                    return;
                }
        }

        private class GroupRow
        {
            public string Text;
            public int FirstHandle;
            public int Count;
            public bool Expanded;
        }
        #endregion

        #region Columns
        private void NormalizeColumns()
        {
            List<GridColumn> visible = mColumns.Where(c => c.Visible)
                .OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            foreach (GridColumn column in mColumns) column.SetPlace(false, -1);
            for (int i = 0; i < visible.Count; i++) visible[i].SetPlace(true, i);
        }

        internal List<GridColumn> VisibleColumns
        {
            get { return mColumns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }
        }

        internal void SetColumnVisible(GridColumn column, bool visible, int index)
        {
            if (!visible && !column.Visible) return;
            if (visible && index < 0 && column.Visible) return;
            List<GridColumn> order = VisibleColumns;
            order.Remove(column);
            if (visible) order.Insert(index < 0 || index > order.Count ? order.Count : index, column);
            foreach (GridColumn c in mColumns) c.SetPlace(false, -1);
            for (int i = 0; i < order.Count; i++) order[i].SetPlace(true, i);
            ApplyColumnOrder();
            RefreshCustomizationForm();
            if (visible && mFindText.Length > 0) Rebuild();
        }

        internal void OnColumnsChanged()
        {
            if (!IsLive) return;
            NormalizeColumns();
            BuildGridColumns();
            Rebuild();
        }

        internal void OnColumnChanged(GridColumn column)
        {
            if (!IsLive) return;
            mApplying = true;
            try { ApplyColumn(column); }
            finally { mApplying = false; }
            Grid.Invalidate();
        }

        /// <summary>Makes a DataGridView column per GridColumn (a check box column for check
        /// editors, a text column otherwise) and, for a master list, the expand button column.</summary>
        private void BuildGridColumns()
        {
            mApplying = true;
            try
            {
                CloseEditor();
                mRebuilding = true;
                Grid.RowCount = 0;
                Grid.Columns.Clear();
                mGridColumns.Clear();
                mExpanderColumn = null;
                if (mRelations != null)
                {
                    mExpanderColumn = new DataGridViewTextBoxColumn();
                    mExpanderColumn.HeaderText = "";
                    mExpanderColumn.Width = 18;
                    mExpanderColumn.ReadOnly = true;
                    mExpanderColumn.Resizable = DataGridViewTriState.False;
                    mExpanderColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    Grid.Columns.Add(mExpanderColumn);
                }
                foreach (GridColumn column in mColumns)
                {
                    DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemCheckEdit
                        ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    gridColumn.Tag = column;
                    gridColumn.Name = column.Name ?? column.FieldName;
                    gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                    gridColumn.MinimumWidth = 5;
                    mGridColumns[column] = gridColumn;
                    Grid.Columns.Add(gridColumn);
                    ApplyColumn(column);
                    if (column.ColumnEdit != null)
                    {
                        column.ColumnEdit.PropertiesChanged -= OnRepositoryItemChanged;
                        column.ColumnEdit.PropertiesChanged += OnRepositoryItemChanged;
                    }
                }
                ApplyColumnOrder();
            }
            finally
            {
                mApplying = false;
                mRebuilding = false;
            }
        }

        private void OnRepositoryItemChanged(object sender, EventArgs e)
        {
            if (!Grid.IsDisposed) Grid.Invalidate();
        }

        private void ApplyColumn(GridColumn column)
        {
            DataGridViewColumn gridColumn;
            if (!mGridColumns.TryGetValue(column, out gridColumn)) return;
            gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : "";
            gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.Width);
            gridColumn.Resizable = column.OptionsColumn.AllowSize && !column.OptionsColumn.FixedWidth
                ? DataGridViewTriState.True : DataGridViewTriState.False;
            PropertyDescriptor property = FindProperty(column.FieldName, null);
            gridColumn.ValueType = column.ColumnEdit is RepositoryItemCheckEdit ? typeof(bool)
                : property != null ? property.PropertyType : typeof(string);
            gridColumn.ReadOnly = !IsNativeEditable(column);
            gridColumn.Visible = column.Visible;
        }

        /// <summary>Puts the grid's columns in VisibleIndex order, the expand column first.</summary>
        private void ApplyColumnOrder()
        {
            bool applying = mApplying;
            mApplying = true;
            try
            {
                int index = 0;
                if (mExpanderColumn != null) mExpanderColumn.DisplayIndex = index++;
                foreach (GridColumn column in VisibleColumns) mGridColumns[column].DisplayIndex = index++;
                foreach (GridColumn column in mColumns.Where(c => !c.Visible)) mGridColumns[column].DisplayIndex = index++;
                foreach (KeyValuePair<GridColumn, DataGridViewColumn> pair in mGridColumns) pair.Value.Visible = pair.Key.Visible;
            }
            finally
            {
                mApplying = applying;
            }
        }

        private void OnGridColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            GridColumn column = e.Column.Tag as GridColumn;
            if (mApplying || column == null) return;
            column.SetWidthFromGrid(e.Column.Width);
            if (ParentView != null) ((GridView)ParentView).OnDetailResized();
            RaiseLayout();
        }

        /// <summary>A user's drag of a header moves several display indexes; the order is read
        /// back once they are all set.</summary>
        private void OnGridColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (mApplying || mOrderSyncPending) return;
            mOrderSyncPending = true;
            Post(() =>
            {
                mOrderSyncPending = false;
                List<GridColumn> order = mGridColumns.Where(p => p.Key.Visible).OrderBy(p => p.Value.DisplayIndex)
                    .Select(p => p.Key).ToList();
                bool changed = false;
                for (int i = 0; i < order.Count; i++)
                    if (order[i].VisibleIndex != i)
                    {
                        order[i].SetPlace(true, i);
                        changed = true;
                    }
                if (mExpanderColumn != null && mExpanderColumn.DisplayIndex != 0) ApplyColumnOrder();
                if (changed) RaiseLayout();
            });
        }

        private void OnGridColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0) return;
            GridColumn column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) return;
            // A left click always sorts by this column alone, flipping between ascending and
            // descending and clearing every other column's order. In DevExpress, Shift+click adds
            // the column to the existing sort and Ctrl+click removes its sorting.
            SortOrder order = column.mSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            foreach (GridColumn c in mColumns) c.mSortOrder = SortOrder.None;
            column.mSortOrder = order;
            Rebuild();
            RaiseLayout();
        }

        private void UpdateSortGlyphs()
        {
            foreach (KeyValuePair<GridColumn, DataGridViewColumn> pair in mGridColumns)
                pair.Value.HeaderCell.SortGlyphDirection = pair.Key.mSortOrder;
        }

        private GridColumn FirstVisibleColumn()
        {
            return VisibleColumns.FirstOrDefault();
        }

        private int FirstVisibleGridColumnIndex()
        {
            GridColumn first = FirstVisibleColumn();
            if (first != null) return mGridColumns[first].Index;
            foreach (DataGridViewColumn column in Grid.Columns)
                if (column.Visible) return column.Index;
            return -1;
        }

        internal void RaiseLayout()
        {
            if (!mApplying && Layout != null) Layout(this, EventArgs.Empty);
        }
        #endregion

        #region Options
        internal void OnOptionsChanged()
        {
            if (IsLive) ApplyOptions();
        }

        private void ApplyOptions()
        {
            bool applying = mApplying;
            mApplying = true;
            try
            {
                Grid.ReadOnly = !mOptionsBehavior.Editable;
                Grid.MultiSelect = mOptionsSelection.MultiSelect;
                Grid.RowHeadersVisible = mOptionsView.ShowIndicator;
                Grid.CellBorderStyle = mOptionsView.ShowVerticalLines == DefaultBoolean.False
                    ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.Single;
                foreach (GridColumn column in mColumns) ApplyColumn(column);
                ApplyColumnOrder();
                UpdateGroupPanel();
            }
            finally
            {
                mApplying = applying;
            }
        }
        #endregion

        #region Data
        /// <summary>Binds a list (an IList or IListSource); an IBindingList's changes are followed.</summary>
        internal void SetDataSource(object dataSource)
        {
            CloseEditor();
            if (mBindingList != null) mBindingList.ListChanged -= OnListChanged;
            CollapseAllDetails();
            mDataSource = dataSource;
            IListSource listSource = dataSource as IListSource;
            mList = listSource != null ? listSource.GetList() : dataSource as IList;
            mBindingList = mList as IBindingList;
            mRelations = mList as IRelationList;
            if (mRelations != null && mRelations.RelationCount == 0) mRelations = null;
            mProperties = mList != null ? ListBindingHelper.GetListItemProperties(mList) : null;
            if (mBindingList != null) mBindingList.ListChanged += OnListChanged;
            if (!IsLive) return;
            BuildGridColumns();
            ApplyOptions();
            Rebuild();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (Grid.IsDisposed) return;
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                int handle = e.NewIndex >= 0 && e.NewIndex < mList.Count ? HandleOf(mList[e.NewIndex]) : InvalidRowHandle;
                InvalidateHandle(handle);
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged
                || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted) return;
            Rebuild();
        }

        /// <summary>
        /// Recomputes the rows (filter, sort, groups), resizes the grid and keeps the focus on the
        /// same row object where it still exists; FocusedRowChanged follows if the focus moved.
        /// </summary>
        private void Rebuild()
        {
            if (!IsLive || Grid.IsDisposed) return;
            if (mDataUpdateCount > 0)
            {
                mDataDirty = true;
                return;
            }
            CloseEditor();
            int previousHandle = mFocusedHandle;
            object previousRow = mFocusedRow;
            int currentColumn = Grid.CurrentCell != null ? Grid.CurrentCell.ColumnIndex : -1;
            mRebuilding = true;
            try
            {
                mData.Clear();
                if (mList != null)
                    for (int i = 0; i < mList.Count; i++)
                        if (PassesFilter(mList[i])) mData.Add(i);
                SortData();
                mHandleOfRow.Clear();
                for (int h = 0; h < mData.Count; h++) mHandleOfRow[mList[mData[h]]] = h;
                BuildDisplay();
                // Details of rows the filter hides are kept (hidden); those of removed rows go.
                HashSet<object> rows = new HashSet<object>(mList == null ? new object[0] : mList.Cast<object>(), RowComparer.Instance);
                foreach (object row in mDetails.Keys.Where(r => !rows.Contains(r)).ToList())
                {
                    GridView detail = mDetails[row];
                    mDetails.Remove(row);
                    DisposeDetail(detail);
                }
                Grid.RowCount = 0;
                if (Grid.Columns.Count > 0) Grid.RowCount = mDisplay.Count;
                ApplyDetailRowHeights();
            }
            finally
            {
                mRebuilding = false;
            }
            int handle = previousRow != null ? HandleOf(previousRow) : InvalidRowHandle;
            if (handle == InvalidRowHandle && previousRow == null && GroupOf(previousHandle) != null) handle = previousHandle;
            if (handle == InvalidRowHandle && mData.Count > 0)
                handle = previousHandle >= 0 ? Math.Min(previousHandle, mData.Count - 1) : 0;
            if (handle >= 0 && DisplayIndexOf(handle) < 0)
            {
                // The row went into a collapsed group: its group row takes the focus.
                int group = mGroups.FindIndex(g => handle >= g.FirstHandle && handle < g.FirstHandle + g.Count);
                if (group >= 0) handle = -group - 1;
            }
            MoveFocus(handle, currentColumn);
            UpdateSortGlyphs();
            LayoutDetails();
            UpdateFilterPanel();
            if (ParentView != null) ((GridView)ParentView).OnDetailResized();
        }

        private void BuildDisplay()
        {
            mDisplay.Clear();
            mGroups.Clear();
            if (mGroupColumn == null)
            {
                for (int h = 0; h < mData.Count; h++) mDisplay.Add(h);
            }
            else
            {
                GroupRow group = null;
                for (int h = 0; h < mData.Count; h++)
                {
                    object row = GetRow(h);
                    string text = GetDisplayText(mGroupColumn, GetValue(row, mGroupColumn));
                    if (group == null || text != group.Text)
                    {
                        bool expanded;
                        group = new GroupRow { Text = text, FirstHandle = h };
                        group.Expanded = mGroupExpanded.TryGetValue(text, out expanded) ? expanded : mOptionsBehavior.AutoExpandAllGroups;
                        mGroups.Add(group);
                    }
                    group.Count++;
                }
                for (int g = 0; g < mGroups.Count; g++)
                {
                    mDisplay.Add(-g - 1);
                    if (mGroups[g].Expanded)
                        for (int h = mGroups[g].FirstHandle; h < mGroups[g].FirstHandle + mGroups[g].Count; h++) mDisplay.Add(h);
                }
            }
            mDisplayOfHandle = Enumerable.Repeat(-1, mData.Count).ToArray();
            for (int i = 0; i < mDisplay.Count; i++)
                if (mDisplay[i] >= 0) mDisplayOfHandle[mDisplay[i]] = i;
        }

        internal int HandleOf(object row)
        {
            int handle;
            return row != null && mHandleOfRow.TryGetValue(row, out handle) ? handle : InvalidRowHandle;
        }

        private int DisplayIndexOf(int handle)
        {
            if (handle >= 0) return handle < mDisplayOfHandle.Length ? mDisplayOfHandle[handle] : -1;
            return handle == InvalidRowHandle ? -1 : mDisplay.IndexOf(handle);
        }

        private int HandleAt(int gridRow)
        {
            return gridRow >= 0 && gridRow < mDisplay.Count ? mDisplay[gridRow] : InvalidRowHandle;
        }

        private void InvalidateHandle(int handle)
        {
            int row = DisplayIndexOf(handle);
            if (row >= 0 && row < Grid.RowCount) Grid.InvalidateRow(row);
        }

        private void MoveFocus(int handle, int columnIndex)
        {
            int row = DisplayIndexOf(handle);
            if (row >= 0 && row < Grid.RowCount)
            {
                int column = columnIndex >= 0 && columnIndex < Grid.Columns.Count && Grid.Columns[columnIndex].Visible
                    ? columnIndex : FirstVisibleGridColumnIndex();
                if (column >= 0) MoveCurrentCell(column, row);
            }
            else if (handle == InvalidRowHandle && Grid.CurrentCell != null)
            {
                mMovingFocus = true;
                try { Grid.CurrentCell = null; }
                catch (InvalidOperationException) { }
                finally { mMovingFocus = false; }
            }
            UpdateFocusedHandle(handle);
        }

        private void MoveCurrentCell(int column, int row)
        {
            bool selected = Grid.Rows[row].Selected;
            mMovingFocus = true;
            try { Grid.CurrentCell = Grid[column, row]; }
            catch (InvalidOperationException) { }
            finally { mMovingFocus = false; }
            if (!selected)
            {
                Grid.ClearSelection();
                Grid.Rows[row].Selected = true;
            }
        }

        private void OnGridCurrentCellChanged(object sender, EventArgs e)
        {
            if (mRebuilding || mMovingFocus || Grid.CurrentCell == null) return;
            CloseEditor();
            UpdateFocusedHandle(HandleAt(Grid.CurrentCell.RowIndex));
        }

        private void UpdateFocusedHandle(int handle)
        {
            object row = GetRow(handle);
            if (handle == mFocusedHandle && ReferenceEquals(row, mFocusedRow)) return;
            mFocusedHandle = handle;
            mFocusedRow = row;
            if (FocusedRowChanged == null) return;
            mRaisingFocus = true;
            try { FocusedRowChanged(this, new FocusedRowChangedEventArgs(handle)); }
            finally { mRaisingFocus = false; }
        }
        #endregion

        #region Values
        private PropertyDescriptor FindProperty(string fieldName, object row)
        {
            if (string.IsNullOrEmpty(fieldName)) return null;
            PropertyDescriptor property = mProperties != null ? mProperties.Find(fieldName, false) : null;
            if (property == null && row != null) property = TypeDescriptor.GetProperties(row).Find(fieldName, false);
            return property;
        }

        /// <summary>The row's value of the column's field; null for a field the row lacks.</summary>
        internal object GetValue(object row, GridColumn column)
        {
            if (row == null || column == null) return null;
            PropertyDescriptor property = FindProperty(column.FieldName, row);
            return property != null ? property.GetValue(row) : null;
        }

        internal object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return GetValue(GetRow(rowHandle), column);
        }

        /// <summary>The text a cell shows: a look-up's DisplayMember, a date editor's text, or the value.</summary>
        internal string GetDisplayText(GridColumn column, object value)
        {
            RepositoryItem edit = column.ColumnEdit;
            RepositoryItemLookUpEdit lookUp = edit as RepositoryItemLookUpEdit;
            if (lookUp != null) return lookUp.GetDisplayText(value);
            RepositoryItemDateEdit dateEdit = edit as RepositoryItemDateEdit;
            if (dateEdit != null) return dateEdit.GetDisplayText(dateEdit, value);
            if (value == null) return "";
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToShortDateString() + " " + date.ToShortTimeString();
            }
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            return text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0
                ? string.Join(" ", text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) : text;
        }

        /// <summary>Writes a value to the row without an event; false if the field is missing, read-only
        /// or cannot take the value.</summary>
        private bool WriteValue(object row, GridColumn column, object value, out object written)
        {
            written = null;
            PropertyDescriptor property = FindProperty(column == null ? null : column.FieldName, row);
            if (row == null || property == null || property.IsReadOnly) return false;
            if (!TryConvert(value, property.PropertyType, out written)) return false;
            try { property.SetValue(row, written); }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidCastException) { return false; }
            return true;
        }

        internal bool SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object written;
            if (!WriteValue(GetRow(rowHandle), column, value, out written)) return false;
            InvalidateHandle(rowHandle);
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(rowHandle, column, written));
            return true;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || (value is string && (string)value == "" && target != typeof(string)))
            {
                result = null;
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            if (type.IsInstanceOfType(value)) return true;
            try
            {
                TypeConverter converter = TypeDescriptor.GetConverter(target);
                if (converter.CanConvertFrom(value.GetType()))
                {
                    result = converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
                    return true;
                }
                result = Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is NotSupportedException
                || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (Equals(a, b)) return true;
            return a != null && b != null && string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture),
                Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        private void OnGridCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn column = e.ColumnIndex >= 0 ? Grid.Columns[e.ColumnIndex].Tag as GridColumn : null;
            object row = GetRow(HandleAt(e.RowIndex));
            if (column == null || row == null) return;
            object value = GetValue(row, column);
            e.Value = column.ColumnEdit is RepositoryItemCheckEdit ? (object)(value is bool && (bool)value) : value;
        }

        /// <summary>A text cell's edit; once the grid has finished the edit, a changed value is written
        /// (raising CellValueChanged) if its row is still listed.</summary>
        private void OnGridCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn column = e.ColumnIndex >= 0 ? Grid.Columns[e.ColumnIndex].Tag as GridColumn : null;
            object row = GetRow(HandleAt(e.RowIndex));
            object value = e.Value;
            if (column == null || row == null || Equals(GetValue(row, column), value)) return;
            Post(() =>
            {
                int handle = HandleOf(row);
                if (handle >= 0) SetRowCellValue(handle, column, value);
            });
        }

        private void OnGridDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            e.Cancel = false;
            Post(() => { if (Grid.IsCurrentCellInEditMode) Grid.CancelEdit(); });
        }

        private bool IsNativeEditable(GridColumn column)
        {
            RepositoryItem edit = column.ColumnEdit;
            if (edit != null && !(edit is RepositoryItemTextEdit) || edit is RepositoryItemButtonEdit) return false;
            PropertyDescriptor property = FindProperty(column.FieldName, null);
            return mOptionsBehavior.Editable && !column.OptionsColumn.ReadOnly && property != null && !property.IsReadOnly;
        }
        #endregion

        #region Sort and Filter
        private void SortData()
        {
            // Only the first column with a sort order is used, after the group column. DevExpress
            // sorts by every sorted column in SortIndex order.
            GridColumn sortColumn = mColumns.FirstOrDefault(c => c.mSortOrder != SortOrder.None);
            if (sortColumn == null && mGroupColumn == null) return;
            int[] rows = mData.ToArray();
            Comparison<int> compare = (a, b) =>
            {
                int result = 0;
                if (mGroupColumn != null)
                    result = CompareBy(mGroupColumn, a, b, mGroupColumn.mSortOrder == SortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending);
                if (result == 0 && sortColumn != null && sortColumn != mGroupColumn) result = CompareBy(sortColumn, a, b, sortColumn.mSortOrder);
                return result;
            };
            MergeSort(rows, new int[rows.Length], 0, rows.Length, compare);
            mData.Clear();
            mData.AddRange(rows);
        }

        /// <summary>A stable sort that tolerates inconsistent comparisons.</summary>
        private static void MergeSort(int[] items, int[] buffer, int start, int end, Comparison<int> compare)
        {
            if (end - start < 2) return;
            int middle = (start + end) / 2;
            MergeSort(items, buffer, start, middle, compare);
            MergeSort(items, buffer, middle, end, compare);
            int left = start, right = middle, k = start;
            while (left < middle && right < end) buffer[k++] = compare(items[right], items[left]) < 0 ? items[right++] : items[left++];
            while (left < middle) buffer[k++] = items[left++];
            while (right < end) buffer[k++] = items[right++];
            Array.Copy(buffer, start, items, start, end - start);
        }

        private int CompareBy(GridColumn column, int index1, int index2, SortOrder order)
        {
            object row1 = mList[index1], row2 = mList[index2];
            object value1 = GetValue(row1, column), value2 = GetValue(row2, column);
            int result = 0;
            bool handled = false;
            if (column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                CustomColumnSortEventArgs e = new CustomColumnSortEventArgs(column, row1, row2, value1, value2);
                CustomColumnSort(this, e);
                handled = e.Handled;
                result = e.Result;
            }
            if (!handled)
            {
                if (column.ColumnEdit is RepositoryItemLookUpEdit || column.SortMode == ColumnSortMode.DisplayText)
                    result = string.Compare(GetDisplayText(column, value1), GetDisplayText(column, value2), StringComparison.CurrentCulture);
                else result = CompareValues(value1, value2);
            }
            return order == SortOrder.Descending ? -result : result;
        }

        private static int CompareValues(object value1, object value2)
        {
            if (value1 == null || value2 == null) return value1 == null ? (value2 == null ? 0 : -1) : 1;
            IComparable comparable = value1 as IComparable;
            if (comparable != null && value1.GetType() == value2.GetType()) return comparable.CompareTo(value2);
            return string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
        }

        private bool PassesFilter(object row)
        {
            if (mFilter != null && !mFilter.Matches(GetDisplayText(mFilter.Column, GetValue(row, mFilter.Column)))) return false;
            if (mFindText.Length == 0) return true;
            foreach (GridColumn column in mColumns)
            {
                if (!column.Visible || column.ColumnEdit is RepositoryItemCheckEdit) continue;
                if (GetDisplayText(column, GetValue(row, column)).IndexOf(mFindText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }
        #endregion

        #region Disposal
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseEditor();
                if (mBindingList != null) mBindingList.ListChanged -= OnListChanged;
                mBindingList = null;
                CollapseAllDetails();
                HideCustomization();
                foreach (GridColumn column in mColumns)
                    if (column.ColumnEdit != null) column.ColumnEdit.PropertiesChanged -= OnRepositoryItemChanged;
                if (!Host.IsDisposed)
                {
                    if (Host.Parent != null) Host.Parent.Controls.Remove(Host);
                    Host.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>Runs an action once the current control event has finished (at once without a window).</summary>
        internal void Post(Action action)
        {
            if (Grid.IsHandleCreated && !Grid.IsDisposed)
                Grid.BeginInvoke(new MethodInvoker(() => { if (!Grid.IsDisposed) action(); }));
            else if (!Grid.IsDisposed) action();
        }

        /// <summary>Compares rows by reference, whatever Equals the row type defines.</summary>
        private class RowComparer : IEqualityComparer<object>
        {
            public static readonly RowComparer Instance = new RowComparer();

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
