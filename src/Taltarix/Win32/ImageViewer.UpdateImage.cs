using System;
using System.Drawing;
using System.Windows.Forms;

namespace Taltarix.Win32
{
	public partial class ImageViewer
	{
		#region Layout
		/// <summary>
		/// Lays out the picture and the scroll bars for the current image and control size, and
		/// places the image by StartPos whenever the room for it has changed.
		/// </summary>
		private void UpdateImage()
		{
			Size tmproom = this.panBorder.ClientSize;
			Size tmpimage = this.picImage.Size;
			bool tmphasimage = (this.picImage.Image != null);

			this.picImage.Visible = tmphasimage;

			// A bar shows only where the image is larger than the room, and the room in one
			// direction shrinks when the bar of the other direction shows.
			this.m_HScrollBar = (tmphasimage && tmpimage.Width > tmproom.Width);
			this.m_VScrollBar = (tmphasimage && tmpimage.Height > tmproom.Height - (this.m_HScrollBar ? this.hsbScroll.Height : 0));
			if(this.m_VScrollBar == true && this.m_HScrollBar == false)
				this.m_HScrollBar = (tmpimage.Width > tmproom.Width - this.vsbScroll.Width);

			this.m_ClientSize = new Size(tmproom.Width - (this.m_VScrollBar ? this.vsbScroll.Width : 0),
				tmproom.Height - (this.m_HScrollBar ? this.hsbScroll.Height : 0));

			// The bars lie along the edges of the client area, over the picture, and the corner
			// panel fills the square between them.
			this.picImage.SendToBack();
			this.hsbScroll.SetBounds(0, this.m_ClientSize.Height, this.m_ClientSize.Width, this.hsbScroll.Height);
			this.vsbScroll.SetBounds(this.m_ClientSize.Width, 0, this.vsbScroll.Width, this.m_ClientSize.Height);
			this.panScroll.SetBounds(this.m_ClientSize.Width, this.m_ClientSize.Height, this.vsbScroll.Width, this.hsbScroll.Height);
			this.hsbScroll.Visible = this.m_HScrollBar;
			this.vsbScroll.Visible = this.m_VScrollBar;
			this.panScroll.Visible = (this.m_HScrollBar && this.m_VScrollBar);

			// The greatest Value a bar reaches is Maximum - LargeChange + 1, so with one page as
			// LargeChange, Value runs from 0 to the image size less the client size.
			if(this.m_HScrollBar == true)
			{
				this.hsbScroll.Maximum = tmpimage.Width - 1;
				this.hsbScroll.LargeChange = this.m_ClientSize.Width;
				this.hsbScroll.SmallChange = 10;
			}
			if(this.m_VScrollBar == true)
			{
				this.vsbScroll.Maximum = tmpimage.Height - 1;
				this.vsbScroll.LargeChange = this.m_ClientSize.Height;
				this.vsbScroll.SmallChange = 10;
			}

			if(this.m_ClientSize != this.m_LastSize)
			{
				// Placement while m_NewImage is set syncs the bars and is not a user move.
				this.m_NewImage = true;
				if(this.m_Moved == true)
				{
					// A moved image keeps its place, within the new bounds.
					this.MoveImageX(this.picImage.Left, false);
					this.MoveImageY(this.picImage.Top, false);
				}
				else
				{
					int tmpx = 0;
					int tmpy = 0;
					if((this.m_StartPos & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
						tmpx = (this.m_ClientSize.Width - tmpimage.Width)/2;
					else if((this.m_StartPos & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
						tmpx = this.m_ClientSize.Width - tmpimage.Width;
					if((this.m_StartPos & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
						tmpy = (this.m_ClientSize.Height - tmpimage.Height)/2;
					else if((this.m_StartPos & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
						tmpy = this.m_ClientSize.Height - tmpimage.Height;
					this.MoveImageX(tmpx, false);
					this.MoveImageY(tmpy, false);
				}
				this.m_NewImage = false;
				this.m_LastSize = this.m_ClientSize;
			}

			// The hand shows only where the image can be dragged.
			if(this.m_Dragable == true && this.Enabled == true && (this.m_HScrollBar == true || this.m_VScrollBar == true))
				this.picImage.Cursor = this.m_HandCursor;
			else
				this.picImage.Cursor = Cursors.Default;
		}
		#endregion
	}
}
