/*
 * Shows a small fixed-size dialog that asks for one name and only accepts it when the text box is
 * not empty. The constructor calls init, which builds a DevExpress layout with the name editor on
 * top, a spacer, and a bottom row holding a spacer and the two buttons. ItemName reads the
 * editor's text directly, so it reflects whatever is typed at the moment it is read. The OK path
 * runs through OkClicked, which keeps the dialog open and warns on an empty entry, while Close and
 * Esc return Cancel without any check.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace desktoptodo
{
    /// <summary>
    /// Represents dialog to add item in the Navigation Frame
    /// </summary>
    public class NavigationItemDialog : XtraForm
    {
        /// <summary>
        /// Returns the name of the new Navigation Item
        /// </summary>
        public string ItemName { get { return textEdit_ItemName.Text; } }

        /// <summary>
        /// Initialize the insance of <see cref="NavigationItemDialog"/>
        /// </summary>
        public NavigationItemDialog()
        {
            // init must run before anything reads ItemName, because ItemName dereferences
            // textEdit_ItemName, which only exists once init has created it.
            init();
        }

        #region Event

        /// <summary>
        /// Click event of OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkClicked(object sender, EventArgs e)
        {
            // check if entry is empty
            if (ItemName == "")
            {
                // Resetting the result to None keeps a modal dialog open after the handler
                // returns, so the user can fix the entry; only an exact empty string is rejected,
                // so text such as "  " passes.
                DialogResult = DialogResult.None;
                // The warning text and caption come from Constant; the box has a single OK button
                // and blocks until dismissed.
                XtraMessageBox.Show(Constant.NAM_EMPTY_MESSAGE, Constant.NAM_EMPTY_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // For a modal dialog, the OK result becomes the value ShowDialog returns and tells the
            // caller the name was accepted.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        /// <summary>
        /// Dispose the control
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The form disposes components only when disposing is true, and init never assigns
            // components, so it stays null and only base.Dispose does work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose releases the form together with its child controls, which include
            // layoutControl and everything placed inside it.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Initialize the dialog
        /// </summary>
        private void init()
        {
            // Every control and layout item is created first, because the property blocks below
            // cross-reference them, for example layout items pointing at controls and the group
            // listing its items.
            this.textEdit_ItemName = new DevExpress.XtraEditors.TextEdit();
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.button_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.button_Close = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_ItemName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Ok = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Close = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem_B = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem_A = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ItemName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            // Each BeginInit and SuspendLayout here is matched by an EndInit or ResumeLayout at
            // the end of init; they batch the changes so layout is not recalculated after every
            // assignment, and the pairs must stay balanced.
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ItemName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Ok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_B)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_A)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit_ItemName
            // 
            this.textEdit_ItemName.Location = new System.Drawing.Point(43, 12);
            this.textEdit_ItemName.Name = "textEdit_ItemName";
            this.textEdit_ItemName.Size = new System.Drawing.Size(254, 20);
            // StyleController ties the editor's appearance to the layout control; both buttons do
            // the same.
            this.textEdit_ItemName.StyleController = this.layoutControl;
            this.textEdit_ItemName.TabIndex = 4;
            // 
            // layoutControl
            // 
            this.layoutControl.AllowCustomizationMenu = false;
            // Controls added here are positioned by the layout items bound to them, not by their
            // own Location values.
            this.layoutControl.Controls.Add(this.button_Ok);
            this.layoutControl.Controls.Add(this.button_Close);
            this.layoutControl.Controls.Add(this.textEdit_ItemName);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            // Root makes layoutControlGroup the top-level group; its size of 309 by 86 matches the
            // form's ClientSize.
            this.layoutControl.Root = this.layoutControlGroup;
            this.layoutControl.Size = new System.Drawing.Size(309, 86);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // button_Ok
            // 
            this.button_Ok.Location = new System.Drawing.Point(136, 52);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(75, 22);
            this.button_Ok.StyleController = this.layoutControl;
            this.button_Ok.TabIndex = 6;
            this.button_Ok.Text = "Ok";
            // Only the OK button is wired to OkClicked, so validation happens on this path alone,
            // including Enter through AcceptButton.
            this.button_Ok.Click += new System.EventHandler(this.OkClicked);
            // 
            // button_Close
            // 
            this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Close.Location = new System.Drawing.Point(215, 52);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(82, 22);
            this.button_Close.StyleController = this.layoutControl;
            this.button_Close.TabIndex = 5;
            this.button_Close.Text = "Close";
            // 
            // layoutControlGroup
            // 
            this.layoutControlGroup.CustomizationFormText = "layoutControlGroup_Container";
            // With indents and borders off and spacing set to zero below, the items tile the group
            // edge to edge.
            this.layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup.GroupBordersVisible = false;
            // The five items form a grid: name row at y 0 with height 24, spacer at y 24 with
            // height 16, and the button row at y 40 with height 26; widths on the bottom row add
            // up to 124 + 79 + 86 = 289, the same as the rows above.
            this.layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_ItemName,
            this.layoutControlItem_Ok,
            this.layoutControlItem_Close,
            this.emptySpaceItem_B,
            this.emptySpaceItem_A});
            this.layoutControlGroup.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup.Name = "Root";
            this.layoutControlGroup.Size = new System.Drawing.Size(309, 86);
            this.layoutControlGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup.Text = "Root";
            this.layoutControlGroup.TextVisible = false;
            // 
            // layoutControlItem_ItemName
            // 
            this.layoutControlItem_ItemName.Control = this.textEdit_ItemName;
            this.layoutControlItem_ItemName.CustomizationFormText = "Name";
            this.layoutControlItem_ItemName.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_ItemName.Name = "layoutControlItem_ItemName";
            this.layoutControlItem_ItemName.Size = new System.Drawing.Size(289, 24);
            this.layoutControlItem_ItemName.Text = "Name";
            // The label "Name" has a 27 by 13 text area inside the same cell, ahead of the editor.
            this.layoutControlItem_ItemName.TextSize = new System.Drawing.Size(27, 13);
            // 
            // layoutControlItem_Ok
            // 
            this.layoutControlItem_Ok.Control = this.button_Close;
            // Despite its name, this item hosts button_Close at the far right (x 203), while
            // layoutControlItem_Close hosts button_Ok; any change must keep these Control
            // assignments consistent.
            this.layoutControlItem_Ok.CustomizationFormText = "layoutControlItem_Ok";
            this.layoutControlItem_Ok.Location = new System.Drawing.Point(203, 40);
            this.layoutControlItem_Ok.Name = "layoutControlItem_Ok";
            this.layoutControlItem_Ok.Size = new System.Drawing.Size(86, 26);
            this.layoutControlItem_Ok.Text = "layoutControlItem_Ok";
            this.layoutControlItem_Ok.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_Ok.TextToControlDistance = 0;
            // Hiding the text and setting a zero text size lets the button fill the whole cell.
            this.layoutControlItem_Ok.TextVisible = false;
            // 
            // layoutControlItem_Close
            // 
            this.layoutControlItem_Close.Control = this.button_Ok;
            this.layoutControlItem_Close.CustomizationFormText = "layoutControlItem_Close";
            // x 124 equals the width of emptySpaceItem_A, so the OK button sits directly after
            // that spacer, and the Close cell follows at 124 + 79 = 203.
            this.layoutControlItem_Close.Location = new System.Drawing.Point(124, 40);
            this.layoutControlItem_Close.Name = "layoutControlItem_Close";
            this.layoutControlItem_Close.Size = new System.Drawing.Size(79, 26);
            this.layoutControlItem_Close.Text = "layoutControlItem_Close";
            this.layoutControlItem_Close.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_Close.TextToControlDistance = 0;
            this.layoutControlItem_Close.TextVisible = false;
            // 
            // emptySpaceItem_B
            // 
            this.emptySpaceItem_B.CustomizationFormText = "emptySpaceItem_B";
            // This spacer fills the 16-pixel gap between the name row and the button row.
            this.emptySpaceItem_B.Location = new System.Drawing.Point(0, 24);
            this.emptySpaceItem_B.Name = "emptySpaceItem_B";
            this.emptySpaceItem_B.Size = new System.Drawing.Size(289, 16);
            this.emptySpaceItem_B.Text = "emptySpaceItem_B";
            this.emptySpaceItem_B.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem_A
            // 
            this.emptySpaceItem_A.CustomizationFormText = "emptySpaceItem_A";
            // This spacer takes the left 124 pixels of the bottom row, pushing both buttons to the
            // right edge.
            this.emptySpaceItem_A.Location = new System.Drawing.Point(0, 40);
            this.emptySpaceItem_A.Name = "emptySpaceItem_A";
            this.emptySpaceItem_A.Size = new System.Drawing.Size(124, 26);
            this.emptySpaceItem_A.Text = "emptySpaceItem_A";
            this.emptySpaceItem_A.TextSize = new System.Drawing.Size(0, 0);
            // 
            // NavigationItemDialog
            // 
            this.AcceptButton = this.button_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Pressing Esc clicks button_Close, whose Cancel result closes the dialog without
            // validation.
            this.CancelButton = this.button_Close;
            this.ClientSize = new System.Drawing.Size(309, 86);
            this.Controls.Add(this.layoutControl);
            // A fixed dialog border, no maximize or minimize boxes, no icon and no taskbar entry
            // keep the window at its designed 309 by 86 client size.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NavigationItemDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // CenterParent positions the dialog over its owner form when it is shown with one.
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Item";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ItemName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            // Layout is resumed without forcing an immediate pass; the form's own ResumeLayout
            // below follows the same pattern once every EndInit has run.
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ItemName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Ok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_B)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_A)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Stores all the controls within the Dialog
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Represents TextEdit for the name
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEdit_ItemName;

        /// <summary>
        /// Represents LayoutControl
        /// </summary>
        private DevExpress.XtraLayout.LayoutControl layoutControl;

        /// <summary>
        /// Represents Cancel Button
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton button_Close;

        /// <summary>
        /// Represents OK Button
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton button_Ok;

        /// <summary>
        /// Represents LayoutControlGroup
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;

        /// <summary>
        /// Represents LayoutControlItem for the name
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ItemName;

        /// <summary>
        /// Represents LayoutControlItem on the right of the bottom layout, holding the close button
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Ok;

        /// <summary>
        /// Represents LayoutControlItem before the right one, holding the ok button
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Close;

        /// <summary>
        /// Represents an empty item in the bottom layout
        /// </summary>
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_B;

        /// <summary>
        /// Represents an empty item in the bottom layout before the buttons
        /// </summary>
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_A;

        #endregion
    }
}
