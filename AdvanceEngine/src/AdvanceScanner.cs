/*
 * Drives a structured-light scanner built from one projector and up to three cameras held in the
 * cameras array: slots 0 and 1 are the scan pair and slot 2 is the texture camera. Its settings
 * persist through InfoField-tagged fields and Save. Devices are chosen through InternalSetCameraID
 * and InternalSetProjectorID, which connect the hardware, keep the two scan cameras' settings in
 * step and raise change events. Most captures follow one sequence: build a capture worker from
 * projector images and cameras, EnterScanMode, Scan, read each camera's GetImages, then
 * LeaveScanMode. Exposure is a pair of projector gamma and camera shutter time, and HDR stepping
 * and IncrementExposure move gamma in 0.2 steps and the shutter along GetValidScanExposures. A
 * scan runs PreScan, then Scan or ScanHDR, then PostScan, which save and restore projector state
 * and live video around the capture.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Threading.Tasks;
using PluggableScannerBase;

namespace AdvanceEngine
{
	/// <summary>
	/// The Scanner base reaches this hardware through the overrides here (DoSetExposure,
	/// DoStartVideo, DoStopVideo, OnSetPattern and the connection and calibration hooks).
	/// SetExposure, StartVideo, StopVideo and Save are called unqualified and come from the base.
	/// </summary>
	public class AdvanceScanner : Scanner
	{
		/// <summary>
		/// This class only reads it, copying it into the worker's calibCapture flag in
		/// LensCaptureDuo.
		/// </summary>
		internal bool isCalibCapture = false;
		/// <summary>
		/// Slot 0 is camera1, slot 1 is camera2 and slot 2 is textureCamera. A null entry means no
		/// camera is assigned, and cameraIDs keeps the matching ID strings.
		/// </summary>
		internal Camera[] cameras = new Camera[3];

		/// <summary>
		/// Per-slot white balance that Camera.UpdateWhiteBalance fills when a camera is assigned;
		/// it is reset to 0 when the factory gives no camera for the slot.
		/// </summary>
		[InfoField("WhiteBalances", "WhiteBalance")]
		internal readonly uint[] cameraWhiteBalance = new uint[3];

		/// <summary>
		/// An empty string marks an unused slot. OnConnect always tries slot 0 but skips slots 1
		/// and 2 when their IDs are blank.
		/// </summary>
		[InfoField("Cameras", "CameraID")]
		string[] cameraIDs = new string[3] { "", "", "" };


		/// <summary>
		/// Exposure string applied to camera1 during texture capture when slot 2 is empty.
		/// SetCameraID(2, ...) refreshes it, and an empty value tells CaptureTexture to leave
		/// camera1 alone.
		/// </summary>
		[InfoField("TextureExposure")]
		internal string textureExposure = null;

		/// <summary>
		/// Shutter time of the base scan exposure. DoSetExposure updates it outside high-exposure
		/// mode, and AutoSetLowerExposure sets it from the camera's current value.
		/// </summary>
		[InfoField("ScanExposure")]
		public double scanExposure = 16.667;

		/// <summary>
		/// Marker exposure and marker gamma left at 0 mean no marker exposure is stored; see
		/// HasMarkerExposure.
		/// </summary>
		[InfoField("MarkerExposure")]
		public double markerExposure = 0;

		[InfoField("ScanGamma")]
		public double scanGamma = 1;

        [InfoField("MarkerGamma")]
        public double markerGamma = 0;

		/// <summary>
		/// Amount added to scanExposure to reach the top HDR exposure. GetHDRSteps ends at
		/// scanExposure + hdrExposureSize with gamma 1.
		/// </summary>
		[InfoField("ExposureSize")]
		public double hdrExposureSize = 16.667;

		/// <summary>
		/// Null until InternalSetProjectorID gets one from ProjectorFactory. IsConnected requires
		/// it, so the scan path that follows a successful PreScan has a projector.
		/// </summary>
		internal Projector proj = null;

		/// <summary>
		/// Saved projector ID. OnConnect passes it to InternalSetProjectorID, and GetProjectorID
		/// uses it to create the projector on demand.
		/// </summary>
		[InfoField("Projector")]
		string projectorID = null;

		public event EventHandler ProjectorChanged;
		/// <summary>
		/// The delegate is copied to a local before the null check, so a handler removed on another
		/// thread between the check and the call cannot cause a null invocation.
		/// </summary>
		void CallProjectorChanged()
		{
			var handler = ProjectorChanged;
			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Listeners receive this scanner's ID and the slot index (0 to 2) that changed.
		/// </summary>
		public delegate void CameraChangedEventHandler(string scannerID, int camID);
		public event CameraChangedEventHandler CameraChanged;
		void CallCameraChanged(int camID)
		{
			if (CameraChanged != null)
				CameraChanged(scannerID, camID);
		}

		internal delegate void CameraExposureChangedHandler(string camID);
		internal event CameraExposureChangedHandler CameraExposureChanged;
		internal void CallCameraExposureChanged(string camID)
		{
			var handler = CameraExposureChanged;
			if (handler != null)
			{
				handler(camID);
			}
		}

		/// <summary>
		/// Filled from the address a CameraTB2 reports when InternalSetCameraID connects it.
		/// </summary>
		[InfoField("TB2", "IPAddr")]
		public string tb2IPAddr = "";

		/// <summary>
		/// Advertises auto exposure, HDR exposure, calibration, direct capture and camera alignment
		/// as supported features.
		/// </summary>
		public override Caps caps { get { return Caps.AutoExposure | Caps.HDRExposure | Caps.Calibration | Caps.DirectCapture | Caps.CameraAlignment; } }


		// Delay after sending a pattern to the projector but before capture.
		[InfoField("PostPatternDelay")]
		int _PostPatternDelay = 0;
		/// <summary>
		/// Milliseconds that setProjectorPattern waits after a pattern, on top of one frame time.
		/// When the projector is a ProjectorTB2, the setter also sends the value to the device
		/// through SetProjectorDelay.
		/// </summary>
		public int postPatternDelay
		{
			get { return _PostPatternDelay; }
			set
			{
				if (proj != null && proj.GetType() == typeof(ProjectorTB2))
				{
					var tb2 = proj as ProjectorTB2;
					bool success = tb2.SetProjectorDelay(value);
					if (!success)
						_PostPatternDelay = 0;
					_PostPatternDelay = value;
				}
				else
				{
					_PostPatternDelay = value;
				}
			}
		}

		// Delay after capturing images but before sending "pattern black" to the projector.
		[InfoField("PostCaptureDelay")]
		public int postCaptureDelay { get; set; }


		/// <summary>
		/// Set in PreScan when live video was running or starting. PostScan restarts video only
		/// when it is true, and Disconnect stops video only when it is true.
		/// </summary>
		bool isVideoRunning = false;

		/// <summary>
		/// The AdvanceScan being captured, assigned by Scan(_scan, hdr). RunScan and RunScanHDR
		/// read image names from this field, not from their _scan parameter.
		/// </summary>
		AdvanceScan scan;


		/// <summary>
		/// Passes ID and directory to the base, then resets all three camera IDs to empty strings
		/// so no slot starts assigned.
		/// </summary>
		public AdvanceScanner(string _scannerID, string _scannerDir) : base(_scannerID, _scannerDir)
		{
			for (int i = 0; i < cameraIDs.Length; ++i)
				cameraIDs[i] = "";
		}

		/// <summary>
		/// ImportScannerFromCameras uses this constructor to build a scratch scanner that loads an
		/// info file from a stream.
		/// </summary>
		public AdvanceScanner()
		{
			for (int i = 0; i < cameraIDs.Length; ++i)
				cameraIDs[i] = "";
		}

		/// <summary>
		/// Returns a new list copied from cameraIDs, so callers cannot change the array through it.
		/// Blank entries for unassigned slots are included.
		/// </summary>
		public override List<string> GetCameraNames()
		{
			return new List<string>(cameraIDs);
		}

		/// <summary>
		/// One extension per slot, in slot order: the scan image format for both scan cameras and
		/// the texture format for slot 2.
		/// </summary>
		public override List<string> GetCameraExtensions()
		{
			var cameraExtensions = new List<string>
            {
               Properties.Settings.Default.Scanning_Image_ScanFileFormat,
			   Properties.Settings.Default.Scanning_Image_ScanFileFormat,
			   Properties.Settings.Default.Scanning_Image_TextureFileFormat
            };
			return cameraExtensions;
		}

		/// <summary>
		/// Replaces the camera in slot camID without saving or raising events. If a factory lookup
		/// gives null, the slot is left empty with white balance 0 and the method still returns
		/// true. A connected camera in slot 0 or 1 is checked against its partner: the make must
		/// match, and the model must match unless the override setting is on. Differing settings
		/// and the exposure time are then copied from the partner, so both scan cameras capture
		/// alike.
		/// </summary>
		private bool InternalSetCameraID(int camID, string name)
		{
			var oldCamera = cameras[camID];
			if (oldCamera != null)
			{
				// The slot already holds this camera, so nothing is disconnected or reconnected.
				if (oldCamera.cameraID == name)
					return true;

				oldCamera.Disconnect();
				cameraIDs[camID] = "";
				cameras[camID] = null;
			}

			// The ID is recorded before connecting, so a failed connection still keeps the name
			// for the next OnConnect.
			var camera = CameraFactory.Get(name);
			cameraIDs[camID] = name;
			cameras[camID] = camera;
			if (camera != null)
			{
				// A CameraTB2 uses its own Connect, and the address it connected to is kept in
				// tb2IPAddr.
				if (camera.GetType() == typeof(CameraTB2))
				{
					var tb2 = camera as CameraTB2;
					bool success = tb2.Connect();
					if (!success)
					{
						return Common.Report.Error(Common.Resources.Errors.Camera_ConnectionError);
					}
					else
						tb2IPAddr = tb2.ipAddr;
				}
				else if (!camera.Connect())
				{
					return Common.Report.Error(Common.Resources.Errors.Camera_ConnectionError);
				}

				camera.UpdateWhiteBalance(ref cameraWhiteBalance[camID]);

				// Only the scan pair is compared. Slot 2 has no partner, so otherCamera stays null
				// for it.
				Camera otherCamera = null;
				if (camID == 0)
					otherCamera = cameras[1];
				else if (camID == 1)
					otherCamera = cameras[0];
				if (otherCamera != null)
				{
					if (camera.makeName != otherCamera.makeName)
					{
						return Common.Report.Error(Common.Resources.Errors.CameraTypeMismatch);
					}
					if (!PluggableScannerBase.Properties.Settings.Default.Cameras_Override_ModelCheck && camera.model != otherCamera.model)
					{
						return Common.Report.Error(Common.Resources.Errors.CameraModelMismatch);
					}

					// The camera already present takes precedence: its settings are copied onto
					// the newcomer, so assigning a second camera does not change the first.
					if (!otherCamera.AreSettingsEqual(camera))
					{
						Common.Report.Info(String.Format(Common.Resources.Messages.CopySettingsFromCamera, otherCamera.alias));
						otherCamera.CopySettingsTo(camera);
					}

					camera.exposureTime = otherCamera.exposureTime;
				}
				// scanExposure follows the scan pair. For slot 1 this is the exposure just copied
				// from slot 0 when slot 0 holds a camera.
				if (camID == 0 || camID == 1)
					scanExposure = camera.exposureTime;
			}
			else
			{
				cameraWhiteBalance[camID] = 0;
			}

			return true;
		}

		/// <summary>
		/// Public path for changing a slot. It connects via InternalSetCameraID, may estimate
		/// delays for slot 0, records the resolution in cameraWidth and cameraHeight, refreshes
		/// textureExposure for slot 2, starts video, raises CameraChanged and saves. An empty name
		/// clears the slot; InternalSetProjectorID relies on that before assigning paired IDs.
		/// </summary>
		public bool SetCameraID(int camID, string name)
		{
			bool isSuccessful = InternalSetCameraID(camID, name);

			var camera = cameras[camID];
			Size resolution = Size.Empty;
			if (camera != null)
			{
				// Estimate delays on connection to new camera
				if (isSuccessful && camID == 0 && Properties.Settings.Default.Cameras_AutoEstimateDelay)
					isSuccessful = EstimateDelays();

				resolution = camera.resolution;
			}

			// Size.Empty stores 0 width and height for an empty slot. CalibrateTexture treats a
			// slot-2 width of 0 or less as unknown and reads it from a lens image instead.
			cameraWidth[camID] = resolution.Width;
			cameraHeight[camID] = resolution.Height;

			// textureExposure comes from the texture camera when one is set, otherwise from
			// camera1, otherwise it becomes empty.
			if (camID == 2)
			{
				if (camera != null)
					textureExposure = camera.GetExposure();
				else if (camera1 != null)
					textureExposure = camera1.GetExposure();
				else
					textureExposure = String.Empty;
			}

			if (camera != null)
				StartVideo();

			CallCameraChanged(camID);
			Save();
			return isSuccessful;
		}

		public string GetCameraAlias(int camID)
		{
			var camera = cameras[camID];
			if (camera == null)
				return Common.Resources.Messages.UI_NoCamera;
			return camera.alias;
		}

		/// <summary>
		/// Returns false without saving or raising events when the slot is empty.
		/// </summary>
		public bool SetCameraAlias(int camID, string alias)
		{
			var camera = cameras[camID];
			if (camera == null)
				return false;
			camera.alias = alias;
			Save();
			CallCameraChanged(camID);
			return true;
		}

		/// <summary>
		/// Lists the allowed shutter times between the connected camera's minimum and maximum, in
		/// steps tied to the projector refresh rate. The list is empty when no scan camera is
		/// connected. GetValidExposure, AdjustShutterSpeed, GetNextHDRStep and GetNumSteps all
		/// index into it, so shutter changes move in whole entries of this list.
		/// </summary>
		public List<double> GetValidScanExposures()
		{
			double min = 0;
			double current = 0;
			double max = 0;

			if (!GetExposureInfo(out min, out current, out max))
				return new List<double>();

			return Common.Utility.GetExposureSteps(min, max, Properties.Settings.Default.Projectors_RefreshRate);
		}

		public bool IsCameraConnected(int camID)
		{
			var camera = cameras[camID];
			if (camera == null)
				return false;
			return camera.IsConnected();
		}

		#region Connections

		/// <summary>
		/// Needs a connected projector and camera1. camera2 may be absent but must be connected if
		/// present, and the texture camera is not checked.
		/// </summary>
		public override bool IsConnected()
		{
			if (proj == null || !proj.IsConnected())
				return false;
			if (camera1 == null || !camera1.IsConnected())
				return false;
			if (camera2 != null && !camera2.IsConnected())
				return false;
			return true;
		}

		/// <summary>
		/// Reports the base enabled flag, not any device state.
		/// </summary>
		public override bool IsNormal()
		{
			return enabled;
        }

        /// <summary>
        /// True as soon as any assigned slot is streaming.
        /// </summary>
        public override bool IsVideoRunning()
        {
            foreach (var camera in cameras)
            {
                if (camera != null && camera.IsVideoRunning())
                    return true;
            }
            return false;
        }

		public override bool IsVideoRunning(int camID)
		{
			if (cameras[camID] == null)
				return false;
			return cameras[camID].IsVideoRunning();
		}

		public override bool IsSupportLiveView()
		{
			return true;
		}

		/// <summary>
		/// Restores this scanner's files from a camera's data flash. It tries each idle camera the
		/// factory lists under that key: connect, read the flash into memory, open it as a 7z
		/// archive and load its scannerInfo.xml into a scratch scanner. Only an archive whose
		/// scanner ID equals this one is extracted into Dir; Load then re-reads this instance and a
		/// calibration-update event is raised. An exception skips that camera, and finally
		/// disconnects every camera opened here.
		/// </summary>
		public bool ImportScannerFromCameras()
		{
			var ccs = CameraFactory.GetCameraList("PTGrey");
			foreach (CameraInformation cc in ccs)
			{
				// Cameras the factory reports busy are skipped and never connected here.
				if (CameraFactory.IsCameraBusy(cc.id))
					continue;

				var camera = CameraFactory.Get(cc.id);
				try
				{
					if (!camera.Connect())
						continue;

					if (!camera.SupportsDataFlash())
						continue;

					using (var mem = new MemoryStream())
					{
						camera.DataFlashRead(mem);
						if (mem == null || mem.Length == 0)
							continue;

						var archive = new SevenZip.SevenZipExtractor(mem);
						if (!archive.Check())
							continue;

						using (var files = new MemoryStream())
						{
							archive.ExtractFile("scannerInfo.xml", files);
							// The stream is rewound after extraction so Load reads the XML from
							// its start.
							files.Position = 0;

							var scanner = new AdvanceScanner();
							if (!scanner.Load(files))
								continue;
							// An archive from a different scanner is ignored. The continue still
							// passes through finally, so that camera is disconnected.
							if (scanner.scannerID != scannerID)
								continue;
						}

						var filenames = archive.ArchiveFileNames.ToArray();
						// Writes every file in the archive into this scanner's directory.
						archive.ExtractFiles(Dir, filenames);
					}

					// Reloads this instance from the extracted files. A failed load ends the whole
					// search with false instead of trying further cameras.
					if (!Load())
						return false;

					Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.EXPORTED, scannerID);
					return true;
				}
				catch
				{
				}
				finally
				{
					camera.Disconnect();
				}
			}
			return false;
		}


		/// <summary>
		/// Reconnects from the saved IDs: slot 0, then slots 1 and 2 when set, then the projector.
		/// Each result is ANDed into success, so one failure does not stop later devices from
		/// connecting. On success, assigning gamma from scanGamma pushes the saved brightness to
		/// the projector. The hand-scan setting is cleared on every connect.
		/// </summary>
		public override bool OnConnect()
		{
			bool success = true;

			success &= InternalSetCameraID(0, cameraIDs[0]);
			if (!String.IsNullOrWhiteSpace(cameraIDs[1]))
				success &= InternalSetCameraID(1, cameraIDs[1]);
			if (!String.IsNullOrWhiteSpace(cameraIDs[2]))
				success &= InternalSetCameraID(2, cameraIDs[2]);

			if (InternalSetProjectorID(projectorID))
			{
				success &= proj != null && proj.Connect();
			}

			if (success)
				gamma = scanGamma;
			if (success)
				Common.EngineHandler.CallScannerConnectionChanged(scannerID);
			PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = false;
			if (PluggableScannerBase.Properties.Settings.Default.Calibrating_Scanner_EnableVideoOnConnect)
				StartVideo();
			Common.EngineHandler.CallScannerConnectionChanged(scannerID);

			return success;
		}


		/// <summary>
		/// Stops video when PreScan recorded it as running, and saves settings while the devices
		/// are still known. It then disconnects the projector and all three slots, ANDing the
		/// results so every device is attempted.
		/// </summary>
		public override bool Disconnect()
		{
			bool success = true;
			if (isVideoRunning)
				StopVideo();

			Save();

			if (proj != null)
				success &= proj.Disconnect();
			if (camera1 != null)
				success &= camera1.Disconnect();
			if (camera2 != null)
				success &= camera2.Disconnect();
			if (textureCamera != null)
				success &= textureCamera.Disconnect();

			Common.EngineHandler.CallScannerConnectionChanged(scannerID);

			return success;
		}

		#endregion // Connections


		#region Calibration


		/// <summary>
		/// Captures one calibration-board pose. It saves the full projector state, captures a
		/// texture image into imageNames[2] when IsTexture is true and three names were given, then
		/// takes the two-camera or single-camera path. finally restores the projector even when a
		/// capture throws.
		/// </summary>
		public override bool LensCapture(List<string> imageNames)
		{
			if (proj == null) return Common.Report.Error(Common.Resources.Errors.ProjectorNotFound);
			if (camera1 == null) return Common.Report.Error(Common.Resources.Errors.Camera1NotDefined);

			try
			{
				proj.saveState(false);
				if (IsTexture() && imageNames.Count > 2)
				{
					CaptureTexture(imageNames[2]);
				}

				if (IsDuo())
				{
					return LensCaptureDuo(imageNames);
				}
				else
				{
					return LensCaptureSingle(imageNames);
				}
			}
			finally
			{
				proj.restoreState();
			}
		}

		/// <summary>
		/// Single-camera calibration. It projects the lens pattern sequence, saves each camera1
		/// frame in an emptied temp folder, and has CC_GenerateProjectorImage build Projector.bmp
		/// from exactly 28 frames. imageNames[0] receives the second saved frame and imageNames[1]
		/// the generated projector image. Any exception gives false.
		/// </summary>
		private bool LensCaptureSingle(List<string> imageNames)
		{
			bool success = true;

			try
			{
				proj.setPattern(Common.Resources.Messages.UI_Black, true);

				var phaseImages = ScanImages.GetLensPatterns();

				var scanPath = Common.Paths.TempPath();
				// Starts from an empty temp folder, so no files from an earlier capture remain
				// beside the new frames.
				Common.Files.DeleteDirectory(scanPath);
				Common.Files.CreateDirectory(scanPath);

				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, phaseImages, new Camera[] { camera1 });
				if (!scanWorker.EnterScanMode())
					return false;

				List<string> patternFileNames = new List<string>();
				try
				{
					scanWorker.Scan();

					var camImages = camera1.GetImages();
					// One camera frame is expected per projected pattern. A mismatch stops before
					// anything is saved.
					if (camImages.Count != phaseImages.Length)
						return Common.Report.Error(Common.Resources.Errors.CalibrationInconsistentNumberOfImages);

					success = true;
					for (int camImageCount = 0; camImageCount < camImages.Count; camImageCount++)
					{
						try
						{
							// Frame 7 becomes Image_007 followed by the configured scan extension,
							// because {0:000} pads the index to three digits.
							var filePath = Path.Combine(scanPath, String.Format("Image_{0:000}{1}", camImageCount, Properties.Settings.Default.Scanning_Image_ScanFileFormat));
							camImages[camImageCount].Save(filePath, Common.Utility.GetImageFormat(filePath));
							// Each bitmap is disposed once written, so the frames are not held in
							// memory for the rest of the capture.
							camImages[camImageCount].Dispose();
							patternFileNames.Add(filePath);
						}
						catch (Exception ex)
						{
							Common.Report.Error(String.Format(Common.Resources.Errors.Cameras_PTGrey_ImageSaveFail, camera1.alias, scanPath, ex.Message));
							success = false;
							break;
						}
					}
					if (!success)
						return false;
				}
				finally
				{
					// In finally, so the worker leaves scan mode on the early returns above as
					// well.
					scanWorker.LeaveScanMode();
				}

				var projectorPath = Path.Combine(scanPath, "Projector.bmp");

				string[] scans = patternFileNames.ToArray();
				if (scans.Length != 28)
					return Common.Report.Error(Common.Resources.Errors.CalibrationInconsistentNumberOfImages);

				// The native call reports success with 0.
				success &= PluggableScannerBase.Calibration.CC_GenerateProjectorImage(scans, 7, 6, projectorPath) == 0;
				if (!success)
					return false;

				Common.Files.CopyFile(scans[1], imageNames[0]);
				Common.Files.CopyFile(projectorPath, imageNames[1]);
			}
			catch (Exception)
			{
				return false;
			}

			return success;
		}

		/// <summary>
		/// Two-camera calibration. It projects one white image at the configured high level,
		/// captures it with both scan cameras and writes camera i's first frame to imageNames[i].
		/// Only the projector pattern is saved here, while LensCapture's full save wraps this call.
		/// Errors are reported with the exception message and give false, and LeaveScanMode and
		/// RestoreProjectorState run in finally.
		/// </summary>
		private bool LensCaptureDuo(List<string> imageNames)
		{
			var cams = new Camera[] { camera1, camera2 };
			CaptureWorkerBase scanWorker = null;
			try
			{
				var overExpImages = new Image[]
                {
                    ScanImages.generateWhiteImage(proj.size, Properties.Settings.Default._Scanning_BinaryImagesHigh)
                };

				scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, overExpImages, new Camera[] { camera1, camera2 });
				scanWorker.calibCapture = isCalibCapture;

				SaveProjectorState(true);
				if (!scanWorker.EnterScanMode())
					return false;
				if (!scanWorker.Scan())
					return false;

				for (int i = 0; i < cams.Length; ++i)
				{
					if (cams[i] != null)
					{
						var camImages = cams[i].GetImages();
						if (camImages.Count == 0)
							return false;
						if (camImages != null && camImages.Count > 0)
							camImages[0].Save(imageNames[i], Common.Utility.GetImageFormat(imageNames[i]));
					}
				}
			}
			catch (Exception ex)
			{
				return Common.Report.Error(String.Format(Common.Resources.Errors.CalibrationLensCaptureFail, ex.Message));
			}
			finally
			{
				if (scanWorker != null)
					scanWorker.LeaveScanMode();
				RestoreProjectorState();
			}

			return true;
		}


		/// <summary>
		/// Shows img, captures it with cam alone and returns that camera's first frame. It returns
		/// null when scan mode cannot be entered or no frame came back. The auto-exposure probes
		/// use it; exceptions are reported and give null.
		/// </summary>
		private Image CaptureProjectedImage(Camera cam, Image img)
		{
			Image retImg = null;
			try
			{
				proj.setImage(img);

				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, new Image[] { img }, new Camera[] { cam });
				if (!scanWorker.EnterScanMode())
					return null;

				scanWorker.Scan();
				var camImages = cam.GetImages();
				if (camImages != null && camImages.Count > 0)
				{
					retImg = camImages[0];
				}
				scanWorker.LeaveScanMode();
			}
			catch (Exception ex)
			{
				Common.Report.Error(Common.Resources.Errors.Exception, ex.Message);
			}

			return retImg;
		}

		/// <summary>
		/// Two-camera variant that returns each camera's first frame as a Bitmap. The result is
		/// true when camera1 produced a frame and, if cam2 is given, camera2 did too.
		/// </summary>
		[Common.ProfileOnly]
		private bool CaptureProjectedImage(Camera cam1, Camera cam2, Image projImg, out Bitmap retCam1Img,
		   out Bitmap retCam2Img)
		{
			using (Common.Tracker tracker = new Common.Tracker())
			{
				retCam1Img = null;
				retCam2Img = null;

				try
				{
					proj.setImage(projImg);

					var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, new Image[] { projImg },
						new Camera[] { cam2 == null ? cam1 : cam1, cam2 });
					if (!scanWorker.EnterScanMode())
						return false;

					scanWorker.Scan();
					var camImages = cam1.GetImages().Cast<Bitmap>().ToList();
					if (camImages != null && camImages.Count > 0)
					{
						retCam1Img = camImages[0];
					}
					if (cam2 != null)
					{
						var cam2Images = cam2.GetImages().Cast<Bitmap>().ToList();
						if (cam2Images != null && cam2Images.Count > 0)
						{
							retCam2Img = cam2Images[0];
						}
					}
					scanWorker.LeaveScanMode();

				}
				catch (Exception ex)
				{
					Common.Report.Error(Common.Resources.Errors.Exception, ex.Message);
				}
				return retCam1Img != null && (cam2 == null || retCam2Img != null);
			}
		}

		/// <summary>
		/// Builds a Calibrator from the board-point lists of slots 0 and 1, the board geometry and
		/// the recorded resolutions of both scan cameras. Returns null unless there are exactly
		/// three lists and the first is non-null and non-empty.
		/// </summary>
		private PluggableScannerBase.Calibrator GenerateCalibrator()
		{
			var patternNames = lensPointsNamesFullPath;

			if (patternNames == null || patternNames.Count != 3 || patternNames[0] == null || patternNames[0].Count == 0)
				return null;

			var calibrator = new PluggableScannerBase.Calibrator(patternNames[0], patternNames[1], boardWidth, boardHeight,
				boardPointDistance, cameraWidth[0], cameraHeight[0], cameraWidth[1], cameraHeight[1]);

			return calibrator;
		}

		/// <summary>
		/// Deletes the previous calibration before starting, then calibrates into
		/// calibrationFullName with the three coverage images, reports the figures and saves. A
		/// failed run deletes the calibration again, so no result from it remains.
		/// </summary>
		public override bool Calibrate(out PluggableScannerBase.Calibrator calibrator)
		{
			DeleteCalibration();

			calibrator = GenerateCalibrator();
			if (calibrator == null)
				return false;

			string[] coverageFilenames = new string[] 
			{ 
				coverageXY1FullName, 
				coverageXY2FullName, 
				coverageZFullName
			};
			// Perform the calibration
			bool success = calibrator.Calibrate(calibrationFullName, false, coverageFilenames);

			if (!success)
			{
				DeleteCalibration();
				return false;
			}

			// Calibration was successful, fill out property info
			ReportCalibration(calibrator);

			return Save();
		}

		/// <summary>
		/// Same flow as Calibrate, with the extra true argument to Calibrator.Calibrate. It does
		/// not delete the existing calibration before or after the run.
		/// </summary>
		public override bool CalibrateCameraAlignment(out PluggableScannerBase.Calibrator calibrator)
		{

			calibrator = GenerateCalibrator();
			if (calibrator == null)
				return false;

			string[] coverageFilenames = new string[] 
			{ 
				coverageXY1FullName, 
				coverageXY2FullName, 
				coverageZFullName
			};
			// Perform the calibration
			if (!calibrator.Calibrate(calibrationFullName, false, coverageFilenames, true))
				return false;

			ReportCalibration(calibrator);

			return Save();
		}

		/// <summary>
		/// Copies the result metrics into the scanner's properties and posts one message. The
		/// reprojection error is multiplied by 1000 and labelled in micrometres, so 0.0123 prints
		/// as 12.300. The ".0" format prints 0.5 as .5 with no leading zero, and coverage 7.4
		/// prints as 07.4.
		/// </summary>
		private void ReportCalibration(PluggableScannerBase.Calibrator calibrator)
		{
			averageReprojectionError = calibrator.averageReprojectionError;
			standardDeviation = calibrator.standardDeviation;
			zNear = calibrator.zNear;
			zFar = calibrator.zFar;
			coverage = calibrator.coverage;

			string msg = "";
			msg += Common.Resources.Messages.CalibrationSuccess + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_AverageReprojectionError, (calibrator.averageReprojectionError * 1000.0f).ToString(".000"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_StandardDeviation, calibrator.standardDeviation.ToString(".0"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_ZNear, calibrator.zNear.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_ZFar, calibrator.zFar.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_SpaceCoverage, calibrator.coverage.ToString("00.0")) + Environment.NewLine;
			Common.Report.Info(msg);
		}

		/// <summary>
		/// Calibrates the texture camera against camera1 using lens point lists 0 and 2. Returns
		/// true with a null calibrator when no texture camera is in use. When slot 2's width is 0
		/// or less, the size is taken from the first slot-2 lens image that loads.
		/// CC_PrepTextureCalib receives the main and texture calibration paths before the
		/// calibrator runs, and its failure is reported.
		/// </summary>
		public override bool CalibrateTexture(out PluggableScannerBase.Calibrator calibrator)
		{
			// The old texture calibration file is removed up front, so when texture is not in use
			// the method returns with none present.
			Common.Files.DeleteFile(calibrationTextureFullName);
			calibrator = null;
			if (!IsTexture())
				return true;

			var pn = lensPointsNamesFullPath;
			if (pn == null || pn.Count != 3)
				return false;


			if (cameraWidth[2] <= 0)
			{
				var lin = lensImagesNamesFullPath;
				if (lin == null || lin.Count != 3)
					return false;
				for (int i = 0; i < lin[2].Count; ++i)
				{
					var bmp = Common.Utility.loadImage(lin[2][i]);
					if (bmp != null)
					{
						cameraWidth[2] = bmp.Width;
						cameraHeight[2] = bmp.Height;
						break;
					}
				}
				if (cameraWidth[2] <= 0)
				{
					return Common.Report.Error(Common.Resources.Errors.AbnormalTextureResolution);
				}
			}

			calibrator = new PluggableScannerBase.Calibrator(
				pn[0], pn[2], boardWidth, boardHeight, boardPointDistance,
				cameraWidth[0], cameraHeight[0], cameraWidth[2], cameraHeight[2]);

			if (!PluggableScannerBase.Calibration.CC_PrepTextureCalib(calibrationFullName, calibrationTextureFullName))
			{
				return Common.Report.Error(Common.Resources.Errors.UI_CalibrationTextureCameraFail);
			}

			if (!calibrator.Calibrate(calibrationTextureFullName, true, null))
			{
				DeleteCalibration();
				return false;
			}

			string msg = "";
			msg += Common.Resources.Messages.CalibrationTextureSuccess + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_AverageReprojectionError, (calibrator.averageReprojectionError * 1000.0f).ToString(".000"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_StandardDeviation, calibrator.standardDeviation.ToString(".0"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_ZNear, calibrator.zNear.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_ZFar, calibrator.zFar.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
			msg += String.Format(Common.Resources.Messages.Calibration_SpaceCoverage, calibrator.coverage.ToString("00.0")) + Environment.NewLine;
			Common.Report.Info(msg);

			return Save();
		}

		/// <summary>
		/// Packs settings and calibration files (no images) with Export and writes the archive to
		/// the data flash of both scan cameras, camera1 first; ImportScannerFromCameras reads it
		/// back. Both cameras must exist and be connected, and at least one must report data-flash
		/// support. Each write failure is reported with that camera's ID.
		/// </summary>
		public override bool ExportScanner()
		{
			bool success = false;

			if (camera1 == null || camera2 == null)
				return Common.Report.Error("The device is not connected");
			if (!camera1.IsConnected() || !camera2.IsConnected())
				return Common.Report.Error("The device is not connected");
			if (!camera1.SupportsDataFlash() && !camera2.SupportsDataFlash())
				return Common.Report.Error("The device does not support exporting scanner");

			MemoryStream mem = new MemoryStream();
			if (!Export(mem, false))
				return Common.Report.Error("Failed to compress file.");
			mem.Position = 0;

			success |= camera1.DataFlashWrite(mem);
			if (!success)
				return Common.Report.Error(Common.Resources.Errors.Cameras_FileSaveFail, camera1.cameraID, "Calibration files");
			success &= camera2.DataFlashWrite(mem);
			if (!success)
				return Common.Report.Error(Common.Resources.Errors.Cameras_FileSaveFail, camera2.cameraID, "Calibration files");

			return success;
		}

		/// <summary>
		/// Writes an LZMA-compressed 7z archive at normal level into packStream. Without
		/// preserveImages it packs the info file plus whichever calibration files exist. With
		/// preserveImages it packs everything GetFilesPattern returns for the info file's
		/// directory. Exceptions are printed to the console and give false.
		/// </summary>
		public override bool Export(System.IO.Stream packStream, bool preserveImages)
		{
			if (packStream == null)
				return false;

			List<string> inputFiles = new List<string>();
			if (!preserveImages)
			{
				inputFiles.Add(infFileFullPath);
				if (File.Exists(calibrationFullName))
				inputFiles.Add(calibrationFullName);
				if (File.Exists(calibrationTextureFullName))
					inputFiles.Add(calibrationTextureFullName);
			}
			else
				inputFiles.AddRange(Common.Files.GetFilesPattern(Path.GetDirectoryName(infFileFullPath), "*", true));
			try
			{
				SevenZip.SevenZipCompressor compressor = new SevenZip.SevenZipCompressor();

				compressor.CompressionLevel = (SevenZip.CompressionLevel.Normal);
				compressor.ArchiveFormat = SevenZip.OutArchiveFormat.SevenZip;
				compressor.CompressionMethod = SevenZip.CompressionMethod.Lzma;
				compressor.CompressionMode = SevenZip.CompressionMode.Create;
				compressor.CompressFiles(packStream, inputFiles.ToArray());
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				return false;
			}

			return true;
		}

		#endregion // Calibration


		/// <summary>
		/// Named views onto the three slots; any of them can be null.
		/// </summary>
		internal Camera camera1 { get { return cameras[0]; } }
		internal Camera camera2 { get { return cameras[1]; } }
		internal Camera textureCamera { get { return cameras[2]; } }

		/// <summary>
		/// True while the HDR top exposure is shown instead of the base one. While it is true,
		/// DoSetExposure and the gamma setter leave scanExposure and scanGamma untouched.
		/// </summary>
		public bool showHighExposure { get; private set; }

		/// <summary>
		/// Switches between the base exposure (scanGamma, scanExposure) and the HDR top (gamma 1,
		/// scanExposure + hdrExposureSize). The flag is set before gamma and exposure change, so
		/// the high values are not written back into the stored base settings. For example,
		/// scanExposure 16.667 with size 33.333 gives 50 in high mode. Nothing happens when the
		/// mode is unchanged.
		/// </summary>
		public void SetExposureMode(bool highExposureMode)
		{
			if (showHighExposure != highExposureMode)
			{
				showHighExposure = highExposureMode;

				gamma = (showHighExposure ? 1 : scanGamma);

				double exp = showHighExposure ? (scanExposure + hdrExposureSize) : scanExposure;
				SetExposure(exp, true);
			}
		}
		public override double GetScanExposure()
		{
			return scanExposure;
		}

		public override double GetExposureSize()
		{
			return hdrExposureSize;
		}

		/// <summary>
		/// Negative sizes become 0; the value is not snapped to a valid exposure step here.
		/// </summary>
		public override bool SetExposureSize(double size)
		{ 
			hdrExposureSize = size > 0 ? size : 0;
			return true;
		}

		#region Projector

		public List<string> projectorResolutions
		{
			get
			{
				if (proj == null)
					return new List<string>();
				return proj.resolutions;
			}
		}

		/// <summary>
		/// Returns -1 when there is no projector.
		/// </summary>
		public int frequency
		{
			get
			{
				if (proj == null)
					return -1;
				return proj.frequency;
			}
		}

		/// <summary>
		/// Projector brightness, reported as 1.0 without a projector. Setting it raises the
		/// pre-change event and, outside high-exposure mode, also stores the value in scanGamma.
		/// Without a projector the assignment is ignored.
		/// </summary>
		[InfoField("Gamma")]
		public double gamma
		{
			get
			{
				if (proj == null)
					return 1.0;
				return proj.gamma;
			}
			set
			{
				if (proj != null)
				{
					Common.EngineHandler.CallScannerPreSettingChange(scannerID);

					proj.gamma = value;

					if (!showHighExposure)
						scanGamma = value;
				}
			}
		}

		#endregion // Projector

		#region Texture
		/// <summary>
		/// Captures one texture frame under a solid image of the configured colour, using the
		/// texture camera or camera1 when slot 2 is empty. When camera1 is used and textureExposure
		/// is set, camera1 switches to that exposure and its previous exposureTime is put back
		/// after the capture. The capturing-texture setting is raised for the duration and cleared
		/// in finally. Returns null without a projector or camera, on failure, or when no frame was
		/// produced.
		/// </summary>
		public Image CaptureTexture()
		{
			if (proj == null) return null;
			var camera = textureCamera ?? camera1;
			if (camera == null)
				return null;

			try
			{
				Properties.Settings.Default._Scanning_IsCapturingTexture = true;

				float origCameraExposure = 0;
				if (camera == camera1 && !String.IsNullOrWhiteSpace(textureExposure))
				{
					origCameraExposure = camera1.exposureTime;
					camera1.SetExposure(textureExposure);
				}

				var projectedColour = System.Drawing.Color.FromArgb(PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_ProjectedColour);

                var projImage = Common.Utility.GetRGBImage(proj.size, projectedColour);

                // The tag follows HSL brightness: pure white (1.0) is tagged white, while pure red
                // (0.5, not above 0.5) is tagged black.
                if (projectedColour.GetBrightness() > 0.5)
                    projImage.Tag = new PImageTag(PImageTag.eImage.T_WHITE);
                else
                    projImage.Tag = new PImageTag(PImageTag.eImage.T_BLACK);

				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, new Image[] { projImage }, new Camera[] { camera });

				if (!scanWorker.EnterScanMode())
					return null;

				scanWorker.Scan();
				var camImages = camera.GetImages();
				scanWorker.LeaveScanMode();

				// origCameraExposure stays 0 unless camera1's exposure was switched above, so
				// otherwise the restore is skipped.
				if (origCameraExposure > 0)
				{
					camera1.exposureTime = origCameraExposure;
				}
				if (camImages == null || camImages.Count == 0)
					return null;

				return camImages[0];
			}
			catch
			{
				Common.Report.Error(Common.Resources.Errors.Capture_CaptureFail, camera.alias);
				return null;
			}
			finally
			{
				Properties.Settings.Default._Scanning_IsCapturingTexture = false;
			}
		}

		/// <summary>
		/// Saves in the format Common.Utility.GetImageFormat picks for the file name. Returns false
		/// only for a blank name and true even when no frame was captured.
		/// </summary>
		private bool CaptureTexture(string filename)
		{
			if (String.IsNullOrWhiteSpace(filename))
				return false;

			var textureImg = CaptureTexture();
			if (textureImg != null)
			{
				textureImg.Save(filename, Common.Utility.GetImageFormat(filename));
			}
			return true;
		}
		#endregion // Texture

		#region Marker Capture
		/// <summary>
		/// Saves marker frames under names the scan generates for its scan cameras with a .bmp
		/// extension. Frames and names must match one to one, camera1's frames first.
		/// </summary>
		public bool CaptureMarkers(AdvanceScan scan)
		{
			var imgs = CaptureMarkers();
			scan.GenerateMarkerNamesList(scan.NumScanCameras(), ".bmp");
			var names = scan.MarkerImageNamesFullPath;
			if (imgs == null || names == null || imgs.Count != names.Count)
				return false;

			for (int i = 0; i < imgs.Count; ++i)
			{
				imgs[i].Save(names[i], Common.Utility.GetImageFormat(names[i]));
			}
			return true;
		}
		/// <summary>
		/// Captures a white image with both scan cameras at the stored marker gamma and shutter
		/// time, then restores the previous gamma and exposure. hdrExposureSize is put back
		/// separately because DoSetExposure recalculates it when an exposure is applied outside
		/// high-exposure mode. The list holds camera1's frames followed by camera2's.
		/// </summary>
		public List<Image> CaptureMarkers()
		{
			if (proj == null) return null;

			if (camera1 == null || camera2 == null) return null;

			try
			{
				double origMin, origCurrent, origMax;
				GetExposureInfo(out origMin, out origCurrent, out origMax);
				var origExposure = new AdvanceExposure(gamma, origCurrent);
				var origHDRSize = hdrExposureSize;

				SetProjectorBrightnessAndShutterSpeed(new AdvanceExposure(markerGamma, markerExposure));

				var whiteImg = ScanImages.generateWhiteImage(proj.size, Properties.Settings.Default._Scanning_BinaryImagesHigh);
				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, new Image[] { whiteImg },
				   new Camera[] { camera1, camera2 });
				if (!scanWorker.EnterScanMode())
					return null;

				scanWorker.Scan();
				var camImages = new List<Image>();
				camImages.AddRange(camera1.GetImages());
				camImages.AddRange(camera2.GetImages());
				scanWorker.LeaveScanMode();

				SetProjectorBrightnessAndShutterSpeed(origExposure);

				hdrExposureSize = origHDRSize;

				if (camImages == null || camImages.Count == 0)
					return null;

				return camImages;
			}
			catch
			{
				Common.Report.Error(Common.Resources.Errors.Capture_CaptureFail, camera1.alias + " / " + camera2.alias);
				return null;
			}
		}
		#endregion // Marker Capture

		#region Exposure
		/// <summary>
		/// Snaps exp up to the first valid step at or above it, tolerating up to 0.01 below a step.
		/// With steps 16.667, 33.333 and 50.0, a request of 33.33 gives 33.333 and 34 gives 50.0.
		/// Values above the last step clamp to it, and an empty list gives 0.
		/// </summary>
		internal double GetValidExposure(double exp)
		{
			// Exposure times are always in steps of the refresh rate
			var exposures = GetValidScanExposures();
			if (exposures.Count == 0)
				return 0.0;
			exp -= 0.01; // Ensure exp lies within the exposure step

			for (int i = 0; i < exposures.Count; ++i)
			{
				if (exposures[i] >= exp)
					return exposures[i];
			}
			return exposures[exposures.Count - 1];
		}

		/// <summary>
		/// Applies exp to both scan cameras and rejects 0. Outside high-exposure mode it also
		/// stores exp as scanExposure and re-snaps hdrExposureSize through GetValidExposure, so the
		/// HDR top still lands on a valid step after the base moves.
		/// </summary>
		protected override bool DoSetExposure(double exp)
		{
			if (exp == 0) return false;

			if (camera1 != null)
				camera1.exposureTime = (float)exp;
			if (camera2 != null)
				camera2.exposureTime = (float)exp;

			// Update scanner settings
			if (!showHighExposure)
			{
				scanExposure = exp;
				hdrExposureSize = GetValidExposure(scanExposure + hdrExposureSize) - scanExposure;
			}


			return true;
		}

		/// <summary>
		/// Reads limits and the current value from camera1 if connected, otherwise from camera2.
		/// When neither is connected, all three outputs are 0 and the result is false.
		/// </summary>
		public override bool GetExposureInfo(out double min, out double current, out double max)
		{
			min = current = max = 0;
			Camera camera = null;
			if (camera1 != null && camera1.IsConnected())
				camera = camera1;
			else if (camera2 != null && camera2.IsConnected())
				camera = camera2;
			if (camera == null)
				return false;

			return camera.GetExposureInfo(ref min, ref current, ref max);
		}

		/// <summary>
		/// HDR ladder from the base exposure (scanGamma, scanExposure) to the top (gamma 1,
		/// scanExposure + hdrExposureSize).
		/// </summary>
		public List<AdvanceExposure> GetHDRSteps()
		{
			var startExposure = new AdvanceExposure(scanGamma, scanExposure);
			var endExposure = new AdvanceExposure(1, scanExposure + hdrExposureSize);
			return GetHDRSteps(startExposure, endExposure);
		}

		public int GetNumSteps(AdvanceExposure min, AdvanceExposure max)
		{
			int steps = 0;
			const double GAMMA_STEP = 0.2;
			double currExpStep = GetValidScanExposures()[0] - 1e-5; // Get the first valid scan exposure (which is at max projector refresh rate)
			steps += (int)((max.Brightness - min.Brightness) / GAMMA_STEP); // GAMMA steps
			// Because of the small 1e-5 subtraction, a shutter range that is an exact multiple of
			// the first step does not truncate one short. With first step 16.667 and a range of
			// 33.334, the ratio is just over 2, giving 2 + 1 = 3 shutter values.
			steps += (int)((max.ShutterSpeed - min.ShutterSpeed) / currExpStep) + 1; // Shutter speed steps
			return steps;
		}

		/// <summary>
		/// Starts with min and appends further exposures, each advanced from the previous one by
		/// GetNextHDRStep with a stride of ceil(numSteps / 5). The loop stops after four additions,
		/// so a ladder holds at most five exposures, and numSteps of 1 or less gives min alone.
		/// </summary>
		public List<AdvanceExposure> GetHDRSteps(AdvanceExposure min, AdvanceExposure max)
		{
			var steps = new List<AdvanceExposure>();

			steps.Add(min);

			var lastStep = min;
			int numSteps = GetNumSteps(min, max);
			for (int i = 0; i < numSteps - 1; ++i)
			{
				if (i >= 4)
					break;

				// +1 is to make sure we reach the max
				int adjustment = (int)Math.Ceiling((float)numSteps / 5f);
				// With numSteps 12, the stride is ceil(2.4) = 3, raised to 4 for i = 0..3 because
				// 12 - 5 = 7, so four moves of 4 reach past the end and GetNextHDRStep clamps.
				// With numSteps 3, the stride stays 1 and two moves give three exposures one step
				// apart.
				if (i < (numSteps - 5))
					adjustment++;

				AdvanceExposure nextStep = GetNextHDRStep(lastStep, adjustment);

				steps.Add(nextStep);
				lastStep = nextStep;
			}
			return steps;
		}

		#endregion // Exposure

		#region Low Level Camera Functions

		/// <summary>
		/// Busy-waits on the wall clock, yielding with Sleep(0), until the full interval has
		/// passed.
		/// </summary>
		private void wait(int waitTimeMilliSeconds)
		{
			DateTime t = DateTime.Now;
			while ((DateTime.Now - t).TotalMilliseconds < waitTimeMilliSeconds) System.Threading.Thread.Sleep(0);
		}

		/// <summary>
		/// Shows a pattern, then waits one projector frame plus postPatternDelay. At a refresh rate
		/// of 60, a frame is ceil(1000/60) = 17 ms, so with postPatternDelay 50 the wait is 67 ms.
		/// </summary>
		private void setProjectorPattern(string patternID)
		{
			int ms_per_frame = (int)Math.Ceiling(1000f / (float)AdvanceEngine.Properties.Settings.Default.Projectors_RefreshRate);
			proj.setPattern(patternID, true);
			wait(ms_per_frame + postPatternDelay);
		}


		/// <summary>
		/// Captures projImage with cam, crops to the central share of width and height given by the
		/// auto-exposure view settings, and measures overexposure there. A failed capture counts as
		/// 0.
		/// </summary>
		private double GetCamOverexposedPercentage(Camera cam, Image projImage)
		{
			Bitmap camImage = CaptureProjectedImage(cam, projImage) as Bitmap;
			if (camImage == null)
				return 0;

			int overExposeEvalPercentX = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_ViewPercentX;
			int overExposeEvalPercentY = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_ViewPercentY;

			camImage = Common.ImageProcessing.CropImageCenter(camImage,
				overExposeEvalPercentX, overExposeEvalPercentY);

			return Common.Utility.GetOverexposedPercentage(camImage);
		}

		/// <summary>
		/// The worse of the two scan cameras decides the result, which is 0 without camera1.
		/// </summary>
		private double GetOverexposedPercentage(Image projImage)
		{
			if (camera1 == null)
				return 0;

			double per = GetCamOverexposedPercentage(camera1, projImage);
			if (camera2 != null)
				per = Math.Max(per, GetCamOverexposedPercentage(camera2, projImage));
			return per;
		}

		/// <summary>
		/// Turns high-exposure mode off so the searches write scanExposure and scanGamma, finds the
		/// base exposure on the phase pattern, then sets the HDR size. An HDR recommendation is
		/// kept only when the resulting ladder has more than one step. The previous mode is
		/// restored and the projector blanked before returning. Any exception gives false with no
		/// recommendation.
		/// </summary>
		public override bool AutoSetExposure(out bool hdrRecommended)
		{
			var projPhaseImage = ScanImages.generatePhasePattern(proj.size, Properties.Settings.Default._Scanning_PhaseImagesHigh);

			var origExpMode = showHighExposure;
			SetExposureMode(false);

			try
			{
				bool success = AutoSetLowerExposure(projPhaseImage, out hdrRecommended);
				if (success)
					success = AutoSetUpperExposure(projPhaseImage);

				if (success)
				{
					if (hdrRecommended)
						hdrRecommended = GetHDRSteps().Count > 1;
				}

				SetExposureMode(origExpMode);
				setProjectorPattern(Common.Resources.Messages.UI_Black);

				return success;
			}
			catch
			{
				hdrRecommended = false;
				return false;
			}
		}

		/// <summary>
		/// Works against a configured overexposure limit, with gamma first set to 1. The shutter
		/// steps down until overexposure is at or below the limit, then up until it reaches the
		/// limit, and that value becomes scanExposure. Gamma then drops by 0.1 until overexposure
		/// is back under the limit or gamma would reach 0. For example, with a 1% limit, 0.4% at
		/// 16.667 and 3% at 33.333, the shutter ends at 33.333 and gamma falls from 1.0. Each loop
		/// also stops on a user abort or when no shutter step remains.
		/// </summary>
		private bool AutoSetLowerExposure(Image projImage, out bool hdrRecommended)
		{
			double maxOverexp = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_MaxOverexposed;
			gamma = 1;

			bool optExposure = true;
			while (optExposure && !Common.UIHook.abort)
			{
				var perOver = GetOverexposedPercentage(projImage);
				if (perOver <= maxOverexp)
					optExposure = false;
				else
				{
					if (!AdjustShutterSpeed(-1))
						break;
				}
			}

			bool opt2picExposure = true;
			while (opt2picExposure && !Common.UIHook.abort)
			{
				var perOver = GetOverexposedPercentage(projImage);
				if (perOver >= maxOverexp)
					opt2picExposure = false;
				else
				{
					if (!AdjustShutterSpeed(1))
						break;
				}
			}
			double min, current, max;
			GetExposureInfo(out min, out current, out max);
			scanExposure = current;

			bool lowerGamma = true;
			while (lowerGamma && !Common.UIHook.abort)
			{
				var perOver = GetOverexposedPercentage(projImage);
				if (perOver <= maxOverexp)
					lowerGamma = false;
				else if (gamma - 0.1 <= 0)
					lowerGamma = false;
				else
					gamma -= 0.1;
			}
			scanGamma = gamma;

			var white = ScanImages.generateWhiteImage(proj.size, Properties.Settings.Default._Scanning_BinaryImagesHigh);
			var black = ScanImages.generateBlackImage(proj.size);

			// HDR is recommended when either scan camera's check reports it.
			hdrRecommended = CheckHDR(white, black);

			return true;
		}
		/// <summary>
		/// Sets hdrExposureSize to the shutter gap between the base exposure and the point
		/// Scanning_AutoHDR_NumSteps - 1 HDR steps above it. Gamma steps use up part of that count
		/// without changing the shutter. For example, at base gamma 1 with 5 configured steps, the
		/// shutter moves four list entries, so steps of 16.667 from 16.667 give a size of 66.668.
		/// </summary>
		private bool AutoSetUpperExposure(Image projImage)
		{
			var startExposure = new AdvanceExposure(scanGamma, scanExposure);
			var endExposure =
				GetNextHDRStep(startExposure, Properties.Settings.Default.Scanning_AutoHDR_NumSteps - 1);

			hdrExposureSize = endExposure.ShutterSpeed - startExposure.ShutterSpeed;
			return true;
		}

		private bool CheckHDR(Image projImageWhite, Image projImageBlack)
		{
			if (camera1 == null)
				return false;

			bool res = CheckHDRCam(camera1, projImageWhite, projImageBlack);
			if (camera2 != null)
				res |= CheckHDRCam(camera2, projImageWhite, projImageBlack);

			return res;
		}

		/// <summary>
		/// Captures cam under the white and black projections, crops both to the auto-exposure
		/// evaluation window, and returns Common.Utility.CheckHDR's result for the white crop.
		/// </summary>
		private bool CheckHDRCam(Camera cam, Image projImage, Image projImageBlack)
		{
			Bitmap camImageW = CaptureProjectedImage(cam, projImage) as Bitmap;
			Bitmap camImageB = CaptureProjectedImage(cam, projImageBlack) as Bitmap;

			int overExposeEvalPercentX = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_ViewPercentX;
			int overExposeEvalPercentY = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_ViewPercentY;

			camImageW = Common.ImageProcessing.CropImageCenter(camImageW, overExposeEvalPercentX, overExposeEvalPercentY);
			camImageB = Common.ImageProcessing.CropImageCenter(camImageB, overExposeEvalPercentX, overExposeEvalPercentY);

			return Common.Utility.CheckHDR(camImageW);
		}

		/// <summary>
		/// Adds the full projector state to the base exposure save; RestoreExposureState undoes
		/// both, and ScanExposureTest pairs the two around its capture.
		/// </summary>
		public override bool SaveExposureState()
		{
			base.SaveExposureState();
			SaveProjectorState(false);
			return true;
		}

		public override bool RestoreExposureState()
		{
			base.RestoreExposureState();
			RestoreProjectorState();
			return true;
		}

		/// <summary>
		/// The flag goes straight to the projector. LensCaptureDuo passes true, and the other
		/// callers here pass false.
		/// </summary>
		public override void SaveProjectorState(bool patternOnly)
		{

			proj.saveState(patternOnly);

		}

		public override void RestoreProjectorState()
		{

			proj.restoreState();


		}

		/// <summary>
		/// Does nothing when not fully connected. Raising brings gamma up in 0.2 steps, and only
		/// when that would reach 1 is gamma pinned to 1 and the shutter stepped instead. Raising by
		/// 1 from gamma 0.6 gives 0.8. From 0.9, which is not below 0.8, gamma becomes 1 and the
		/// shutter moves up one valid step.
		/// </summary>
		public override void IncrementExposure(int nSteps)
		{
			if (!IsConnected())
				return;

			// Adjust Gamma
			const double GAMMA_STEP = 0.2;
			if (nSteps < 0)
			{
				// Lowering reverses that order: shutter speed first while gamma is 1, then gamma,
				// which never reaches 0.
				if (gamma >= 1 && AdjustShutterSpeed(nSteps))
					return;
				// Gamma drops only while the result stays above 0; one step down from 0.2 leaves
				// it at 0.2.
				if (gamma + nSteps * GAMMA_STEP > 0)
					gamma += nSteps * GAMMA_STEP;
				return;
			}
			if (gamma < 1 - nSteps * GAMMA_STEP)
			{
				gamma += nSteps * GAMMA_STEP;
				return;
			}
			gamma = 1;

			// Adjust shutter speed
			AdjustShutterSpeed(nSteps);
		}

		/// <summary>
		/// Applies gamma before the shutter time. Marker capture and the HDR passes use it to
		/// switch exposure pairs.
		/// </summary>
		public void SetProjectorBrightnessAndShutterSpeed(AdvanceExposure exposure)
		{
			gamma = exposure.Brightness;
			SetExposure(exposure.ShutterSpeed, false);
		}

		/// <summary>
		/// Moves the shutter nSteps entries along the valid exposure list. The camera's value is
		/// matched to an entry by comparing floors, so a reported 33.33 matches 33.333. Returns
		/// false without change when no entry matches or the move would leave the list.
		/// </summary>
		private bool AdjustShutterSpeed(int nSteps)
		{
			double min, current, max;
			if (!GetExposureInfo(out min, out current, out max))
				return false;

			current = Math.Floor(current); // Just incase the camera's value was off

			// Ensure we use an valid scan exposure
			var exposureSteps = GetValidScanExposures();
			int idx = -1;
			for (int i = 0; i < exposureSteps.Count; ++i)
			{
				if (Math.Floor(exposureSteps[i]) == current)
				{
					idx = i;
					break;
				}
			}
			int idx2 = idx + nSteps;
			if (idx < 0 || idx2 < 0 || idx2 >= exposureSteps.Count)
				return false;
			double newExp = exposureSteps[idx + nSteps];

			return SetExposure(newExp, true);
		}

		/// <summary>
		/// Computes the exposure nSteps HDR steps above current without touching hardware. If gamma
		/// can rise by nSteps × 0.2 and stay below 1, only gamma changes; for example, gamma 0.2
		/// with 2 steps becomes 0.6. Otherwise gamma becomes 1, the gamma steps taken are
		/// subtracted, and the rest move the shutter; at gamma 1, 3 steps move it three list
		/// entries. If the shutter matches no entry, it is left as it was.
		/// </summary>
		public AdvanceExposure GetNextHDRStep(AdvanceExposure current, int nSteps)
		{
			AdvanceExposure next = new AdvanceExposure(current.Brightness, current.ShutterSpeed);

			// Adjust Gamma
			const double GAMMA_STEP = 0.2;
			if (next.Brightness < 1 - nSteps * GAMMA_STEP)
			{
				next.Brightness += nSteps * GAMMA_STEP;
				return next;
			}
			next.Brightness = 1;

			// Adjust shutter speed
			nSteps -= (int)Math.Floor((next.Brightness - current.Brightness) / GAMMA_STEP);

			var exposureSteps = GetValidScanExposures();
			int idx = -1;
			for (int i = 0; i < exposureSteps.Count; ++i)
			{
				if (Math.Floor(exposureSteps[i]) == Math.Floor(current.ShutterSpeed))
				{
					idx = i;
					break;
				}
			}
			int idx2 = idx + nSteps;
			// A move past the end of the list clamps to the last entry instead of failing.
			if (idx2 >= exposureSteps.Count)
				idx2 = exposureSteps.Count - 1;

			if (idx < 0 || idx2 < 0 || idx2 >= exposureSteps.Count)
				return next;

			double newExp = exposureSteps[idx2];
			next.ShutterSpeed = newExp;

			return next;
		}
		#endregion // Low Level Camera Functions


		#region Projector UI Functions

		public bool IsProjectorConnected()
		{
			return proj != null && proj.IsConnected();
		}

		public Size GetProjectorResolution()
		{
			if (proj == null)
				return Size.Empty;
			return proj.size;
		}

		/// <summary>
		/// When no projector object exists but an ID is saved, this getter creates and connects the
		/// projector through InternalSetProjectorID as a side effect. Returns an empty string when
		/// neither exists or creation gives no projector.
		/// </summary>
		public override string GetProjectorID()
		{
			string retProjId = "";
			if (proj != null)
			{
				retProjId = proj.projectorID;
			}
			else if (!string.IsNullOrWhiteSpace(projectorID))
			{
				InternalSetProjectorID(projectorID);
				if ( proj != null )
					retProjId = proj.projectorID;
			}
			else
			{
				retProjId = string.Empty;
			}

			return retProjId;
		}

		/// <summary>
		/// Returns false without touching the projector when either the projector or the image is
		/// null.
		/// </summary>
		public bool SetProjectorImage(Image bmp)
		{
			if (proj == null || bmp == null)
				return false;
			proj.setImage(bmp);
			return true;
		}

		/// <summary>
		/// Detaches the pattern handler and disconnects any current projector before replacing it,
		/// and returns false if that disconnect fails. The new ID is recorded even when the factory
		/// returns null. For an ID containing "TB2::", slots 0 and 1 are reassigned to the
		/// projector ID plus "_0" and "_1". ProjectorChanged is raised at the end.
		/// </summary>
		private bool InternalSetProjectorID(string id)
		{
			if (proj != null)
			{
				proj.PatternChanged -= proj_PatternChanged;
				projectorID = null;
				if ( !proj.Disconnect() )
					return false;
			}

			proj = ProjectorFactory.Get(id);
			projectorID = id;
			bool success = true;
			if (proj != null)
			{
				success = proj.Connect();
				proj.PatternChanged += proj_PatternChanged;

				if (success && proj.projectorID.Contains("TB2::"))
				{
					// Clearing both slots first means the new slot-0 camera is not compared with a
					// leftover slot-1 camera in InternalSetCameraID, and slot 1 is then checked
					// against the new slot 0.
					this.SetCameraID(0, string.Empty);
					this.SetCameraID(1, string.Empty);
					this.SetCameraID(0, proj.projectorID + "_0");
					this.SetCameraID(1, proj.projectorID + "_1");
				}

				if (!success)
					Common.Report.Error(Common.Resources.Errors.ProjectorNotFound);
			}

			CallProjectorChanged();
			return success;
		}

		/// <summary>
		/// Public variant that also may estimate delays and saves. ProjectorChanged is raised here
		/// as well as inside InternalSetProjectorID.
		/// </summary>
		public bool SetProjectorID(string id)
		{
			bool res = InternalSetProjectorID(id);

			// Estimate delays on connection to new projector
			if (res && Properties.Settings.Default.Cameras_AutoEstimateDelay)
				EstimateDelays();

			CallProjectorChanged();
			Save();
			return res;
		}

		/// <summary>
		/// Forwards projector pattern changes as a scanner setting change.
		/// </summary>
		private void proj_PatternChanged(string patternID)
		{
			Common.EngineHandler.CallScannerSettingChanged(scannerID);
		}
		#endregion // Projector UI Functions

		#region Projector

		/// <summary>
		/// Returns an array holding one empty string when there is no projector.
		/// </summary>
		public override string[] GetPatternNames()
		{
			if (proj == null)
				return new string[1] { "" };
			return proj.getPatternIDs().ToArray();
		}

		public override string GetPattern()
		{
			if (proj == null)
				return "";
			return proj.getPattern();
		}

		/// <summary>
		/// Returns false without a projector; otherwise it sets the pattern and reports true.
		/// </summary>
		protected override bool OnSetPattern(string patternName)
		{
			if (proj == null)
				return false;
			proj.setPattern(patternName, true);
			return true;
		}

		#endregion // Projector

		/// <summary>
		/// Runs automatic white balance inside a progress job, choosing the helper by substrings of
		/// camera1's ID and returning false for non-colour cameras. In the branch that handles both
		/// scan cameras, camera1 is balanced and its red, green and blue gains are copied to
		/// camera2 so the pair matches. The last branch needs the camera serial to parse as an int.
		/// IDs matching no branch, including the one the second test excludes, return true without
		/// doing anything.
		/// </summary>
		public bool CalculateWhiteBalance()
		{
			if (camera1.cameraID.Contains("PTGrey"))
			{
				var cam = camera1 as CameraPTGrey;
				if (cam == null || !cam.IsColor())
					return false;

				Common.GenericJob job = new Common.GenericJob(() =>
				{
					PTGreyHelper.AutoCalculateWhiteBalance(cam);
				});
				Common.Utility.ProcessingProgress.pauseUI = false;
				Common.Utility.ProcessingProgress.perform(job, Common.Resources.Messages.White_Balance, Common.Resources.Messages.Calculating);
			}
			else if (!camera1.cameraID.Contains("Spinnaker"))
			{
				if (camera1.cameraID.Contains("Basler"))
				{
					var cam1 = camera1 as CameraBasler;
					var cam2 = camera2 as CameraBasler;
					if (cam1 == null || !cam1.IsColor())
						return false;
					if (cam2 == null || !cam2.IsColor())
						return false;

					Common.GenericJob job = new Common.GenericJob(() =>
					{
						BaslerHelper.AutoCalculateWhiteBalance(cam1.camera);
					});
					Common.Utility.ProcessingProgress.pauseUI = false;
					Common.Utility.ProcessingProgress.perform(job, Common.Resources.Messages.White_Balance, Common.Resources.Messages.Calculating);

					double red, green, blue;
					if (!BaslerHelper.GetWhiteBalance(cam1.camera, out red, out green, out blue))
						return false;
					BaslerHelper.SetWhiteBalance(cam2.camera, red, green, blue);
				}
				else if(camera1.cameraID.Contains("TB2"))
				{
					var cam1 = camera1 as CameraTB2;
					if (cam1 == null || !cam1.IsColor())
						return false;

					int _serial = int.Parse(cam1.serial);
					Common.GenericJob job = new Common.GenericJob(() =>
					{
						TB2Manager.AutoWhiteBalance(_serial);
					});
					Common.Utility.ProcessingProgress.pauseUI = false;
					Common.Utility.ProcessingProgress.perform(job, Common.Resources.Messages.White_Balance, Common.Resources.Messages.Calculating);
				}
			}
			return true;
		}

		/// <summary>
		/// Uses camera2 when present, otherwise camera1, with live video paused during the
		/// measurement and restarted afterwards. postPatternDelay starts from an input-lag setting
		/// chosen by the projector's manufacturerID; unknown IDs also reset postCaptureDelay to 0.
		/// The delays are then refined according to the camera type and saved. Any exception gives
		/// false.
		/// </summary>
		public bool EstimateDelays()
		{
			Camera cam = camera2 ?? camera1;
			if (cam == null)
				return false;

			try
			{
				bool wasCapturing = IsVideoRunning();
				if (wasCapturing)
					DoStopVideo();

				switch (proj.manufacturerID)
				{
					case "BNQ":
						postPatternDelay = Properties.Settings.Default.Projectors_BenqInputLag;
						break;
					case "OTM":
						postPatternDelay = Properties.Settings.Default.Projectors_OptomaInputLag;
						break;
					case "Melraria":
						postPatternDelay = Properties.Settings.Default.Projectors_MelrariaInputLag;
						break;
					case "TB2":
						postPatternDelay = Properties.Settings.Default.Projectors_MelrariaInputLag;
						break;
					default:
						postPatternDelay = Properties.Settings.Default.Projectors_DefaultInputLag;
						postCaptureDelay = 0;
						break;
				}

				// A CameraTB2 gets no post-capture delay.
				if (cam.GetType() == typeof(CameraTB2))
				{
					postCaptureDelay = 0;
				}
				else if (cam.GetType() == typeof(CameraDShow))
				{	// New Allied Vision cameras use DirectShow. We only capture once instead of a loop.
					// Sometimes capture takes longer, so test 5 times
					long max_ElapsedMilliseconds = 0;
					Stopwatch timer = new Stopwatch();
					cam.PreCaptureScanImage();
					timer.Start();
					// Restarting the stopwatch after each capture makes every reading the duration
					// of one capture; the maximum of the five is kept.
					for (int i = 0; i < 5; i++)
					{
						cam.CaptureImages();
						max_ElapsedMilliseconds = Math.Max(max_ElapsedMilliseconds, timer.ElapsedMilliseconds);
						timer.Restart();
					}
					cam.PostCaptureScanImage();

					// The pattern delay becomes at least 1.7 times the slowest capture; a worst
					// capture of 100 ms gives 170 ms.
					postPatternDelay = Math.Max(postPatternDelay, (int)(max_ElapsedMilliseconds * 1.7));
				}
                else
                {
                    // For other camera types: enter scan mode for one image, trigger a capture,
                    // spin for the camera's exposure time limited by Clamp to the configured
                    // maximum, then time PostCaptureScanImage. That time becomes postCaptureDelay.
                    if (!cam.EnterScanMode(1))
                        return false;

                    var stopwatch = new System.Diagnostics.Stopwatch(); // Stopwatch to measure latency
                    float cam_exposure = cam.exposureTime;
                    Common.Utility.Clamp(0, ref cam_exposure, (float)Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);

                    stopwatch.Start();
                    stopwatch.Stop();
                    long end_latency = stopwatch.ElapsedMilliseconds;
                    stopwatch.Reset();
                    cam.CaptureImages();

                    stopwatch.Start();
                    do
                    {
                    } while (stopwatch.ElapsedMilliseconds < cam_exposure);
                    stopwatch.Stop();

                    stopwatch.Reset();
                    stopwatch.Start();
                    cam.PostCaptureScanImage();
                    stopwatch.Stop();

                    end_latency += stopwatch.ElapsedMilliseconds;

                    postCaptureDelay = (int)end_latency;

                    cam.LeaveScanMode();
                }

   

				Save();
				if (wasCapturing)
					StartVideo();
			}
			catch
			{
				return false;
			}
			return true;
		}


		#region Rotation

		/// <summary>
		/// Needs at least two rotary point lists. It passes lists 0 and 1, the calibration file,
		/// board size and scale factors to the native rotary-axis routine, with list 0's count as
		/// the point count.
		/// </summary>
		public override bool RotaryAxisCalibrate(int axis)
		{
			var pn = rotaryPointsNamesFullPath;
			if (pn == null || pn.Count < 2)
				return false;

			return AdvanceCore.CC_RotaryAxis(calibrationFullName, rotaryCalibFullPath, axis,
				boardWidth, boardHeight, scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2], pn[0].ToArray(), pn[1].ToArray(), pn[0].Count);
		}

		/// <summary>
		/// Aligns the rotary axis from at least three transform strings.
		/// </summary>
		public override bool RotaryAxisCalibrate(int axis, List<string> transforms)
		{
			if (transforms == null || transforms.Count < 3)
				return false;
			return AdvanceCore.CC_RotaryAxisAlignTransformation(rotaryCalibFullPath, axis,
				scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2], transforms.ToArray(), transforms.Count);
		}

		#endregion // Rotation

		#region Marker Exposure
		public override double GetMarkerExposure()
		{
			return markerExposure;
		}

		/// <summary>
		/// Stores the current camera exposure and projector gamma as the marker exposure. With no
		/// scan camera connected, the exposure reads 0, which HasMarkerExposure treats as unset.
		/// </summary>
		public override void SetMarkerExposure()
		{
			double min, current, max;
			GetExposureInfo(out min, out current, out max);
			markerExposure = current;
			markerGamma = this.gamma;
			Common.EngineHandler.CallScannerSettingChanged(scannerID);
		}

		public override void ClearMarkerExposure()
		{
			markerExposure = 0;
			markerGamma = 0;
			Common.EngineHandler.CallScannerSettingChanged(scannerID);
		}

		/// <summary>
		/// Both values must be positive; Scan captures markers only when this is true.
		/// </summary>
		public override bool HasMarkerExposure()
		{
			return (markerExposure > 0 && markerGamma > 0);
		}
		#endregion // Marker Exposure

		#region Scanning

		/// <summary>
		/// Requires full connection, pauses live video and remembers that in isVideoRunning for
		/// PostScan. It then saves the full projector state that PostScan restores.
		/// </summary>
		public override bool PreScan()
		{
			if (!IsConnected())
				return false;

			isVideoRunning = IsVideoRunning() || IsVideoStarting();
			if (isVideoRunning)
				StopVideo();

			proj.saveState(false);
			return true;
		}

		public override bool Scan(PluggableScannerBase.Scan _scan)
		{
			return Scan(_scan, false);
		}

		public override bool ScanHDR(PluggableScannerBase.Scan _scan)
		{
			return Scan(_scan, true);
		}

		/// <summary>
		/// Common path for plain and HDR scans. A ProjectorTB2 supplies its own binary and phase
		/// counts, replacing the scan's. Each camera gets 2 + binaries + phases images, plus the
		/// phases again with high sensitivity; 10 binaries and 8 phases give 20, or 28. Texture and
		/// marker images are captured first, then the projector is blanked, the scan record saved
		/// and the pattern sequence built. Out-of-memory and other exceptions are reported and give
		/// false.
		/// </summary>
		public bool Scan(PluggableScannerBase.Scan _scan, bool hdr)
		{
			scan = _scan as AdvanceScan;
			if (scan == null)
				return false;

			bool success = true;
			bool textureCapture = PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_EnableTextureCapture;
			bool markerCapture = HasMarkerExposure();

			try
			{
				// Initialize scan parameters
				if (proj.GetType() == typeof(ProjectorTB2))
				{
					var tb2 = proj as ProjectorTB2;
					int numBinaries, numPhase;
					tb2.GetNumPatterns(out numBinaries, out numPhase);
					scan.numBinaryImages = numBinaries;
					scan.numPhaseImages = numPhase;
				}

				// Number of scan cameras that receive image-name lists: 2 when camera2 exists,
				// else 1.
				int totCount = (camera2 != null) ? 2 : 1;
				int totImg = 2 + scan.numBinaryImages + scan.numPhaseImages + (CapsHighSensitivityEnabled ? scan.numPhaseImages : 0);
				if (CapsHighSensitivityEnabled)
				{
					scan.numWidePhaseBinaryImages = PluggableScannerBase.Properties.Settings.Default.Scanning_WidePhase_NumBinaryImages;
				}
				scan.Init(this, rotaryAngles, textureCapture);
				scan.GenerateScanImageNamesList(totCount, totImg, Properties.Settings.Default.Scanning_Image_ScanFileFormat);


				// Texture
				if (textureCapture)
				{
					CaptureTexture(scan.textureImageFullName);
				}

				// Markers
				if (markerCapture)
				{
					CaptureMarkers(scan);
				}

				proj.setPattern(Common.Resources.Messages.UI_Black, true);
				scan.Save();

				var projPatterns = ScanImages.GetScanPatterns(proj.size, scan.numBinaryImages, scan.numPhaseImages, true,
					CapsHighSensitivityEnabled);
				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, projPatterns, new Camera[] { camera1, camera2 });

				if (!hdr)
					success = RunScan(_scan, scanWorker, camera1, camera2);
				else
					success = RunScanHDR(_scan, scanWorker, totImg, camera1, camera2, textureCapture);
			}
			catch (OutOfMemoryException)
			{
				return Common.Report.Error(Common.Resources.Errors.OutOfMemory);
			}
			catch (Exception ex)
			{
				return Common.Report.Error(Common.Resources.Errors.Exception, ex.Message);
			}

			return success;
		}
		/// <summary>
		/// Times the capture and fires CaptureCompleted on a separate task so listeners do not hold
		/// up saving. It then blanks the projector and saves camera1's frames under name list 0 and
		/// camera2's under list 1. LeaveScanMode comes after the frames are saved.
		/// </summary>
		private bool RunScan(PluggableScannerBase.Scan _scan, CaptureWorkerBase scanWorker, Camera camera1, Camera camera2)
		{
			bool success = true;

			if (!scanWorker.EnterScanMode())
				return false;

			using (var timerCapture = new Common.CodeTimer("RunScan_Scan"))
			{
				var sw = new Stopwatch();
				sw.Start();
				scanWorker.Scan();
				sw.Stop();
				Task.Factory.StartNew(() => { Common.EngineHandler.CallCaptureCompleted(scannerID); });
				Common.Report.Info(Common.Resources.Messages.CaptureTiming, sw.Elapsed.TotalSeconds.ToString("0.##"));

				proj.setPattern(Common.Resources.Messages.UI_Black, true);
			}

			using (var timerSave = new Common.CodeTimer("RunScan_SaveImages"))
			{
				success &= SaveImages(camera1, scan.ScanImageNamesFullPath[0]);
				if (camera2 != null)
				{
					success &= SaveImages(camera2, scan.ScanImageNamesFullPath[1]);
				}
                scanWorker.LeaveScanMode();
			}

			return success;
		}


		/// <summary>
		/// Repeats the full pattern sequence once per exposure from GetHDRSteps, applying each
		/// gamma and shutter pair before the pass. Each pass's frames go to a per-camera
		/// ScanHDRManager, built with the counts 2 + binaries and phases, and are disposed right
		/// after. Unless a separate texture was captured, camera1's second frame of every pass is
		/// merged with MIN combining and saved with AVERAGE normalization. An abort between passes
		/// gives false.
		/// </summary>
		private bool RunScanHDR(PluggableScannerBase.Scan _scan, CaptureWorkerBase scanWorker, int numImages,
			Camera camera1, Camera camera2, bool customTexture)
		{
			bool success = true;

			var hdrMgr1 = new Common.ImageProcessing.ScanHDRManager(camera1.resolution.Width, camera1.resolution.Height,
				numImages, 1, 2 + scan.numBinaryImages, scan.numPhaseImages);
			Common.ImageProcessing.ScanHDRManager hdrMgr2 = null;
			if (camera2 != null)
				hdrMgr2 = new Common.ImageProcessing.ScanHDRManager(camera2.resolution.Width, camera2.resolution.Height,
					numImages, 1, 2 + scan.numBinaryImages, scan.numPhaseImages);

			Common.ImageProcessing.ImageHDR hdrTexture = null;
			if (!customTexture)
				hdrTexture = new Common.ImageProcessing.ImageHDR(camera1.resolution.Width,
					camera1.resolution.Height,
					Common.ImageProcessing.ImageHDR.HDRCombineMode.MIN);

			var exp = GetHDRSteps();
			var sw = new Stopwatch();
			sw.Start();
			for (int i = 0; i < exp.Count; ++i)
			{
				if (Common.UIHook.abort)
					return false;

				// Exposure is applied before EnterScanMode so the whole pass runs at this step.
				SetProjectorBrightnessAndShutterSpeed(exp[i]);

				// SCAN
				if (!scanWorker.EnterScanMode())
				{
					return false;
				}

				scanWorker.Scan();
				proj.setPattern(Common.Resources.Messages.UI_Black, false);
				var scanImages1 = camera1.GetImages().Cast<Bitmap>().ToList();
				hdrMgr1.AddScan(scanImages1);
				if (hdrTexture != null && scanImages1.Count > 1)
				{
					hdrTexture.AddImage(scanImages1[1]);
				}
				// Destroy camera1 image memory
				for (int ii = 0; ii < scanImages1.Count; ++ii)
				{
					scanImages1[ii].Dispose();
				}

				var scanImages2 = (camera2 == null) ? null : camera2.GetImages().Cast<Bitmap>().ToList();
				if (hdrMgr2 != null && scanImages2 != null)
					hdrMgr2.AddScan(scanImages2);

				// Destroy camera2 image memory
				if (scanImages2 != null)
				{
					for (int ii = 0; ii < scanImages2.Count; ++ii)
					{
						scanImages2[ii].Dispose();
					}
				}
				scanWorker.LeaveScanMode();
			}

			if (Common.UIHook.abort) return false;

			sw.Stop();
			Task.Factory.StartNew(() => { Common.EngineHandler.CallCaptureCompleted(scannerID); });
			Common.Report.Info(Common.Resources.Messages.CaptureTiming, sw.Elapsed.TotalSeconds.ToString("0.##"));

			success &= hdrMgr1.SaveImages(scan.ScanImageNamesFullPath[0]);
			if (camera2 != null)
			{
				success &= hdrMgr2.SaveImages(scan.ScanImageNamesFullPath[1]);
			}

			if (hdrTexture != null)
			{
				var textureImg = hdrTexture.GetImage(Common.ImageProcessing.ImageHDR.HDRNormalizeMode.AVERAGE);
				if (textureImg != null)
				{
					textureImg.Save(scan.textureImageFullName, Common.Utility.GetImageFormat(scan.textureImageFullName));
				}
			}

			return success;
		}

		/// <summary>
		/// Restores the projector state saved in PreScan, then reads the projector's gamma back
		/// into scanGamma, which the HDR passes overwrite through the gamma setter. Video restarts
		/// only if PreScan stopped it.
		/// </summary>
		public override bool PostScan()
		{
			proj.restoreState();
			scanGamma = proj.gamma;
			if (isVideoRunning)
				StartVideo();

			return true;
		}

		/// <summary>
		/// Frames must match names one to one. A count mismatch is reported with the camera alias
		/// and nothing is written.
		/// </summary>
		static bool SaveImages(Camera camera, List<string> names)
		{
			List<Image> camImages = null;

			using (new Common.CodeTimer("SaveImages_Get Images"))
			{
				camImages = camera.GetImages();
				if (camImages.Count != names.Count)
					return Common.Report.Error(Common.Resources.Errors.AbnormalScanImageCount, camera.alias);
			}

			using (new Common.CodeTimer("SaveImages_Save"))
			{
				for (int i = 0; i < camImages.Count; ++i)
				{
					camImages[i].Save(names[i], Common.Utility.GetImageFormat(names[i]));
				}

				return true;
			}
		}

		/// <summary>
		/// True if any camera started. The texture camera starts only when it supports video and is
		/// a different object from camera1.
		/// </summary>
		protected override bool DoStartVideo()
		{
			bool success = false;

			if (camera1 != null && camera1.IsConnected())
				success |= camera1.StartVideo();
			if (camera2 != null && camera2.IsConnected())
				success |= camera2.StartVideo();
			if (textureCamera != null && textureCamera.SupportsVideo() && textureCamera != camera1)
			{
				success |= textureCamera.StartVideo();
			}
			return success;
		}

		/// <summary>
		/// Stops every assigned camera; all of them must succeed for true.
		/// </summary>
		protected override bool DoStopVideo()
		{
			bool success = true;

			if (camera1 != null)
				success &= camera1.StopVideo();
			if (camera2 != null)
				success &= camera2.StopVideo();
			if (textureCamera != null && textureCamera != camera1)
			{
				success &= textureCamera.StopVideo();
			}

			return success;
		}

		#endregion // Scanning

		public override System.Drawing.Imaging.PixelFormat GetCameraPixelFormat()
		{
			return System.Drawing.Imaging.PixelFormat.Format24bppRgb; // All Cameras are returning 24bppRgb
		}

		/// <summary>
		/// A failed frame grab stops all video through StopVideo.
		/// </summary>
		public override bool CaptureVideoImage(int camID, ref System.Drawing.Bitmap bmp)
		{
			if (!IsVideoRunning(camID) || cameras[camID] == null)
				return false;
			var success = cameras[camID].CaptureVideoImage(ref bmp);
			if (!success)
			{
				StopVideo();
			}
			return success;
		}


		#region Exposure Info

		/// <summary>
		/// Mutable pair of projector brightness (gamma) and camera shutter time used for HDR
		/// ladders and the marker and base exposures. CombinedExposure multiplies the two, so 0.5
		/// with 33.333 gives 16.6665.
		/// </summary>
		public class AdvanceExposure
		{
			public double Brightness;
			public double ShutterSpeed;

			public AdvanceExposure(double brightness, double shutterSpeed)
			{
				Brightness = brightness;
				ShutterSpeed = shutterSpeed;
			}

			public double CombinedExposure { get { return Brightness * ShutterSpeed; } }
		}

		#endregion // Exposure Info

		#region Experiment

		/// <summary>
		/// Shows the white or phase pattern at the current exposure, captures with both scan
		/// cameras and returns new Bitmap copies of the first two frames collected, which with one
		/// frame per camera are camera1's then camera2's. Exposure and projector state are saved
		/// first and restored in finally.
		/// </summary>
		public List<Bitmap> ScanExposureTest(bool isWhitePattern)
		{
			if (proj == null)
				return null;

			if (camera1 == null || camera2 == null)
				return null;

			try
			{
				SaveExposureState();
				proj.setPattern(isWhitePattern?
					Common.Resources.Messages.UI_White : Common.Resources.Messages.UI_Phase, true);

				Image patternImage = null;
				if (isWhitePattern)
				{
					patternImage = ScanImages.generateWhiteImage(proj.size, Properties.Settings.Default._Scanning_BinaryImagesHigh);
				}
				else
				{
					patternImage = ScanImages.generatePhasePattern(proj.size, Properties.Settings.Default._Scanning_PhaseImagesHigh);
				}
				if (patternImage == null)
				{
					return null;
				}
				var scanWorker = CaptureWorkerFactory.CreateCaptureWorker(this, new Image[] { patternImage },
				   new Camera[] { camera1, camera2 });
				if (!scanWorker.EnterScanMode())
					return null;

				scanWorker.Scan();
				var camImages = new List<Image>();
				camImages.AddRange(camera1.GetImages());
				camImages.AddRange(camera2.GetImages());

				if (camImages == null || camImages.Count == 0)
					return null;

				var captureImagesBitmaps = new List<Bitmap>();
				captureImagesBitmaps.Add(new Bitmap(camImages[0]));
				captureImagesBitmaps.Add(new Bitmap(camImages[1]));

				scanWorker.LeaveScanMode();

				return captureImagesBitmaps;
			}
			catch
			{
				Common.Report.Error(Common.Resources.Errors.Capture_CaptureFail, camera1.alias + " / " + camera2.alias);
				return null;
			}
			finally
			{
				RestoreExposureState();
			}
		}

		#endregion // Experiment
	}
}
