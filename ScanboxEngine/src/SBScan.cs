/*
 * Holds one structured-light scan kept in a directory and turns its captured images into a mesh.
 * Init copies the scanner's calibration into the scan directory. Process then runs the stages in
 * order: GenerateCorrMapDuo writes corr.map, meshing reads it and writes the mesh file, and the
 * cut plane, texture projection and processed-scan callback all work on that mesh file.
 * UIHook.abort is checked between the long steps. UpconvertLegacy_v4 reads an older XML config
 * from the same directory, fills the fields and image lists, saves the scan and then deletes the
 * old config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Xml;
using Common;
using Common.Resources;
using PluggableScannerBase;
using ScanboxEngine.Properties;
using BaseSettings = PluggableScannerBase.Properties.Settings;

namespace ScanboxEngine
{
    public sealed class SBScan : Scan
    {
        /// <summary>
        /// Read only by UpconvertLegacy_v4, which deletes this file once the upgraded scan has been
        /// saved.
        /// </summary>
        const string configFileNameLagacy_v4 = "scannerConfig.xml";

        /// <summary>
        /// The count fields below are passed to the correspondence-map generators, and
        /// UpconvertLegacy_v4 overwrites them when its config has matching elements; the binary and
        /// phase counts start from shared settings.
        /// </summary>
        [InfoField("NumReferenceImages")]
        public int numReferenceImages = 2;
        [InfoField("NumBinaryImages")]
        public int numBinaryImages = BaseSettings.Default.Scanning_NumBinaryImages;
        [InfoField("NumPhaseImages")]
        public int numPhaseImages = BaseSettings.Default.Scanning_NumPhaseImages;
        [InfoField("NumWidePhaseBinaryImages")]
        public int numWidePhaseBinaryImages = 0;
        /// <summary>
        /// UpconvertLegacy_v4 sets this to 1 or 2 from the image counts it finds in the device
        /// folders.
        /// </summary>
        [InfoField("NumCameras")]
        public int numCameras = 2;
        /// <summary>
        /// Stays 0 until Init or UpconvertLegacy_v4 sets it, and only the single-camera
        /// correspondence map uses it.
        /// </summary>
        [InfoField("ResolutionWidth")]
        public int resolutionWidth = 0;

        /// <summary>
        /// Recomputed from Dir on every access, so it follows the scan directory.
        /// GenerateCorrMapDuo and GenerateCorrMapSingle write this file, and meshing reads it.
        /// </summary>
        public string corrMapFileFullName
        {
            get { return Path.Combine(Dir, "corr.map"); }
        }

        public SBScan(string dir)
            : base(dir)
        {
            // The extension comes from a setting. UpconvertLegacy_v4 can replace this name with an
            // image found under Device3.
            textureImageName = "texture" + Settings.Default.Scanning_ScanBox_Image_TextureFileFormat;
        }

        /// <summary>
        /// Returns false, and skips base.Init, when the scanner is null or the calibration copy
        /// fails. The texture calibration copy does not affect the result, so if it fails Process
        /// simply finds no texture calibration file and skips texture projection.
        /// </summary>
        public bool Init(SBScanner scanner, double[] rotaryAngles, bool customTexture)
        {
            if (scanner == null)
                return false;
            
            // copy calibration to scan directory so that recalibration in the future does not invalidate previous scan
            if (!Files.CopyFile(scanner.calibrationFullName, calibrationFileFullName))
                return false;
            if (customTexture)
                Files.CopyFile(scanner.calibrationTextureFullName, calibrationTextureFullName);
            // Only camera 0's width is kept.
            resolutionWidth = scanner.cameraWidth[0];

            base.Init(scanner, rotaryAngles);
            return true;
        }


        /// <summary>
        /// Video scans need no processing and return true at once. A missing calibration file
        /// returns false without a report, while an abort returns whatever Report.Error gives.
        /// </summary>
        public override bool Process(GenerateType type, bool ignoreCutPlane, bool buildMesh)
        {
            if (type == GenerateType.Video)
                return true;

            if (!File.Exists(calibrationFileFullName))
                return false;

            if (UIHook.abort)
                return Report.Error(Messages.OperationCancelled);

            generateType = type;
            bool ret = true;
            // When buildMesh is false, the mesh file already on disk is reused, and the cut plane
            // and texture steps still run on it.
            if (buildMesh)
            {
                if (!GenerateCorrMapDuo())
                    return false;
                if (UIHook.abort)
                    return Report.Error(Messages.OperationCancelled);

                // The scale factors are narrowed to float, and a Print generation is passed as a
                // flag. A false result stops processing before any cut or texture step.
                ret = Meshing.CC_MeshCorrMap(corrMapFileFullName, calibrationFileFullName, zNear, zFar, BaseSettings.Default.Processing_Generation_Smooth_Passes, BaseSettings.Default.Processing_Generation_Smooth_KSize, BaseSettings.Default.Processing_Generation_Smooth_FilterType, BaseSettings.Default.Processing_Generation_Erosion, BaseSettings.Default.Processing_Generation_SmallComponentTolerance, BaseSettings.Default.Processing_Generation_DegenerateTriTol, (float)scaleFXYZ[0], (float)scaleFXYZ[1], (float)scaleFXYZ[2], (float)BaseSettings.Default.Processing_Decimate_On_Scan, generateType == GenerateType.Print, BaseSettings.Default.Processing_Export_PointsFiltered, MeshFileFullName);
                if (!ret)
                    return false;
                if (UIHook.abort)
                    return Report.Error(Messages.OperationCancelled);
            }

            // A result of -1 is reported as an error, but processing goes on and ret is not
            // changed.
            if (!ignoreCutPlane && Meshing.CC_CutPlane(MeshFileFullName, cutPlaneNormal, cutPlaneDistance) == -1)
                Report.Error(Messages.EmptyMeshAfterCutplane);

            using (new CodeTimer("Texture"))
            {
                // Texture projection needs both a texture-type scan and the texture calibration
                // copied by Init.
                if (IsTexture() && File.Exists(calibrationTextureFullName))
                {
                    ret = SBCore.CC_CamCamUVTrace(MeshFileFullName, null, null, null, null, textureImageFullName, calibrationFileFullName, calibrationTextureFullName, (float)scaleFXYZ[0], (float)scaleFXYZ[1], (float)scaleFXYZ[2]);
                    if (!ret)
                    {
                        Report.Warning(Warnings.FailedToProjectTexture);
                        if (!File.Exists(calibrationTextureFullName))
                            Files.DeleteFile(textureImageFullName);
                    }
                }

                // A Print scan converts its texture to colour even when the trace above failed.
                if (generateType == GenerateType.Print)
                    SBCore.CC_Texture2Color(MeshFileFullName, GetAnyTextureFullName);
            }

            // If no scanner has the stored ID, the callback receives a null scanner name.
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            string scannerName = scanner == null ? null : scanner.ScannerName;
            Meshing.IPC_ScanProcessedCallback(scannerName, MeshFileFullName, GetAnyTextureFullName);

            // ret holds the meshing result, or the trace result if a trace ran, so a failed
            // texture projection makes Process return false even though a mesh was written.
            return ret;
        }

        /// <summary>
        /// Uses only camera 0's image list and, unlike GenerateCorrMapDuo, passes resolutionWidth.
        /// </summary>
        private bool GenerateCorrMapSingle()
        {
            if (ScanImageNamesFullPath.Count < 1)
                return false;
            if (ScanImageNamesFullPath[0] == null)
                return false;
            var scanImage = ScanImageNamesFullPath[0].ToArray();
            bool ret = Meshing.CC_CorrMapSingle(scanImage, scanImage.Length, numBinaryImages, numPhaseImages, numWidePhaseBinaryImages, BaseSettings.Default.Processing_Generation_ContrastTolerance / 255.0f, BaseSettings.Default.Processing_Generation_ConfidenceTolerance, calibrationFileFullName, BaseSettings.Default.Processing_Generation_DegenerateCorrStepTol, BaseSettings.Default.Processing_Generation_SnapDistanceOffset, BaseSettings.Default.Processing_Generation_HotPixelCorrection, resolutionWidth, BaseSettings.Default.Processing_Generation_WidePhaseBlurRadius, corrMapFileFullName);
            return ret;
        }

        /// <summary>
        /// Needs exactly two marker images and returns 0 otherwise; any other case returns the
        /// value from CC_CalcMarkerCoords2, which writes MarkerFileFullName.
        /// </summary>
        public override int GenerateMarkers()
        {
            var scanImagePaths = MarkerPointsNamesFullPath;
            if (scanImagePaths.Count != 2)
                return 0;

            int size = SBCore.CC_CalcMarkerCoords2(calibrationFileFullName, scanImagePaths[0], scanImagePaths[1], MeshFileFullName, zNear, zFar, (float)scaleFXYZ[0], (float)scaleFXYZ[1], (float)scaleFXYZ[2], MarkerFileFullName);
            return size;
        }

        /// <summary>
        /// Both camera lists must exist. Camera 0's length is passed as the image count for both,
        /// so the two lists are expected to be the same length.
        /// </summary>
        private bool GenerateCorrMapDuo()
        {
            if (ScanImageNamesFullPath.Count < 2)
                return false;
            if (ScanImageNamesFullPath[0] == null || ScanImageNamesFullPath[1] == null)
                return false;
            var scanImageCam0 = ScanImageNamesFullPath[0].ToArray();
            var scanImageCam1 = ScanImageNamesFullPath[1].ToArray();
            bool ret = Meshing.CC_CorrMapDuo(scanImageCam0, scanImageCam1, scanImageCam0.Length, numBinaryImages, numPhaseImages, numWidePhaseBinaryImages, BaseSettings.Default.Processing_Generation_ContrastTolerance / 255.0f, BaseSettings.Default.Processing_Generation_ConfidenceTolerance, calibrationFileFullName, BaseSettings.Default.Processing_Generation_DegenerateCorrStepTol, BaseSettings.Default.Processing_Generation_SnapDistanceOffset, BaseSettings.Default.Processing_Generation_HotPixelCorrection, BaseSettings.Default.Processing_Generation_WidePhaseBlurRadius, corrMapFileFullName);
            return ret;
        }

        /// <summary>
        /// Turns full paths into paths relative to Dir by cutting off Dir and one separator, so
        /// each entry must start with Dir. For example, with Dir "C:\s", "C:\s\Device1\Input\a.png"
        /// becomes "Device1\Input\a.png".
        /// </summary>
        List<string> GetSupportedImages(string localDir)
        {
            var list = Common.Files.GetSupportedImages(Path.Combine(Dir, localDir));
            for (int i = 0; i < list.Count; i++)
                list[i] = list[i].Substring(Dir.Length + 1);
            return list;
        }

        /// <summary>
        /// Returns false when there is no legacy config, when a step fails, or when any exception
        /// is thrown, since the catch swallows them all. The old config is deleted only after Save
        /// succeeds.
        /// </summary>
        public bool UpconvertLegacy_v4()
        {
            string configFile = Path.Combine(Dir, configFileNameLagacy_v4);
            if (!File.Exists(configFile))
                return false;
            try
            {
                // This reads the existing mesh file before any config value is parsed.
                type3D3File = Utility.Type3D3(MeshFileFullName);

                Xml xml = new Xml();
                if (!xml.Load(configFile))
                    return false;

                int version;
                CultureInfo culture;
                // Every number below is parsed with the culture named in the header, so decimal
                // separators match those the config was written with.
                if (xml.LoadHeader(out version, out culture) == null)
                    return false;

                // Unknown elements are ignored. The axis cases write indexes up to 3, and if
                // rotaryAngles is shorter the exception is caught and the method returns false.
                foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "zNear": zNear = float.Parse(node.InnerText, culture); break;
                        case "zFar": zFar = float.Parse(node.InnerText, culture); break;
                        case "source": source = (SourceType)int.Parse(node.InnerText, culture); break;
                        case "scanImagesResolution": resolutionWidth = Utility.resolution(node.InnerText).Width; break;
                        case "numBinaryImages": numBinaryImages = int.Parse(node.InnerText, culture); break;
                        case "numPhaseImages": numPhaseImages = int.Parse(node.InnerText, culture); break;
                        case "numWidePhaseBinaryImages": numWidePhaseBinaryImages = int.Parse(node.InnerText, culture); break;
                        case "axis0": rotaryAngles[0] = double.Parse(node.InnerText, culture); break;
                        case "axis1": rotaryAngles[1] = double.Parse(node.InnerText, culture); break;
                        case "axis2": rotaryAngles[2] = double.Parse(node.InnerText, culture); break;
                        case "axis3": rotaryAngles[3] = double.Parse(node.InnerText, culture); break;
                        case "scaleFX": scaleFXYZ[0] = float.Parse(node.InnerText, culture); break;
                        case "scaleFY": scaleFXYZ[1] = float.Parse(node.InnerText, culture); break;
                        case "scaleFZ": scaleFXYZ[2] = float.Parse(node.InnerText, culture); break;
                    }
                }

                markerFileName = "markerCoords.asc";
                calibrationFileName = @"Calib\calib.xml";
                calibrationTextureName = @"Calib\calibTexture.xml";

                scanImageNames = new List<List<string>>();
                var device1Images = GetSupportedImages(@"Device1\Input");
                var device2Images = GetSupportedImages(@"Device2\Input");
                var device3Images = GetSupportedImages(@"Device3\Input");
                // Device2 must be empty or hold as many images as Device1. For example, 30 and 30
                // gives two cameras, 30 and 0 gives one, and 30 and 29 returns false; 0 and 0
                // counts as equal and gives two.
                if (device1Images.Count != device2Images.Count && device2Images.Count != 0)
                    return false;
                numCameras = device1Images.Count != device2Images.Count ? 1 : 2;
                scanImageNames.Add(device1Images);
                scanImageNames.Add(device2Images);
                // The first Device3 image, as a path relative to Dir, becomes the texture image.
                if (device3Images.Count != 0)
                    textureImageName = device3Images.First();

                
                // The scan is bound to the ID of a new SBPlugin instance.
                SBPlugin plugin = new SBPlugin();
                scannerID = plugin.pluginID;
                

                if (!Save())
                    return false;

                Files.DeleteFile(configFile);
                
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
