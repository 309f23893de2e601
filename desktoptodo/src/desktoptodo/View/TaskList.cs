/*
 * Presents tasks as a binding list with one master-detail relation, so a bound control can expand
 * each task into its sub-tasks. Sub-tasks come from the database context on demand, and a row
 * counts as empty when its Children count is zero.
 */
using Galvonix.DesktopTodo.DataAccess;
using Galvonix.DesktopTodo.Model;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Localization;
using DevExpress.XtraScheduler.UI;
using DevExpress.Data;
using DevExpress.XtraScheduler.Native;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace desktoptodo.View
{
    public class TaskList : BindingList<Task>, IRelationList
    {
        private DesktopTodoContext _dbContext;

        public TaskList(DesktopTodoContext dbContext) : base()
        {
            _dbContext = dbContext;
        }

        public TaskList(DesktopTodoContext dbContext, IList<Task> source) : base(source)
        {
            _dbContext = dbContext;
        }

        string IRelationList.GetRelationName(int index, int relationIndex)
        {
            // There is only one relation, so both indexes are ignored and every row uses the same
            // name.
            return "SubTasks";
        }

        int IRelationList.RelationCount
        {
            get { return 1; }
        }

        IList IRelationList.GetDetailList(int index, int relationIndex)
        {
            // Each call queries the context again and wraps the result in a new BindingList.
            return new BindingList<Task>(_dbContext.GetSubTasks(this[index]));
        }

        bool IRelationList.IsMasterRowEmpty(int index, int relationIndex)
        {
            // This uses the task's stored Children count and does not query the context.
            return (this[index].Children == 0);
        }
    }
}
