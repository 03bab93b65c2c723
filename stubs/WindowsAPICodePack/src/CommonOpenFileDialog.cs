// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog: the members LORBELIX calls, handed on to the
// WinForms FolderBrowserDialog (folder picker) or OpenFileDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None, Ok, Cancel }

    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
                using (var dialog = new FolderBrowserDialog())
                    return Result(dialog.ShowDialog(), dialog.SelectedPath);
            using (var dialog = new OpenFileDialog())
                return Result(dialog.ShowDialog(), dialog.FileName);
        }

        CommonFileDialogResult Result(DialogResult result, string name)
        {
            if (result != DialogResult.OK) return CommonFileDialogResult.Cancel;
            FileName = name;
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// Dispose does nothing in this stub; the library's dialog frees its native dialog here.
        /// </summary>
        public void Dispose() { }
    }
}
