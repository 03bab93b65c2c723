/*
 * CameraCanon. 
 * Implements Camera methods for Canon.
 */

namespace AdvanceEngine
{
	// public
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using Common;
	using EDSDKLib;


	/// <summary>
	/// Implements Camera methods for Canon.
	/// </summary>
	class CameraCanon : Camera
	{
		// constants
		// these strings must never change (used for serialization)
		internal const string _makeName = "Canon"; // Make name of this type of camera

		// members

		// API data
		internal IntPtr camera = IntPtr.Zero; // Canon camera object
		/// <summary>
		/// Images whose transfer has been accepted, in capture order. Each handle is released by
		/// DeleteImage when GetImages downloads it.
		/// </summary>
		List<CameraImageCanon> m_ImageList = new List<CameraImageCanon>();
		/// <summary>
		/// Directory item handles delivered by ObjectEventHandler. This list is cleared before and
		/// after each shot, so it only ever holds handles for the current capture.
		/// </summary>
		List<IntPtr> m_PictureList = new List<IntPtr>(); // Pictures queued to transfer
		private LiveVideoState liveState;

		protected bool isStillOpen;

		/// <summary>
		/// Camera properties map for this camera
		/// </summary>
		internal CanonProperties properties;

		// event handlers kept alive while registered with the SDK
		private EDSDK.EdsObjectEventHandler m_ObjectHandler;
		/// <summary>
		/// These fields hold the delegates the SDK calls back into. Without them the garbage
		/// collector could reclaim a delegate while native code still holds its pointer.
		/// </summary>
		private EDSDK.EdsStateEventHandler m_StateHandler;
		private EDSDK.EdsPropertyEventHandler m_PropertyHandler;

		// internal types

		/// <summary>
		/// Wrapped Canon image object
		/// </summary>
		internal class CameraImageCanon
		{	
			/// <summary>
			/// Image object handle
			/// </summary>
			internal IntPtr m_ImageHandle;
			internal bool IsRaw;

			/// <summary>
			/// CameraImageCanon.
			/// Constructor
			/// </summary>
			internal CameraImageCanon()
			{
				m_ImageHandle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Canon DPP utilities.
		/// </summary>
		internal static class Util
		{
			private static bool m_SDKLoaded = false; // singleton

			/// <summary>
			/// Load the EDSDK if not already loaded.
			/// </summary>
			/// <returns>True if the SDK was loaded successfully.</returns>
			internal static bool LoadSDK()
			{
				// lazy load the SDK since we can save system resources if we do not need it

				if (!m_SDKLoaded)
				{
					// The SDK is initialised on the engine's UI thread, and the proxy server is
					// launched before EdsInitializeSDK. The flag is set only when initialisation
					// succeeds, so a failed load is retried on the next call.
					EngineHandler.InvokeIfRequired(() => {
						CanonProxyService.Server.Launch();

						uint err = EDSDK.EdsInitializeSDK();
						if (EDSDK.EDS_ERR_OK == err)
						{
							m_SDKLoaded = true;
						}
					});
				}

				return m_SDKLoaded;
			}

			/// <summary>
			/// Unload the SDK.
			/// </summary>
			internal static void UnloadSDK()
			{
				// unload only when loaded
				if (m_SDKLoaded)
				{
					EngineHandler.InvokeIfRequired(() => {

					// The flag is cleared before termination, so a call that arrives during
					// teardown sees the SDK as unloaded. Termination runs in the reverse order of
					// LoadSDK: the SDK first, then the proxy.
					m_SDKLoaded = false;
					EDSDK.EdsTerminateSDK();

					CanonProxyService.Server.Terminate();
					});
				}
			}

			/// <summary>
			/// GetCameraList
			/// Lists camera information on cameras connected to the USB.
			/// </summary>
			/// <returns>A list of Camera Information for connected cameras</returns>
			internal static List<CameraInformation> GetCameraList()
			{
				List<CameraInformation> canonCameraList = null;
				// defer and return because we need the UI thread
				if (EngineHandler.InvokeRequired)
				{
					// The recursive call runs on the UI thread and fills the captured local, which
					// is then returned to the calling thread.
					EngineHandler.Invoke<List<CameraInformation>>(() => canonCameraList = GetCameraList());
					return canonCameraList;
				}

				// loads SDK. if you did not want to load automatically, you can return null if not loaded.
				if (!LoadSDK())
				{
					// Null, not an empty list, means the SDK could not be loaded.
					return null;
				}

				// Assume it already has thread affinity

				canonCameraList = new List<CameraInformation>();

				IntPtr cameraList = IntPtr.Zero;

				// returns canon camera's.

				uint err = EDSDK.EdsGetCameraList(out cameraList);
				if (err == EDSDK.EDS_ERR_OK)
					{
						int count = 0;
						// number of cameras

						if (EDSDK.EdsGetChildCount(cameraList, out count) == EDSDK.EDS_ERR_OK && count > 0)
						{
							IntPtr camera = IntPtr.Zero;
							for (int i = 0; i < count; i++)
							{
							if (EDSDK.EdsGetChildAtIndex(cameraList, i, ref camera) == EDSDK.EDS_ERR_OK)
								{
									bool sessionOpen = false;
									try {
										// A session must be open before any property can be read.
										// A camera that refuses a session is skipped but still
										// released.
										var result = EDSDK.EdsOpenSession(camera);
										if (result == EDSDK.EDS_ERR_OK) {
											sessionOpen = true;
											var serialNumber = "";
											// firstly, see if there is a serial number
											err = EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_BodyIDEx, 0, out serialNumber);
											// if not, it may be an idea to grab the serial number
											if (err != EDSDK.EDS_ERR_OK) {
												uint serialNumber2 = 0;
												// Fallback for bodies without BodyIDEx: read a
												// numeric serial and use its decimal text as the
												// serial string.
												err = EDSDK.EdsGetPropertyData(camera, 3, 0, out serialNumber2);
												serialNumber = serialNumber2.ToString();
											}

											if (err == EDSDK.EDS_ERR_OK)
											{
												string description;
												err = EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_ProductName, 0, out description);

												// Builds an id such as "Canon::12345678". The
												// constructor splits it back into two tokens, and
												// scanners report cameras they hold in the same
												// form.
												String id = _makeName + "::" + serialNumber;

												var cameraInformation = new CameraInformation(){id= id, description = description, serial= serialNumber};

												// Check to see if the USB camera is already in use (common problem!)

												foreach (PluggableScannerBase.Scanner scanner in PluggableScannerBase.ScannerManager.scannerList) {
													foreach (string usbId in scanner.GetCameraNames()) {
														if (id == usbId) {
															cameraInformation.status = CameraInformation.Status.BUSY;
															break;
														}
													}
													if (cameraInformation.status == CameraInformation.Status.BUSY) {
														break;
													}
												}

												canonCameraList.Add(cameraInformation);
											}
										    // Each probe session is closed here, so enumeration
										    // never leaves a camera open.
										    EDSDK.EdsCloseSession(camera);
										}

										sessionOpen = false;
								 	}
									catch {
										if (sessionOpen) {
											EDSDK.EdsCloseSession(camera);
											sessionOpen = false;
										}
									}

									// Every child reference is released after probing, whether or
									// not the session opened.
									EDSDK.EdsRelease(camera);
								}
							}
						}

						// The list handle is released only when EdsGetCameraList succeeded.
						EDSDK.EdsRelease(cameraList);
					}
				return canonCameraList;
			}

			/// <summary>
			/// Returns a handle to the camera whose BodyID contains the specified string.
			/// </summary>
			/// <param name="a_BodyID">Text to find in the camera's BodyID</param>
			/// <returns>A handle to the camera, or IntPtr.Zero if not found.</returns>
			internal static IntPtr GetCameraHandle(string a_BodyID, bool keepOpen)
			{
				IntPtr foundCamera = IntPtr.Zero;

				//See if any cameras are connected
				IntPtr cameraList = IntPtr.Zero;
				if (EDSDK.EdsGetCameraList(out cameraList) != EDSDK.EDS_ERR_OK)
				{
					return IntPtr.Zero;
				}

				int count = 0;
				EDSDK.EdsGetChildCount(cameraList, out count);
				if (count == 0)
				{
					EDSDK.EdsRelease(cameraList);
					return IntPtr.Zero;
				}

				// find a camera who has a serial number contained within (a_BodyID)
				// This replaces some sloppy logic which would not work for comparing 12300878 with 123 (does appear).
				// NEW: Search a_BodyID for any tokens.
				bool foundIt = false;
				// The loop stops once a match is found. Only one handle is ever returned.
				for (int i = 0; i < count && !foundIt; ++i)
				{
					// grabs a camera object
					IntPtr camera = IntPtr.Zero;
					if (EDSDK.EdsGetChildAtIndex(cameraList, i, ref camera) == EDSDK.EDS_ERR_OK)
					{
						// grabs its bodyid, most can search by BodyIDEx, but new canon R etc cannot by its BodyIDEx
						bool sessionOpen = false;
						try {
							uint err = EDSDK.EdsOpenSession(camera);
							if (err == EDSDK.EDS_ERR_OK) {
								sessionOpen = true;

								string BodyID;
								err = EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_BodyIDEx, 0, out BodyID);
								// if not, it may be an idea to grab the serial number
								if (err != EDSDK.EDS_ERR_OK) {
									uint serialNumber = 0;
									err = EDSDK.EdsGetPropertyData(camera, 3, 0, out serialNumber);
									BodyID = serialNumber.ToString();
								}
								// a_BodyID is the full id, so a containment test is used. For
								// example, "Canon::12300878" contains "12300878".
								if (err == EDSDK.EDS_ERR_OK && a_BodyID.Contains(BodyID)) {
									foundIt = true;
								}
								// The session stays open only for the matched camera, and only
								// when keepOpen is true. The caller then owns that open session.
								if (!foundIt || !keepOpen) {
									EDSDK.EdsCloseSession(camera);
									sessionOpen = false;
								}
							}
						} catch {
							if (sessionOpen) {
								EDSDK.EdsCloseSession(camera);
							}
						}


					if (foundIt)
						{
							foundCamera = camera;
							// The matched handle is not released, because ownership passes to the
							// caller.
							continue;
						}
						EDSDK.EdsRelease(camera);
					}
				}

				EDSDK.EdsRelease(cameraList);

				return foundCamera;
			}

			/// <summary>
			/// Counts the items in a Canon dir item.
			/// If the item is a file, returns 1.
			/// If the item is a folder, recursively sums the number of items inside it.
			/// </summary>
			/// <param name="dirItemRef">Canon dir item</param>
			/// <returns>Number of items in the dir item.</returns>
			private static int GetNumItemsInDirectoryItem(IntPtr dirItemRef)
			{
				int numItems = 0;
				EDSDK.EdsDirectoryItemInfo friInfo = new EDSDK.EdsDirectoryItemInfo();

				uint err = EDSDK.EdsGetDirectoryItemInfo(dirItemRef, ref friInfo);
				if(EDSDK.EDS_ERR_OK == err)
				{
					if (friInfo.isFolder != 0)
					{
						int count = 0;
						err = EDSDK.EdsGetChildCount(dirItemRef, out count);
						if (EDSDK.EDS_ERR_OK == err)
						{
							for (int i = 0; i < count; ++i)
							{
								IntPtr subItemRef = IntPtr.Zero;
								err = EDSDK.EdsGetChildAtIndex(dirItemRef, i, ref subItemRef);
								// Folders are counted recursively. Each child reference is
								// released after it is counted.
								numItems += GetNumItemsInDirectoryItem(subItemRef);
								EDSDK.EdsRelease(subItemRef);
							}
						}
					}
					else
					{
						++numItems;
					}
				}

				return numItems;
			}
		}

		// overrides
		internal override string makeName
		{
			get
			{
				return _makeName;
			}
		}

		private readonly string _serial;
		internal override string serial {
			get {
				return _serial;
			}
		}

		/// <summary>
		/// Canon camera constructor.
		/// Called by Factory Method in camera List.
		/// Constructor assumes camera handle has already been set.
		/// </summary>
		/// <param name="id">Unique ID to assign to this camera.</param>
		internal CameraCanon(string id) 
			: base(id)
		{
			// The serial is set only when the id has exactly two tokens. Otherwise it stays null.
			var split = PluginUtils.tokenizeID(id);
			if (split.Length == 2) {
				_serial = split[1];
			}
		}

		/// <summary>
		/// The finalizer releases the session and handle if the owner never called Disconnect. It
		/// queues Disconnect to the UI thread instead of waiting for it, so a busy or stopped UI
		/// thread cannot block the finalizer thread and with it the shutdown.
		/// </summary>
		~CameraCanon() {
			try { if (camera != IntPtr.Zero) EngineHandler.BeginInvoke(() => Disconnect()); } catch { }
		}

		internal override bool IsConnected()
		{
			if(camera == IntPtr.Zero)
				return false;

			return true;
		}

		internal override bool Connect()
		{
			if (EngineHandler.InvokeRequired)
			{
				return EngineHandler.Invoke<bool>(() => { return Connect(); });
			}

			// obtain our camera from its unique id
			if (String.IsNullOrWhiteSpace(cameraID))
				return false;

			// lazy load the SDK since we can save system resources if we do not need it
			if (!Util.LoadSDK())
			{
				return false;
			}

			// Connecting while a handle is still held first tears down the old session, so it is
			// not leaked.
			if (camera != IntPtr.Zero)
			{
				Debugger.Break();
				Disconnect();
			}

			// clear state
			camera = IntPtr.Zero;
			// Handles from a previous connection are not valid for the new session.
			m_ImageList.Clear();
			m_PictureList.Clear();

			properties = new CanonProperties();

			// obtain our camera
			try
			{
				IntPtr thisCamera = Util.GetCameraHandle(cameraID, true);
				if (IntPtr.Zero == thisCamera)
				{
					return false;
				}

				camera = thisCamera;
				isStillOpen = true;
			}
			catch
			{
				return false;
			}

			// acquire camera properties
			properties.FillCameraProperties(camera);

			alias = cameraID;

			// Handlers are registered with a zero context. The event handlers ignore any context
			// that differs from the current camera handle.
			return EDSDK.EDS_ERR_OK == SetHandlers(null, CameraStateEventHandler, PropertyEventHandler, IntPtr.Zero);
		}

		internal override bool Disconnect()
		{
			if (camera == IntPtr.Zero) {
				return true;
			}

			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return Disconnect(); });
			}

			// Live view is switched off before the session closes, while the handle is still
			// valid.
			StopVideo();

			// close our camera
			if (camera != IntPtr.Zero)
			{
				// Callbacks are unregistered first, so no events arrive for a handle that is about
				// to be released.
				uint err = SetHandlers(null, null, null, camera);
				err = EDSDK.EdsSendStatusCommand(camera, EDSDK.CameraState_UIUnLock, 0);
				err = EDSDK.EdsCloseSession(camera);
				err = EDSDK.EdsRelease(camera);

				camera = IntPtr.Zero;
			}
			return true;
		}

		internal override bool AreSettingsEqual(Camera _camera)
		{
			var c = _camera as CameraCanon;
			if(c == null) 
			{
				return false;
			}

			// NOTE: We don't use canon exposure setting so do not bother comparing this.
			if(properties.shutterSpeed != c.properties.shutterSpeed) 
			{
				return false;
			}
			if(properties.aperture != c.properties.aperture)
			{
				return false;
			}
			if(properties.ISO != c.properties.ISO)
			{
				return false;
			}
			if(properties.imageQuality != c.properties.imageQuality)
			{
				return false;
			}			

			return true;
		}

		internal override bool CopySettingsTo(Camera _camera)
		{
			var c = _camera as CameraCanon;
			if(c == null) 
			{
				return false;
			}

			// NOTE: we don't use TV Exposure on canon, but assign as if we do just in case we do
			c.SetExposure(GetExposure());

			// Each setting is applied through the target camera's own handle and property map.
			c.properties.SetISO(c.camera, properties.ISO);
			c.properties.SetAperture(c.camera, properties.aperture);

			c.properties.SetImageQuality(c.camera, properties.imageQuality);

			return true;
		}

		internal override List<string> GetValidTextureExposures()
		{
			var list = new List<string>();

			if (camera == IntPtr.Zero)
			{
				return list;
			}

			// Properties are refreshed first, because the usable shutter values can change with
			// the camera mode.
			properties.FillCameraProperties(camera);

			list.AddRange(properties.m_UsableTVLookup.Keys);

			// A camera that reports no usable shutter values still yields one entry, the Auto
			// label.
			if (list.Count == 0) {
				list.Add(Common.Resources.Messages.UI_Auto);
			}

			return list;
		}

		internal override bool IsVideoRunning()
		{
			if(camera == IntPtr.Zero) {
				return false;
			}
			return (liveState == LiveVideoState.Running);
		}

        internal override float minExposureTime {
            get {
                // The range runs from 0.125 to 30000 in the same units as shutterSpeedTime.
                return 1f/8f;
            }
        }

        internal override float maxExposureTime {
            get {
                return 30 * 1000.0f;
            }
        }

        internal override float exposureTime {
            get {
                if (properties == null || camera == IntPtr.Zero) {
                    return 0;
                }

                return properties.shutterSpeedTime;
            }

            set {
                if (properties == null || camera == IntPtr.Zero) {
                    return;
                }

                properties.SetExposureTime(camera, value);
            }
        }

        internal override bool SetExposure(string value) {
            if (!IsConnected()) {
                return false;
            }

            properties.SetShutterSpeed(camera, value);

            return true;
        }

        internal override string GetExposure() {
            return properties.shutterSpeed;
        }

        internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
        {
            if (properties == null || camera == IntPtr.Zero) {
                return false;
            }

            min = minExposureTime;
            max = maxExposureTime;
            current = exposureTime;
            return true;
        }

        internal override System.Drawing.Size resolution {
            get {
                // A size of (-1, -1) means no fixed resolution is reported.
                return new System.Drawing.Size(-1, -1);
            }
        }

        /// <summary>
        /// Gets the model name of this camera.
        /// </summary>
        internal override string model {
            get {
                if (camera == IntPtr.Zero) {
                    return String.Empty;
                }
                string text;
                EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_ProductName, 0, out text);
                return text;
            }
        }

		/// <summary>
		/// Canon capture color can't be adjusted...
		/// but we will return true because we force color on.
		/// </summary>
		/// <returns></returns>
		internal override bool IsColor()
		{
			return true;
		}

        enum LiveVideoState {
            Stopped,
            Running
        }

		internal override bool StartVideo()
		{
			if (!AdvanceEngine.Properties.Settings.Default.Cameras_Canon_EnableLiveView) {
				return false;
			}

			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return StartVideo(); });
			}

			if (camera == IntPtr.Zero) {
				// lazy obtain the camera
				IntPtr thisCamera = Util.GetCameraHandle(cameraID, true);
				if (IntPtr.Zero == thisCamera) {
					Report.Warning(String.Format(Common.Resources.Errors.Cameras_LiveView_FailedToOpenCamera, alias));
					return false;
				}
				camera = thisCamera;
				isStillOpen = true;
			}

			// attempt to determine if live view property is supported
			UInt32 property = 0;
			uint err = EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_Evf_OutputDevice, 0, out property);
			if (err != EDSDK.EDS_ERR_OK) {
				Report.Warning(String.Format(Common.Resources.Errors.Cameras_LiveView_FailedToOpenCamera, alias));
				return false;
			}

			// set property to live view
			property = EDSDK.EvfOutputDevice_PC;
			// Routing the viewfinder output to the PC is what starts live view frames. StopVideo
			// writes zero to the same property.
			err = EDSDK.EdsSetPropertyData(camera, EDSDK.PropID_Evf_OutputDevice, 0, Marshal.SizeOf(property), property);
			if (err != EDSDK.EDS_ERR_OK) {
				Report.Warning(String.Format(Common.Resources.Errors.Cameras_LiveView_FailedToOpenCamera, alias));
				return false;
			}

			// The camera handle is used as context, so the handlers act on events for this
			// session.
			SetHandlers(null, CameraStateEventHandler, PropertyEventHandler, camera);
            liveState = LiveVideoState.Running;
			return true;
		}

        internal override bool CaptureVideoImage(ref System.Drawing.Bitmap videoBmp)
        {
            // Any previous frame is disposed here. The caller always receives either a new bitmap
            // or null.
            if (videoBmp != null) {
				videoBmp.Dispose();
			}
			videoBmp = null;
			bool captured = true;

			Bitmap internalBmp = null;

			// Frames must be fetched on the UI thread. A failure shows up as a null bitmap, while
			// the method still returns true.
			EngineHandler.InvokeIfRequired(() => {
				internalBmp = InternalCaptureVideoImage();
			});

			videoBmp = internalBmp;

			return captured;
        }

		private Bitmap InternalCaptureVideoImage() {

			uint err = 0;
			IntPtr stream = IntPtr.Zero;
			IntPtr image = IntPtr.Zero;
			try {
				// Each step runs only if all earlier steps succeeded. The first error code is kept
				// for the check below.
				if (err == EDSDK.EDS_ERR_OK) {
					err = EDSDK.EdsCreateMemoryStream(0, ref stream);
				}
				if (err == EDSDK.EDS_ERR_OK) {
					err = EDSDK.EdsCreateEvfImageRef(stream, ref image);
				}
				if (err == EDSDK.EDS_ERR_OK) {
					err = EDSDK.EdsDownloadEvfImage(camera, image);
				}

				if (err != EDSDK.EDS_ERR_OK) {	
					// Once the session is gone, live view is stopped, so later frame requests are
					// not retried against a dead session.
					if (err == EDSDK.EDS_ERR_SESSION_NOT_OPEN) {
						// avoid flood of errors
						StopVideo();
					}
					return null;
				}

				var bitmap = GetEvfImage(stream);
				return bitmap;
			}
			catch {
				// object gone for some reason?
			} finally {
				// The image and stream references are always released, on success, failure or
				// exception.
				if (image != IntPtr.Zero) {
					EDSDK.EdsRelease(image);
					image = IntPtr.Zero;
				}
				if (stream != IntPtr.Zero) {
					EDSDK.EdsRelease(stream);
					stream = IntPtr.Zero;
				}
				
			}
			return null;
		}

        internal override bool StopVideo()
        {
			// may need to stop on UI thread
			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return StopVideo(); });
			}

            // The state is set to Stopped even when no camera is connected.
            liveState = LiveVideoState.Stopped;

            if (!IsConnected()) {
                return true;
            }

            if (camera != IntPtr.Zero)
            {
				EDSDK.EdsSetPropertyData(camera, EDSDK.PropID_Evf_OutputDevice, 0, Marshal.SizeOf((uint)0), (uint)0);
            }

            return true;
        }

		internal override bool EnterScanMode(int numImages)
		{
			// shouldn't get hit for canon
			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return EnterScanMode(numImages); });
			}

			m_ImageList.Clear();
			m_PictureList.Clear();

			// open still handle
			var success = PrepareForTakePicture();

			// get current properties to allow UI to change them
			if (success && camera != IntPtr.Zero) {
				// Properties are refreshed after preparation, so the UI shows the camera's current
				// values.
				properties.FillCameraProperties(camera);
			 }
			
			return success;
		}

		internal override bool CaptureImages()
		{
			// shouldn't get hit for canon
			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return CaptureImages(); });
			}

			return captureImageCaptureMode();
		}

		internal override bool CaptureImages(bool color = false) {
			return CaptureImages();
		}

		private bool captureImageCaptureMode()
		{
			if(camera == IntPtr.Zero)
			{
				return false;
			}

			// Stale handles are dropped, so only a picture produced by this shot is picked up.
			m_PictureList.Clear();

			// issue shoot command
			uint err = EDSDK.EdsSendCommand(camera, EDSDK.CameraCommand_TakePicture, 0);
			if (err != EDSDK.EDS_ERR_OK)
			{
				Report.Warning(String.Format(Common.Resources.Errors.Cameras_FailedToCapture, alias));
				return false;
			}

			Stopwatch sw = new Stopwatch();
			sw.Start();

			// Wait until we get a picture
			do
			{
				// DoEvents lets the object event, which was posted to this same UI thread with
				// BeginInvoke, run and fill m_PictureList.
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();

				if (m_PictureList.Count > 0)
					break;

			} while (sw.Elapsed.TotalSeconds < AdvanceEngine.Properties.Settings.Default.Cameras_Canon_TimeoutSeconds);

			if (m_PictureList.Count == 0)
			{
				// A timeout is reported as information only. The method still returns true when no
				// image arrives.
				Report.Info(String.Format(Common.Resources.Errors.Cameras_DidNotReturnImage, alias));
			}
			else
			{
				CameraImageCanon image = new CameraImageCanon();
				// Only the first queued handle is kept as the captured image.
				image.m_ImageHandle = m_PictureList[0];

				m_ImageList.Add(image);
			}

			m_PictureList.Clear();

			return true;
		}

		internal override bool LeaveScanMode()
		{
			// shouldn't get hit on canon
			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke<bool>(() => { return LeaveScanMode(); });
			}

			// Registering again with a zero context, and without an object handler, stops new
			// pictures from being queued.
			return EDSDK.EDS_ERR_OK == SetHandlers(null, CameraStateEventHandler, PropertyEventHandler, IntPtr.Zero);
		}

		internal override List<Image> GetImages()
		{
			if(camera == IntPtr.Zero)
				return null;

			List<Image> images = null;

			// shouldn't get hit on canon
			if (EngineHandler.InvokeRequired) {
				EngineHandler.Invoke(() => { images = GetImages(); });
				return images;
			}

			images = new List<Image>();

			foreach (CameraImageCanon cameraImage in m_ImageList)
			{
				IntPtr image = cameraImage.m_ImageHandle;
				IntPtr memstream = IntPtr.Zero;
				try {
					EDSDK.EdsDirectoryItemInfo friInfo = new EDSDK.EdsDirectoryItemInfo();
					uint err = EDSDK.EdsGetDirectoryItemInfo(image, ref friInfo);
					
					// Download steps run only while every earlier step has succeeded. On any
					// failure the image is skipped, and the finally block still frees its stream
					// and handle.
					if (err == EDSDK.EDS_ERR_OK)
					{
						err = EDSDK.EdsCreateMemoryStream(friInfo.Size, ref memstream);
					}

					if (err == EDSDK.EDS_ERR_OK)
					{
						err = EDSDK.EdsDownload(image, friInfo.Size, memstream);
					}
					
					if (err == EDSDK.EDS_ERR_OK)
					{
						// The camera is told the transfer finished before the stream is decoded.
						err = EDSDK.EdsDownloadComplete(image);
					}

					if (err != EDSDK.EDS_ERR_OK) {
						continue;
					}

					// Get image
					Bitmap bmp = GetEvfImage(memstream);
					images.Add(bmp);
				} finally {
					if (memstream != IntPtr.Zero) {
						EDSDK.EdsRelease(memstream);
					}
					// Delete image
					DeleteImage(cameraImage);
				}
			}

			// The list is cleared because every handle in it has already been released above.
			m_ImageList.Clear();

			return images;
		}


		/// <summary>
		/// DeleteImage
		/// Deletes an unmanaged image object.
		/// </summary>
		/// <param name="a_CameraImage">Image object to delete.</param>
		/// <returns>True if deleted successfully, false otherwise.</returns>
		private bool DeleteImage(CameraImageCanon a_CameraImage)
		{
			IntPtr image = a_CameraImage.m_ImageHandle;
			if(image == IntPtr.Zero)
				return false;

			// The handle is zeroed before it is released, so a second call returns false instead
			// of releasing it twice.
			a_CameraImage.m_ImageHandle = IntPtr.Zero;

			uint err = EDSDK.EdsRelease(image);
			return (err == EDSDK.EDS_ERR_OK);
		}


		static internal List<CameraInformation> GetCameraList() {
			return Util.GetCameraList();
		}

		// Canon EDSDK callbacks
		private uint SetHandlers(EDSDK.EdsObjectEventHandler objectHandler, EDSDK.EdsStateEventHandler stateHandler, EDSDK.EdsPropertyEventHandler propertyHandler, IntPtr context)
		{
			// With no camera, a nonzero code is returned and nothing is registered.
			if (camera == IntPtr.Zero) {
				return 0x82;
			}

			// The delegate is stored before it is handed to the SDK, so it stays referenced for as
			// long as it is registered.
			m_ObjectHandler = objectHandler;
			uint err = EDSDK.EdsSetObjectEventHandler(camera, EDSDK.ObjectEvent_All, m_ObjectHandler, context);
			if (err != EDSDK.EDS_ERR_OK)
			{ 
				return err;
			}

			m_StateHandler = stateHandler;
			err = EDSDK.EdsSetCameraStateEventHandler(camera, EDSDK.StateEvent_All, m_StateHandler, context);
			if (err != EDSDK.EDS_ERR_OK)
			{
				return err;
			}

			m_PropertyHandler = propertyHandler;
			err = EDSDK.EdsSetPropertyEventHandler(camera, EDSDK.PropertyEvent_All, m_PropertyHandler, context);
			return err;
		}

		unsafe private static Bitmap GetEvfImage(IntPtr evfStream)
		{
			IntPtr data;
			uint err = EDSDK.EdsGetPointer(evfStream, out data);

			uint dataSize = 0;
			if (err == EDSDK.EDS_ERR_OK) {
				err = EDSDK.EdsGetLength(evfStream, ref dataSize);
			}

			if (err == EDSDK.EDS_ERR_OK && dataSize > 0)
			{
				Bitmap bmp = null;

				// The SDK's buffer stays valid only until the caller releases the SDK stream, and the
				// bitmap reads its stream for as long as it lives, so it is given a managed copy.
				byte[] bytes = new byte[dataSize];
				System.Runtime.InteropServices.Marshal.Copy(data, bytes, 0, (int)dataSize);
				bmp = new Bitmap(new System.IO.MemoryStream(bytes), true);

				return bmp;
			}
			return null;
		}

		private bool PrepareForTakePicture()
		{
			if (camera == IntPtr.Zero)
			{
				// lazy grab the camera
				IntPtr thisCamera = Util.GetCameraHandle(cameraID, true);
				if (IntPtr.Zero == thisCamera)
				{
					Report.Warning(String.Format(Common.Resources.Errors.Cameras_FailedToOpenCamera, alias));
					return false;
				}

				camera = thisCamera;
			}

			isStillOpen = true;
			// The object handler is registered only here, so picture events are delivered only
			// after preparing to shoot.
			uint err = SetHandlers(ObjectEventHandler, CameraStateEventHandler, PropertyEventHandler, camera);

			// determine storage - must set this to pc (even if we don't download) or hardware erroneously stops taking photos after 400-500
			UInt32 property = 2; // save to host
			// The size argument of 4 is the byte size of the UInt32 value.
			err = EDSDK.EdsSetPropertyData(camera, EDSDK.PropID_SaveTo, 0, 4, property);
			if (err != EDSDK.EDS_ERR_OK)
			{
				return false;
			}

			// Fake we have lots of space (this seems to fix the stupid bug with memory card full!)
			// Supported by Mk3?
			EDSDK.EdsCapacity capacity = new EDSDK.EdsCapacity();
			// The reported capacity is set large, so the camera does not refuse shots because it
			// believes space is low.
			capacity.NumberOfFreeClusters = int.MaxValue;
			capacity.BytesPerSector = 4096; // a fake but normal size
			capacity.Reset = 1;
			EDSDK.EdsSetCapacity(camera, capacity);

			return true;
		}

		#region Events
		/// <summary>
		/// Canon object event handler.
		/// </summary>
		internal uint ObjectEventHandler(uint inEvent, IntPtr inRef, IntPtr inContext)
        {
			// Events whose context is not the current handle are ignored. This covers
			// registrations made with a zero context.
			if (inContext != camera) {
				return EDSDK.EDS_ERR_OK;
			}

			// need to defer to main thread
			if (EngineHandler.InvokeRequired) {
				// The event is re-posted to the UI thread with the same arguments, and the SDK
				// gets an immediate OK.
				EngineHandler.BeginInvoke(() => { ObjectEventHandler(inEvent, inRef, inContext); });
				return EDSDK.EDS_ERR_OK;
			}

			if (inEvent == EDSDK.ObjectEvent_DirItemRequestTransfer
                    || inEvent == EDSDK.ObjectEvent_DirItemCreated)
            {
                // Ownership of the reference moves to m_PictureList. Every other object reference
                // is released here, so it does not leak.
                m_PictureList.Add(inRef);
                // EDSDK will send shutdown command now. Save clock until we download all items.
            }
            else if(inRef != IntPtr.Zero)
            {
                EDSDK.EdsRelease(inRef);
            }

            return EDSDK.EDS_ERR_OK;
        }

		internal uint CameraStateEventHandler(uint inEvent, uint inParameter, IntPtr inContext)
		{
			if (inContext != camera) {
				return EDSDK.EDS_ERR_OK;
			}

			// need to defer to main thread
			if (EngineHandler.InvokeRequired) {
				EngineHandler.BeginInvoke(() => { CameraStateEventHandler(inEvent, inParameter, inContext); });
				return EDSDK.EDS_ERR_OK;
			}

			if (inEvent == EDSDK.StateEvent_Shutdown) {

				using (new Report.Quiet()) {
					Report.Error(String.Format(Common.Resources.Errors.Cameras_UnexpectedDisconnection, alias));
				}

				// camera vanished
				// close our camera
				EDSDK.EdsRelease(camera);
				camera = IntPtr.Zero;

				// The camera handle is already zero at this point, so this call only marks live
				// view as stopped.
				StopVideo();

				return 0xC1;
			}

			return EDSDK.EDS_ERR_OK;
		}
		
		internal uint PropertyEventHandler(uint inEvent, uint inPropertyID, uint inParameter, IntPtr inContext)
		{
			if (inContext != camera) {
				return EDSDK.EDS_ERR_OK;
			}

			// need to defer to main thread
			if (EngineHandler.InvokeRequired) {
				EngineHandler.BeginInvoke(() => { PropertyEventHandler(inEvent, inPropertyID, inParameter, inContext); });
				return EDSDK.EDS_ERR_OK;
			}

			if (camera == IntPtr.Zero || properties == null) {
				return EDSDK.EDS_ERR_OK;
			}

			// Only changes to the aperture and shutter value lists trigger a refresh. Other
			// property events are ignored.
			if (inEvent == EDSDK.PropertyEvent_PropertyDescChanged) {

				if (inPropertyID == EDSDK.PropID_Av || 
					inPropertyID == EDSDK.PropID_Tv)
					{
						handlePropertyDescChangedEvent(inPropertyID);
					}
			}
			  	
			return EDSDK.EDS_ERR_OK;
		}

		private void handlePropertyDescChangedEvent(uint inPropertyID) {
			// The whole property map is reloaded, because the set of valid values has changed.
			properties.FillCameraProperties(camera);
		}
		#endregion
	}
}
