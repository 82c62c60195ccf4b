using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace CaptureIt.Tests
{
	/// <summary>
	/// Drives frmMain as Main starts it: the window shown, its controls found by their names,
	/// their events raised as a user's input raises them, and each message box answered.
	/// </summary>
	public class Driver
	{
		private frmMain m_Form;
		private ArrayList m_Messages = new ArrayList();
		private DialogResult m_Answer = DialogResult.OK;
		private System.Windows.Forms.Timer m_Watcher = new System.Windows.Forms.Timer();
		private string m_Folder;

		public Driver()
		{
			this.m_Folder = Path.Combine(Path.GetTempPath(), "CaptureIt-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.m_Folder);
			this.m_Form = new frmMain();
			this.m_Form.Show();
			Application.DoEvents();
			this.m_Watcher.Interval = 50;
			this.m_Watcher.Tick += new EventHandler(this.Watcher_Tick);
			this.m_Watcher.Start();
		}

		public frmMain Form
		{
			get { return this.m_Form; }
		}
		/// <summary>
		/// A folder of this test's own, removed by Close.
		/// </summary>
		public string Folder
		{
			get { return this.m_Folder; }
		}
		/// <summary>
		/// The texts of the message boxes shown so far.
		/// </summary>
		public ArrayList Messages
		{
			get { return this.m_Messages; }
		}
		/// <summary>
		/// The button that answers the message boxes.
		/// </summary>
		public DialogResult Answer
		{
			set { this.m_Answer = value; }
		}

		public Control this[string Name]
		{
			get { return this.m_Form.Controls.Find(Name, true)[0]; }
		}

		public object Field(string Name)
		{
			return typeof(frmMain).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.m_Form);
		}

		public static void Raise(Control Target, string Method, EventArgs e)
		{
			Target.GetType().GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance, null,
				new Type[] { e.GetType() }, null).Invoke(Target, new object[] { e });
		}

		/// <summary>
		/// Loads a URL list file of these lines, as Browse does once a file is picked.
		/// </summary>
		public void LoadList(params string[] Lines)
		{
			string tmpfile = Path.Combine(this.m_Folder, "urls.txt");
			File.WriteAllLines(tmpfile, Lines);
			this["txtURLList"].Text = "";
			this["txtURLList"].Text = tmpfile;
		}

		/// <summary>
		/// Double-clicks a row of the list, which previews it.
		/// </summary>
		public void Preview(int Row)
		{
			((ListBox)this["lstURLs"]).SelectedIndex = Row;
			Raise(this["lstURLs"], "OnDoubleClick", EventArgs.Empty);
		}

		/// <summary>
		/// Clicks Capture and gives back the lines that the capture added to Log.txt.
		/// </summary>
		public string Capture()
		{
			string tmplog = Path.Combine(Application.StartupPath, "Log.txt");
			long tmpstart = File.Exists(tmplog) ? new FileInfo(tmplog).Length : 0;
			((Button)this["btnCapture"]).PerformClick();
			using(FileStream tmpstream = File.OpenRead(tmplog))
			{
				tmpstream.Seek(tmpstart, SeekOrigin.Begin);
				return new StreamReader(tmpstream).ReadToEnd();
			}
		}

		/// <summary>
		/// Runs the action once, after the given time, from the message loop.
		/// </summary>
		public static void After(int Milliseconds, EventHandler Action)
		{
			System.Windows.Forms.Timer tmptimer = new System.Windows.Forms.Timer();
			tmptimer.Interval = Milliseconds;
			tmptimer.Tick += delegate(object sender, EventArgs e)
			{
				tmptimer.Stop();
				Action(sender, e);
			};
			tmptimer.Start();
		}

		private void Watcher_Tick(object sender, EventArgs e)
		{
			foreach(Form tmpform in new ArrayList(Application.OpenForms))
			{
				if(tmpform.GetType().Name != "MessageBoxForm")
					continue;
				this.m_Messages.Add(tmpform.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tmpform));
				foreach(Button tmpbutton in (Button[])tmpform.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tmpform))
				{
					if(tmpbutton != null && tmpbutton.Text == this.m_Answer.ToString())
						tmpbutton.PerformClick();
				}
			}
		}

		public void Close()
		{
			this.m_Watcher.Stop();
			this.m_Form.Close();
			this.m_Form.Dispose();
			Directory.Delete(this.m_Folder, true);
		}
	}

	/// <summary>
	/// Serves test pages on 127.0.0.1: missing.html is not found, slow.html answers after five
	/// seconds, and any other path is a white page with a red block.
	/// </summary>
	public class PageServer
	{
		public const string Page = "<html><body style=\"margin:0;background:#fff\"><div style=\"width:300px;height:200px;background:#c00\"></div>Capture</body></html>";
		private TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);

		public PageServer()
		{
			this.m_Listener.Start();
			Thread tmpthread = new Thread(new ThreadStart(this.Run));
			tmpthread.IsBackground = true;
			tmpthread.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)this.m_Listener.LocalEndpoint).Port; }
		}

		public string Url(string Path)
		{
			return "http://127.0.0.1:" + this.Port.ToString() + "/" + Path;
		}

		private void Run()
		{
			while(true)
			{
				TcpClient tmpclient;
				try
				{
					tmpclient = this.m_Listener.AcceptTcpClient();
				}
				catch
				{
					return;
				}
				Thread tmpthread = new Thread(new ParameterizedThreadStart(this.Serve));
				tmpthread.IsBackground = true;
				tmpthread.Start(tmpclient);
			}
		}

		private void Serve(object Client)
		{
			using(TcpClient tmpclient = (TcpClient)Client)
			{
				try
				{
					NetworkStream tmpstream = tmpclient.GetStream();
					StreamReader tmpreader = new StreamReader(tmpstream);
					string tmppath = tmpreader.ReadLine().Split(' ')[1];
					while(tmpreader.ReadLine() != "") {}
					if(tmppath == "/slow.html")
						Thread.Sleep(5000);
					string tmpstatus = (tmppath == "/missing.html") ? "404 Not Found" : "200 OK";
					byte[] tmpbody = Encoding.ASCII.GetBytes(Page);
					byte[] tmphead = Encoding.ASCII.GetBytes("HTTP/1.1 " + tmpstatus + "\r\nContent-Type: text/html\r\nContent-Length: " +
						tmpbody.Length.ToString() + "\r\nConnection: close\r\n\r\n");
					tmpstream.Write(tmphead, 0, tmphead.Length);
					tmpstream.Write(tmpbody, 0, tmpbody.Length);
				}
				catch(IOException) {}
			}
		}

		public void Stop()
		{
			this.m_Listener.Stop();
		}
	}

	/// <summary>
	/// A fixture of tests through frmMain: the page server for the fixture, a new main window
	/// for each test.
	/// </summary>
	public abstract class DriverFixture
	{
		protected PageServer m_Server;
		protected Driver m_Driver;

		[TestFixtureSetUp]
		public void StartServer()
		{
			this.m_Server = new PageServer();
		}

		[TestFixtureTearDown]
		public void StopServer()
		{
			this.m_Server.Stop();
		}

		[SetUp]
		public virtual void Start()
		{
			this.m_Driver = new Driver();
		}

		[TearDown]
		public void Close()
		{
			this.m_Driver.Close();
		}
	}
}
