using System.Drawing;
using System.Windows.Forms;

namespace LORBELIX
{
    /// <summary>
    /// A notification that pops up above the status bar and closes itself after a few seconds or
    /// when clicked. A new message replaces the one shown.
    /// </summary>
    internal class StatusMessageDialog : Form
    {
        private static StatusMessageDialog current;
        private readonly Timer timer = new Timer { Interval = 5000 };

        private StatusMessageDialog(string message)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = SystemColors.Info;
            var label = new Label { Text = message, AutoSize = true, MaximumSize = new Size(500, 0), Padding = new Padding(8), ForeColor = SystemColors.InfoText };
            Controls.Add(label);
            ClientSize = label.PreferredSize;
            label.Click += (s, e) => Close();
            timer.Tick += (s, e) => Close();
        }

        /// <summary>Shows the message with its lower left corner at the given screen point.</summary>
        internal static void ShowMessage(Point screenPoint, string message)
        {
            if (current != null && !current.IsDisposed) current.Close();
            current = new StatusMessageDialog(message);
            current.Location = new Point(screenPoint.X, screenPoint.Y - current.Height);
            current.Show();
            current.timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timer.Dispose();
            base.OnFormClosed(e);
        }
    }
}
