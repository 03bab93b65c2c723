/*
 * Loads or unloads a list of scan groups in order, checking for abort before each one. Load
 * failures and empty meshes are reported per group. A summary error is raised when any load
 * failed.
 */
using System.Collections.Generic;
using Common;

namespace LORBELIX
{
    internal class LoadJob : JobBase
    {
        List<string> groups;
        bool load = true;
        internal LoadJob(bool _load, string _groupID)
        {
            load = _load;
            groups = new List<string>() { _groupID };
        }

        internal LoadJob(bool _load, List<string> _groups)
        {
            load = _load;
            groups = _groups;
        }

        public override bool process()
        {
            // A null list is an error, while an empty list succeeds with nothing to do.
            if (groups == null)
            {
                return Report.Error(Common.Resources.Errors.NoScansToLoad);
            }

            int n = groups.Count;

            if (n == 0)
            {
                return true;
            }
            ui.setText(load ? Common.Resources.Messages.UI_LoadingScans : Common.Resources.Messages.UI_UnloadingScans);
            ui.setProgressStyle(System.Windows.Forms.ProgressBarStyle.Marquee);

            bool success = true;
            bool loadSuccess;

            using (new Report.Quiet())
            {
                for (int i = 0; i < n; i++)
                {
                    if (UIHook.abort)
                    {
                        return Report.Error(Common.Resources.Messages.OperationCancelled);
                    }
                    string scanID = groups[i];
                    // Blank IDs are skipped, but an ID with no matching group stops the job
                    // immediately.
                    if (string.IsNullOrWhiteSpace(scanID))
                        continue;

                    if (Project.getGroup(scanID) == null)
                        return Report.Error(string.Format(Common.Resources.Errors.ScanNotFound, scanID));

                    // Unloading is unconditional; loading is skipped for groups that are already
                    // loaded.
                    if (!load)
                        Project.unloadGroup(scanID);
                    else if (!Project.isLoaded(scanID))
                    {
                        loadSuccess = Project.loadGroup(scanID);
                        success &= loadSuccess;
                        if (!loadSuccess)
                        {
                            Report.Error(string.Format(Common.Resources.Errors.ScanFailedToLoad, scanID));
                        }
                        // A group that loads with zero vertices is unloaded again with a warning;
                        // this alone does not clear success.
                        if (Project.numVertices(scanID) == 0)
                        {
                            Report.Warning(string.Format(Common.Resources.Errors.ScanEmptyMesh, scanID));
                            Project.unloadGroup(scanID);
                        }
                    }


                }


            }
            if (!success)
                Report.Error(Common.Resources.Errors.ScanNotAllLoaded + System.Environment.NewLine + Common.Resources.Messages.CheckStatusBar);
            return success;
        }
    }
}
