/*
 * Shows a modal one-line text prompt, owned by the application form when it exists, and returns
 * what was typed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LORBELIX
{
    /// <summary>A small dialog that asks for one line of text.</summary>
    internal static class TextInput
    {
        /// <summary>Returns the text entered, or null when the dialog is cancelled.</summary>
        internal static string Popup(string caption, string prompt, string defaultText)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent,
                                         MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, ClientSize = new Size(360, 110) })
            {
                var label = new Label { Text = prompt, Location = new Point(10, 10), Size = new Size(340, 30) };
                var text = new TextBox { Text = defaultText, Location = new Point(10, 45), Size = new Size(340, 20) };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 75) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 75) };
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                // Enter presses OK and Escape presses Cancel; closing the window also counts as
                // not OK.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // The text is read before the using block disposes the form; an accepted empty box
                // returns an empty string, not null.
                return form.ShowDialog(UI.Exists ? UI.AppForm : null) == DialogResult.OK ? text.Text : null;
            }
        }
    }
}
