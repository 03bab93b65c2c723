/*
 * Describes one scan stored in its own directory, with an info file named scanInfo.xml and derived
 * paths for mesh, texture, marker and calibration files. Scalar settings and image name lists are
 * fields tagged with InfoField names. Init copies scanner settings in when a scan is taken.
 * Plugins override Process and GenerateMarkers; the base versions do nothing. newScanFromDir first
 * loads a GenericScan to read the scanner ID, then lets the matching plugin build the real scan
 * and loads it again.
 */
using System.Collections.Generic;
using System.IO;
using System;

using Common;

namespace PluggableScannerBase
{
    public abstract class Scan : InfoBase
    {
        // The host converts its own MESH/POINTS/CAPTURE (0, 1, 2) to these; the other names are
        // the ones the engines test for.
        public enum GenerateType { MESH, POINTS, CAPTURE,
            /// <summary>
            /// The aliases share values, so Mesh, Generate and MESH are all 0; Range, WithColor and
            /// Print are 1; None is 2; the named values from Export continue at 3 through 7
            /// (Video).
            /// </summary>
            Mesh = MESH, Generate = MESH, Range = POINTS, WithColor = POINTS, Print = POINTS, None = CAPTURE,
            Export = 3, ExportPoints, ImagesLeftRight, DualCameraPhase, Video };
        public enum SourceType   { Scan, Import, Final, ImportMarkers,
            /// <summary>
            /// STITCH is 4 and HANDHELD 5; the earlier aliases equal their first four values, so a
            /// test against either name matches the same stored value.
            /// </summary>
            Scanner = Scan, SURFACE = Scan, LoadedMesh = Import, Merged = Final, LoadedMarkers = ImportMarkers,
            STITCH = 4, HANDHELD };

        [InfoField("ZNear")]
        protected float zNear;
        [InfoField("ZFar")]
        protected float zFar;

        [InfoField("Source")]
        public SourceType source;

        [InfoField("GenerateType")]
        public GenerateType generateType;
        
        [InfoField("Type3D3File")]
        public Utility.Type3D3Files type3D3File;

        [InfoField("ScanImages", "Camera", "Image")]
        protected List<List<string>> scanImageNames;        // scanImageDirectories[camNum][i]
        [InfoField("MarkerImages", "Image")]
        protected List<string> markerImageNames;
        [InfoField("MarkerPoints", "Points")]
                                protected List<string> markerPointsNames;
        
        [InfoField("CutPlaneDistance")]
                               public float        cutPlaneDistance;
        [InfoField("CutPlaneOffset")]
                               public float        cutPlaneOffset;
        [InfoField("BoardWidth")]
                               public int          boardWidth;
        [InfoField("BoardHeight")]
                               public int          boardHeight;
        [InfoField("BoardPointDistance")]
                               public float        boardPointDistance;

        [InfoField("ScaleFXYZ", "Factor")]
                               public float[] scaleFXYZ   = new float[] { 1.0f, 1.0f, 1.0f };
        [InfoField("RotaryAngles", "Angle")]
                               public double[] rotaryAngles = new double[4];

        [InfoField("ScannerID")]      protected string  scannerID = string.Empty;
        [InfoField("CutPlaneNormal", "Coord")]
                               public float[] cutPlaneNormal = new float[] { 0.0f, 0.0f, 0.0f };
        
        [InfoField("TextureImageName")]      public string textureImageName = "texture.bmp";
        [InfoField("MarkerFileName")]      public string markerFileName = "markers.asc";
        [InfoField("MeshFileName")]      public string meshFileName = "mesh.3d3";
        [InfoField("CalibrationFileName")]      public string calibrationFileName = "calib.xml";
        [InfoField("CalibrationTextureName")]      public string calibrationTextureName = "calibTexture.xml";

        public Scan(string dir) : base(dir, "scanInfo.xml", 1) {}
        // note:
        //  ensure that any changes to base are also made to:  GenericScan

        // -------- dir info --------
        public string textureImageFullName      { get { return Path.Combine(Dir, textureImageName); } }
        public string MeshFileFullName          { get { return Path.Combine(Dir, meshFileName); } }
        public string MeshBackupFileFullName    { get { return Path.Combine(Dir, "meshBackup.3d3"); } }
        public string TransformFileFullName     { get { return Path.Combine(Dir, "transform.txt"); } }
        public string TransformBackupFileFullName { get { return Path.Combine(Dir, "transformBackup.txt"); } }
        public string MarkerFileFullName        { get { return Path.Combine(Dir, markerFileName); } }
        public string DepthFileFullName         { get { return Path.Combine(Dir, "depth.png"); } }
        public string calibrationFileFullName    { get { return Path.Combine(Dir, calibrationFileName); } }
        public string calibrationTextureFullName { get { return Path.Combine(Dir, calibrationTextureName); } }

        public List<List<string>> ScanImageNamesFullPath    { get { return Files.Combine(Dir, scanImageNames); } }
        /// <summary>
        /// Replaces any existing image name list and creates the folders for it.
        /// </summary>
        public void GenerateScanImageNamesList(int numDirs, int numFiles, string ext) {
            scanImageNames = FileCollection.GenerateNamesList("ScanImages", numDirs, "Image", ext, numFiles);
            CreateDirectories();
        }
        public int NumScanCameras() {
            if(scanImageNames != null)
                return scanImageNames.Count;
            else
                return 0;
        }
        
        public List<string> MarkerImageNamesFullPath { get { return Files.Combine(Dir, markerImageNames); } }
        public List<string> MarkerPointsNamesFullPath { get { return Files.Combine(Dir, markerPointsNames); } }

        /// <summary>
        /// Marker images and 2D marker point files get one entry per camera; the points always use
        /// ".txt".
        /// </summary>
        public void GenerateMarkerNamesList(int numCams, string ext) {
            markerImageNames = FileCollection.GenerateNamesList("MarkerImages", "Image", ext, numCams);
            markerPointsNames = FileCollection.GenerateNamesList("MarkerPoints2D", "Points", ".txt", numCams);
            CreateDirectories();
        }
        // returns true if the points file exists for every camera
        public bool HasMarkers2D() {
            List<string> markerPointFiles = this.MarkerPointsNamesFullPath;
            if(markerPointFiles == null || markerPointFiles.Count == 0)
                return false;

            foreach(string fileName in markerPointFiles)
                if(!File.Exists(fileName))
                    return false;

            return true;
        }

        // -------- Action methods --------
        public void Init(Scanner scanner, double[] rotAngles)
        {
            // Requires a non-null scanner, and rotAngles of at most four values since rotaryAngles
            // has length 4.
            scannerID      = scanner.scannerID;
            scanner.scaleFXYZ.CopyTo(scaleFXYZ, 0);
            rotAngles.CopyTo(rotaryAngles, 0);
            scanner.cutPlaneNormal.CopyTo(cutPlaneNormal, 0);
            cutPlaneOffset = scanner.cutPlaneOffset;
            cutPlaneDistance = scanner.cutPlaneDistance;
            zNear = scanner.zNear;
            zFar = scanner.zFar;
            boardPointDistance = scanner.boardPointDistance;
            boardHeight = scanner.boardHeight;
            boardWidth = scanner.boardWidth;
        }

        public void Delete()
        {
            Files.DeleteDirectory(Dir);
        }

        /// <summary>
        /// The two-argument form asks for a mesh by passing buildMesh as true; the base Process
        /// reports failure, and GenerateMarkers reports zero markers.
        /// </summary>
        virtual public bool  Process(GenerateType type, bool ignoreCutPlane) { return Process(type, ignoreCutPlane, true); }
        virtual public bool  Process(GenerateType type, bool ignoreCutPlane, bool buildMesh) { return false; }
        virtual public int GenerateMarkers()                                 { return 0; }

        /// <summary>
        /// copies the "1" image to the markers image. (both for each camera) overwriting old markers
        /// </summary>
        public virtual bool CopyDefaultMarkerImages() {
            if(scanImageNames == null)
                return false;
            // The marker list is rebuilt with ".bmp" when its count differs from the camera count,
            // so the index camNum below is valid for it.
            if(markerImageNames == null || markerImageNames.Count != NumScanCameras())
                GenerateMarkerNamesList(NumScanCameras(), ".bmp");

            for(int camNum = 0; camNum < NumScanCameras(); camNum++) {
                // Returning here can happen after earlier cameras have already had their marker
                // image copied.
                if(scanImageNames[camNum].Count < 2)
                    return false;

                // Image index 1 is the source; an existing marker image for a camera is left as
                // is.
                if(!File.Exists(MarkerImageNamesFullPath[camNum]))
                    Files.CopyFile(ScanImageNamesFullPath[camNum][1], MarkerImageNamesFullPath[camNum]);
            }
            return true;
        }

        // -------- Queries --------
        // are there scan images
        public bool IsTexture() {
            return File.Exists(textureImageFullName);
        }
        // are there triangles
        public bool IsMesh() {
            return (type3D3File & Utility.Type3D3Files.TRIANGLE) != 0;
        }
        // are there points
        public bool IsPoints() {
            return (type3D3File & Utility.Type3D3Files.POINT) != 0;
        }
        public bool IsCutPlane() {
            // Only a positive component counts, so a normal of (0, 0, -1) is treated as no cut
            // plane.
            return cutPlaneNormal[0] > 0.0f || cutPlaneNormal[1] > 0.0f || cutPlaneNormal[2] > 0.0f;
        }
        public bool HasMesh() {
            return File.Exists(MeshFileFullName);
        }
        public bool HasBackupMesh() {
            return File.Exists(MeshBackupFileFullName);
        }

        public string Name { get { return Path.GetFileName(infDir); } }
        /// <summary>
        /// The setter is internal so only this assembly can move a scan to another directory.
        /// </summary>
        public string  Dir { get { return infDir; }                  internal set { infDir = value; } }
        public string ScannerID         { get { return scannerID; }  internal set { scannerID = value; } }

        public string GetAnyTextureFullName {
            get {
                if(IsTexture())
                    return textureImageFullName;

                List<List<string>> list = ScanImageNamesFullPath;
                // Fallback order: the texture file, then image 1 of camera 0, then image 0; null
                // means no image list, while an empty string means the listed files are missing.
                if(list == null || list.Count == 0 || list[0] == null || list[0].Count == 0)
                    return null;

                if(list[0].Count > 1 && File.Exists(list[0][1]))
                    return list[0][1];
                else if(File.Exists(list[0][0]))
                    return list[0][0];
                else
                    return String.Empty;
            }
        }


        // used by FormScanManage
        public string PresentImageFile { get { return GetAnyTextureFullName; } }
        
        // ====================== Static Functions ======================
        public static string GetScanType(string dir)
        {
            // Relies on Load filling scannerID from the info file; a failed load yields null.
            GenericScan scan = new GenericScan(dir);
            if(!scan.Load())
                return null;

            return scan.scannerID;
        }
        public static Scan newScanFromDir(string dir)
        {
            string scannerID = GetScanType(dir);

            // When no plugin builds a scan, a GenericScan is used so the directory still loads.
            Scan scan = PluginManager.CreateScan(scannerID, dir);
            if(scan == null)
                scan = new GenericScan(dir);
            // The scan is loaded a second time here, now as the plugin's own type, and null is
            // returned if that load fails.
            if(!scan.Load())
                return null;
            return scan;
        }
    }

    public sealed class GenericScan : Scan {
        public GenericScan(string dir) : base(dir) { }
    }
}
