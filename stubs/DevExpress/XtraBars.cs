// Stands in for the DevExpress WinForms suite (DevExpress.XtraBars and .Helpers), which no
// registry serves: a plain stand-in on System.Windows.Forms tool strips, written from this
// project's callers. A BarManager puts its bars on its Form as a MenuStrip (the main menu), a
// StatusStrip (the status bar) and ToolStrips (the other bars); a right click on a bar lists the
// bars to show or hide, and that choice is the layout that Save/RestoreLayout* keep.
namespace DevExpress.XtraBars
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    /// <summary>
    /// Mirrors bar items onto Windows Forms tool strips: each bar, sub item and popup menu owns a
    /// link collection whose every change calls its owner back to refill the strip items, and each
    /// item remembers its links, so a new caption, enabled state or check mark is reapplied to the
    /// strip items already made. BarManager holds off that rebuilding between BeginInit and
    /// EndInit, then places the strips on its form in docking order, and places them again whenever
    /// a control other than a tool strip is added to that form. SkinHelper fills a sub menu with
    /// one check item per skin name and keeps those check marks in step with
    /// UserLookAndFeel.Default.
    /// </summary>
    public enum BarDockStyle { None, Top, Bottom, Left, Right }

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }

        public Keys Key { get; private set; }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    #region Manager

    public class BarManager : Component, ISupportInitialize
    {
        private readonly Bars mBars;
        private readonly BarManagerItems mItems = new BarManagerItems();
        private Form mForm;
        private Bar mMainMenu;
        private Bar mStatusBar;
        private bool mInitializing;

        public BarManager()
        {
            mBars = new Bars(this);
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The form whose edges hold the bars.</summary>
        public Form Form
        {
            get => mForm;
            set
            {
                if (mForm != null) mForm.ControlAdded -= Form_ControlAdded;
                mForm = value;
                if (mForm != null) mForm.ControlAdded += Form_ControlAdded;
                Attach();
            }
        }

        public Bars Bars => mBars;

        /// <summary>The items the manager knows of; bars show only the items linked to them.</summary>
        public BarManagerItems Items => mItems;

        public Bar MainMenu
        {
            get => mMainMenu;
            set { mMainMenu = value; RebuildBars(); }
        }

        public Bar StatusBar
        {
            get => mStatusBar;
            set { mStatusBar = value; RebuildBars(); }
        }

        public void BeginInit() => mInitializing = true;

        public void EndInit()
        {
            mInitializing = false;
            RebuildBars();
        }

        #region Layout

        public void SaveLayoutToXml(string path)
        {
            using (var stream = File.Create(path)) SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromXml(string path)
        {
            using (var stream = File.OpenRead(path)) RestoreLayoutFromStream(stream);
        }

        /// <summary>Writes each bar's name, visibility and dock side from the stream's position on; the stream stays open.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // Only each bar's name, visibility and dock side are written in this stub; DevExpress
            // also saves where each bar sits on its dock.
            var root = new XElement("BarLayout",
                mBars.Select(b => new XElement("Bar",
                    new XAttribute("Name", b.BarName ?? ""),
                    new XAttribute("Visible", b.Visible),
                    new XAttribute("DockStyle", b.DockStyle))));
            var bytes = System.Text.Encoding.UTF8.GetBytes(root.ToString());
            stream.Write(bytes, 0, bytes.Length);
            if (stream.CanSeek) stream.SetLength(stream.Position);
            stream.Flush();
        }

        /// <summary>Applies a layout written by SaveLayoutToStream; an empty or unreadable stream changes nothing.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root;
            try
            {
                var reader = new StreamReader(stream);
                var text = reader.ReadToEnd();
                if (string.IsNullOrWhiteSpace(text)) return;
                root = XElement.Parse(text);
            }
            catch (System.Xml.XmlException)
            {
                return;
            }

            foreach (var element in root.Elements("Bar"))
            {
                var bar = mBars.FirstOrDefault(b => (b.BarName ?? "") == (string)element.Attribute("Name"));
                if (bar == null) continue;
                bool visible;
                if (bool.TryParse((string)element.Attribute("Visible"), out visible)) bar.Visible = visible;
                BarDockStyle dock;
                if (Enum.TryParse((string)element.Attribute("DockStyle"), out dock)) bar.DockStyle = dock;
            }
        }

        #endregion

        #region Building the strips

        internal void RebuildBars()
        {
            if (mInitializing) return;
            foreach (var bar in mBars) bar.Rebuild();
            Attach();
        }

        // Outer strips are added last: the status bar, then the tool bars, then the main menu.
        private void Attach()
        {
            if (mInitializing || mForm == null) return;
            var strips = new List<ToolStrip>();
            if (mStatusBar != null && mBars.Contains(mStatusBar)) strips.Add(mStatusBar.Strip);
            strips.AddRange(mBars.Where(b => b != mStatusBar && b != mMainMenu).Reverse().Select(b => b.Strip));
            if (mMainMenu != null && mBars.Contains(mMainMenu)) strips.Add(mMainMenu.Strip);

            mForm.ControlAdded -= Form_ControlAdded;
            foreach (var strip in strips)
            {
                if (strip.Parent != mForm) mForm.Controls.Add(strip);
                mForm.Controls.SetChildIndex(strip, mForm.Controls.Count - 1);
            }
            mForm.ControlAdded += Form_ControlAdded;
            if (mMainMenu != null) mForm.MainMenuStrip = (MenuStrip)mMainMenu.Strip;
        }

        // Controls added to the form later must not take the edges from the bars.
        private void Form_ControlAdded(object sender, ControlEventArgs e)
        {
            if (!(e.Control is ToolStrip)) Attach();
        }

        internal bool IsMainMenu(Bar bar) => bar == mMainMenu;

        internal bool IsStatusBar(Bar bar) => bar == mStatusBar;

        internal ContextMenuStrip CreateBarsMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Opening += (s, e) =>
            {
                menu.Items.Clear();
                foreach (var bar in mBars.Where(b => b != mMainMenu))
                {
                    var target = bar;
                    var item = new ToolStripMenuItem(bar.Text ?? bar.BarName) { Checked = bar.Visible };
                    item.Click += (s2, e2) => target.Visible = !target.Visible;
                    menu.Items.Add(item);
                }
                e.Cancel = menu.Items.Count == 0;
            };
            return menu;
        }

        #endregion
    }

    public class Bars : IEnumerable<Bar>
    {
        private readonly BarManager mManager;
        private readonly List<Bar> mBars = new List<Bar>();

        internal Bars(BarManager manager) { mManager = manager; }

        public int Count => mBars.Count;

        public Bar this[int index] => mBars[index];

        public Bar this[string barName] => mBars.FirstOrDefault(b => b.BarName == barName);

        public void Add(Bar bar) => AddRange(new[] { bar });

        public void AddRange(Bar[] bars)
        {
            foreach (var bar in bars)
            {
                bar.Manager = mManager;
                mBars.Add(bar);
            }
            mManager.RebuildBars();
        }

        public bool Contains(Bar bar) => mBars.Contains(bar);

        public IEnumerator<Bar> GetEnumerator() => mBars.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => mBars.GetEnumerator();
    }

    public class BarManagerItems : IEnumerable<BarItem>
    {
        private readonly List<BarItem> mItems = new List<BarItem>();

        public int Count => mItems.Count;

        public BarItem this[int index] => mItems[index];

        public void Add(BarItem item) => mItems.Add(item);

        public void AddRange(BarItem[] items) => mItems.AddRange(items);

        public IEnumerator<BarItem> GetEnumerator() => mItems.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => mItems.GetEnumerator();
    }

    #endregion

    #region Links

    /// <summary>One place where an item shows: in a bar, a sub menu or a popup menu.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }

        public string Caption => Item.Caption ?? "";

        public bool BeginGroup { get; set; }

        internal ToolStripItem ToolItem { get; set; }
    }

    /// <summary>The links of one container; every change rebuilds the container's strip items.</summary>
    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> mLinks = new List<BarItemLink>();
        private readonly Action mChanged;

        internal BarItemLinkCollection(Action changed) { mChanged = changed; }

        public int Count => mLinks.Count;

        public BarItemLink this[int index] => mLinks[index];

        public BarItemLink Add(BarItem item) => Add(item, false);

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, beginGroup);
            mLinks.Add(link);
            item.AddLink(link);
            mChanged();
            return link;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (var item in items)
            {
                var link = new BarItemLink(item, false);
                mLinks.Add(link);
                item.AddLink(link);
            }
            mChanged();
        }

        public void Remove(BarItemLink link)
        {
            if (!mLinks.Remove(link)) return;
            link.Item.RemoveLink(link);
            mChanged();
        }

        public void Clear()
        {
            foreach (var link in mLinks) link.Item.RemoveLink(link);
            mLinks.Clear();
            mChanged();
        }

        public IEnumerator GetEnumerator() => mLinks.GetEnumerator();

        internal IEnumerable<BarItemLink> Links => mLinks;

        /// <summary>Fills a strip's item list with one item per link, separators where a group begins.</summary>
        internal void Fill(ToolStripItemCollection target, bool inMenu)
        {
            target.Clear();
            foreach (var link in mLinks)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                link.ToolItem = link.Item.CreateToolItem(link, inMenu);
                target.Add(link.ToolItem);
            }
        }
    }

    #endregion

    #region Bars and items

    public class Bar
    {
        private readonly BarItemLinkCollection mItemLinks;
        private ToolStrip mStrip;
        private BarDockStyle mDockStyle = BarDockStyle.Top;
        private bool mVisible = true;
        private string mText;

        public Bar()
        {
            mItemLinks = new BarItemLinkCollection(Rebuild);
        }

        public Bar(BarManager manager, string name) : this()
        {
            BarName = name;
            Text = name;
            manager?.Bars.Add(this);
        }

        public BarManager Manager { get; internal set; }

        public string BarName { get; set; }

        public string Text
        {
            get => mText;
            set
            {
                mText = value;
                if (mStrip != null) mStrip.Text = value;
            }
        }

        public BarDockStyle DockStyle
        {
            get => mDockStyle;
            set
            {
                mDockStyle = value;
                if (mStrip != null) mStrip.Dock = Dock;
            }
        }

        public bool Visible
        {
            get => mVisible;
            set
            {
                mVisible = value;
                if (mStrip != null) mStrip.Visible = value;
            }
        }

        public BarItemLinkCollection ItemLinks => mItemLinks;


        /// <summary>The strip this bar shows as, made when first needed.</summary>
        internal ToolStrip Strip
        {
            get
            {
                if (mStrip == null) Rebuild();
                return mStrip;
            }
        }

        internal void Rebuild()
        {
            var isMenu = Manager != null && Manager.IsMainMenu(this);
            var isStatus = Manager != null && Manager.IsStatusBar(this);
            var kind = isMenu ? typeof(MenuStrip) : isStatus ? typeof(StatusStrip) : typeof(ToolStrip);
            if (mStrip == null || mStrip.GetType() != kind)
            {
                var old = mStrip;
                mStrip = isMenu ? new MenuStrip() : isStatus ? new StatusStrip() : new ToolStrip();
                if (old != null)
                {
                    old.Parent?.Controls.Remove(old);
                    old.Dispose();
                }
            }
            if (!isMenu && Manager != null && mStrip.ContextMenuStrip == null) mStrip.ContextMenuStrip = Manager.CreateBarsMenu();
            mStrip.Text = mText;
            mStrip.Dock = Dock;
            mStrip.Visible = mVisible;
            mItemLinks.Fill(mStrip.Items, isMenu);
        }

        // The status bar always sits at the bottom.
        private DockStyle Dock
        {
            get
            {
                if (Manager != null && Manager.IsStatusBar(this)) return System.Windows.Forms.DockStyle.Bottom;
                switch (mDockStyle)
                {
                    case BarDockStyle.Bottom: return System.Windows.Forms.DockStyle.Bottom;
                    case BarDockStyle.Left: return System.Windows.Forms.DockStyle.Left;
                    case BarDockStyle.Right: return System.Windows.Forms.DockStyle.Right;
                    case BarDockStyle.None: return System.Windows.Forms.DockStyle.None;
                    default: return System.Windows.Forms.DockStyle.Top;
                }
            }
        }
    }

    /// <summary>A command; it shows once per link and keeps those strip items up to date.</summary>
    public abstract class BarItem : Component
    {
        private readonly List<BarItemLink> mLinks = new List<BarItemLink>();
        private string mCaption;
        private bool mEnabled = true;

        public string Name { get; set; }

        public BarManager Manager { get; set; }

        public object Tag { get; set; }

        public string Caption
        {
            get => mCaption;
            set { mCaption = value; Update(); }
        }

        public bool Enabled
        {
            get => mEnabled;
            set { mEnabled = value; Update(); }
        }

        /// <summary>The key that runs the item from its menu.</summary>
        public BarShortcut ItemShortcut { get; set; }

        /// <summary>The links that show this item.</summary>
        public IEnumerable<BarItemLink> Links => mLinks;

        public event ItemClickEventHandler ItemClick;

        public void PerformClick() => OnClick();

        internal void AddLink(BarItemLink link) => mLinks.Add(link);

        internal void RemoveLink(BarItemLink link) => mLinks.Remove(link);

        protected virtual void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));

        internal ToolStripItem CreateToolItem(BarItemLink link, bool inMenu)
        {
            var toolItem = CreateToolItem(inMenu);
            toolItem.Click += (s, e) => OnClick();
            var menuItem = toolItem as ToolStripMenuItem;
            if (menuItem != null && ItemShortcut != null) menuItem.ShortcutKeys = ItemShortcut.Key;
            Apply(toolItem);
            return toolItem;
        }

        protected virtual ToolStripItem CreateToolItem(bool inMenu)
            => inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();

        protected virtual void Apply(ToolStripItem toolItem)
        {
            toolItem.Text = mCaption;
            toolItem.Enabled = mEnabled;
        }

        protected void Update()
        {
            foreach (var link in mLinks)
                if (link.ToolItem != null) Apply(link.ToolItem);
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
            manager?.Items.Add(this);
        }
    }

    /// <summary>A button that stays down while Checked; a click toggles it.</summary>
    public class BarCheckItem : BarItem
    {
        private bool mChecked;

        public BarCheckItem() { }

        public BarCheckItem(BarManager manager, bool isChecked)
        {
            Manager = manager;
            mChecked = isChecked;
            manager?.Items.Add(this);
        }

        public bool Checked
        {
            get => mChecked;
            set
            {
                if (mChecked == value) return;
                mChecked = value;
                Update();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        protected override void OnClick()
        {
            Checked = !Checked;
            base.OnClick();
        }

        protected override void Apply(ToolStripItem toolItem)
        {
            base.Apply(toolItem);
            var menuItem = toolItem as ToolStripMenuItem;
            if (menuItem != null) menuItem.Checked = mChecked;
            var button = toolItem as ToolStripButton;
            if (button != null) button.Checked = mChecked;
        }
    }

    /// <summary>Text only, for the status bar.</summary>
    public class BarStaticItem : BarItem
    {
        protected override ToolStripItem CreateToolItem(bool inMenu) => new ToolStripStatusLabel();
    }

    /// <summary>A menu of further links.</summary>
    public class BarSubItem : BarItem
    {
        private readonly BarItemLinkCollection mItemLinks;

        public BarSubItem()
        {
            mItemLinks = new BarItemLinkCollection(RebuildDropDowns);
        }

        public BarSubItem(BarManager manager, string caption) : this()
        {
            Manager = manager;
            Caption = caption;
            manager?.Items.Add(this);
        }

        public BarItemLinkCollection ItemLinks => mItemLinks;

        public BarItemLink AddItem(BarItem item) => mItemLinks.Add(item);

        public void RemoveLink(BarItemLink link) => mItemLinks.Remove(link);

        protected override ToolStripItem CreateToolItem(bool inMenu)
        {
            var toolItem = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            mItemLinks.Fill(toolItem.DropDownItems, true);
            return toolItem;
        }

        private void RebuildDropDowns()
        {
            foreach (var link in Links)
            {
                var toolItem = link.ToolItem as ToolStripDropDownItem;
                if (toolItem != null) mItemLinks.Fill(toolItem.DropDownItems, true);
            }
        }
    }

    /// <summary>A context menu of links, shown at a screen point.</summary>
    public class PopupMenu : Component
    {
        private readonly ContextMenuStrip mMenu = new ContextMenuStrip();
        private readonly BarItemLinkCollection mItemLinks;

        public PopupMenu()
        {
            mItemLinks = new BarItemLinkCollection(() => mItemLinks.Fill(mMenu.Items, true));
        }

        /// <summary>
        /// The manager argument is ignored in this stub, unlike DevExpress, where it becomes the
        /// menu's Manager.
        /// </summary>
        public PopupMenu(BarManager manager) : this()
        {
        }

        public BarItemLinkCollection ItemLinks => mItemLinks;


        public void ShowPopup(Point screenPoint) => mMenu.Show(screenPoint);

        protected override void Dispose(bool disposing)
        {
            if (disposing) mMenu.Dispose();
            base.Dispose(disposing);
        }
    }

    #endregion
}

namespace DevExpress.XtraBars.Helpers
{
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;

    public static class SkinHelper
    {
        /// <summary>
        /// Adds one checked item per skin to the menu, the bonus skins under a "Bonus Skins" sub
        /// menu; a click sets that skin on UserLookAndFeel.Default.
        /// </summary>
        public static void InitSkinPopupMenu(BarSubItem menu)
        {
            var items = new System.Collections.Generic.List<BarCheckItem>();
            foreach (var name in SkinManager.StandardSkinNames) menu.AddItem(CreateSkinItem(menu, name, items));
            if (SkinManager.BonusSkinNames.Count > 0)
            {
                var bonus = new BarSubItem { Caption = "Bonus Skins", Manager = menu.Manager };
                foreach (var name in SkinManager.BonusSkinNames) bonus.AddItem(CreateSkinItem(menu, name, items));
                menu.ItemLinks.Add(bonus, true);
            }
            UserLookAndFeel.Default.StyleChanged += (s, e) => Check(items);
        }

        private static BarCheckItem CreateSkinItem(BarSubItem menu, string skinName, System.Collections.Generic.List<BarCheckItem> items)
        {
            var item = new BarCheckItem { Caption = skinName, Tag = skinName, Manager = menu.Manager };
            item.Checked = UserLookAndFeel.Default.SkinName == skinName;
            item.ItemClick += (s, e) =>
            {
                UserLookAndFeel.Default.SetSkinStyle(skinName);
                Check(items);
            };
            items.Add(item);
            return item;
        }

        // Only the item of the skin in use stays checked.
        private static void Check(System.Collections.Generic.List<BarCheckItem> items)
        {
            foreach (var item in items) item.Checked = (string)item.Tag == UserLookAndFeel.Default.SkinName;
        }
    }
}
