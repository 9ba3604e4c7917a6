/*
 * Shows the 256 colours of a PalettedFile as a 16x16 grid of labels, where a single click selects
 * a swatch and a double-click opens a ColorDialog to edit it. A single click only arms a timer set
 * to the system double-click time; the swatch is selected when the timer ticks, unless a
 * double-click cancels it first. lastClicked carries the pending index between these handlers.
 * Edited colours are written back into palfile.Palette, which the save button writes out as a .pal
 * file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using palgen.domain;
using palgen.domain.filetypes;
using palgen.domain.utilities;
using palgen.Properties;

namespace palgen
{
    public partial class frmPalette : Form
    {
        /// <summary>
        /// Swatches are 16 px wide on a 20 px pitch from (20,20), so column 15 spans 320 to 336.
        /// </summary>
        private const int startPosX = 20;
        private const int startPosY = 20;
        private const int widthX = 16;
        private const int widthY = 16;
        private const int padBetweenX = 4;
        private const int padBetweenY = 4;
        private const int buttonPadBetween = 10;

        /// <summary>
        /// Starts null and keeps the ColorDialog's custom colours from one double-click to the
        /// next.
        /// </summary>
        private int[] customcols;
        private PalettedFile palfile;
        private String filename;
        private Label[] paletteLabels;
        /// <summary>
        /// Index of the swatch waiting for the timer to select it; -1 means none is pending.
        /// </summary>
        private int lastClicked = -1;

        public frmPalette(PalettedFile palfile, String filename)
        {
            InitializeComponent();
            this.palfile = palfile;
            this.filename = filename;
            drawPalette();
        }

        private void drawPalette()
        {
            SuspendLayout();
            this.paletteLabels = new Label[256];
            // Indexing is row-major: x=3, y=2 gives index 35.
            for (Int32 y = 0; y < 16; y++)
            {
                for (Int32 x = 0; x < 16; x++)
                {
                    Int32 index = y * 16 + x;
                    Color color = this.palfile.Palette[index].getAsColor();
                    this.paletteLabels[index] = this.generateLabel(x, y, color);
                    this.setColorToolTip(index);
                    this.Controls.Add(this.paletteLabels[index]);
                }
            }
            // 356 is the last swatch's right edge (336) plus the 20 px start margin. The buttons
            // sit at y=356, and Close is right-aligned at 356-20-120=216.
            Int32 clientX = 356;
            Int32 clientY = 356;
            btnSavePalette.Location = new Point(startPosX, clientY);
            btnClose.Location = new Point(clientX - startPosX - btnClose.Width, clientY);
            // Adds the button height and a bottom margin: 356+23+20 gives 399.
            clientY += btnSavePalette.Height + startPosY;
            ClientSize = new Size(clientX, clientY);
            ResumeLayout(false);

        }
        private void setColorToolTip(Int32 index)
        {
            Label lbl = this.paletteLabels[index];
            // Shows the 8-bit BackColor values, which are the six-bit values times 4, so it must
            // be reset whenever BackColor changes.
            this.toolTipColor.SetToolTip(lbl, "#" + index + " (" + lbl.BackColor.R + "," + lbl.BackColor.G + "," + lbl.BackColor.B + ")");
        }

        private Label generateLabel(Int32 x, Int32 y, Color color)
        {
            Label lbl = new Label();
            Int32 fullindex = ((y * 16) + x);
            lbl.BackColor = color;
            lbl.BorderStyle = BorderStyle.None;
            lbl.Location = new Point((startPosX) + (widthX + padBetweenX) * x, (startPosY) + (widthY + padBetweenY) * y);
            lbl.Name = "color" + fullindex;
            lbl.Size = new Size(widthX, widthY);
            lbl.TabIndex = fullindex;
            lbl.Margin = new Padding(0);
            // The handlers unbox Tag with an (Int32) cast, so Tag must stay an Int32 equal to the
            // palette index.
            lbl.Tag = fullindex;
            lbl.MouseClick += this.lblColour_MouseClick;
            lbl.MouseDoubleClick += this.lblColour_MouseDoubleClick;
            lbl.Paint += this.lblColour_Paint;
            return lbl;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Dispose();
        }

        private void btnSavePalette_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = System.IO.Path.GetDirectoryName(this.filename);
            // Keeps the directory and base name and adds .pal. A PaletteFile source gets "_"
            // appended, so "dark_e.pal" suggests "dark_e_.pal", while "europe.wsa" suggests
            // "europe.pal".
            sfd.FileName = System.IO.Path.GetDirectoryName(this.filename) + "\\" + System.IO.Path.GetFileNameWithoutExtension(this.filename) + (this.palfile is PaletteFile ? "_" : String.Empty) + ".pal";
            sfd.Title = ProgramConstants.SAVE_COL_STRING + System.IO.Path.GetFileName(this.filename);
            sfd.Filter = ProgramConstants.FILTER_CPAL;
            sfd.DefaultExt = "pal";
            sfd.AddExtension = true;
            DialogResult dlgSaveRes = sfd.ShowDialog();
            // FileName is read before Dispose. Only Cancel returns early.
            String outFileName = sfd.FileName;
            sfd.Dispose();
            sfd = null;
            if (dlgSaveRes == DialogResult.Cancel)
                return;
            try
            {
                Utils.writePaletteFile(this.palfile.Palette, outFileName);
            }
            catch (Exception ex)
            {
                // A failed write is reported as a warning, and the form stays open with its edits.
                MessageBox.Show(ex.Message, ProgramConstants.PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The window closes after a successful save. Cancelling the dialog or a failed write
            // leaves it open.
            Close();
        }

        private void lblColour_Paint(object sender, PaintEventArgs e)
        {
            Label lblColor = (Label)sender;
            // Only the selected swatch has FixedSingle, and its border colour comes from
            // ColorTools based on the swatch's own colour.
            if (lblColor.BorderStyle == BorderStyle.FixedSingle)
                ControlPaint.DrawBorder(e.Graphics, lblColor.DisplayRectangle, ColorTools.getVisibleBorderColor(lblColor.BackColor), ButtonBorderStyle.Solid);
        }

        private void lblColour_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            this.lastClicked = (Int32)((Label)sender).Tag;
            clickTimer.Interval = SystemInformation.DoubleClickTime;
            clickTimer.Enabled = true;
        }

        private void clickTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so that each click selects only once.
            clickTimer.Enabled = false;
            if (this.lastClicked < 0)
                return;
            Label lbl = this.paletteLabels[this.lastClicked];
            this.lastClicked = -1;
            // Clears every border before marking one, so at most one swatch is selected.
            foreach (Label labelColour in this.paletteLabels)
                labelColour.BorderStyle = BorderStyle.None;
            lbl.BorderStyle = BorderStyle.FixedSingle;
        }

        private void lblColour_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // The first click of the pair armed the selection timer; a double-click does not select.
            clickTimer.Enabled = false;
            this.lastClicked = -1;
            Label lblColor = (Label)sender;
            Int32 col = (Int32)(lblColor.Tag);
            ColorDialog dlgCol = new ColorDialog();
            dlgCol.Color = this.palfile.Palette[col].getAsColor();
            dlgCol.FullOpen = true;
            dlgCol.CustomColors = this.customcols;
            DialogResult dlgRes = dlgCol.ShowDialog();
            this.customcols = dlgCol.CustomColors;
            // The chosen colour is truncated to six bits: (255,130,0) is stored as (63,32,0) and
            // shown as (252,128,0).
            if (dlgRes == DialogResult.OK || dlgRes == DialogResult.Yes)
            {
                SixBitColor newCol = new SixBitColor(dlgCol.Color);
                this.palfile.Palette[col] = newCol;
                lblColor.BackColor = newCol.getAsColor();
                // Clears any selection border on the edited swatch.
                lblColor.BorderStyle = BorderStyle.None;
                this.setColorToolTip(col);
            }
            dlgCol.Dispose();
        }
    }
}
