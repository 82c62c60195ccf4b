/*
 * Shows a given image in a preview window filled by one ImageViewer that resizes with the form;
 * double-clicking the picture or its border closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CaptureIt
{
	public class frmViewer : System.Windows.Forms.Form
	{
		private Taltarix.Win32.ImageViewer imvPreview;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Defaults the background to white.
		/// </summary>
		public frmViewer(Image Image) : this(Image, Color.White)
		{
		}
		public frmViewer(Image Image, Color Color)
		{
			// Must run first, since it creates imvPreview.
			InitializeComponent();
			this.imvPreview.Image = Image;
			this.imvPreview.BackColor = Color;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmViewer));
			this.imvPreview = new Taltarix.Win32.ImageViewer();
			this.SuspendLayout();
			// 
			// imvPreview
			// 
			this.imvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.imvPreview.BackColor = System.Drawing.Color.White;
			this.imvPreview.Location = new System.Drawing.Point(12, 12);
			this.imvPreview.Name = "imvPreview";
			this.imvPreview.Size = new System.Drawing.Size(824, 624);
			this.imvPreview.StartPos = System.Drawing.ContentAlignment.TopCenter;
			this.imvPreview.TabIndex = 0;
			this.imvPreview.DoubleClick += new System.EventHandler(this.imvPreview_DoubleClick);
			// 
			// frmViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(848, 646);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.imvPreview});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Picture Preview";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The viewer raises its DoubleClick for double-clicks on both the picture and its border.
		/// </summary>
		private void imvPreview_DoubleClick(object sender, System.EventArgs e)
		{
			this.Close();			
		}
	}
}
