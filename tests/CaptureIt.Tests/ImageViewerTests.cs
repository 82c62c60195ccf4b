/*
 * Tests ImageViewer's layout, placement, scrolling and dragging on a 200 x 120 viewer with no
 * border, inside a shown form. Part finds the picture, the bars and the corner panel among the
 * children of the viewer's first control, and Field reads private fields by reflection. Show sets
 * StartPos before Image, so the first layout already places the image by it. The expected sizes
 * follow UpdateImage: the room is the control less 17 pixels for each bar that shows.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Taltarix.Win32;

namespace CaptureIt.Tests
{
	/// <summary>
	/// The viewer at 200 x 120 with no border, so the room for the image is the whole control
	/// less the bars that show (17 pixels each).
	/// </summary>
	[TestFixture]
	public class ImageViewerTests
	{
		private Form m_Form;
		private ImageViewer m_Viewer;

		[SetUp]
		public void Start()
		{
			this.m_Form = new Form();
			this.m_Viewer = new ImageViewer();
			this.m_Viewer.BorderStyle = BorderStyle.None;
			this.m_Viewer.Size = new Size(200, 120);
			this.m_Form.Controls.Add(this.m_Viewer);
			this.m_Form.Show();
		}

		[TearDown]
		public void Close()
		{
			this.m_Form.Dispose();
		}

		private Control Part(Type Kind)
		{
			// Matches the exact type and returns the first child of that kind, or null when there
			// is none.
			foreach(Control tmppart in this.m_Viewer.Controls[0].Controls)
				if(tmppart.GetType() == Kind)
					return tmppart;
			return null;
		}

		private PictureBox Picture
		{
			get { return (PictureBox)this.Part(typeof(PictureBox)); }
		}

		private void Show(int Width, int Height, ContentAlignment StartPos)
		{
			this.m_Viewer.StartPos = StartPos;
			this.m_Viewer.Image = new Bitmap(Width, Height);
		}

		private object Field(string Name)
		{
			return typeof(ImageViewer).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.m_Viewer);
		}

		[Test]
		public void ASmallImageIsCentredWithNoBars()
		{
			Assert.IsFalse(this.Picture.Visible);
			this.Show(100, 50, ContentAlignment.TopLeft);

			Assert.IsTrue(this.Picture.Visible);
			Assert.IsFalse(this.m_Viewer.HScrollBar || this.m_Viewer.VScrollBar);
			Assert.IsFalse(this.Part(typeof(HScrollBar)).Visible || this.Part(typeof(VScrollBar)).Visible);
			Assert.AreEqual(new Size(200, 120), this.m_Viewer.ClientSize);
			// A smaller image is centred even though StartPos is TopLeft: (200 - 100) / 2 = 50 and
			// (120 - 50) / 2 = 35.
			Assert.AreEqual(new Point(50, 35), this.Picture.Location);
			// With no bars there is nothing to drag, so the picture keeps the default cursor.
			Assert.AreEqual(Cursors.Default, this.Picture.Cursor);
		}

		[Test]
		public void ABarShowsWhereTheImageIsLargerCountingTheOtherBar()
		{
			// A width of 300 exceeds 200, so the horizontal bar shows. A height of 50 fits in 120
			// - 17 = 103, so there is no vertical bar, and Top 26 is (103 - 50) / 2.
			this.Show(300, 50, ContentAlignment.TopLeft);
			Assert.IsTrue(this.m_Viewer.HScrollBar);
			Assert.IsFalse(this.m_Viewer.VScrollBar);
			Assert.AreEqual(new Size(200, 103), this.m_Viewer.ClientSize);
			Assert.AreEqual(26, this.Picture.Top);

			// A width of 190 fits in 200, but a height of 130 exceeds 120, so the vertical bar
			// shows. That cuts the width to 200 - 17 = 183, which is less than 190, so the
			// horizontal bar and the corner panel show too.
			this.Show(190, 130, ContentAlignment.TopLeft);
			Assert.IsTrue(this.m_Viewer.HScrollBar && this.m_Viewer.VScrollBar);
			Assert.IsTrue(this.Part(typeof(Panel)).Visible);
			Assert.AreEqual(new Size(183, 103), this.m_Viewer.ClientSize);
		}

		[Test]
		public void ALargeImageGetsBarsOverItsRangeAndIsPlacedByStartPos()
		{
			this.Show(500, 400, ContentAlignment.TopLeft);
			HScrollBar tmph = (HScrollBar)this.Part(typeof(HScrollBar));
			VScrollBar tmpv = (VScrollBar)this.Part(typeof(VScrollBar));

			Assert.AreEqual(new Size(183, 103), this.m_Viewer.ClientSize);
			// Value can reach Maximum - LargeChange + 1 = (500 - 1) - 183 + 1 = 317, which is how
			// far the image overhangs the room.
			Assert.AreEqual(500 - 183, tmph.Maximum - tmph.LargeChange + 1);
			Assert.AreEqual(400 - 103, tmpv.Maximum - tmpv.LargeChange + 1);
			Assert.AreEqual(new Point(0, 0), this.Picture.Location);
			Assert.AreSame(this.Field("m_HandCursor"), this.Picture.Cursor);
			// A lower child index is nearer the front, so the bars lie over the picture, which
			// SendToBack moved to the end.
			Assert.Less(this.m_Viewer.Controls[0].Controls.GetChildIndex(tmpv),
				this.m_Viewer.Controls[0].Controls.GetChildIndex(this.Picture), "the bars are under the picture");

			// Changing StartPos re-places an image that has not been moved. BottomRight puts it at
			// 183 - 500 = -317 and 103 - 400 = -297, with both bars at their ends.
			this.m_Viewer.StartPos = ContentAlignment.BottomRight;
			Assert.AreEqual(new Point(183 - 500, 103 - 400), this.Picture.Location);
			Assert.AreEqual(500 - 183, tmph.Value);
			Assert.AreEqual(400 - 103, tmpv.Value);

			this.m_Viewer.StartPos = ContentAlignment.MiddleCenter;
			// Integer division truncates toward zero: -317 / 2 = -158 and -297 / 2 = -148.
			Assert.AreEqual(new Point((183 - 500) / 2, (103 - 400) / 2), this.Picture.Location);
		}

		[Test]
		public void MovesAreClampedToTheRangeAndAMovedImageKeepsItsPlace()
		{
			this.Show(500, 400, ContentAlignment.TopLeft);

			// At TopLeft the image cannot move right, so this offset changes nothing and gives
			// false, while a move of 20 to the left succeeds.
			Assert.IsFalse(this.m_Viewer.OffsetImageX(20, true));
			Assert.IsTrue(this.m_Viewer.OffsetImageX(-20, true), "a sticky move away from the edge");
			Assert.IsTrue(this.m_Viewer.OffsetImageY(-20, true));
			Assert.AreEqual(new Point(-20, -20), this.Picture.Location);
			// A move to -5000 is clamped to 183 - 500 = -317. A further move past that edge
			// changes nothing and gives false.
			Assert.IsTrue(this.m_Viewer.MoveImageX(-5000));
			Assert.AreEqual(183 - 500, this.Picture.Left);
			Assert.IsFalse(this.m_Viewer.MoveImageX(-6000));
			Assert.IsTrue(this.m_Viewer.MoveImageY(-150));
			// A move to 50 is clamped to 0, and gives true because Top was -150. The move to -100
			// then sets the vertical bar's Value to 100.
			Assert.IsTrue(this.m_Viewer.MoveImageY(50));
			Assert.AreEqual(0, this.Picture.Top);
			Assert.IsTrue(this.m_Viewer.MoveImageY(-100));
			Assert.AreEqual(100, ((VScrollBar)this.Part(typeof(VScrollBar))).Value);

			// At 300 x 220 the room becomes 283 x 203. The moved image keeps Top -100, and its
			// Left of -317 is clamped again to 283 - 500 = -217. Setting StartPos afterwards does
			// not re-place it.
			this.m_Viewer.Size = new Size(300, 220);
			Assert.AreEqual(new Point(283 - 500, -100), this.Picture.Location);
			this.m_Viewer.StartPos = ContentAlignment.TopLeft;
			Assert.AreEqual(new Point(283 - 500, -100), this.Picture.Location);
		}

		[Test]
		public void KeysScrollThePicture()
		{
			this.Show(500, 400, ContentAlignment.TopLeft);
			MethodInfo tmpcmd = typeof(ImageViewer).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);

			// Arrow keys reach ProcessCmdKey and move the picture by the bars' SmallChange of 10;
			// Up then brings Top back from -10 to 0.
			tmpcmd.Invoke(this.m_Viewer, new object[] { new Message(), Keys.Down });
			tmpcmd.Invoke(this.m_Viewer, new object[] { new Message(), Keys.Right });
			Assert.AreEqual(new Point(-10, -10), this.Picture.Location);
			tmpcmd.Invoke(this.m_Viewer, new object[] { new Message(), Keys.Up });
			Assert.AreEqual(0, this.Picture.Top);

			Driver.Raise(this.m_Viewer, "OnKeyDown", new KeyEventArgs(Keys.PageDown));
			// PageDown moves by one page, the room height of 103, and End goes to the bottom at
			// 103 - 400. With Shift, End and PageUp act horizontally: first -317, then -317 + 183
			// = -134. Home returns Top to 0 and leaves Left alone.
			Assert.AreEqual(-103, this.Picture.Top);
			Driver.Raise(this.m_Viewer, "OnKeyDown", new KeyEventArgs(Keys.End));
			Assert.AreEqual(103 - 400, this.Picture.Top);
			Driver.Raise(this.m_Viewer, "OnKeyDown", new KeyEventArgs(Keys.End | Keys.Shift));
			Assert.AreEqual(183 - 500, this.Picture.Left);
			Driver.Raise(this.m_Viewer, "OnKeyDown", new KeyEventArgs(Keys.PageUp | Keys.Shift));
			Assert.AreEqual(183 - 500 + 183, this.Picture.Left);
			Driver.Raise(this.m_Viewer, "OnKeyDown", new KeyEventArgs(Keys.Home));
			Assert.AreEqual(new Point(183 - 500 + 183, 0), this.Picture.Location);
		}

		[Test]
		public void DraggingMovesThePictureWithTheGrabCursor()
		{
			this.Show(500, 400, ContentAlignment.TopLeft);

			// A left press switches to the grab cursor. Moving from (100, 100) to (80, 90) shifts
			// the picture by (-20, -10), and releasing the button restores the hand.
			Driver.Raise(this.Picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
			Assert.AreSame(this.Field("m_GrabCursor"), this.Picture.Cursor);
			Driver.Raise(this.Picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 80, 90, 0));
			Assert.AreEqual(new Point(-20, -10), this.Picture.Location);
			Driver.Raise(this.Picture, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 80, 90, 0));
			Assert.AreSame(this.Field("m_HandCursor"), this.Picture.Cursor);

			// Turning Dragable off shows the default cursor at once, and presses and moves no
			// longer shift the picture.
			this.m_Viewer.Dragable = false;
			Assert.AreEqual(Cursors.Default, this.Picture.Cursor);
			Driver.Raise(this.Picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
			Driver.Raise(this.Picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 50, 50, 0));
			Assert.AreEqual(new Point(-20, -10), this.Picture.Location);
		}
	}
}
