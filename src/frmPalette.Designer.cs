using System.Windows.Forms;
using palgen.Properties;

namespace palgen
{
    public partial class frmPalette
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSavePalette;
        private System.Windows.Forms.ToolTip toolTipColor;
        private System.Windows.Forms.Timer clickTimer;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSavePalette = new System.Windows.Forms.Button();
            this.toolTipColor = new System.Windows.Forms.ToolTip(this.components);
            this.clickTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(285, 378);
            this.btnClose.Margin = new Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(120, 23);
            this.btnClose.TabIndex = 501;
            this.btnClose.Text = "Close window";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += this.btnClose_Click;
            // 
            // btnSavePalette
            // 
            this.btnSavePalette.Location = new System.Drawing.Point(20, 378);
            this.btnSavePalette.Margin = new Padding(0);
            this.btnSavePalette.Name = "btnSavePalette";
            this.btnSavePalette.Size = new System.Drawing.Size(120, 23);
            this.btnSavePalette.TabIndex = 500;
            this.btnSavePalette.Text = "Save Palette";
            this.btnSavePalette.UseVisualStyleBackColor = true;
            this.btnSavePalette.Click += this.btnSavePalette_Click;
            // 
            // toolTipColor
            // 
            this.toolTipColor.AutoPopDelay = 32000;
            this.toolTipColor.InitialDelay = 0;
            this.toolTipColor.ReshowDelay = 0;
            // 
            // clickTimer
            // 
            this.clickTimer.Tick += this.clickTimer_Tick;
            // 
            // frmPalette
            // 
            this.AcceptButton = this.btnSavePalette;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(424, 420);
            this.Controls.Add(this.btnSavePalette);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = Resources.wsaicon;
            this.Name = "frmPalette";
            this.Text = "Colour Palette";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
