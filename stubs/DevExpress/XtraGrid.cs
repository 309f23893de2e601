// Stands in for the DevExpress WinForms suite (DevExpress.XtraGrid), which no registry serves: a
// plain stand-in on System.Windows.Forms, written from this project's callers. The GridControl is a
// panel that hosts its main view's grid, keeps the focused view and exports or prints the main
// view's visible columns as displayed: text with the framework, PDF with PDFsharp, XLSX with the
// Open XML SDK. Format conditions of the Equal kind colour their cells; expression conditions are
// stored only.
namespace DevExpress.XtraGrid
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class StyleFormatCondition
    {
        private readonly AppearanceObject mAppearance = new AppearanceObject();

        public AppearanceObject Appearance
        {
            get { return mAppearance; }
        }

        public bool ApplyToRow { get; set; }

        public GridColumn Column { get; set; }

        public FormatConditionEnum Condition { get; set; }

        public object Value1 { get; set; }

        /// <summary>A criteria text; stored only.</summary>
        public string Expression { get; set; }

        internal StyleFormatCondition Clone()
        {
            StyleFormatCondition copy = new StyleFormatCondition();
            copy.mAppearance.Assign(mAppearance);
            copy.ApplyToRow = ApplyToRow;
            copy.Column = Column;
            copy.Condition = Condition;
            copy.Value1 = Value1;
            copy.Expression = Expression;
            return copy;
        }
    }

    public class StyleFormatConditionCollection : List<StyleFormatCondition>
    {
    }

    /// <summary>A level of the grid's detail tree; stored (every detail view copies the main view).</summary>
    public class GridLevelNode
    {
        private readonly List<GridLevelNode> mNodes = new List<GridLevelNode>();

        public string RelationName { get; set; }

        public List<GridLevelNode> Nodes
        {
            get { return mNodes; }
        }
    }

    public class ViewOperationEventArgs : EventArgs
    {
        public ViewOperationEventArgs(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; private set; }
    }

    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }

    public class ViewRepositoryCollection : List<BaseView>
    {
    }

    public class GridControl : Panel, ISupportInitialize
    {
        #region Private Fields
        private readonly GridLevelNode mLevelTree = new GridLevelNode();
        private readonly RepositoryItemCollection mRepositoryItems = new RepositoryItemCollection();
        private readonly ViewRepositoryCollection mViewCollection = new ViewRepositoryCollection();
        private BaseView mMainView;
        private BaseView mFocusedView;
        private object mDataSource;
        #endregion

        /// <summary>Raised for each detail view as it is made, before it is bound and shown.</summary>
        public event ViewOperationEventHandler ViewRegistered;

        #region Properties
        /// <summary>The main view's list (an IList or IListSource); null clears the grid.</summary>
        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                GridView view = mMainView as GridView;
                if (view != null) view.SetDataSource(value);
            }
        }

        public BaseView MainView
        {
            get { return mMainView; }
            set
            {
                if (mMainView == value) return;
                GridView old = mMainView as GridView;
                if (old != null) Controls.Remove(old.Host);
                mMainView = value;
                mFocusedView = null;
                GridView view = value as GridView;
                if (view == null) return;
                view.GridControl = this;
                view.Host.Dock = DockStyle.Fill;
                Controls.Add(view.Host);
                if (mDataSource != null) view.SetDataSource(mDataSource);
            }
        }

        /// <summary>The view the user works in: a detail view while one of its rows is focused.</summary>
        public BaseView FocusedView
        {
            get { return mFocusedView ?? mMainView; }
            set { mFocusedView = value == mMainView ? null : value; }
        }

        public GridLevelNode LevelTree
        {
            get { return mLevelTree; }
        }

        public RepositoryItemCollection RepositoryItems
        {
            get { return mRepositoryItems; }
        }

        public ViewRepositoryCollection ViewCollection
        {
            get { return mViewCollection; }
        }
        #endregion

        #region ISupportInitialize
        /// <summary>
        /// BeginInit and EndInit have empty bodies here, so nothing is held back between them; the
        /// DevExpress GridControl defers applying its initialization until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
        #endregion

        #region Print and Export
        /// <summary>Asks for a printer and prints the main view's rows.</summary>
        public void PrintDialog()
        {
            GridView view = mMainView as GridView;
            if (view == null) return;
            GridTable table = GridTable.From(view);
            using (PrintDocument document = new PrintDocument())
            using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
            {
                document.DocumentName = Name;
                int next = 0;
                document.BeginPrint += (s, e) => next = 0;
                document.PrintPage += (s, e) => next = table.PrintPage(e, next);
                dialog.Document = document;
                dialog.UseEXDialog = true;
                try
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK) document.Print();
                }
                catch (Exception ex) when (ex is InvalidPrinterException || ex is Win32Exception || ex is InvalidOperationException)
                {
                    MessageBox.Show(FindForm(), ex.Message, "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>Writes the visible columns' display texts, tab-separated, a header line first.</summary>
        public void ExportToText(string filePath)
        {
            GridView view = mMainView as GridView;
            if (view != null) GridTable.From(view).WriteText(filePath);
        }

        public void ExportToPdf(string filePath)
        {
            GridView view = mMainView as GridView;
            if (view != null) GridTable.From(view).WritePdf(filePath);
        }

        /// <summary>
        /// The export writes each cell, numbers and dates included, as an inline text string. The
        /// DevExpress XLSX export keeps numeric and date cells as values.
        /// </summary>
        public void ExportToXlsx(string filePath)
        {
            GridView view = mMainView as GridView;
            if (view != null) GridTable.From(view).WriteXlsx(filePath);
        }
        #endregion

        /// <summary>The views go with the control; they stop following their lists.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && mMainView != null) mMainView.Dispose();
            base.Dispose(disposing);
        }

        #region Internal
        internal void RaiseViewRegistered(BaseView view)
        {
            if (ViewRegistered != null) ViewRegistered(this, new ViewOperationEventArgs(view));
        }

        /// <summary>Whether the focused view is this view or one of its details.</summary>
        internal bool IsFocusedViewIn(BaseView view)
        {
            for (BaseView v = mFocusedView; v != null; v = v.ParentView)
                if (v == view) return true;
            return false;
        }
        #endregion
    }

    /// <summary>
    /// The main view's visible columns and rows as text, with the rows of expanded details (shown
    /// through the main view's columns, one level in) when OptionsPrint.PrintDetails is set.
    /// </summary>
    internal class GridTable
    {
        private readonly List<string> mHeaders = new List<string>();
        private readonly List<int> mWidths = new List<int>();
        private readonly List<string[]> mRows = new List<string[]>();
        private readonly List<int> mLevels = new List<int>();

        public static GridTable From(GridView view)
        {
            GridTable table = new GridTable();
            List<GridColumn> columns = view.VisibleColumns;
            foreach (GridColumn column in columns)
            {
                table.mHeaders.Add(column.Caption);
                table.mWidths.Add(Math.Max(20, column.Width));
            }
            for (int handle = 0; handle < view.DataRowCount; handle++)
            {
                object row = view.GetRow(handle);
                table.Add(view, columns, row, 0);
                GridView detail = view.OptionsPrint.PrintDetails ? view.GetDetailView(handle, 0) as GridView : null;
                if (detail == null) continue;
                for (int child = 0; child < detail.DataRowCount; child++) table.Add(view, columns, detail.GetRow(child), 1);
            }
            return table;
        }

        private void Add(GridView view, List<GridColumn> columns, object row, int level)
        {
            string[] cells = new string[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                GridColumn column = columns[i];
                object value = view.GetValue(row, column);
                cells[i] = column.ColumnEdit is RepositoryItemCheckEdit ? (value is bool && (bool)value ? "Yes" : "No")
                    : view.GetDisplayText(column, value).Replace('\t', ' ');
            }
            mRows.Add(cells);
            mLevels.Add(level);
        }

        /// <summary>The first column wide enough to show a detail row's indent.</summary>
        private int IndentColumn
        {
            get { return Math.Max(0, mWidths.FindIndex(w => w >= 60)); }
        }

        public void WriteText(string path)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join("\t", mHeaders));
            for (int i = 0; i < mRows.Count; i++)
                text.AppendLine(new string(' ', 4 * mLevels[i]) + string.Join("\t", mRows[i]));
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }

        public void WriteXlsx(string path)
        {
            using (var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(path,
                DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                var sheetPart = workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();
                var data = new DocumentFormat.OpenXml.Spreadsheet.SheetData();
                data.Append(XlsxRow(1, mHeaders.ToArray(), 0));
                for (int i = 0; i < mRows.Count; i++) data.Append(XlsxRow((uint)i + 2, mRows[i], mLevels[i]));
                sheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(data);
                var sheets = workbookPart.Workbook.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Sheets());
                sheets.Append(new DocumentFormat.OpenXml.Spreadsheet.Sheet
                {
                    Id = workbookPart.GetIdOfPart(sheetPart),
                    SheetId = 1,
                    Name = "Sheet1"
                });
            }
        }

        private static DocumentFormat.OpenXml.Spreadsheet.Row XlsxRow(uint index, string[] cells, int level)
        {
            var row = new DocumentFormat.OpenXml.Spreadsheet.Row { RowIndex = index };
            if (level > 0) row.OutlineLevel = (byte)level;
            for (int i = 0; i < cells.Length; i++)
            {
                row.Append(new DocumentFormat.OpenXml.Spreadsheet.Cell
                {
                    CellReference = ColumnName(i) + index,
                    DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.InlineString,
                    InlineString = new DocumentFormat.OpenXml.Spreadsheet.InlineString(
                        new DocumentFormat.OpenXml.Spreadsheet.Text(cells[i] ?? ""))
                });
            }
            return row;
        }

        private static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26) name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        #region PDF
        private const double PdfMargin = 36;
        private const double PdfRowHeight = 14;

        public void WritePdf(string path)
        {
            PdfFonts.Register();
            var document = new PdfSharp.Pdf.PdfDocument();
            var font = new PdfSharp.Drawing.XFont(PdfFonts.Family, 8);
            var bold = new PdfSharp.Drawing.XFont(PdfFonts.Family, 8, PdfSharp.Drawing.XFontStyleEx.Bold);
            int next = 0;
            do
            {
                var page = document.AddPage();
                page.Orientation = PdfSharp.PageOrientation.Landscape;
                using (var graphics = PdfSharp.Drawing.XGraphics.FromPdfPage(page))
                {
                    double[] widths = ScaleWidths(page.Width.Point - 2 * PdfMargin);
                    double y = PdfMargin;
                    DrawPdfRow(graphics, bold, mHeaders.ToArray(), widths, y, 0);
                    y += PdfRowHeight;
                    graphics.DrawLine(PdfSharp.Drawing.XPens.Black, PdfMargin, y, page.Width.Point - PdfMargin, y);
                    while (next < mRows.Count && y + PdfRowHeight <= page.Height.Point - PdfMargin)
                    {
                        DrawPdfRow(graphics, font, mRows[next], widths, y, mLevels[next]);
                        y += PdfRowHeight;
                        next++;
                    }
                }
            } while (next < mRows.Count);
            document.Save(path);
        }

        private void DrawPdfRow(PdfSharp.Drawing.XGraphics graphics, PdfSharp.Drawing.XFont font, string[] cells,
            double[] widths, double y, int level)
        {
            double x = PdfMargin;
            for (int i = 0; i < cells.Length; i++)
            {
                double indent = i == IndentColumn ? 10 * level : 0;
                string text = Fit(cells[i] ?? "", widths[i] - indent - 4, s => graphics.MeasureString(s, font).Width);
                graphics.DrawString(text, font, PdfSharp.Drawing.XBrushes.Black,
                    new PdfSharp.Drawing.XRect(x + 2 + indent, y, widths[i] - 4 - indent, PdfRowHeight),
                    PdfSharp.Drawing.XStringFormats.CenterLeft);
                x += widths[i];
            }
        }

        private double[] ScaleWidths(double total)
        {
            double sum = Math.Max(1, mWidths.Sum());
            return mWidths.Select(w => w * total / sum).ToArray();
        }

        private static string Fit(string text, double width, Func<string, double> measure)
        {
            if (width <= 0) return "";
            if (measure(text) <= width) return text;
            while (text.Length > 0 && measure(text + "...") > width) text = text.Substring(0, text.Length - 1);
            return text + "...";
        }
        #endregion

        #region Print
        /// <summary>Prints rows from index next on; returns the index of the first row not printed.</summary>
        public int PrintPage(PrintPageEventArgs e, int next)
        {
            Rectangle bounds = e.MarginBounds;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Font bold = new Font(font, FontStyle.Bold))
            {
                float rowHeight = font.GetHeight(e.Graphics) + 4;
                double sum = Math.Max(1, mWidths.Sum());
                float[] widths = mWidths.Select(w => (float)(w * bounds.Width / sum)).ToArray();
                float y = bounds.Top;
                PrintRow(e.Graphics, bold, mHeaders.ToArray(), widths, bounds.Left, y, rowHeight, 0);
                y += rowHeight;
                e.Graphics.DrawLine(Pens.Black, bounds.Left, y, bounds.Right, y);
                while (next < mRows.Count && y + rowHeight <= bounds.Bottom)
                {
                    PrintRow(e.Graphics, font, mRows[next], widths, bounds.Left, y, rowHeight, mLevels[next]);
                    y += rowHeight;
                    next++;
                }
            }
            e.HasMorePages = next < mRows.Count;
            return next;
        }

        private void PrintRow(Graphics graphics, Font font, string[] cells, float[] widths, float x, float y,
            float height, int level)
        {
            using (StringFormat format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    float indent = i == IndentColumn ? 10 * level : 0;
                    graphics.DrawString(cells[i] ?? "", font, Brushes.Black, new RectangleF(x + 2 + indent, y, widths[i] - 4 - indent, height), format);
                    x += widths[i];
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Gives PDFsharp a TrueType font from the system (it reads no system fonts itself off Windows).
    /// </summary>
    internal class PdfFonts : PdfSharp.Fonts.IFontResolver
    {
        public const string Family = "Grid Sans";
        private static readonly object sLock = new object();
        private static bool sRegistered;
        private readonly string mRegular;
        private readonly string mBold;

        private PdfFonts(string regular, string bold)
        {
            mRegular = regular;
            mBold = bold;
        }

        public static void Register()
        {
            lock (sLock)
            {
                if (sRegistered) return;
                string windows = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts");
                string regular = FirstExisting("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
                    "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf", Path.Combine(windows, "arial.ttf"));
                string bold = FirstExisting("/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf",
                    "/usr/share/fonts/truetype/liberation/LiberationSans-Bold.ttf", Path.Combine(windows, "arialbd.ttf"));
                if (regular == null && Directory.Exists("/usr/share/fonts"))
                    regular = Directory.EnumerateFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories).FirstOrDefault();
                if (regular == null) throw new FileNotFoundException("No TrueType font was found for the PDF export.");
                if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
                    PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfFonts(regular, bold ?? regular);
                sRegistered = true;
            }
        }

        private static string FirstExisting(params string[] paths)
        {
            return paths.FirstOrDefault(File.Exists);
        }

        public PdfSharp.Fonts.FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new PdfSharp.Fonts.FontResolverInfo(bold ? "bold" : "regular");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName == "bold" ? mBold : mRegular);
        }
    }
}
