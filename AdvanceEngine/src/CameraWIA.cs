using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using WIA;
using Common;
using Common.Resources;

using _Messages = Common.Resources.Messages;
using _Errors = Common.Resources.Errors;

namespace AdvanceEngine
{
	/// <summary>
	/// Plugin to access Nikons via WIA protocol.
	/// </summary>
	internal partial class CameraWIA : Camera
	{
		#region Camera Interface
		internal const string _makeName = "WIA";

		internal override bool SupportsVideo()
		{
			return false;
		}
		
		// Device Management Info
		internal override string makeName
		{
			get { return _makeName; }
		}

		internal override string serial
		{
			get { return _serial; }
		}

		internal override string model
		{
			get
			{
				try
				{
					if (m_Device != null && m_DeviceManager != null)
					{
						foreach (DeviceInfo device in m_DeviceManager.DeviceInfos)
						{
							if (device.DeviceID == m_Device.DeviceID)
							{
								foreach (WIA.Property prop in device.Properties)
								{
									if (prop.PropertyID == WIA_Property.WIA_DIP_DEV_DESC)
									{
										// The description property is read from the DeviceInfo
										// entry whose DeviceID matches the connected device, not
										// from the device object itself.
										string model = (string)prop.get_Value();
										return model;
									}
								}
							}
						}

					}
				}
				catch { }
				// Falls back to the make name when no device is connected, no matching entry or
				// description exists, or any WIA call throws.
				return makeName;
			}
		}

		// Camera Settings
		internal override Size resolution
		{
			// A size of -1 by -1 reports that the resolution is not known here; the real size
			// comes from the transferred images.
			get { return new Size(-1, -1); }
		}

		internal override bool IsColor()
		{
			// Only Nikon cameras are supported and these are assumed to be color cameras.
			return true;
		}

		// Fixed values, not taken from the cameras.
		internal override float minExposureTime    { get { return   0.125f; } }
		internal override float maxExposureTime    { get { return 30000.0f; } }

		internal override float exposureTime
		{
			get 
			{ 
				// Always a fixed value; it does not reflect the shutter speed actually set on the
				// camera.
				return 85.0f; 
			}

			set { throw new NotSupportedException(); }
		}

		internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
		{
			// Returns false only when no device is connected; otherwise the fixed limits and the
			// fixed current value are reported.
			if (m_Device == null)		
				return false;

			min = minExposureTime;
			max = maxExposureTime;
			current = exposureTime;
			return true;
		}

		internal override List<string> GetValidTextureExposures()
		{
			List<string> exposures = new List<string>();

			// If the camera provides no shutter speed list then
			if (m_UsableShutterSpeedLookup==null || m_UsableShutterSpeedLookup.Count==0)	
			{
				// Offering only auto option.
				exposures.Add(_Messages.UI_Auto);
			}
			else // If a shutter speed list is supported, list uses resource strings for keys --> simply use list as is.
			{
				// The keys are the display strings built in FillCameraProperties, so the UI can
				// hand one back to SetExposure unchanged.
				exposures.AddRange(m_UsableShutterSpeedLookup.Keys);
			}
			return exposures;
		}

		internal override string GetExposure()
		{
			return GetShutterSpeed();
		}
		internal override bool SetExposure(string value)
		{
			return SetShutterSpeed(value);
		}

		// Lookup tables since input and output formats differ between WIA and application.
		internal Dictionary<string, uint> m_UsableApertureLookup = new Dictionary<string, uint>(); // It is assumed that the properties values are not being influenced after connecting to camera.
		internal Dictionary<string, uint> m_UsableShutterSpeedLookup = new Dictionary<string, uint>();
		#endregion

		#region Construction/Destruction
		internal CameraWIA(string id)
			: base(id)
		{
			// Assume structure: %make%::%serial%
			string[] parts = PluginUtils.tokenizeID(id);
			// An ID that does not split into exactly two parts leaves the serial null.
			if (parts.Length==2)
				_serial = parts[1];
		}

		~CameraWIA()
		{
			// The finalizer only drops references and clears the lookup tables.
			Disconnect();
		}
		#endregion

		#region Connection Management
		internal override bool IsConnected()
		{
			return m_Device != null;
		}

		protected readonly string _serial;

		private WIA.Device ConnectToWIADevice(string a_CameraID)
		{
			if (m_DeviceManager == null)
				return null;

			// Loop through DeviceInfos until one has was found that uses the given camera ID.
			foreach (DeviceInfo device in m_DeviceManager.DeviceInfos)
			{
				foreach (WIA.Property prop in device.Properties)
				{
					if (prop.PropertyID == WIA_Property.WIA_DIP_DEV_ID)
					{
						string wia_serial = (string)prop.get_Value();
						// Matches by substring, so the first device whose ID is contained in the
						// camera ID is connected and the rest are not checked.
						if (a_CameraID.Contains(wia_serial))
							return device.Connect();
					}
				}
			}

			return null;
		}

		internal override bool Disconnect()
		{

			// Dropping the device makes IsConnected false, so GetAperture and GetShutterSpeed
			// return null afterwards.
			m_Device = null;
			m_DeviceManager = null;

			// Clear information dependent on the device.
			m_Aperture = null;
			m_ShutterSpeed = null;

			// The lookup tables must be emptied because FillCameraProperties uses Add, which
			// throws on a duplicate key if filled again.
			m_UsableApertureLookup.Clear();
			m_UsableShutterSpeedLookup.Clear();

			return true;
		}
		#endregion

		#region Camera Control
		internal override bool AreSettingsEqual(Camera _camera)
		{
			CameraWIA source = _camera as CameraWIA;
			if (source == null)
				return false;
			
			// Compares display strings from the reverse lookup; two unconnected cameras both give
			// null and count as equal.
			if (GetAperture() != source.GetAperture())
				return false;
			
			if (GetShutterSpeed() != source.GetShutterSpeed())
				return false;

			return true;
		}
		
		internal override bool CopySettingsTo(Camera _camera)
		{
			CameraWIA dest = _camera as CameraWIA;
			if (dest == null)
				return false;
			
			bool bOk = true;
			
			// Both setters run even if the first fails, and the result is false if either one
			// failed.
			bOk &= dest.SetAperture(GetAperture());
			bOk &= dest.SetShutterSpeed(GetShutterSpeed());

			return bOk;
		}

		internal override bool EnterScanMode(int numImages)
		{
			if (!IsConnected())
				return false;

			// Drops any images still queued from an earlier scan; they are not deleted from the
			// camera.
			m_ImageList.Clear();
			
			return true;
		}

		internal override bool CaptureImages()
		{
			// All WIA calls are marshalled onto the engine thread, which then runs this same
			// method.
			if (Common.EngineHandler.InvokeRequired)
				return Common.EngineHandler.Invoke<bool>(() => CaptureImages());

			// Cleared first so a failed StartCapture leaves no stale image for CompleteCapture.
			m_current_image = null;

			if (!StartCapture())
				return false;

			return CompleteCapture();

		}
		// Calibration (ignore color parameter).
		internal override bool CaptureImages(bool color = false)
		{
			return CaptureImages();
		}

		/// <summary>
		/// Starts a image capture and instead of waiting registers for an event.
		/// </summary>
		/// <remarks>
		/// See http://msdn.microsoft.com/en-us/library/ms630955.aspx
		/// WIA can raise the WIA_ERROR_PAPER_JAM error if there are no images in the memory. This one is ignored, but every other will be reported.
		/// </remarks>
		/// <returns>True if the capture was started. Always false on errors.</returns>
		internal bool StartCapture()
		{
			try
			{
				m_waitingForImage = false;

				CameraImageWIA result = new CameraImageWIA();
				// ExecuteCommand may return the new item directly or null, in which case the item
				// arrives later through DeviceManager_OnEvent.
				result.m_WIAItem = m_Device.ExecuteCommand(CommandID.wiaCommandTakePicture);
				m_current_image = result;

				// If no item was returned, wait for the event that signals the new image.
				if (result.m_WIAItem == null)
				{
					m_waitingForImage = true;
					// The event is reset only when waiting, so CompleteCapture blocks until the
					// device event sets it again.
					eventHandle.Reset();
				}

			}
			catch (Exception e)
			{
				// COMException indicates probably that no image is available.
				if (e is COMException)
				{
					// Report warning about this to the user because usually it happens if the camera is unable to store 
					// pictures because there is no memory left.
					using(new Report.Quiet())
						Report.Error(string.Format(_Errors.Cameras_WIA_CaptureFailCheckMemory, alias));
				}
					
				// Any exception fails the capture; only a COMException is reported to the user.
				return false;
			}

			return true;
		}

		internal bool CompleteCapture()
		{
			// Report if the capturing did not complete after a while.
			if (m_waitingForImage && !eventHandle.WaitOne(10000, false))
			{
				using(new Report.Quiet())
					Report.Error(string.Format(_Errors.Cameras_WIA_CaptureTimeout, alias));

				// Set again so a later CompleteCapture does not block on an event left reset by
				// this timed-out capture.
				eventHandle.Set();
				return false;
			}
			else if (!m_waitingForImage)
			{
				// Assume that a new item was created. This line only works if the images are read from here.
				m_current_image.m_WIAItem = m_Device.Items[m_Device.Items.Count];
				// When the wait timed out or was never needed, only the non-waiting branch queues
				// the image; a late image is not queued.
				m_ImageList.Add(m_current_image);
			}

			return true;
		}

		internal override bool LeaveScanMode()
		{
			return true;
		}
		
		internal override bool CaptureVideoImage(ref Bitmap bmp)
		{
			// WIA cameras don't support video feed - not sure if they are still applicable after the instant review feature...
			return false;
		}

		internal override List<Image> GetImages()
		{
			if (Common.EngineHandler.InvokeRequired)
			{
				List<Image> images = new List<Image>();
				// The result is copied out of the lambda because the generic Invoke is not used
				// here.
				Common.EngineHandler.Invoke(() => { images = GetImages(); });
				return images;
			}

			List<Image> returnedImageList = new List<Image>();

			// loop through the returned images
			for (int i = 0; i < m_ImageList.Count; ++i)
			{
				// Transfer the image from the camera
				ImageFile imageFile = (ImageFile)m_ImageList[i].m_WIAItem.Transfer(FormatID.wiaFormatJPEG);

				// Convert the picture to a bitmap
				Bitmap bitmap = (Bitmap)ConvertImageFileToImage(imageFile);
				// Mark resolution as standard screen, since the WIA images are not otherwise tagged.
				// This indicates a consistent rendering size to the consumer (always independent size) - the effective size might be altered via custom scaling.
				// --> Settings are all in mm, width and height fixed on the the metrics given by a resolution of 96 instead of 24/72...
				bitmap.SetResolution(96, 96);

				returnedImageList.Add(bitmap);
				// Each picture is removed from the camera right after download so the camera
				// memory does not fill during a scan.
				DeleteImage(m_ImageList[i]);
			}

			// Clear after requesting.
			m_ImageList.Clear();

			return returnedImageList;
		}

		internal bool DeleteImage(CameraImageWIA a_CameraImage)
		{
			CameraImageWIA image = a_CameraImage;
			
			if (image.m_WIAItem == null)
				return false;

			// Find Image in camera
			int index = 0;
			foreach (Item item in m_Device.Items)
			{
				// Incremented before the comparison because WIA item indices start at 1.
				index++;
				if (image.m_WIAItem.ItemID == item.ItemID)
				{
					m_Device.Items.Remove(index);
					break;				
				}
			}

			image.m_WIAItem = null;
			// Always returns false, even when the item was found and removed.
			return false;
		}
		#endregion

		#region Device Control
		// Aperture
		internal bool SupportsAperture()
		{
			return m_UsableApertureLookup != null && m_UsableApertureLookup.Count > 0;
		}

		internal string GetAperture()
		{
			if (!IsConnected())
				return null;

			// Reverse lookup-
			if (m_Aperture != null)
			{
				Dictionary<string, uint> table = m_UsableApertureLookup;
				object currentValue = m_Aperture.get_Value ();
				// The property value is boxed as Int32 while the table stores uint, so the
				// comparison below widens both sides.
				int prop = (Int32)currentValue; // strong type problem
				foreach (string key in table.Keys)
				{
					// Returns the first key whose value matches; null when the current value is
					// not in the table.
					if (table[key] == prop)
					{
						return key;
					}
				}
			}

			return null;
		}

		// Shutter Time
		internal bool SupportsShutterSpeed()
		{
			return m_UsableShutterSpeedLookup != null && m_UsableShutterSpeedLookup.Count > 0;
		}

		internal string GetShutterSpeed()
		{
			if (!IsConnected())
				return null;

			// Reverse lookup.
			if (m_ShutterSpeed != null)
			{
				Dictionary<string, uint> table = m_UsableShutterSpeedLookup;
				object currentValue = m_ShutterSpeed.get_Value ();
				int prop = (Int32)currentValue; // strong type problem
				foreach (string key in table.Keys)
				{
					if (table[key] == prop)
					{
						return key;
					}
				}
			}

			return null;
		}
		#endregion

		#region Private
		private readonly List<CameraImageWIA> m_ImageList = new List<CameraImageWIA>();
		private CameraImageWIA m_current_image = null;
		// captures are asynchronous - setup event
		private readonly ManualResetEvent eventHandle = new ManualResetEvent(true);
		private bool m_waitingForImage = false;

		// WIA objects that manage the device
		internal WIA.DeviceManagerClass m_DeviceManager;
		internal WIA.Device m_Device;

		// WIA related properties
		internal WIA.Property m_Aperture;
		internal WIA.Property m_ShutterSpeed;

		internal class CameraImageWIA
		{
			internal Item m_WIAItem;
		}

		#region WIA Property constants
		/// <summary>
		/// Inner class holding constants that are used to identify wia properties.
		/// </summary>
		/// <remarks>
		/// See http://msdn.microsoft.com/en-us/library/ms633568.aspx and http://msdn.microsoft.com/en-us/library/ms630827.aspx#properties
		/// </remarks>
		internal class WIA_Property
		{
			// General data
			internal const int WIA_DIP_DEV_ID = 2;
			internal const int WIA_DIP_VEND_DESC = 3;
			internal const int WIA_DIP_DEV_DESC = 4;
			internal const int WIA_DIP_DEV_TYPE = 5;
			internal const int WIA_DIP_PORT_NAME = 6;
			internal const int WIA_DIP_DEV_NAME = 7;
			internal const int WIA_DIP_SERVER_NAME = 8;
			internal const int WIA_DIP_REMOTE_DEV_ID = 9;
			internal const int WIA_DIP_UI_CLSID = 10;
			internal const int WIA_DIP_HW_CONFIG = 11;
			internal const int WIA_DIP_BAUDRATE = 12;
			internal const int WIA_DIP_STI_GEN_CAPABILITIES = 13;
			internal const int WIA_DIP_WIA_VERSION = 14;
			internal const int WIA_DIP_DRIVER_VERSION = 15;
			internal const int WIA_DIP_PNP_ID = 16;
			internal const int WIA_DIP_STI_DRIVER_VERSION = 17;

			// Device properties.
			internal const int WIA_DPA_FIRMWARE_VERSION = 1026;
			internal const int WIA_DPA_CONNECT_STATUS = 1027;
			internal const int WIA_DPA_DEVICE_TIME = 1028;

			// Possible camera properties
			internal const int WIA_DPC_PICTURES_TAKEN = 2050;
			internal const int WIA_DPC_PICTURES_REMAINING = 2051;
			internal const int WIA_DPC_EXPOSURE_MODE = 2052;
			internal const int WIA_DPC_EXPOSURE_COMP = 2053;
			internal const int WIA_DPC_EXPOSURE_TIME = 2054;
			internal const int WIA_DPC_FNUMBER = 2055;
			internal const int WIA_DPC_FLASH_MODE = 2056;
			internal const int WIA_DPC_FOCUS_MODE = 2057;
			internal const int WIA_DPC_FOCUS_MANUAL_DIST = 2058;
			internal const int WIA_DPC_ZOOM_POSITION = 2059;
			internal const int WIA_DPC_PAN_POSITION = 2060;
			internal const int WIA_DPC_TILT_POSITION = 2061;
			internal const int WIA_DPC_TIMER_MODE = 2062;
			internal const int WIA_DPC_TIMER_VALUE = 2063;
			internal const int WIA_DPC_POWER_MODE = 2064;
			internal const int WIA_DPC_BATTERY_STATUS = 2065;
			internal const int WIA_DPC_THUMB_WIDTH = 2066;
			internal const int WIA_DPC_THUMB_HEIGHT = 2067;
			internal const int WIA_DPC_PICT_WIDTH = 2068;
			internal const int WIA_DPC_PICT_HEIGHT = 2069;
			internal const int WIA_DPC_DIMENSION = 2070;
			internal const int WIA_DPC_COMPRESSION_SETTING = 2071;
			internal const int WIA_DPC_FOCUS_METERING = 2072;
			internal const int WIA_DPC_TIMELAPSE_INTERVAL = 2073;
			internal const int WIA_DPC_TIMELAPSE_NUMBER = 2074;
			internal const int WIA_DPC_BURST_INTERVAL = 2075;
			internal const int WIA_DPC_BURST_NUMBER = 2076;
			internal const int WIA_DPC_EFFECT_MODE = 2077;
			internal const int WIA_DPC_DIGITAL_ZOOM = 2078;
			internal const int WIA_DPC_SHARPNESS = 2079;
			internal const int WIA_DPC_CONTRAST = 2080;
			internal const int WIA_DPC_CAPTURE_MODE = 2081;
			internal const int WIA_DPC_CAPTURE_DELAY = 2082;
			internal const int WIA_DPC_EXPOSURE_INDEX = 2083;
			internal const int WIA_DPC_EXPOSURE_METERING_MODE = 2084;
			internal const int WIA_DPC_FOCUS_METERING_MODE = 2085;
			internal const int WIA_DPC_FOCUS_DISTANCE = 2086;
			internal const int WIA_DPC_FOCAL_LENGTH = 2087;
			internal const int WIA_DPC_RGB_GAIN = 2088;
			internal const int WIA_DPC_WHITE_BALANCE = 2089;
			internal const int WIA_DPC_UPLOAD_URL = 2090;
			internal const int WIA_DPC_ARTIST = 2091;
			internal const int WIA_DPC_COPYRIGHT_INFO = 2092;
		}
		
		/// <summary>
		/// Inner class holding constants for white balance setting.
		/// </summary>
		/// <remarks>
		/// See http://msdn.microsoft.com/en-us/library/ms630824.aspx
		/// </remarks>
		internal class WIA_WhiteBalance
		{
			internal const int WHITEBALANCE_MANUAL = 0x00000001;
			internal const int WHITEBALANCE_AUTO = 0x00000002;
			internal const int WHITEBALANCE_ONEPUSH_AUTO = 0x00000003;
			internal const int WHITEBALANCE_DAYLIGHT = 0x00000004;
			internal const int WHITEBALANCE_FLORESCENT = 0x00000005;
			internal const int WHITEBALANCE_TUNGSTEN = 0x00000006;
			internal const int WHITEBALANCE_FLASH = 0x00000007;
		}
		
		/// <summary>
		/// Inner class holding focus mode constants.
		/// </summary>
		/// <remarks>
		/// See http://msdn.microsoft.com/en-us/library/ms630828.aspx
		/// </remarks>
		internal class WIA_FocusMode
		{
			internal const int FOCUSMODE_MANUAL = 0x00000001;
			internal const int FOCUSMODE_AUTO = 0x00000002;
			internal const int FOCUSMODE_MACROAUTO = 0x00000003;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630832.aspx
		/// </summary>
		internal class WIA_ExposureMeteringMode
		{
			internal const int EXPOSUREMETERING_AVERAGE = 0x00000001;
			internal const int EXPOSUREMETERING_CENTERWEIGHT = 0x00000002;
			internal const int EXPOSUREMETERING_MULTISPOT = 0x00000003;
			internal const int EXPOSUREMETERING_CENTERSPOT = 0x00000004;
		}

		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630835.aspx
		/// </summary>
		internal class WIA_FlashMode
		{
			internal const int FLASHMODE_AUTO = 0x00000001;
			internal const int FLASHMODE_OFF = 0x00000002;
			internal const int FLASHMODE_FILL = 0x00000003;
			internal const int FLASHMODE_REDEYE_AUTO = 0x00000004;
			internal const int FLASHMODE_REDEYE_FILL = 0x00000005;
			internal const int FLASHMODE_EXTERNALSYNC = 0x00000006;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630837.aspx
		/// </summary>
		internal class WIA_ExposureMode
		{
			internal const int EXPOSUREMODE_MANUAL = 0x00000001;
			internal const int EXPOSUREMODE_AUTO = 0x00000002;
			internal const int EXPOSUREMODE_APERTURE_PRIORITY = 0x00000003;
			internal const int EXPOSUREMODE_SHUTTER_PRIORITY = 0x00000004;
			internal const int EXPOSUREMODE_PROGRAM_CREATIVE = 0x00000005;
			internal const int EXPOSUREMODE_PROGRAM_ACTION = 0x00000006;
			internal const int EXPOSUREMODE_PORTRAIT = 0x00000007;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630842.aspx
		/// </summary>
		internal class WIA_CaptureMode
		{
			internal const int CAPTUREMODE_NORMAL = 0x00000001;
			internal const int CAPTUREMODE_BURST = 0x00000002;
			internal const int CAPTUREMODE_TIMELAPSE = 0x00000003;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630848.aspx
		/// </summary>
		internal class WIA_EffectMode
		{
			internal const int EFFECTMODE_STANDARD = 0x00000001;
			internal const int EFFECTMODE_BW = 0x00000002;
			internal const int EFFECTMODE_SEPIA = 0x00000003;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630871.aspx
		/// </summary>
		internal class WIA_FocusMeteringMode
		{
			internal const int FOCUSMETERING_CENTERSPOT = 0x00000001;
			internal const int FOCUSMETERING_MULTISPOT = 0x00000002;
		}
		
		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/ms630849.aspx
		/// </summary>
		internal class WIA_PowerMode
		{
			internal const int POWERMODE_LINE = 1;
			internal const int POWERMODE_BATTERY = 2;
		}
		#endregion

		[Localizable(false)]
		private void FillCameraProperties()
		{
			// Generate two tables iterating through all possibly supported values and marking the items that are actually supported.
			// Lookup storage:
			// - key: string that describes the available shutter speed/aperture in a way that the human can easily understand. Should be float/range.
			// - value: integer - direct WIA property value.
			// It is assumed that the supported range aren't changed over time (for now at least) --> 1:1 model between property value and description.
			// Since this is used as a look-up table for both sides (driver and UI), inversing is allowed once.
			if (m_Aperture != null && m_Aperture.SubType == WiaSubType.ListSubType)
			{
				foreach(int entry in m_Aperture.SubTypeValues)
				{
					// Convert to string in base 10 with only needed accuracy. Special cases are 56.5/57.2 which needs 3 digits.
					string desc = ((float)entry/100f).ToString();

					// Add value and description to look-up table.
					m_UsableApertureLookup.Add(desc, (uint)entry);
				}
			}
			
			if (m_ShutterSpeed != null && m_ShutterSpeed.SubType == WiaSubType.ListSubType)
			{
				foreach(int entry in m_ShutterSpeed.SubTypeValues)
				{
					// Skip invalid (negative) exposures.
					if (entry < 0)
						continue;

					// Entries are in units of 1/10000 s, e.g. 10000 is 1 s.
					float dblExposure = entry/10000f;
					string sTime = null;

					// Writing value straight if longer, otherwise use fraction:
					if (entry >= 10000)
						sTime = (entry/10000f).ToString();
					else if (entry >= 4000)	// Exact 1/4 will be displayed as 1/3 otherwise.
						sTime = string.Format("1/{0:0.0}", 1.0f/dblExposure);
					else
						sTime = string.Format("1/{0:0}", 1.0f/dblExposure);
					sTime += _Messages.Unit_Second;
	
					// Add value and description to look-up table.
                    m_UsableShutterSpeedLookup.Add(sTime, (uint)entry);
				}
			}
			

		}

		protected void DeviceManager_OnEvent(string EventID, string DeviceID, string ItemID)
		{
			// The captured image is available now.
			m_waitingForImage = false;
			// Fires for any event on any device, not just the capture that is waiting.
			eventHandle.Set();
		}

		protected static List<CameraInformation> GetCameraList(string makeName)
		{
			List<CameraInformation> cameraList = new List<CameraInformation>();
			WIA.DeviceManagerClass deviceManager = new WIA.DeviceManagerClass();

			foreach (DeviceInfo device in deviceManager.DeviceInfos)
			{
				CameraInformation info = new CameraInformation();
				string description = string.Empty;
				string vendor = string.Empty;
				string deviceID = string.Empty;

				foreach (WIA.Property prop in device.Properties)
				{
					switch (prop.PropertyID)
					{
						case WIA_Property.WIA_DIP_DEV_ID:
							deviceID = (string)prop.get_Value();
							break;
						case WIA_Property.WIA_DIP_VEND_DESC:
							vendor = (string)prop.get_Value();
							break;
						case WIA_Property.WIA_DIP_DEV_DESC:
							description = (string)prop.get_Value();
							break;
					}
				}

				// A device is listed only when its vendor text contains the make name, compared
				// case-sensitively.
				if (vendor.Contains(makeName))
				{
					// The ID has the form make::deviceID, the form the constructor splits to get
					// the serial.
					string id = string.Format("{0}::{1}", makeName, deviceID);
					info.description = vendor + " " + description;
					info.serial = deviceID;
					info.id = id;
					info.status = CameraInformation.Status.FREE;

					// Mark the camera as busy if a scanner already uses it.
					foreach (PluggableScannerBase.Scanner scanner in PluggableScannerBase.ScannerManager.scannerList)
					{
						foreach (string cameraName in scanner.GetCameraNames())
						{
							if (id == cameraName)
							{
								info.status = CameraInformation.Status.BUSY;
								break;
							}
						}

						// Once one scanner claims the camera the outer loop stops.
						if (info.status == CameraInformation.Status.BUSY)
							break;
					}

					cameraList.Add(info);
				}
			}

			return cameraList;
		}

		private Image ConvertImageFileToImage(ImageFile imageFile)
		{
			byte[] imageData = (byte[])imageFile.FileData.get_BinaryData();
			// The stream is left open because a GDI+ image needs its source stream for as long as
			// the image lives.
			return Image.FromStream(new MemoryStream(imageData));
		}
		#endregion

	}

	/// <summary>
	/// Plugin to access Nikons via WIA.
	/// </summary>
	internal class CameraNikon : CameraWIA
	{
		internal const string _makeName = "Nikon";
		
		// Device Management Info
		internal override string makeName
		{
			get { return _makeName; }
		}
		
		internal CameraNikon(string id)
			: base(id)
		{
			
		}

		#region Device Management
		internal static List<CameraInformation> GetCameraList()
		{
			return GetCameraList(_makeName);
		}
		#endregion

	}
}
