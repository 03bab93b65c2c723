#region

using System.Collections.Generic;
using System.IO;
using Common;
using PluggableScannerBase;

#endregion

namespace LORBELIX
{
    internal class ImportJob : JobBase
    {
        #region Fields

        internal bool importMarkers;
        internal List<string> newGroups = new List<string>();
        private List<string> importFiles;

        #endregion

        #region Constructors

        internal ImportJob(List<string> files, bool markers)
        {
            importFiles = files;
            importMarkers = markers;
        }

        #endregion

        #region Methods

        public override bool abortSupport()
        {
            return false;
        }

        /// <summary>
        ///     Handler to import job
        /// </summary>
        public override bool process()
        {
            // for all files to load
            newGroups.Clear();
            // Reports inside this block are quieted; the overall outcome comes from Report.Success
            // at the end.
            using (Report.Quiet q = new Report.Quiet())
            {
                foreach (string file in importFiles)
                {
                    ui.setText(string.Format(Common.Resources.Messages.UI_Importing, Path.GetFileName(file)));

                    // name of import file
                    string name = Path.GetFileNameWithoutExtension(file);

                    // new group
                    ScanGroup group = Project.addGroup();
                    // Each imported file gets its own new group holding exactly one scan, so a
                    // failed file is undone by deleting that whole group.
                    Scan scan = group.Add();
                    // The source type is set and saved before the import call, so the scan's file
                    // names exist for the import to write into.
                    scan.source = importMarkers ? Scan.SourceType.LoadedMarkers : Scan.SourceType.LoadedMesh;
                    scan.Save();

                    int _return = 0;
                    if (importMarkers)
                    {
                        _return = Meshing.VAR_MarkerImport(file, scan.MarkerFileFullName, scan.MeshFileFullName, LORBELIX.Properties.Settings.Default.Global_DefaultMeshExt, LORBELIX.Properties.Settings.Default.Global_Marker_DetectCodedMarkers, LORBELIX.Properties.Settings.Default.Global_Marker_RayRejectionTarget);
                    }
                    else
                    {
                        _return = Meshing.VAR_Import(file, scan.MeshFileFullName, LORBELIX.Properties.Settings.Default.Global_DefaultMeshExt);
                    }

                    // A nonzero return from either import call means failure; the group is removed
                    // and the loop goes on, so one bad file does not stop the others.
                    if (_return != 0)
                    {
                        // cancel scan group
                        Project.deleteGroup(group.Name);

                        Report.Error(Common.Resources.Errors.ImportFailed, file);
                        continue;
                    }

                    // set alias name
                    Engine.SetGroupAlias(group.Name, group.Name + " - " + name);
                    // Only groups that imported successfully are recorded, so newGroups can be
                    // shorter than the input list.
                    newGroups.Add(group.Name);

                    // texture import
                    ImportMeshTexture(scan, file);

                    // set type3d3 file in group
                    scan.type3D3File = Common.Utility.Type3D3(scan.MeshFileFullName);
                }
            }

            return Report.Success();
        }

        /// <summary>
        ///     Import mesh texture from same directory and same filename the mesh file is located (will be mesh to used as
        ///     texture) if any file found. Copies found file to scannegroup dir
        /// </summary>
        private void ImportMeshTexture(Scan scan, string sourceMeshFile)
        {
            string path = Path.GetDirectoryName(sourceMeshFile);
            string filename = Path.GetFileNameWithoutExtension(sourceMeshFile);

            List<string> images = Files.GetSupportedImages(path, filename);

            // When several images share the mesh's base name, only the first one returned is used.
            if (images.Count > 0)
            {
                // if any image found, get first and use as texture
                scan.textureImageName = Path.GetFileName(images[0]);
                // The texture name is saved on the scan before the image is copied to the path
                // built from that name.
                scan.Save();

                Files.CopyFile(images[0], scan.textureImageFullName);
            }
        }

        #endregion
    }
}
