// Stands in for the DevExpress WinForms suite (forms, message box, label, button, splitter and
// popup container of DevExpress.XtraEditors), which no registry serves: a plain stand-in on
// System.Windows.Forms controls, written from this project's callers. Skins and button styles are
// stored and ignored.
namespace DevExpress.XtraEditors
{
    using System;
    using System.Windows.Forms;
    using DevExpress.Utils;

    /// <summary>
    /// What an editor's StyleController may point at (a layout control); it only groups styles.
    /// </summary>
    public interface IStyleController
    {
    }

    /// <summary>A plain Form; it adds no members, so subclasses may name theirs freely.</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>A plain UserControl; it adds no members, so subclasses may name theirs freely.</summary>
    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);

        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
            => MessageBox.Show(text, caption, buttons);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            => MessageBox.Show(text, caption, buttons, icon);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
            => MessageBox.Show(text, caption, buttons, icon, defaultButton);

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon)
            => MessageBox.Show(owner, text, caption, buttons, icon);
    }

    /// <summary>A Label whose Appearance.Font, when set, is its font.</summary>
    public class LabelControl : Label
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject();

        public LabelControl()
        {
            AutoSize = true;
            mAppearance.Changed += (s, e) =>
            {
                if (mAppearance.Options.UseFont && mAppearance.Font != null) Font = mAppearance.Font;
                if (mAppearance.Options.UseForeColor) ForeColor = mAppearance.ForeColor;
            };
        }

        public AppearanceObject Appearance => mAppearance;

        public IStyleController StyleController { get; set; }
    }

    public enum ImageLocation { Default, TopCenter, MiddleLeft, MiddleCenter, MiddleRight, BottomCenter }

    public class SimpleButton : Button
    {
        private ImageLocation mImageLocation;

        public DevExpress.XtraEditors.Controls.BorderStyles ButtonStyle { get; set; }

        public IStyleController StyleController { get; set; }

        /// <summary>Where the image sits; MiddleCenter shows the image alone, without the text.</summary>
        public ImageLocation ImageLocation
        {
            get => mImageLocation;
            set
            {
                mImageLocation = value;
                if (value == ImageLocation.MiddleCenter)
                {
                    ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    TextImageRelation = TextImageRelation.Overlay;
                }
            }
        }
    }

    public class SplitterControl : Splitter
    {
    }

    /// <summary>The panel an editor's drop-down shows.</summary>
    public class PopupContainerControl : Panel
    {
    }
}
