/*
 * Tests the capture run through the main window, using Driver against the fixture's page server.
 * Start points the save path at the test's folder, turns off web auto-adjust and picks the second
 * tab, so captures land in that folder at 800 x 600. Each test sets controls, loads a URL list and
 * clicks Capture. It then checks the files written and the text that Capture read from the end of
 * Log.txt. Renamed builds the name that smart rename gives a page, and SizeOf reads an image's
 * size from disk.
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
	public class CaptureTests : DriverFixture
	{
		public override void Start()
		{
			base.Start();
			this.m_Driver["txtSavePath"].Text = this.m_Driver.Folder;
			((CheckBox)this.m_Driver["chkWebAutoAdjust"]).Checked = false;
			((TabControl)this.m_Driver["tabMain"]).SelectedIndex = 1;
		}

		/// <summary>
		/// The file name that smart rename gives a page of the test server.
		/// </summary>
		private string Renamed(string Page, string Extension)
		{
			// For example, with port 5000, Page "a.html" and Extension ".png" this gives
			// "127-0-0-1-5000-a-html.png"; the dots of the host and of the page name become
			// dashes.
			return "127-0-0-1-" + this.m_Server.Port.ToString() + "-" + Page.Replace('.', '-') + Extension;
		}

		private Size SizeOf(string File)
		{
			// Disposing the image releases the file, so the test folder can still be deleted
			// afterwards.
			using(Image tmpimage = Image.FromFile(File))
			{
				return tmpimage.Size;
			}
		}

		[Test]
		public void CaptureSavesAPngAPageAndLogsEach()
		{
			((ComboBox)this.m_Driver["cmbImageFormat"]).SelectedIndex = 4;
			// The middle URL answers 404, so three items should yield two files and one error
			// line.
			this.m_Driver.LoadList(this.m_Server.Url("a.html"), this.m_Server.Url("missing.html"), this.m_Server.Url("b.html"));
			string tmplog = this.m_Driver.Capture();

			string tmpa = Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".png"));
			string tmpb = Path.Combine(this.m_Driver.Folder, this.Renamed("b.html", ".png"));
			Assert.AreEqual(new Size(800, 600), this.SizeOf(tmpa));
			Assert.AreEqual(new Size(800, 600), this.SizeOf(tmpb));
			// Only the two pages that loaded are saved; the 404 page writes no file.
			Assert.AreEqual(2, Directory.GetFiles(this.m_Driver.Folder, "*.png").Length);
			StringAssert.Contains("Capture started: 3 items (png format).", tmplog);
			StringAssert.Contains("Captured: " + this.m_Server.Url("a.html") + " --> " + tmpa, tmplog);
			StringAssert.Contains("Error [404]: " + this.m_Server.Url("missing.html"), tmplog);
			StringAssert.Contains("Capture complete!", tmplog);
		}

		[Test]
		public void JpegIsSavedAtAHundredLessTheCompression()
		{
			this.m_Driver.LoadList(this.m_Server.Url("a.html"));
			((ComboBox)this.m_Driver["cmbImageFormat"]).SelectedIndex = 4;
			// The PNG capture gives a lossless copy of the same page, which is compressed by hand
			// below.
			this.m_Driver.Capture();
			((ComboBox)this.m_Driver["cmbImageFormat"]).SelectedIndex = 1;
			((TrackBar)this.m_Driver["tkbCompression"]).Value = 30;
			string tmplog = this.m_Driver.Capture();

			string tmpjpeg = Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".jpg"));
			string tmpexpected = Path.Combine(this.m_Driver.Folder, "expected.jpg");
			using(Image tmppng = Image.FromFile(Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".png"))))
			{
				// Quality 70 is 100 less the 30 set on the track bar. The window's JPEG must match
				// this file byte for byte.
				CaptureItLib.SaveImage(tmppng, tmpexpected, ImageFormat.Jpeg, 70);
			}
			StringAssert.Contains("(jpeg format, 30% compression)", tmplog);
			Assert.AreEqual(new Size(800, 600), this.SizeOf(tmpjpeg));
			Assert.AreEqual(File.ReadAllBytes(tmpexpected), File.ReadAllBytes(tmpjpeg));
		}

		[Test]
		public void ThumbnailsOnlyAreSavedAtTheThumbnailSize()
		{
			((CheckBox)this.m_Driver["chkThumbnails"]).Checked = true;
			((CheckBox)this.m_Driver["chkThumbCopy"]).Checked = false;
			this.m_Driver.LoadList(this.m_Server.Url("a.html"));
			this.m_Driver.Capture();

			// With the copy option off only the thumbnail is written. It has the default 80 x 60
			// size and uses the page's name in the save folder.
			Assert.AreEqual(new Size(80, 60), this.SizeOf(Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".bmp"))));
		}

		[Test]
		public void SaveCopyKeepsThePageAndPutsTheThumbnailInTheSubFolder()
		{
			string tmpsub = Path.Combine(this.m_Driver.Folder, "Small");
			((CheckBox)this.m_Driver["chkThumbnails"]).Checked = true;
			this.m_Driver["txtThumbSubFolder"].Text = tmpsub;
			this.m_Driver["txtThumbWidth"].Text = "40";
			this.m_Driver["txtThumbHeight"].Text = "30";
			this.m_Driver.LoadList(this.m_Server.Url("a.html"));
			string tmplog = this.m_Driver.Capture();

			// With the copy option left as it starts, the full 800 x 600 page stays in the save
			// folder. The 40 x 30 thumbnail, under the same name, goes to the sub folder.
			Assert.AreEqual(new Size(800, 600), this.SizeOf(Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".bmp"))));
			Assert.AreEqual(new Size(40, 30), this.SizeOf(Path.Combine(tmpsub, this.Renamed("a.html", ".bmp"))));
			StringAssert.Contains("Captured: ", tmplog);

			// A thumbnail width of 0 makes the thumbnail fail and ends the run with an internal
			// error. The button text and m_DownloadingCapture must then be back at their idle
			// values, so a later capture can start.
			this.m_Driver["txtThumbWidth"].Text = "0";
			tmplog = this.m_Driver.Capture();
			StringAssert.Contains("Capture stopped due to an internal error", tmplog);
			Assert.AreEqual(">> CAPTURE IT!", this.m_Driver["btnCapture"].Text);
			Assert.IsFalse((bool)this.m_Driver.Field("m_DownloadingCapture"));
		}

		[Test]
		public void WithoutOverwriteNoSkipsAFileThatIsThere()
		{
			string tmpfile = Path.Combine(this.m_Driver.Folder, this.Renamed("a.html", ".bmp"));
			// The file already at a.html's target holds plain text, so any overwrite would show in
			// its contents.
			File.WriteAllText(tmpfile, "kept");
			((CheckBox)this.m_Driver["chkOverwrite"]).Checked = false;
			// Driver answers the overwrite question with No.
			this.m_Driver.Answer = DialogResult.No;
			this.m_Driver.LoadList(this.m_Server.Url("a.html"), this.m_Server.Url("b.html"));
			string tmplog = this.m_Driver.Capture();

			Assert.AreEqual("kept", File.ReadAllText(tmpfile));
			// Only one question is asked, for a.html; b.html has no file yet and is captured.
			Assert.AreEqual(1, this.m_Driver.Messages.Count);
			StringAssert.Contains("The file already exists:", (string)this.m_Driver.Messages[0]);
			StringAssert.Contains("File already exists: " + tmpfile + " (" + this.m_Server.Url("a.html") + ")", tmplog);
			StringAssert.Contains("Captured: " + this.m_Server.Url("b.html"), tmplog);
		}
	}
}
