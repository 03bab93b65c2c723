using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace FrameEditingTool.UI
{
    /// <summary>
    /// Runs a piece of work behind a modal dialog that says what is being done, and closes itself when
    /// the work ends. The work runs on the window's thread once the dialog and its text and bar are drawn, since it changes the
    /// window's controls and shows message boxes. An exception from the work is thrown again to the caller.
    /// </summary>
    public class ProgressDialog : Form
    {
        private readonly Action mWork;
        private Exception mError;

        private ProgressDialog(string title, string text, Action work)
        {
            mWork = work;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 76);
            Controls.Add(new Label { Text = text, Location = new Point(12, 12), AutoSize = true });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 40), Size = new Size(296, 20) });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();
            foreach (Control control in Controls) control.Update();
            BeginInvoke((MethodInvoker)delegate
            {
                try { mWork(); }
                catch (Exception ex) { mError = ex; }
                Close();
            });
        }

        public static void Show(string title, string text, Action work)
        {
            Exception error;
            using (var dialog = new ProgressDialog(title, text, work))
            {
                dialog.ShowDialog();
                error = dialog.mError;
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
