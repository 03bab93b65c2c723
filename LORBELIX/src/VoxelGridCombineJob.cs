/*
 * Combines the given scan groups into one through Combine.VoxelGridCombinePerform, as an abortable
 * job that first validates its inputs.
 */
#region

using System.Collections.Generic;
using System.Threading;
using Common;

#endregion

namespace LORBELIX
{
    internal class VoxelGridCombineJob : JobBase
    {
        #region Fields

        internal List<string> groupIDs;

        #endregion

        #region Constructors

        internal VoxelGridCombineJob(List<string> _groupIDs)
        {
            groupIDs = _groupIDs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reports abort support, unlike ImportJob and ZipJob, which return false.
        /// </summary>
        public override bool abortSupport()
        {
            return true;
        }

        public override bool process()
        {
            // valid input check
            ScanGroup primLrValidationTestOne = null;
            // Each ID must be non-empty and name a group that Project.getGroup finds with at least
            // one scan; the first failure ends the job.
            foreach (string sourceID in groupIDs)
            {
                if (string.IsNullOrEmpty(sourceID))
                {
                    return Report.Error(Common.Resources.Errors.UI_CombineInvalidInputParameters);
                }

                ScanGroup srcG = Project.getGroup(sourceID);
                primLrValidationTestOne = srcG;
                if (srcG == null || srcG.NumScans == 0)
                {
                    return Report.Error(Common.Resources.Errors.UI_CombineInvalidInputParameters);
                }
            }

            // Progress text is shown only once all groups pass the check.
            ui.setText(Common.Resources.Messages.UI_CombiningScans);

            // Start combine
            if (!Combine.VoxelGridCombinePerform(groupIDs))
            {
                return Report.Error(Common.Resources.Errors.UI_CombineFailed);
            }

            // Since the UI and project is refreshed when the combined scan is instantly loaded. Sleep slightly so that the thread
            // for 3D viewer has properly finished rendering.
            Thread.Sleep(100);

            return true;
        }

        #endregion
    }
}
