/*
 * Saves and restores a BarManager's toolbar layout, either to the XML file at the base class's
 * path or to an in-memory stream. The stream holds the layout as it was at construction, so
 * LoadFromStream puts the bars back to that state.
 */
namespace desktoptodo.View
{
    using System.IO;
    using DevExpress.XtraBars;
    using DevExpress.XtraGrid.Views.Grid;

    public class BarLayoutManager : LayoutManager
    {
        private BarManager mBarManager;

        public BarLayoutManager(string layoutPath, BarManager view)
            : base(layoutPath)
        {
            this.mBarManager = view;

            // Snapshots the starting layout, so mBarManager has to be assigned before this call.
            SaveToStream();
        }

        public void LoadFromXml()
        {
            if(File.Exists(mLayoutPath)) mBarManager.RestoreLayoutFromXml(mLayoutPath);
        }

        public void SaveToXml()
        {
            mBarManager.SaveLayoutToXml(mLayoutPath);            
        }

        public void LoadFromStream()
        {
            mBarManager.RestoreLayoutFromStream(mLayoutStream);
            mLayoutStream.Seek(0, SeekOrigin.Begin);
        }

        public void SaveToStream()
        {
            mBarManager.SaveLayoutToStream(mLayoutStream);
            mLayoutStream.Seek(0, SeekOrigin.Begin);
        }
    }
}
