// Stands in for the DevExpress WinForms suite (DevExpress.Data), which no registry serves: the
// master-detail contract a bound list offers the grid, written from this project's callers.
namespace DevExpress.Data
{
    using System.Collections;

    /// <summary>
    /// A list whose rows have detail lists. index is the row's index in this list (not a grid row
    /// handle); relationIndex picks one of RelationCount relations.
    /// </summary>
    public interface IRelationList
    {
        string GetRelationName(int index, int relationIndex);

        int RelationCount { get; }

        IList GetDetailList(int index, int relationIndex);

        bool IsMasterRowEmpty(int index, int relationIndex);
    }
}
