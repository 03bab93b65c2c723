// SB's later members (device list, connect by address, serial, callbacks, capture, file transfer, projector and
// camera read-backs) that ScanboxEngine, Common LicenseTB2 and AdvanceEngine call, over the native half.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SBSDKNet
{
	public partial class SB
	{
		/// <summary>
		/// Static, so it lists the devices of one type without a connected instance.
		/// </summary>
		public static List<SBDeviceInfo> getDeviceList(SBScannerType type) => Module1.getDeviceList(type);

		public unsafe bool connectDevice(string ip) => Module1.connectDevice(sb, ip);

		public bool connectDevice(SBDeviceInfo info) => connectDevice(info.serial);

		public unsafe bool getSerial(ref int serial) => Module1.getSerial(sb, ref serial);

		public unsafe bool getIPAddress(ref string ip) => Module1.getIPAddress(sb, ref ip);

		public unsafe bool setIPAddress(string ip) => Module1.setIPAddress(sb, ip);

		public unsafe bool getFirmwareVersion(ref string version) => Module1.getFirmwareVersion(sb, ref version);

		/// <summary>Null stops delivery; otherwise the native side calls back through unmanagedCallback.</summary>
		public unsafe bool registerCallback(SBCallback callback)
		{
			// Stored before the native call, so callbacks that arrive once registration succeeds
			// already read this handler.
			mManagedCallback = callback;
			return Module1.registerCallback(sb, callback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(mUnmanagedCallback));
		}

		private unsafe void unmanagedCallback(SBSDK.SBCallbackMessage* msg)
		{
			// Copied to a local, so a registerCallback(null) on another thread between the check
			// and the call cannot make it null.
			SBCallback callback = mManagedCallback;
			if (callback == null)
				return;
			SBMessageTypes type = (SBMessageTypes)msg->type;
			// Messages other than ready images are passed on with only their type.
			if (type != SBMessageTypes.RESULT_READY_IMAGE)
			{
				callback(new SBCallbackMessage(this, type));
				return;
			}
			SBImageCallbackMessage imageMsg = new SBImageCallbackMessage(this, type) { images = new List<SBImage>() };
			// Each native image is copied into a managed array of its own size, so the handler
			// keeps valid data after the callback returns; for example, a size of 1024 gets a
			// 1024-byte array.
			for (int i = 0; i < msg->numImages; i++)
			{
				SBSDK.SBImage* src = msg->images + i;
				SBImage image = new SBImage { width = src->width, height = src->height, bpp = src->bpp, camID = src->camID, size = src->size, data = new byte[src->size] };
				Marshal.Copy((IntPtr)src->data, image.data, 0, src->size);
				imageMsg.images.Add(image);
			}
			callback(imageMsg);
		}

		public unsafe bool captureImagePair(bool color, ref string error) => Module1.captureImagePair(sb, color, ref error);

		public unsafe bool captureScanImages(ref string error) => Module1.captureScanImages(sb, ref error);

		public unsafe bool getCameraExposure(ref double min, ref double max, ref double current) => Module1.getCameraExposure(sb, ref min, ref max, ref current);

		/// <summary>
		/// The width and height of the given struct are filled in place.
		/// </summary>
		public unsafe bool getCameraResolution(ref SBResolution res) => Module1.getCameraResolution(sb, ref res.width, ref res.height);

		public unsafe bool getWhiteBalance(ref double red, ref double green, ref double blue) => Module1.getWhiteBalance(sb, ref red, ref green, ref blue);

		public unsafe bool getProjectorResolutionList(ref List<SBResolution> list, bool refresh) => Module1.getProjectorResolutionList(sb, list);

		public unsafe bool getProjectorResolution(ref SBResolution res) => Module1.getProjectorResolution(sb, ref res.width, ref res.height);

		public unsafe bool setProjectorResolution(SBResolution res) => Module1.setProjectorResolution(sb, res.width, res.height);

		public unsafe bool getProjectorPattern(ref int pattern) => Module1.getProjectorPattern(sb, ref pattern);

		public unsafe bool getProjectorDelay(ref int delay) => Module1.getProjectorDelay(sb, ref delay);

		public unsafe bool getNumScanPatterns(ref int color, ref int binary, ref int phase) => Module1.getNumScanPatterns(sb, ref color, ref binary, ref phase);

		/// <summary>
		/// writeCalibration, uploadFile and downloadFile hand the caller's array and byte count
		/// straight to the native side.
		/// </summary>
		public unsafe bool writeCalibration(byte[] data, int size) => Module1.writeCalibration(sb, data, size);

		public unsafe bool uploadFile(string name, int size, byte[] data) => Module1.uploadFile(sb, name, size, data);

		public unsafe bool downloadFile(string name, int size, byte[] data) => Module1.downloadFile(sb, name, size, data);

		public unsafe bool getSavedFileList(ref List<SBFileInfo> list) => Module1.getSavedFileList(sb, list);
	}

	public partial class SBImageCallbackMessage
	{
		/// <summary>
		/// Forwards the device and type to the base constructor; the caller sets the image list, as
		/// unmanagedCallback does.
		/// </summary>
		public SBImageCallbackMessage(SB pDevice, SBMessageTypes type) : base(pDevice, type) { }
	}

	public partial class SBErrorCallbackMessage
	{
		public SBErrorCallbackMessage(SB pDevice, SBMessageTypes type) : base(pDevice, type) { }
	}

	public partial class SBEventCallbackMessage
	{
		public SBEventCallbackMessage(SB pDevice, SBMessageTypes type) : base(pDevice, type) { }
	}
}
