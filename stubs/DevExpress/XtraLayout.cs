// Stands in for the DevExpress WinForms suite (DevExpress.XtraLayout and .Utils), which no registry
// serves: a plain stand-in on System.Windows.Forms.Panel, written from this project's callers. The
// controls keep the Location and Size the designer gives them; an item's caption shows as a label
// left of its control. Sizes, constraints and spacing of the items are stored and ignored.
namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
        }
    }
}

namespace DevExpress.XtraLayout
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;

    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class OptionsCustomizationForm
    {
        public Rectangle? DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>
    /// A panel holding the controls at their designer places. At EndInit every item of Root with a
    /// visible caption gets a label left of its control, TextSize wide.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private readonly List<Label> mCaptions = new List<Label>();

        public bool AllowCustomizationMenu { get; set; } = true;

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public LayoutControlGroup Root { get; set; }

        public void BeginInit() { }

        public void EndInit() => ShowCaptions();

        private void ShowCaptions()
        {
            foreach (var label in mCaptions)
            {
                Controls.Remove(label);
                label.Dispose();
            }
            mCaptions.Clear();
            if (Root == null) return;

            foreach (var item in Root.AllItems())
            {
                var control = item.Control;
                if (control == null || !item.TextVisible || string.IsNullOrEmpty(item.Text)) continue;

                var height = item.TextSize.Height > 0 ? item.TextSize.Height : Font.Height;
                var top = item.AppearanceItemCaption.TextOptions.VAlignment == VertAlignment.Top
                    ? control.Top + 3
                    : control.Top + (control.Height - height) / 2;
                var font = item.AppearanceItemCaption.Options.UseFont && item.AppearanceItemCaption.Font != null
                    ? item.AppearanceItemCaption.Font : Font;
                // The designer's TextSize was measured with its own font; a wider one here must not cut the text.
                var width = Math.Max(item.TextSize.Width, TextRenderer.MeasureText(item.Text, font).Width);
                var label = new Label
                {
                    AutoSize = false,
                    Text = item.Text,
                    Location = new Point(Math.Max(0, control.Left - item.TextToControlDistance - width), top),
                    Size = new Size(width, height + 2),
                    Font = font
                };
                mCaptions.Add(label);
                Controls.Add(label);
            }
        }
    }

    public abstract class BaseLayoutItem : ISupportInitialize
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public string CustomizationFormText { get; set; }

        public virtual bool TextVisible { get; set; } = true;

        public Size TextSize { get; set; }

        public int TextToControlDistance { get; set; } = 5;

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public DevExpress.XtraLayout.Utils.Padding Spacing { get; set; }

        public bool AllowHotTrack { get; set; } = true;

        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        public ContentAlignment ControlAlignment { get; set; } = ContentAlignment.TopLeft;
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem()
        {
            TextVisible = false;
        }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        private readonly LayoutItemCollection mItems = new LayoutItemCollection();

        public LayoutItemCollection Items => mItems;

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        public bool GroupBordersVisible { get; set; } = true;

        /// <summary>The control items of this group and of the groups below it.</summary>
        internal IEnumerable<LayoutControlItem> AllItems()
        {
            foreach (BaseLayoutItem item in mItems)
            {
                var controlItem = item as LayoutControlItem;
                if (controlItem != null) yield return controlItem;
                var group = item as LayoutControlGroup;
                if (group != null)
                    foreach (var inner in group.AllItems()) yield return inner;
            }
        }
    }

    public class LayoutItemCollection : IEnumerable
    {
        private readonly List<BaseLayoutItem> mItems = new List<BaseLayoutItem>();

        public int Count => mItems.Count;

        public BaseLayoutItem this[int index] => mItems[index];

        public void Add(BaseLayoutItem item) => mItems.Add(item);

        public void AddRange(BaseLayoutItem[] items) => mItems.AddRange(items);

        public IEnumerator GetEnumerator() => mItems.GetEnumerator();
    }
}
