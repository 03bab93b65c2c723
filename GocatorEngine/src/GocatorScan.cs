/*
 * Turns a Gocator scan directory into a mesh file and marker coordinates, and holds the scan's
 * scanner metadata in fields tagged with InfoField. InitProperties is called with the counts,
 * which are then used to build the .bmp image and marker name lists. Process picks one of two
 * native pipelines. If a calibration file exists in the directory, it builds a correspondence map
 * and meshes it. Otherwise it asks GocatorCore for a processor and either promotes an existing raw
 * mesh or runs GC_Process. GenerateMarkers then locates markers against the mesh written by
 * Process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PluggableScannerBase;
using Common;
using Resources = Common.Resources;
using Settings = PluggableScannerBase.Properties.Settings;

namespace GocatorEngine
{
    public sealed class GocatorScan : Scan
    {
        private const uint GocatorScanVersion = 1;

        private const string rawMeshFileName = "rawmesh.3d3";

        [InfoField("ScannerSerial")]
        internal uint ScannerSerial;

        [InfoField("NumCameras")]
        internal Int32 NumCameras;

        [InfoField("NumImages")]
        internal Int32 NumImages;

        [InfoField("NumReferenceImages")]
        internal Int32 NumReferenceImages;

        [InfoField("NumBinaryImages")]
        internal Int32 NumBinaryImages;

        [InfoField("NumPhaseImages")]
        internal Int32 NumPhaseImages;

        [InfoField("NumWidePhaseImages")]
        internal Int32 NumWidePhaseImages;

        [InfoField("Temperature")]
        internal Double Temperature = -273.150;

        /// <summary>
        /// The raw mesh sits next to the other scan files in Dir; when present, Process renames it
        /// to the mesh file instead of processing the images.
        /// </summary>
        internal String RawMeshFileFullName { get { return Path.Combine(Dir, rawMeshFileName); } }

        internal GocatorScan(string dir)
            : base(dir)
        {
        }

        internal void InitProperties(uint sID, Int32 nCameras, Int32 nImages, Int32 nReferenceImages, 
            Int32 nBinaryImages, Int32 nPhaseImages, Int32 nWidePhaseImages, Double temperature)
        {
            this.ScannerSerial = sID;
            this.NumCameras = nCameras;
            this.NumImages = nImages;
            this.NumReferenceImages = nReferenceImages;
            this.NumBinaryImages = nBinaryImages;
            this.NumPhaseImages = nPhaseImages;
            this.NumWidePhaseImages = nWidePhaseImages;
            this.Temperature = temperature;

            // These calls read the fields assigned just above, so the counts must be stored before
            // the name lists are generated.
            GenerateScanImageNamesList(NumCameras, NumImages, ".bmp");
            GenerateMarkerNamesList(NumCameras, ".bmp");
        }

        /// <summary>
        /// returns the full path of the corr map file
        /// </summary>
        public string corrMapFileFullName
        {
            get
            {
                return Path.Combine(Dir, "corr.map");
            }
        }

        /// <summary>
        /// Process uses this check to choose between the correspondence-map pipeline and the
        /// GocatorCore pipeline.
        /// </summary>
        public bool IsOpenCVCalibrated()
        {
            return File.Exists(calibrationFileFullName);
        }

        public override bool Process(Scan.GenerateType type, bool ignoreCutPlane, bool buildMesh)
        {
            // Left/right image generation needs no processing, so it reports success before
            // generateType is changed.
            if (type == Scan.GenerateType.ImagesLeftRight) return true;
            this.generateType = type;

            Stopwatch sw = new Stopwatch();
            sw.Start();
            if (IsOpenCVCalibrated())
            {
                if (!File.Exists(calibrationFileFullName)) return false;
                if (UIHook.abort) return Report.Error(Resources.Messages.OperationCancelled);
                // Lists 0 and 1 of ScanImageNamesFullPath are passed as the two image sets, and
                // the image count passed is the length of list 0.
                string[] binaryImages = ScanImageNamesFullPath[0].ToArray();
                string[] widePhaseImages = ScanImageNamesFullPath[1].ToArray();
                // The contrast tolerance setting is divided by 255 before the call, so a setting
                // of 51 is passed as 0.2.
                var ok = Meshing.CC_CorrMapDuo(binaryImages, widePhaseImages, binaryImages.Length, NumBinaryImages, NumPhaseImages, NumWidePhaseImages,
                    Settings.Default.Processing_Generation_ContrastTolerance/255.0f, Settings.Default.Processing_Generation_ConfidenceTolerance, calibrationFileFullName,
                    Settings.Default.Processing_Generation_DegenerateCorrStepTol, Settings.Default.Processing_Generation_SnapDistanceOffset,
                    Settings.Default.Processing_Generation_HotPixelCorrection, Settings.Default.Processing_Generation_WidePhaseBlurRadius, corrMapFileFullName);
                if (!ok) return false;
                if (UIHook.abort) return Report.Error(Resources.Messages.OperationCancelled);
                // This step reads the corr map file written by the previous call, so the two calls
                // must stay in this order. The last flag is true only when a Range mesh is
                // requested.
                ok = Meshing.CC_MeshCorrMap(corrMapFileFullName, calibrationFileFullName, zNear, zFar, Settings.Default.Processing_Generation_Smooth_Passes,
                    Settings.Default.Processing_Generation_Smooth_KSize, Settings.Default.Processing_Generation_Smooth_FilterType,
                    Settings.Default.Processing_Generation_Erosion, Settings.Default.Processing_Generation_SmallComponentTolerance,
                    Settings.Default.Processing_Generation_DegenerateTriTol,
                    scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2], (float)Settings.Default.Processing_Decimate_On_Scan,
                    type == Scan.GenerateType.Range,
                    Settings.Default.Processing_Export_PointsFiltered, MeshFileFullName);
                // The calibrated pipeline returns here, so it applies no cut plane and logs no
                // processing time.
                return ok;
            }

            IntPtr gocatorScanner = GocatorCore.GC_GetProcessor(Dir);
            // A null processor handle means the scan directory could not be opened for processing.
            if (gocatorScanner == IntPtr.Zero) return Report.Error();

            GocatorPlugin.UpdateProcessSettings(gocatorScanner, this);

            var ScanImageFilesFullPath = ScanImageNamesFullPath;
            bool rawMeshExists = File.Exists(RawMeshFileFullName);
            if (rawMeshExists)
            {
                // If a mesh file already exists, the raw mesh is not moved, so an existing result
                // is not replaced. A failed move is reported with the exception's message.
                if (File.Exists(MeshFileFullName)) return Report.Error();
                try { File.Move(RawMeshFileFullName, MeshFileFullName); }
                catch (Exception e) { return Report.Error(e.Message); }
            }
            else if (!GocatorCore.GC_Process(gocatorScanner, ScanImageFilesFullPath[0].ToArray(), ScanImageFilesFullPath[1].ToArray(), (uint)this.NumImages,
                this.MeshFileFullName, Settings.Default.Processing_Generation_Smooth_Passes, Settings.Default.Processing_Generation_Erosion,
                Settings.Default.Processing_Generation_SmallComponentTolerance, Settings.Default.Processing_Generation_DegenerateTriTol,
                scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2], Settings.Default.Processing_Decimate_On_Scan, this.generateType == GenerateType.Range,
                Settings.Default.Processing_Export_PointsFiltered))
            {
                return Report.Error();
            }
            // The cut plane is applied to the mesh file only when the caller does not ask to
            // ignore it, whichever of the two branches above produced that file.
            if (!ignoreCutPlane) Meshing.CC_CutPlane(this.MeshFileFullName, cutPlaneNormal, cutPlaneDistance);

            // The elapsed time counts from the start of Process and is formatted with at most two
            // decimals, for example 3.14159 s is shown as 3.14.
            Report.Info(string.Format(Resources.Messages.ProcessTime, sw.Elapsed.TotalSeconds.ToString("0.##")));
            return Report.Success();
        }

        public override int GenerateMarkers()
        {
            // there should be 2 marker files
            List<string> markerFiles = this.MarkerPointsNamesFullPath;
            // Unless exactly two marker files are listed, the method returns 0 without calling the
            // native code. Otherwise it returns the native result, which uses the mesh and depth
            // limits of this scan.
            if (markerFiles.Count != 2) return 0;
            return GocatorCore.GC_CalcMarkerCoords(Dir, markerFiles[0], markerFiles[1], MeshFileFullName, zNear, zFar, scaleFXYZ[0], scaleFXYZ[1],                scaleFXYZ[2], MarkerFileFullName, Properties.Settings.Default.Scanning_Markers_LineTolerance);
        }
    }
}
