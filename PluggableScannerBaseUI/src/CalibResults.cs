/*
 * Shows a scanner's calibration quality in a modal dialog. The figures come from a fresh
 * Calibrator run or, when none is given, from the values the scanner stores. The text label lists
 * the errors and coverage, and adds range and discard lines only for a fresh run. The panel below
 * shows whichever coverage images exist on disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common.Resources;
using CommonUI;
using PluggableScannerBase;

namespace PluggableScannerBaseUI
{
    /// <summary>The results of a scanner calibration: its errors, range and coverage, with the coverage images.</summary>
    public class CalibResults : IconnedForm
    {
        private readonly Label labelResults = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(8) };
        private readonly FlowLayoutPanel panelCoverage = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Button buttonOK = new Button { DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

        public CalibResults()
        {
            Text = Properties.Resources.CalibrationResults;
            buttonOK.Text = Properties.Resources.OK;
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            // The fill panel is added first, so the top label and bottom button, added later, dock
            // first and the panel takes the space left over.
            Controls.Add(panelCoverage);
            Controls.Add(labelResults);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
        }

        /// <summary>Shows the results of a calibration of the scanner; without results, those the scanner keeps.</summary>
        public DialogResult ShowDialog(IWin32Window owner, Scanner scanner, Calibrator results)
        {
            // Each value comes from the results when they are given, otherwise from the scanner.
            float error = results != null ? results.averageReprojectionError : scanner.averageReprojectionError;
            float deviation = results != null ? results.standardDeviation : scanner.standardDeviation;
            float coverage = results != null ? results.coverage : scanner.coverage;
            string nl = Environment.NewLine;
            // The reprojection error is multiplied by 1000 before the micrometer unit, so 0.0125
            // prints as 12.500; the deviation prints unscaled with one decimal.
            string text = String.Format("{0}:  {1}{2}", Messages.Calibration_ReprojectionError, (error * 1000f).ToString(".000"), Messages.Unit_Micrometer) + nl
                + String.Format("{0}:  ± {1}{2}", Messages.Calibration_ErrorDeviation, deviation.ToString(".0"), Messages.Unit_Micrometer) + nl;
            if (results != null)
            {
                // These lines appear only for a fresh run. The ZNear and ZFar messages are
                // themselves format strings that take the value and the unit.
                text += String.Format("{0}:  {1}{2}", Messages.Calibration_ExpectedPTPDistance, results.ppDistance.ToString("0.000"), Messages.Unit_Millimeter) + nl
                    + String.Format("{0}:  {1}{2}", Messages.Calibration_DisparityError, results.disparityError.ToString("0.000"), Messages.Unit_Millimeter) + nl
                    + String.Format(Messages.Calibration_ZNear, results.zNear.ToString(".0"), Messages.Unit_Millimeter) + nl
                    + String.Format(Messages.Calibration_ZFar, results.zFar.ToString(".0"), Messages.Unit_Millimeter) + nl
                    + String.Format("{0}:  {1}", Messages.Calibration_NumDiscardedImages, results.Discarded().Length) + nl;
            }
            // Coverage prints with at least two integer digits, so 7.4 shows as 07.4.
            labelResults.Text = text + String.Format(Messages.Calibration_SpaceCoverage, coverage.ToString("00.0"));

            // Cleared first, so showing the dialog again does not stack older images.
            panelCoverage.Controls.Clear();
            foreach (string file in new[] { scanner.coverageXY1FullName, scanner.coverageXY2FullName, scanner.coverageZFullName })
            {
                // Missing coverage files are skipped, so anywhere from zero to three images
                // appear.
                if (!File.Exists(file)) continue;
                // Read into memory, so the file stays free for the next calibration.
                var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
                panelCoverage.Controls.Add(new PictureBox { Image = image, Size = new Size(200, 200), SizeMode = PictureBoxSizeMode.Zoom });
            }
            // Shows the dialog modally through the base overload once the text and images are set.
            return ShowDialog(owner);
        }
    }
}
