/*
 * Tests the static CaptureItLib helpers and DirBrowser directly, without the main window: saving
 * an image in each format, drawing a local HTML page at a fixed size or at its own size, failing
 * on a page that cannot be had, and answering the folder dialog. Start gives each test a fresh
 * temporary folder and an owner form. Close disposes the form and deletes the folder with all it
 * holds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace CaptureIt.Tests
{
	[TestFixture]
	public class CaptureItLibTests
	{
		private string m_Folder;
		private Form m_Owner;

		[SetUp]
		public void Start()
		{
			this.m_Folder = Path.Combine(Path.GetTempPath(), "CaptureIt-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.m_Folder);
			this.m_Owner = new Form();
		}

		[TearDown]
		public void Close()
		{
			this.m_Owner.Dispose();
			Directory.Delete(this.m_Folder, true);
		}

		[Test]
		public void SaveImageWritesEachFormatItKnowsAndRefusesTheRest()
		{
			Bitmap tmpimage = new Bitmap(20, 10);
			// These are the five formats SaveImage must accept. Each file is read back and its
			// RawFormat GUID compared, so the bytes must really be in that format; the file name
			// carries no extension to go by.
			foreach(ImageFormat tmpformat in new ImageFormat[] { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff, ImageFormat.Png })
			{
				string tmpfile = Path.Combine(this.m_Folder, tmpformat.ToString());
				Assert.IsTrue(CaptureItLib.SaveImage(tmpimage, tmpfile, tmpformat), tmpformat.ToString());
				using(Image tmpsaved = Image.FromFile(tmpfile))
					Assert.AreEqual(tmpformat.Guid, tmpsaved.RawFormat.Guid, tmpformat.ToString());
			}

			// An Emf format and a null image both give false, and the Emf refusal must leave no
			// file behind.
			Assert.IsFalse(CaptureItLib.SaveImage(tmpimage, Path.Combine(this.m_Folder, "emf"), ImageFormat.Emf));
			Assert.IsFalse(CaptureItLib.SaveImage(null, Path.Combine(this.m_Folder, "null"), ImageFormat.Png));
			Assert.IsFalse(File.Exists(Path.Combine(this.m_Folder, "emf")));
		}

		[Test]
		public void PagesAreDrawnAtTheWebSizeOrTheirOwn()
		{
			string tmppage = Path.Combine(this.m_Folder, "wide.html");
			// The page is 1200 x 900 with no margin, larger than the 800 x 600 web size, so the
			// two calls below tell a clipped capture from a full-page one by size alone.
			File.WriteAllText(tmppage, "<html><body style=\"margin:0\"><div style=\"width:1200px;height:900px\"></div></body></html>");

			// With the last argument false the image has the given web size; with true it has the
			// page's own size.
			using(Image tmpimage = CaptureItLib.CreateImageFromURL(this.m_Owner, "file://" + tmppage, new Size(800, 600), false))
				Assert.AreEqual(new Size(800, 600), tmpimage.Size);
			Assert.AreEqual(0, CaptureItLib.GetErrorCode());
			using(Image tmpimage = CaptureItLib.CreateImageFromURL(this.m_Owner, "file://" + tmppage, new Size(800, 600), true))
				Assert.AreEqual(new Size(1200, 900), tmpimage.Size);
			// Once a capture has returned nothing is still downloading, so StopDownloading has
			// nothing to stop and gives false.
			Assert.IsFalse(CaptureItLib.IsDownloading());
			Assert.IsFalse(CaptureItLib.StopDownloading());
		}

		[Test]
		public void APageThatCannotBeHadGivesFalseAndNotFound()
		{
			string tmpfile = Path.Combine(this.m_Folder, "page.png");
			string tmpurl = "file://" + Path.Combine(this.m_Folder, "none.html");

			Assert.IsFalse(CaptureItLib.SaveImageFromURL(this.m_Owner, tmpurl, tmpfile, new Size(800, 600), false, ImageFormat.Png));
			Assert.AreEqual(0x800C0005, CaptureItLib.GetErrorCode());
			Assert.IsFalse(CaptureItLib.SaveThumbnailFromURL(this.m_Owner, tmpurl, tmpfile, new Size(800, 600), new Size(80, 60), false, ImageFormat.Png, 50));
			// A thumbnail width of 0 also gives false, through the overload without the last
			// argument.
			Assert.IsFalse(CaptureItLib.SaveThumbnailFromURL(this.m_Owner, tmpurl, tmpfile, new Size(800, 600), new Size(0, 60), false, ImageFormat.Png));
			// None of the three failures writes the target file.
			Assert.IsFalse(File.Exists(tmpfile));
		}

		[Test]
		public void DirBrowserGivesThePickedFolderAndNothingAfterCancel()
		{
			DirBrowser tmpbrowser = new DirBrowser(this.m_Folder);
			string tmptitle = null;
			DialogResult tmpanswer = DialogResult.Cancel;
			// Runs from the message loop while ShowDialog blocks. It finds the modal dialog,
			// selects the first child of the tree's first node, and clicks the button whose text
			// matches tmpanswer.
			EventHandler tmpclick = delegate
			{
				foreach(Form tmpform in Application.OpenForms)
				{
					if(tmpform.Modal == false)
						continue;
					tmptitle = tmpform.Text;
					foreach(Control tmpcontrol in tmpform.Controls)
					{
						// The first folder under My Computer is the root of the file system.
						if(tmpcontrol is TreeView)
							((TreeView)tmpcontrol).SelectedNode = ((TreeView)tmpcontrol).Nodes[0].Nodes[0];
					}
					foreach(Control tmpcontrol in tmpform.Controls)
						if(tmpcontrol.Text == tmpanswer.ToString())
							((Button)tmpcontrol).PerformClick();
					return;
				}
			};

			// The timer must be set before ShowDialog, because that call does not return until the
			// dialog is closed.
			Driver.After(300, tmpclick);
			Assert.AreEqual(DialogResult.Cancel, tmpbrowser.ShowDialog(this.m_Owner));
			// After Cancel, ReturnPath is empty even though a folder was selected.
			Assert.AreEqual("", tmpbrowser.ReturnPath);
			Assert.IsNotNull(tmptitle, "no dialog showed");

			tmpanswer = DialogResult.OK;
			Driver.After(300, tmpclick);
			Assert.AreEqual(DialogResult.OK, tmpbrowser.ShowDialog());
			// OK gives the selected node's path, which is "/" for the root of the file system.
			Assert.AreEqual("/", tmpbrowser.ReturnPath);
		}
	}
}
