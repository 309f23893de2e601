using System.ComponentModel;
using System.Linq;

using desktoptodo.View;
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.Controller
{
    /// <summary>
    /// Base of the controllers behind the data views (tasks, calendar, notes). The window calls
    /// the active one for its commands; the defaults do nothing.
    /// </summary>
    public abstract class DataViewController
    {
        protected IApplicationView mAppView;
        protected DesktopTodoContext mDbContext;
        protected BindingList<Folder> mFolders;
        protected IDataView mDataView;

        protected DataViewController(IApplicationView appView, IDataView view, DesktopTodoContext dbContext)
        {
            mAppView = appView;
            mDataView = view;
            mDbContext = dbContext;

            view.Controller = this;
        }

        /// <summary>
        /// The view shares this list, so the folder events of the subclasses update it in place.
        /// </summary>
        protected void LoadFolders()
        {
            mFolders = new BindingList<Folder>(mDbContext.Folders.ToList());
            mDataView.LoadFolders(mFolders);
        }

        public abstract void LoadData(Navigation navigation);

        public virtual void EditItem()
        {
        }

        public virtual void DeleteItem()
        {
        }

        public virtual void Refresh()
        {
        }

        public virtual void Find()
        {
        }

        public virtual void Group()
        {
        }

        public virtual void Columns()
        {
        }

        public virtual void Filter()
        {
        }
    }
}
