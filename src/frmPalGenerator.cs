/*
 * A Windows Forms window that loads a WSA animation, a colour palette or a CPS image into one
 * shared PalettedFile, then writes a stretching table built from that file's palette to a .pal
 * file. Each load handler shows a file dialog, resets the status labels, and tries to construct
 * the matching file type. On success it enables the generate and view buttons; on failure it
 * clears loadedFile and disables them. Generating asks for an output path, parses the ignore list
 * from the text box, and hands the write to a worker thread. That thread sends every control
 * change back to the UI thread through Invoke, and it shares the fields filename, palfilename,
 * loadedFile and ignorelist with the handlers.
 */
namespace palgen {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Threading;
	using palgen.domain;
	using palgen.domain.filetypes;
	using palgen.domain.utilities;

	public class frmPalGenerator : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOpenWSA;
		private System.Windows.Forms.TextBox txtOpenedFile;
		private System.Windows.Forms.Button btnGeneratePal;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.Label lblFrames;
		private System.Windows.Forms.Label lblXPos;
		private System.Windows.Forms.Label lblYPos;
		private System.Windows.Forms.Label lblLoops;
		private System.Windows.Forms.Label lblLoopsInfo;
		private System.Windows.Forms.Label lblYPosInfo;
		private System.Windows.Forms.Label lblXPosInfo;
		private System.Windows.Forms.Label lblFramesInfo;
		private System.Windows.Forms.Label lblHeightInfo;
		private System.Windows.Forms.Label lblWidthInfo;
		private System.Windows.Forms.Label lblWritingPalFile;
		private System.Windows.Forms.Button btnOpenPal;
		private System.Windows.Forms.Label lblPalWriteDone;
		private System.Windows.Forms.TextBox txtIgnoreList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblConvertOptions;
		private System.Windows.Forms.Button btnOpenCPS;
		private System.Windows.Forms.Label lblfileLoadOK;
		private Button btnViewPal;

		/// <summary>
		/// Frees the designer's component container only when disposing managed resources, then
		/// lets the base form release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if(components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btnOpenWSA = new Button();
			this.txtOpenedFile = new TextBox();
			this.btnGeneratePal = new Button();
			this.lblInfo = new Label();
			this.lblWidth = new Label();
			this.lblHeight = new Label();
			this.lblFrames = new Label();
			this.lblXPos = new Label();
			this.lblYPos = new Label();
			this.lblLoops = new Label();
			this.lblLoopsInfo = new Label();
			this.lblYPosInfo = new Label();
			this.lblXPosInfo = new Label();
			this.lblFramesInfo = new Label();
			this.lblHeightInfo = new Label();
			this.lblWidthInfo = new Label();
			this.lblWritingPalFile = new Label();
			this.btnOpenPal = new Button();
			this.lblPalWriteDone = new Label();
			this.txtIgnoreList = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.lblConvertOptions = new Label();
			this.btnOpenCPS = new Button();
			this.lblfileLoadOK = new Label();
			this.btnViewPal = new Button();
			this.SuspendLayout();
			// 
			// btnOpenWSA
			// 
			this.btnOpenWSA.Location = new System.Drawing.Point(12, 39);
			this.btnOpenWSA.Name = "btnOpenWSA";
			this.btnOpenWSA.Size = new System.Drawing.Size(135, 23);
			this.btnOpenWSA.TabIndex = 1;
			this.btnOpenWSA.Text = "Load WSA file";
			this.btnOpenWSA.UseVisualStyleBackColor = true;
			this.btnOpenWSA.Click += new System.EventHandler(this.btnOpenWSA_Click);
			// 
			// txtOpenedFile
			// 
			this.txtOpenedFile.Location = new System.Drawing.Point(13, 13);
			this.txtOpenedFile.Name = "txtOpenedFile";
			this.txtOpenedFile.ReadOnly = true;
			this.txtOpenedFile.Size = new System.Drawing.Size(417, 20);
			this.txtOpenedFile.TabIndex = 0;
			// 
			// btnGeneratePal
			// 
			this.btnGeneratePal.Enabled = false;
			this.btnGeneratePal.Location = new System.Drawing.Point(187, 195);
			this.btnGeneratePal.Name = "btnGeneratePal";
			this.btnGeneratePal.Size = new System.Drawing.Size(223, 23);
			this.btnGeneratePal.TabIndex = 5;
			this.btnGeneratePal.Text = "Generate stretching table";
			this.btnGeneratePal.UseVisualStyleBackColor = true;
			this.btnGeneratePal.Click += new System.EventHandler(this.btnGeneratePal_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(12, 84);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(80, 13);
			this.lblInfo.TabIndex = 3;
			this.lblInfo.Text = "File information:";
			// 
			// lblWidth
			// 
			this.lblWidth.AutoSize = true;
			this.lblWidth.Location = new System.Drawing.Point(12, 155);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(38, 13);
			this.lblWidth.TabIndex = 6;
			this.lblWidth.Text = "Width:";
			this.lblWidth.Visible = false;
			// 
			// lblHeight
			// 
			this.lblHeight.AutoSize = true;
			this.lblHeight.Location = new System.Drawing.Point(12, 173);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(41, 13);
			this.lblHeight.TabIndex = 8;
			this.lblHeight.Text = "Height:";
			this.lblHeight.Visible = false;
			// 
			// lblFrames
			// 
			this.lblFrames.AutoSize = true;
			this.lblFrames.Location = new System.Drawing.Point(12, 137);
			this.lblFrames.Name = "lblFrames";
			this.lblFrames.Size = new System.Drawing.Size(44, 13);
			this.lblFrames.TabIndex = 4;
			this.lblFrames.Text = "Frames:";
			this.lblFrames.Visible = false;
			// 
			// lblXPos
			// 
			this.lblXPos.AutoSize = true;
			this.lblXPos.Location = new System.Drawing.Point(12, 191);
			this.lblXPos.Name = "lblXPos";
			this.lblXPos.Size = new System.Drawing.Size(56, 13);
			this.lblXPos.TabIndex = 10;
			this.lblXPos.Text = "X-position:";
			this.lblXPos.Visible = false;
			// 
			// lblYPos
			// 
			this.lblYPos.AutoSize = true;
			this.lblYPos.Location = new System.Drawing.Point(12, 209);
			this.lblYPos.Name = "lblYPos";
			this.lblYPos.Size = new System.Drawing.Size(56, 13);
			this.lblYPos.TabIndex = 12;
			this.lblYPos.Text = "Y-position:";
			this.lblYPos.Visible = false;
			// 
			// lblLoops
			// 
			this.lblLoops.AutoSize = true;
			this.lblLoops.Location = new System.Drawing.Point(12, 227);
			this.lblLoops.Name = "lblLoops";
			this.lblLoops.Size = new System.Drawing.Size(39, 13);
			this.lblLoops.TabIndex = 14;
			this.lblLoops.Text = "Loops:";
			this.lblLoops.Visible = false;
			// 
			// lblLoopsInfo
			// 
			this.lblLoopsInfo.AutoSize = true;
			this.lblLoopsInfo.Location = new System.Drawing.Point(93, 227);
			this.lblLoopsInfo.Name = "lblLoopsInfo";
			this.lblLoopsInfo.Size = new System.Drawing.Size(0, 13);
			this.lblLoopsInfo.TabIndex = 15;
			this.lblLoopsInfo.Visible = false;
			// 
			// lblYPosInfo
			// 
			this.lblYPosInfo.AutoSize = true;
			this.lblYPosInfo.Location = new System.Drawing.Point(93, 209);
			this.lblYPosInfo.Name = "lblYPosInfo";
			this.lblYPosInfo.Size = new System.Drawing.Size(0, 13);
			this.lblYPosInfo.TabIndex = 13;
			this.lblYPosInfo.Visible = false;
			// 
			// lblXPosInfo
			// 
			this.lblXPosInfo.AutoSize = true;
			this.lblXPosInfo.Location = new System.Drawing.Point(93, 191);
			this.lblXPosInfo.Name = "lblXPosInfo";
			this.lblXPosInfo.Size = new System.Drawing.Size(0, 13);
			this.lblXPosInfo.TabIndex = 11;
			this.lblXPosInfo.Visible = false;
			// 
			// lblFramesInfo
			// 
			this.lblFramesInfo.AutoSize = true;
			this.lblFramesInfo.Location = new System.Drawing.Point(93, 137);
			this.lblFramesInfo.Name = "lblFramesInfo";
			this.lblFramesInfo.Size = new System.Drawing.Size(0, 13);
			this.lblFramesInfo.TabIndex = 5;
			this.lblFramesInfo.Visible = false;
			// 
			// lblHeightInfo
			// 
			this.lblHeightInfo.AutoSize = true;
			this.lblHeightInfo.Location = new System.Drawing.Point(93, 173);
			this.lblHeightInfo.Name = "lblHeightInfo";
			this.lblHeightInfo.Size = new System.Drawing.Size(0, 13);
			this.lblHeightInfo.TabIndex = 9;
			this.lblHeightInfo.Visible = false;
			// 
			// lblWidthInfo
			// 
			this.lblWidthInfo.AutoSize = true;
			this.lblWidthInfo.Location = new System.Drawing.Point(93, 155);
			this.lblWidthInfo.Name = "lblWidthInfo";
			this.lblWidthInfo.Size = new System.Drawing.Size(0, 13);
			this.lblWidthInfo.TabIndex = 7;
			this.lblWidthInfo.Visible = false;
			// 
			// lblWritingPalFile
			// 
			this.lblWritingPalFile.AutoSize = true;
			this.lblWritingPalFile.Location = new System.Drawing.Point(191, 230);
			this.lblWritingPalFile.Name = "lblWritingPalFile";
			this.lblWritingPalFile.Size = new System.Drawing.Size(169, 13);
			this.lblWritingPalFile.TabIndex = 16;
			this.lblWritingPalFile.Text = "Generating table file, please wait...";
			this.lblWritingPalFile.Visible = false;
			// 
			// btnOpenPal
			// 
			this.btnOpenPal.Location = new System.Drawing.Point(153, 39);
			this.btnOpenPal.Name = "btnOpenPal";
			this.btnOpenPal.Size = new System.Drawing.Size(135, 23);
			this.btnOpenPal.TabIndex = 2;
			this.btnOpenPal.Text = "Load colour palette";
			this.btnOpenPal.UseVisualStyleBackColor = true;
			this.btnOpenPal.Click += new System.EventHandler(this.btnOpenPal_Click);
			// 
			// lblPalWriteDone
			// 
			this.lblPalWriteDone.AutoSize = true;
			this.lblPalWriteDone.Location = new System.Drawing.Point(191, 230);
			this.lblPalWriteDone.Name = "lblPalWriteDone";
			this.lblPalWriteDone.Size = new System.Drawing.Size(36, 13);
			this.lblPalWriteDone.TabIndex = 19;
			this.lblPalWriteDone.Text = "Done!";
			this.lblPalWriteDone.Visible = false;
			// 
			// txtIgnoreList
			// 
			this.txtIgnoreList.Location = new System.Drawing.Point(187, 166);
			this.txtIgnoreList.Name = "txtIgnoreList";
			this.txtIgnoreList.Size = new System.Drawing.Size(223, 20);
			this.txtIgnoreList.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(184, 150);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 13);
			this.label1.TabIndex = 21;
			this.label1.Text = "Ignore fades to indexes:";
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(167, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(2, 171);
			this.label2.TabIndex = 22;
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.Location = new System.Drawing.Point(12, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(418, 2);
			this.label3.TabIndex = 22;
			// 
			// lblConvertOptions
			// 
			this.lblConvertOptions.AutoSize = true;
			this.lblConvertOptions.Location = new System.Drawing.Point(184, 124);
			this.lblConvertOptions.Name = "lblConvertOptions";
			this.lblConvertOptions.Size = new System.Drawing.Size(100, 13);
			this.lblConvertOptions.TabIndex = 3;
			this.lblConvertOptions.Text = "Conversion options:";
			// 
			// btnOpenCPS
			// 
			this.btnOpenCPS.Location = new System.Drawing.Point(295, 39);
			this.btnOpenCPS.Name = "btnOpenCPS";
			this.btnOpenCPS.Size = new System.Drawing.Size(135, 23);
			this.btnOpenCPS.TabIndex = 3;
			this.btnOpenCPS.Text = "Load CPS file";
			this.btnOpenCPS.UseVisualStyleBackColor = true;
			this.btnOpenCPS.Click += new System.EventHandler(this.btnOpenCPS_Click);
			// 
			// lblfileLoadOK
			// 
			this.lblfileLoadOK.AutoSize = true;
			this.lblfileLoadOK.Location = new System.Drawing.Point(12, 110);
			this.lblfileLoadOK.Name = "lblfileLoadOK";
			this.lblfileLoadOK.Size = new System.Drawing.Size(105, 13);
			this.lblfileLoadOK.TabIndex = 18;
			this.lblfileLoadOK.Text = "File load succeeded.";
			this.lblfileLoadOK.Visible = false;
			// 
			// btnViewPal
			// 
			this.btnViewPal.Enabled = false;
			this.btnViewPal.Location = new System.Drawing.Point(187, 84);
			this.btnViewPal.Name = "btnViewPal";
			this.btnViewPal.Size = new System.Drawing.Size(223, 23);
			this.btnViewPal.TabIndex = 23;
			this.btnViewPal.Text = "View colour palette";
			this.btnViewPal.UseVisualStyleBackColor = true;
			this.btnViewPal.Click += new System.EventHandler(this.btnViewPal_Click);
			// 
			// frmPalGenerator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(442, 253);
			this.Controls.Add(this.btnViewPal);
			this.Controls.Add(this.btnOpenCPS);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtIgnoreList);
			this.Controls.Add(this.lblPalWriteDone);
			this.Controls.Add(this.btnOpenPal);
			this.Controls.Add(this.lblWritingPalFile);
			this.Controls.Add(this.lblLoopsInfo);
			this.Controls.Add(this.lblYPosInfo);
			this.Controls.Add(this.lblXPosInfo);
			this.Controls.Add(this.lblFramesInfo);
			this.Controls.Add(this.lblHeightInfo);
			this.Controls.Add(this.lblWidthInfo);
			this.Controls.Add(this.lblLoops);
			this.Controls.Add(this.lblYPos);
			this.Controls.Add(this.lblXPos);
			this.Controls.Add(this.lblFrames);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.lblConvertOptions);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnGeneratePal);
			this.Controls.Add(this.txtOpenedFile);
			this.Controls.Add(this.btnOpenWSA);
			this.Controls.Add(this.lblfileLoadOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = palgen.Properties.Resources.wsaicon;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "frmPalGenerator";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "[title]";
			this.Load += new System.EventHandler(this.frmPalGenerator_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmPalGenerator_KeyPress);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region Main
		/// <summary>
		/// Path of the last chosen input file. It stays unchanged when a dialog returns an empty
		/// name. saveStretchPal uses it for the save directory and suggested name, and the palette
		/// viewer receives it.
		/// </summary>
		string filename;
		/// <summary>
		/// Output path chosen in saveStretchPal and read by the worker thread in doWritePal.
		/// </summary>
		string palfilename;
		/// <summary>
		/// Null whenever the last load failed or none has run. saveStretchPal refuses to write
		/// while it is null.
		/// </summary>
		palgen.domain.filetypes.PalettedFile loadedFile;
		/// <summary>
		/// Palette indexes parsed from the ignore text box. It is assigned before the worker thread
		/// starts, and the worker then reads it.
		/// </summary>
		int[] ignorelist;

		public frmPalGenerator() {
			InitializeComponent();
		}
		#endregion

		private void frmPalGenerator_Load(object sender, System.EventArgs e) {
			this.Text = ProgramConstants.PROGRAM_NAME + " - " + ProgramConstants.PROGRAM_CREATOR;
		}
		private void btnOpenCPS_Click(object sender, System.EventArgs e) {
			this.loadCPSFile();
		}
		private void btnOpenWSA_Click(object sender, System.EventArgs e) {
			this.loadWSAFile();
		}
		private void btnOpenPal_Click(object sender, System.EventArgs e) {
			this.loadPALFile();
		}
		private void btnGeneratePal_Click(object sender, System.EventArgs e) {
			this.saveStretchPal();
		}
		void loadWSAFile() {
			OpenFileDialog opt = new OpenFileDialog();
			opt.Filter = ProgramConstants.FILTER_WSA;
			DialogResult res = opt.ShowDialog();
			// Cancelling returns before any state changes, so the previously loaded file and its
			// labels stay as they were.
			if (res == DialogResult.Cancel) { opt.Dispose(); return; }

			lblfileLoadOK.Visible = false;
			// Hides the WSA-only info labels; only a successful WSA load below shows them again.
			this.SetWSAInfoVisible(false);
			lblPalWriteDone.Visible = false;

			// The previous filename is kept if the dialog yields an empty name.
			if (opt.FileName != null && !opt.FileName.Equals("")) filename = opt.FileName;
			opt.Dispose();
			opt = null;

			// Cleared before parsing, so a constructor that throws cannot leave the earlier file
			// in place.
			loadedFile = null;

			try {
				// Try to read as WSA file
				WSAFile file = new WSAFile(filename);
				loadedFile = file;
				this.SetWSAInfoVisible(true);

				// Fill in the file info
				txtOpenedFile.Text = filename;
				lblFramesInfo.Text = file.Frames.ToString();
				lblWidthInfo.Text = file.Width.ToString();
				lblHeightInfo.Text = file.Height.ToString();
				lblXPosInfo.Text = file.Xpos.ToString();
				lblYPosInfo.Text = file.Ypos.ToString();
				lblLoopsInfo.Text = file.Loops.ToString();

				this.btnGeneratePal.Enabled = true;
				this.btnViewPal.Enabled = true;
				lblfileLoadOK.Visible = true;

			} catch(Exception ex) {
				loadedFile = null;

				// Show error and clear info
				MessageBox.Show(ex.Message, ProgramConstants.ERROR_WSA, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// These "(error)" texts go into labels that were hidden above and are not shown
				// again here, so they stay invisible.
				string defaultInfo = "(error)";
				txtOpenedFile.Text = "";
				lblFramesInfo.Text = defaultInfo;
				lblWidthInfo.Text = defaultInfo;
				lblHeightInfo.Text = defaultInfo;
				lblXPosInfo.Text = defaultInfo;
				lblYPosInfo.Text = defaultInfo;
				lblLoopsInfo.Text = defaultInfo;
				this.btnGeneratePal.Enabled = false;
				this.btnViewPal.Enabled = false;
			}
		}
		/// <summary>
		/// Same flow as loadWSAFile, but with the palette filter and type, and without the WSA info
		/// fields.
		/// </summary>
		void loadPALFile() {
			OpenFileDialog opt = new OpenFileDialog();
			opt.Filter = ProgramConstants.FILTER_CPAL;
			DialogResult res = opt.ShowDialog();
			if (res == DialogResult.Cancel) { opt.Dispose(); return; }

			lblfileLoadOK.Visible = false;
			this.SetWSAInfoVisible(false);
			lblPalWriteDone.Visible = false;

			if (opt.FileName != null && !opt.FileName.Equals("")) filename = opt.FileName;

			opt.Dispose();
			opt = null;

			loadedFile = null;

			try {
				// Try to read as PAL file
				PaletteFile file = new PaletteFile(filename);
				loadedFile = file;

				// Fill in the file info
				txtOpenedFile.Text = filename;
				this.btnGeneratePal.Enabled = true;
				this.btnViewPal.Enabled = true;
				lblfileLoadOK.Visible = true;

			} catch(Exception ex) {
				// Show error and clear info
				loadedFile = null;
				MessageBox.Show(ex.Message, ProgramConstants.ERROR_PAL, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtOpenedFile.Text = "";
				this.btnGeneratePal.Enabled = false;
				this.btnViewPal.Enabled = false;
			}
		}
		/// <summary>
		/// Same flow as loadPALFile, using the CPS filter and CPSFile.
		/// </summary>
		void loadCPSFile() {
			OpenFileDialog opt = new OpenFileDialog();
			opt.Filter = ProgramConstants.FILTER_CPS;
			DialogResult res = opt.ShowDialog();
			if (res == DialogResult.Cancel) { opt.Dispose(); return; }

			lblfileLoadOK.Visible = false;
			this.SetWSAInfoVisible(false);
			lblPalWriteDone.Visible = false;

			if (opt.FileName != null && !opt.FileName.Equals("")) filename = opt.FileName;

			opt.Dispose();
			opt = null;

			loadedFile = null;

			try {
				// Try to read as CPS file
				CPSFile file = new CPSFile(filename);
				loadedFile = file;

				// Fill in the file info
				txtOpenedFile.Text = filename;
				this.btnGeneratePal.Enabled = true;
				this.btnViewPal.Enabled = true;
				lblfileLoadOK.Visible = true;

			} catch(Exception ex) {
				loadedFile = null;

				// Show error and clear info
				MessageBox.Show(ex.Message, ProgramConstants.ERROR_CPS, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtOpenedFile.Text = "";
				this.btnGeneratePal.Enabled = false;
				this.btnViewPal.Enabled = false;
			}
		}
		void SetWSAInfoVisible(bool visible) {
			lblFrames.Visible = visible;
			lblWidth.Visible = visible;
			lblHeight.Visible = visible;
			lblXPos.Visible = visible;
			lblYPos.Visible = visible;
			lblLoops.Visible = visible;
			lblFramesInfo.Visible = visible;
			lblWidthInfo.Visible = visible;
			lblHeightInfo.Visible = visible;
			lblXPosInfo.Visible = visible;
			lblYPosInfo.Visible = visible;
			lblLoopsInfo.Visible = visible;
		}
		void saveStretchPal() {
			// Reached if generation is requested with nothing loaded. The button is disabled again
			// until a load succeeds.
			if (loadedFile == null) {
				MessageBox.Show(ProgramConstants.ERROR_NO_FILE, ProgramConstants.PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.btnGeneratePal.Enabled = false;
				return;
			}

			SaveFileDialog opt = new SaveFileDialog();
			opt.InitialDirectory = Path.GetDirectoryName(filename);

			// Falls back to the input's base name plus ".pal" when no suggestion exists. For a
			// PaletteFile an underscore is added so the default differs from the input. For
			// example, "C:\x\game.pal" becomes "C:\x\game_.pal", while "C:\x\intro.wsa" becomes
			// "C:\x\intro.pal".
			string suggested = ProgramConstants.getSuggestedName(Path.GetFileName(filename));
			if (suggested != null) opt.FileName = Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar + suggested;
			else opt.FileName = Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(filename) + (loadedFile is PaletteFile? "_":"") + ".pal";

			opt.Title = ProgramConstants.SAVE_STRING + Path.GetFileName(filename);
			opt.Filter = ProgramConstants.FILTER_SPAL;
			opt.DefaultExt = "pal";
			opt.AddExtension = true;
			DialogResult res = opt.ShowDialog();
			if (res == DialogResult.Cancel) { opt.Dispose(); return; }
			lblPalWriteDone.Visible = false;

			// The chosen path is stored in a field because the worker thread, not this method,
			// does the writing.
			if (opt.FileName != null) palfilename = opt.FileName;

			// If the input file no longer exists, no thread starts and nothing is written or
			// reported.
			if (filename != null && File.Exists(filename)) {
				// Parse out the ignore list
				string[] ilstr = txtIgnoreList.Text.Split(new char[] { ',', ' ', ';' });
				List<int> iglst = new List<int>();
				for (int i = 0; i < ilstr.Length; i++) {
					try {
						int val = int.Parse(ilstr[i]);
						iglst.Add(val);
					} catch {}
				}
				ignorelist = iglst.ToArray();

				// The write runs off the UI thread, so this handler returns at once and the form
				// stays responsive; the thread is set to STA before Start.
				Thread workerThread = new Thread(this.doWritePal);
				workerThread.SetApartmentState(ApartmentState.STA);
				workerThread.Start();
			}

			opt.Dispose();
			opt = null;
		}
		/// <summary>
		/// Runs on the worker thread, so every control change goes through Invoke and executes on
		/// the UI thread. All buttons stay disabled during the write, so no new load can replace
		/// loadedFile mid-write.
		/// </summary>
		private void doWritePal() {
			// Update the GUI
			this.btnOpenWSA.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenWSA, false });
			this.btnOpenPal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenPal, false });
			this.btnOpenCPS.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenCPS, false });
			this.btnViewPal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnViewPal, false });
			this.btnGeneratePal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnGeneratePal, false });
			this.Invoke(new invoke_delegate_single_parameter(setControlVisible), new object[] { lblWritingPalFile, true });

			// Do the writing; a failure is shown in a message box instead of "Done!"
			string error = null;
			try {
				Utils.writeStretchPalFile(loadedFile.Palette, palfilename, ignorelist);
			} catch (Exception ex) {
				error = ex.Message;
			}

			// Update the GUI again
			this.btnOpenWSA.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenWSA, true });
			this.btnOpenPal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenPal, true });
			this.btnOpenCPS.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnOpenCPS, true });
			this.btnViewPal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnViewPal, true });
			this.btnGeneratePal.Invoke(new invoke_delegate_single_parameter(setControlEnabled), new object[] { btnGeneratePal, true });
			this.Invoke(new invoke_delegate_single_parameter(setControlVisible), new object[] { lblWritingPalFile, false });
			// The "Done!" label is shown only when no exception occurred.
			this.Invoke(new invoke_delegate_single_parameter(setControlVisible), new object[] { lblPalWriteDone, error == null });
			// The error box is shown from the UI thread through Invoke, after the controls have
			// been restored.
			if (error != null) this.Invoke(new MethodInvoker(delegate { MessageBox.Show(error, ProgramConstants.PROGRAM_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning); }));
		}
		/// <summary>
		/// Signature shared by setControlEnabled and setControlVisible so either can be passed to
		/// Invoke with a control and a value.
		/// </summary>
		public delegate void invoke_delegate_single_parameter(object c, object value);
		/// <summary>
		/// Does nothing if obj is not a Control or b is not a bool. A ListBox also gets its
		/// background switched between the disabled and window colours to match its state.
		/// </summary>
		private void setControlEnabled(object obj, object b) {
			if (!(obj is Control)) return;
			Control c = (Control) obj;
			if (b is bool) {
				c.Enabled = (bool) b;
				if (c is ListBox) {
					// for listboxes, set the background color to reflect the status of the control
					try {
						ListBox l = (ListBox) c;
						if (!l.Enabled) l.BackColor = SystemColors.Control;
						else l.BackColor = SystemColors.Window;
					} catch {}
				}
			}
		}
		/// <summary>
		/// Unlike setControlEnabled, the value is converted with Convert.ToBoolean instead of being
		/// checked as a bool.
		/// </summary>
		private void setControlVisible(object obj, object b) {
			if (!(obj is Control)) return;
			Control c = (Control) obj;
			c.Visible = Convert.ToBoolean(b);
		}

		private void frmPalGenerator_KeyPress(object sender, KeyPressEventArgs e) {
			// KeyPreview is on, so the form sees Escape before the focused control.
			// Environment.Exit(0) then ends the whole process at once, even while a worker thread
			// is writing.
			if (e.KeyChar == (char) Keys.Escape) Environment.Exit(0);
		}

		private void btnViewPal_Click(object sender, EventArgs e) {
			// Opens a modal viewer for the current loadedFile and filename. The button is enabled
			// only after a successful load.
			new frmPalette(this.loadedFile, this.filename).ShowDialog();
		}
	}
}
