/*
 * Provides the main window of a web page capture tool. It loads up to three URLs from a text file,
 * previews one of them, and saves each page as an image in a chosen format, with optional
 * thumbnails, while appending a summary to Log.txt. Choosing a file changes txtURLList, which
 * fills the list through RefreshURLList and enables Capture. Double-clicking a list entry runs
 * DoPreview, and Capture runs DoCapture, which loops over the URLs and calls CaptureItLib. Two
 * busy flags keep a preview and a capture from overlapping, and m_StopCapture carries a stop
 * request from the close handler or a second Capture click into the loop.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace CaptureIt
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabPage tabHome;
		private System.Windows.Forms.TabPage tabOutput;
		private System.Windows.Forms.Label lblURL;
		private System.Windows.Forms.Label lblURLList;
		private System.Windows.Forms.GroupBox gpbURLs;
		private System.Windows.Forms.PictureBox picGlobe;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ListBox lstURLs;
		private System.Windows.Forms.Label lblCompression;
		private System.Windows.Forms.Label lblNone;
		private System.Windows.Forms.Label lblFull;
		private System.Windows.Forms.GroupBox grpSavePath;
		private System.Windows.Forms.TextBox txtSavePath;
		private System.Windows.Forms.Button btnSaveBrowse;
		private System.Windows.Forms.CheckBox chkSmartName;
		private System.Windows.Forms.Label lblSmartRename;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.OpenFileDialog openURLList;
		private System.Windows.Forms.TextBox txtURLList;
		private System.Windows.Forms.TrackBar tkbCompression;
		private System.Windows.Forms.CheckBox chkOverwrite;
		private System.Windows.Forms.LinkLabel lnkAbort;
		private System.Windows.Forms.ProgressBar pgbCapture;
		private System.Windows.Forms.ComboBox cmbImageFormat;
		private System.Windows.Forms.Label lblImageFormat;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabAbout;
		private System.Windows.Forms.Label lblTitle;
		private Taltarix.Win32.ImageViewer imvPreview;
		private System.Windows.Forms.ToolTip ttpToolTip;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkWebAutoAdjust;
		private System.Windows.Forms.Button btnWebDefSize;
		private System.Windows.Forms.TextBox txtWebWidth;
		private System.Windows.Forms.Label lblWebSize;
		private System.Windows.Forms.TextBox txtWebHeight;
		private System.Windows.Forms.Label lblWebSizeBy;
		private System.Windows.Forms.Label lblWebAutoAdjust;
		private System.Windows.Forms.Button btnThumbSize;
		private System.Windows.Forms.TextBox txtThumbWidth;
		private System.Windows.Forms.Label lblThumbSizeBy;
		private System.Windows.Forms.TextBox txtThumbHeight;
		private System.Windows.Forms.CheckBox chkThumbCopy;
		private System.Windows.Forms.Label lblThumbSubFolder;
		private System.Windows.Forms.TextBox txtThumbSubFolder;
		private System.Windows.Forms.CheckBox chkThumbnails;
		private System.Windows.Forms.Button btnThumbSubFolder;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.LinkLabel linkHome;
		private System.Windows.Forms.Button btnLogo;
		private System.Windows.Forms.Button btnThumbSubFolderBrowse;
		
		/// <summary>
		/// Manifest resource names read in the constructor. They must match the embedded resource
		/// names exactly, or GetManifestResourceStream yields no stream and the Bitmap constructor
		/// fails.
		/// </summary>
		private const string LogoImage = "CaptureIt.Logo.bmp";
		private const string BusyImage = "CaptureIt.Busy.jpg";
		
		/// <summary>
		/// Set by DoPreview for the length of one preview download. DoPreview, DoCapture and the
		/// close handler all check it.
		/// </summary>
		private bool m_DownloadingPreview = false;
		/// <summary>
		/// True from the start of the DoCapture loop until its controls are restored. While it is
		/// set, a Capture click means Cancel and the list selection follows the progress bar.
		/// </summary>
		private bool m_DownloadingCapture = false;
		/// <summary>
		/// Stop request polled once per URL in the DoCapture loop. It is reset before and after
		/// each capture, so a stale request cannot cut a new run short.
		/// </summary>
		private bool m_StopCapture = false;

		/// <summary>
		/// The logo and busy images are kept as fields so imvPreview_DoubleClick can compare by
		/// reference and refuse to open them in the viewer.
		/// </summary>
		private System.Drawing.Image m_LogoImage = null;
		private System.Drawing.Image m_BusyImage = null;

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Both titles are overwritten after InitializeComponent, replacing the designer's
            // "Capture It" text.
            this.Text = "Capture It [DEMO]";
            this.lblTitle.Text = "Capture It [DEMO]";

            m_LogoImage = new Bitmap(this.GetType().Assembly.GetManifestResourceStream(frmMain.LogoImage), true);
			m_BusyImage = new Bitmap(this.GetType().Assembly.GetManifestResourceStream(frmMain.BusyImage), true);
		}

		#region Designer Generated Code
		/// <summary>
		/// Designer layout. Capture starts disabled until a URL list loads, the thumbnail controls
		/// start disabled until Thumbnails is ticked, and the progress bar starts with a maximum of
		/// 0.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabHome = new System.Windows.Forms.TabPage();
			this.imvPreview = new Taltarix.Win32.ImageViewer();
			this.lnkAbort = new System.Windows.Forms.LinkLabel();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.txtURLList = new System.Windows.Forms.TextBox();
			this.picGlobe = new System.Windows.Forms.PictureBox();
			this.gpbURLs = new System.Windows.Forms.GroupBox();
			this.lstURLs = new System.Windows.Forms.ListBox();
			this.lblURL = new System.Windows.Forms.Label();
			this.lblURLList = new System.Windows.Forms.Label();
			this.tabOutput = new System.Windows.Forms.TabPage();
			this.btnThumbSubFolderBrowse = new System.Windows.Forms.Button();
			this.chkThumbnails = new System.Windows.Forms.CheckBox();
			this.lblThumbSubFolder = new System.Windows.Forms.Label();
			this.txtThumbSubFolder = new System.Windows.Forms.TextBox();
			this.chkWebAutoAdjust = new System.Windows.Forms.CheckBox();
			this.btnWebDefSize = new System.Windows.Forms.Button();
			this.lblWebSizeBy = new System.Windows.Forms.Label();
			this.txtWebWidth = new System.Windows.Forms.TextBox();
			this.grpSavePath = new System.Windows.Forms.GroupBox();
			this.lblSmartRename = new System.Windows.Forms.Label();
			this.chkSmartName = new System.Windows.Forms.CheckBox();
			this.btnSaveBrowse = new System.Windows.Forms.Button();
			this.txtSavePath = new System.Windows.Forms.TextBox();
			this.chkOverwrite = new System.Windows.Forms.CheckBox();
			this.lblNone = new System.Windows.Forms.Label();
			this.tkbCompression = new System.Windows.Forms.TrackBar();
			this.cmbImageFormat = new System.Windows.Forms.ComboBox();
			this.lblCompression = new System.Windows.Forms.Label();
			this.lblFull = new System.Windows.Forms.Label();
			this.lblImageFormat = new System.Windows.Forms.Label();
			this.lblWebSize = new System.Windows.Forms.Label();
			this.txtWebHeight = new System.Windows.Forms.TextBox();
			this.lblWebAutoAdjust = new System.Windows.Forms.Label();
			this.btnThumbSize = new System.Windows.Forms.Button();
			this.txtThumbWidth = new System.Windows.Forms.TextBox();
			this.lblThumbSizeBy = new System.Windows.Forms.Label();
			this.txtThumbHeight = new System.Windows.Forms.TextBox();
			this.chkThumbCopy = new System.Windows.Forms.CheckBox();
			this.btnThumbSubFolder = new System.Windows.Forms.Button();
			this.tabAbout = new System.Windows.Forms.TabPage();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.linkHome = new System.Windows.Forms.LinkLabel();
			this.btnLogo = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnCapture = new System.Windows.Forms.Button();
			this.openURLList = new System.Windows.Forms.OpenFileDialog();
			this.pgbCapture = new System.Windows.Forms.ProgressBar();
			this.ttpToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tabMain.SuspendLayout();
			this.tabHome.SuspendLayout();
			this.gpbURLs.SuspendLayout();
			this.tabOutput.SuspendLayout();
			this.grpSavePath.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tkbCompression)).BeginInit();
			this.tabAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMain
			// 
			this.tabMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.tabHome,
																				  this.tabOutput,
																				  this.tabAbout});
			this.tabMain.Location = new System.Drawing.Point(8, 8);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(440, 450);
			this.tabMain.TabIndex = 0;
			// 
			// tabHome
			// 
			this.tabHome.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.imvPreview,
																				  this.lnkAbort,
																				  this.btnBrowse,
																				  this.txtURLList,
																				  this.picGlobe,
																				  this.gpbURLs,
																				  this.lblURL,
																				  this.lblURLList});
			this.tabHome.Location = new System.Drawing.Point(4, 22);
			this.tabHome.Name = "tabHome";
			this.tabHome.Size = new System.Drawing.Size(432, 424);
			this.tabHome.TabIndex = 0;
			this.tabHome.Text = "Home";
			// 
			// imvPreview
			// 
			this.imvPreview.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.imvPreview.BackColor = System.Drawing.Color.White;
			this.imvPreview.Location = new System.Drawing.Point(8, 24);
			this.imvPreview.Name = "imvPreview";
			this.imvPreview.Size = new System.Drawing.Size(416, 140);
			this.imvPreview.StartPos = System.Drawing.ContentAlignment.TopCenter;
			this.imvPreview.TabIndex = 7;
			this.imvPreview.DoubleClick += new System.EventHandler(this.imvPreview_DoubleClick);
			// 
			// lnkAbort
			// 
			this.lnkAbort.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lnkAbort.Enabled = false;
			this.lnkAbort.Location = new System.Drawing.Point(388, 8);
			this.lnkAbort.Name = "lnkAbort";
			this.lnkAbort.Size = new System.Drawing.Size(36, 16);
			this.lnkAbort.TabIndex = 1;
			this.lnkAbort.TabStop = true;
			this.lnkAbort.Text = "Abort";
			this.lnkAbort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ttpToolTip.SetToolTip(this.lnkAbort, "Aborts the current download");
			this.lnkAbort.VisitedLinkColor = System.Drawing.Color.Blue;
			this.lnkAbort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAbort_LinkClicked);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnBrowse.Location = new System.Drawing.Point(348, 196);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 5;
			this.btnBrowse.Text = "&Browse";
			this.ttpToolTip.SetToolTip(this.btnBrowse, "Browse for URL list");
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// txtURLList
			// 
			this.txtURLList.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.txtURLList.BackColor = System.Drawing.SystemColors.Window;
			this.txtURLList.Location = new System.Drawing.Point(48, 196);
			this.txtURLList.Name = "txtURLList";
			this.txtURLList.ReadOnly = true;
			this.txtURLList.Size = new System.Drawing.Size(292, 20);
			this.txtURLList.TabIndex = 4;
			this.txtURLList.Text = "";
			this.txtURLList.TextChanged += new System.EventHandler(this.txtURLList_TextChanged);
			// 
			// picGlobe
			// 
			this.picGlobe.Image = ((System.Drawing.Bitmap)(resources.GetObject("picGlobe.Image")));
			this.picGlobe.Location = new System.Drawing.Point(8, 188);
			this.picGlobe.Name = "picGlobe";
			this.picGlobe.Size = new System.Drawing.Size(32, 32);
			this.picGlobe.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picGlobe.TabIndex = 3;
			this.picGlobe.TabStop = false;
			this.picGlobe.MouseEnter += new System.EventHandler(this.picGlobe_MouseEnter);
			this.picGlobe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picGlobe_MouseUp);
			// 
			// gpbURLs
			// 
			this.gpbURLs.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.gpbURLs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.lstURLs});
			this.gpbURLs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gpbURLs.Location = new System.Drawing.Point(8, 236);
			this.gpbURLs.Name = "gpbURLs";
			this.gpbURLs.Size = new System.Drawing.Size(416, 180);
			this.gpbURLs.TabIndex = 6;
			this.gpbURLs.TabStop = false;
			this.gpbURLs.Text = ">> URLs to Capture";
			// 
			// lstURLs
			// 
			this.lstURLs.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lstURLs.BackColor = System.Drawing.SystemColors.Control;
			this.lstURLs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lstURLs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstURLs.IntegralHeight = false;
			this.lstURLs.Location = new System.Drawing.Point(12, 24);
			this.lstURLs.Name = "lstURLs";
			this.lstURLs.Size = new System.Drawing.Size(396, 148);
			this.lstURLs.TabIndex = 0;
			this.ttpToolTip.SetToolTip(this.lstURLs, "Double-click on a link to preview it");
			this.lstURLs.DoubleClick += new System.EventHandler(this.lstURLs_DoubleClick);
			this.lstURLs.Leave += new System.EventHandler(this.lstURLs_Leave);
			// 
			// lblURL
			// 
			this.lblURL.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblURL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblURL.Location = new System.Drawing.Point(8, 8);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(376, 16);
			this.lblURL.TabIndex = 0;
			this.lblURL.Text = ">> URL Preview";
			// 
			// lblURLList
			// 
			this.lblURLList.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblURLList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblURLList.Location = new System.Drawing.Point(8, 172);
			this.lblURLList.Name = "lblURLList";
			this.lblURLList.Size = new System.Drawing.Size(416, 16);
			this.lblURLList.TabIndex = 3;
			this.lblURLList.Text = ">> URL List";
			// 
			// tabOutput
			// 
			this.tabOutput.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnThumbSubFolderBrowse,
																					this.chkThumbnails,
																					this.lblThumbSubFolder,
																					this.txtThumbSubFolder,
																					this.chkWebAutoAdjust,
																					this.btnWebDefSize,
																					this.lblWebSizeBy,
																					this.txtWebWidth,
																					this.grpSavePath,
																					this.lblNone,
																					this.tkbCompression,
																					this.cmbImageFormat,
																					this.lblCompression,
																					this.lblFull,
																					this.lblImageFormat,
																					this.lblWebSize,
																					this.txtWebHeight,
																					this.lblWebAutoAdjust,
																					this.btnThumbSize,
																					this.txtThumbWidth,
																					this.lblThumbSizeBy,
																					this.txtThumbHeight,
																					this.chkThumbCopy,
																					this.btnThumbSubFolder});
			this.tabOutput.Location = new System.Drawing.Point(4, 22);
			this.tabOutput.Name = "tabOutput";
			this.tabOutput.Size = new System.Drawing.Size(432, 424);
			this.tabOutput.TabIndex = 1;
			this.tabOutput.Text = "Output";
			// 
			// btnThumbSubFolderBrowse
			// 
			this.btnThumbSubFolderBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnThumbSubFolderBrowse.Enabled = false;
			this.btnThumbSubFolderBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnThumbSubFolderBrowse.Location = new System.Drawing.Point(368, 388);
			this.btnThumbSubFolderBrowse.Name = "btnThumbSubFolderBrowse";
			this.btnThumbSubFolderBrowse.Size = new System.Drawing.Size(52, 20);
			this.btnThumbSubFolderBrowse.TabIndex = 12;
			this.btnThumbSubFolderBrowse.Text = "&Browse";
			this.ttpToolTip.SetToolTip(this.btnThumbSubFolderBrowse, "Browse for output directory");
			this.btnThumbSubFolderBrowse.Click += new System.EventHandler(this.btnThumbSubFolderBrowse_Click);
			// 
			// chkThumbnails
			// 
			this.chkThumbnails.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.chkThumbnails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkThumbnails.Location = new System.Drawing.Point(248, 276);
			this.chkThumbnails.Name = "chkThumbnails";
			this.chkThumbnails.Size = new System.Drawing.Size(172, 16);
			this.chkThumbnails.TabIndex = 9;
			this.chkThumbnails.Text = "Thumbnails";
			this.ttpToolTip.SetToolTip(this.chkThumbnails, "This will automatically adjust the size on pages that are too large to fit into t" +
				"he given output size.");
			this.chkThumbnails.CheckedChanged += new System.EventHandler(this.chkThumbnails_CheckedChanged);
			// 
			// lblThumbSubFolder
			// 
			this.lblThumbSubFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.lblThumbSubFolder.Enabled = false;
			this.lblThumbSubFolder.Location = new System.Drawing.Point(264, 348);
			this.lblThumbSubFolder.Name = "lblThumbSubFolder";
			this.lblThumbSubFolder.Size = new System.Drawing.Size(156, 16);
			this.lblThumbSubFolder.TabIndex = 11;
			this.lblThumbSubFolder.Text = "In sub-folder name:";
			// 
			// txtThumbSubFolder
			// 
			this.txtThumbSubFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.txtThumbSubFolder.Enabled = false;
			this.txtThumbSubFolder.Location = new System.Drawing.Point(264, 364);
			this.txtThumbSubFolder.Name = "txtThumbSubFolder";
			this.txtThumbSubFolder.Size = new System.Drawing.Size(156, 20);
			this.txtThumbSubFolder.TabIndex = 10;
			this.txtThumbSubFolder.Text = "Thumbs";
			this.ttpToolTip.SetToolTip(this.txtThumbSubFolder, "The directory to save the thumbnail copies.");
			this.txtThumbSubFolder.Leave += new System.EventHandler(this.txtPath_Leave);
			// 
			// chkWebAutoAdjust
			// 
			this.chkWebAutoAdjust.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.chkWebAutoAdjust.Checked = true;
			this.chkWebAutoAdjust.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkWebAutoAdjust.Location = new System.Drawing.Point(12, 328);
			this.chkWebAutoAdjust.Name = "chkWebAutoAdjust";
			this.chkWebAutoAdjust.Size = new System.Drawing.Size(172, 16);
			this.chkWebAutoAdjust.TabIndex = 9;
			this.chkWebAutoAdjust.Text = "Auto adjust sizes";
			this.ttpToolTip.SetToolTip(this.chkWebAutoAdjust, @"This will automatically adjust the size on pages that are too large to fit into the given output size. Auto adjust will also adjust the thumbnails.");
			// 
			// btnWebDefSize
			// 
			this.btnWebDefSize.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnWebDefSize.Location = new System.Drawing.Point(132, 300);
			this.btnWebDefSize.Name = "btnWebDefSize";
			this.btnWebDefSize.Size = new System.Drawing.Size(52, 20);
			this.btnWebDefSize.TabIndex = 8;
			this.btnWebDefSize.Text = "Default";
			this.ttpToolTip.SetToolTip(this.btnWebDefSize, "Sets the default webpage size");
			this.btnWebDefSize.Click += new System.EventHandler(this.btnWebDefSize_Click);
			// 
			// lblWebSizeBy
			// 
			this.lblWebSizeBy.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblWebSizeBy.Location = new System.Drawing.Point(64, 300);
			this.lblWebSizeBy.Name = "lblWebSizeBy";
			this.lblWebSizeBy.Size = new System.Drawing.Size(8, 20);
			this.lblWebSizeBy.TabIndex = 7;
			this.lblWebSizeBy.Text = "x";
			this.lblWebSizeBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtWebWidth
			// 
			this.txtWebWidth.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.txtWebWidth.Location = new System.Drawing.Point(12, 300);
			this.txtWebWidth.Name = "txtWebWidth";
			this.txtWebWidth.Size = new System.Drawing.Size(48, 20);
			this.txtWebWidth.TabIndex = 6;
			this.txtWebWidth.Text = "800";
			this.ttpToolTip.SetToolTip(this.txtWebWidth, "Sets the output size");
			this.txtWebWidth.Leave += new System.EventHandler(this.txtWebSize_Leave);
			// 
			// grpSavePath
			// 
			this.grpSavePath.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grpSavePath.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.lblSmartRename,
																					  this.chkSmartName,
																					  this.btnSaveBrowse,
																					  this.txtSavePath,
																					  this.chkOverwrite});
			this.grpSavePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grpSavePath.Location = new System.Drawing.Point(12, 100);
			this.grpSavePath.Name = "grpSavePath";
			this.grpSavePath.Size = new System.Drawing.Size(410, 148);
			this.grpSavePath.TabIndex = 5;
			this.grpSavePath.TabStop = false;
			this.grpSavePath.Text = ">> Save Directory";
			// 
			// lblSmartRename
			// 
			this.lblSmartRename.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblSmartRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSmartRename.Location = new System.Drawing.Point(32, 112);
			this.lblSmartRename.Name = "lblSmartRename";
			this.lblSmartRename.Size = new System.Drawing.Size(368, 28);
			this.lblSmartRename.TabIndex = 4;
			this.lblSmartRename.Text = "The filename of the image will be determined by the according URL. Example: www-y" +
				"ahoo-com.jpg";
			// 
			// chkSmartName
			// 
			this.chkSmartName.Checked = true;
			this.chkSmartName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSmartName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkSmartName.Location = new System.Drawing.Point(12, 88);
			this.chkSmartName.Name = "chkSmartName";
			this.chkSmartName.Size = new System.Drawing.Size(152, 16);
			this.chkSmartName.TabIndex = 3;
			this.chkSmartName.Text = "Enable Smart Rename";
			this.ttpToolTip.SetToolTip(this.chkSmartName, "The filename of the image will be determined by the according URL (see example)");
			// 
			// btnSaveBrowse
			// 
			this.btnSaveBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSaveBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSaveBrowse.Location = new System.Drawing.Point(336, 32);
			this.btnSaveBrowse.Name = "btnSaveBrowse";
			this.btnSaveBrowse.Size = new System.Drawing.Size(64, 24);
			this.btnSaveBrowse.TabIndex = 1;
			this.btnSaveBrowse.Text = "&Browse";
			this.ttpToolTip.SetToolTip(this.btnSaveBrowse, "Browse for output directory");
			this.btnSaveBrowse.Click += new System.EventHandler(this.btnSaveBrowse_Click);
			// 
			// txtSavePath
			// 
			this.txtSavePath.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.txtSavePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtSavePath.Location = new System.Drawing.Point(12, 32);
			this.txtSavePath.Name = "txtSavePath";
			this.txtSavePath.Size = new System.Drawing.Size(316, 20);
			this.txtSavePath.TabIndex = 0;
			this.txtSavePath.Text = ".";
			this.ttpToolTip.SetToolTip(this.txtSavePath, "The directory to save the images.");
			this.txtSavePath.Leave += new System.EventHandler(this.txtPath_Leave);
			// 
			// chkOverwrite
			// 
			this.chkOverwrite.Checked = true;
			this.chkOverwrite.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkOverwrite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkOverwrite.Location = new System.Drawing.Point(12, 64);
			this.chkOverwrite.Name = "chkOverwrite";
			this.chkOverwrite.Size = new System.Drawing.Size(172, 16);
			this.chkOverwrite.TabIndex = 2;
			this.chkOverwrite.Text = "Overwrite without prompting";
			this.ttpToolTip.SetToolTip(this.chkOverwrite, "Overwrites all output image files without first prompting to do so");
			// 
			// lblNone
			// 
			this.lblNone.AutoSize = true;
			this.lblNone.Enabled = false;
			this.lblNone.Location = new System.Drawing.Point(192, 48);
			this.lblNone.Name = "lblNone";
			this.lblNone.Size = new System.Drawing.Size(31, 13);
			this.lblNone.TabIndex = 1;
			this.lblNone.Text = "None";
			// 
			// tkbCompression
			// 
			this.tkbCompression.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tkbCompression.Enabled = false;
			this.tkbCompression.Location = new System.Drawing.Point(228, 32);
			this.tkbCompression.Maximum = 100;
			this.tkbCompression.Name = "tkbCompression";
			this.tkbCompression.Size = new System.Drawing.Size(168, 45);
			this.tkbCompression.SmallChange = 20;
			this.tkbCompression.TabIndex = 2;
			this.tkbCompression.TickFrequency = 10;
			this.ttpToolTip.SetToolTip(this.tkbCompression, "Sets the output image quality");
			// 
			// cmbImageFormat
			// 
			this.cmbImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbImageFormat.Items.AddRange(new object[] {
																"Bitmap",
																"JPEG",
																"GIF",
																"TIFF",
																"PNG"});
			this.cmbImageFormat.Location = new System.Drawing.Point(12, 28);
			this.cmbImageFormat.Name = "cmbImageFormat";
			this.cmbImageFormat.Size = new System.Drawing.Size(164, 21);
			this.cmbImageFormat.TabIndex = 4;
			this.ttpToolTip.SetToolTip(this.cmbImageFormat, "Selects the output image format");
			this.cmbImageFormat.SelectedIndexChanged += new System.EventHandler(this.cmbImageFormat_SelectedIndexChanged);
			// 
			// lblCompression
			// 
			this.lblCompression.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblCompression.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCompression.Location = new System.Drawing.Point(228, 12);
			this.lblCompression.Name = "lblCompression";
			this.lblCompression.Size = new System.Drawing.Size(168, 16);
			this.lblCompression.TabIndex = 0;
			this.lblCompression.Text = "Image Compression:";
			// 
			// lblFull
			// 
			this.lblFull.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.lblFull.AutoSize = true;
			this.lblFull.Enabled = false;
			this.lblFull.Location = new System.Drawing.Point(400, 48);
			this.lblFull.Name = "lblFull";
			this.lblFull.Size = new System.Drawing.Size(23, 13);
			this.lblFull.TabIndex = 3;
			this.lblFull.Text = "Full";
			// 
			// lblImageFormat
			// 
			this.lblImageFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblImageFormat.Location = new System.Drawing.Point(12, 12);
			this.lblImageFormat.Name = "lblImageFormat";
			this.lblImageFormat.Size = new System.Drawing.Size(164, 16);
			this.lblImageFormat.TabIndex = 0;
			this.lblImageFormat.Text = "Image Format:";
			// 
			// lblWebSize
			// 
			this.lblWebSize.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblWebSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblWebSize.Location = new System.Drawing.Point(12, 276);
			this.lblWebSize.Name = "lblWebSize";
			this.lblWebSize.Size = new System.Drawing.Size(172, 16);
			this.lblWebSize.TabIndex = 0;
			this.lblWebSize.Text = "Webpage Size:";
			// 
			// txtWebHeight
			// 
			this.txtWebHeight.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.txtWebHeight.Location = new System.Drawing.Point(76, 300);
			this.txtWebHeight.Name = "txtWebHeight";
			this.txtWebHeight.Size = new System.Drawing.Size(48, 20);
			this.txtWebHeight.TabIndex = 6;
			this.txtWebHeight.Text = "600";
			this.txtWebHeight.Leave += new System.EventHandler(this.txtWebSize_Leave);
			// 
			// lblWebAutoAdjust
			// 
			this.lblWebAutoAdjust.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblWebAutoAdjust.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblWebAutoAdjust.Location = new System.Drawing.Point(28, 348);
			this.lblWebAutoAdjust.Name = "lblWebAutoAdjust";
			this.lblWebAutoAdjust.Size = new System.Drawing.Size(192, 68);
			this.lblWebAutoAdjust.TabIndex = 4;
			this.lblWebAutoAdjust.Text = "This will automatically adjust the size on pages that are too large to fit into th" +
				"e given output size. Auto adjust will also adjust the thumbnails.";
			// 
			// btnThumbSize
			// 
			this.btnThumbSize.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnThumbSize.Enabled = false;
			this.btnThumbSize.Location = new System.Drawing.Point(368, 300);
			this.btnThumbSize.Name = "btnThumbSize";
			this.btnThumbSize.Size = new System.Drawing.Size(52, 20);
			this.btnThumbSize.TabIndex = 8;
			this.btnThumbSize.Text = "Default";
			this.ttpToolTip.SetToolTip(this.btnThumbSize, "Sets the default webpage size");
			this.btnThumbSize.Click += new System.EventHandler(this.btnThumbSize_Click);
			// 
			// txtThumbWidth
			// 
			this.txtThumbWidth.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.txtThumbWidth.Enabled = false;
			this.txtThumbWidth.Location = new System.Drawing.Point(248, 300);
			this.txtThumbWidth.Name = "txtThumbWidth";
			this.txtThumbWidth.Size = new System.Drawing.Size(48, 20);
			this.txtThumbWidth.TabIndex = 6;
			this.txtThumbWidth.Text = "80";
			this.ttpToolTip.SetToolTip(this.txtThumbWidth, "Sets the output size");
			// 
			// lblThumbSizeBy
			// 
			this.lblThumbSizeBy.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.lblThumbSizeBy.Enabled = false;
			this.lblThumbSizeBy.Location = new System.Drawing.Point(300, 300);
			this.lblThumbSizeBy.Name = "lblThumbSizeBy";
			this.lblThumbSizeBy.Size = new System.Drawing.Size(8, 20);
			this.lblThumbSizeBy.TabIndex = 7;
			this.lblThumbSizeBy.Text = "x";
			this.lblThumbSizeBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtThumbHeight
			// 
			this.txtThumbHeight.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.txtThumbHeight.Enabled = false;
			this.txtThumbHeight.Location = new System.Drawing.Point(312, 300);
			this.txtThumbHeight.Name = "txtThumbHeight";
			this.txtThumbHeight.Size = new System.Drawing.Size(48, 20);
			this.txtThumbHeight.TabIndex = 6;
			this.txtThumbHeight.Text = "60";
			// 
			// chkThumbCopy
			// 
			this.chkThumbCopy.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.chkThumbCopy.Checked = true;
			this.chkThumbCopy.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkThumbCopy.Enabled = false;
			this.chkThumbCopy.Location = new System.Drawing.Point(248, 328);
			this.chkThumbCopy.Name = "chkThumbCopy";
			this.chkThumbCopy.Size = new System.Drawing.Size(172, 16);
			this.chkThumbCopy.TabIndex = 9;
			this.chkThumbCopy.Text = "Save copy";
			this.ttpToolTip.SetToolTip(this.chkThumbCopy, "This will save a copy of the thumbnails with the images, instead of saving only a" +
				"s thumbnails.");
			this.chkThumbCopy.CheckedChanged += new System.EventHandler(this.chkThumbCopy_CheckedChanged);
			// 
			// btnThumbSubFolder
			// 
			this.btnThumbSubFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnThumbSubFolder.Enabled = false;
			this.btnThumbSubFolder.Location = new System.Drawing.Point(312, 388);
			this.btnThumbSubFolder.Name = "btnThumbSubFolder";
			this.btnThumbSubFolder.Size = new System.Drawing.Size(52, 20);
			this.btnThumbSubFolder.TabIndex = 8;
			this.btnThumbSubFolder.Text = "Default";
			this.ttpToolTip.SetToolTip(this.btnThumbSubFolder, "Sets the default webpage size");
			this.btnThumbSubFolder.Click += new System.EventHandler(this.btnThumbSubFolder_Click);
			// 
			// tabAbout
			// 
			this.tabAbout.BackColor = System.Drawing.SystemColors.Control;
			this.tabAbout.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lblTitle,
																				   this.lblCopyright,
																				   this.linkHome,
																				   this.btnLogo});
			this.tabAbout.Location = new System.Drawing.Point(4, 22);
			this.tabAbout.Name = "tabAbout";
			this.tabAbout.Size = new System.Drawing.Size(432, 424);
			this.tabAbout.TabIndex = 2;
			this.tabAbout.Text = "About";
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(46, 136);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(168, 16);
			this.lblTitle.TabIndex = 10;
			this.lblTitle.Text = "Capture It";
			// 
			// lblCopyright
			// 
			this.lblCopyright.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.lblCopyright.Location = new System.Drawing.Point(46, 160);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(336, 16);
			this.lblCopyright.TabIndex = 11;
			this.lblCopyright.Text = "Copyright RalnoFen 2004";
			// 
			// linkHome
			// 
			this.linkHome.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.linkHome.Location = new System.Drawing.Point(46, 176);
			this.linkHome.Name = "linkHome";
			this.linkHome.Size = new System.Drawing.Size(336, 16);
			this.linkHome.TabIndex = 12;
			this.linkHome.TabStop = true;
			this.linkHome.Text = "http://www.ralnofen.example/";
			this.ttpToolTip.SetToolTip(this.linkHome, "http://www.ralnofen.example/");
			this.linkHome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHome_LinkClicked);
			// 
			// btnLogo
			// 
			this.btnLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnLogo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLogo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLogo.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnLogo.Image")));
			this.btnLogo.Location = new System.Drawing.Point(36, 16);
			this.btnLogo.Name = "btnLogo";
			this.btnLogo.Size = new System.Drawing.Size(360, 100);
			this.btnLogo.TabIndex = 13;
			this.btnLogo.Click += new System.EventHandler(this.btnLogo_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(322, 466);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(126, 28);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnCapture
			// 
			this.btnCapture.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCapture.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCapture.Enabled = false;
			this.btnCapture.Location = new System.Drawing.Point(184, 466);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(126, 28);
			this.btnCapture.TabIndex = 2;
			this.btnCapture.Text = ">> CAPTURE IT!";
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// openURLList
			// 
			this.openURLList.DefaultExt = "txt";
			this.openURLList.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			this.openURLList.Title = "Browse URL List";
			// 
			// pgbCapture
			// 
			this.pgbCapture.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.pgbCapture.Location = new System.Drawing.Point(12, 468);
			this.pgbCapture.Maximum = 0;
			this.pgbCapture.Name = "pgbCapture";
			this.pgbCapture.Size = new System.Drawing.Size(164, 12);
			this.pgbCapture.TabIndex = 1;
			// 
			// frmMain
			// 
			this.AcceptButton = this.btnCapture;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(456, 502);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pgbCapture,
																		  this.btnClose,
																		  this.tabMain,
																		  this.btnCapture});
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(448, 536);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Capture It";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.tabMain.ResumeLayout(false);
			this.tabHome.ResumeLayout(false);
			this.gpbURLs.ResumeLayout(false);
			this.tabOutput.ResumeLayout(false);
			this.grpSavePath.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tkbCompression)).EndInit();
			this.tabAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs the form on the STA thread that Windows Forms requires.
			Application.Run(new frmMain());
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Selecting index 0 (Bitmap) fires cmbImageFormat_SelectedIndexChanged, which disables
			// the compression slider because only index 1 has a quality setting.
			cmbImageFormat.SelectedIndex = 0;
			txtURLList.Focus();

			// Both folder boxes are turned into absolute paths once at startup. The save box "."
			// becomes the current directory with a trailing separator, and the thumbnail box
			// "Thumbs" becomes a full path under that directory.
			CheckPath(txtSavePath);
			CheckPath(txtThumbSubFolder);

			// With no URL, DoPreview only shows the logo on the grey background.
			DoPreview();
		}

		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// While a preview or capture runs, the close is refused and a stop is requested
			// instead. The user must close again once the flags have cleared.
			if(m_DownloadingCapture || m_DownloadingPreview)
			{
				m_StopCapture = true;
				if(CaptureItLib.IsDownloading()) CaptureItLib.StopDownloading();
                e.Cancel = true;
			}
		}

		private void imvPreview_DoubleClick(object sender, System.EventArgs e)
		{
			// Null, the logo and the busy image are placeholders, so only a downloaded page opens
			// in the viewer.
			if(imvPreview.Image == null || imvPreview.Image == m_LogoImage || imvPreview.Image == m_BusyImage) return;
			
			frmViewer tmpfrm = new frmViewer(imvPreview.Image, imvPreview.BackColor);
			tmpfrm.ShowDialog(this);
			tmpfrm.Dispose();
		}

		private void btnCapture_Click(object sender, System.EventArgs e)
		{
			DoCapture();
		}
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void lstURLs_DoubleClick(object sender, System.EventArgs e)
		{
			if(lstURLs.SelectedIndex == -1)
			{
				imvPreview.Image = null;
				return;
			}
			// Entries at index 3 and beyond cannot be previewed. RefreshURLList also stops loading
			// after three lines.
			if(lstURLs.SelectedIndex >= 3)
			{
				MessageBox.Show(this, "This is the DEMO version of Capture It.\n\nNo more than three (3) links are allowed at one time.", "Capture It", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			DoPreview((string)lstURLs.SelectedItem);
		}

		private void lstURLs_Leave(object sender, System.EventArgs e)
		{
			// During a capture, leaving the list puts the selection back on the item being
			// processed. The index is the progress value modulo the count, so three items with
			// Value 3 select item 0.
			if(m_DownloadingCapture)
				lstURLs.SelectedIndex = pgbCapture.Value % lstURLs.Items.Count;
		}

		private void lnkAbort_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Stops only the library's current download. Unlike DoCapture's cancel path, it does
			// not set m_StopCapture, so a running capture goes on to the next URL.
			if(CaptureItLib.IsDownloading()) CaptureItLib.StopDownloading();
		}
		
		private void txtURLList_TextChanged(object sender, System.EventArgs e)
		{
			RefreshURLList(txtURLList.Text);
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if(openURLList.ShowDialog(this) != DialogResult.OK) return;
		
			// Clearing the text first makes TextChanged fire even when the same file is picked
			// again, so the list is reread from disk.
			txtURLList.Text = "";
			txtURLList.Text = openURLList.FileName;
			txtURLList.SelectionStart = txtURLList.Text.Length;
		}

		private void txtPath_Leave(object sender, System.EventArgs e)
		{
			CheckPath((TextBox)sender);
		}

		private void picGlobe_MouseEnter(object sender, System.EventArgs e)
		{
			this.Text = "Capture It";
		}

		private void cmbImageFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The slider and its None and Full labels are enabled together, following
			// FormatIndexHasQuality.
			tkbCompression.Enabled = FormatIndexHasQuality(cmbImageFormat.SelectedIndex);
			lblNone.Enabled = tkbCompression.Enabled;
			lblFull.Enabled = tkbCompression.Enabled;
		}
		
		private void btnSaveBrowse_Click(object sender, System.EventArgs e)
		{
			// The folder dialog starts at the application folder. The trailing separator added
			// below keeps the text in the form CheckPath produces.
			DirBrowser br = new DirBrowser(Application.StartupPath);
			
			if(br.ShowDialog(this) != DialogResult.OK) return;

			txtSavePath.Text = br.ReturnPath + "\\";
			txtSavePath.SelectionStart = txtSavePath.Text.Length;

			br = null;
		}
		
		private void picGlobe_MouseUp(object sender, MouseEventArgs e)
		{
			if(m_DownloadingCapture) return;
			
			// Reacts only to a middle-button release at the exact pixel (22, 26) of the globe
			// picture, and never during a capture. picGlobe_MouseEnter puts the title back.
			if(e.Button == MouseButtons.Middle && e.X == 22 && e.Y == 26)
			{
				this.Text = "Got uber?";
			}
		}

		private void btnThumbSubFolder_Click(object sender, System.EventArgs e)
		{
			txtThumbSubFolder.Text = "Thumbs";
			CheckPath(txtThumbSubFolder);
		}

		private void btnThumbSubFolderBrowse_Click(object sender, System.EventArgs e)
		{
			DirBrowser br = new DirBrowser(Application.StartupPath);

			if(br.ShowDialog(this) != DialogResult.OK) return;

			txtThumbSubFolder.Text = br.ReturnPath + "\\";
			txtThumbSubFolder.SelectionStart = txtThumbSubFolder.Text.Length;

			br = null;
		}

		private void btnWebDefSize_Click(object sender, System.EventArgs e)
		{
			txtWebWidth.Text = "800";
			txtWebHeight.Text = "600";
		}

		private void btnThumbSize_Click(object sender, System.EventArgs e)
		{
			txtThumbWidth.Text = "80";
			txtThumbHeight.Text = "60";
		}

		private void txtWebSize_Leave(object sender, System.EventArgs e)
		{
			int tmpval = 0;

			try
			{
				// Text that does not parse leaves tmpval at 0, so "abc" becomes "0" when the box
				// is rewritten at the end.
				tmpval = int.Parse(((TextBox)sender).Text);
			}
			catch{}

			// Negative sizes are replaced by 0.
			if(tmpval < 0)
			{
				MessageBox.Show(this, "Output size cannot be smaller than 0.", "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Information);
				((TextBox)sender).Text = "0";
				return;
			}

			if(sender == txtWebWidth)
			{
				// Width and height are capped by the primary screen's bounds. On a screen 1920
				// wide, typing 2500 puts "1920" in the box.
				if(tmpval > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width)
				{
					MessageBox.Show(this, "Output size cannot be larger than the current display size.", "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Information);
					((TextBox)sender).Text = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width.ToString();
					return;
				}
			}
			else if(sender == txtWebHeight)
			{
				if(tmpval > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
				{
					MessageBox.Show(this, "Output size cannot be larger than the current display size.", "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Information);
					((TextBox)sender).Text = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height.ToString();
					return;
				}
			}
			
			((TextBox)sender).Text = tmpval.ToString();
		}

		private void chkThumbnails_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateThumbnailGroup();
		}

		private void chkThumbCopy_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateThumbnailCopyGroup();
		}

		private void btnLogo_Click(object sender, System.EventArgs e)
		{
			try
			{
				Process.Start("http://www.ralnofen.example/software/captureit/");
			}
			catch{}
		}

		private void linkHome_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				Process.Start("http://www.ralnofen.example/");
			}
			catch{}
		}

		private void DoPreview()
		{
			// The empty URL is the signal DoPreview uses to show the logo instead of downloading.
			DoPreview("");
		}

		private void DoPreview(string URL)
		{
		
			// Refuses to start while another preview or a capture runs. The messages name the
			// Abort link and the Capture button by their current texts.
			if(m_DownloadingPreview)
			{
				MessageBox.Show(this, "A preview is currently downloading. Please wait for it to finish or click " + lnkAbort.Text + ".", "Capture It");
				return;
			}
			
			if(m_DownloadingCapture)
			{
				MessageBox.Show(this, "Capture is currently in progress. Please wait for it to finish or click " + btnCapture.Text + ".", "Capture It");
				return;
			}

			// Empty URL: the logo is shown and nothing is downloaded or disabled.
			if(URL == "")
			{
				imvPreview.Image = m_LogoImage;
				imvPreview.BackColor = Color.FromArgb(212, 208, 199);
				return;
			}

			// Size boxes that fail to parse leave that dimension at 0. That value goes to
			// CaptureItLib unchanged.
			Size tmpsiz = new Size(0, 0);
            bool tmpautosize = chkWebAutoAdjust.Checked;
			
			try
			{
				tmpsiz.Width = int.Parse(txtWebWidth.Text);
			}
			catch{}
			
			try
			{
				tmpsiz.Height = int.Parse(txtWebHeight.Text);
			}
			catch{}
			

			// The flag is raised and the inputs that affect a download are disabled before the
			// busy image is shown. The same controls are re-enabled in reverse order once the
			// result is in.
			m_DownloadingPreview = true;
			txtURLList.Enabled = false;
			btnBrowse.Enabled = false;
			btnCapture.Enabled = false;
			lnkAbort.Enabled = true;
			txtWebWidth.Enabled = false;
			txtWebHeight.Enabled = false;
			lblWebSizeBy.Enabled = false;
			btnWebDefSize.Enabled = false;
			chkWebAutoAdjust.Enabled = false;
			lblWebAutoAdjust.Enabled = false;

			
			// The busy image stays up while CaptureItLib.CreateImageFromURL runs, and is replaced
			// by either the result or the logo.
			imvPreview.Image = m_BusyImage;
			imvPreview.BackColor = Color.FromArgb(212, 208, 199);
			
			// Create the bitmap:
			Image tmpbmp = CaptureItLib.CreateImageFromURL(this, URL, tmpsiz, tmpautosize);
			
			// Check for bitmap download error:
			if(tmpbmp == null)
			{
				// A null image is explained by the library's error code. Code 0 shows no message,
				// the one code singled out gets a "could not be found" message, and any other code
				// is shown in hex.
				uint tmperr = CaptureItLib.GetErrorCode();

				imvPreview.Image = m_LogoImage;
				imvPreview.BackColor = Color.FromArgb(212, 208, 199);

				switch(tmperr)
				{
					case 0:
						break;
					case 0x800C0005:
						MessageBox.Show(this, "The location you requested could not be found.", "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
					default:
						MessageBox.Show(this, "There was an error when downloading the page: " + tmperr.ToString("x"), "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
				}
			}
			else
			{
				// A successful preview is shown on white, while placeholders use the grey
				// background.
				imvPreview.Image = tmpbmp;
				imvPreview.BackColor = Color.White;
			}

			// Covers the case where the image ends up null after either branch, so the viewer
			// never stays empty.
			if(imvPreview.Image == null)
			{
				imvPreview.Image = m_LogoImage;
				imvPreview.BackColor = Color.FromArgb(212, 208, 199);
			}

			lblWebAutoAdjust.Enabled = true;
			chkWebAutoAdjust.Enabled = true;
			btnWebDefSize.Enabled = true;
			lblWebSizeBy.Enabled = true;
			txtWebHeight.Enabled = true;
			txtWebWidth.Enabled = true;
			lnkAbort.Enabled = false;
			btnCapture.Enabled = true;
			btnBrowse.Enabled = true;
			txtURLList.Enabled = true;

			// The flag is cleared last, after all controls are usable again.
			m_DownloadingPreview = false;
		}

		/// <summary>
		/// Puts the logo in place of an empty preview. It has the same effect as the check near the
		/// end of DoPreview.
		/// </summary>
		private void AfterPreview()
		{
			if(imvPreview.Image == null)
			{
				imvPreview.Image = m_LogoImage;
				imvPreview.BackColor = Color.FromArgb(212, 208, 199);
			}

			return;
		}

		private void DoCapture()
		{
			// A capture cannot start while a preview downloads. A second click during a capture,
			// when the button reads "Cancel", requests a stop and stops the current download
			// instead of starting a new run.
			if(m_DownloadingPreview)
			{
				MessageBox.Show(this, "A preview is currently downloading. Please wait for it to finish or click " + lnkAbort.Text + ".", "Capture It");
				return;
			}
			
            if(m_DownloadingCapture)
			{
				m_StopCapture = true;
				if(CaptureItLib.IsDownloading()) CaptureItLib.StopDownloading();
				return;
			}
			
			// The URLs are copied into an array before the loop. The loop then reads this copy,
			// while lstURLs is still used to show progress.
			string[] tmpurl = new string[lstURLs.Items.Count];
			for(int i = 0;i < lstURLs.Items.Count; i++)
				tmpurl[i] = (string)lstURLs.Items[i];
            string tmpfile, tmpthumbdir, tmpthumbpath, tmppathstr, tmpext;
			StreamWriter tmplog;
			ImageFormat tmpformat;
			Size tmpsiz, tmpthumbsiz;
			string tmpformatname;
			bool tmpmakethumbs, tmpsavecopy, tmpsmartrename, tmpoverwrite, tmpAutoSize;
            int tmpformatindex, tmpcomplevel;
			bool tmphascomp;

			tmppathstr = this.txtSavePath.Text;
			// The save folder is checked and created before anything is disabled, so an early
			// return leaves the form as it was.
			if(CheckPath(tmppathstr) == null) return;
            
            // Make sure the save directory exists:
			try
			{
				// A failure to create the folder ends the capture with a message, before any
				// controls are locked.
				if(!Directory.Exists(tmppathstr)) Directory.CreateDirectory(tmppathstr);
			}
			catch(Exception e)
			{
				MessageBox.Show(this, e.Message, "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		
			// Lists longer than three are rejected outright. A list loaded through RefreshURLList
			// holds three at most.
			if(lstURLs.Items.Count > 3)
			{
				MessageBox.Show(this, "This is the DEMO version of Capture It.\n\nNo more than three (3) links are allowed at one time.", "Capture It", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Get web page dimensions:
			tmpsiz = new Size(0,0);
			// As in DoPreview, a size box that fails to parse gives 0 for that dimension.
			try
			{
				tmpsiz.Width = int.Parse(this.txtWebWidth.Text);
			}
			catch{}
			try
			{
				tmpsiz.Height = int.Parse(this.txtWebHeight.Text);
			}
			catch{}
			
			// Check auto adjust:
			tmpAutoSize = this.chkWebAutoAdjust.Checked;
			
			// Check thumbnail generation:
			tmpmakethumbs = this.chkThumbnails.Checked;
			// Save copy decides whether thumbnails go to a separate folder as extra files. Without
			// it, the thumbnail itself is written to the main save path.
			tmpsavecopy = this.chkThumbCopy.Checked;
			
			// Assume for now that we are not making thumbs:
			tmpthumbdir = "";
			
			// Get default thumbnail dimensions:
			tmpthumbsiz = new Size(0,0);
			// Default thumbnail target. When a copy is saved, the loop replaces it with a per-URL
			// file path.
			tmpthumbpath = this.txtThumbSubFolder.Text;
				
			if(tmpmakethumbs)
			{
				// Get custom thumbnail dimensions:
				try
				{
					tmpthumbsiz.Width = int.Parse(this.txtThumbWidth.Text);
				}
				catch{}
				try
				{
					tmpthumbsiz.Height = int.Parse(this.txtThumbHeight.Text);
				}
				catch{}

                // Make sure the thumbnail directory exists:
				tmpthumbdir = this.txtThumbSubFolder.Text;
				// Only when thumbnails are on is the thumbnail folder validated and created. It is
				// used as typed, not combined with the save folder.
				if(CheckPath(tmpthumbdir) == null) return;
				try
				{
					// A failure to create the folder ends the capture with a message.
					if(!Directory.Exists(tmpthumbdir)) Directory.CreateDirectory(tmpthumbdir);
				}
				catch(Exception e)
				{
					MessageBox.Show(this, e.Message, "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			
			// Get save format data:
			if(this.cmbImageFormat.SelectedIndex == -1)
			{
				this.cmbImageFormat.SelectedIndex = 0;
			}
			// The index order matches the combo box items: Bitmap, JPEG, GIF, TIFF, PNG. Each
			// index maps to an extension, a log name and an ImageFormat.
			tmpformatindex = this.cmbImageFormat.SelectedIndex;
			// The slider counts compression from 0 (None) to 100 (Full). The library receives 100
			// minus this value, so a slider at 30 passes 70.
			tmpcomplevel = this.tkbCompression.Value;
			tmphascomp = FormatIndexHasQuality(tmpformatindex);
			switch(tmpformatindex)
			{
				case 0:
					tmpext = ".bmp";
					tmpformatname = "bitmap";
					tmpformat = ImageFormat.Bmp;
					break;
				case 1:
					tmpext = ".jpg";
					tmpformatname = "jpeg";
					tmpformat = ImageFormat.Jpeg;
					break;
				case 2:
					tmpext = ".gif";
					tmpformatname = "gif";
					tmpformat = ImageFormat.Gif;
					break;
				case 3:
					tmpext = ".tiff";
					tmpformatname = "tiff";
					tmpformat = ImageFormat.Tiff;
					break;
				case 4:
					tmpext = ".png";
					tmpformatname = "png";
					tmpformat = ImageFormat.Png;
					break;
				default:
					MessageBox.Show(this, "Invalid image format.", "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
			}
			
			// Check over write flag:
			tmpoverwrite = chkOverwrite.Checked;
			
			// Check smart rename option:
			tmpsmartrename = chkSmartName.Checked;
			
			// Update web page preview:
			DoPreview();

			// A stop requested by a close during a preview is not carried into this capture.
			m_StopCapture = false;
			// From here until the end of the method, the capture flag is up. Every exit from the
			// loop falls through to the restore code below.
			m_DownloadingCapture = true;

			// Configure output window for capturing...
			txtURLList.Enabled = false;
			btnBrowse.Enabled = false;
			
			cmbImageFormat.Enabled = false;

			btnSaveBrowse.Enabled = false;
			txtSavePath.Enabled = false;
			chkOverwrite.Enabled = false;
			chkSmartName.Enabled = false;
			lblSmartRename.Enabled = false;
			
			txtWebWidth.Enabled = false;
			txtWebHeight.Enabled = false;
			lblWebSizeBy.Enabled = false;
			btnWebDefSize.Enabled = false;
			chkWebAutoAdjust.Enabled = false;
			lblWebAutoAdjust.Enabled = false;
			
			chkThumbnails.Enabled = false;
			txtThumbWidth.Enabled = false;
			txtThumbHeight.Enabled = false;
			lblThumbSizeBy.Enabled = false;
			btnThumbSize.Enabled = false;
			chkThumbCopy.Enabled = false;
			lblThumbSubFolder.Enabled = false;
			txtThumbSubFolder.Enabled = false;
			btnThumbSubFolder.Enabled = false;
			btnThumbSubFolderBrowse.Enabled = false;
			
			// The Capture button doubles as Cancel: its Click goes back into DoCapture, which sees
			// m_DownloadingCapture and requests a stop.
			btnCapture.Text = "Cancel";
			pgbCapture.Value = 0;
			pgbCapture.Maximum = lstURLs.Items.Count;
			// The progress bar counts handled URLs, whether saved, skipped or failed, out of the
			// list count.
			lstURLs.SelectedIndex = 0;

			// Configure log file...
			tmplog = new StreamWriter(File.Open(Application.StartupPath + "\\Log.txt", FileMode.Append, FileAccess.Write, FileShare.Read));
			// The log is opened for append in the application folder with read sharing. A header
			// line looks like "3 items (jpeg format, 30% compression)", and the compression part
			// appears only for JPEG.
			tmplog.Write("*** [" + DateTime.Now.ToString() + "] Capture started: ");
			tmplog.Write(lstURLs.Items.Count.ToString() + " items");
			tmplog.Write(" (" + tmpformatname +  " format");
			if(tmphascomp) tmplog.Write(", " + tmpcomplevel.ToString() + "% compression");
			tmplog.WriteLine(").");
			tmplog.Flush();
			// Stays true unless the loop exits through a stop, a cancel or an exception. It
			// decides whether the "Capture complete!" line is written.
			bool TmpKeepLooping = true;

			foreach(string URLTmp in tmpurl)
			{
				tmpfile = URLTmp;
		
                // Cut off "http://":
                if(tmpfile.ToLower().StartsWith("http://")) tmpfile = tmpfile.Substring(7);

                // Cut off "file://":
                if(tmpfile.ToLower().StartsWith("file:///")) tmpfile = tmpfile.Substring(8);
            
				// Check for stop:
				if(m_StopCapture)
				{
					tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped at user request.");
					// The stop check comes before any prompt or download, so a stop requested
					// during the previous URL takes effect here.
					TmpKeepLooping = false;
					break;
				}

				// Apply smart renaming:
				if(tmpsmartrename)
				{
					tmpfile = tmpfile.Replace(':', '-');
					tmpfile = tmpfile.Replace('.', '-');
					tmpfile = tmpfile.Replace('?', '-');
					tmpfile = tmpfile.Replace('/', '-');
					tmpfile = tmpfile.Replace('\\', '-');
				}
				
				// Apply thumbnail directory path to thumbnail name:
				if(tmpmakethumbs)
				{
					// The thumbnail copy gets the same name as the image, placed in the thumbnail
					// folder.
					if(tmpsavecopy) tmpthumbpath = Path.Combine(tmpthumbdir, tmpfile + tmpext);
				}
				
				// Apply save directory path to image name:
				tmpfile = Path.Combine(tmppathstr, tmpfile + tmpext);

				// Check for file overwrite:
				if(!tmpoverwrite)
				{
					DialogResult result;
					if(File.Exists(tmpfile))
					{
						// Yes falls through to the capture, No skips this URL, and Cancel stops
						// the whole run.
						result = MessageBox.Show(this, "The file already exists:\n\n" + tmpfile + "\n\nOverwrite?", "CaptureIt", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
						if(result == DialogResult.No)
						{
							tmplog.WriteLine("File already exists: " + tmpfile + " (" + URLTmp + ")" );
							// A skipped URL still advances the progress bar and the list
							// selection. The modulo wraps to item 0 after the last one.
							lstURLs.SelectedIndex = ++pgbCapture.Value % lstURLs.Items.Count;
							continue;
						}
						else if(result == DialogResult.Cancel)
						{
							tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped at user request.");
							TmpKeepLooping = false;
							break;
						}
						// The stop flag is checked again because the prompt may have been open
						// when a stop was requested.
						if(m_StopCapture)
						{
							tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped at user request.");
							TmpKeepLooping = false;
							break;
						}
					}
					
					// Apply prompt/skip to thumbnails as well:
					if(tmpmakethumbs)
					{
						if(tmpsavecopy)
						{
							// The thumbnail copy is checked separately, so a No here skips the
							// whole URL even if the main image was allowed.
							if(File.Exists(tmpthumbpath))
							{
								result = MessageBox.Show(this, "The file already exists:\n\n" + tmpthumbpath + "\n\nOverwrite?", "CaptureIt", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
								if(result == DialogResult.No)
								{
									tmplog.WriteLine("File already exists: " + tmpthumbpath + " (" + URLTmp + ")" );
									lstURLs.SelectedIndex = ++pgbCapture.Value % lstURLs.Items.Count;
									continue;
								}
								else if(result == DialogResult.Cancel)
								{
									tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped at user request.");
									TmpKeepLooping = false;
									break;
								}
								if(m_StopCapture)
								{
									tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped at user request.");
									TmpKeepLooping = false;
									break;
								}
							}
						}
					}
				}

				// Capture the image(s):
				bool tmpsavestate = false;
				// Three modes: with no thumbnails, only the full image is saved. With Save copy,
				// the page is loaded once and saved both full size and scaled. Without Save copy,
				// only a thumbnail goes to the main path.
				try
				{
					if(!tmpmakethumbs)
					{
						if(tmphascomp)
						{
							// The quality argument is passed only for JPEG. The other formats use
							// the overload without it.
							tmpsavestate = CaptureItLib.SaveImageFromURL(this, URLTmp, tmpfile, tmpsiz, tmpAutoSize, tmpformat, 100-tmpcomplevel);
						}
						else
						{
							tmpsavestate = CaptureItLib.SaveImageFromURL(this, URLTmp, tmpfile, tmpsiz, tmpAutoSize, tmpformat);
						}
					}
					else if(tmpsavecopy)
					{
						// Grab a screenshot of the page:
						Image tmploadimg = CaptureItLib.CreateImageFromURL(this, URLTmp, tmpsiz, tmpAutoSize);
						Image tmpscaleimg;
						if(tmploadimg != null)
						{
							// The Bitmap(Image, Size) constructor stretches to exactly the
							// thumbnail size with no aspect correction, so an 800x600 page becomes
							// 80x60. If either thumbnail size box failed to parse, one dimension
							// is 0.
							tmpscaleimg = new Bitmap(tmploadimg, tmpthumbsiz);
						}
						else
						{
							tmpscaleimg = null;
						}
						tmpsavestate = false;
						if(tmphascomp)
						{
							// The URL counts as captured if either file saves. Only when both
							// saves fail is the library's error code consulted below.
							if(CaptureItLib.SaveImage(tmpscaleimg, tmpthumbpath, tmpformat, 100-tmpcomplevel)) tmpsavestate = true;
							if(CaptureItLib.SaveImage(tmploadimg, tmpfile, tmpformat, 100-tmpcomplevel)) tmpsavestate = true;
						}
						else
						{
							if(CaptureItLib.SaveImage(tmpscaleimg, tmpthumbpath, tmpformat)) tmpsavestate = true;
							if(CaptureItLib.SaveImage(tmploadimg, tmpfile, tmpformat)) tmpsavestate = true;
						}
						// Both images are disposed after saving.
						if(tmpscaleimg != null) tmpscaleimg.Dispose();
						if(tmploadimg != null) tmploadimg.Dispose();
					}
					else
					{
						if(tmphascomp)
						{
							tmpsavestate = CaptureItLib.SaveThumbnailFromURL(this, URLTmp, tmpfile, tmpsiz, tmpthumbsiz, tmpAutoSize, tmpformat, 100-tmpcomplevel);
						}
						else
						{
							// In this mode the thumbnail goes to tmpfile in the save folder, and
							// the thumbnail folder is not used.
							tmpsavestate = CaptureItLib.SaveThumbnailFromURL(this, URLTmp, tmpfile, tmpsiz, tmpthumbsiz, tmpAutoSize, tmpformat);
						}
					}
				}
				catch(Exception ex)
				{
					// Any error while capturing or saving ends the run here and is logged.
					tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture stopped due to an internal error:");
					tmplog.WriteLine(ex.ToString());
					TmpKeepLooping = false;
					break;
				}
				
				// Update log file...
				lstURLs.SelectedIndex = ++pgbCapture.Value % lstURLs.Items.Count;

				// Successes log the URL and output path. For failures, error code 0 logs nothing,
				// the one code singled out logs "Error [404]", and other codes log in hex.
				if(tmpsavestate)
				{
					tmplog.WriteLine("Captured: " + URLTmp + " --> " + tmpfile);
				}
				else
				{
					uint err = CaptureItLib.GetErrorCode();
					switch(err)
					{
						case 0:
							break;
						case 0x800C0005:
							tmplog.WriteLine("Error [404]: " + URLTmp);
							break;
						default:
							tmplog.WriteLine("Failed (Status Code " + err.ToString("x") + "): " + URLTmp);
							break;
					}
				}
				tmplog.Flush();
			}
            // "Capture complete!" is written only when the loop ran to the end, including when
            // URLs were skipped.
            if(TmpKeepLooping)
			{
				tmplog.WriteLine("*** [" + DateTime.Now.ToString() + "] Capture complete!");
			}
			tmplog.WriteLine();
			tmplog.Flush();
			tmplog.Close();
			tmplog = null;

			GC.Collect();	// Some bitmap space objects seem to be stuck in memory...

			m_StopCapture = false;


			// Restores the idle state. The stop flag, selection and progress bar are reset, and
			// the button text goes back to Capture.
			lstURLs.SelectedIndex = 0;
			pgbCapture.Value = 0;
			pgbCapture.Maximum = 0;
			btnCapture.Text = ">> CAPTURE IT!";
			// The thumbnails checkbox is enabled first, because UpdateThumbnailGroup enables the
			// dependent controls only when it is both checked and enabled.
			chkThumbnails.Enabled = true;
			UpdateThumbnailGroup();
			
			lblWebAutoAdjust.Enabled = true;
			chkWebAutoAdjust.Enabled = true;
			btnWebDefSize.Enabled = true;
			lblWebSizeBy.Enabled = true;
			txtWebHeight.Enabled = true;
			txtWebWidth.Enabled = true;

			lblSmartRename.Enabled = true;
			chkSmartName.Enabled = true;
			chkOverwrite.Enabled = true;
			txtSavePath.Enabled = true;
			btnSaveBrowse.Enabled = true;
			cmbImageFormat.Enabled = true;
			
			btnBrowse.Enabled = true;
			txtURLList.Enabled = true;

			// The flag is cleared last, so a close or Leave during restoration still sees a
			// capture in progress.
			m_DownloadingCapture = false;
		}

		/// <summary>
		/// Only index 1 (JPEG) is treated as having a quality setting. Indexes out of range return
		/// false.
		/// </summary>
		private bool FormatIndexHasQuality(int formatIndex)
		{
			switch(formatIndex)
			{
				case 0:
					return false;
				case 1:
					return true;
				case 2:
					return false;
				case 3:
					return false;
				case 4:
					return false;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Reloads the list from the given file. It clears the list and disables Capture first, so
		/// an empty name leaves both empty and disabled.
		/// </summary>
		private void RefreshURLList(string Filename)
		{
			StreamReader sr;
			string buf;

			lstURLs.Items.Clear();
			btnCapture.Enabled = false;
			
			if(Filename == "") return;

			sr = File.OpenText(Filename);
			// Reads one line per entry. Blank lines are added as empty entries, and once three are
			// in, a remaining line triggers the demo message and stops the read.
			while(sr.Peek() != -1)
			{
				if(lstURLs.Items.Count >= 3)
				{
					MessageBox.Show(this, "This is the DEMO version of Capture It.\n\nOnly the first three (3) links in the file will be used.", "Capture It", MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
				}
				buf = sr.ReadLine();
				lstURLs.Items.Add(buf);
				
			}
			// Capture is enabled only when the file had lines.
			btnCapture.Enabled = (lstURLs.Items.Count > 0);
			
			sr.Close();
			return;
		}

		/// <summary>
		/// The thumbnail size controls and Save copy follow the Thumbnails box, but only while that
		/// box is itself enabled. The copy group is updated last, because its state depends on
		/// chkThumbCopy.Enabled, which is set just above.
		/// </summary>
		private void UpdateThumbnailGroup()
		{
			bool tmpenable = (chkThumbnails.Checked && chkThumbnails.Enabled);
			
			txtThumbWidth.Enabled = tmpenable;
			txtThumbHeight.Enabled = tmpenable;
			lblThumbSizeBy.Enabled = tmpenable;
			btnThumbSize.Enabled = tmpenable;
			chkThumbCopy.Enabled = tmpenable;
			UpdateThumbnailCopyGroup();
		}

		/// <summary>
		/// The subfolder controls need Save copy to be both checked and enabled, so unticking
		/// Thumbnails disables them as well.
		/// </summary>
		private void UpdateThumbnailCopyGroup()
		{
			bool tmpenable = (chkThumbCopy.Checked && chkThumbCopy.Enabled);
			lblThumbSubFolder.Enabled = tmpenable;
			txtThumbSubFolder.Enabled = tmpenable;
			btnThumbSubFolder.Enabled = tmpenable;
			btnThumbSubFolderBrowse.Enabled = tmpenable;
		}
		
        /// <summary>
        /// Returns the absolute form of the path with a trailing separator, or null after showing
        /// the error. Relative paths resolve against the process's current directory, so "." gives
        /// that directory followed by '\'.
        /// </summary>
        private string CheckPath(string path)
		{
			try
			{
				return Path.GetFullPath(path + "\\");
			}
			catch(Exception e)
			{
				MessageBox.Show(this, e.Message, "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}
		
		/// <summary>
		/// Same normalization as the string overload, but the text box is rewritten with the full
		/// path. A failure shows the error and puts focus back in the box.
		/// </summary>
		private bool CheckPath(TextBox txtPathBox)
		{
			try
			{
				txtPathBox.Text = Path.GetFullPath(txtPathBox.Text + "\\");
				txtPathBox.SelectionStart = txtPathBox.Text.Length;
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show(this, e.Message, "CaptureIt", MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtPathBox.SelectionStart = txtPathBox.Text.Length;
                txtPathBox.Focus();
				return false;
			}
		}
	}
}
