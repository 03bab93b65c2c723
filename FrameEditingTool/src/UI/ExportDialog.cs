/*
 * Builds a fixed dialog with two drop-down lists whose selected indexes are the stored detail and
 * smoothing settings, clamped into the three entries each offers. OK copies both indexes back to
 * the settings before the dialog closes; Cancel, Esc or closing the window leaves them as they
 * were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FrameEditingTool.UI
{
    /// <summary>
    /// Asks for the export's detail level and smoothing (Export_DetailLevel, Export_Smoothing) before a
    /// point cloud export; OK stores them in the settings.
    /// </summary>
    public class ExportDialog : Form
    {
        private readonly ComboBox comboBoxDetail = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Width = 120 };
        private readonly ComboBox comboBoxSmoothing = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 42), Width = 120 };

        /// <param name="toProject">True when the point cloud goes into the frame sequence's export folder.</param>
        public ExportDialog(bool toProject)
        {
            Text = toProject ? "Export Point Cloud to the Project" : "Export Point Cloud";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(236, 112);

            // The item order is the stored value: High is 0 and Low is 2.
            comboBoxDetail.Items.AddRange(new object[] { "High", "Standard", "Low" });
            // Clamped into 0..2, so a stored 5 selects Low and -1 selects High instead of
            // throwing.
            comboBoxDetail.SelectedIndex = Math.Max(0, Math.Min(2, Properties.Settings.Default.Export_DetailLevel));
            comboBoxSmoothing.Items.AddRange(new object[] { "None", "Light", "Strong" });
            comboBoxSmoothing.SelectedIndex = Math.Max(0, Math.Min(2, Properties.Settings.Default.Export_Smoothing));

            // The buttons' DialogResult closes the dialog and becomes the ShowDialog result; the
            // Click handler runs before ShowDialog returns.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(64, 78) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(148, 78) };
            ok.Click += (s, e) =>
            {
                Properties.Settings.Default.Export_DetailLevel = comboBoxDetail.SelectedIndex;
                Properties.Settings.Default.Export_Smoothing = comboBoxSmoothing.SelectedIndex;
            };
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] {
                new Label { Text = "Detail", Location = new Point(12, 15), AutoSize = true }, comboBoxDetail,
                new Label { Text = "Smoothing", Location = new Point(12, 45), AutoSize = true }, comboBoxSmoothing,
                ok, cancel });
        }
    }
}
