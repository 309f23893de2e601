// Stands in for the DevExpress WinForms suite (DevExpress.Utils), which no registry serves: a plain
// stand-in on System.Windows.Forms, written from this project's callers. Appearance and tool tips
// are stored; image collections hold real images for the controls that show them.
namespace DevExpress.Utils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    public enum DefaultBoolean { Default, True, False }

    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }

        public Keys Key { get; private set; }
    }

    #region Tool tips

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : BaseToolTipItem { }

    public class ToolTipItem : BaseToolTipItem
    {
        public int LeftIndent { get; set; }
    }

    public class SuperToolTip
    {
        private readonly List<BaseToolTipItem> mItems = new List<BaseToolTipItem>();

        public List<BaseToolTipItem> Items => mItems;

        /// <summary>The items' texts, one a line, for a plain ToolTip.</summary>
        public override string ToString()
        {
            var lines = new List<string>();
            foreach (var item in mItems)
                if (!string.IsNullOrEmpty(item.Text)) lines.Add(item.Text);
            return string.Join(Environment.NewLine, lines);
        }
    }

    #endregion

    #region Appearance

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool HighPriority { get; set; }
    }

    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }

    /// <summary>
    /// Colours and font of one visual element. Owners that show them listen to Changed.
    /// </summary>
    public class AppearanceObject
    {
        private Color mForeColor = Color.Empty;
        private Color mBackColor = Color.Empty;
        private Color mBackColor2 = Color.Empty;
        private Font mFont;

        public event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public Color ForeColor
        {
            get => mForeColor;
            set { mForeColor = value; Options.UseForeColor = true; OnChanged(); }
        }

        public Color BackColor
        {
            get => mBackColor;
            set { mBackColor = value; Options.UseBackColor = true; OnChanged(); }
        }

        public Color BackColor2
        {
            get => mBackColor2;
            set { mBackColor2 = value; OnChanged(); }
        }

        public Font Font
        {
            get => mFont;
            set { mFont = value; Options.UseFont = value != null; OnChanged(); }
        }

        /// <summary>Copies the set values of another appearance into this one.</summary>
        public void Assign(AppearanceObject source)
        {
            if (source == null) return;
            mForeColor = source.mForeColor;
            mBackColor = source.mBackColor;
            mBackColor2 = source.mBackColor2;
            mFont = source.mFont;
            Options.UseForeColor = source.Options.UseForeColor;
            Options.UseBackColor = source.Options.UseBackColor;
            Options.UseFont = source.Options.UseFont;
            Options.UseTextOptions = source.Options.UseTextOptions;
            Options.HighPriority = source.Options.HighPriority;
            TextOptions.VAlignment = source.TextOptions.VAlignment;
            OnChanged();
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Images

    /// <summary>
    /// The images of an ImageCollection as a designer resource stores them. In a .resx it is an
    /// entry of this type whose value is a base64 PNG strip of square tiles (the image height
    /// gives the tile size); an empty value holds no images.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        private readonly List<Image> mImages = new List<Image>();

        public ImageCollectionStreamer() { }

        public ImageCollectionStreamer(string base64Strip)
        {
            if (string.IsNullOrWhiteSpace(base64Strip)) return;
            using (var stream = new MemoryStream(Convert.FromBase64String(base64Strip.Trim())))
            using (var strip = new Bitmap(stream))
            {
                int size = strip.Height;
                for (int x = 0; x + size <= strip.Width; x += size)
                    mImages.Add(strip.Clone(new Rectangle(x, 0, size, size), strip.PixelFormat));
            }
        }

        public IList<Image> Images => mImages;
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            return text != null ? new ImageCollectionStreamer(text) : base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>The images of an ImageCollection; the designer's key names are not kept.</summary>
    public class ImageCollectionImages
    {
        private readonly List<Image> mImages = new List<Image>();

        internal event EventHandler Changed;

        public int Count => mImages.Count;

        public Image this[int index] => index >= 0 && index < mImages.Count ? mImages[index] : null;

        public void Add(Image image)
        {
            mImages.Add(image);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            mImages.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void SetKeyName(int index, string name) { }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageCollectionImages mImages = new ImageCollectionImages();
        private ImageCollectionStreamer mImageStream;
        private ImageList mImageList;

        public ImageCollection()
        {
            mImages.Changed += (s, e) => mImageList = null;
        }

        public ImageCollection(IContainer container) : this()
        {
            container?.Add(this);
        }

        public ImageCollectionImages Images => mImages;

        /// <summary>Loads the images a designer resource holds; null leaves the collection empty.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get => mImageStream;
            set
            {
                mImageStream = value;
                mImages.Clear();
                if (value != null)
                    foreach (var image in value.Images) mImages.Add(image);
            }
        }

        /// <summary>The images as an ImageList, for the native controls that show them.</summary>
        public ImageList ToImageList()
        {
            if (mImageList == null)
            {
                mImageList = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
                for (int i = 0; i < mImages.Count; i++) mImageList.Images.Add(mImages[i]);
            }
            return mImageList;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    #endregion
}
