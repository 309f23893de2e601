/*
 * Keeps a navigation tree in step with the data context and the tag manager. It fills the tree
 * with folders, contexts and tags, and turns the user's add, delete, rename, focus and
 * context-menu actions into calls on the context, the data view controller or the application
 * view. Add and Delete never change the tree directly. The tree changes only when the context
 * raises its added or deleted events, which the DbContext setter subscribes to, so a context must
 * be assigned before anything else runs.
 */
using System;
using System.Linq;
using desktoptodo.View;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.DataAccess;
using DevExpress.XtraEditors;

namespace desktoptodo.Controller
{
    public class NavigationViewController
    {
        private DesktopTodoContext fDbContext;
        public DesktopTodoContext DbContext {
            get {
                return fDbContext;
            }

            // Assigning a context wires its four add and delete events to the handlers at the end
            // of this class. Without this, saved changes would reach the database but never appear
            // in the tree.
            set {
                fDbContext = value;
                fDbContext.FolderAdded += fDbContext_FolderAdded;
                fDbContext.FolderDeleted += fDbContext_FolderDeleted;
                fDbContext.ContextAdded += fDbContext_ContextAdded;
                fDbContext.ContextDeleted += fDbContext_ContextDeleted;
            }
        }

        private Galvonix.DesktopTodo.Model.TagManager fTagManager;

        private NavigationView fNavView;
        private IApplicationView fAppView;

        /// <summary>
        /// May be null; focus changes then only update the application's navigation status.
        /// </summary>
        public DataViewController ActiveDataViewController { get; set; }

        /// <summary>
        /// View and tag events are subscribed before LoadDbContext fills the tree, so every later
        /// change is caught.
        /// </summary>
        public NavigationViewController(IApplicationView appView, NavigationView navView,
            DesktopTodoContext dbContext, TagManager tagManager)
        {
            fAppView = appView;
            fNavView = navView;
            fNavView.FocusedNavigationChanged += new EventHandler<NavigationView.NavigationEventArgs>(fNavView_FocusedNavigationChanged);
            fNavView.FocusedNavigationEdited += new EventHandler<NavigationView.NavigationEventArgs>(fNavView_FocusedNavigationEdited);
            fNavView.ShowContextMenu += new EventHandler<NavigationView.NavigationEventArgs>(navView_ShowContextMenu);

            fTagManager = tagManager;
            fTagManager.Updated += new EventHandler(OnTagUpdated);

            LoadDbContext(dbContext);
        }

        public void LoadDbContext(DesktopTodoContext dbContext)
        {
            this.DbContext = dbContext;
            ReloadData();
            fNavView.ExpandAll();
        }

        /// <summary>
        /// BeginUpdate and EndUpdate wrap the rebuild so the tree is refreshed once rather than
        /// once per node. The tree is cleared first, so calling this again does not duplicate
        /// nodes. ToList loads each query fully before the nodes are added.
        /// </summary>
        public void ReloadData()
        {
            fNavView.BeginUpdate();
            fNavView.ClearData();

            fDbContext.Folders.ToList().ForEach(item => fNavView.Add(item));
            fDbContext.Contexts.ToList().ForEach(item => fNavView.Add(item));

            fNavView.LoadTags(fTagManager.Tags);

            fNavView.EndUpdate();
        }

        /// <summary>
        /// The focused node decides what is created. The folder root or any direct child of it
        /// gives a folder, and the context root or a direct child gives a context. Any other node,
        /// or no focus, does nothing. For example, focusing a folder whose ParentId equals
        /// NavFolder.Id shows "Add new Folder".
        /// </summary>
        public void Add()
        {
            using (NavigationItemDialog dialog = new NavigationItemDialog())
            {
                Navigation navi = fNavView.FocusedNavigation;
                if (navi == null) return;

                if (navi == fNavView.NavFolder || navi.ParentId == fNavView.NavFolder.Id)
                {
                    dialog.Text = "Add new Folder";

                    if (dialog.ShowDialog(fNavView) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Duplicate names are refused with a warning and nothing is saved; the new
                        // node appears through the FolderAdded event.
                        if (!fDbContext.FolderExists(dialog.ItemName))
                        {
                            Folder folder = new Folder { Name = dialog.ItemName };
                            fDbContext.AddFolder(folder);
                            fDbContext.SaveChanges();
                        }
                        else
                        {
                            XtraMessageBox.Show("Folder with the same name already exists.", "Folder already exists", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
                else if (navi == fNavView.NavContext || navi.ParentId == fNavView.NavContext.Id)
                {
                    dialog.Text = "Add new Context";

                    if (dialog.ShowDialog(fNavView) == System.Windows.Forms.DialogResult.OK)
                    {
                        if (!fDbContext.ContextExists(dialog.ItemName))
                        {
                            Context context = new Context { Name = dialog.ItemName };
                            fDbContext.AddContext(context);
                            fDbContext.SaveChanges();
                        }
                        else
                        {
                            XtraMessageBox.Show("Context with the same name already exists.", "Context already exists", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        public void Edit()
        {
            fNavView.Edit();
        }

        /// <summary>
        /// Only direct children of the folder or context roots are deleted. Confirming on a root or
        /// on another node closes the dialog without changing anything. The node leaves the tree
        /// through the deleted events, not here.
        /// </summary>
        public void Delete()
        {
            Navigation navigation = fNavView.FocusedNavigation;
            
            if (XtraMessageBox.Show("Are you sure you wish to delete " + navigation.Title + "?\r\rThis action cannot be undone.", "Delete Navigation Item", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                if (navigation.ParentId == fNavView.NavFolder.Id)
                {
                    // The cast assumes every child of the folder root is a FolderNavigation; the
                    // context branch below makes the same assumption for ContextNavigation.
                    Folder folder = (navigation as FolderNavigation).Folder;
                    this.fDbContext.DeleteFolder(folder);
                    this.fDbContext.SaveChanges();
                }
                else if (navigation.ParentId == fNavView.NavContext.Id)
                {
                    Context context = (navigation as ContextNavigation).Context;
                    this.fDbContext.DeleteContext(context);
                    this.fDbContext.SaveChanges();
                }
            }
        }

        public void LoadStates()
        {
            fNavView.LoadLastNav();
            fNavView.LoadNavExpandStates();
        }

        public void SaveStates()
        {
            fNavView.SaveLastNav();
            fNavView.SaveNavExpandStates();
        }

        /// <summary>
        /// Replays the focus-change handler for the node that already has focus, for example after
        /// LoadStates restores the last one. The data view and status then match it without a
        /// click.
        /// </summary>
        public void LoadCurrentNavigation()
        {
            if (fNavView.FocusedNavigation != null)
            {
                NavigationView.NavigationEventArgs arg = new NavigationView.NavigationEventArgs();
                arg.Navigation = fNavView.FocusedNavigation;
                fNavView_FocusedNavigationChanged(this, arg);
            }
        }

        public void RefreshTags()
        {
            fNavView.LoadTags(fTagManager.Tags);
        }

        private void fNavView_FocusedNavigationChanged(object sender, NavigationView.NavigationEventArgs args)
        {
            if (this.ActiveDataViewController != null) ActiveDataViewController.LoadData(args.Navigation);

            fAppView.SetNavigationStatus(args.Navigation, fNavView.NavList);
        }

        /// <summary>
        /// The node's type picks which entity is marked as edited. SaveChanges runs even when
        /// neither type matches.
        /// </summary>
        private void fNavView_FocusedNavigationEdited(object sender, NavigationView.NavigationEventArgs args)
        {
            if (args.Navigation is FolderNavigation)
            {
                FolderNavigation navi = args.Navigation as FolderNavigation;
                fDbContext.EditFolder(navi.Folder);
            }
            else if (args.Navigation is ContextNavigation)
            {
                ContextNavigation navi = args.Navigation as ContextNavigation;
                fDbContext.EditContext(navi.Context);
            }

            this.fDbContext.SaveChanges();
        }

        /// <summary>
        /// The menu is requested from the form that hosts the tree, which must implement
        /// IApplicationView or the cast throws.
        /// </summary>
        private void navView_ShowContextMenu(object sender, NavigationView.NavigationEventArgs args)
        {
            IApplicationView appView = (IApplicationView)fNavView.ParentForm;

            appView.ShowNavigationPopupMenu(args.Navigation);
        }
        
        /// <summary>
        /// Reloads the whole tag list each time the tag manager reports a change, as RefreshTags
        /// does.
        /// </summary>
        public void OnTagUpdated(object sender, EventArgs args)
        {
            fNavView.LoadTags(fTagManager.Tags);
        }
        
        /// <summary>
        /// These four handlers are the only path by which saved additions and deletions reach the
        /// tree.
        /// </summary>
        void fDbContext_FolderAdded(object sender, FolderEventArgs e)
        {
            fNavView.Add(e.Folder);
        }

        void fDbContext_FolderDeleted(object sender, FolderEventArgs e)
        {
            fNavView.Delete(e.Folder);
        }

        void fDbContext_ContextAdded(object sender, ContextEventArgs e)
        {
            fNavView.Add(e.Context);
        }

        void fDbContext_ContextDeleted(object sender, ContextEventArgs e)
        {
            fNavView.Delete(e.Context);
        }
    }
}
