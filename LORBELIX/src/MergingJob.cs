/*
 * Merges the scans of several source groups into one target group as a job, showing progress text
 * through ui at each stage. After the IDs are checked, pointCloudIncluded picks one of two paths.
 * The point-cloud path exports the sources into a single PLY file, then runs a Poisson
 * reconstruction and a surface trimmer. The mesh path writes a list of mesh and transform files,
 * then runs a Poisson merge with optional cleanup and vertex colouring. Both paths build the
 * result in the project's temporary group and hand it to the target with moveInTempGroup. Any
 * failure returns early through Report.Error, which skips the final save and unload.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using Common;
using PluggableScannerBase;

#endregion

namespace LORBELIX
{
    /// <summary>
    ///     Job class for merging job
    /// </summary>
    internal class MergingJob : JobBase
    {
        #region Fields

        /// <summary>
        /// Chooses the point-cloud path in process; it comes from the constructor's optional
        /// argument, which defaults to false.
        /// </summary>
        internal bool pointCloudIncluded;
        /// <summary>
        /// IDs of the groups whose scans are merged; each is looked up with Project.getGroup and
        /// must hold at least one scan.
        /// </summary>
        internal List<string> sourceIDs;
        /// <summary>
        /// Group that receives the merged result and is saved and unloaded at the end of process.
        /// </summary>
        internal string targetID;

        #endregion

        #region Constructors

        /// <summary>
        ///     Generic merging ctor
        /// </summary>
        /// <param name="_sourceIDs">groups as source to merge with</param>
        /// <param name="_targetID">target group name</param>
        internal MergingJob(List<string> _sourceIDs, string _targetID, bool isPointCloudIncluded = false)
        {
            sourceIDs = _sourceIDs;
            targetID = _targetID;
            pointCloudIncluded = isPointCloudIncluded;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Handler function
        /// </summary>
        public override bool process()
        {
            ui.setCaption(Common.Resources.Messages.UI_Finalize_Title);
            ui.setText(Common.Resources.Messages.UI_Finalizing_Scans_Text);

            // valid input check
            foreach (string sourceID in sourceIDs)
            {
                // The target check sits inside the loop, so it runs once per source ID; any empty
                // ID stops the job before the temporary group is touched.
                if (string.IsNullOrEmpty(sourceID) || string.IsNullOrEmpty(targetID))
                {
                    return Report.Error(Common.Resources.Errors.IncorrectMergeParameters);
                }
            }

            // Point-cloud path: all sources are flattened into one PLY file, rebuilt as a surface
            // by a Poisson reconstruction, trimmed, and the trimmed file becomes the target's IFS
            // mesh.
            if (pointCloudIncluded)
            {
                // only "reconstructed" input accepted, because it's already registrated, so
                // no need for marker or icp alignment

                // mergin group
                Project.clearTempGroup();

                ScanGroup g = Project.tempGroup();

                // files to merge

                // temporary file names
                string temp = Path.Combine(g.Dir, "temp.ply");
                // All intermediate files live in the temporary group's directory and are deleted
                // only after the result has been stored in the target.
                string tempPoisson = Path.Combine(g.Dir, "temp_poisson.ply");
                string tempTrimmer = Path.Combine(g.Dir, "temp_trimmer.ply");

                // scan inside temp group
                Scan s = g.Add();
                // The placeholder scan is marked as merged IFS output, and the group is saved
                // before any external tool runs.
                s.source = Scan.SourceType.Merged;
                s.type3D3File = Common.Utility.Type3D3Files.IFS;
                g.Save();

                // Index k of each of these lists refers to the same scan, so they are filled
                // together; the export call receives each list with its own count.
                List<string> sourceMeshIFSfiles = new List<string>();
                List<string> sourceTransformFiles = new List<string>();
                List<string> sourceTextureFiles = new List<string>();

                // merge all sources
                foreach (string sourceID in sourceIDs)
                {
                    ScanGroup srcG = Project.getGroup(sourceID);
                    ScanGroup trgG = Project.getGroup(targetID);
                    if (srcG == null || srcG.NumScans == 0 || trgG == null)
                    {
                        return Report.Error(Common.Resources.Errors.IncorrectMergeParameters);
                    }

                    foreach (Scan scan in srcG.listScans)
                    {
                        // Scans whose type3D3File is NONE have no 3D data and are left out of all
                        // three lists.
                        if (scan.type3D3File != Common.Utility.Type3D3Files.NONE) // no 3d yet
                        {
                            sourceMeshIFSfiles.Add(scan.MeshFileFullName);
                            sourceTransformFiles.Add(scan.TransformFileFullName);
                            sourceTextureFiles.Add(scan.GetAnyTextureFullName);
                        }
                    }
                }

                //1.exporting process --------------- times
                ui.setText(Common.Resources.Messages.UI_Merge_Preparation_Text);
                // create one single PLY point cloud from all input
                ProjectManager.PROJ_ExportMultiIFSToSinglePLY(sourceMeshIFSfiles.ToArray(), sourceMeshIFSfiles.Count, sourceTransformFiles.ToArray(), sourceTransformFiles.Count, sourceTextureFiles.ToArray(), sourceTextureFiles.Count, temp);

                //2.merging -------------------------------------------------- Time consuming----------------------------------------
                ui.setText(Common.Resources.Messages.UI_Merge_Merging_Text);
                // param to do coloring in Meshing class

                bool do_coloring = (LORBELIX.Properties.Settings.Default.Processing_Merging_ColourProcessing != 0) ? true : false;
                // Colour processing is on for any non-zero setting value, so 2 gives do_coloring
                // true; samples per point and depth are read from the Common settings.
                int _samplesPerPoint = Common.Properties.Settings.Default.Processing_Merging_SamplesPerPoint;

                // A non-zero return counts as failure. This path passes true and do_coloring as
                // the last two arguments, where the mesh path passes false, false.
                if (Meshing.CC_PoissonMerge(Common.Properties.Settings.Default.Scanning_HHFinalize_Recon_Program_Path,
                    temp, tempPoisson, _samplesPerPoint, Common.Properties.Settings.Default.Processing_Merging_Depth, true, do_coloring) != 0) 
                {
                    return Report.Error(Common.Resources.Errors.MergeFail);
                }

                //3.cleanup
                ui.setText(Common.Resources.Messages.UI_Merge_Cleanup_Text);
                // Surface trimmer
                if (Meshing.CC_SurfaceTrimmer(Common.Properties.Settings.Default.Scanning_HHFinalize_Trim_Program_Path,
                    tempPoisson, tempTrimmer, Common.Properties.Settings.Default.Scanning_HHFinalize_Trim_Trim) != 0) 
                {
                    return Report.Error(Common.Resources.Errors.MergeCleanupFail);
                }

                // import the resulting PLY file into project target group, include it for selection
                if (!ProjectManager.PROJ_SetGroupIFSFromPLYResult(targetID, tempTrimmer))
                {
                    return Report.Error(Common.Resources.Errors.MergeFail);
                }

                // remove temporary files
                File.Delete(temp);
                File.Delete(tempPoisson);
                File.Delete(tempTrimmer);

                Project.moveInTempGroup(targetID);
            }
            else
            {
                // mergin group
                string meshFilelist = "";
                // Mesh path: the two lists keep each scan's mesh and transform at matching indices
                // for the cleanup step, while meshFilelist holds the same pairs as text.
                List<string> sourceMeshFiles = new List<string>();
                List<string> sourceMeshTransformFiles = new List<string>();

                foreach (string sourceID in sourceIDs)
                {
                    ScanGroup srcG = Project.getGroup(sourceID);
                    ScanGroup trgG = Project.getGroup(targetID);
                    if (srcG == null || srcG.NumScans == 0 || trgG == null)
                    {
                        return Report.Error(Common.Resources.Errors.IncorrectMergeParameters);
                    }

                    foreach (Scan scan in srcG.listScans)
                    {
                        // Each scan adds two lines, mesh then transform; two scans give four
                        // lines, which are written to merge.txt as the merge program's input.
                        meshFilelist += scan.MeshFileFullName + "\n";
                        meshFilelist += scan.TransformFileFullName + "\n";
                        sourceMeshFiles.Add(scan.MeshFileFullName);
                        sourceMeshTransformFiles.Add(scan.TransformFileFullName);
                    }
                }

                // merge all
                Project.clearTempGroup();

                // The temporary group is cleared only after all sources have passed the checks
                // above, so a bad ID leaves its previous contents in place.
                ScanGroup g = Project.tempGroup();

                // temporary file names
                string resultFilelist = Path.Combine(g.Dir, "merge.txt");

                // writelist to disk
                File.WriteAllText(resultFilelist, meshFilelist);

                // merge input
                Scan s = g.Add();
                s.source = Scan.SourceType.Merged;
                s.type3D3File = Common.Utility.Type3D3Files.IFS;

                g.Save();

                int samplesPerPoint = Common.Properties.Settings.Default.Processing_Merging_SamplesPerPoint;

                // start merging
                if (Meshing.CC_PoissonMerge(LORBELIX.Properties.Settings.Default.Paths_MeshMergeApp, 
                    resultFilelist, s.MeshFileFullName, 
                    samplesPerPoint, Common.Properties.Settings.Default.Processing_Merging_Depth, false, false) != 0) 
                {
                    return Report.Error(Common.Resources.Errors.MergeFail);
                }
                // perform cleanup, if any
                if (LORBELIX.Properties.Settings.Default.Processing_Merging_CleanupEnabled)
                {
                    // 5 to 45 distance
                    int distFactor = (int)(5f + LORBELIX.Properties.Settings.Default.Processing_Merging_AutoHoleFilling / 100f * 40f);
                    // distFactor maps AutoHoleFilling 0..100 onto 5..45 and truncates: 50 gives 5
                    // + 0.5 × 40 = 25, and 33 gives 18.2, kept as 18. The cleanup receives the
                    // merged mesh plus every source mesh with its transform.
                    if (Meshing.CC_MergeCleanup(s.MeshFileFullName,
                        sourceMeshFiles.ToArray(),
                        sourceMeshTransformFiles.ToArray(),
                        sourceMeshFiles.Count, distFactor, LORBELIX.Properties.Settings.Default.Processing_Merging_FastDevAlg) != 0)
                    {
                        return Report.Error(Common.Resources.Errors.MergeCleanupFail);
                    }
                }
                // import the resulting IFS integrity result
                Project.moveInTempGroup(targetID);

                // Apply color to vertex in result if needed
                if (LORBELIX.Properties.Settings.Default.Processing_Merging_ColourProcessing != 0)
                {
                    // Colouring runs only after moveInTempGroup has handled targetID; a failure is
                    // reported, but the job still returns true.
                    var success = Project.applyTextureToVertexColours(sourceIDs, targetID);
                    if (!success )
                    {
                        Report.Error("Failed to apply color to vertex");
                    }
                }
            }

            // save and unload group
            Project.saveGroup(targetID);
            // Reached only when no step returned early; the target is saved before it is unloaded
            // along with all sources.
            Project.unloadGroup(targetID);
            Project.unloadGroups(sourceIDs);

            return true;
        }

        #endregion
    }
}
