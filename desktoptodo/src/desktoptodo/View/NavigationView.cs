/*
 * Shows the navigation tree, a DevExpress TreeList bound to one flat list of Navigation records
 * that it nests by matching each record's ParentId to another record's Id. The constructor builds
 * five root nodes and the fixed due-date and completion children, then binds the list. Folders,
 * contexts and tags are later added to or removed from that list, followed by a data-source
 * refresh so the tree picks up the change. Focus changes, in-place title edits and right-clicks
 * are passed on as events carrying the Navigation involved, and ConfigManager stores the last
 * focused Id and each root's expanded state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace desktoptodo.View
{

    ///<summary>
    /// Summary description for NavigationView.
    ///</summary>
    public class NavigationView : XtraUserControl
    {
        #region EventHandlers

        private DevExpress.XtraTreeList.Columns.TreeListColumn titleColumn;
        private DevExpress.XtraTreeList.TreeList navigationTreeList;
        private DevExpress.Utils.ImageCollection imageCollection;
        /// <summary>
        /// Raised with the newly focused record, or with the folder root when no node is focused.
        /// </summary>
        public event EventHandler<NavigationEventArgs> FocusedNavigationChanged;
        /// <summary>
        /// Raised after a title edit has been saved through the focused record's Save.
        /// </summary>
        public event EventHandler<NavigationEventArgs> FocusedNavigationEdited;
        /// <summary>
        /// Raised on a right-click over a row of the folder or context root or of any node beneath
        /// them.
        /// </summary>
        public event EventHandler<NavigationEventArgs> ShowContextMenu;

        #endregion

        #region NavigationEventArgs

        public class NavigationEventArgs : EventArgs
        {
            private Navigation navigation;

            public Navigation Navigation
            {
                get => navigation;
                set => navigation = value;
            }
        }

        #endregion

        /// <summary>
        /// The tree's data source; changes to it appear only after RefreshDataSource, which the
        /// adding, deleting and tag-loading methods call.
        /// </summary>
        private List<Navigation> navList;
        public List<Navigation> NavList => navList;

        private Navigation navFolder;
        public Navigation NavFolder => navFolder;

        private Navigation navContext;
        public Navigation NavContext => navContext;

        private Navigation navTag;
        private Navigation navDueDate;
        private Navigation navCompletion;

        /// <summary>
        /// Reads the focused node's record and falls back to the folder root when nothing is
        /// focused; setting it focuses the tree node that GetView returns for the given record.
        /// </summary>
        public Navigation FocusedNavigation
        {
            get
            {
                if (navigationTreeList.FocusedNode == null) return NavFolder;

                return navigationTreeList.GetDataRecordByNode(navigationTreeList.FocusedNode) as Navigation;
            }

            set => navigationTreeList.FocusedNode = value.GetView(navigationTreeList);
        }

        /// <summary>
        /// InitializeComponent creates the tree and InitializeNavigation fills NavList, so both
        /// must run before the list is bound as the data source.
        /// </summary>
        public NavigationView()
        {
            configManager = new ConfigManager();
            InitializeComponent();
            InitializeNavigation();
            navigationTreeList.DataSource = NavList;
        }

        private ConfigManager configManager;
        public void ExpandAll() => navigationTreeList.ExpandAll();

        /// <summary>
        /// Drops every direct child of the folder, context and tag roots, keeping the roots and the
        /// fixed due-date and completion children; it does not refresh the tree itself.
        /// </summary>
        public void ClearData()
        {
            NavList.RemoveAll(IsFolderChild);
            NavList.RemoveAll(IsContextChild);
            NavList.RemoveAll(IsTagChild);
        }

        /// <summary>
        /// Replaces all tag children: old ones are removed, one TagNavigation is appended per tag,
        /// and a No Tag entry is inserted at list index 0, so with an empty list only No Tag
        /// remains.
        /// </summary>
        public void LoadTags(List<string> tags)
        {
            NavList.RemoveAll(IsTagItem);
            tags.ForEach(AddTagNavigation);
            NavList.Insert(0, new NoTagNavigation(navTag));
            navigationTreeList.RefreshDataSource();
        }

        public void Add(Galvonix.DesktopTodo.Model.Folder folder)
        {
            NavList.Add(new FolderNavigation(folder, NavFolder));
            navigationTreeList.RefreshDataSource();
        }

        public void Add(Galvonix.DesktopTodo.Model.Context context)
        {
            NavList.Add(new ContextNavigation(context, NavContext));
            navigationTreeList.RefreshDataSource();
        }

        /// <summary>
        /// Editing is switched on only for this editor session; navigationTreeList_HiddenEditor
        /// switches it off again when the editor closes.
        /// </summary>
        public void Edit()
        {
            navigationTreeList.OptionsBehavior.Editable = true;
            navigationTreeList.ShowEditor();
        }

        public void Delete(Navigation navigation)
        {
            NavList.Remove(navigation);
            navigationTreeList.RefreshDataSource();
        }

        /// <summary>
        /// Scans for the FolderNavigation wrapping this folder and deletes the first match; the
        /// break is needed because Delete removes from NavList, and continuing a foreach over a
        /// modified List would throw.
        /// </summary>
        public void Delete(Galvonix.DesktopTodo.Model.Folder folder)
        {
            foreach (var navigation in NavList)
            {
                var nf = navigation as FolderNavigation;
                if (nf == null || nf.Folder != folder) continue;

                Delete(nf);
                break;
            }
        }

        public void Delete(Galvonix.DesktopTodo.Model.Context context)
        {
            foreach (var navigation in NavList)
            {
                var nc = navigation as ContextNavigation;
                if (nc == null || nc.Context != context) continue;

                Delete(nc);
                break;
            }
        }

        /// <summary>
        /// Looks up the record whose Id matches the saved one; if none matches, for example because
        /// that folder was deleted, focus stays where it is.
        /// </summary>
        public void LoadLastNav()
        {
            var navigation = NavList.FirstOrDefault(IsLastNavigation);
            if (navigation != null) FocusedNavigation = navigation;
        }

        public void SaveLastNav()
        {
            if (FocusedNavigation != null) configManager.CurrentNavigation = FocusedNavigation.Id;
        }

        /// <summary>
        /// Needs the tree nodes to exist, so it must run after the data source is bound; each
        /// root's node is found through GetView.
        /// </summary>
        public void LoadNavExpandStates()
        {
            navFolder.GetView(navigationTreeList).Expanded = configManager.FolderExpanded;
            navContext.GetView(navigationTreeList).Expanded = configManager.ContextExpanded;
            navTag.GetView(navigationTreeList).Expanded = configManager.TagExpanded;
            navDueDate.GetView(navigationTreeList).Expanded = configManager.DueDateExpanded;
            navCompletion.GetView(navigationTreeList).Expanded = configManager.CompletionExpanded;
        }

        public void SaveNavExpandStates()
        {
            configManager.FolderExpanded = navFolder.GetView(navigationTreeList).Expanded;
            configManager.ContextExpanded = navContext.GetView(navigationTreeList).Expanded;
            configManager.TagExpanded = navTag.GetView(navigationTreeList).Expanded;
            configManager.DueDateExpanded = navDueDate.GetView(navigationTreeList).Expanded;
            configManager.CompletionExpanded = navCompletion.GetView(navigationTreeList).Expanded;
        }

        public void BeginUpdate() => navigationTreeList.BeginUpdate();

        public void EndUpdate() => navigationTreeList.EndUpdate();

        /// <summary>
        /// The five roots have a null ParentId, which makes them top-level nodes; their Ids are
        /// fixed strings, and the shown child types build their own Ids from the parent Id, so
        /// changing a root Id would stop saved CurrentNavigation values from matching.
        /// </summary>
        private void InitializeNavigation()
        {
            navList = new List<Navigation>();

            navFolder = new Navigation
            {
                Id = "IoI47g2Ff6e31999",
                ParentId = null,
                Title = "Folder",
                ImageIndex = 0
            };

            navContext = new Navigation
            {
                Id = "ZI607g2F8Ce17s13",
                ParentId = null,
                Title = "Context",
                ImageIndex = 1
            };

            navTag = new Navigation
            {
                Id = "34g1Cg2F6ef2F9Cp",
                ParentId = null,
                Title = "Tag",
                ImageIndex = 10
            };

            navDueDate = new Navigation
            {
                Id = "dD9A97g2Ffsdsa9B",
                ParentId = null,
                Title = "Due Date View",
                ImageIndex = 8
            };

            navCompletion = new Navigation
            {
                Id = "sd23A3g2F56Ae4s1",
                ParentId = null,
                Title = "Completion View",
                ImageIndex = 9
            };

            NavList.Add(NavFolder);
            NavList.Add(NavContext);
            NavList.Add(navTag);

            NavList.Add(navDueDate);
            NavList.Add(new OverdueNavigation(navDueDate));
            NavList.Add(new DueTodayNavigation(navDueDate));
            NavList.Add(new DueTomorrowNavigation(navDueDate));
            NavList.Add(new NoDueDateNavigation(navDueDate));

            NavList.Add(navCompletion);
            NavList.Add(new CompletedTodayNavigation(navCompletion));
            NavList.Add(new CompletedYesterdayNavigation(navCompletion));
            NavList.Add(new NotCompletedNavigation(navCompletion));
        }

        /// <summary>
        /// Picks each node's icon from its record's ImageIndex, used as an index into
        /// imageCollection.
        /// </summary>
        private void navigationTreeList_GetStateImage(object sender,
            DevExpress.XtraTreeList.GetStateImageEventArgs e)
        {
            var nav = (Navigation)navigationTreeList.GetDataRecordByNode(e.Node);
            e.NodeImageIndex = nav.ImageIndex;
        }

        /// <summary>
        /// A null node is reported as the folder root, matching the FocusedNavigation getter.
        /// </summary>
        private void navigationTreeList_FocusedNodeChanged(object sender,
            DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            Navigation n;
            if (e.Node != null)
                n = navigationTreeList.GetDataRecordByNode(e.Node) as Navigation;
            else
                n = NavFolder;

            if (FocusedNavigationChanged != null)
                FocusedNavigationChanged(this, new NavigationEventArgs { Navigation = n });
        }

        private void navigationTreeList_MouseUp(object sender,
            MouseEventArgs e)
        {
            var treeList = sender as DevExpress.XtraTreeList.TreeList;

            // Only a right-click with no modifier keys is handled, and only while the tree is in
            // its Regular state.
            if (e.Button == MouseButtons.Right
                    && Control.ModifierKeys == Keys.None
                    && treeList.State == DevExpress.XtraTreeList.TreeListState.Regular)
            {
                // Limits the menu to the folder and context roots and their descendants; tag,
                // due-date and completion nodes get none.
                if (treeList.FocusedNode == NavFolder.GetView(treeList)
                    || treeList.FocusedNode == NavContext.GetView(treeList)
                    || treeList.FocusedNode.HasAsParent(NavFolder.GetView(treeList))
                    || treeList.FocusedNode.HasAsParent(NavContext.GetView(treeList)))
                {
                    var point = treeList.PointToClient(Control.MousePosition);
                    var hitInfo = treeList.CalcHitInfo(point);

                    // The hit test makes sure the click landed on a row or cell rather than on
                    // empty space below the nodes.
                    if (hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell
                        || hitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Row)
                    {
                        ShowContextMenu(this, new NavigationEventArgs { Navigation = FocusedNavigation });
                    }
                }
            }
        }

        private void navigationTreeList_HiddenEditor(object e,
            EventArgs x)
        {
            // Returns the tree to read-only after an edit, so titles can change only through Edit.
            navigationTreeList.OptionsBehavior.Editable = false;
        }

        private void navigationTreeList_CellValueChanged(object sender,
            DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {            
            // Persists the edit through the focused record before listeners are told, so handlers
            // see the saved state.
            FocusedNavigation.Save();
            if (FocusedNavigationEdited != null)
                FocusedNavigationEdited(this, new NavigationEventArgs { Navigation = FocusedNavigation });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generiert Code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationView));
            this.navigationTreeList = new DevExpress.XtraTreeList.TreeList();
            this.titleColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageCollection = new DevExpress.Utils.ImageCollection();
            ((System.ComponentModel.ISupportInitialize)(this.navigationTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // navigationTreeList
            // 
            this.navigationTreeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationTreeList.Appearance.FocusedCell.BackColor2 = System.Drawing.Color.White;
            this.navigationTreeList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.navigationTreeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.White;
            this.navigationTreeList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.navigationTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.titleColumn });
            this.navigationTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationTreeList.KeyFieldName = "Id";
            this.navigationTreeList.Location = new System.Drawing.Point(0, 0);
            this.navigationTreeList.Name = "navigationTreeList";
            this.navigationTreeList.OptionsBehavior.Editable = false;
            this.navigationTreeList.OptionsBehavior.ImmediateEditor = false;
            this.navigationTreeList.OptionsView.ShowColumns = false;
            this.navigationTreeList.OptionsView.ShowHorzLines = false;
            this.navigationTreeList.OptionsView.ShowIndicator = false;
            this.navigationTreeList.OptionsView.ShowVertLines = false;
            this.navigationTreeList.ParentFieldName = "ParentId";
            this.navigationTreeList.Size = new System.Drawing.Size(254, 400);
            this.navigationTreeList.StateImageList = imageCollection;
            this.navigationTreeList.TabIndex = 1;
            navigationTreeList.GetStateImage += navigationTreeList_GetStateImage;
            navigationTreeList.FocusedNodeChanged += navigationTreeList_FocusedNodeChanged;
            navigationTreeList.HiddenEditor += navigationTreeList_HiddenEditor;
            navigationTreeList.CellValueChanged += navigationTreeList_CellValueChanged; 
            navigationTreeList.MouseUp += navigationTreeList_MouseUp;
            // 
            // titleColumn
            // 
            this.titleColumn.Caption = "Title";
            this.titleColumn.FieldName = "Title";
            this.titleColumn.MinWidth = 33;
            this.titleColumn.Name = "treeListColumn1";
            this.titleColumn.Visible = true;
            this.titleColumn.VisibleIndex = 0;
            this.titleColumn.Width = 167;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            this.imageCollection.Images.SetKeyName(0, "Folder.png");
            this.imageCollection.Images.SetKeyName(1, "Label_16x16.png");
            this.imageCollection.Images.SetKeyName(2, "Star_16x16.png");
            this.imageCollection.Images.SetKeyName(3, "Calendar_16x16.png");
            this.imageCollection.Images.SetKeyName(4, "Star_Red_16x16.png");
            this.imageCollection.Images.SetKeyName(5, "Star_Gray_16x16.png");
            this.imageCollection.Images.SetKeyName(6, "Calendar_Red_16x16.png");
            this.imageCollection.Images.SetKeyName(7, "Calendar_NoDate_16x16.png");
            this.imageCollection.Images.SetKeyName(8, "Eye_16x16.png");
            this.imageCollection.Images.SetKeyName(9, "Symbol_Completed_16x16.png");
            this.imageCollection.Images.SetKeyName(10, "Tag_16x16.png");
            this.imageCollection.Images.SetKeyName(11, "Error_16x16.png");
            // 
            // NavigationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navigationTreeList);
            this.Name = "NavigationView";
            this.Size = new System.Drawing.Size(254, 400);
            ((System.ComponentModel.ISupportInitialize)(this.navigationTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// These predicates match direct children only, by comparing ParentId with a root's Id;
        /// grandchildren are not matched.
        /// </summary>
        private bool IsFolderChild(Navigation navigation)
        {
            return navigation.ParentId == NavFolder.Id;
        }

        private bool IsContextChild(Navigation navigation)
        {
            return navigation.ParentId == NavContext.Id;
        }

        private bool IsTagChild(Navigation navigation)
        {
            return navigation.ParentId == navTag.Id;
        }

        private bool IsTagItem(Navigation navigation)
        {
            return navigation.ParentId == navTag.Id;
        }

        private void AddTagNavigation(string tag)
        {
            // The tag root is passed as parent, so the new entry nests under it.
            NavList.Add(new TagNavigation(tag, navTag));
        }

        private bool IsLastNavigation(Navigation navigation)
        {
            return navigation.Id == configManager.CurrentNavigation;
        }
    }
}
