using System.ComponentModel;
using System.Windows.Forms;
using desktoptodo.Controller;
using Galvonix.DesktopTodo.Model;

namespace desktoptodo.View {
    /// <summary>
    /// Common interface for every data view (task view, notes view, etc). 
    /// </summary>
    public interface IDataView { 

        /// <summary>
        /// Return the control associated with the interface (view control)
        /// </summary>
        Control View { get; }
        
        /// <summary>
        /// Data view controller (manage logic code for data view)
        /// </summary>
        DataViewController Controller { get; set; }

        /// <summary>
        /// Expand groups
        /// </summary>
        void ExpandGroups();

        /// <summary>
        /// Collapse groups
        /// </summary>
        void CollapseGroups();

        /// <summary>
        /// Load folders into the view
        /// </summary>
        void LoadFolders(BindingList<Folder> folders);
    }
    
}
