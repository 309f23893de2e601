// Stands in for the DevExpress WinForms suite (DevExpress.XtraTreeList and its .Columns and
// .Nodes), which no registry serves: a plain stand-in on System.Windows.Forms.TreeView, written from
// this project's callers. It builds the tree from a flat bound list by key and parent key, keeps
// focus and expansion by key across refreshes, edits a node's label in a text box of its own and
// writes the new text into the bound record. Appearance and view options are stored and ignored.
namespace DevExpress.XtraTreeList
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public enum TreeListState { Regular, Editing }

    public enum HitInfoType { None, Cell, Row }

    #region Events

    public class GetStateImageEventArgs : EventArgs
    {
        public GetStateImageEventArgs(TreeListNode node, int imageIndex)
        {
            Node = node;
            NodeImageIndex = imageIndex;
        }

        public TreeListNode Node { get; private set; }

        public int NodeImageIndex { get; set; }
    }

    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node)
        {
            Node = node;
        }

        /// <summary>The focused node; null when nothing is focused.</summary>
        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    #endregion

    #region Options

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    public class TreeListOptionsBehavior
    {
        /// <summary>Whether ShowEditor may open the label editor.</summary>
        public bool Editable { get; set; } = true;

        public bool ImmediateEditor { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType type)
        {
            HitInfoType = type;
        }

        public HitInfoType HitInfoType { get; private set; }
    }

    #endregion

    /// <summary>
    /// A tree bound to a flat list: each record's ParentFieldName value names the KeyFieldName
    /// value of its parent record; a record whose parent key matches no record is a root. The
    /// order of the list decides only the order among siblings. Changes to the list show after
    /// RefreshDataSource.
    /// </summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly TreeListColumnCollection mColumns = new TreeListColumnCollection();
        private readonly Dictionary<object, TreeListNode> mNodesByKey = new Dictionary<object, TreeListNode>();
        private object mDataSource;
        private object mStateImageList;
        private TreeListNode mFocusedNode;
        private object mFocusedRecord;
        private bool mInternalChange;
        private bool mInitializing;
        private TreeListState mState = TreeListState.Regular;
        private TextBox mEditor;
        private TreeListNode mEditNode;

        public TreeList()
        {
            Appearance = new TreeListAppearanceCollection();
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsView = new TreeListOptionsView();
            HideSelection = false;
        }

        #region Properties

        public TreeListAppearanceCollection Appearance { get; private set; }

        public TreeListOptionsBehavior OptionsBehavior { get; private set; }

        public TreeListOptionsView OptionsView { get; private set; }

        public TreeListColumnCollection Columns => mColumns;

        public string KeyFieldName { get; set; } = "ID";

        public string ParentFieldName { get; set; } = "ParentID";

        /// <summary>An ImageCollection (or ImageList) whose images GetStateImage picks by index.</summary>
        public new object StateImageList
        {
            get => mStateImageList;
            set
            {
                mStateImageList = value;
                ApplyImages();
            }
        }

        /// <summary>A list of records (any IEnumerable); setting it builds the tree.</summary>
        public object DataSource
        {
            get => mDataSource;
            set
            {
                mDataSource = value;
                if (!mInitializing) RefreshDataSource();
            }
        }

        public TreeListState State => mState;

        /// <summary>The focused node; setting it selects the node and raises FocusedNodeChanged on a change.</summary>
        public TreeListNode FocusedNode
        {
            get => mFocusedNode;
            set
            {
                mInternalChange = true;
                try { SelectedNode = value; }
                finally { mInternalChange = false; }
                SyncFocus();
            }
        }

        #endregion

        #region Events

        public event GetStateImageEventHandler GetStateImage;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        /// <summary>Raised after the label editor has closed, committed or not.</summary>
        public event EventHandler HiddenEditor;

        /// <summary>Raised after a changed label is written into the record.</summary>
        public event CellValueChangedEventHandler CellValueChanged;

        #endregion

        #region Data

        public object GetDataRecordByNode(TreeListNode node) => node?.Record;

        public TreeListNode FindNodeByKeyID(object key)
        {
            TreeListNode node;
            return key != null && mNodesByKey.TryGetValue(key, out node) ? node : null;
        }

        /// <summary>
        /// Rebuilds the nodes from the bound list. A key seen before keeps its node object, its
        /// expansion and the focus; when the focused key is gone the focus moves to its nearest
        /// remaining ancestor, or else to the first node.
        /// </summary>
        public void RefreshDataSource()
        {
            CloseEditor(true);
            var records = new List<object>();
            var list = mDataSource as IEnumerable;
            if (list != null)
                foreach (var record in list)
                    if (record != null) records.Add(record);

            var focusedPath = new List<object>();
            for (var n = mFocusedNode; n != null; n = n.Parent as TreeListNode) focusedPath.Add(n.Key);
            var expanded = new HashSet<object>();
            foreach (var pair in mNodesByKey)
                if (pair.Value.TreeView == this && pair.Value.IsExpanded) expanded.Add(pair.Key);

            mInternalChange = true;
            BeginUpdate();
            try
            {
                var nodes = new Dictionary<object, TreeListNode>();
                var ordered = new List<TreeListNode>();
                foreach (var record in records)
                {
                    var key = GetValue(record, KeyFieldName);
                    if (key == null || nodes.ContainsKey(key)) continue;
                    TreeListNode node;
                    if (!mNodesByKey.TryGetValue(key, out node)) node = new TreeListNode(key);
                    node.Record = record;
                    node.Text = GetDisplayText(record);
                    node.PendingParent = null;
                    nodes.Add(key, node);
                    ordered.Add(node);
                }

                foreach (var node in mNodesByKey.Values) node.Nodes.Clear();
                Nodes.Clear();
                mNodesByKey.Clear();
                foreach (var pair in nodes) mNodesByKey.Add(pair.Key, pair.Value);

                foreach (var node in ordered)
                {
                    var parent = FindNodeByKeyID(GetValue(node.Record, ParentFieldName));
                    // A parent that is the node itself or below it would make a cycle: such a node is a root.
                    if (parent != null && !IsBelow(parent, node)) node.PendingParent = parent;
                }
                foreach (var node in ordered)
                    (node.PendingParent != null ? node.PendingParent.Nodes : Nodes).Add(node);

                foreach (var node in ordered)
                {
                    node.ImageIndex = node.SelectedImageIndex = RaiseGetStateImage(node);
                    if (expanded.Contains(node.Key)) node.Expand();
                }

                TreeListNode focus = null;
                foreach (var key in focusedPath)
                    if ((focus = FindNodeByKeyID(key)) != null) break;
                if (focus == null && Nodes.Count > 0) focus = (TreeListNode)Nodes[0];
                SelectedNode = focus;
            }
            finally
            {
                EndUpdate();
                mInternalChange = false;
            }
            SyncFocus();
        }

        // Whether candidate is node or lies below it, following the parents set so far.
        private static bool IsBelow(TreeListNode candidate, TreeListNode node)
        {
            var seen = new HashSet<TreeListNode>();
            for (var n = candidate; n != null && seen.Add(n); n = n.PendingParent)
                if (n == node) return true;
            return false;
        }

        private string DisplayFieldName
        {
            get
            {
                TreeListColumn display = null;
                foreach (TreeListColumn column in mColumns)
                    if (column.Visible && (display == null || column.VisibleIndex < display.VisibleIndex)) display = column;
                return display?.FieldName;
            }
        }

        private TreeListColumn DisplayColumn
        {
            get
            {
                foreach (TreeListColumn column in mColumns)
                    if (column.FieldName == DisplayFieldName) return column;
                return null;
            }
        }

        private string GetDisplayText(object record)
        {
            var field = DisplayFieldName;
            var value = field != null ? GetValue(record, field) : record;
            return value?.ToString() ?? "";
        }

        private static object GetValue(object record, string field)
        {
            if (record == null || string.IsNullOrEmpty(field)) return null;
            var property = TypeDescriptor.GetProperties(record)[field];
            return property?.GetValue(record);
        }

        private int RaiseGetStateImage(TreeListNode node)
        {
            var e = new GetStateImageEventArgs(node, -1);
            GetStateImage?.Invoke(this, e);
            return e.NodeImageIndex;
        }

        private void ApplyImages()
        {
            var images = mStateImageList as ImageCollection;
            ImageList list = images != null ? images.ToImageList() : mStateImageList as ImageList;
            // Without images the nodes keep no blank icon space.
            ImageList = list != null && list.Images.Count > 0 ? list : null;
        }

        #endregion

        #region Focus

        // Raises FocusedNodeChanged when the selected node or its record differs from the last one reported.
        private void SyncFocus()
        {
            var node = SelectedNode as TreeListNode;
            var record = node?.Record;
            if (node == mFocusedNode && record == mFocusedRecord) return;
            mFocusedNode = node;
            mFocusedRecord = record;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (!mInternalChange) SyncFocus();
        }

        /// <summary>A right click focuses the node under the mouse before any MouseUp handler runs.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var node = NodeAtRow(e.Y);
                if (node != null) FocusedNode = node;
            }
            base.OnMouseDown(e);
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var node = NodeAtRow(point.Y);
            if (node == null || point.X < 0 || point.X >= ClientSize.Width) return new TreeListHitInfo(HitInfoType.None);
            var type = point.X >= node.Bounds.Left && point.X < node.Bounds.Right ? HitInfoType.Cell : HitInfoType.Row;
            return new TreeListHitInfo(type);
        }

        private TreeListNode NodeAtRow(int y)
        {
            for (var node = TopNode; node != null; node = node.NextVisibleNode)
            {
                var bounds = node.Bounds;
                if (y >= bounds.Top && y < bounds.Bottom) return node as TreeListNode;
                if (bounds.Top > y) break;
            }
            return null;
        }

        #endregion

        #region Editing

        /// <summary>Opens a text box over the focused node's label when editing is allowed.</summary>
        public void ShowEditor()
        {
            if (!OptionsBehavior.Editable || mFocusedNode == null || mEditor != null) return;
            mEditNode = mFocusedNode;
            mEditNode.EnsureVisible();
            var bounds = mEditNode.Bounds;
            mEditor = new EditorBox { Text = mEditNode.Text, Font = Font };
            mEditor.Bounds = new Rectangle(bounds.Left, bounds.Top + (bounds.Height - mEditor.Height) / 2,
                Math.Max(bounds.Width + 40, 120), mEditor.Height);
            mEditor.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
                e.SuppressKeyPress = true;
                CloseEditor(e.KeyCode == Keys.Enter);
            };
            mEditor.LostFocus += (s, e) => CloseEditor(true);
            Controls.Add(mEditor);
            mState = TreeListState.Editing;
            mEditor.Focus();
            mEditor.SelectAll();
        }

        /// <summary>On commit of a changed text: the text goes into the record, then CellValueChanged; then always HiddenEditor.</summary>
        private void CloseEditor(bool commit)
        {
            if (mEditor == null) return;
            var editor = mEditor;
            var node = mEditNode;
            mEditor = null;
            mEditNode = null;
            var text = editor.Text;
            Controls.Remove(editor);
            editor.Dispose();
            mState = TreeListState.Regular;
            Focus();

            if (commit && text != node.Text)
            {
                var property = TypeDescriptor.GetProperties(node.Record)[DisplayFieldName ?? ""];
                if (property != null && !property.IsReadOnly)
                {
                    property.SetValue(node.Record, text);
                    node.Text = GetDisplayText(node.Record);
                    CellValueChanged?.Invoke(this, new CellValueChangedEventArgs());
                }
            }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        // Keeps Enter and Escape from the form's accept and cancel buttons.
        private class EditorBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                var key = keyData & Keys.KeyCode;
                return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
            }
        }

        #endregion

        #region ISupportInitialize

        public void BeginInit() => mInitializing = true;

        public void EndInit()
        {
            mInitializing = false;
            ApplyImages();
            if (mDataSource != null) RefreshDataSource();
        }

        #endregion
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    using System.Windows.Forms;

    /// <summary>One node per record key; the same object stays for the key across refreshes.</summary>
    public class TreeListNode : TreeNode
    {
        internal TreeListNode(object key)
        {
            Key = key;
        }

        internal object Key { get; private set; }

        internal object Record { get; set; }

        internal TreeListNode PendingParent { get; set; }

        public bool Expanded
        {
            get => IsExpanded;
            set
            {
                if (value) Expand();
                else Collapse();
            }
        }

        /// <summary>Whether node is this node's parent, grandparent or any ancestor further up.</summary>
        public bool HasAsParent(TreeListNode node)
        {
            if (node == null) return false;
            for (var parent = Parent; parent != null; parent = parent.Parent)
                if (parent == node) return true;
            return false;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    using System.Collections;
    using System.Collections.Generic;

    public class TreeListColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; } = 75;
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
    }

    public class TreeListColumnCollection : IEnumerable
    {
        private readonly List<TreeListColumn> mColumns = new List<TreeListColumn>();

        public int Count => mColumns.Count;

        public TreeListColumn this[int index] => mColumns[index];

        public TreeListColumn this[string fieldName] => mColumns.Find(c => c.FieldName == fieldName);

        public void Add(TreeListColumn column) => mColumns.Add(column);

        public void AddRange(TreeListColumn[] columns) => mColumns.AddRange(columns);

        public IEnumerator GetEnumerator() => mColumns.GetEnumerator();
    }
}
