// Stand-in for the native half of SBSDKNet (the mixed-mode module's globals, Module1) and so for the scanner device
// behind it. It presents one networked device on this machine (serial 10001 at 127.0.0.1), listed under the scanner
// type it is asked for and GigE, which connects, keeps the settings and files it is given and hands back blank images and data of its
// sizes. It carries a stored calibration record (the calibration file that SBScanner reads from it on connect, naming
// the device and its camera size) until another is written. It computes nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SBSDKNet
{
	internal static unsafe class Module1
	{
		/// <summary>The one device and what it keeps.</summary>
		private class Device
		{
			public int serial = 10001;
			public string ip = "127.0.0.1", firmware = "4.3.0";
			public SBScannerType type = SBScannerType.BlueIndiDrone70 | SBScannerType.GigE;
			public bool color, multichannel, handheldAvailable = true, handheldEnable, fullTexture, flicker;
			public double exposure = 10, minExposure = 1, maxExposure = 100, gain, brightness = 1, red = 1, green = 1, blue = 1;
			public double zNear, zFar, scaleX = 1, scaleY = 1, scaleZ = 1;
			public int pattern, projectorColor, delay, fps, camWidth = 640, camHeight = 480, projWidth = 1280, projHeight = 800;
			public int numColor = 1, numBinary = 7, numPhase = 6;
			public byte[] calibration = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>\n<calibration serial=\"10001\" imageWidth=\"640\" imageHeight=\"480\"/>\n");
			public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
			public readonly HashSet<SBSDK.SBScannerEventTypes> events = new HashSet<SBSDK.SBScannerEventTypes>();
		}

		/// <summary>The state of one native SB object: its connection and callback.</summary>
		private class Conn
		{
			public bool connected;
			public IntPtr callback;
		}

		private static readonly Device dev = new Device();

		private static Conn ConnOf(SBSDK.SB* sb) => (Conn)GCHandle.FromIntPtr(sb->state).Target;

		private static bool Connected(SBSDK.SB* sb) => ConnOf(sb).connected;

		private static bool Connect(SBSDK.SB* sb, bool found) => ConnOf(sb).connected = found;

		public static void* @new(ulong size) => (void*)Marshal.AllocHGlobal((IntPtr)(long)size);

		public static void* newArray(ulong size) => @new(size);

		public static void delete(void* p) => Marshal.FreeHGlobal((IntPtr)p);

		public static SBSDK.SB* SB(SBSDK.SB* sb)
		{
			sb->state = GCHandle.ToIntPtr(GCHandle.Alloc(new Conn()));
			return sb;
		}

		public static void destroySB(SBSDK.SB* sb)
		{
			if (sb->state != IntPtr.Zero)
				GCHandle.FromIntPtr(sb->state).Free();
			sb->state = IntPtr.Zero;
		}

		public static bool startLocalSystem() => true;

		public static bool terminateLocalSystem() => true;

		/// <summary>
		/// Whatever type is asked for, the stub rewrites the one device's type to that type plus
		/// GigE and lists that device under it, so getScannerModel and getScannerType then report
		/// whatever type was asked for last; a real scanner's type does not change with the query.
		/// </summary>
		public static List<SBDeviceInfo> getDeviceList(SBScannerType type)
		{
			dev.type = type | SBScannerType.GigE;
			return new List<SBDeviceInfo> { new SBDeviceInfo { serial = dev.serial, ip = dev.ip, type = dev.type } };
		}

		public static bool connectDevice(SBSDK.SB* sb, int serial) => Connect(sb, serial == dev.serial);

		public static bool connectDevice(SBSDK.SB* sb, string ip) => Connect(sb, ip == dev.ip);

		public static bool disconnect(SBSDK.SB* sb) => !Connect(sb, false);

		public static bool isConnected(SBSDK.SB* sb) => Connected(sb);

		public static int getStatus(SBSDK.SB* sb) => (int)(Connected(sb) ? SBDeviceStatus.OK : SBDeviceStatus.DISCONNECTED);

		public static int reInit(SBSDK.SB* sb) => getStatus(sb);

		public static bool getSerial(SBSDK.SB* sb, ref int serial)
		{
			if (Connected(sb))
				serial = dev.serial;
			return Connected(sb);
		}

		public static bool getIPAddress(SBSDK.SB* sb, ref string ip)
		{
			if (Connected(sb))
				ip = dev.ip;
			return Connected(sb);
		}

		/// <summary>The device takes a new address of IPv4 form and keeps it.</summary>
		public static bool setIPAddress(SBSDK.SB* sb, string ip) => Connected(sb) && System.Net.IPAddress.TryParse(ip ?? "", out var a) && a.GetAddressBytes().Length == 4 && Set(ref dev.ip, ip);

		public static bool getFirmwareVersion(SBSDK.SB* sb, ref string version)
		{
			if (Connected(sb))
				version = dev.firmware;
			return Connected(sb);
		}

		public static int getScannerModel(SBSDK.SB* sb) => (int)((dev.type & SBScannerType.TRIGGERBOX) != 0 ? SBScannerModel.SB_SCANNER_TESTBOX_2 : SBScannerModel.Carbon);

		public static int getScannerType(SBSDK.SB* sb) => (int)dev.type;

		public static bool isColor(SBSDK.SB* sb) => dev.color;

		public static int getHHTextureFormat(SBSDK.SB* sb) => (int)SBPixelFormat.PIXELFORMAT_MONO8;

		public static bool setCameraExposure(SBSDK.SB* sb, double v) => Connected(sb) && Set(ref dev.exposure, Math.Max(dev.minExposure, Math.Min(dev.maxExposure, v)));

		public static bool getCameraExposure(SBSDK.SB* sb, ref double min, ref double max, ref double cur)
		{
			min = dev.minExposure;
			max = dev.maxExposure;
			cur = dev.exposure;
			return Connected(sb);
		}

		public static bool autoExposure(SBSDK.SB* sb, int xMin, int yMin, int xMax, int yMax, double minExposure, double maxExposure, int numSteps, bool autoProjectorBrightness) => Connected(sb);

		public static bool autoExposureCompactC(SBSDK.SB* sb) => Connected(sb);

		public static bool setCameraGain(SBSDK.SB* sb, double v) => Connected(sb) && Set(ref dev.gain, v);

		public static bool setWhiteBalance(SBSDK.SB* sb, double r, double g, double b) => Connected(sb) && Set(ref dev.red, r) && Set(ref dev.green, g) && Set(ref dev.blue, b);

		public static bool getWhiteBalance(SBSDK.SB* sb, ref double r, ref double g, ref double b)
		{
			r = dev.red;
			g = dev.green;
			b = dev.blue;
			return Connected(sb);
		}

		public static bool autoWhiteBalance(SBSDK.SB* sb) => Connected(sb);

		public static bool getCameraResolution(SBSDK.SB* sb, ref int w, ref int h)
		{
			w = dev.camWidth;
			h = dev.camHeight;
			return Connected(sb);
		}

		public static bool setProjectorDelay(SBSDK.SB* sb, int v) => Connected(sb) && Set(ref dev.delay, v);

		public static bool getProjectorDelay(SBSDK.SB* sb, ref int v) => Connected(sb) && Set(ref v, dev.delay);

		public static bool setProjectorBrightness(SBSDK.SB* sb, double v) => Connected(sb) && Set(ref dev.brightness, v);

		public static bool setProjectorPattern(SBSDK.SB* sb, int v) => Connected(sb) && Set(ref dev.pattern, v);

		public static bool getProjectorPattern(SBSDK.SB* sb, ref int v) => Connected(sb) && Set(ref v, dev.pattern);

		public static bool setProjectorColor(SBSDK.SB* sb, int v) => Connected(sb) && Set(ref dev.projectorColor, v);

		public static bool getIsProjectorMultichannel(SBSDK.SB* sb) => dev.multichannel;

		public static bool getProjectorResolutionList(SBSDK.SB* sb, List<SBResolution> list)
		{
			int[] sizes = { 1024, 768, 1280, 720, 1280, 800, 1920, 1080 };
			for (int i = 0; i < sizes.Length; i += 2)
				list.Add(new SBResolution { width = sizes[i], height = sizes[i + 1] });
			return Connected(sb);
		}

		public static bool getProjectorResolution(SBSDK.SB* sb, ref int w, ref int h)
		{
			w = dev.projWidth;
			h = dev.projHeight;
			return Connected(sb);
		}

		public static bool setProjectorResolution(SBSDK.SB* sb, int w, int h) => Connected(sb) && Set(ref dev.projWidth, w) && Set(ref dev.projHeight, h);

		public static bool getNumScanPatterns(SBSDK.SB* sb, ref int color, ref int binary, ref int phase)
		{
			color = dev.numColor;
			binary = dev.numBinary;
			phase = dev.numPhase;
			return Connected(sb);
		}

		public static bool enableScannerEvent(SBSDK.SB* sb, SBSDK.SBScannerEventTypes e, bool enable) => Connected(sb) && (enable ? dev.events.Add(e) | true : dev.events.Remove(e) | true);

		public static bool registerCallback(SBSDK.SB* sb, IntPtr fn)
		{
			ConnOf(sb).callback = fn;
			return true;
		}

		/// <summary>Captures blank images, <paramref name="perCamera"/> for each of the two cameras, and hands them to the callback.</summary>
		private static bool Capture(SBSDK.SB* sb, int perCamera, int bpp, ref string err)
		{
			if (!Connected(sb))
			{
				err = "Not connected";
				return false;
			}
			int n = perCamera * 2, size = dev.camWidth * dev.camHeight * (bpp / 8);
			SBSDK.SBImage* images = (SBSDK.SBImage*)Marshal.AllocHGlobal(sizeof(SBSDK.SBImage) * n);
			byte* data = (byte*)Marshal.AllocHGlobal(size);
			Marshal.Copy(new byte[size], 0, (IntPtr)data, size);
			for (int i = 0; i < n; i++)
				images[i] = new SBSDK.SBImage { width = dev.camWidth, height = dev.camHeight, bpp = bpp, camID = i / perCamera, size = size, data = data };
			SBSDK.SBCallbackMessage msg = new SBSDK.SBCallbackMessage { type = (int)SBMessageTypes.RESULT_READY_IMAGE, numImages = n, images = images };
			try
			{
				if (ConnOf(sb).callback != IntPtr.Zero)
					((delegate* unmanaged[Cdecl]<SBSDK.SBCallbackMessage*, void>)ConnOf(sb).callback)(&msg);
			}
			finally
			{
				Marshal.FreeHGlobal((IntPtr)data);
				Marshal.FreeHGlobal((IntPtr)images);
			}
			return true;
		}

		public static bool captureImagePair(SBSDK.SB* sb, bool color, ref string err) => Capture(sb, 1, color ? 24 : 8, ref err);

		public static bool captureScanImages(SBSDK.SB* sb, ref string err) => Capture(sb, dev.numBinary + dev.numPhase + 2, 8, ref err);

		public static int getCalibrationSize(SBSDK.SB* sb) => dev.calibration.Length;

		public static bool readCalibration(SBSDK.SB* sb, byte* p, int size)
		{
			if (!Connected(sb) || size > dev.calibration.Length)
				return false;
			Marshal.Copy(dev.calibration, 0, (IntPtr)p, size);
			return true;
		}

		public static bool writeCalibration(SBSDK.SB* sb, byte[] data, int size) => Connected(sb) && (dev.calibration = Take(data, size)) != null;

		public static bool refreshLocalCalibration(SBSDK.SB* sb) => Connected(sb);

		public static bool uploadFile(SBSDK.SB* sb, string name, int size, byte[] data) => Connected(sb) && (dev.files[name] = Take(data, size)) != null;

		public static bool downloadFile(SBSDK.SB* sb, string name, int size, byte[] data)
		{
			if (!Connected(sb) || !dev.files.TryGetValue(name, out byte[] file))
				return false;
			Array.Copy(file, data, Math.Min(size, file.Length));
			return true;
		}

		public static bool getSavedFileList(SBSDK.SB* sb, List<SBFileInfo> list)
		{
			foreach (var f in dev.files)
				list.Add(new SBFileInfo { name = f.Key, size = f.Value.Length });
			return Connected(sb);
		}

		public static bool pauseScanStream(SBSDK.SB* sb) => Connected(sb);

		public static bool resumeScanStream(SBSDK.SB* sb) => Connected(sb);

		public static bool stopScanStream(SBSDK.SB* sb) => Connected(sb);

		public static bool isSupportScanStream(SBSDK.SB* sb) => false;

		public static bool setScanStreamFPS(SBSDK.SB* sb, int v) => Connected(sb) && Set(ref dev.fps, v);

		public static bool setZFilter(SBSDK.SB* sb, double zNear, double zFar) => Connected(sb) && Set(ref dev.zNear, zNear) && Set(ref dev.zFar, zFar);

		public static bool setScaleFactor(SBSDK.SB* sb, double x, double y, double z) => Connected(sb) && Set(ref dev.scaleX, x) && Set(ref dev.scaleY, y) && Set(ref dev.scaleZ, z);

		public static bool getHandheldFeatureAvailable(SBSDK.SB* sb) => dev.handheldAvailable;

		public static bool getHandheldFeatureEnable(SBSDK.SB* sb) => dev.handheldEnable;

		public static bool setHandheldFeatureEnable(SBSDK.SB* sb, bool v) => Connected(sb) && dev.handheldAvailable && Set(ref dev.handheldEnable, v);

		public static bool setHandheldFullTextureMode(SBSDK.SB* sb, bool v) => Connected(sb) && Set(ref dev.fullTexture, v);

		public static bool enableFlickerReduction(SBSDK.SB* sb, bool v) => Connected(sb) && Set(ref dev.flicker, v);

		// A mesh from the device is blank: it has no vertices, normals, faces or colours.
		public static bool addMesh(SBSDK.SBMesh* m)
		{
			*m = default(SBSDK.SBMesh);
			return true;
		}

		public static void removeMesh(SBSDK.SBMesh* m)
		{
		}

		public static bool clone(SBSDK.SBMesh* dst, SBSDK.SBMesh* src)
		{
			*dst = *src;
			return true;
		}

		public static void* getIFS(SBSDK.SBMesh* m) => null;

		public static int getNumVertices(SBSDK.SBMesh* m) => m->numVertices;

		public static int getNumNormals(SBSDK.SBMesh* m) => m->numNormals;

		public static int getNumFaces(SBSDK.SBMesh* m) => m->numFaces;

		public static int getNumVertexColors(SBSDK.SBMesh* m) => m->numVertexColors;

		private static bool Set<T>(ref T field, T value)
		{
			field = value;
			return true;
		}

		private static byte[] Take(byte[] data, int size)
		{
			byte[] copy = new byte[Math.Min(size, data.Length)];
			Array.Copy(data, copy, copy.Length);
			return copy;
		}
	}
}
