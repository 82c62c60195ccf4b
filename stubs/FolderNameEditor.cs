// FolderNameEditor.cs: a stand-in for System.Design's FolderNameEditor, whose nested FolderBrowser
// Mono leaves unimplemented (its ShowDialog throws NotImplementedException). It holds only what
// DirBrowser (src/CaptureIt/CaptureItLib.cs) calls, and shows Windows Forms' own FolderBrowserDialog.
// CaptureIt.csproj builds it in place of System.Design outside Windows.
using System;

namespace System.Windows.Forms.Design
{
	public class FolderNameEditor
	{
		protected enum FolderBrowserFolder
		{
			MyComputer = 17
		}

		protected sealed class FolderBrowser
		{
			private FolderBrowserDialog m_Dialog = new FolderBrowserDialog();

			public string Description
			{
				set { this.m_Dialog.Description = value; }
			}

			public FolderBrowserFolder StartLocation
			{
				set { this.m_Dialog.RootFolder = (Environment.SpecialFolder)value; }
			}

			public string DirectoryPath
			{
				get { return this.m_Dialog.SelectedPath; }
			}

			public DialogResult ShowDialog()
			{
				return this.m_Dialog.ShowDialog();
			}

			public DialogResult ShowDialog(IWin32Window owner)
			{
				return this.m_Dialog.ShowDialog(owner);
			}
		}
	}
}
