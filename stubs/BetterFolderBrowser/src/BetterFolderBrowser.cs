// Stand-in for WK.Libraries.BetterFolderBrowserNS.BetterFolderBrowser: the members FrameEditingTool calls,
// handed on to the WinForms FolderBrowserDialog.
using System;
using System.Windows.Forms;

namespace WK.Libraries.BetterFolderBrowserNS
{
    public class BetterFolderBrowser : IDisposable
    {
        /// <summary>
        /// This stub shows the classic WinForms folder tree, not the Explorer-style picker of the
        /// real BetterFolderBrowser.
        /// </summary>
        readonly FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = true };

        public string Title { get { return dialog.Description; } set { dialog.Description = value; } }

        public string SelectedPath { get { return dialog.SelectedPath; } set { dialog.SelectedPath = value; } }

        public DialogResult ShowDialog() { return dialog.ShowDialog(); }

        public void Dispose() { dialog.Dispose(); }
    }
}
