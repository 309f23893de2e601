// Stands in for the DevExpress WinForms suite (DevExpress.XtraTab), which no registry serves: a
// plain stand-in on System.Windows.Forms.TabControl, written from this project's callers.
namespace DevExpress.XtraTab
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage mPendingPage;

        /// <summary>The shown page; a page set before it is added is selected once it is there.</summary>
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                if (value != null && !TabPages.Contains(value)) mPendingPage = value;
                else SelectedTab = value;
            }
        }

        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        public void BeginInit() { }

        public void EndInit()
        {
            if (mPendingPage != null && TabPages.Contains(mPendingPage)) SelectedTab = mPendingPage;
            mPendingPage = null;
        }
    }
}
