/*
 * Tests frmMain's own behaviour through Driver: the start state, loading the URL list, previewing
 * pages into the imvPreview viewer, aborting or closing during a download, cancelling a capture,
 * and checking the option fields. Each test gets a new window from DriverFixture and shares the
 * fixture's page server. slow.html answers only after five seconds, which gives the tests a
 * download to interrupt. Work that must happen while a modal call blocks, such as answering the
 * viewer window or clicking Cancel, is queued beforehand with Driver.After and runs from the
 * message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;
using Taltarix.Win32;

namespace CaptureIt.Tests
{
	[TestFixture]
	public class MainWindowTests : DriverFixture
	{
		/// <summary>
		/// This is the preview's back colour while the logo shows. It is compared as ARGB because
		/// Color equality also compares names.
		/// </summary>
		private static readonly Color Grey = Color.FromArgb(212, 208, 199);

		/// <summary>
		/// The main window's preview viewer, found by its control name.
		/// </summary>
		private ImageViewer Preview
		{
			get { return (ImageViewer)this.m_Driver["imvPreview"]; }
		}

		[Test]
		public void StartShowsTitleTabsAndLogo()
		{
			TabControl tmptabs = (TabControl)this.m_Driver["tabMain"];

			Assert.AreEqual("Capture It [DEMO]", this.m_Driver.Form.Text);
			Assert.AreEqual(new string[] { "Home", "Output", "About" },
				new string[] { tmptabs.TabPages[0].Text, tmptabs.TabPages[1].Text, tmptabs.TabPages[2].Text });
			// AreSame checks that the preview shows the very instance held in the form's
			// m_LogoImage field.
			Assert.AreSame(this.m_Driver.Field("m_LogoImage"), this.Preview.Image);
			Assert.AreEqual(Grey.ToArgb(), this.Preview.BackColor.ToArgb());
		}

		[Test]
		public void UrlListLoadsOneRowALineAndOnlyThreeInTheDemo()
		{
			ListBox tmplist = (ListBox)this.m_Driver["lstURLs"];

			this.m_Driver.LoadList("http://a.example/", "http://b.example/");
			Assert.AreEqual(2, tmplist.Items.Count);
			Assert.AreEqual("http://b.example/", tmplist.Items[1]);
			Assert.IsTrue(this.m_Driver["btnCapture"].Enabled);
			Assert.AreEqual(0, this.m_Driver.Messages.Count);

			// In the demo, a list of four lines loads only its first three rows and shows a
			// message saying so.
			this.m_Driver.LoadList("http://a.example/", "http://b.example/", "http://c.example/", "http://d.example/");
			Assert.AreEqual(3, tmplist.Items.Count);
			StringAssert.Contains("Only the first three (3) links", (string)this.m_Driver.Messages[0]);

			// An empty list clears the rows and disables Capture.
			this.m_Driver.LoadList();
			Assert.AreEqual(0, tmplist.Items.Count);
			Assert.IsFalse(this.m_Driver["btnCapture"].Enabled, "an empty list can be captured");
		}

		[Test]
		public void PreviewDrawsThePageAtTheWebSizeOnWhite()
		{
			((CheckBox)this.m_Driver["chkWebAutoAdjust"]).Checked = false;
			// With auto-adjust off, the page is drawn at the web size of 800 x 600, larger than
			// the viewer, so both bars show.
			this.m_Driver.LoadList(this.m_Server.Url("a.html"));
			this.m_Driver.Preview(0);

			Assert.AreEqual(new Size(800, 600), this.Preview.Image.Size);
			// Pixel (10, 10) lies inside the 300 x 200 block at the top left of PageServer.Page,
			// whose CSS colour #c00 is 204, 0, 0.
			Assert.AreEqual(Color.FromArgb(204, 0, 0).ToArgb(), ((Bitmap)this.Preview.Image).GetPixel(10, 10).ToArgb());
			// Once a page shows, the preview's back colour is white.
			Assert.AreEqual(Color.White.ToArgb(), this.Preview.BackColor.ToArgb());
			Assert.IsTrue(this.Preview.HScrollBar && this.Preview.VScrollBar);
		}

		[Test]
		public void PreviewOfAMissingPageSaysSoAndBringsTheLogoBack()
		{
			// A file URL to a path that does not exist fails without any server.
			this.m_Driver.LoadList("file:///nonexistent/page.html");
			this.m_Driver.Preview(0);

			// Exactly one message box appears, with this text, and both the preview and the Browse
			// button return to their idle state.
			Assert.AreEqual(new object[] { "The location you requested could not be found." }, this.m_Driver.Messages.ToArray());
			Assert.AreSame(this.m_Driver.Field("m_LogoImage"), this.Preview.Image);
			Assert.AreEqual(Grey.ToArgb(), this.Preview.BackColor.ToArgb());
			Assert.IsTrue(this.m_Driver["btnBrowse"].Enabled);
		}

		[Test]
		public void PreviewOpensFullSizeInTheViewerAndTheLogoDoesNot()
		{
			string tmptitle = null;
			Image tmpimage = null;
			// Runs from the message loop while the viewer window is open. It records the window's
			// title and image, then double-clicks the viewer, which must close the window.
			EventHandler tmpwatch = delegate
			{
				foreach(Form tmpform in Application.OpenForms)
				{
					if(tmpform is frmViewer)
					{
						ImageViewer tmpviewer = (ImageViewer)tmpform.Controls[0];
						tmptitle = tmpform.Text;
						tmpimage = tmpviewer.Image;
						Driver.Raise(tmpviewer, "OnDoubleClick", EventArgs.Empty);
						return;
					}
				}
			};

			// With only the logo showing, a double-click opens nothing, so tmpwatch finds no
			// viewer and tmptitle stays null.
			Driver.After(200, tmpwatch);
			Driver.Raise(this.Preview, "OnDoubleClick", EventArgs.Empty);
			Assert.IsNull(tmptitle, "the logo opened the viewer");

			this.m_Driver.LoadList(this.m_Server.Url("a.html"));
			this.m_Driver.Preview(0);
			// A new timer is queued because After's timer stops after it fires once.
			Driver.After(200, tmpwatch);
			Driver.Raise(this.Preview, "OnDoubleClick", EventArgs.Empty);
			Assert.AreEqual("Picture Preview", tmptitle);
			// The viewer window shows the same image instance as the preview.
			Assert.AreSame(this.Preview.Image, tmpimage);
			foreach(Form tmpform in Application.OpenForms)
				Assert.IsFalse(tmpform is frmViewer, "a double-click did not close the viewer");
		}

		[Test]
		public void AbortEndsAPreviewSilently()
		{
			this.m_Driver.LoadList(this.m_Server.Url("slow.html"));
			bool tmpdownloading = false;
			// Half a second into the five-second slow page, the download is still under way. The
			// abort link is clicked from the message loop while Preview blocks.
			Driver.After(500, delegate
			{
				tmpdownloading = CaptureItLib.IsDownloading();
				Driver.Raise(this.m_Driver["lnkAbort"], "OnLinkClicked",
					new LinkLabelLinkClickedEventArgs(((LinkLabel)this.m_Driver["lnkAbort"]).Links[0]));
			});
			DateTime tmpstart = DateTime.Now;
			this.m_Driver.Preview(0);

			Assert.IsTrue(tmpdownloading);
			// Finishing in under four seconds shows that the abort ended the wait before the
			// server answered.
			Assert.Less((DateTime.Now - tmpstart).TotalSeconds, 4);
			Assert.AreSame(this.m_Driver.Field("m_LogoImage"), this.Preview.Image);
			// An abort shows no message box, leaves the logo in place and disables the abort link
			// again.
			Assert.AreEqual(0, this.m_Driver.Messages.Count);
			Assert.IsFalse(this.m_Driver["lnkAbort"].Enabled);
		}

		[Test]
		public void ClosingWhileDownloadingIsRefusedAndStopsIt()
		{
			this.m_Driver.LoadList(this.m_Server.Url("slow.html"));
			// Close is requested mid-download. The form must stay open and undisposed, and the
			// preview falls back to the logo.
			Driver.After(500, delegate { this.m_Driver.Form.Close(); });
			this.m_Driver.Preview(0);

			Assert.IsTrue(this.m_Driver.Form.Visible);
			Assert.IsFalse(this.m_Driver.Form.IsDisposed);
			Assert.AreSame(this.m_Driver.Field("m_LogoImage"), this.Preview.Image);
		}

		[Test]
		public void CancelStopsACaptureAtTheNextPage()
		{
			this.m_Driver["txtSavePath"].Text = this.m_Driver.Folder;
			// slow.html keeps the capture busy long enough to click the button, which reads Cancel
			// during a run; a.html is then never captured.
			this.m_Driver.LoadList(this.m_Server.Url("slow.html"), this.m_Server.Url("a.html"));
			Driver.After(500, delegate
			{
				Assert.AreEqual("Cancel", this.m_Driver["btnCapture"].Text);
				((Button)this.m_Driver["btnCapture"]).PerformClick();
			});
			string tmplog = this.m_Driver.Capture();

			StringAssert.Contains("Capture stopped at user request.", tmplog);
			StringAssert.DoesNotContain("Captured:", tmplog);
			Assert.AreEqual(">> CAPTURE IT!", this.m_Driver["btnCapture"].Text);
		}

		[Test]
		public void CompressionIsOnlyForJpeg()
		{
			ComboBox tmpformat = (ComboBox)this.m_Driver["cmbImageFormat"];
			// Only index 1, the JPEG entry, enables the compression track bar and its label.
			for(int i = 0; i < tmpformat.Items.Count; i++)
			{
				tmpformat.SelectedIndex = i;
				Assert.AreEqual(i == 1, this.m_Driver["tkbCompression"].Enabled, (string)tmpformat.Items[i]);
				Assert.AreEqual(i == 1, this.m_Driver["lblFull"].Enabled);
			}
		}

		[Test]
		public void WebSizeIsCheckedOnLeavingAndHasADefault()
		{
			Control tmpwidth = this.m_Driver["txtWebWidth"];
			Control tmpheight = this.m_Driver["txtWebHeight"];

			// Leaving a field checks it. A negative width becomes 0, a height over the primary
			// screen's height is cut down to that height, and text that is not a number becomes 0.
			// The three checks show two message boxes between them.
			tmpwidth.Text = "-5";
			Driver.Raise(tmpwidth, "OnLeave", EventArgs.Empty);
			Assert.AreEqual("0", tmpwidth.Text);
			tmpheight.Text = "99999";
			Driver.Raise(tmpheight, "OnLeave", EventArgs.Empty);
			Assert.AreEqual(Screen.PrimaryScreen.Bounds.Height.ToString(), tmpheight.Text);
			tmpheight.Text = "abc";
			Driver.Raise(tmpheight, "OnLeave", EventArgs.Empty);
			Assert.AreEqual("0", tmpheight.Text);
			Assert.AreEqual(2, this.m_Driver.Messages.Count);

			((TabControl)this.m_Driver["tabMain"]).SelectedIndex = 1;
			((Button)this.m_Driver["btnWebDefSize"]).PerformClick();
			// The default web size button puts back 800 x 600.
			Assert.AreEqual("800", tmpwidth.Text);
			Assert.AreEqual("600", tmpheight.Text);
		}

		[Test]
		public void ThumbnailSizeDefaultPutsBackEightyBySixty()
		{
			((TabControl)this.m_Driver["tabMain"]).SelectedIndex = 1;
			((CheckBox)this.m_Driver["chkThumbnails"]).Checked = true;
			this.m_Driver["txtThumbWidth"].Text = "200";
			this.m_Driver["txtThumbHeight"].Text = "150";
			((Button)this.m_Driver["btnThumbSize"]).PerformClick();

			Assert.AreEqual("80", this.m_Driver["txtThumbWidth"].Text);
			Assert.AreEqual("60", this.m_Driver["txtThumbHeight"].Text);
		}

		[Test]
		public void PathsAreMadeFullAndTheSubFolderHasADefault()
		{
			Control tmpsave = this.m_Driver["txtSavePath"];
			Control tmpsub = this.m_Driver["txtThumbSubFolder"];

			// The save path starts as the working directory with a trailing slash. On leaving the
			// field, "x/../y" is resolved to a full path and the slash is added.
			Assert.AreEqual(Environment.CurrentDirectory + "/", tmpsave.Text);
			tmpsave.Text = this.m_Driver.Folder + "/x/../y";
			Driver.Raise(tmpsave, "OnLeave", EventArgs.Empty);
			Assert.AreEqual(this.m_Driver.Folder + "/y/", tmpsave.Text);

			((TabControl)this.m_Driver["tabMain"]).SelectedIndex = 1;
			((CheckBox)this.m_Driver["chkThumbnails"]).Checked = true;
			Assert.IsTrue(this.m_Driver["btnThumbSubFolder"].Enabled);
			tmpsub.Text = "other";
			((Button)this.m_Driver["btnThumbSubFolder"]).PerformClick();
			// With thumbnails on, the sub folder button replaces the typed text with a path under
			// the working directory that starts with "Thumbs".
			StringAssert.StartsWith(Environment.CurrentDirectory + "/Thumbs", tmpsub.Text);
		}

		[Test]
		public void AboutLinksIgnoreABrowserThatFailsToStart()
		{
			string tmppath = Environment.GetEnvironmentVariable("PATH");
			// With PATH set to the empty test folder, no browser can be found, so starting one
			// fails, and the window must stay open.
			Environment.SetEnvironmentVariable("PATH", this.m_Driver.Folder);
			((TabControl)this.m_Driver["tabMain"]).SelectedIndex = 2;
			try
			{
				((Button)this.m_Driver["btnLogo"]).PerformClick();
				Driver.Raise(this.m_Driver["linkHome"], "OnLinkClicked",
					new LinkLabelLinkClickedEventArgs(((LinkLabel)this.m_Driver["linkHome"]).Links[0]));
			}
			finally
			{
				// PATH is restored in finally so that later tests see the real value even if a
				// click throws.
				Environment.SetEnvironmentVariable("PATH", tmppath);
			}
			Assert.IsTrue(this.m_Driver.Form.Visible);
		}
	}
}
