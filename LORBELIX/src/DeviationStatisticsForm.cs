/*
 * Builds a small modeless window that lists six deviation statistics as rows of name and value,
 * centred on the application form when one exists.
 */
using System.Drawing;
using System.Windows.Forms;
using Common.Resources;

namespace LORBELIX
{
    /// <summary>Shows the statistics of the last deviation calculation.</summary>
    internal static class DeviationStatisticsForm
    {
        internal static void Show(float devMax, float devMin, float avgMax, float avgMin, float avgAbs, float devStd)
        {
            // Each row is a caption and its value; the window height follows the row count, 20 × 6
            // + 20 = 140 pixels.
            var rows = new object[,] { { "Maximum", devMax }, { "Minimum", devMin }, { "Average positive", avgMax },
                                { "Average negative", avgMin }, { "Average absolute", avgAbs }, { "Standard deviation", devStd } };
            var form = new Form { Text = Messages.UI_DeviationAnalysis, FormBorderStyle = FormBorderStyle.FixedToolWindow,
                                  StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(260, 20 * rows.GetLength(0) + 20) };
            for (int i = 0; i < rows.GetLength(0); i++)
            {
                form.Controls.Add(new Label { Text = (string)rows[i, 0], Location = new Point(10, 10 + 20 * i), AutoSize = true });
                // Values print with three decimals, so 1.23456 shows as 1.235, in a second column
                // at x 160.
                form.Controls.Add(new Label { Text = string.Format("{0:0.000}", rows[i, 1]), Location = new Point(160, 10 + 20 * i), AutoSize = true });
            }
            form.Show(UI.Exists ? UI.AppForm : null);
        }
    }
}
