/*
 * Runs a zip create or extract as a job, showing per-item progress from the Zip callback in a
 * continuous bar. Callers set the archive file, directory and operation through SetParameters
 * before process runs. Without that call the operation stays Unknown and process reports invalid
 * input.
 */
using Common;
using PluggableScannerBase;

#region

using System.Windows.Forms;

#endregion

namespace LORBELIX
{
    /// <summary>
    ///     Job class for zip operations
    /// </summary>
    internal class ZipJob : JobBase
    {
        #region Enums

        internal enum Operation
        {
            Create,
            Extract,
            Unknown
        }

        #endregion

        private string FileName;
        private string DirectoryName;

        public override bool abortSupport()
        {
            return false;
        }

        /// <summary>
        /// Passing null for file or directory, or Operation.Unknown, makes process report invalid
        /// input.
        /// </summary>
        internal void SetParameters(string file, string directory, Operation op)
        {
            FileName = file;
            DirectoryName = directory;
            ProcessingOperation = op;
        }

        public override bool process()
        {
            if (ProcessingOperation == Operation.Unknown
                || FileName == null
                || DirectoryName == null)
            {
                return Report.Error(Common.Resources.Errors.InvalidInput);
            }

            // progressbarstyle
            ui.setProgressStyle(ProgressBarStyle.Continuous);

            // Only Extract can reach the false branch, since Unknown was rejected above.
            bool _return = ProcessingOperation == Operation.Create ? Create() : Extract();

            // The bar returns to marquee style whether the operation succeeded or not.
            ui.setProgressStyle(ProgressBarStyle.Marquee);

            return _return;
        }

        private bool Create()
        {
            return Zip.Create(FileName, DirectoryName, UpdateUI);
        }

        private bool Extract()
        {
            return Zip.Extract(FileName,
                                        DirectoryName,
                                        UpdateUI);
        }

        /// <summary>
        /// Zip calls this with a 0-based index: the bar runs from 0 to total - 1, so with total 10
        /// the tenth item (index 9) fills it.
        /// </summary>
        private void UpdateUI(string str, int index, int total)
        {
            // progress status
            ui.setText(str);

            // set bar
            ui.setProgressLimits(0, total - 1);
            ui.setProgressValue(index);
        }

        #region Fields

        private Operation ProcessingOperation = Operation.Unknown;

        #endregion
    }
}
