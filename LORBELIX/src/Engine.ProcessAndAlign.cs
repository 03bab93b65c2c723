/*
 * Runs the engine's processing, alignment, cut-plane, preset and hand-scan steps by passing work
 * to Project, ScannerManager, Registrator and background jobs run through processingProgress.
 * Processing starts in ProcessGroups, which selects the groups and calls Process for each one;
 * Process generates each scan's mesh and, when enabled, detects and traces markers. Lua hooks
 * found through ScriptManager run before and after processing, alignment and scanning. The
 * alignment entry points build a list of group IDs, usually with a locked reference group first,
 * and return the result of an AlignJob. Hand scans fill a temporary group that PostHandScan either
 * moves into the project or discards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LuaInterface;
using System.Threading;
using System.Diagnostics;
using PluggableScannerBase;
using CommonUI;
using Common;


namespace LORBELIX
{
    internal static partial class Engine
    {
        /// <summary>
        /// Regenerates one group's 3D data. It unloads the group, deletes its marker file and the
        /// PNG files listed by prepGroupData, then processes each scan as a job. For most scanners
        /// it also detects and traces markers when markers are enabled. The first failing scan ends
        /// the method with the value of Report.Error, and scans processed before it stay processed
        /// and saved.
        /// </summary>
        public static bool Process(string groupID, GenerateType generateType)
        {
            // FlexScan Specific, temporarily this function is included
            if (generateType == GenerateType.CAPTURE)
            {
                // CAPTURE returns before the try block, so neither Lua hook runs and no files are
                // deleted.
                return true;
            }

            // The finally block runs the post-process hook on every exit from this block,
            // including the early return for an unknown group and the error returns inside the
            // loop. So the post hook can run when the pre hook never did.
            try
            {
                ScanGroup group = Project.getGroup(groupID);

                if (group == null)
                {
                    return false;
                }

                //if the group is loaded, unload the group
                UnloadGroup(groupID);

                // delete the marker file as well
                Common.Files.DeleteFile(group.MarkerFileFullName);

                // Only the PNG list is read here; the other five are out arguments that
                // prepGroupData requires.
                string[] separateMeshFileFullNameList, rgbaFileFullNameList, separateMarkFileFullNameList;
                string[] colordepthRawFileFullNameList, depthRawFileFullNameList, pngFileFullNameList;

                Project.prepGroupData(groupID,
                    out separateMeshFileFullNameList, out separateMarkFileFullNameList, out rgbaFileFullNameList,
                    out colordepthRawFileFullNameList, out depthRawFileFullNameList, out pngFileFullNameList);

                // delete the depth file if exists
                foreach (string item in pngFileFullNameList)
                {
                    Common.Files.DeleteFile(item);
                }

                // The setting holds the name of a Lua function; a null lookup means no hook is
                // configured and the step is skipped.
                LuaFunction preFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PreProcess);
                if (preFunc != null)
                {
                    preFunc.Call(groupID);
                }

                foreach (Scan scan in group.listScans)
                {
                    // The lambda captures the loop variable scan, which C# 5 and later scope to
                    // each iteration, so every job processes its own scan. The result is read on
                    // the next line, after perform returns.
                    GenericJob<bool> job = new GenericJob<bool>(() => { return scan.Process(ConvertToScanGenerateType(generateType), LORBELIX.Properties.Settings.Default.Processing_IgnoreCutPlanes); });
                    processingProgress.perform(job, Common.Resources.Messages.UI_Processing, Common.Resources.Messages.UI_ProcessingScan);
                    if (!job.result)
                    {
                        return Report.Error(Common.Resources.Errors.MeshGenerationFailed, group.alias);
                    }

                    // The 3D file type is worked out again from the mesh file just generated, so
                    // that Save on the next line stores a value that matches the new output.
                    scan.type3D3File = Common.Utility.Type3D3(scan.MeshFileFullName);

                    scan.Save();
                    String scannerID = scan.ScannerID;
                    // Marker detection is skipped entirely for scanners whose ID contains either
                    // plugin string. String.Contains is case-sensitive, so an ID that differs only
                    // in case still goes through marker detection.
                    if (!(scannerID.Contains("G2Plugin") || scannerID.Contains("G3Plugin")))
                    {
                        if (LORBELIX.Properties.Settings.Default.Scanning_Markers_Enabled)
                        {
                            // The abort flag is checked before and after each marker step. An
                            // abort reports MarkerGenerationFailed without the group alias and
                            // stops the whole group.
                            if (Common.UIHook.abort)
                            {
                                return Report.Error(Common.Resources.Errors.MarkerGenerationFailed);
                            }
                            GenericJob<bool> job2 = new GenericJob<bool>(() => { return Markers.detect(scan); });
                            processingProgress.perform(job2, Common.Resources.Messages.UI_Processing, Common.Resources.Messages.UI_DetectingMarkers);
                            if (!job2.result)
                            {
                                // A failed detection is reported with the mesh-generation error
                                // and the group alias, not the marker error.
                                return Report.Error(Common.Resources.Errors.MeshGenerationFailed, group.alias);
                            }

                            if (Common.UIHook.abort)
                            {
                                return Report.Error(Common.Resources.Errors.MarkerGenerationFailed);
                            }
                            int markersTraced = Markers.trace(scan);

                            if (Common.UIHook.abort)
                            {
                                return Report.Error(Common.Resources.Errors.MarkerGenerationFailed);
                            }

                            // 0 to 3 traced markers report NotEnoughMarkers, exactly 4 gives a
                            // FewMarkersFound warning, and 5 or more report nothing. Neither
                            // branch stops processing: the result of Report.Error is discarded.
                            // For example, a scan that traces 3 markers reports the error, the
                            // next scan is processed, and Process still returns true.
                            if (markersTraced < 4)
                            {
                                Report.Error(Common.Resources.Errors.NotEnoughMarkers, group.alias, markersTraced);
                            }
                            else if (markersTraced < 5)
                            {
                                Report.Warning(Common.Resources.Warnings.FewMarkersFound, markersTraced);
                            }
                        }
                    }
                }
            }
            finally
            {
                LuaFunction postFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PostProcess);
                if (postFunc != null)
                {
                    postFunc.Call(groupID);
                }
            }

            // Reached only after every scan in the group has been processed without an early
            // return.
            return true;
        }

        /// <summary>
        /// Script-facing overload. The integer is cast to GenerateType without a range check, so
        /// any value is passed on. The Tracker is given the raw arguments.
        /// </summary>
        [CategoryAttribute("Processing")]
        [DescriptionAttribute("Generates 3D data from 2D scan images.")]
        [ReturnsAttribute("true if successful, false if unsuccessful.")]
        [ParameterAttribute("groups", "a list of one or more scan group IDs", "{ \"1\", \"2\", \"3\", \"4\" }")]
        [ParameterAttribute("generateType", "0 for Mesh, 1 for Points", "0")]
        [RegisterScriptMethod]
        public static bool ProcessGroups(List<string> groups, int generateType)
        {
            using (new Common.Tracker(new object[] { groups, generateType }))
            {
                return ProcessGroups(groups, (GenerateType)generateType);
            }
        }

        /// <summary>
        /// Selects exactly the given groups, then processes each supported group in list order. A
        /// missing group or one that is not a scan only produces a warning and is skipped. The
        /// first failed Process call returns false at once; groups processed before it keep their
        /// new data but are not loaded.
        /// </summary>
        [ProfileOnly]
        public static bool ProcessGroups(List<string> groups, GenerateType generateType)
        {
            using (new Common.Tracker())
            {
                Project.deselectAll();
                Project.setSelectedGroups(groups);

                //FlexScan has particular meshes, so don't call the process()
                if (generateType == GenerateType.CAPTURE)
                {
                    // The selection was already changed above, so a CAPTURE call still leaves the
                    // given groups selected.
                    return true;
                }

                //process all the data in all the scan groups
                List<string> processedGroups = new List<string>();
                foreach (string id in groups)
                {
                    ScanGroup group = Project.getGroup(id);
                    if ((group == null) || (!group.IsScan()))
                    {
                        // When the group doesn't exist, the raw ID is put in the warning instead
                        // of an alias.
                        Report.Warning(Common.Resources.Warnings.SkippedUnsupportedScan, group == null ? id : GetGroupAliasFromID(id));
                        continue;
                    }

                    if (!Process(id, generateType))
                    {
                        Report.Warning(Common.Resources.Errors.MeshGenerationFailed, group == null ? id : GetGroupAliasFromID(id));
                        return false;
                    }
                    processedGroups.Add(id);
                }

                // The thumbnail update event is raised whenever the setting is on, even if every
                // group was skipped.
                if (LORBELIX.Properties.Settings.Default.Scanning_AutoGenerateThumbnail)
                {
                    EngineHandler.CallProjectUpdate(Common.EngineHandler.ProjectEventState.UPDATED_THUMBNAIL);
                }

                if (LORBELIX.Properties.Settings.Default.Processing_Generation_AutoLoadMesh)
                {
                    // Only groups that this call processed successfully are loaded; skipped groups
                    // are left as they were.
                    LoadGroups(processedGroups);
                }

                return true;
            }
        }

        /// <summary>
        /// Uses the groups returned with no selection flags set.
        /// </summary>
        public static bool SetPresetTransform()
        {
            List<string> groups = Project.getGroups(default(Project.SelectionFlags));
            return SetPresetTransform(groups);
        }


        /// <summary>
        /// Saves the preset alignment. The checks run in this order: every group must be a scan, at
        /// least one scanner must be loaded, each group's first scan must map to an existing
        /// scanner no other group uses, and every enabled scanner must be covered. Then each
        /// group's transform file is paired with its scanner's transform file and stored through
        /// ProjectManager.
        /// </summary>
        [CategoryAttribute("Processing")]
        [DescriptionAttribute("Set preset alignment based on specified prealigned scans. Assumes each group has only 1 scan.")]
        [ReturnsAttribute("true if successful, false if unsuccessful.")]
        [RegisterScriptMethod]
        public static bool SetPresetTransform(List<string> groups)
        {
            using (new Common.Tracker(new object[] { groups }))
            {
                //confirm only mesh scan types were given
                foreach (string id in groups)
                {
                    ScanGroup group = Project.getGroup(id);
                    if (!group.IsScan())
                    {
                        return Report.Error(Common.Resources.Errors.PresetRequiresSimpleScans);
                    }
                }

                // Confirm that the scanner list is not empty.
                if (ScannerManager.NumScanners == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScannersLoaded);
                }

                // verify there are no duplicate scanners in our selection list.
                SortedDictionary<string, string> scannerList = new SortedDictionary<string, string>();
                // Maps each scanner ID to the first group that used it. For example, two groups
                // captured by the same scanner fail with PresetFailDuplicateScans, naming the
                // scanner and both group aliases.
                foreach (string id in groups)
                {
                    ScanGroup group = Project.getGroup(id);
                    Scan scan = group.FirstScan();
                    Scanner scanner = ScannerManager.GetScannerByID(scan.ScannerID);
                    if (scanner == null)
                    {
                        return Report.Error(Common.Resources.Errors.ScannerNotFound, scan.ScannerID);
                    }
                    string duplicateID;
                    if (scannerList.TryGetValue(scan.ScannerID, out duplicateID))
                    {
                        ScanGroup duplicateGroup = Project.getGroup(duplicateID);
                        // we already contain that same scannerId 
                        string error = String.Format(Common.Resources.Errors.PresetFailDuplicateScans, scanner.ScannerName,
                                            duplicateGroup.alias, group.alias);
                        return Report.Error(error);
                    }
                    // Add comes after the TryGetValue check, so it never meets an existing key.
                    scannerList.Add(scan.ScannerID, id);
                }

                // verify all scanners are in our enabled scanner list
                foreach (Scanner scanner in ScannerManager.enabledScannerList)
                {
                    // Every enabled scanner needs a group. Groups from scanners that are not
                    // enabled are still accepted.
                    string groupID;
                    if (!scannerList.TryGetValue(scanner.scannerID, out groupID))
                    {
                        return Report.Error(String.Format(Common.Resources.Errors.ScannerMissingPreset, scanner.ScannerName));
                    }
                }

                // These are parallel lists: index i pairs group i's transform file with its
                // scanner's transform file, and the count is passed with them.
                List<string> transforms = new List<string>();
                List<string> masterTransforms = new List<string>();

                foreach (string id in groups)
                {
                    ScanGroup group = Project.getGroup(id);
                    // A loaded group's in-memory transform is written to its file first, so the
                    // preset stores the current on-screen alignment instead of an older file.
                    if (Project.isLoaded(id))
                    {
                        Project.saveGroupTransform(id, group.TransformFileFullName);
                    }
                    Scan scan = group.FirstScan();
                    Scanner scanner = ScannerManager.GetScannerByID(scan.ScannerID);
                    if (scanner == null)
                    {
                        return Report.Error(Common.Resources.Errors.ScannerNotFound, scan.ScannerID);
                    }
                    transforms.Add(group.TransformFileFullName);
                    masterTransforms.Add(scanner.transformFileFullName);
                }

                // store our preset in the project
                if (!ProjectManager.PROJ_SavePresetTransform(transforms.ToArray(), masterTransforms.ToArray(), transforms.Count))
                {
                    return Report.Error(Common.Resources.Errors.PresetSetFail);
                }
                Report.Success(Common.Resources.Messages.PresetSuccess);
                return true;
            }
        }

        /// <summary>
        /// Passes straight to ScannerManager, which removes the stored preset alignment.
        /// </summary>
        public static void ResetPresetTransform()
        {
            ScannerManager.DeletePresetAlignment();
        }


        /// <summary>
        /// Clears the cut plane on the first scan of every single-scan group and saves it.
        /// Multi-scan groups are left alone. The Registrator's cut plane is reset afterwards.
        /// </summary>
        public static void ResetScansCutPlanes()
        {
            // Reset the cut planes of all single scans
            List<string> temp = Project.getGroups(default(Project.SelectionFlags));
            foreach (string groupID in temp)
            {
                ScanGroup group = Project.getGroup(groupID);
                if (group.NumScans == 1)
                {
                    Scan scan = group.FirstScan();
                    if (scan != null)
                    {
                        // A zero normal together with offset 0.
                        scan.cutPlaneNormal = new float[] { 0, 0, 0 };
                        scan.cutPlaneOffset = 0;
                        scan.Save();
                    }
                }
            }

            Registrator.REG_CutPlaneReset();
        }

        public static void ResetCutPlane()
        {
            ScannerManager.ResetPresetCutPlane();
        }

        /// <summary>
        /// Computes a cut plane with the Registrator, then copies each group's plane onto its first
        /// scan and onto that scan's scanner. The snap flag is true when at least one scanner is
        /// both enabled and a preset.
        /// </summary>
        public static bool PresetCutPlane()
        {
            //use currently selected scans
            bool snapScanner = false;
            foreach (Scanner scanner in ScannerManager.scannerList)
            {
                if (scanner.enabled && scanner.IsPreset)
                {
                    snapScanner = true;
                    break;
                }
            }

            using (new Common.Tracker())
            {
                // Requires at least one group in the project and at least one loaded, checked in
                // that order.
                if (Project.nGroups() == 0)
                {
                    return Report.Error(Common.Resources.Errors.CutPlaneFail_EmptyProject);
                }

                if (Project.nLoaded() == 0)
                {
                    return Report.Error(Common.Resources.Errors.CutPlaneFail_NotLoaded);
                }

                // The configured offset is passed here and also stored with each scan and scanner
                // below, so the three stay in agreement.
                if (!Registrator.REG_CutPlane(LORBELIX.Properties.Settings.Default.Scanning_Preset_CutPlaneOffset, snapScanner))
                {
                    return Report.Error(Common.Resources.Errors.CutPlaneFail);
                }

                // Fetch the scan groups.
                List<String> groups = Project.getGroups(default(Project.SelectionFlags));
                // Returns false without a report, after the Registrator has already computed the
                // plane.
                if (groups == null || groups.Count == 0)
                {
                    return false;
                }

                // Update the individual scan groups with this cut plane information.
                foreach (string groupID in groups)
                {
                    ScanGroup group = Project.getGroup(groupID);
                    if (group != null)
                    {
                        Scan scan = group.FirstScan();
                        if (scan != null)
                        {
                            // A new buffer is made for each group and filled by REG_CutPlaneGet.
                            // The same array instance is then assigned to both the scan and its
                            // scanner.
                            float[] offsetNormal = new float[3];
                            float offset = 0;

                            // Retrieve the cut plane parameters.
                            if (Registrator.REG_CutPlaneGet(groupID, offsetNormal, ref offset))
                            {
                                // Save cut plane information with this specific scan.
                                scan.cutPlaneNormal = offsetNormal;
                                scan.cutPlaneDistance = offset;
                                scan.cutPlaneOffset = LORBELIX.Properties.Settings.Default.Scanning_Preset_CutPlaneOffset;
                                scan.Save();

                                // Save the cut plane to the scanner as well.
                                PluggableScannerBase.Scanner scanner = ScannerManager.GetScannerByID(scan.ScannerID);
                                if (scanner == null)
                                {
                                    // A missing scanner is reported, but the loop goes on. The
                                    // scan has already been saved, and success is still reported
                                    // at the end.
                                    Report.Error(Common.Resources.Errors.CutPlaneFail_NoScanner);
                                }
                                else
                                {
                                    scanner.cutPlaneNormal = offsetNormal;
                                    scanner.cutPlaneDistance = offset;
                                    scanner.cutPlaneOffset = LORBELIX.Properties.Settings.Default.Scanning_Preset_CutPlaneOffset;
                                    scanner.Save();
                                }
                            }
                        }
                    }
                }

                Report.Info(Common.Resources.Messages.CutPlane_Success);
                return true;
            }
        }

        // a convenience function to help generate data
        public static bool CopyPresetAlignment(List<string> groups)
        {
            // Copies a preset scanner's transform file over the group's transform file for each
            // scan group. Groups that are missing, not scans, or whose scanner is missing or not a
            // preset are skipped without a report. Its only return statement returns true.
            foreach (string groupID in groups)
            {
                ScanGroup selectedGroup = Project.getGroup(groupID);
                if (selectedGroup != null && selectedGroup.IsScan())
                {
                    Scanner scanner = ScannerManager.GetScannerByID(selectedGroup.FirstScan().ScannerID);
                    if (scanner != null && scanner.IsPreset)
                    {
                        //preset transformation file exists
                        Common.Files.CopyFile(scanner.transformFileFullName, selectedGroup.TransformFileFullName);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Inside a Report.Quiet scope, checks the rotary calibration and connection, returning
        /// false if either fails. It then writes a rotary transform into each scan group's
        /// transform file. The transform is built from the first scanner's directory and the rotary
        /// angles of the group's first scan.
        /// </summary>
        public static bool ApplyRotaryAlignment(List<string> groups)
        {
            using (new Report.Quiet())
            {
                // confirm a valid calibration
                if (!ScannerManager.IsRotaryCalibrated())
                {
                    return false;
                }

                // confirm the rotary scanner is still connected
                if (!IsRotaryConnected())
                {
                    return false;
                }

                // rotary align any selected groups
                foreach (string groupID in groups)
                {
                    // fetch the scan group
                    ScanGroup selectedGroup = Project.getGroup(groupID);
                    // make sure it's a valid scan group.
                    if (selectedGroup != null && selectedGroup.IsScan())
                    {
                        // fetch the scanning information
                        Scan scan = selectedGroup.FirstScan();

                        // make sure scanner list is not empty.
                        if (ScannerManager.NumScanners == 0)
                        {
                            // This check sits inside the loop, so it is reached only when at least
                            // one listed group is a valid scan group.
                            return Report.Error(Common.Resources.Errors.NoScannersFound);
                        }

                        // Fetch the first scanner- assumes a simple application to a single scanner group
                                                
                        Scanner scanner = ScannerManager.GetFirstScanner();

                        // Every group uses the same first scanner, whatever scanner its scan came
                        // from. When that scanner is not rotary-calibrated, the group is skipped
                        // without a report.
                        if (scanner.IsRotaryCalibrated())
                        {
                            Registrator.REG_RotarySetTransform(scanner.Dir, scan.rotaryAngles, selectedGroup.TransformFileFullName);
                        }
                    }
                }
            }

            // Reached after the Quiet scope is disposed.
            return Report.Success();
        }

        /// <summary>
        /// Aligns the loaded and selected groups with the method chosen in the settings. The
        /// optional control is passed through to the AlignJob.
        /// </summary>
        [CategoryAttribute("Processing")]
        [DescriptionAttribute("Aligns one or more unlocked meshes to any locked meshes. Meshes must be loaded. Note that the alignment method used is based on the Processing_Alignment_Type setting.")]
        [ReturnsAttribute("true if successful, false if unsuccessful.")]
        [RegisterScriptMethod]
        public static bool Align(D3DControl d3dControl = null)
        {
            using (new Common.Tracker())
            {
                // on-demand align. the target scan group will become the last scan in the group. 
                if (Project.nLoaded() == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScansLoaded);
                }

                if (Project.nSelected() == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScansSelected);
                }

                // The setting integer is cast without validation. A value with no case in the
                // switch below leaves the locked group as an empty string.
                AlignType type = (AlignType)LORBELIX.Properties.Settings.Default.Processing_Alignment_Type;
                Project.SelectionFlags flags = Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SelectedOnly;
                List<string> groups = Project.getGroups(flags);
                if (groups == null || groups.Count == 0)
                {
                    return Report.Error(Common.Resources.Errors.AlignmentFailed);
                }

                // precondition 1: locked scan that is still loaded
                string lockedGroup = "";
                // ICP, SELECTED_ICP and MARKERS need a locked reference. lockBaseScan may lock a
                // selected group as a side effect.
                switch (type)
                {
                    case AlignType.ICP:
                    case AlignType.SELECTED_ICP:
                    case AlignType.MARKERS:
                        lockedGroup = lockBaseScan();
                        if (lockedGroup == null)
                        {
                            return Report.Error(Common.Resources.Errors.LoadedLockedScanRequired);
                        }

                        if (!groups.Contains(lockedGroup))
                        {
                            // The reference goes to the front. For example, with selected groups
                            // {B, C} and an unselected locked group A, the job gets {A, B, C}, and
                            // C becomes the last aligned group.
                            groups.Insert(0, lockedGroup);
                        }
                        break;
                }

                AlignJob job = new AlignJob(type, groups, d3dControl, lockedGroup);

                job.evalFineAlignment = true;
                processingProgress.perform(job);
                // Recorded before job.result is checked, so it is updated even when the alignment
                // fails.
                Project.lastAlignedGroup = groups[groups.Count - 1];
                EngineHandler.CallProjectUpdate();
                return job.result;
            }
        }

        /// <summary>
        /// Needs exactly one loaded, selected mesh group, which is locked, and exactly one loaded,
        /// selected marker group, which is unlocked. If the mesh check passes but the marker check
        /// fails, the mesh group stays locked.
        /// </summary>
        public static bool scaleAlignMarkers()
        {
            using (new Common.Tracker())
            {
                List<String> groups = Project.getGroups(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.MeshOnly);
                if (groups == null || groups.Count != 1)
                {
                    return Report.Error(Common.Resources.Errors.Markers_SelectFileAndScan);
                }
                Project.Lock(groups[0]);

                groups = Project.getGroups(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.MarkersOnly);
                if (groups == null || groups.Count != 1)
                {
                    return Report.Error(Common.Resources.Errors.Markers_SelectFileAndScan);
                }
                Project.unlock(groups[0]);

                // The job list holds only the marker group; the locked mesh group is not in it.
                AlignJob job = new AlignJob(AlignType.MARKERS_SCALE, groups);

                job.evalFineAlignment = true;
                processingProgress.perform(job);
                EngineHandler.CallProjectUpdate();
                return job.result;
            }
        }


        //precondition is to have at least one scan loaded
        public static string lockBaseScan()
        {
            // Chooses the alignment reference among loaded groups in three passes. The first pass
            // takes a locked group that is not selected, the second a selected locked group, and
            // the third the first selected group, locking it if needed. Null is returned only when
            // no loaded group is selected and none is locked. For example, with A selected and
            // unlocked and B neither selected nor locked, A is locked and returned.
            List<String> groups = Project.getGroups(Project.SelectionFlags.LoadedOnly);

            // any locked groups that is not selected?
            foreach (string group in groups)
            {
                if (!Project.isSelected(group) && Project.isLocked(group))
                {
                    return group;
                }
            }

            // any selected and locked scan groups?
            foreach (string group in groups)
            {
                if (Project.isSelected(group) && Project.isLocked(group))
                {
                    return group;
                }
            }

            // first selected group?
            foreach (string group in groups)
            {
                if (Project.isSelected(group))
                {
                    if (!Project.isLocked(group))
                    {
                        // This lock stays in place even if the alignment that follows fails.
                        Project.Lock(group);
                    }
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the group nearest the end of the list, other than groupID, that has exactly one
        /// scan from the same scanner as groupID's only scan. Returns null when groupID is missing
        /// or doesn't have exactly one scan.
        /// </summary>
        private static string pickLastTransformation(string groupID, List<string> groups)
        {
            ScanGroup scanGroup = Project.getGroup(groupID);
            if (scanGroup == null || scanGroup.NumScans != 1)
            {
                return null;
            }
            // Despite its name, the variable holds the group's only scan.
            Scan scanner = scanGroup.listScans.First();
            // The explicit type argument selects LINQ's Enumerable.Reverse, which returns a
            // reversed sequence and leaves the list unchanged, not List.Reverse, which reorders it
            // in place. For example, with [A, B, C], groupID C and B from the same scanner, B is
            // returned before A is examined.
            foreach (string tmpID in groups.Reverse<String>())
            {
                if (tmpID == groupID)
                {
                    continue;
                }
                ScanGroup tmpGroup = Project.getGroup(tmpID);
                if (tmpGroup.NumScans != 1)
                {
                    continue;
                }
                if (tmpGroup.FirstScan().ScannerID != scanner.ScannerID)
                {
                    continue;
                }
                return tmpID;
            }
            return null;
        }

        /// <summary>
        /// Aligns a newly added group against an earlier one, according to the auto-alignment
        /// setting. It returns true without aligning when the type is NONE or no reference group is
        /// found. Otherwise the reference group is locked and placed first in the job list.
        /// </summary>
        public static bool AutoAlign(string groupID)
        {
            using (new Common.Tracker(new object[] { groupID }))
            {
                ScanGroup group = Project.getGroup(groupID);
                if (group == null || group.NumScans == 0)
                {
                    return false;
                }

                AlignType type = AlignType.NONE;
                // Values other than 0, 1 and 2 leave the type as NONE, so the method returns true
                // without aligning.
                switch (LORBELIX.Properties.Settings.Default.Scanning_AutoAlignmentType)
                {
                    case 0: //NONE
                        type = AlignType.NONE;
                        break;
                    case 1: //ICP
                        type = AlignType.ICP;
                        break;
                    case 2: //MARKERS
                        type = AlignType.MARKERS;
                        break;
                }

                if (type == AlignType.NONE)
                {
                    return true;
                }

                List<string> groups = new List<string>();

                // At this point only ICP or MARKERS remain, so this branch always runs.
                if (type == AlignType.ICP || type == AlignType.MARKERS)
                {
                    // Loaded, locked, single-scan groups are tried first. If none came from the
                    // same scanner, the search is repeated over all loaded single-scan groups.
                    List<string> allLoaded = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.LockedOnly);
                    string lastAlignedGroup = pickLastTransformation(groupID, allLoaded);
                    if (lastAlignedGroup == null)
                    {
                        allLoaded = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly);
                        lastAlignedGroup = pickLastTransformation(groupID, allLoaded);
                    }

                    if (string.IsNullOrEmpty(lastAlignedGroup))
                    {
                        return true;
                    }

                    Project.Lock(lastAlignedGroup);
                    groups.Add(lastAlignedGroup);
                    //backup existing transformation
                    Project.saveGroupTransform(lastAlignedGroup, group.TransformFileFullName);
                    //restore previous transformation just in case the alignment fails
                    if (Project.isLoaded(groupID) && !Project.loadGroupTransform(groupID))
                    {
                        Report.Error(string.Format(Common.Resources.Errors.ScanPreviousTransformNotFound, group.alias));
                    }
                }

                LuaFunction preFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PreAlignment);
                if (preFunc != null)
                {
                    preFunc.Call(groupID);
                }

                // The target goes last, so the job list is [reference, groupID].
                groups.Add(groupID);

                AlignJob job = new AlignJob(type, groups);
                processingProgress.perform(job);

                // The post-alignment hook runs before the result is checked, so it also runs after
                // a failed alignment.
                LuaFunction postFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PostAlignment);
                if (postFunc != null)
                {
                    postFunc.Call(groupID);
                }

                if (!job.result)
                {
                    return false;
                }

                EngineHandler.CallProjectUpdate();
                return true;
            }
        }

        /// <summary>
        /// Script-facing global alignment. Groups are passed straight to the job; this method does
        /// not check whether they are loaded.
        /// </summary>
        [CategoryAttribute("Processing")]
        [DescriptionAttribute("Runs a thorough global alignment. Note that the meshes must already be loaded.")]
        [ReturnsAttribute("true if successful, false if unsuccessful.")]
        [ParameterAttribute("groups", "a list of one or more scan group IDs", "{ \"1\", \"2\", \"3\", \"4\" }")]
        [ParameterAttribute("type", "Alignment type. Must be 3.", "3")]
        [RegisterScriptMethod]
        public static bool FineAlign(List<string> groups, int type)
        {
            using (new Common.Tracker())
            {
                AlignType alignType = (AlignType)type;
                // Null, empty and single-group lists are rejected before the type is checked.
                if (groups == null || groups.Count <= 1)
                {
                    return Report.Error(Common.Resources.Errors.FineAlignMultipleSelectedMeshRequired);
                }

                // Only the FINE_ICP value is accepted; every other integer is rejected.
                if (alignType != AlignType.FINE_ICP)
                {
                    return Report.Error(Common.Resources.Errors.UnsupportedFineAlignType);
                }

                AlignJob job = new AlignJob(AlignType.FINE_ICP, groups);
                processingProgress.perform(job);
                if (!job.result)
                {
                    return false;
                }
                EngineHandler.CallProjectUpdate();
                return true;
            }
        }

        /// <summary>
        /// Clears the temporary group, runs ScannerManager.PreScan, and starts a hand scan into the
        /// temporary group. The scan's callbacks call the pre- and post-scan Lua hooks with the
        /// scanner name. PostScan runs only when the try block ends without an early return.
        /// </summary>
        public static bool HandScan()
        {
            Project.clearTempGroup();

            try
            {
                if (!ScannerManager.PreScan())
                {
                    return Report.Error(Common.Resources.Errors.PreScanFail);
                }

                LuaFunction preFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PreScan);
                LuaFunction postFunc = ScriptManager.GetFunction(LORBELIX.Properties.Settings.Default.Scripting_Function_PostScan);

                // The integer setting is cast to the engine's GenerateType and then converted to
                // the scan's own enum.
                Scan.GenerateType generateType = ConvertToScanGenerateType((GenerateType)LORBELIX.Properties.Settings.Default.Scanning_Generation_Type);

                ScanGroup group = Project.getGroup(Project.tempGroupName);
                if (group == null)
                {
                    return false;
                }

                // The Lua functions were looked up once before the scan, and the callbacks close
                // over those references.
                int result = ScannerManager.StartHandScan(
                    group,
                    generateType,
                    (scannerName) =>
                    {
                        if (preFunc != null) { preFunc.Call(scannerName); }
                    },
                    (scannerName) =>
                    {
                        if (postFunc != null) { postFunc.Call(scannerName); }
                    });

                // A negative result is reported but does not end the method. PostScan still runs,
                // and true is returned if it succeeds.
                if (result < 0)
                {
                    Report.Error(Common.Resources.Errors.ScanFailed);
                }
            }
            finally
            {
                // The project update is raised on every exit from the try block, including early
                // returns.
                EngineHandler.CallProjectUpdate();
            }

            if (!ScannerManager.PostScan())
            {
                return Report.Error(Common.Resources.Errors.PostScanFail);
            }

            return true;
        }

        /// <summary>
        /// In normal mode, asks the user whether to keep the hand scan. A kept scan is finished as
        /// a job, moved out of the temporary group, saved, reloaded and selected. A discarded scan
        /// is cleaned up; in debug mode its images are moved to a numbered folder and opened. Every
        /// return statement returns true.
        /// </summary>
        public static bool PostHandScan(ref List<string> newGroups)
        {
            ScanGroup group = Project.getGroup(Project.tempGroupName);
            bool save = false;
            if (!PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_CaptureOnlyMode)
            {
                // A maximized topmost form is the owner, so the question appears above other
                // windows.
                Form topMost = new Form { WindowState = FormWindowState.Maximized, TopMost = true };
                if (DialogResult.Yes == LORBELIXMsg.ShowYesNo(topMost, Common.Resources.Messages.SaveHandScan))
                {
                    save = true;
                }
            }
            EngineHandler.CallHandScanRemovePreviewEvent();
            if (save)
            {
                bool postWorkResult = false;
                bool ignoreCutplanes = LORBELIX.Properties.Settings.Default.Processing_IgnoreCutPlanes;
                GenericJob fineAlignJob =
                    new GenericJob(
                        () =>
                        postWorkResult = ScannerManager.HandScanPostWork(group, ignoreCutplanes));
                // Polls every 50 ms until the shared progress object is idle, so the new job is
                // not started while another one is running.
                while (((ProcessingProgress)processingProgress).isBusy)
                {
                    Thread.Sleep(50);
                }
                // InvokeIfRequired marshals onto the UI thread. The lambda sets postWorkResult,
                // which is read on the next line.
                EngineHandler.InvokeIfRequired(() => processingProgress.perform(fineAlignJob, "Handheld Scan",
                                                                                "Finishing Scan..."));
                if (!postWorkResult)
                {
                    // When finishing fails, the temporary group is cleared and the method still
                    // returns true, without adding anything to newGroups.
                    Project.clearTempGroup();
                    return true;
                }
                string targetID = null;
                // moveInTempGroup returns the ID the scan is given in the project; it is passed
                // back to the caller through newGroups.
                targetID = Project.moveInTempGroup();
                newGroups.Add(targetID);
                Project.saveGroup(targetID);
                GenericJob loadJob = new GenericJob(() =>
                    {
                        // Unloading before loading makes the view show the data just saved, not a
                        // copy held in memory.
                        Project.unloadGroup(targetID);
                        Project.loadGroup(targetID);
                        Project.select(targetID);
                        EngineHandler.CallProjectUpdate();
                    });
                EngineHandler.InvokeIfRequired(() => processingProgress.perform(loadJob, "Loading", "Loading Scan..."));
                if (PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_EnableDebugMode)
                {
                    ScanGroup groupTemp = Project.getGroup(targetID);
                    // The debug images are in the DebugImages folder of the group's scan folder
                    // named 1.
                    string debugFolder = groupTemp.Dir + "\\1\\DebugImages";
                    System.Diagnostics.Process.Start(debugFolder);
                }
                return true;
            }
            ScannerManager.CleanUpHandScan();
            if (!PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_EnableDebugMode)
            {
                return true;
            }
            ScanGroup groupTemp2 = Project.tempGroup();
            // The folder sits under the project ID path, named after the group counter plus _temp.
            // The counter is then incremented, so the next discarded run uses a new folder. For
            // example, counter 7 gives 7_temp\DebugImages, and the counter becomes 8.
            string debugFolder2 = Path.Combine(Project.projectID, Project.groupCounter + "_temp", "DebugImages");
            Project.groupCounter++;
            Common.Files.CreateDirectory(debugFolder2);
            Common.Files.MoveDirectory(groupTemp2.Dir + "\\1\\DebugImages", debugFolder2);
            System.Diagnostics.Process.Start(debugFolder2);
            // The temporary group's directory is deleted only after its debug images have been
            // moved out.
            Common.Files.DeleteDirectory(groupTemp2.Dir);
            return true;
        }

        [RegisterScriptMethod]
        [DescriptionAttribute("Scans into the project using the scanner(s) defined in the current calibration. Note that the Scanning_Generation_Type setting will affect whether the resulting scan is automatically processed or not, and if so, whether to generate a complete mesh or just a point cloud.")]
        [ReturnsAttribute("true if successful, false if unsuccessful, as well as a list of one or more output group IDs.")]
        [CategoryAttribute("Scanning")]
        public static bool Scan(out List<string> newGroups)
        {
            // Uses the generation type from the settings with false as the third argument. The
            // conditional passes the overload's boolean result through unchanged.
            using (new Common.Tracker())
            {
                return Scan(out newGroups, (GenerateType)LORBELIX.Properties.Settings.Default.Scanning_Generation_Type, false)
                           ? true
                           : false;
            }
        }

        /// <summary>
        /// Convenience overload that discards the list of new group IDs.
        /// </summary>
        public static bool Scan()
        {
            List<string> newGroups;
            return Scan(out newGroups);
        }
    }
}
