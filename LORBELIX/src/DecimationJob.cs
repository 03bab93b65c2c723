/*
 * Decimates the mesh file of each single-scan group in the list to the configured resolution. It
 * records the new file type for each successful decimation, then reloads every listed group.
 * Individual failures are reported but do not change the result, which is true whenever the list
 * is non-empty.
 */
using Common;
using System.Collections.Generic;

namespace LORBELIX
{
    internal class DecimationJob : JobBase
    {
        internal List<string> groupList;

        internal DecimationJob(List<string> _groupList)
        {
            groupList = _groupList;
        }
        public override bool process()
        {
            if (groupList == null || groupList.Count == 0)
            {
                return Report.Error(Common.Resources.Errors.NoScansLoaded);
            }
            ui.setText(Common.Resources.Errors.UI_Decimating);
            int reso = Properties.Settings.Default.Processing_MeshDecimationResolution;
            using (new Report.Quiet())
            {
                foreach (string grp in groupList)
                {
                    var group = Project.getGroup(grp);
                    // Groups that are missing or hold more than one scan are skipped without any
                    // message.
                    if (group != null && group.NumScans == 1)
                    {
                        var scan = group.FirstScan();
                        // The mesh file is decimated in place, so its format is re-detected
                        // afterwards for the scan's recorded type.
                        if (!Combine.COMB_Decimate(scan.MeshFileFullName, reso))
                        {
                            Report.Error(Common.Resources.Errors.DecimationFailed);
                        }
                        else
                        {
                            scan.type3D3File = Common.Utility.Type3D3(scan.MeshFileFullName);
                        }
                    }
                }
            }
            // Every listed group is reloaded, including skipped and failed ones, so that loaded
            // data matches the files on disk.
            foreach (string grp in groupList)
            {
                Project.loadGroup(grp);
            }
            return true;
        }
    }
}
