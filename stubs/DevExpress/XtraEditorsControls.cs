// Stands in for the DevExpress WinForms suite (DevExpress.XtraEditors.Controls), which no registry
// serves: the editor buttons, look-up columns, styles and event arguments the editors and the grid
// use, written from this project's callers. Buttons and border styles are stored and ignored.
namespace DevExpress.XtraEditors.Controls
{
    using System;
    using System.Collections.Generic;

    public enum ButtonPredefines { Glyph, Combo, DropDown, Ellipsis, Delete, OK, Close }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum PopupBorderStyles { Default, Simple, Flat, Style3D, NoBorder }

    public class EditorButton
    {
        public EditorButton() { }

        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    /// <summary>A column of a look-up's drop-down list; the drop-down shows the DisplayMember.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }
    }

    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
    }

    public class QueryResultValueEventArgs : EventArgs
    {
    }

    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    /// <summary>Raised with the value an editor shows; the editor never raises it for null.</summary>
    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; private set; }

        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}
