/*
 * Does for a GridView what BarLayoutManager does for bars: an XML file for saved layouts, and an
 * in-memory stream for the layout captured when the manager is built.
 */
namespace desktoptodo.View
{
    using System.IO;
    using DevExpress.XtraGrid.Views.Grid;

    public class GridLayoutManager : LayoutManager
    {
        private GridView mGridView;

        public GridLayoutManager(string layoutPath, GridView view)
            : base(layoutPath)
        {
            this.mGridView = view;

            SaveToStream();            
        }

        public void LoadFromXml()
        {
            // With no saved file yet, the grid keeps its current layout.
            if (File.Exists(mLayoutPath)) mGridView.RestoreLayoutFromXml(mLayoutPath);
        }

        public void SaveToXml()
        {
            mGridView.SaveLayoutToXml(mLayoutPath);            
        }

        public void LoadFromStream()
        {
            mGridView.RestoreLayoutFromStream(mLayoutStream);
            mLayoutStream.Seek(0, SeekOrigin.Begin);
        }

        public void SaveToStream()
        {
            mGridView.SaveLayoutToStream(mLayoutStream);
            // Rewinding lets the next restore or save start at the stream's beginning.
            mLayoutStream.Seek(0, SeekOrigin.Begin);
        }
    }
}
