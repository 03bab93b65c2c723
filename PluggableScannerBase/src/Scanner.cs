using System;
using System.Collections.Generic;
using System.Linq;
using PluggableScannerBase.Properties;
using Common;
using System.Drawing;
using System.IO;

namespace PluggableScannerBase
{
    /// <summary>
    /// Base for a driver's scanner. Fields marked with InfoField are stored in the scanner's info
    /// file under Dir, and most paths kept here are relative to Dir so the whole folder can be
    /// moved or renamed.
    /// </summary>
    public abstract class Scanner : InfoBase
    {
        #region Constants
        public const string scannerConfigName = "scannerInfo.xml";
        public const string defaultGroupName = "default";
        public const string localCalibrationPath = "Calib";
        //Version of the Scanner xml file
        private const int scannerXmlVer = 2;
        #endregion
        #region Variables

        #region Scanner data members
        #region Scanner informational variables
        /// <summary>
        /// ID of the scanner, should correspond to a hardware ID of some sort or may simply be a
        /// sequence number. The format of the scannerID is as follows: "PluginID:ScannerID".
        /// For Ex: The scannerID for the first Starscanner would look as follows: "StarScanner:#0001".
        /// </summary>
        [InfoField("ScannerID")]
        public string scannerID = String.Empty;
        /// <summary>
        /// Is this scanner enabled in the interface.
        /// </summary>
        [InfoField("Enabled")]
        public bool enabled = true;
        //A scanner's priority to be displayed in the interface. Higher priority scanners will
        //be displayed before lower priority scanners.
        [InfoField("ManagerIndex")]
        public int managerIndex = 200;
        //The group of the scanner
        [InfoField("Group")]
        public string group = defaultGroupName; /// Group to put this scanner in.

        /// <summary>
        /// The x,y,z scale factors for the scanner. If all are 1.0f, then the scanner is producing scans in real
        /// world dimension units.
        /// </summary>
        [InfoField("ScaleFXYZ", "Factor")]
        public float[] scaleFXYZ = new float[] { 1, 1, 1 };
        /// <summary>
        /// The number of points horizontally (along the X axis) on the calibration board.
        /// </summary>
        [InfoField("BoardWidth")]
        public int boardWidth = Settings.Default.Calibrating_CalibrationBoard_PointColumns;
        /// <summary>
        /// The number of points vertically (along the Y axis) on the calibration board.
        /// </summary>
        [InfoField("BoardHeight")]
        public int boardHeight = Settings.Default.Calibrating_CalibrationBoard_PointRows;
        /// <summary>
        /// Spacing between neighbouring board points, defaulting to the application setting like
        /// the board width and height.
        /// </summary>
        [InfoField("BoardPointDistance")]
        public float boardPointDistance = Settings.Default.Calibrating_CalibrationBoard_PointDistance;
        /// <summary>
        /// The number of pixels per line of the given image.
        /// </summary>
        [InfoField("CameraWidth", "Pixels")]
        public int[] cameraWidth = new int[3];
        /// <summary>
        /// The total number of lines for the given image.
        /// </summary>
        [InfoField("CameraHeight", "Pixels")]
        public int[] cameraHeight = new int[3];
        /// <summary>
        /// The near and far limits of the scanner zone.
        /// </summary>
        [InfoField("ZNear")]
        public float zNear = 0.0f;
        /// <summary>
        /// Far limit of the scanner zone; both limits start at zero until a driver or the info file
        /// sets them.
        /// </summary>
        [InfoField("ZFar")]
        public float zFar = 0.0f;
        /// <summary>
        /// The cut plane values start at zero and are only stored and reloaded here; the normal
        /// holds three coordinates.
        /// </summary>
        [InfoField("CutPlaneDistance")]
        public float cutPlaneDistance = 0.0f;
        [InfoField("CutPlaneOffset")]
        public float cutPlaneOffset = 0.0f;
        [InfoField("CutPlaneNormal", "Coord")]
        public float[] cutPlaneNormal = new float[3];
        /// <summary>
        /// The calibration file path for this scanner.
        /// </summary>
        [InfoField("Calibration")]
        protected string calibrationFileName = Path.Combine(localCalibrationPath, "calib.xml");
        /// <summary>
        /// The average reprojection error of the calibration
        /// </summary>
        [InfoField("Reprojection")]
        public float averageReprojectionError = float.NaN;
        /// <summary>
        /// Starts as NaN, like the reprojection error, so an uncalibrated scanner can be told apart
        /// from one with a real zero.
        /// </summary>
        [InfoField("StdDeviation")]
        public float standardDeviation = float.NaN;
        /// <summary>
        /// Are ChessBoard or apriltag calibration targets being used
        /// </summary>
        [InfoField("CalibratorPattern")]
        public Calibration.CalibratorPattern CalibratorPattern
        {
            get { return calibratorPattern; }
            set { calibratorPattern = value; }
        }
        /// <summary>
        /// Backing field so the pattern can be stored through the property; chessboard is the
        /// default target.
        /// </summary>
        private Calibration.CalibratorPattern calibratorPattern = Calibration.CalibratorPattern.CALIB_CHESSBOARD;
        /// <summary>
        /// The calibration coverage.
        /// </summary>
        [InfoField("Coverage")]
        public float coverage = 0.0f; 

        #region Input data members
        /// <summary>
        /// A list of file paths corresponding to the images created when attempting cross scanner calibration.
        /// </summary>
        [InfoField("LensImages", "Dir")]
        protected List<string> lensImagesDirs = null;
        /// <summary>
        /// A list of file paths corresponding to the cal files(points) generated by calibrating a cross scanner lens image image.
        /// </summary>
        [InfoField("LensPoints", "Dir")]
        protected List<string> lensPointsDirs = null;
        /// <summary>
        /// A list of file paths corresponding to the images created when attempting rotary axis calibration for the scanner.
        /// </summary>
        [InfoField( "RotaryImages", "Dir" )]
        protected List<string> rotaryImagesDirs = null;
        /// <summary>
        /// A list of file paths corresponding to the txt files(points) generated by calibrating a rotary axis of the scanner.
        /// </summary>
        [InfoField( "RotaryPoints", "Dir" )]
        protected List<string> rotaryPointsDirs = null;
        #endregion // input data members
        #endregion // informational variables

        #region Videoing information
        /// <summary>
        /// Is video currently starting on this scanner
        /// </summary>
        private bool videoStarting = false;
        #endregion // videoing information

        #region Scanner functionality flags
        /// <summary>
        /// Does this scanner currently support a high sensitivity camera calibration.
        /// </summary>
        public bool CapsHighSensitivityEnabled = false;
        #endregion // scanner functionality flags
        /// <summary>
        /// Empty static constructor; removing it can change when the static fields below are
        /// initialised.
        /// </summary>
        static Scanner()
        {
        }

        /// <summary>
        /// Get the calibration directory - Dir\Calib
        /// </summary>
        public string calibrationFullPath
        {
            get
            {
                // Calibration folder, for example Dir "C:\S\Scan1" gives "C:\S\Scan1\Calib"; the
                // calibration, texture and coverage files all live in it.
                return Path.Combine(Dir, localCalibrationPath);
            }
        }
        public string calibrationFullName
        {
            get
            {
                // calibrationFileName is relative, so the result follows Dir after a rename.
                return Path.Combine(Dir, calibrationFileName);
            }
        }
        public string calibrationTextureFullName
        {
            get
            {
                return Path.Combine(calibrationFullPath, "calibTexture.xml");
            }
        }
        public string coverageXY1FullName
        {
            get
            {
                return Path.Combine(calibrationFullPath, "coverageXY1.jpg");
            }
        }
        public string coverageXY2FullName
        {
            get
            {
                return Path.Combine(calibrationFullPath, "coverageXY2.jpg");
            }
        }
        public string coverageZFullName
        {
            get
            {
                return Path.Combine(calibrationFullPath, "coverageZ.jpg");
            }
        }

        #region Properties to convert between relative and absolute paths.
        /// <summary>
        /// List of the absolute paths to the calibration lens image directory containers.
        /// </summary>
        public List<string> lensImagesDirsFullPath
        {
            get
            {
                // The stored directory lists stay relative; each of these properties rebuilds
                // absolute paths from the current Dir on every read.
                return Files.Combine( Dir, lensImagesDirs );
            }
        }
        /// <summary>
        /// List of the absolute paths to the calibration lens points directory containers.
        /// </summary>
        public List<string> lensPointsDirsFullPath
        {
            get
            {
                return Files.Combine( Dir, lensPointsDirs );
            }
        }
        /// <summary>
        /// List of lists containing the absolute paths to the lens images located in their corresponding directory.
        /// </summary>
        public List<List<string>> lensImagesNamesFullPath
        {
            get
            {
                // Lists all files in each of the three lens image folders. The outer list has one
                // entry per camera, and an inner index is one capture position.
                return Files.Combine( Dir, FileCollection.GetFilesPatternParsed( lensImagesDirsFullPath, "*" ) );
            }
        }
        /// <summary>
        /// List of lists containing the absolute paths to the lens points files located in their corresponding directory.
        /// </summary>
        public List<List<string>> lensPointsNamesFullPath
        {
            get
            {
                return Files.Combine( Dir, FileCollection.GetFilesPatternParsed( lensPointsDirsFullPath, "*" ) );
            }
        }
        /// <summary>
        /// List of the absolute paths to the rotary axis image directory containers.
        /// </summary>
        public List<string> rotaryImagesDirsFullPath
        {
            get
            {
                return Files.Combine(Dir, rotaryImagesDirs);
            }
        }
        /// <summary>
        /// List of the absolute paths to the rotary axis points directory containers.
        /// </summary>
        public List<string> rotaryPointsDirsFullPath
        {
            get
            {
                return Files.Combine(Dir, rotaryPointsDirs);
            }
        }
        /// <summary>
        /// List of lists containing the absolute paths to the rotary axis images located in their corresponding directory.
        /// </summary>
        public List<List<string>> rotaryImagesNamesFullPath
        {
            get
            {
                return Files.Combine( Dir, FileCollection.GetFilesPatternParsed( rotaryImagesDirsFullPath, "*" ) );
            }
        }
        /// <summary>
        /// List of lists containing the absolute paths to the rotary axis points files located in their corresponding directory.
        /// </summary>
        public List<List<string>> rotaryPointsNamesFullPath
        {
            get
            {
                return Files.Combine( Dir, FileCollection.GetFilesPatternParsed( rotaryPointsDirsFullPath, "*" ) );
            }
        }

        #endregion // file names to absolute paths
        #region Rotary calibration
        /// <summary>
        /// The file path for the scanner's rotary calibration xml.
        /// </summary>
        [InfoField( "RotaryCalib" )]
        protected string rotaryCalibName = Path.Combine( localCalibrationPath, "calibRotary.xml" );
        /// <summary>
        /// An array with captured rotary axis angles of insufficient light, Light, visible pattern, and infrared pattern.
        /// </summary>
        public double[] rotaryAngles = new double[4];
        /// <summary>
        /// Absolute path of the rotary calibration xml, rebuilt from Dir on each read.
        /// </summary>
        public string rotaryCalibFullPath
        {
            get
            {
                return Path.Combine(Dir, rotaryCalibName);
            }
        }
        #endregion // rotary calibration

        #endregion // scanner data members

        #region Control variables
        /// <summary>
        /// State of the cameras before the scanner was connected.
        /// </summary>
        protected bool savedVideoState = true;
        /// <summary>
        /// Stores the exposure before a scan was made so it may be restored.
        /// </summary>
        protected double savedExposure = -1;
        #endregion // control variables


        #endregion // variables

        #region Constructors
        /// <summary>
        /// Create a new scanner that uses an info xml file.
        /// </summary>
        /// <param name="_scannerID">The ID that will be assigned to the scanner.</param>
        /// <param name="_scannerDir">The information that represents the scanner.</param>
        protected Scanner( String _scannerID, String _scannerDir )
            : base( _scannerDir, Scanner.scannerConfigName, scannerXmlVer )
        {
            // Only this constructor marks the scanner as allowed; the parameterless one leaves it
            // false.
            scannerAllowed = true;
            scannerID = _scannerID;
        }
        protected Scanner()
            : base( scannerXmlVer ) 
        {
        }
        #endregion // constructors

        #region Abstract members
        public abstract Caps caps { get; }
        public abstract bool OnConnect();
        public abstract bool Disconnect();
        public abstract bool Scan( Scan scan );
        public abstract List<string> GetCameraNames();
        public abstract List<string> GetCameraExtensions();
        #endregion

        #region Properties


        /// <summary>
        /// Setter is internal so that only this assembly, as Rename does, can repoint the scanner
        /// to another folder.
        /// </summary>
        public string Dir 
        {
            get
            {
                return infDir;
            }
            
            internal set
            {
                infDir = value;
            }
        }

        /// <summary>
        /// Get the plugin ID for this scanner.
        /// </summary>
        public string pluginID { get { return PluginUtils.parsePluginID( scannerID ); } }
        /// <summary>
        /// Get the local ID (vis a vis within the current plugin).
        /// </summary>
        public string scannerLocalID { get { return PluginUtils.parseDeviceID( scannerID ); } }
        /// <summary>
        /// Get the xform-file name.
        /// </summary>
        public string transformFileFullName { get { return Path.Combine( Dir, "transform.txt" ); } }

        /// <summary>
        /// Friendly name.
        /// </summary>
        public string ScannerName { get { return Path.GetFileName( Dir ); } }

        /// <summary>
        /// Transform file exists (i.e. a "preset" exists).
        /// </summary>
        public bool IsPreset { get { return File.Exists( transformFileFullName ); } }

        /// <summary>
        /// Clear preset (i.e.import).
        /// </summary>
        public void DeletePreset() { File.Delete( transformFileFullName ); }

        /// <summary>
        /// Rename the scanner, moving it on disk.
        /// </summary>
        /// <param name="newName">new name for scanner</param>
        /// <returns>true on OK / false on name conflict</returns>
        public bool Rename(string newName)
        {
            // Renaming to the same name succeeds without touching the disk.
            if (ScannerName == newName) {
                return true;
            }

            // Build new disk assignment
            String oldDir = Dir;
            // Strips the folder name from the end of Dir but keeps the trailing separator, for
            // example "C:\S\Scan1" with name "Scan1" gives "C:\S\".
            String rootDir = Dir.Substring(0, Dir.Length - ScannerName.Length);
            String newDir = Path.Combine(rootDir, newName);

            // Do we have a dir or file by that name already?
            if (Directory.Exists(newDir) || File.Exists(newDir))
            {
                // Any existing file or folder with the new name counts as a conflict, and nothing
                // is moved.
                return false;
            }

            // Move it and reassign disk name/loc
            Directory.Move(oldDir, newDir);
            // Dir is updated only after the move returns; if the move throws, Dir keeps the old
            // folder.
            Dir = newDir;
            return true;
        }

        #region Virtual funcs

        /// <summary>
        /// Starts the process of collecting cross scanner calibration images.
        /// </summary>
        /// <returns>True if the scanner successfully gathered the images.</returns>
        public virtual bool LensCapture( List<string> imageNames ) { return false; }
        /// <summary>
        /// Calibrates the scanner using the set of calibration images contained within the InfoDir.
        /// </summary>
        /// <returns>True if the calibration was sucessful.</returns>
        public virtual bool Calibrate( out Calibrator calibrator ) { calibrator = null; return false; }
        public virtual bool CalibrateTexture( out Calibrator calibrator ) { calibrator = null; return false; }
        public virtual bool CalibrateCameraAlignment( out Calibrator calibrator ) { calibrator = null; return false; }
        /// <summary>
        /// Gets a friendly name for a lens image, telling which cameras found points in it.
        /// </summary>
        public virtual string LensImageFriendlyName( int imgID )
        {
            // Takes one capture position across all cameras; null means that position is missing
            // from the lists.
            List<string> imgs = FileCollection.sliceByIndex( lensImagesNamesFullPath, imgID );
            List<string> pnts = FileCollection.sliceByIndex( lensPointsNamesFullPath, imgID );
            if( imgs == null || pnts == null )
                return imgID.ToString();
            // Index 0 is the first camera and index 1 the second; an empty entry means no points
            // file exists for that camera at this position.
            bool t = !string.IsNullOrWhiteSpace( pnts[0] );
            bool rgb = !string.IsNullOrWhiteSpace( pnts[1] );
            if( t && rgb )
                return string.Format( "Position_{0}", imgID );
            else if( t )
                return string.Format( "Camera1_{0}", imgID );
            else if( rgb )
                return string.Format( "Camera2_{0}", imgID );
            else
                return string.Format( "Failed_{0}", imgID );
        }

        #endregion
        #endregion

        #region Scanner Interface Functions
        /// <summary>
        /// Returns a new capture suffix id and fills in per-camera image and points paths for it.
        /// The paths are only generated here; nothing is captured.
        /// </summary>
        public int GenerateNewLensNames( out List<string> images, out List<string> points )
        {
            // First use, or an info file without lens folders: create the three per-camera folder
            // names and the folders themselves.
            if( lensImagesDirs == null || lensImagesDirs.Count == 0 || lensPointsDirs == null || lensPointsDirs.Count == 0 )
            {
                lensImagesDirs = FileCollection.GenerateNamesList( "", "LensImages", Path.DirectorySeparatorChar.ToString(), 3 );
                lensPointsDirs = FileCollection.GenerateNamesList( "", "LensPoints", Path.DirectorySeparatorChar.ToString(), 3 );
                CreateDirectories();
            }
            List<string> ls = lensImagesDirsFullPath;
            List<string> hd = lensPointsDirsFullPath;
            // The folders may have been deleted on disk while their names are still stored, so
            // they are recreated before an id is chosen from them.
            if( !Directory.Exists( ls[0] ) )
                CreateDirectories();
            List<string> exts = GetCameraExtensions();
            // The id is chosen from the existing image files, so image and points names for one
            // capture share a suffix.
            int id = FileCollection.GenerateNewSuffixID( ls );
            images = FileCollection.GenerateNamesSlice( ls, "Image", id, exts );
            points = FileCollection.GenerateNamesSlice( hd, "Points", id, ".cal" );
            return id;
        }


        public void DeleteLensImage( int imgID )
        {
            // Deletes image and points files at the same index so the two lists stay aligned by
            // capture id.
            FileCollection.Delete( lensImagesNamesFullPath, imgID );
            FileCollection.Delete( lensPointsNamesFullPath, imgID );
        }

        public void DeleteLensImages( List<int> imgIDs )
        {
            FileCollection.Delete( lensImagesNamesFullPath, imgIDs );
            FileCollection.Delete( lensPointsNamesFullPath, imgIDs );
        }

        /// <summary>
        /// Removes all of the collected lens images.
        /// </summary>
        public void DeleteLensImages()
        {
            FileCollection.Delete( lensImagesNamesFullPath );
            FileCollection.Delete( lensPointsNamesFullPath );
        }

        //! \brief Deletes the calibration files.
        public virtual void DeleteCalibration()
        {
            //Kill the calibration and offset.
            Files.DeleteFile( calibrationFullName );
            // Texture and rotary calibrations are removed with the main one, so
            // IsTextureCalibrated and IsRotaryCalibrated then read false.
            Files.DeleteFile( calibrationTextureFullName );
            Files.DeleteFile( rotaryCalibFullPath );
        }
        /// <summary>
        /// Returns the number of collected calibration images.
        /// </summary>
        public virtual int numCalibrationCaptures()
        {
            List<List<string>> imgNames = lensImagesNamesFullPath;
            // Expects exactly three camera lists; any other shape counts as no captures.
            if( imgNames == null || imgNames.Count != 3 || imgNames[0] == null )
                return 0;

            int numImages = 0;
            for( int i = 0; i < imgNames[0].Count; i++ )
            {
                // A position counts if any camera has an image there; indexing assumes lists 1 and
                // 2 are at least as long as list 0.
                if( !string.IsNullOrWhiteSpace( imgNames[0][i] ) || !string.IsNullOrWhiteSpace( imgNames[1][i] ) || !string.IsNullOrWhiteSpace( imgNames[2][i] ) )
                    numImages ++;
            }
            return numImages;
        }
        public virtual int numValidCalibrationCaptures()
        {
            List<List<string>> imgNames = lensPointsNamesFullPath;
            if( imgNames == null || imgNames.Count != 3 || imgNames[0] == null )
                return 0;

            int numImages = 0;
            for( int i = 0; i < imgNames[0].Count; i++ )
            {
                List<string> names = FileCollection.sliceByIndex( imgNames, i );
                // A position is valid only when both the first and second cameras have points, and
                // also the third when a texture camera exists.
                if( !string.IsNullOrWhiteSpace( names[0] ) && !string.IsNullOrWhiteSpace( names[1] ) 
                    && ( !IsTexture() || !string.IsNullOrWhiteSpace( names[2] ) ) )
                    numImages++;
            }

            return numImages;
        }
        /// <summary>
        /// Set the scaling factors utilized for a scanner.
        /// </summary>
        /// <param name="x">Number of scanner distance units per real millimeter on the x axis.</param>
        /// <param name="y">Number of scanner distance units per real millimeter on the y axis.</param>
        /// <param name="z">Number of scanner distance units per real millimeter on the z axis. z is almost always 1.</param>
        public virtual void SetScaleFactor( Single x, Single y, Single z )
        {
            // Writes into the existing array in place, so any holder of the array reference sees
            // the new values.
            scaleFXYZ[0] = x;
            scaleFXYZ[1] = y;
            scaleFXYZ[2] = z;
        }

        public virtual bool RotaryAxisCalibrate( int axis ) { return false; }
        public virtual bool RotaryAxisCalibrate( int axis, List<string> transformFiles ) { return false; }

        /// <summary>
        /// Initializes the collection of a new scanner rotary axis images.
        /// </summary>
        /// <returns>The suffix id for the image and associated points. -1 There was a problem with the collection. </returns>
        public int GenerateNewRotaryNames( out List<string> images, out List<string> points )
        {
            // Same first-use setup as for lens names, with rotary folders and .txt points files;
            // the folders are not checked for existence again here.
            if( rotaryImagesDirs == null || rotaryImagesDirs.Count == 0 || rotaryPointsDirs == null || rotaryPointsDirs.Count == 0 )
            {
                rotaryImagesDirs = FileCollection.GenerateNamesList( "", "RotaryImages", Path.DirectorySeparatorChar.ToString(), 3 );
                rotaryPointsDirs = FileCollection.GenerateNamesList( "", "RotaryPoints", Path.DirectorySeparatorChar.ToString(), 3 );
                CreateDirectories();
            }
            List<string> ls = rotaryImagesDirsFullPath;
            List<string> hd = rotaryPointsDirsFullPath;
            List<string> exts = GetCameraExtensions();
            int id = FileCollection.GenerateNewSuffixID( ls );
            images = FileCollection.GenerateNamesSlice( ls, "Image", id, exts );
            points = FileCollection.GenerateNamesSlice( hd, "Points", id, ".txt" );
            return id;
        }
        /// <summary>
        /// Deletes previous rotary axis data
        /// </summary>
        public void DeleteRotaryCalibration()
        {
            FileCollection.Delete( rotaryImagesNamesFullPath );
            FileCollection.Delete( rotaryPointsNamesFullPath );
            Files.DeleteFile( rotaryCalibFullPath );
            // Clears the captured angles in place; the array keeps its four slots.
            for( int k = 0; k < rotaryAngles.Length; k++ )
                rotaryAngles[k] = 0;
        }
        public virtual bool IsConnected() { return true; }
        public virtual bool IsNormal() { return true; }
        /// <summary>
        /// Check if the scanner's global-color and IR cameras are calibrated.
        /// </summary>
        /// <returns>True if the scanner's color map calibration is complete; false if it isn't.</returns>
        public virtual bool IsCalibrated() { return File.Exists( calibrationFullName ); }
        /// <summary>
        /// Has OpenCV calibration been done?
        /// </summary>
        public virtual bool IsCalibratedOpenCV() { return File.Exists( calibrationFullName ); }
        public virtual bool IsTextureCalibrated() { return File.Exists( calibrationTextureFullName ); }
        /// <summary>
        /// Checks if the given scanner is rotary axis calibrated.
        /// </summary>
        /// <returns>True if the scanner's rotary axis calibration is complete; false if it isn't.</returns>
        public virtual bool IsRotaryCalibrated() { return File.Exists( rotaryCalibFullPath ); }
        
        public virtual bool IsSupportHandheld() { return false; }
        public virtual bool IsSupportLiveView() { return false; }
        public virtual bool IsHandheldMode() { return false; }
        /// <summary>
        /// Sets whether the scanner is prepared to start a live view. Mostly for attached stereo data feeds disconnecting as accurately as possible.
        /// </summary>
        /// <param name="ableToStart">Are all controllers attached and turned on.</param>
        public virtual void SetHandScanAvailable( bool ableToStart ) { }
        /// <summary>
        /// The scanner can switch from normal(triggered) mode to handheld mode or back
        /// </summary>
        /// <param name="enable">True to go to handheld, false for normal</param>
        /// <returns>True if request was handed off successfully</returns>
        public virtual bool SetHandheldMode( bool enable ) { return false; }
        public virtual bool GetHandheldFeatureAvailable() { return false; }
        public virtual bool GetHandheldFeatureEnable() { return false; }
        public virtual bool SetHandheldFeatureEnable( bool enable ) { return false; }
        public virtual bool IsFirmwareSameOrAbove( string targetVersion ) { return false; }
        #endregion //Scanner Interface Functions

        #region Video


        /// <summary>
        /// Connects to the scanner and, if configured, starts the video.
        /// </summary>
        /// <returns>True if the scanner connected.</returns>
        public bool Connect()
        {
            bool connected = OnConnect();
            // Video starts only on a successful connect and when the setting asks for it.
            if( connected && Settings.Default.Calibrating_Scanner_EnableVideoOnConnect )
                StartVideo();
            return connected;
        }

        public virtual bool PreScan() { return true; }

        /// <summary>
        /// Start a scan (blocking) at high dynamic range
        /// </summary>
        /// <param name="scan"></param>
        /// <returns></returns>
        public virtual bool ScanHDR( Scan scan )
        {
            return Scan( scan );
        }
        public virtual bool PostScan() { return true; }
        /// <summary>
        /// Completely hands off the scan to the scanner, and then exits. ExternalScanMonitor looks for the output of these external scans
        /// </summary>
        /// <param name="scan">Well defined scan to allow the software to figure out where to look for output</param>
        /// <returns></returns>
        public virtual bool ExternalTriggerScan( Scan scan, bool hdr ) { return true; }
        public virtual bool AbortScanExternal() { return false; }

        public virtual bool StartHandScan( Scan scan ) { return false; }
        public virtual bool RemovePreviousIFS( ref string err ) { return false; }
        public virtual bool IsHandscanPaused() { return false; }
        public virtual void HandScanCameraMoveToggle() { }
        public virtual bool PauseHandScan() { return false; }
        public virtual bool ResumeHandScan() { return false; }
        public virtual bool StopHandScan() { return false; }
        public virtual bool HandScanPostWork( ScanManager group, bool ignoreCutplane ) { return false; }
        public virtual bool CleanUpHandScan() { return false; }

        /// <summary>
        /// Signal the video system to update the display (and can be used to handle events)
        /// </summary>
        public virtual void Update() { }
        /// <summary>
        /// Check if video for the device is running
        /// </summary>
        /// <returns>true if the video is running</returns>
        public virtual bool IsVideoRunning() { return false; }
        public virtual bool IsVideoRunning( int camID ) { return IsVideoRunning(); }
        /// <summary>
        /// Return whether video is starting status
        /// </summary>
        /// <returns>true if video is starting</returns>
        public bool IsVideoStarting() { return videoStarting; }
        public virtual void SaveVideoState()
        {this.savedVideoState = IsVideoRunning();}
        public virtual void RestoreVideoState()
        {
		    // Changes video only when the current state differs from the saved one, so the video
		    // is not restarted when it already runs.
		    if (savedVideoState && !IsVideoRunning())
                StartVideo();
            else if (!savedVideoState && IsVideoRunning())
                StopVideo();
        }

        public bool StartVideo()
        {
            // Returns without a second start while a start is already under way, but still reports
            // success.
            if( IsVideoStarting() )
                return true;
            // This flag is what StopVideo waits on; it is cleared even if DoStartVideo throws.
            videoStarting = true;
            try
            {
                DoStartVideo();
                EngineHandler.CallVideoChanged( scannerID );
            }
            finally
            {
                videoStarting = false;
            }
            return true;
        }

        public bool StopVideo()
        {
            // Pumps Windows messages until a pending start finishes, so a stop cannot run during a
            // start.
            while( IsVideoStarting() )
                System.Windows.Forms.Application.DoEvents();
            bool ret = DoStopVideo();
            if( ret )
                EngineHandler.CallVideoChanged( scannerID );
            return ret;
        }

        protected virtual bool DoStartVideo() { return false; }
        protected virtual bool DoStopVideo() { return false; }

        public virtual bool CaptureVideoImage( int camID, ref Bitmap bmp ) { return false; }
        public virtual System.Drawing.Imaging.PixelFormat GetCameraPixelFormat() { return System.Drawing.Imaging.PixelFormat.Format32bppRgb; }
        #endregion

        #region Video Preferences
        #region Virtual Functions
        public virtual bool CameraExists( int camID ) { return !string.IsNullOrWhiteSpace( GetCameraName( camID ) ); }

        public virtual string GetCameraName( int camID )     { return GetCameraNames()[camID]; }
        public virtual string GetCameraExtension( int camID) {return GetCameraExtensions()[camID];}
        public virtual bool IsDuo()
        {
            // Relies on the camera name list having at least two entries; an empty name means no
            // second camera.
            return !string.IsNullOrEmpty(GetCameraNames()[1]);
        }
        public virtual bool IsTexture()
        {
            // A third camera name marks a texture camera; the list must have at least three
            // entries.
            return !string.IsNullOrEmpty(GetCameraNames()[2]);
        }
        #endregion
        #region Exposure

        /// <summary>
        /// Set the exposure to a given time.
        /// </summary>
        /// <param name="exposure">Time in microseconds.</param>
        /// <returns>True if the exposure time was set properly.</returns>
        public bool SetExposure( double exposure )
        {
            return SetExposure( exposure, false );
        }
        public bool SetExposure( double exposure, bool triggerEvents )
        {
            // Events fire only on request; the changed event is raised only when the setting
            // succeeded.
            if( triggerEvents )
                EngineHandler.CallScannerPreSettingChange( scannerID );
            bool ret = DoSetExposure( exposure );
            if( ret == true )
            {
                if( triggerEvents )
                    EngineHandler.CallScannerSettingChanged( scannerID );
            }
            return ret;
        }

        protected virtual bool DoSetExposure( double exposure ) { return false; }

        /// <summary>
        /// Returns the current scan exposure.
        /// </summary>
        /// <returns>Return scan exposure</returns>
        public virtual double GetScanExposure() { return 0; }
        public virtual bool GetExposureInfo( out double min, out double current, out double max ) { min = current = max = 0; return false; }
        public virtual bool AutoSetExposure( out bool hdrRecommended ) { hdrRecommended = false; return false; }
        /// <summary>
        /// Returns the spacing between the lower and upper exposures
        /// </summary>
        public virtual double GetExposureSize() { return 0; }
        /// <summary>
        /// Set the lower and upper exposure bounds
        /// </summary>
        public virtual bool SetExposureBounds(double lowerExposure, double upperExposure, bool triggerEvents)
        {
            // The upper bound is kept as a size relative to the lower one, for example 2000 and
            // 5000 set exposure 2000 and size 3000. Through && the size is skipped if setting the
            // exposure fails.
            return SetExposure( lowerExposure, triggerEvents ) && SetExposureSize( upperExposure - lowerExposure );
        }
        /// <summary>
        /// Sets the spacing between the lower and upper scan exposures
        /// </summary>
        public virtual bool SetExposureSize( double size ) { return false; }
        /// <summary>
        /// Saves the current exposue.
        /// </summary>
        /// <returns></returns>
        public virtual bool SaveExposureState()
        {
            // A saved value above zero means a save is already pending; it is not overwritten
            // until RestoreExposureState clears it.
            if( savedExposure > 0 )
                return false;
            double min, current, max;
            if( !GetExposureInfo( out min, out current, out max ) ) return false;
            savedExposure = current;
            return true;
        }
        /// <summary>
        /// Restores the exposure.
        /// </summary>
        /// <returns></returns>
        public virtual bool RestoreExposureState()
        {
            if( savedExposure < 0 )
                return false;
            // A failed restore keeps the saved value so the restore can be tried again.
            if( !SetExposure( savedExposure, true ) ) return false;
            // -1 marks that no exposure is saved.
            savedExposure = -1;
            return true;
        }

        public virtual void IncrementExposure( int nSteps ) { }
        /// <summary>
        /// Set the camera gain
        /// </summary>
        /// <param name="gain">Value between 1.0 and 5.3</param>
        public virtual void SetCameraGain(float gain) { }
        #endregion
        #region FrameRate

        public bool SetFrameRate(double frameRate)
        {
            bool ret = DoSetFrameRate(frameRate);
            return ret;
        }

        protected virtual bool DoSetFrameRate(double frameRate) { return false; }

        public virtual bool GetFrameRateInfo( out double min, out double current, out double max ) { min = current = max = 0; return false; }

        #endregion
        #region Projector
        public virtual String GetProjectorID() { return ""; }
        public virtual string[] GetPatternNames() { return new string[] { Common.Resources.Messages.UI_None }; }
        public virtual string GetPattern() { return Common.Resources.Messages.UI_None; }
        public bool SetPattern( String patternName )
        {
            // The pre-change event always fires, even when setting the pattern then fails.
            EngineHandler.CallScannerPreSettingChange( scannerID );
            bool ret = OnSetPattern( patternName );
            if( ret )
                EngineHandler.CallScannerSettingChanged( scannerID );
            return ret;
        }
        protected virtual bool OnSetPattern( String patternName ) { return true; }
        public virtual void SaveProjectorState( bool patternOnly ) { }
        public virtual void RestoreProjectorState() { }

        #endregion
        #endregion // video preferences
        #region High level
        /// <summary>
        /// Read a scanner type from its Dir.
        /// </summary>
        /// <param name="dir">Directory to read scanner type from.</param>
        /// <returns>The scanner id that was recorded in this directory or null if could not be determined.</returns>
        public static string GetScannerType( string dir )
        {
            // Loads only the info file through a throwaway scanner to read the stored ID;
            // GenericScanner cannot do real work.
            GenericScanner s = new GenericScanner( dir );
            if( !s.Load() )
                return null;
            return s.scannerID;
        }

        public virtual bool SetTriggerEnabled( bool enabled ) { return false; }
        #endregion // high level

        #region Model Filtering

        /// <summary>
        /// True if the scanner was loaded.
        /// </summary>
        public bool scannerAllowed {get; protected set;}

        protected virtual bool IsScannerAllowed(string modelName, int optionCode)
        {
            // A missing code list allows any option code, and codes below 50 are always allowed.
            bool parseCode = (supportedOptionCodes == null) ? true : false;
            // A blank model name, or no prefix list, allows the model; otherwise the name must
            // start with one of the prefixes, ignoring case.
            bool parseModel = (string.IsNullOrWhiteSpace(modelName) || supportedModelPrefixes == null)? true : false;
            if (optionCode < 50) parseCode = true;
            if(supportedOptionCodes != null) {
                foreach (int code in supportedOptionCodes) {
                    if(code == optionCode) {
                        parseCode = true;
                        break; } } }
            if (supportedModelPrefixes != null && modelName != null) {
                foreach(string prefix in supportedModelPrefixes) {
                    if(modelName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                        parseModel = true;
                        break; } } }
            return parseModel && parseCode;
        }

        /// <summary>
        /// One or more prefixes that the scanner supports as far as factory settings go
        /// </summary>
        public static string[] supportedModelPrefixes = null;
        public static int[] supportedOptionCodes = null;
        #endregion
        #region Automation
        /// <summary>
        /// Save a scanner to a location on disk
        /// </summary>
        /// <returns>True if the scanner was successfully saved</returns>
        public virtual bool ExportScanner() { return false; }
        /// <summary>
        /// Save a scanner in a stream
        /// </summary>
        /// <param name="packStream">The core data stream</param>
        /// <returns>True if the scanner was successfully saved</returns>
        public virtual bool Export( Stream packStream, bool preserveImages ) { return false; }
        /// <summary>
        /// Files of info version 1 have no lens folder lists, so loading them creates the folders
        /// and names.
        /// </summary>
        public override bool Load()
        {
            if( !base.Load() ) return false;
            if( infVersionParsed == 1 )
            {
                List<string> images;
                List<string> points;
                GenerateNewLensNames( out images, out points );
            }
            return true;
        }
        #endregion

        #region Texture
        public virtual double GetTextureExposure() { return 0.0f; }
        public virtual void SetTextureExposure( double exposure ) { }

        public virtual void ClearMarkerExposure() { }
        public virtual bool HasMarkerExposure() { return false; }
        public virtual double GetMarkerExposure() { return 0.0f; }
        public virtual void SetMarkerExposure() { }

        public virtual double GetDeviceTemperature() { return 0.0; }
        #endregion
    }
    
    /// <summary>
    /// Generic scanner used to load a scanner from disk that has an unknown generation.
    /// After the scannerID field is loaded, this scanner should be abondoned as it is 
    /// useless for doing any real work.
    /// </summary>
    public sealed class GenericScanner : Scanner
    {
        /// <summary>
        /// Passes a null ID; the stored ID is filled in only by Load.
        /// </summary>
        public GenericScanner( String dir ) : base( null, dir ) { }
        public override bool OnConnect() { return false; }
        public override bool Disconnect() { return false; }
        public override bool Scan( Scan scan ) { return false; }
        /// <summary>
        /// Returns null names, so camera helpers such as IsDuo must not be called on this class.
        /// </summary>
        public override List<string> GetCameraNames() { return null; }
        public override List<string> GetCameraExtensions() { return null; }
        public override Caps caps { get { return Caps.None; } }
    }
}
