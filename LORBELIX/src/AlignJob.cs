/*
 * Aligns scan groups according to an AlignType and locks each group it aligns. process keeps only
 * requested groups that are loaded and have vertices. FINE_ICP hands them all to AlignFine in one
 * registration call. Every other type walks the groups one at a time, skips locked ones, and
 * dispatches to AlignGlobal, AlignOpen3DGlobal, AlignICP, AlignMarkers or AlignHandHeld. The
 * results are ANDed into one success flag. With repeatAlign set, each group is first seeded with
 * the transform of the last group that aligned successfully.
 */
using System;
using System.Collections.Generic;
using Common;

namespace LORBELIX
{
    internal class AlignJob : JobBase
    {
        /// <summary>
        /// Group IDs requested for alignment; process filters these down to loaded groups with
        /// vertices before using them.
        /// </summary>
        internal List<string> groups;
        internal AlignType type;
        internal D3DControl d3dControl;
        internal string baseGroupID;
        /// <summary>
        /// Forwarded to REG_AlignFine; the error value it returns is only reported when this is
        /// true.
        /// </summary>
        internal bool evalFineAlignment;
        /// <summary>
        /// When set, overrides the scan directory as the place a scanner plugin loads its
        /// calibration from.
        /// </summary>
        public string calibDir;
        /// <summary>
        /// When true, each group is seeded with the transform of the previously aligned group
        /// before it is aligned itself.
        /// </summary>
        public bool repeatAlign;
        struct AlignmentParams
        {
            internal int samples;
            internal float tolerance;
        }

        /// <summary>
        /// Indexed by the fine-align quality setting: 0 is Fast, 1 is Standard and 2 is Quality.
        /// </summary>
        private AlignmentParams[] alignLookup = new AlignmentParams[] {
            new AlignmentParams() {samples = Properties.Settings.Default.Processing_Alignment_Samples_Fast, tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Fast },
            new AlignmentParams() {samples = Properties.Settings.Default.Processing_Alignment_Samples_Standard, tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Standard },
            new AlignmentParams() {samples = Properties.Settings.Default.Processing_Alignment_Samples_Quality, tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Quality } };

        /// <summary>
        /// Re-reads all six values from settings so the lookup reflects edits made after this job
        /// was constructed.
        /// </summary>
        private void refreshAlignLookup()
        {
            alignLookup[0].samples = Properties.Settings.Default.Processing_Alignment_Samples_Fast;
            alignLookup[1].samples = Properties.Settings.Default.Processing_Alignment_Samples_Standard;
            alignLookup[2].samples = Properties.Settings.Default.Processing_Alignment_Samples_Quality;
            alignLookup[0].tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Fast;
            alignLookup[1].tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Standard;
            alignLookup[2].tolerance = Properties.Settings.Default.Processing_Alignment_Tolerance_Quality;
        }

        /// <summary>
        /// Example: with _Processing_FineAlignType set to 1, this returns
        /// Processing_Alignment_Samples_Standard. Any index outside 0 to 2 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private int currentAlignSamples
        {
            get
            {
                refreshAlignLookup();
                return alignLookup[Properties.Settings.Default._Processing_FineAlignType].samples;
            }
        }

        /// <summary>
        /// Uses the same index as currentAlignSamples, so samples and tolerance always come from
        /// one quality level.
        /// </summary>
        private float currentAlignTolerance
        {
            get
            {
                refreshAlignLookup();
                return alignLookup[Properties.Settings.Default._Processing_FineAlignType].tolerance;
            }
        }

        internal AlignJob(AlignType _type, List<string> _groups, D3DControl _d3dControl, string _baseGroupID)
        {
            type = _type;
            groups = _groups;
            d3dControl = _d3dControl;
            baseGroupID = _baseGroupID;
        }

        internal AlignJob(AlignType _type, List<string> _groups)
        {
            type = _type;
            groups = _groups;
        }

        internal AlignJob(AlignType _type, string _group)
        {
            type = _type;
            groups = new List<string>() { _group };
        }

        public override bool abortSupport()
        {
            return true;
        }

        /// <summary>
        /// NONE succeeds before any project checks are made. Loaded scans are checked before
        /// selected scans, so an empty project reports NoScansLoaded rather than NoScansSelected.
        /// </summary>
        public override bool process()
        {
            if (type == AlignType.NONE)
                return true;

            if (Project.nLoaded() == 0)
            {
                return Report.Error(Common.Resources.Errors.NoScansLoaded);
            }

            if (Project.nSelected() == 0)
            {
                return Report.Error(Common.Resources.Errors.NoScansSelected);
            }

            ui.setText(Common.Resources.Messages.UI_AligningScans);
            List<string> alignGroups = new List<string>();

            foreach (var grpID in groups)
            {
                if (Project.isLoaded(grpID) && Project.numVertices(grpID) != 0)
                    alignGroups.Add(grpID);
            }

            // Marker alignment may work on a single group. Every other type needs at least two
            // eligible groups, for example one reference and one moving scan.
            if (type != AlignType.MARKERS && type != AlignType.MARKERS_SCALE)
            {
                if (alignGroups.Count <= 1)
                {
                    return Report.Error(Common.Resources.Errors.NoValidScans);
                }
            }
            // Fine ICP aligns the whole filtered list in one call, so none of the per-group
            // handling below applies to it.
            if (type == AlignType.FINE_ICP)
            {
                return AlignFine(alignGroups);
            }

            bool success = true;
            // Updated only when a group aligns successfully, so a failed group never becomes the
            // seed for the next one.
            string lastSuccessfulGroup = null;
            using (new Report.Quiet())
            {
                for (int i = 0; i < alignGroups.Count; i++)
                {
                    var group = alignGroups[i];

                    // Abort is polled once per group; a group already being aligned is not
                    // interrupted from here.
                    if (UIHook.abort)
                    {
                        ui.pauseUI = true;
                        return Report.Error(Common.Resources.Messages.OperationCancelled);
                    }

                    // Locked groups are skipped, which keeps groups aligned earlier, or in this
                    // same run, from being moved again.
                    if (Project.isLoaded(group) && !Project.isLocked(group))
                    {
                        var g = Project.getGroup(group);
                        if (g == null)
                            continue;


                        // When repeating, seed this scan with the transform of the last successfully aligned one
                        if (repeatAlign && !string.IsNullOrWhiteSpace(lastSuccessfulGroup))
                        {
                            // Overwrites this group's transform file with the previous group's
                            // transform, then reloads it from disk so the alignment starts from
                            // that pose.
                            Project.saveGroupTransform(lastSuccessfulGroup, g.TransformFileFullName);

                            if (!Project.loadGroupTransform(group))
                            {
                                Report.Error(string.Format(Common.Resources.Errors.ScanPreviousTransformNotFound, g.alias));
                            }
                        }

                        bool ret = false;

                        switch (type)
                        {
                            case AlignType.ICP:
                                // In global mode, a failed group ends the whole job at once. In
                                // non-global mode, a failure is only ANDed into success and the
                                // loop carries on.
                                if (Properties.Settings.Default.Processing_Alignment_Global)
                                {
                                    if (Project.isPoints(group))
                                    {
                                        double rmse = 0;
                                        double fitness = 0;
                                        // rmse and fitness are filled by reference but are not
                                        // displayed, because showEvals is false just below.
                                        ret = AlignOpen3DGlobal(group, ref rmse, ref fitness, false, false);

                                        updateProgressBarText(group, 0.0d, 0.0d, false);
                                    }
                                    else
                                    {
                                        ret = AlignGlobal(group);
                                    }

                                    if (ret)
                                    {
                                        Report.Info(string.Format("Alignment finished: {0}", group));
                                        // AlignGlobal already locks on success; this lock is what
                                        // covers the AlignOpen3DGlobal path, which does not lock
                                        // by itself.
                                        Project.Lock(group);
                                    }
                                    else
                                    {
                                        if (UIHook.abort)
                                        {
                                            return Report.Error(Common.Resources.Messages.OperationCancelled);
                                        }
                                        else
                                        {
                                            return Report.Error(string.Format("Alignment failed: {0}", group));
                                        }

                                    }
                                }
                                else
                                {
                                    ret = AlignICP(group);
                                }
                                
                                break;
                            case AlignType.SELECTED_ICP:
                                ret = AlignICP(group);
                                break;
                            case AlignType.MARKERS:
                                ret = AlignMarkers(group, false);
                                break;
                            case AlignType.MARKERS_SCALE:
                                ret = AlignMarkers(group, true);
                                break;
                            case AlignType.HANDHELD:
                                // HANDHELD returns inside the loop, so only the first loaded,
                                // unlocked group is aligned. Transforms for all eligible groups
                                // are then written to their transform files.
                                ret = AlignHandHeld(group);

                                // Save the already calculated transformation
                                for (int j = 0; j < alignGroups.Count; j++)
                                {
                                    var sgrp1 = Project.getGroup(alignGroups[j]);
                                    Project.saveGroupTransform(alignGroups[j], sgrp1.TransformFileFullName);
                                }

                                return ret;
                        }

                        

                        if (ret == true)
                        {
                            lastSuccessfulGroup = group;
                        }
                        // A single failure makes the final result false, but the later groups are
                        // still processed.
                        success &= ret;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Example: with showEvals true, rmse 0.0123 and fitness 0.875, the second and third lines
        /// read "RMS Error: 0.01230" and "Fitness: 87.500%".
        /// </summary>
        private void updateProgressBarText(string groupID,
            double rmse = 0.0, double fitness = 0.0, bool showEvals = false)
        {
            if (showEvals)
            {
                ui.setText(string.Format("Aligning: {0}\nRMS Error: {1:F5}\nFitness: {2:F3}%", groupID, rmse, fitness * 100.0d));
            }
            else
            {
                ui.setText(string.Format("Aligning: {0}", groupID));
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero unless the group has exactly one scan, that scan is a SURFACE scan,
        /// and a plugin is found for it. Otherwise it returns the plugin's calibration handle.
        /// </summary>
        private IntPtr calibration(string groupID)
        {
            IntPtr calib = IntPtr.Zero;

            var group = Project.getGroup(groupID);
            if (group == null) { return calib; }
            if (group.NumScans != 1) { return calib; }

            var scan = group.FirstScan();
            if (scan == null || scan.source != PluggableScannerBase.Scan.SourceType.SURFACE) { return calib; }

            PluggableScannerBase.Plugin plugin = null;

            // A scan with no recorded scanner ID falls back to one fixed plugin ID.
            if (string.IsNullOrWhiteSpace(scan.ScannerID))
            {
                // No scanner ID recorded; assume it came from a Gocator
                plugin = Common.PluginManagerBase<PluggableScannerBase.Plugin>.GetPlugin("GocatorPlugin::18447");
            }
            else
            {
                plugin = Common.PluginManagerBase<PluggableScannerBase.Plugin>.GetPlugin(scan.ScannerID);
            }

            if (plugin == null) { return calib; }

            // calibDir, when given, takes precedence over the scan's own directory.
            if (string.IsNullOrWhiteSpace(calibDir))
            {
                calib = plugin.GetCalibration(scan.Dir);
            }
            else
            {
                calib = plugin.GetCalibration(calibDir);
            }


            return calib;
        }

        /// <summary>
        /// Passes the calibration handle, which may be IntPtr.Zero, to the global registration
        /// together with the iteration, evaluation, sample and tolerance settings. The group is
        /// locked only on success.
        /// </summary>
        bool AlignGlobal(string groupID)
        {
            var calib = calibration(groupID);

            using (new Report.Quiet())
            {
                if (!Registrator.REG_AlignGlobal(groupID, calib,
                    Properties.Settings.Default.Processing_Alignment_Global_ICPIterCount,
                    Properties.Settings.Default.Processing_Alignment_Global_EvalCount,
                    Properties.Settings.Default.Processing_Alignment_Global_Samples,
                    Properties.Settings.Default.Processing_Alignment_Global_Tolerance)
                    )
                {
                    return false;
                }
            }

            Project.Lock(groupID);

            return Report.Success();
        }

        /// <summary>
        /// rmse and fitness come back by reference from the registrator. Locking is left to the
        /// caller.
        /// </summary>
        bool AlignOpen3DGlobal(string groupID,
            ref double rmse, ref double fitness, bool firstRun, bool lastRun)
        {
            calibration(groupID);
            using (new Report.Quiet())
            {
                // A voxel size of 0 is passed unless the settings ask for a predefined voxel size.
                double voxel = 0.0;
                double threshold = Properties.Settings.Default.Processing_Alignment_Global_Open3D_Distance_Threshold;
                if (Properties.Settings.Default.Processing_Alignment_Global_Open3D_Use_Predefined_Voxel_Size) 
                {
                    voxel = Properties.Settings.Default.Processing_Alignment_Global_Open3D_Predefined_Voxel_Size;
                }

                if (!Registrator.REG_AlignOpen3DGlobal(groupID,
                    ref rmse, ref fitness,                    
                    Properties.Settings.Default.Processing_Alignment_Global_Open3D_ICP_Iteration,
                    Properties.Settings.Default.Processing_Alignment_Global_Open3D_Sample_For_Initial_Evaluation,
                    voxel, threshold,
                    true, false,
                    firstRun, lastRun,
                    Properties.Settings.Default.Processing_Alignment_Global_Open3D_Global_Reg_Timeout))
                {
                    return false;
                }
            }

            return true;
        }

        private bool AlignHandHeld(string groupID)
        {
            if (!Registrator.REG_AlignHandheld(groupID, 30, 150, 100, 0.02))
            {
                return Report.Error(Common.Resources.Errors.AlignmentFailed);
            }
            else
            {
                return Report.Success();
            }
        }

        /// <summary>
        /// Uses the Fast samples and tolerance whatever the fine-align quality setting is. A
        /// calibration handle is looked up only when FastICP is enabled; otherwise IntPtr.Zero is
        /// passed.
        /// </summary>
        bool AlignICP(string groupID)
        {
            IntPtr calib = IntPtr.Zero;
            if (Properties.Settings.Default.Processing_Alignment_FastICP)
            {
                calib = calibration(groupID);
            }

            // The SELECTED_ICP flag is derived from the job type, so the ICP and SELECTED_ICP
            // cases share this method and differ only in that argument.
            if (!Registrator.REG_Snap(groupID, calib,
                Properties.Settings.Default.Processing_Alignment_FastIterationCount,
                Properties.Settings.Default.Processing_Alignment_Samples_Fast,
                Properties.Settings.Default.Processing_Alignment_Tolerance_Fast,
                type == AlignType.SELECTED_ICP,
                Properties.Settings.Default.Processing_Alignment_CacheEnabled))
            {
                return Report.Error(Common.Resources.Errors.AlignmentFailed);
            }

            Project.Lock(groupID);

            return Report.Success();
        }

        /// <summary>
        /// One of two marker methods is chosen by a setting. The imported-marker path reports the
        /// overlap count and error it got back; only the global path uses the scale flag.
        /// </summary>
        bool AlignMarkers(string groupID, bool scale)
        {
            if (Properties.Settings.Default.Global_Marker_UseImportedMarkerAsOnlyTarget)
            {
                int nOverlapping = 0;
                float fError = 0.0f;
                if (!Registrator.REG_SnapMarkersPLG(groupID, ref nOverlapping, ref fError,
                    Properties.Settings.Default.Global_Marker_PLG_G_MinPoints, Properties.Settings.Default.Global_Marker_PLG_G_MatchPoint,
                    Properties.Settings.Default.Global_Marker_PLG_DistToleranceMin, Properties.Settings.Default.Global_Marker_PLG_DistToleranceMax,
                    Properties.Settings.Default.Global_Marker_PLG_DistToleranceStep, true))
                {
                    return Report.Error(Common.Resources.Errors.AlignmentPLGMarkerFailed, nOverlapping, fError);
                }
            }
            else
            {
                double dEuclideanDistanceTol = Properties.Settings.Default.Scanning_Markers_AlignmentEuclideanDistanceTol;
                if (!Registrator.REG_SnapMarkersGlobal(groupID, scale, dEuclideanDistanceTol))
                {
                    return Report.Error(Common.Resources.Errors.AlignmentMarkersFailed);
                }
            }

            Project.Lock(groupID);

            return Report.Success(Common.Resources.Messages.AlignmentPLGMarkerSuccessful);
        }

        /// <summary>
        /// Aligns all groups in a single registrator call, using the quality level picked by the
        /// fine-align setting. A negative return value means failure.
        /// </summary>
        bool AlignFine(List<string> groups)
        {
            if (groups == null || groups.Count <= 1)
            {
                return Report.Error(Common.Resources.Errors.UI_NotEnoughScansForFineAlignment);
            }

            ui.setText(Common.Resources.Messages.UI_AligningScans);

            var res = Registrator.REG_AlignFine(groups.ToArray(), groups.Count,
                Properties.Settings.Default.Processing_Alignment_IterationCount,
                currentAlignSamples, currentAlignTolerance, 
                evalFineAlignment);

            using (new Report.Quiet())
            {
                if (res < 0.0)
                {
                    return Report.Error(Common.Resources.Errors.UI_FineAlignFailed);
                }
                else
                {
                    // Only display if evaluation was actually done, since otherwise the value will always be zero.
                    if (evalFineAlignment)
                    {
                        Report.Info(string.Format(Common.Resources.Messages.UI_FineAlignReport, res.ToString("0.000")));
                    }
                }
            }
            return true;
        }
    }
}
