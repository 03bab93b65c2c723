/*
 * Stitches several source groups into one mesh and puts it in a target group. A fresh temp group
 * gets a new RAW scan marked as a stitch result. The sources are combined into that scan's mesh
 * file, and the temp group is moved into the target. The target is then loaded, has texture
 * applied to its holes, and is saved and unloaded.
 */
using System.Collections.Generic;

using Common;

namespace LORBELIX
{
    internal class StitchJob : JobBase
    {
        internal List<string> sourceIDs;
        internal string targetID;

        internal StitchJob(List<string> _sourceIDs, string _targetID)
        {
            sourceIDs = _sourceIDs;
            targetID = _targetID;
            MakePriority();
        }

        public override bool process()
        {
            ui.setText(Common.Resources.Messages.UI_Finalizing_Scans_Text);

            // Every source must name an existing group with scans before anything is changed.
            foreach (var id in sourceIDs)
            {
                if (string.IsNullOrEmpty(id))
                {
                    return Report.Error(Common.Resources.Errors.StitchingIncorrectParameters);
                }
                var group = Project.getGroup(id);
                if (group == null || group.NumScans == 0)
                {
                    return Report.Error(Common.Resources.Errors.StitchingIncorrectParameters);
                }
            }

            if (string.IsNullOrEmpty(targetID))
            {
                return Report.Error(Common.Resources.Errors.StitchingIncorrectParameters);
            }

            var targetGroup = Project.getGroup(targetID);
            if (targetGroup == null)
            {
                return Report.Error(Common.Resources.Errors.StitchingIncorrectParameters);
            }

            // The temp group is cleared first, so nothing from an earlier stitch ends up in the
            // result.
            Project.clearTempGroup();
            var tempGroup = Project.tempGroup();

            // Create a new scan in the temp group -- this becomes the "stitched" target
            var newScan = tempGroup.Add();
            newScan.source = PluggableScannerBase.Scan.SourceType.STITCH;
            newScan.type3D3File = Common.Utility.Type3D3Files.RAW;
            // The temp group is saved before combining, so the new scan's mesh path exists on disk
            // when FinalizePerform writes to it.
            tempGroup.Save();

            if (!Combine.FinalizePerform(sourceIDs, newScan.MeshFileFullName))
            {
                return Report.Error(Common.Resources.Errors.StitchingFail);
            }

            // Saving and unloading the temp group before the move keeps it from staying loaded
            // under the temp name.
            Project.saveGroup(Project.tempGroupName);
            Project.unloadGroup(Project.tempGroupName);

            Project.unloadGroups(sourceIDs); // Unload all loaded source groups

            // Moves the temp group into the target ID, then loads it under that ID so the texture
            // step can work on it.
            Project.moveInTempGroup(targetID);
            Project.loadGroup(targetID);

            Registrator.REG_ApplyTextureToHoles(targetID);

            Project.saveGroup(targetID);
            Project.unloadGroup(targetID);

            return true;
        }
    }

}
