/*
 * Post-processes a G3 scan held in a directory: the raw mesh file is renamed to the scan's mesh
 * file, optionally smoothed, meshed for full generation, cut by a plane, then announced through
 * the processed-scan callback along with the elapsed time.
 */
using System;
using System.Drawing;
using System.IO;
using Common;
using PluggableScannerBase;
using System.Security.Cryptography;
using Lmi3d.Zen;
using Lmi3d.Zen.Io;
using Lmi3d.GoSdk;
using System.Diagnostics;

namespace G3Engine
{
    public sealed class G3Scan : Scan
    {
        const string rawMeshFileName = "rawmesh.3d3";
        /// <summary>
        /// The raw file lives in the scan directory and is consumed by Process, which renames it
        /// rather than copying it.
        /// </summary>
        internal string RawMeshFileFullName { get { return System.IO.Path.Combine(Dir, rawMeshFileName); } }
        // INFO FIELDS

        [PluggableScannerBase.InfoField("ScannerSerial")]
        internal uint ScannerSerial;
      
        internal G3Scan(string dir) : base(dir)
        {
        }

        /// <summary>
        /// Records the serial of the scanner that produced this scan in the info field above.
        /// </summary>
        internal void InitProperties(uint sID)  
        {
            ScannerSerial = sID;
        }

        public override bool Process(Scan.GenerateType type, bool ignoreCutPlane, bool buildMesh)
        {
            // Point export needs none of the steps below, so it succeeds without touching any
            // files.
            if (type == GenerateType.ExportPoints) return true;
            generateType = type;

            // check for possible mesh smoothing based on supported mesh formats
            var sw = new Stopwatch();
            sw.Start();
            try
            { 
                // Move throws if the raw file is gone, as on a second call, or if the mesh file
                // already exists; the catch turns that into a reported error.
                File.Move(RawMeshFileFullName, MeshFileFullName);
                if (PluggableScannerBase.Properties.Settings.Default.Processing_Generation_EnablePointCloudSmoothing)
                    Meshing.CC_PointCloudMedianSmoothing(MeshFileFullName, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_PointCloudMedianSmoothing_KNN);
             
                using (new CodeTimer("G3 _ Mesh to Point Cloud"))
                {
                    // Other types keep the point cloud as is; only Generate builds a mesh from it.
                    if (type == GenerateType.Generate)
                        Meshing.CC_MeshFromPointCloud(MeshFileFullName, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_Passes, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol, (float)PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan);
                }
            }
            catch (Exception e)
            {
                return Report.Error(e.Message);
            }

            if (!ignoreCutPlane)
                Meshing.CC_CutPlane(MeshFileFullName, cutPlaneNormal, cutPlaneDistance);


            // End build mesh here...
            string scannerName = ScannerManager.GetScannerByID(scannerID)?.ScannerName;
            // scannerName is null when no scanner matches scannerID, because the lookup uses
            // null-conditional access.
            Meshing.IPC_ScanProcessedCallback(scannerName, MeshFileFullName, GetAnyTextureFullName);
            Report.Info(string.Format(Common.Resources.Messages.ProcessTime, sw.Elapsed.TotalSeconds.ToString("0.##")));
            return Report.Success();
        }
    }
}
