using System;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;
using Taltarix.Win32;

namespace CaptureIt.Tests
{
	[TestFixture]
	public class MainWindowTests
	{
		private static readonly Color Grey = Color.FromArgb(212, 208, 199);
		private Driver m_Driver;

		[SetUp]
		public void Start()
		{
			this.m_Driver = new Driver();
		}

		[TearDown]
		public void Close()
		{
			this.m_Driver.Close();
		}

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
			Assert.AreSame(this.m_Driver.Field("m_LogoImage"), this.Preview.Image);
			Assert.AreEqual(Grey.ToArgb(), this.Preview.BackColor.ToArgb());
		}
	}
}
