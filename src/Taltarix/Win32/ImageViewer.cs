using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Taltarix.Win32
{
	/// <summary>
	/// Summary description for ImageViewer.
	/// </summary>
	public partial class ImageViewer : System.Windows.Forms.UserControl
	{
		#region Constants
		private const string HandCursor = "CaptureIt.Hand.cur";
		private const string GrabCursor = "CaptureIt.Grab.cur";
		#endregion

		#region Private Members
		private bool m_NewImage = false;
		private bool m_Moved = false;
		private int m_StartX = 0;
		private int m_StartY = 0;

		private ContentAlignment m_StartPos = ContentAlignment.MiddleCenter;
		private Size m_ClientSize = Size.Empty;
		private Size m_LastSize = Size.Empty;

		private bool m_Dragable = true;
		private bool m_HScrollBar = true;
		private bool m_VScrollBar = true;
		private Cursor m_HandCursor;
		private Cursor m_GrabCursor;

		private PictureBox picImage;
		private VScrollBar vsbScroll;
		private HScrollBar hsbScroll;
		private Panel panScroll;
		private Panel panBorder;
		#endregion

		public ImageViewer()
		{
			InitializeComponent();
			// Both cursors come from embedded resources, so each name must match the full manifest
			// resource name. They are loaded before the first UpdateImage call.
			this.m_HandCursor = new Cursor(this.GetType().Assembly.GetManifestResourceStream(HandCursor));
			this.m_GrabCursor = new Cursor(this.GetType().Assembly.GetManifestResourceStream(GrabCursor));
			this.UpdateImage();
		}
		
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.picImage = new System.Windows.Forms.PictureBox();
			this.vsbScroll = new System.Windows.Forms.VScrollBar();
			this.hsbScroll = new System.Windows.Forms.HScrollBar();
			this.panScroll = new System.Windows.Forms.Panel();
			this.panBorder = new System.Windows.Forms.Panel();
			this.panBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// picImage
			// 
			this.picImage.BackColor = System.Drawing.Color.White;
			this.picImage.Location = new System.Drawing.Point(48, 40);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(328, 212);
			this.picImage.TabIndex = 0;
			this.picImage.TabStop = false;
			this.picImage.Visible = false;
			this.picImage.Click += new System.EventHandler(this.picImage_Click);
			this.picImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseUp);
			this.picImage.DoubleClick += new System.EventHandler(this.picImage_DoubleClick);
			this.picImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseMove);
			this.picImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseDown);
			// 
			// vsbScroll
			// 
			this.vsbScroll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vsbScroll.LargeChange = 1;
			this.vsbScroll.Location = new System.Drawing.Point(423, 0);
			this.vsbScroll.Maximum = 0;
			this.vsbScroll.Name = "vsbScroll";
			this.vsbScroll.Size = new System.Drawing.Size(17, 292);
			this.vsbScroll.TabIndex = 1;
			this.vsbScroll.Visible = false;
			this.vsbScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vsbScroll_Scroll);
			// 
			// hsbScroll
			// 
			this.hsbScroll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.hsbScroll.LargeChange = 1;
			this.hsbScroll.Location = new System.Drawing.Point(0, 291);
			this.hsbScroll.Maximum = 0;
			this.hsbScroll.Name = "hsbScroll";
			this.hsbScroll.Size = new System.Drawing.Size(424, 17);
			this.hsbScroll.TabIndex = 2;
			this.hsbScroll.Visible = false;
			this.hsbScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbScroll_Scroll);
			// 
			// panScroll
			// 
			this.panScroll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.panScroll.BackColor = System.Drawing.SystemColors.Control;
			this.panScroll.Location = new System.Drawing.Point(424, 292);
			this.panScroll.Name = "panScroll";
			this.panScroll.Size = new System.Drawing.Size(16, 16);
			this.panScroll.TabIndex = 3;
			this.panScroll.Visible = false;
			// 
			// panBorder
			// 
			this.panBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panBorder.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.picImage,
																					this.vsbScroll,
																					this.panScroll,
																					this.hsbScroll});
			this.panBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panBorder.Name = "panBorder";
			this.panBorder.Size = new System.Drawing.Size(444, 312);
			this.panBorder.TabIndex = 4;
			this.panBorder.Click += new System.EventHandler(this.panBorder_Click);
			this.panBorder.DoubleClick += new System.EventHandler(this.panBorder_DoubleClick);
			// 
			// ImageViewer
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panBorder});
			this.Name = "ImageViewer";
			this.Size = new System.Drawing.Size(444, 312);
			this.SizeChanged += new System.EventHandler(this.ImageViewer_SizeChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageViewer_KeyDown);
			this.panBorder.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Image Properties
		/// <summary>
		/// Gets the size of the client area.
		/// </summary>
		[BrowsableAttribute(false)]
		public Size ClientSize
		{
			// Returns the cached m_ClientSize, which all positioning math uses, not the base
			// control's client size.
			get { return this.m_ClientSize; }
		}
		/// <summary>
		/// Gets a value indicating whether the horizontal scroll bar is visible.
		/// </summary>
		[BrowsableAttribute(false)]
		public bool HScrollBar
		{
			get { return this.m_HScrollBar; }
		}
		/// <summary>
		/// Gets a value indicating whether the vertical scroll bar is visible.
		/// </summary>
		[BrowsableAttribute(false)]
		public bool VScrollBar
		{
			get { return this.m_VScrollBar; }
		}
		/// <summary>
		/// Gets or sets a value representing the display style of the border.
		/// </summary>
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get { return this.panBorder.BorderStyle; }
			set { this.panBorder.BorderStyle = value; }
		}
		/// <summary>
		/// Gets or sets a value representing the starting location of the image when it is initialized or
		/// resized.
		/// </summary>
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment StartPos
		{
			get { return this.m_StartPos; }
			set
			{
				this.m_StartPos = value;
				// StartPos is reapplied only while the user has not moved the image; a moved image
				// keeps its position.
				if(this.m_Moved == false)
				{
					this.m_LastSize = Size.Empty;
					this.UpdateImage();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image that is displayed.
		/// </summary>
		[DefaultValue((string)null)]
		public Image Image
		{
			get { return this.picImage.Image; }
			set { this.SetImage(value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image can be scrolled by dragging.
		/// </summary>
		[DefaultValue(true)]
		public bool Dragable
		{
			get { return this.m_Dragable; }
			set
			{
				this.m_Dragable = value;
				this.UpdateImage();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the user control responds to user interaction.
		/// </summary>
		[DefaultValue(true)]
		public new bool Enabled
		{
			// This hides the base property, so code that sets Enabled through a Control reference
			// skips the UpdateImage call.
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				this.UpdateImage();
			}
		}
		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion

		#region Mouse Handling
		private void picImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Dragging is off when Dragable is false or neither scroll bar is shown, and the
			// cursor is then left unchanged.
			if(this.m_Dragable == false || (this.m_VScrollBar == false && this.m_HScrollBar == false))
				return;

			if((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				this.picImage.Cursor = this.m_GrabCursor;
				// Screen coordinates are used because the picture box moves under the cursor while
				// dragging. Client coordinates would shift with it and distort the delta.
				Point CursorPt = this.picImage.PointToScreen(new Point(e.X, e.Y));
				this.m_StartX = CursorPt.X;
				this.m_StartY = CursorPt.Y;
			}
		}
		private void picImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.m_Dragable == false || (this.m_VScrollBar == false && this.m_HScrollBar == false))
				return;
		
			this.picImage.Cursor = this.m_HandCursor;
		}
		private void picImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.m_Dragable == false || (this.m_VScrollBar == false && this.m_HScrollBar == false))
				return;

			if((e.Button & MouseButtons.Left) == 0)
				return;

			Point CursorPt = this.picImage.PointToScreen(new Point(e.X, e.Y));
			// The delta follows the cursor. For a start X of 500 and a current X of 480, the image
			// moves by -20, which is left. The move is not sticky, so MoveImageX clamps it at the
			// edges.
			this.OffsetImage(-(this.m_StartX - CursorPt.X), -(this.m_StartY - CursorPt.Y), false);
			// The anchor is reset after each move, so every MouseMove applies only the increment
			// since the last one.
			this.m_StartX = CursorPt.X;
			this.m_StartY = CursorPt.Y;
			this.RefreshImage();
		}
		#endregion
		#region Scrolling
		private void hsbScroll_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// The scroll value is the positive distance scrolled. A value of 120 puts the image's
			// left edge at -120.
			this.picImage.Left = -e.NewValue;
		}
		private void vsbScroll_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			this.picImage.Top = -e.NewValue;
		}
		private void ImageViewer_SizeChanged(object sender, System.EventArgs e)
		{
			// A resize must not count as a user move. If the flag was clear before, it is cleared
			// again so StartPos placement still applies.
			bool iMoved = this.m_Moved;
			this.UpdateImage();
			if(iMoved == false)
				this.m_Moved = false;
		}
		#endregion
		#region Mouse Events Around Control
		private void picImage_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}
		private void panBorder_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}
		private void picImage_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}
		private void panBorder_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}
		#endregion
		#region Keyboard Handling
		/// <summary>
		/// Arrow keys are handled here because they are normally used for focus navigation and
		/// would not reach KeyDown. Up gives a positive offset, which moves the image down to show
		/// more of its top.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message Msg, Keys keyData)
		{
			if(keyData == Keys.Up)
				this.OffsetImageY(this.vsbScroll.SmallChange, false, true);
			else if(keyData == Keys.Down)
				this.OffsetImageY(-this.vsbScroll.SmallChange, false, true);
			else if(keyData == Keys.Left)
				this.OffsetImageX(this.hsbScroll.SmallChange, false, true);
			else if(keyData == Keys.Right)
				this.OffsetImageX(-this.hsbScroll.SmallChange, false, true);
			else
				return base.ProcessCmdKey (ref Msg, keyData);

			// Returning true marks the arrow key as handled.
			return true;
		}
		private void ImageViewer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Without Shift, PageUp, PageDown, Home and End scroll vertically; with Shift they
			// scroll horizontally.
			if(e.Shift == false)
			{
				if(e.KeyCode == Keys.PageUp)
				{
					this.OffsetImageY(this.vsbScroll.LargeChange, false, true);
					return;
				}
				else if(e.KeyCode == Keys.PageDown)
				{
					this.OffsetImageY(-this.vsbScroll.LargeChange, false, true);
					return;
				}
				else if(e.KeyCode == Keys.Home)
				{
					this.MoveImageY(0);
					return;
				}
				else if(e.KeyCode == Keys.End)
					this.MoveImageY(this.m_ClientSize.Height - this.picImage.Height);
			}
			else
			{
				if(e.KeyCode == Keys.PageUp)
				{
					this.OffsetImageX(this.hsbScroll.LargeChange, false, true);
					return;
				}
				else if(e.KeyCode == Keys.PageDown)
				{
					this.OffsetImageX(-this.hsbScroll.LargeChange, false, true);
					return;
				}
				else if(e.KeyCode == Keys.Home)
				{
					this.MoveImageX(0);
					return;
				}
				else if(e.KeyCode == Keys.End)
				{
					this.MoveImageX(this.m_ClientSize.Width - this.picImage.Width);
					return;
				}
			}
		}
		#endregion

		#region Helper Functions
		/// <summary>
		/// Moves the image by a relative amount.
		/// </summary>
		/// <param name="iPt">A <see cref="Point"/> representing the amount to move the image.</param>
		/// <returns>Returns true if the image position was changed.</returns>
		public bool OffsetImage(Point iPt)
		{
			return this.OffsetImage(iPt.X, iPt.Y);
		}
		/// <summary>
		/// Moves the image by a relative amount.
		/// </summary>
		/// <param name="ix">The amount to move the image horizontally.</param>
		/// <param name="iy">The amount to move the image vertically.</param>
		/// <returns>Returns true if the image position was changed.</returns>
		public bool OffsetImage(int ix, int iy)
		{
			return this.OffsetImage(ix, iy, false);
		}
		/// <summary>
		/// Moves the image by a relative amount.
		/// </summary>
		/// <param name="ix">The amount to move the image horizontally.</param>
		/// <param name="iy">The amount to move the image vertically.</param>
		/// <param name="Sticky">Indicates whether the motion should be sticky at the edges or should jump across</param>
		/// <returns>Returns true if the image position was changed.</returns>
		public bool OffsetImage(int ix, int iy, bool Sticky)
		{
			bool Moved = false;
			// Both axes are moved without a refresh, so at most one repaint happens at the end.
			if(this.OffsetImageX(ix, Sticky, false))
				Moved = true;
			if(this.OffsetImageY(iy, Sticky, false))
				Moved = true;

			if(Moved == true)
				this.RefreshImage();
			return Moved;
		}
		/// <summary>
		/// Moves the image horizontally by a relative amount.
		/// </summary>
		/// <param name="ix">The amount to move the image.</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool OffsetImageX(int ix)
		{
			return this.OffsetImageX(ix, false);
		}
		/// <summary>
		/// Moves the image horizontally by a relative amount.
		/// </summary>
		/// <param name="ix">The amount to move the image.</param>
		/// <param name="Sticky">Indicates whether the motion should be sticky at the edges or should jump across</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool OffsetImageX(int ix, bool Sticky)
		{
			return this.OffsetImageX(ix, Sticky, true);
		}
		private bool OffsetImageX(int ix, bool Sticky, bool Refresh)
		{
			if(this.m_HScrollBar == true)
			{
				// A sticky move stops at the edge the image sits at, but may move away from it.
				if(Sticky == true)
					if((this.picImage.Left == 0 && ix > 0) || (this.picImage.Left == this.m_LastSize.Width - this.picImage.Width && ix < 0))
						return false;
			}

			return this.MoveImageX(this.picImage.Left + ix, Refresh);
		}
		/// <summary>
		/// Moves the image vertically by a relative amount.
		/// </summary>
		/// <param name="iy">The amount to move the image.</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool OffsetImageY(int iy)
		{
			return this.OffsetImageY(iy, false);
		}
		/// <summary>
		/// Moves the image vertically by a relative amount.
		/// </summary>
		/// <param name="iy">The amount to move the image.</param>
		/// <param name="Sticky">Indicates whether the motion should be sticky at the edges or should jump across</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool OffsetImageY(int iy, bool Sticky)
		{
			return this.OffsetImageY(iy, Sticky, true);
		}
		private bool OffsetImageY(int iy, bool Sticky, bool Refresh)
		{
			if(this.m_VScrollBar == true)
			{
				if(Sticky == true)
					if((this.picImage.Top == 0 && iy > 0) || (this.picImage.Top == this.m_LastSize.Height - this.picImage.Height && iy < 0))
						return false;
			}

			return this.MoveImageY(this.picImage.Top + iy, Refresh);
		}
		/// <summary>
		/// Moves the image to an absolute position.
		/// </summary>
		/// <param name="iPt">A <see cref="Point"/> representing the position to move the top left corner of the image to.</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool MoveImage(Point iPt)
		{
			return this.MoveImage(iPt.X, iPt.Y);
		}
		/// <summary>
		/// Moves the image to an absolute position.
		/// </summary>
		/// <param name="ix">The x coordinate to move the top left corner of the image to.</param>
		/// <param name="iy">The y coordinate to move the top left corner of the image to.</param>
		/// <returns>Returns true if the image position has changed.</returns>
		public bool MoveImage(int ix, int iy)
		{
			bool Moved = false;
			if(this.MoveImageX(ix, false))
				Moved = true;
			if(this.MoveImageY(iy, false))
				Moved = true;
			
			if(Moved == true)
				this.RefreshImage();

			return Moved;
		}
		/// <summary>
		/// Moves the image horizontally to an absolute position.
		/// </summary>
		/// <param name="x">The new x coordinate of the top left corner of the image.</param>
		/// <returns>Returns true is the image position has changed.</returns>
		public bool MoveImageX(int x)
		{
			return this.MoveImageX(x, true);
		}
		private bool MoveImageX(int x, bool Refresh)
		{
			int LastValue = this.picImage.Left;
			if(this.m_HScrollBar == true)
			{
				// Left is clamped to the range from client width minus image width up to 0. For a
				// client of 400 and an image of 1000, the range is -600 to 0: -700 becomes -600
				// and 50 becomes 0.
				if(x < this.m_ClientSize.Width - this.picImage.Width)
					this.picImage.Left = this.m_ClientSize.Width - this.picImage.Width;
				else if(x > 0)
					this.picImage.Left = 0;
				else
					this.picImage.Left = x;
				
				// A new image forces the scroll bar to sync even when Left did not change.
				if(this.m_NewImage == true || LastValue != this.picImage.Left)
				{
					try
					{
						// Setting a Value outside Minimum to Maximum throws, and that is swallowed
						// so the new position still stands.
						this.hsbScroll.Value = -this.picImage.Left;
					}
					catch {}
				}
			}
			else
				this.picImage.Left = (this.m_ClientSize.Width - this.picImage.Width)/2;

			if(this.m_NewImage == true || LastValue != this.picImage.Left)
			{
				// Placement made while m_NewImage is set is not a user move, so m_Moved is left
				// unchanged.
				if(this.m_NewImage == false)
					this.m_Moved = true;
				if(Refresh == true)
					this.RefreshImage();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Moves the image vertically to an absolute position.
		/// </summary>
		/// <param name="y">The new y coordinate of the top left corner of the image.</param>
		/// <returns>Returns true is the image position has changed.</returns>
		public bool MoveImageY(int y)
		{
			return this.MoveImageY(y, true);
		}
		private bool MoveImageY(int y, bool Refresh)
		{
			int LastValue = this.picImage.Top;
			if(this.m_VScrollBar == true)
			{
				if(y < this.m_ClientSize.Height - this.picImage.Height)
					this.picImage.Top = this.m_ClientSize.Height - this.picImage.Height;
				else if(y > 0)
					this.picImage.Top = 0;
				else
					this.picImage.Top = y;

				if(this.m_NewImage == true || LastValue != this.picImage.Top)
				{
					try
					{
						this.vsbScroll.Value = -this.picImage.Top;
					}
					catch {}
				}
			}
			else
				this.picImage.Top = (this.m_ClientSize.Height - this.picImage.Height)/2;

			if(this.m_NewImage == true || LastValue != this.picImage.Top)
			{
				if(this.m_NewImage == false)
					this.m_Moved = true;
				if(Refresh == true)
					this.RefreshImage();
				return true;	
			}
			return false;
		}
		/// <summary>
		/// Moves the image back to the center of the control in both directions (horizontally and vertically).
		/// </summary>
		/// <returns>Returns true if the image was moved.</returns>
		public bool CenterImage()
		{
			// Integer division truncates toward zero. For a client of 400 and an image of 1001,
			// the result is -601 / 2 = -300.
			return this.MoveImage((this.m_ClientSize.Width - this.picImage.Width)/2,
				(this.m_ClientSize.Height - this.picImage.Height)/2);
		}
		/// <summary>
		/// Moves the image back to the center of the control horizontally.
		/// </summary>
		/// <returns>Returns true if the image was moved.</returns>
		public bool CenterImageX()
		{
			return this.CenterImageX(true);
		}
		private bool CenterImageX(bool Refresh)
		{
			return this.MoveImageX((this.m_ClientSize.Width - this.picImage.Width)/2, Refresh);
		}
		/// <summary>
		/// Moves the image back to the center of the control vertically.
		/// </summary>
		/// <returns>Returns true if the image was moved.</returns>
		public bool CenterImageY()
		{
			return this.CenterImageY(true);
		}
		private bool CenterImageY(bool Refresh)
		{
			return this.MoveImageY((this.m_ClientSize.Height - this.picImage.Height)/2, Refresh);
		}
		private void SetImage(Image image)
		{
			this.SuspendLayout();
			this.picImage.Image = image;
			if(image != null)
			{
				// The picture box is sized to the image's pixels. A null image keeps the previous
				// size.
				this.picImage.Width = this.picImage.Image.Width;
				this.picImage.Height = this.picImage.Image.Height;
			}
			this.picImage.Left = 0;
			this.picImage.Top = 0;
			// The position, m_LastSize and m_Moved are reset so the new image is placed as if it
			// had not been moved.
			this.m_LastSize = Size.Empty;
			this.m_Moved = false;
			this.UpdateImage();
			this.ResumeLayout();
		}
		private void RefreshImage()
		{
			// Update paints the invalidated area at once, so dragging repaints without waiting for
			// the message queue.
			this.picImage.Update();
		}
		#endregion
	}
}
