/*
 * Represents one Advance scan folder and turns its captured images into a mesh. Process builds a
 * correlation map from one or two cameras' images, meshes it into MeshFileFullName with the
 * folder's calibration, then optionally cuts, saves a depth map, projects texture and writes
 * vertex colour. Image counts, camera count and resolution width are InfoField members; Init fills
 * them from an AdvanceScanner and copies its calibration into the folder, and Process returns
 * false while no calibration file exists there. UpconvertLegacy_v4 rebuilds these fields from an
 * old scannerConfig.xml and the Device folders, then saves and deletes that config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Xml;
using Common;
using Common.Resources;
using PluggableScannerBase;

namespace AdvanceEngine
{
    public sealed class AdvanceScan : Scan
    {
        #region Members

        /// <summary>
        /// Legacy config that UpconvertLegacy_v4 reads and deletes after a successful save.
        /// </summary>
        private const string configFileNameLagacy_v4 = "scannerConfig.xml";

        /// <summary>
        /// Written by the GenerateCorrMap methods and read by CC_MeshCorrMap; recomputed from Dir
        /// on every read.
        /// </summary>
        public String corrMapFileFullName {  get { return Path.Combine(Dir, "corr.map"); } }
        #endregion
        #region Info

        /// <summary>
        /// Values here are defaults until Init or UpconvertLegacy_v4 overwrite them; the binary and
        /// phase counts start from PluggableScannerBase settings.
        /// </summary>
        [InfoField("NumReferenceImages")]
        public int numReferenceImages = 2;
        [InfoField("NumBinaryImages")]
        public int numBinaryImages = PluggableScannerBase.Properties.Settings.Default.Scanning_NumBinaryImages;
        [InfoField("NumPhaseImages")]
        public int numPhaseImages = PluggableScannerBase.Properties.Settings.Default.Scanning_NumPhaseImages;
        /// <summary>
        /// Zero means no wide-phase binary images, in which case AdvancePlugin.HDRCombine passes no
        /// second-camera phase count.
        /// </summary>
        [InfoField("NumWidePhaseBinaryImages")]
        public int numWidePhaseBinaryImages;
        /// <summary>
        /// Init sets 1 when the scanner has no camera2 and 2 otherwise; Process uses it to choose
        /// the single or dual correlation path.
        /// </summary>
        [InfoField("NumCameras")]
        public int numCameras = 2;
        /// <summary>
        /// Width of the first camera's images, passed only to the single-camera correlation call.
        /// </summary>
        [InfoField("ResolutionWidth")]
        public int resolutionWidth;

        #endregion
        #region Constructors

        public AdvanceScan(string dir) : base(dir)
        {
            // The texture image extension comes from the engine's Scanning_Image_TextureFileFormat
            // setting.
            textureImageName = ("texture" + Properties.Settings.Default.Scanning_Image_TextureFileFormat);
        }

        #endregion
        #region Setup

        /// <summary>
        /// Returns false before base.Init runs if scanner is null or the calibration copy fails;
        /// the result of the texture-calibration copy is not checked. base.Init runs last, after
        /// camera count and resolution are set.
        /// </summary>
        public bool Init(AdvanceScanner scanner, double[] rotaryAngles, bool customTexture)
        {
            if (scanner == null) return false;
            numCameras = scanner.camera2 == null ? 1 : 2;
            if (!Files.CopyFile(scanner.calibrationFullName, calibrationFileFullName)) return false;
            if (customTexture) Files.CopyFile(scanner.calibrationTextureFullName, calibrationTextureFullName);

            resolutionWidth = scanner.cameraWidth[0];

            base.Init(scanner, rotaryAngles);
            return true;
        }

        #endregion
        #region Process

        /// <summary>
        /// Runs the stages in order, each consuming the previous stage's file: correlation map,
        /// mesh, optional cut plane, optional depth map, texture and colour, then a UI callback.
        /// DualCameraPhase returns true with no work, and abort is checked between stages and
        /// reported as an error. Because success is reused, the result is the texture projection's
        /// outcome when it was attempted, otherwise the meshing result; for example, a good mesh
        /// with a failed projection warns and returns false after the callback.
        /// </summary>
        public override bool Process(GenerateType type, bool ignoreCutPlane, bool buildMesh)
        {
            #region Checks

            if (type == GenerateType.DualCameraPhase) return true; // don't generate point cloud for intermediate calculation
            if (!File.Exists(calibrationFileFullName)) return false;
            if (UIHook.abort) return Report.Error(Messages.OperationCancelled);

            #endregion
            var sw = new Stopwatch(); sw.Start();
            generateType = type;
            bool success;
            #region Correlation Map
            using (new CodeTimer("Process: CorrMap"))
            {
                success = numCameras == 1 ?
                    GenerateCorrMapSingle() :
                    GenerateCorrMapDuo();
                if (!success) return false;

                if (UIHook.abort) return Report.Error(Messages.OperationCancelled);
            }
            #endregion

            #region Point Cloud

            using (new CodeTimer("Process: MeshCorrMap"))
            {
                success = Meshing.CC_MeshCorrMap(
                    corrMapFileFullName, calibrationFileFullName, zNear, zFar,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_Passes,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_KSize,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_FilterType,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol,
                    scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2],
                    (float)PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan,
                    generateType == GenerateType.WithColor,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Export_PointsFiltered,
                    MeshFileFullName);
                if (!success) return false;

                if (UIHook.abort) return Report.Error(Messages.OperationCancelled);

                // The cut-plane result is not checked.
                if (!ignoreCutPlane) Meshing.CC_CutPlane(MeshFileFullName, cutPlaneNormal, cutPlaneDistance);

            }
            #endregion

            #region Depth Map

            if (PluggableScannerBase.Properties.Settings.Default.Processing_Export_SaveDepthMap)
            {
                // The depth map is derived from the finished point cloud, and its return value is
                // ignored.
                Meshing.CC_SaveDepthMapFromPointCloud(MeshFileFullName, DepthFileFullName,
                    PluggableScannerBase.Properties.Settings.Default.Processing_Export_DepthMapScale);
            }

            #endregion

            #region Texture

            using (new CodeTimer("Texture"))
            {
                // Projection needs both a texture request and the texture calibration file.
                if (IsTexture() && File.Exists(calibrationTextureFullName))
                {
                    success = AdvanceCore.CC_CamCamUVTrace(MeshFileFullName, null, null, null, null,
                      textureImageFullName, calibrationFileFullName, calibrationTextureFullName,
                        scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2]);
                    if (!success)
                    {
                        Report.Warning(Warnings.FailedToProjectTexture);
                        if (!File.Exists(calibrationTextureFullName))
                            Files.DeleteFile(textureImageFullName);
                    }
                }
                // Colour transfer runs for WithColor even when no texture was projected above,
                // using whichever texture GetAnyTextureFullName returns.
                if (generateType == GenerateType.WithColor)
                {
                    AdvanceCore.CC_Texture2Color(MeshFileFullName, GetAnyTextureFullName);
                }
            }               

            #endregion
            #region UI Finally

            // A scanner unknown to ScannerManager gives the callback a null name.
            var scannerTemp = ScannerManager.GetScannerByID(scannerID);
            string uiName = scannerTemp == null ? null : scannerTemp.ScannerName;

            Meshing.IPC_ScanProcessedCallback(uiName, MeshFileFullName, GetAnyTextureFullName);

            Report.Info(String.Format(Messages.ProcessTime, sw.Elapsed.TotalSeconds.ToString("0.##")));
            return success;
            #endregion
        }
        private bool GenerateCorrMapSingle()
        {
            // Needs at least one image list with a non-null first entry; that list's length is the
            // image count passed to native code. The contrast setting is divided by 255, so 51
            // becomes 0.2.
            if (ScanImageNamesFullPath.Count < 1 || ScanImageNamesFullPath[0] == null) return false;

            var scanImageNamesFullPath0 = ScanImageNamesFullPath[0].ToArray();
            bool success = Meshing.CC_CorrMapSingle(scanImageNamesFullPath0,
                scanImageNamesFullPath0.Length, numBinaryImages, numPhaseImages, numWidePhaseBinaryImages,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_ContrastTolerance / 255f,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_ConfidenceTolerance,
                calibrationFileFullName, PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SnapDistanceOffset,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_HotPixelCorrection,
                resolutionWidth,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_WidePhaseBlurRadius,
                corrMapFileFullName);
            return success;
        }
        private bool GenerateCorrMapDuo()
        {
            // Both camera lists must exist; only the first list's length is passed as the image
            // count, and the two lengths are not compared here.
            if (ScanImageNamesFullPath.Count < 2 || ScanImageNamesFullPath[0] == null || ScanImageNamesFullPath[1] == null) return false;
            var scanImageNamesFullPath0 = ScanImageNamesFullPath[0].ToArray();
            var scanImageNamesFullPath1 = ScanImageNamesFullPath[1].ToArray();
            bool success = Meshing.CC_CorrMapDuo(scanImageNamesFullPath0, scanImageNamesFullPath1,
                scanImageNamesFullPath0.Length, numBinaryImages, numPhaseImages, numWidePhaseBinaryImages,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_ContrastTolerance / 255f,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_ConfidenceTolerance,
                calibrationFileFullName,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateCorrStepTol,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SnapDistanceOffset,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_HotPixelCorrection,
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_WidePhaseBlurRadius,
                corrMapFileFullName);
            return success;
        }

        /// <summary>
        /// Returns 0 unless exactly two marker image paths exist; otherwise returns the native
        /// call's int result, which writes markers to MarkerFileFullName.
        /// </summary>
        public override int GenerateMarkers()
        {
            var scanList = MarkerPointsNamesFullPath;
            var numScanImages = scanList.Count;
            if (numScanImages != 2) return 0;
            var markerPoints = AdvanceCore.CC_CalcMarkerCoords2(calibrationFileFullName,
                scanList[0], scanList[1],
                MeshFileFullName,
                zNear, zFar,
                scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2],
                MarkerFileFullName);
            return markerPoints;
        }

        #endregion

        #region Upconvet
        /// <summary>
        /// Lists supported images under Dir\localDir and strips Dir plus one separator, leaving
        /// paths relative to the scan folder; with Dir C:\s, C:\s\Device1\Input\a.png becomes
        /// Device1\Input\a.png.
        /// </summary>
        private List<string> GetSupportedImages(string localDir)
        {
            var one = Files.GetSupportedImages(Path.Combine(Dir, localDir));
            for (int i = 0; i < one.Count; i++) one[i] = one[i].Substring(Dir.Length + 1);
            return one;
        }

        /// <summary>
        /// Returns false when the legacy config is missing, fails to load or has no readable
        /// header, and any exception, such as a malformed number, also yields false; fields
        /// assigned before a failure stay set on this object, but nothing is saved.
        /// </summary>
        public bool UpconvertLegacy_v4()
        {
            var configFileName = Path.Combine(Dir, configFileNameLagacy_v4);
            if (!File.Exists(configFileName)) return false;
            try
            {

                // The mesh file type is detected before the config is read.
                type3D3File = Utility.Type3D3(MeshFileFullName);
                #region ReadV4

                var xml = new Xml();
                if (!xml.Load(configFileName)) return false;
                int version; CultureInfo ci;
                // The culture from the header is used for every numeric parse below.
                if (xml.LoadHeader(out version, out ci) == null) return false;
                const string
                    zNearBinary = "zNear",
                    zFarBinary = "zFar",
                    scanImagesResolutionBinary = "scanImagesResolution",
                    sourceTypeBinary = "source",
                    numBinaryImagesBinary = "numBinaryImages",
                    numPhaseImagesBinary = "numPhaseImages",
                    numWidePhaseBinaryImagesBinary = "numWidePhaseBinaryImages",
                    axis0Binary = "axis0",
                    axis1Binary = "axis1",
                    axis2Binary = "axis2",
                    axis3Binary = "axis3",
                    scaleFXBinary = "scaleFX",
                    scaleFYBinary = "scaleFY",
                    scaleFZBinary = "scaleFZ"
                    ;

                // Unknown element names are ignored and a repeated name overwrites the earlier
                // value. Axis entries write into existing rotaryAngles slots 0 to 3 and scale
                // entries into scaleFXYZ slots 0 to 2.
                foreach (XmlNode x in xml.DocumentElement.ChildNodes)
                {
                    switch (x.Name)
                    {
                        case zNearBinary:
                            zNear = float.Parse(x.InnerText, ci);
                            break;
                        case zFarBinary:
                            zFar = float.Parse(x.InnerText, ci);
                            break;
                        case scanImagesResolutionBinary:
                            resolutionWidth = Utility.resolution(x.InnerText).Width;
                            break;
                        case sourceTypeBinary:
                            // The source type is stored as its integer enum value.
                            source = (SourceType)(int.Parse(x.InnerText, ci));
                            break;
                        case numBinaryImagesBinary:
                            numBinaryImages = int.Parse(x.InnerText, ci);
                            break;
                        case numPhaseImagesBinary:
                            numPhaseImages = int.Parse(x.InnerText, ci);
                            break;
                        case numWidePhaseBinaryImagesBinary:
                            numWidePhaseBinaryImages = int.Parse(x.InnerText, ci);
                            break;
                        case axis0Binary:
                            rotaryAngles[0] = double.Parse(x.InnerText, ci);
                            break;
                        case axis1Binary:
                            rotaryAngles[1] = double.Parse(x.InnerText, ci);
                            break;
                        case axis2Binary:
                            rotaryAngles[2] = double.Parse(x.InnerText, ci);
                            break;
                        case axis3Binary:
                            rotaryAngles[3] = double.Parse(x.InnerText, ci);
                            break;
                        case scaleFXBinary:
                            scaleFXYZ[0] = float.Parse(x.InnerText, ci);
                            break;
                        case scaleFYBinary:
                            scaleFXYZ[1] = float.Parse(x.InnerText, ci);
                            break;
                        case scaleFZBinary:
                            scaleFXYZ[2] = float.Parse(x.InnerText, ci);
                            break;

                    }
                }
                // The legacy layout fixes these file names relative to the scan folder.
                markerFileName = "markerCoords.asc";
                calibrationFileName = "Calib\\calib.xml";
                calibrationTextureName = "Calib\\calibTexture.xml";
                scanImageNames = new List<List<string>>();
                var device1 = GetSupportedImages("Device1\\Input");
                var device2 = GetSupportedImages("Device2\\Input");
                var device3 = GetSupportedImages("Device3\\Input");
                // Camera 2's image count must match camera 1's or be zero; for example 20 and 20
                // gives two cameras, 20 and 0 gives one, 20 and 19 aborts, and two empty folders
                // count as two cameras.
                if (device1.Count != device2.Count)
                {
                    if (device2.Count != 0)
                        return false;
                }
                numCameras = device1.Count == device2.Count ? 2 : 1;
                scanImageNames.Add(device1);
                // Camera 2's list is added even when empty, so scanImageNames always has two
                // entries.
                scanImageNames.Add(device2);
                // The first supported image in Device3 becomes the texture image; otherwise the
                // constructor's default name stays.
                if (device3.Count != 0)
                    textureImageName = device3.First();
                // A new plugin instance supplies pluginID, which is stored as this scan's
                // scannerID.
                var pp = new AdvancePlugin();
                scannerID = pp.pluginID;

                #endregion

                // The config is deleted only after Save succeeds, so a failed save leaves the
                // legacy file in place.
                if (!Save()) return false;
                Files.DeleteFile(configFileName);
                return true;

            }
            catch { return false; }
        }
        #endregion
    }

}
