/*
 * Runs a scan from capture to saved, aligned groups, and also covers the later steps: 360-degree
 * rotary scanning, combining and uncombining groups, finalizing groups into one mesh, clean-up
 * presets, script and IPC callbacks, and getting or setting a group's transform. ScanWithSettings
 * picks the path: easy-mode exposure first if enabled, then a rotary Scan360, or else an HDR or
 * plain Scan. Scan fills the project's temp group, splits it into new groups, processes them, then
 * aligns and saves them. Scan360 chains capture, fine alignment, Combine and Finalize. These steps
 * share state through Settings.Default, which they change for one step and then set back. Long
 * steps run as jobs through processingProgress.perform and report back through each job's result.
 */
using System;
using System.Collections.Generic;
using PluggableScannerBase;
using CommonUI;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORBELIX;
using Common;
using LORBELIX.Properties;
using LuaInterface;
using Common.Resources;

/// <summary>
/// Holds methods that allow for scanning with, processing and rendering of scans. In addition to scanning, 
/// some methods regarding scan exposure and transformations are also included.
/// </summary>
namespace LORBELIX
{
    static partial class Engine
    {
        /// <summary>
        /// Scans the the specified generate type.
        /// </summary>
        /// <param name="generateType">Type of the generate.</param>
        /// <returns></returns>
        public static bool Scan(out List<string> newGroups, GenerateType generateType, bool hdr)
        {
            // newGroups gets an empty list first, so every early return below still hands the
            // caller a non-null list.
            newGroups = new List<string>();

            // capture into temp folder
            Project.clearTempGroup();

            // Every scanner's high-sensitivity flag is set from the wide-phase setting before
            // capture, so each capture uses the current value.
            foreach (Scanner scanner in ScannerManager.scannerList)
            {
                scanner.CapsHighSensitivityEnabled = Settings.Default.Scanning_WidePhase_Enabled;
            }

        	// Capture fills the temp group. On failure the method returns false and newGroups is
        	// still empty.
        	if (!CaptureGroup(Project.tempGroupName, hdr, generateType)) return false;
            // When write-to-disk is off, the scan counts as done once capture succeeds. No groups
            // are moved, processed or aligned, and newGroups stays empty.
            if (!PluggableScannerBase.Properties.Settings.Default.Scanning_WriteToDisk) return true;

            // move temp folder to new directories
            newGroups = Project.moveInSplitTempGroup(hdr ? "HDR" : null);
            // The temp group has just been split into new groups, tagged "HDR" when hdr is true.
            // Preset alignment is copied onto them before any rotary transform, so the rotary
            // matrix is applied after the preset.
            CopyPresetAlignment(newGroups);

            // add rotary align matrix
            if (Settings.Default.Scanning_Rotary_Enabled || Settings.Default.Scanning_Rotary_ManualRotaryAlignment_Enabled)
            {   
                // The turntable transform is applied only when rotary or manual rotary alignment
                // is enabled and the ignore flag is off.
                if (!Settings.Default._IgnoreRotaryTransform)
                    ApplyRotaryAlignment(newGroups); // this gets rotary transform from turntable
            }

            // process files
            bool pass = ProcessGroups(newGroups, generateType);

            // callback
            EngineHandler.CallProjectUpdate();
            // The project update fires even when processing failed, so the new groups appear
            // before the error's result is returned.
            if (!pass) return Report.Error();

            // auto align files
           foreach (var g in newGroups)
           {
               // If any new group is not loaded, the method returns true at once. Saved
               // transforms, auto-alignment and saving are then skipped for all groups, not just
               // the unloaded one.
               if (!Project.isLoaded(g)) return true;
           }

            // Saved transforms go onto every group before any alignment runs, so each alignment
            // starts from the saved pose.
            foreach (string id in newGroups)
                    Project.ApplySavedTransform(id);

            // Alignment stops at the first group that fails. Groups aligned before it keep their
            // new pose, but nothing is saved, because saving comes after this loop.
            foreach (string id in newGroups)
                if (!AutoAlign(id))
                    return false;

            // Groups and then their transforms are saved only after every alignment passed.
            Project.saveGroups(newGroups);
            foreach (string id in newGroups)
                Project.saveTransforms(id);

            // A TRANSFORM update is raised only when an auto-alignment type other than 0 is set.
            // With type 0 the transforms were applied but no transform event goes out.
            if (Settings.Default.Scanning_AutoAlignmentType != 0)
                EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.TRANSFORM);
            return true;
        }

        /// <summary>
        /// Convenience overload: the new group list is discarded and unloadOnFailedAlign keeps its
        /// default of false.
        /// </summary>
        public static bool ScanWithSettings() { return ScanWithSettings(out _); }

        public static void ScanWithSettingsInvoke()
        {
            // A call from a thread that needs marshalling re-enters this method through
            // EngineHandler.Invoke. The re-entered call then sees InvokeRequired false and scans
            // in the else branch.
            if (EngineHandler.InvokeRequired)
                EngineHandler.Invoke(new Action(() => ScanWithSettingsInvoke()));
            else
                ScanWithSettings(out _);
        }

        /// <summary>
        /// Scans the with settings.
        /// </summary>
        /// <returns></returns>
        public static bool ScanWithSettings(out List<string> newGroups, bool unloadOnFailedAlign = false)
        {
            // newGroups stays null if easy-mode exposure fails. The null check before UnloadGroups
            // below covers that case.
            newGroups = null;
            bool pass = false;
            // useHDR starts from the HDR setting, but in easy mode AutoSetExposure overwrites it
            // with its own decision.
            bool useHDR = PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled;
            bool useEasySettings = Settings.Default.Scanning_EasyScan_Enabled;

            try
            {
                // Video state is saved only in easy mode. The finally block restores it only in
                // easy mode, so the save and the restore always pair up, even on an early return
                // or an exception.
                if (useEasySettings)
                {
                    // save video state
                    ScannerManager.SaveVideoState();

                    // Easy Mode set exposure value
                    if (!AutoSetExposure(false, out useHDR)) return false;
                }

                // A rotary scan with a positive scan count returns Scan360's result directly. That
                // skips the groups-added script call and the unload-on-failure step below, but the
                // finally block still restores video state.
                if (Settings.Default.Scanning_Rotary_Enabled
                    && Settings.Default.Scanning_Rotary_NumScans > 0)
                    return Scan360(Settings.Default.Scanning_Rotary_NumScans, useHDR, out newGroups);

                // Outside rotary mode, the HDR choice from easy mode or from settings picks
                // between the HDR and plain scan.
                pass = useHDR ? ScanHDR(out newGroups) : Scan(out newGroups);
            }
            finally
            {
                if (useEasySettings) ScannerManager.RestoreVideoState();
            }

            if (pass)
            {
                // The script function is looked up by the name stored in settings. If no such
                // function exists, nothing is called.
                LuaFunction groupsAdded = ScriptManager.GetFunction(Settings.Default.Scripting_Function_GroupsAdded);
                if (groupsAdded != null)
                    groupsAdded.Call(newGroups);
            }
            else
            {
                // Unloading on failure needs three things: the caller asked for it, the
                // motion-detector setting allows it, and a group list exists. After a failed
                // capture the list from Scan is empty, so nothing is unloaded.
                if (unloadOnFailedAlign
                    && Settings.Default.Scanning_MotionDetector_UnloadOnFailedAlign
                    && newGroups != null) UnloadGroups(newGroups);
            }

            return pass;
        }
        
        /// <summary>
        /// Scans 360.
        /// </summary>
        /// <returns></returns>
        public static bool Scan360(int numScans, bool HDR, out List<string> newGroups)
        {
            // Captures numScans rotary scans into new groups. Any failure stops here with false.
            if (!Rotary360Scan(1, numScans, HDR, out newGroups))
                return false;

            // With generation type 2 the result is returned right after capture, without loading,
            // aligning or combining.
            if (Settings.Default.Scanning_Generation_Type == 2)
                return true;

            // Groups must be loaded before fine alignment and combining can use them.
            if (!LoadGroups(newGroups))
                return false;

            // align360 works as a level, each step adding to the last. At 1 or more: fine align.
            // At 2 or more: combine. At 3: finalize with merging type 0. At 4: combine keeping
            // overlaps, then finalize with merging type 1. Example: level 3 fine-aligns, combines
            // without voxel grid, stitches, and applies the reflected saved transform.
            int align360 = Settings.Default.Scanning_Rotary_MergeAfterRotaryScan;

            // Fine alignment runs only from level 1 up and only when the auto-alignment type is
            // not 2. A failure reports the fine-alignment error.
            if(Settings.Default.Scanning_AutoAlignmentType != 2
                && align360 >= 1 )
                if (!FineAlign(newGroups, 3))
                    return Report.Error(Errors.UI_FineAlignmentFailed);

            // Combine all
            string newId = "";
            if (align360 >= 2)
            {
                // Voxel-grid combining is forced off for this combine, whatever the user set, and
                // the original value is put back right after.
                bool origVox = Settings.Default.Processing_Combine_EnableVoxelGridCombine;
                Settings.Default.Processing_Combine_EnableVoxelGridCombine = false;

                // Overlapping data is kept only at level 4. Otherwise the user's own setting
                // applies to the combine.
                bool origOverlap = Settings.Default.Processing_Combine_KeepOverlappingData;

                if(align360 == 4)
                    Settings.Default.Processing_Combine_KeepOverlappingData = true;
                
                bool pass = Combine(newGroups, out newId);

                // Both combine settings are restored whether or not Combine passed.
                Settings.Default.Processing_Combine_EnableVoxelGridCombine = origVox;
                Settings.Default.Processing_Combine_KeepOverlappingData = origOverlap;

                // newGroups now holds only the combined id. If Combine failed before its job
                // succeeded, that id is null, so the caller gets a one-element list holding null.
                newGroups.Clear();
                newGroups.Add(newId);
                if (!pass) return false;

                if (align360 >= 3)
                {
                    // The merging type is saved and then forced for this finalize. Level 3 uses 0,
                    // the stitch path, and level 4 uses 1, the merge job.
                    int origMerging = Settings.Default.Processing_Merging_Type;
                    if (align360 == 3)
                        Settings.Default.Processing_Merging_Type = 0;

                    if (align360 == 4)
                        Settings.Default.Processing_Merging_Type = 1;

                    // Finalize replaces newGroups with its single output group id.
                    bool pass360 = Finalize(new List<string> { newId }, out newGroups);

                    // The merging type is restored before the pass check, so it is back even when
                    // finalizing failed.
                    Settings.Default.Processing_Merging_Type = origMerging;

                    if (!pass360) return false;
                }
            }

            // Only levels 3 and 4 reapply the saved transform to the finalized group. At level 2
            // the combined group keeps its current transform.
            if (align360 > 2)
            {
                foreach (var g in newGroups)
                    Project.ApplySavedTransformReflectCurrentTransform(g);
            }
            
            // save project
            Project.saveProject();

            // select
            Project.setSelectedGroups(newGroups);
            // LOAD and then TRANSFORM events are raised so views pick up both the new groups and
            // their poses.
            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.LOAD);
            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.TRANSFORM);

            return true;
        }
        
        /// <summary>
        /// Scans with HDR.
        /// </summary>
        /// <returns></returns>
        [Description("Scan the object at different exposures and combine them into one scan to get maximum data."), Category("Scanning"), RegisterScriptMethod, Returns("true if successful, false if unsuccessful, as well as a list of new scan group IDs.")]
        public static bool ScanHDR(out List<string> newGroups)
        {
            using (new Tracker())
            {
                // The stored generation type setting is cast to GenerateType and used for this HDR
                // scan.
                return ScanHDR(out newGroups, (GenerateType)Settings.Default.Scanning_Generation_Type);
            }
        }

        /// <summary>
        /// Scans the high dynamic range.
        /// </summary>
        /// <returns></returns>
        public static bool ScanHDR(out List<string> newGroups, GenerateType generateType)
        {
            // An HDR scan is the normal Scan path with hdr true, which tags the split groups
            // "HDR".
            return Scan(out newGroups, generateType, true);
        }
        
        /// <summary>
        /// Starts live scanning.
        /// </summary>
        /// <returns></returns>
        [Category("Scanning"), RegisterScriptMethod, Description("Enable live scan mode, then begin scanning using current scan options."), Returns("true if successful, false if unsuccessful.")]
        public static bool StartLiveScan()
        {
            using (new Tracker())
            {
                // The motion-detector setting is turned on before the live-scan manager starts. It
                // stays on even if Start returns false.
                PluggableScannerBase.Properties.Settings.Default.Scanning_MotionDetector_Enabled = true;
                return LiveScanManager.Start();
            }
        }

        /// <summary>
        /// Stops the live scanning.
        /// </summary>
        /// <returns></returns>
        [RegisterScriptMethod, Category("Scanning"), Description("Stop live scan mode, if it was enabled."), Returns("true if successful, false if unsuccessful, as well as a list of new scan group IDs acquired during live scanning.")]
        public static bool StopLiveScan(out List<string> newGroups)
        {
            using (new Tracker())
            {
                // Stopping clears the motion-detector flag that StartLiveScan sets, after the stop:
                // clearing it unticks scan setup's live-scan box, whose handler stops live scanning too.
                bool stopped = LiveScanManager.Stop(out newGroups);
                PluggableScannerBase.Properties.Settings.Default.Scanning_MotionDetector_Enabled = false;
                return stopped;
            }
        }

        /// <summary>
        /// Does an easy scan.
        /// </summary>
        /// <returns></returns>
        [Category("Scanning"), Description("Determines exposure settings, then does a scan. HDR will be used if necessary."), Returns("true if successful, false if unsuccessful, as well as a list of new scan group IDs."), RegisterScriptMethod]
        public static bool EasyScan(out List<string> newGroups)
        {
            using (new Tracker())
            {
                // Unlike ScanWithSettings, this always saves and restores video state. It never
                // takes the rotary path or calls the groups-added script.
                newGroups = null;
                try
                {
                    // save video state
                    ScannerManager.SaveVideoState();
                    // If exposure setup fails, the method returns false with newGroups null, and
                    // video state is still restored by the finally block.
                    if (!AutoSetExposure(false, out bool useHDR)) return false;
                    return useHDR ? ScanHDR(out newGroups) : Scan(out newGroups);
                }
                finally
                {
                    ScannerManager.RestoreVideoState();
                }
            }
        }

        /// <summary>
        /// Scans the spheres.
        /// </summary>
        /// <returns></returns>
        public static bool ScanSpheres()
        {
            using (new Tracker())
            {
                // Sphere capture reuses the temp group, so anything left in it is cleared first.
                Project.clearTempGroup();
                // The sphere flag is set only for the capture and is cleared whether or not the
                // capture succeeds.
                PluggableScannerBase.Properties.Settings.Default.Scanning_ScanSphere = true;
                bool captured = CaptureGroup(Project.tempGroupName, false, GenerateType.MESH);
                PluggableScannerBase.Properties.Settings.Default.Scanning_ScanSphere = false;
                if (!captured) return false;
                // The temp group is processed as a mesh before it is split, which is the reverse
                // of Scan, where processing follows the split.
                if (!Process(Project.tempGroupName, GenerateType.MESH)) return false;
                List<string> newGroups = Project.moveInSplitTempGroup(null);
                CopyPresetAlignment(newGroups);

                // Everything is deselected and unloaded, so afterwards only the first sphere group
                // is selected and loaded.
                Project.deselectAll();
                UnloadAll();
                EngineHandler.CallProjectUpdate();

                // An empty split still fires the project update above before returning false.
                if (newGroups == null || newGroups.Count == 0) return false;

                // Only the first new group is selected and loaded. Any further groups from the
                // split stay unloaded.
                Project.select(newGroups[0]);           
                if (!LoadGroup(newGroups[0])) return false;
                return true;
            }
        }

        /// <summary>
        /// Finalizes the specified groups.
        /// </summary>
        /// <param name="groups">The groups.</param>
        /// <returns></returns>
        public static bool Finalize(List<string> groups)
        {
            using (new Tracker(groups))
            {
                // Same as the two-argument Finalize, with the output id list discarded.
                return Finalize(groups, out _);
            }
        }

        /// <summary>
        /// Finalizes the specified groups.
        /// </summary>
        /// <param name="groups">The groups.</param>
        /// <returns></returns>
        [Description("For each group, creates a unified mesh based on one or more combined meshes. This is affected by the Processing_Merging_Type setting: if it is 0, then the existing data is used as-is; if it is 1, then the data is resampled based on Poisson surface reconstruction. Also note that if the Processing_Finalize_RemoveSourceData setting is false, a new scan group will be created for each group ID."), Category("Processing"), Returns("true if successful, false if unsuccessful, as well as a list of one or more output group IDs."),
        Parameter("groups", "a list of one or more scan group IDs", "{ \"1\", \"2\", \"3\", \"4\" }"), RegisterScriptMethod]
        public static bool Finalize(List<string> groups, out List<string> targetIDs)
        {
            using (new Tracker(groups))
            {
                // combineType -1 means no multi-scan group has been seen yet.
                targetIDs = new List<string>();

                // test for (varying) combine types
                int combineType = -1;

                // test for point cloud
                bool isPointCloudIncluded = false;

                // scan the list of sources
                foreach (string id in groups)
                {
                    ScanGroup _group = Project.getGroup(id);

                    // IMPORTANT: non-existing group stops
                    if (_group == null)
                        return Report.Error(Errors.ScanGroupNotFound, id);

                    // don't needlessly combine
                    if (_group.NumScans > 1)
                    {
                        // Only groups with more than one scan set or check the combine type. For
                        // example, A (3 scans, Overlapping) with B (1 scan, Normal) passes, but
                        // two multi-scan groups with different types stop with an error before any
                        // group is created.
                        if (combineType == -1) combineType = (int)_group.combineType;
                        else if (combineType != (int)_group.combineType)
                            return Report.Error(Errors.CombineCombinedOverlappingFail);
                    }

                    // try to deduce if is point cloud based on contained scans
                    Scan scan = _group.FirstScan();
                    // A single source whose first scan is not a mesh marks the whole input as
                    // point cloud. That sends a point-cloud flag to the merge job and allows auto
                    // hole filling afterwards.
                    if (scan != null && !scan.IsMesh())
                        isPointCloudIncluded = true;
                }

                // groups must hold at least one id. An empty list skips the loop and then throws
                // ArgumentOutOfRangeException at groups[0].
                ScanGroup group = Project.getGroup(groups[0]);

                // generate new id and alias for groups
                string finalID = null;
                // Several sources get a fresh group id as the base. A single source uses its alias
                // with every "final" removed, so an alias "scan3final" gives the base "scan3".
                if (groups.Count > 1) finalID = Project.getNewGroupID();
                else finalID = group.alias.Replace("final", "");

                // The new group's id and alias both come from the same base. The inner Finalize
                // fills this group, and if it fails it deletes the group itself, so this method
                // then returns false with the sources untouched.
                string id2 = Project.extendGroupID(finalID, "final");
                string alias = Project.extendGroupAlias(finalID, "final");

                // add group with appropriate new id
                Project.addGroup(id2, alias);

                // finalize all files into target group
                if (!Finalize(groups, id2, isPointCloudIncluded || combineType == (int)ScanGroup.CombineType.PointCloud))
                    return false;

                // remove sources if specified
                if (Settings.Default.Processing_Finalize_RemoveSourceData) Project.deleteGroups(groups);

                // add new id to list of ids created
                targetIDs.Add(id2);

                // update gui
                if (targetIDs.Count != 1) Report.Error(Errors.ScansNotFinalized + Environment.NewLine + Messages.UI_CheckStatusBarForInfo);

                // By this point the sources may already be deleted if the remove-source setting is
                // on. The selection becomes just the final group.
                Project.setSelectedGroups(targetIDs);
                EngineHandler.CallProjectUpdate();
                return true;
            }
        }

        /// <summary>
        /// Finalizes to the specified target ID.
        /// </summary>
        /// <param name="sourceIDs">The source IDs.</param>
        /// <param name="targetID">The target ID.</param>
        /// <param name="isPointCloudIncluded"> </param>
        /// <returns>
        /// True if successful, false otherwise
        /// </returns>
        public static bool Finalize(List<string> sourceIDs, string targetID, bool isPointCloudIncluded = false)
        {
            using (new Tracker(sourceIDs, targetID))
            {
                // Edits are saved before sources are unloaded, so they are not lost when the
                // groups leave memory.
                SaveGroups(sourceIDs);
                UnloadGroups(sourceIDs);

                bool pass;
                foreach (string groupID in sourceIDs)
                {
                    // Each source's transforms are backed up before being baked into its data.
                    // They are restored after the stitch or merge, so the sources keep their own
                    // transforms.
                    Project.storeBackupTransforms(groupID);
                    LORBELIX.Combine.bakeGroupTransformIn(groupID);
                }
                
                // stitch or merge the sources
                if (Settings.Default.Processing_Merging_Type == 0)
                {
                    // The stitch path sets the merging smooth setting to 0 and leaves it at 0
                    // after this call.
                    Settings.Default.Processing_Merging_Smooth = 0;
                    
                    // remove overlapping data first maybe
                    if (sourceIDs.Count > 1)
                    {
                        // With more than one source, each mesh is backed up before overlap removal
                        // and restored after the stitch. The stitch sees trimmed meshes, but the
                        // sources end up unchanged.
                        foreach (string s in sourceIDs)
                            Project.storeBackupMeshes(s);

                        RemoveOverlappingData(sourceIDs);
                    }

                    pass = false;
                    // The stitch job's result decides pass. Assigning false first only matters if
                    // the job never sets its result.
                    StitchJob finalizeJob = new StitchJob(sourceIDs, targetID);
                    processingProgress.perform(finalizeJob);
                    pass = finalizeJob.result;

                    if (sourceIDs.Count > 1)
                    {
                        foreach (string s in sourceIDs)
                            Project.restoreBackupMeshes(s);
                    }
                }
                else if (Settings.Default.Processing_Merging_Type == 1)
                {
                    // The merge job gets the point-cloud flag worked out by the caller.
                    MergingJob mergeJob = new MergingJob(sourceIDs, targetID, isPointCloudIncluded);
                    processingProgress.perform(mergeJob);
                    pass = mergeJob.result;
                }
                else
                {
                    return Report.Error(Errors.MergeTypeUnsupported);
                }
                
                foreach (string groupID in sourceIDs)
                {
                    Project.restoreBackupTransforms(groupID);
                }
                

                // handle failure
                if (!pass)
                {
                    // On failure the target group is deleted. Sources stay unloaded, with their
                    // transforms already restored.
                    Project.deleteGroup(targetID);
                    return false;
                }

                if (isPointCloudIncluded)
                {
                    // automatically hole fill only if point cloud
                    int autoHoleFilling = Settings.Default.Processing_Merging_AutoHoleFilling;
                    // Hole filling runs only for point-cloud input with a positive setting, and
                    // that value is passed on as the argument.
                    if (autoHoleFilling > 0)
                    {
                        AutoHoleFill(targetID, Settings.Default.Processing_Merging_AutoHoleFilling);
                    }
                }

                // handle texturing and colouring
                if (Settings.Default.Processing_Merging_ColourProcessing == 2)
                {
                    // Colour processing 2 builds a texture. The plugin is found from the scanner
                    // id on the first scan of the first source.
                    ScanGroup grp = Project.getGroup(targetID);
                    Plugin plugin = PluginManager.GetPlugin(Project.getGroup(sourceIDs[0]).FirstScan().ScannerID);

                    // Reprojection from the sources is used when the plugin supports it. A failure
                    // is reported, but finalizing continues.
                    if (plugin != null && plugin.SupportReprojectUVTexture())
                    {
                        var textureSize = Common.Utility.resolution(Settings.Default.Processing_Reproject_Texture_Size);
                        if (!ReprojectUVTexture(sourceIDs, targetID, textureSize.Width, textureSize.Height))
                            Report.Error(Errors.ReprojectionFailed);
                    }
                    else
                    {
                        bool meshParam = false;
                        bool textureGenerated = false;
                 
                        // Without reprojection, the target mesh is parametrized in place, with the
                        // same file as input and output. Vertex colours are then turned into a
                        // texture, which is only tried if parametrizing succeeded.
                        var gjob = new GenericJob((() =>
                        {
                            meshParam = Parametrize.PAR_Parametrize(grp.FirstScan().MeshFileFullName,
                                grp.FirstScan().MeshFileFullName);

                            if (meshParam)
                            {
                                var textureSize = Common.Utility.resolution(Settings.Default.Processing_Reproject_Texture_Size);
                                textureGenerated = Meshing.CC_Color2Texture(grp.FirstScan().MeshFileFullName,
                                    textureSize.Width, textureSize.Height, grp.FirstScan().textureImageFullName);
                            }
                        }));

                        // pauseUI is set just before the job is performed.
                        processingProgress.pauseUI = true;
                        processingProgress.perform(gjob, Messages.UI_Texture_Apply_Title, Messages.UI_GeneratingTexture);

                        // textureGenerated stays false if either step failed. The error is
                        // reported and finalizing goes on without a texture.
                        if (!textureGenerated)
                        {
                            Report.Error(Errors.GenerateUVFail, grp.alias);
                        }
                    }
                }

                // Sources are unloaded again and only the target is loaded for the steps that
                // follow.
                UnloadGroups(sourceIDs);
                LoadGroup(targetID);

                // update texture if mesh
                if (Settings.Default.Processing_Merging_ColourProcessing == 1
                    && Settings.Default.Processing_Finalize_TextureSmooth)
                {
                    // Texture smoothing runs on the target only with colour processing 1 and
                    // smoothing enabled. The configured pass count is doubled, so 3 passes becomes
                    // 6.
                    bool texBlurred = false;
                    var gjob = new GenericJob((() =>
                    {
                        texBlurred = Registrator.REG_RemoveTextureNoise(
                            targetID,
                            Settings.Default.Processing_Finalize_TextureSmooth_FilterSize,
                            Settings.Default.Processing_Finalize_TextureSmooth_Pass * 2);
                    }));

                    processingProgress.pauseUI = true;
                    processingProgress.perform(gjob, Messages.UI_Smoothing_Texture_Title,
                        Messages.UI_Smoothing_VertexColors_Text);
                }

                // save group and alert
                SaveGroup(targetID);
                // The FINALIZE event is raised after saving, then the target is selected and a
                // general update follows.
                EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.FINALIZE);
                Project.select(targetID);
                EngineHandler.CallProjectUpdate();
                return true;
            }
        }

        /// <summary>
        /// Removes the overlapping data.
        /// </summary>
        /// <param name="groupIDs">The group ids.</param>
        /// <returns>
        /// True if successful, false otherwise
        /// </returns>
        public static bool RemoveOverlappingData(List<string> groupIDs)
        {
            // Runs the overlap-removal job through the progress runner and returns the job's
            // result.
            CombineJob combJob = new CombineJob(groupIDs);
            processingProgress.perform(combJob);
            return combJob.result;
        }

        /// <summary>
        /// Voxels the grid combine.
        /// </summary>
        /// <param name="groupIDs">The group ids.</param>
        /// <returns>
        /// True if successful, false otherwise
        /// </returns>
        public static bool VoxelGridCombine(List<string> groupIDs)
        {
            // Runs the voxel-grid combine job through the progress runner and returns the job's
            // result.
            VoxelGridCombineJob combJob = new VoxelGridCombineJob(groupIDs);
            processingProgress.perform(combJob);
            return combJob.result;
        }

        /// <summary>
        /// Combines the specified groups.
        /// </summary>
        /// <param name="groups">The groups.</param>
        /// <param name="targetID">The target ID.</param>
        /// <returns></returns>
        [Category("Processing"), Description("Combines multiple groups of one or more meshes into a single group."), Returns("true if successful, false if unsuccessful, as well as the combined group ID."),
        Parameter("groups", "a list of one or more scan group IDs", "{ \"1\", \"2\", \"3\", \"4\" }"), RegisterScriptMethod]
        public static bool Combine(List<string> groups, out string targetID)
        {
            using (new Tracker(groups))
            {
                // targetID stays null until the combine job succeeds. Fewer than two groups is
                // rejected first.
                targetID = null;

                // IMPORTANT: test if can combine
                if (groups.Count < 2)
                    return Report.Error(Errors.CombineRequiresTwoScans);
                foreach (string id in groups)
                {
                    // Each group must exist. Unless overlapping data is kept, any group already
                    // combined, meaning not Normal, is rejected, so by default only plain groups
                    // are combined.
                    ScanGroup group = Project.getGroup(id);

                    // IMPORTANT: non-existing group stops
                    if (group == null)
                        return Report.Error(Errors.ScanGroupNotFound, id);

                    // refuse to proceed if want to avoid for combined groups
                    if (!Settings.Default.Processing_Combine_KeepOverlappingData && group.combineType != ScanGroup.CombineType.Normal)
                        return Report.Error(Errors.CombineCombinedOverlappingFail);

                    Scan scan = group.FirstScan();
                }

                // don't worry about point clouds if there are none or specified otherwise
                bool combinePointClouds = Project.isContainingPoints(groups);

                // Groups are saved only when something in the project is edited. They are then
                // unloaded before combining.
                if (Project.isAnyEdited()) SaveGroups(groups);
                UnloadGroups(groups);

                // combine
                string tmpID = null;
                // Project.Combine runs inside the job and writes the new id through the closure.
                // It is copied to targetID only after the job succeeds.
                var cjob =new GenericJob<bool>(() => Project.Combine(groups, out tmpID));
                processingProgress.perform(cjob, Messages.UI_Combine, Messages.UI_MovingScans);
                if (!cjob.result)
                {
                    return false;
                }

                // tmpID set in Project.Combine
                targetID = tmpID;

                // Voxel-grid combining takes precedence. Otherwise overlap removal runs only when
                // overlaps are not kept and the groups contain no points. For example, meshes with
                // both settings off have their overlaps removed.
                if (Settings.Default.Processing_Combine_EnableVoxelGridCombine)
                {
                    if (!VoxelGridCombine(new List<string> { targetID })) return false;
                }
                else if (!Settings.Default.Processing_Combine_KeepOverlappingData && !combinePointClouds)
                {
                    if (!RemoveOverlappingData(new List<string> { targetID })) return false;
                }

                // select combined group
                Project.deselectAll();
                // The selection becomes just the combined group.
                Project.select(targetID);

                // The combined group is looked up again. If it is missing, false is returned even
                // though the combine ran.
                ScanGroup group_combined = Project.getGroup(targetID);
                if (group_combined == null) return false;

                // mark combined status
                group_combined.combineType = Settings.Default.Processing_Combine_EnableVoxelGridCombine
                    ? ScanGroup.CombineType.PointCloud
                    : (Settings.Default.Processing_Combine_KeepOverlappingData ? ScanGroup.CombineType.Overlapping : ScanGroup.CombineType.Normal);

                // The group's combine type, set just above, is saved and the group reloaded.
                // Finalize later reads that type to reject mixed inputs and to choose point-cloud
                // merging.
                group_combined.Save();
                Project.saveGroup(targetID);
                Project.loadGroup(targetID);

                EngineHandler.CallProjectUpdate();
                return true;
            }
        }

        /// <summary>
        /// Uncombines a group.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        /// <returns></returns>
        public static bool UnCombine(string groupID)
        {
            return UnCombine(groupID, out _);
        }

        /// <summary>
        /// Uncombines a group.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        /// <param name="newGroups">list of newgroups(newids)</param>
        /// <returns></returns>
        [Returns("true if successful, false if unsuccessful, as well as a list of one or more output group IDs."),
        Category("Processing"), Description("Splits a combined group into its component groups. The output groups only contain a single mesh each."),
        Parameter("groupID", "a combined group ID", "\"10\""), RegisterScriptMethod]
        public static bool UnCombine(string groupID, out List<string> newGroups)
        {
            using (new Tracker(groupID))
            {
                List<string> newGroupsInternal = null;
                // Project.UnCombine runs inside the job and fills newGroupsInternal through the
                // closure, which is copied out after the job.
                var job = new GenericJob<bool>(() => Project.UnCombine(groupID, out newGroupsInternal));
                processingProgress.perform(job, Messages.UI_Uncombine, Messages.UI_MovingScans);
                newGroups = newGroupsInternal;
                // Thumbnails are generated for the output groups even when the uncombine job
                // failed. A thumbnail failure returns false before any project update.
                var job2 = new GenerateThumbnailsJob(newGroups);
                processingProgress.perform(job2);
                if (!job2.result)
                    return false;

                // After the update, the result is the uncombine job's own result.
                EngineHandler.CallProjectUpdate();
                return job.result;
            }
        }

        /// <summary>
        /// Sets the type of the clean up.
        /// </summary>
        /// <param name="cleanUpType">Type of the clean up.</param>
        [Category("Processing"), Description("Set the type of clean up on mesh generation."),
        Parameter("cleanUpType", "a type of clean up on meshing, 0 - None, 1 - Relaxed, 2 - Standard, 3 - High, 4 - Extreme", "1"), RegisterScriptMethod]
        public static void SetCleanUpType(int cleanUpType)
        {
            using (new Tracker(cleanUpType))
            {
                // Levels 0 to 4 tighten step by step. The degenerate-triangle tolerance falls from
                // 10 to 1.55, the small-component tolerance rises from 0.00002 to 0.002, and
                // erosion is 1 from level 2 up. Any other value leaves these settings as they are
                // but is still passed to PluginManager.
                switch (cleanUpType)
                {
                    case 0:
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol = 10.0f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol = 10;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance = 0.00002f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion = 0;
                        break;

                    case 1:
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol = 4.0f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol = 4;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance = 0.0008f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion = 0;
                        break;

                    case 2:
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol = 2.3f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol = 2.1f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance = 0.0008f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion = 1;
                        break;

                    case 3:
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol = 1.9f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol = 1.7f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance = 0.001f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion = 1;
                        break;

                    case 4:
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol = 1.55f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol = 1.6f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance = 0.002f;
                        PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion = 1;
                        break;
                }

                // set backend
                PluginManager.SetCleanUpType(cleanUpType);
            }
        }

        /// <summary>
        /// Triggers this instance.
        /// </summary>
        public static void Trigger()
        {
            // Runs a plain scan and discards the new group list and the result.
            List<string> newGroups;
            Scan(out newGroups);
        }

        /// <summary>
        /// Dims the triggered.
        /// </summary>
        private static void DimTriggered()
        {
            // The script callback runs only if the named function exists. The IPC callback and the
            // success message always follow.
            LuaFunction dimTriggered = ScriptManager.GetFunction(Settings.Default.Scripting_Function_DimTriggered);
            if (dimTriggered != null)
                dimTriggered.Call();
            IPCManager.IPC_DimTriggeredCallback();

            Common.Report.Success(Messages.ProjectorDimmed);
        }

        /// <summary>
        /// Captures the completed.
        /// </summary>
        private static void CaptureCompleted(string scannerID)
        {
            // An unknown scanner id gives a null name, which is still passed to the script and IPC
            // callbacks.
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            string scannerName = scanner?.ScannerName;

            LuaFunction captureCompleted = ScriptManager.GetFunction(Settings.Default.Scripting_Function_CaptureCompleted);

            if (captureCompleted != null)
                captureCompleted.Call(scannerName);
            IPCManager.IPC_CaptureCompletedCallback(scannerName);
        }

        /// <summary>
        /// Creates a new identity transformation matrix.
        /// </summary>
        /// <returns></returns>
        [Returns("A 4x4 3D transformation matrix, returned as an array containing 16 values."), Category("Processing"), Description("Creates a transformation matrix."), RegisterScriptMethod]
        public static double[] NewTransformationMatrix()
        {
            using (new Tracker())
            {
                // Identity matrix with ones at indices 0, 5, 10 and 15. The single 1.0d makes the
                // array's element type double.
                return new[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1.0d };
            }
        }

        /// <summary>
        /// Sets the transformation matrix of a scan group.
        /// </summary>
        /// <returns></returns>
        [Returns("true if successful, false if unsuccessful."), Category("Processing"), Description("Sets the transformation of the specified scan group."), RegisterScriptMethod,
        Parameter("groupID", "A scan group ID.", "\"10\""), Parameter("matrix", "A 4x4 matrix representing a 3D transformation.", "{1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1}")]
        public static bool SetTransformation(string groupID, double[] matrix)
        {
            using (new Tracker(groupID, matrix))
            {
                // The group must be loaded, and the matrix needs at least 16 entries. Any entries
                // past the sixteenth are ignored.
                if (!Project.isLoaded(groupID)) 
                    return Report.Error(Errors.ScanNotLoaded);         
                if (matrix.Length < 16) 
                    return Report.Error();
                
                // Entries 0 to 15 are passed in order. Their layout is not interpreted here.
                ProjectManager.PROJ_SetTransform(groupID, matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5],
                    matrix[6],
                    matrix[7], matrix[8], matrix[9], matrix[10], matrix[11], matrix[12], matrix[13], matrix[14], matrix[15]);
                return Report.Success();
            }
        }

        /// <summary>
        /// Gets the transformation matrix of a scan group.
        /// </summary>
        /// <returns></returns>
        [Returns("A 4x4 3D transformation matrix, returned as an array containing all 16 values, or nil if an error occurred."), Category("Processing"), Description("Gets the current transformation of the specified scan group."), RegisterScriptMethod,
         Parameter("groupID", "A scan group ID.", "\"10\"")]
        public static double[] GetTransformation(string groupID)
        {
            using (new Tracker(groupID))
            {
                // A 16-element buffer is filled through ref arguments. Null is returned for an
                // unloaded group.
                double[] trans = new double[16];
                if (!Project.isLoaded(groupID))
                    return null;
                ProjectManager.PROJ_GetTransform(groupID, ref trans[0],
                    ref trans[1], ref trans[2], ref trans[3], ref trans[4], ref trans[5], ref trans[6], ref trans[7],
                    ref trans[8], ref trans[9], ref trans[10], ref trans[11], ref trans[12], ref trans[13], ref trans[14],
                    ref trans[15]);
                return trans;
            }
        }
    }
}
