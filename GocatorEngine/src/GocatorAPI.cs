using Common;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using GocatorEngine;

namespace GocatorEngine
{
    /// <summary>
    /// Thin wrapper over HdiApi.dll. Every entry point uses StdCall, and all path strings go
    /// through the UTF-8 custom marshalers in Common. Most calls return an Int32 status that equals
    /// OK on success, so callers compare against OK rather than against zero. HdiApi_Initialize
    /// must be called before any other function and HdiApi_Terminate after the last one.
    /// </summary>
    internal class GocatorAPI
    {
        #region Define bit PInvoke Functions
        /// <summary> Initialize the HDI framework. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiApi_Initialize();

        /// <summary> Terminate the HDI framework. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiApi_Terminate();

        /// <summary> Free memory allocated by HDI. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiFree(nint memory);

        /// <summary> Save the image as a Windows BMP file. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiApi_SaveBmp(nint image, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string path);

        /// <summary> Load the image from a Windows BMP file. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiApi_LoadBmp(ref nint image, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string path);

        /// <summary> Load the sensor ID from a file. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiApi_LoadSensorId(ref HdiSensorId id, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string path);

        /// <summary> Discover connected sensors. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Discover(ref nint ids, ref nint addresses, ref UInt32 count);

        /// <summary> Construct a sensor instance. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Construct(ref nint sensor, UInt32 address, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string hostID, HdiEventCallback eventCallback, nint context);

        /// <summary> Destroy a sensor instance. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Destroy(nint sensor);

        /// <summary> Upgrade the sensor with the specified file. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Upgrade(nint sensor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string path, HdiUpgradeCallback callback, nint context);

        /// <summary> Reset the sensor to the factory version. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Reset(nint sensor);

        /// <summary> Retrieve the sensor id. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_Id(nint sensor);

        /// <summary> Retrieve the sensor model code. </summary>
        [DllImport(HDILibName, EntryPoint = "HdiSensor_Model", CallingConvention = CallingConvention.StdCall)]
        private static extern nint _HdiSensor_Model(nint sensor);

        /// <summary>
        /// Wraps the raw entry point so that callers get a managed string instead of a native
        /// pointer.
        /// </summary>
        internal static string HdiSensor_Model(nint sensor)
        {
            // The model string is returned as a pointer that is not freed here, so it is not
            // passed to HdiFree; it is read as ANSI, unlike the UTF-8 marshalled paths. A null
            // pointer yields a null string rather than an exception.
            return Marshal.PtrToStringAnsi(_HdiSensor_Model(sensor));
        }

        /// <summary> Retrieve the option code of a sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_OptionCode(nint sensor);

        /// <summary> Retrieve the sensor IP address information. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Address(UInt32 sensorID, ref HdiAddressInfo address);

        /// <summary> Change the sensor IP address information. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetAddress(UInt32 sensorID, ref HdiAddressInfo address);

        /// <summary> Retrieve the local IP address of the PC. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_LocalAddress(UInt32 sensorID, ref UInt32 address);

        /// <summary> Retrieve the sensor version. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_FirmwareVersion(nint sensor, ref HdiVersion version);

        /// <summary> Retrieve the sensor camera exposure. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiSensor_Exposure(nint sensor);

        /// <summary> Configure the sensor camera exposure. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetExposure(nint sensor, Double exposure);

        /// <summary> Get the HDR exposure count of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_HdrExposureCount(nint sensor);

        /// <summary> Get the HDR exposure of the sensor at a given index. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiSensor_HdrExposureAt(nint sensor, UInt32 index);

        /// <summary> Configure the HDR exposures of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetHdrExposures(nint sensor, Double[] exposures, UInt32 count);

        /// <summary> Retrieve the horizontal subsampling rate. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_XSubsampling(nint sensor);

        /// <summary> Configure the horizontal subsampling rate. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetXSubsampling(nint sensor, UInt32 subSample);

        /// <summary> Retrieve the vertical subsampling rate. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_YSubsampling(nint sensor);

        /// <summary> Configure the vertical subsampling rate. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetYSubsampling(nint sensor, UInt32 subSample);

        /// <summary> Configure the video pattern type. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetVideoPatternType(nint sensor, HdiVideoPatternType patternType);

        /// <summary> Retrieve the current video pattern type. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern HdiVideoPatternType HdiSensor_VideoPatternType(nint sensor);

        /// <summary> Enable or disable the widefield phase pattern. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_EnableWidePhase(nint sensor, bool enable);

        /// <summary> Determine if phase widefield is enabled for the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool HdiSensor_WidePhaseEnabled(nint sensor);

        /// <summary> Enable or disable the HDR features. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_EnableHdr(nint sensor, bool enable);

        /// <summary> Determine if HDR is enabled for the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool HdiSensor_HdrEnabled(nint sensor);

        /// <summary> Determine if the sensor is still connected. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_IsConnected(nint sensor);

        /// <summary> Retrieve the last connection type negotiated by the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern HdiConnectionType HdiSensor_ConnectionType(nint sensor);

        /// <summary> Retrieve the current mode of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_CurrentMode(nint sensor);

        /// <summary> Start the video streaming. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_StartVideo(nint sensor);

        /// <summary> Start the scanning mode. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_StartScan(nint sensor);

        /// <summary> Start the triggering mode. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_StartTrigger(nint sensor);

        /// <summary> Stop the video or scanning. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Stop(nint sensor);

        /// <summary> Obtain the current health of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Health(nint sensor, ref HdiSensorHealth health);

        /// <summary> Capture a scan. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_CaptureScan(nint sensor,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] images0,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] images1, UInt32 frameCount);

        /// <summary> Capture a single image. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_CaptureImage(nint sensor, UInt32 cameraIndex, nint buffer, UInt32 capacity);

        /// <summary> Scan the sensor and produce processed point cloud. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Scan(nint sensor, nint processor,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] images0,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] images1, UInt32 frameCount,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string outPath);

        /// <summary> Capture an image of a sequence. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_CaptureSequenceImage(nint sensor, ref UInt32 cameraIndex, ref UInt32 frameIndex, nint buffer, UInt32 capacity);

        /// <summary> Backup the files of the sensor to the specified directory. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_Backup(nint sensor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string directory);

        /// <summary> Download the specified file from the sensor to the PC. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_DownloadFile(nint sensor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string sourceName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string destPath);

        /// <summary> Upload the specified file from the PC to the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_UploadFile(nint sensor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string sourcePath, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string destName);

        /// <summary> Retrieve the minimum supported exposure of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiSensor_ExposureMin(nint sensor);

        /// <summary> Retrieve the maximum supported exposure of the sensor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiSensor_ExposureMax(nint sensor);

        /// <summary>
        /// Returns the sensor's maximum temperature; HDI_TEMPERATURE_INVALID marks an unusable
        /// temperature reading.
        /// </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiSensor_TemperatureMax(nint sensor);

        /// <summary> Retrieve the width of a sensor image. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_ImageWidth(nint sensor);

        /// <summary> Retrieve the height of a sensor image. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_ImageHeight(nint sensor);

        /// <summary> Retrieve the expected number of scan frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_ScanFrameCount(nint sensor);

        /// <summary> Retrieve the expected number of widefield scan frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_WideScanFrameCount(nint sensor);

        /// <summary> Retrieve the expected number of calibration frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_ReferenceFrameCount(nint sensor);

        /// <summary> Retrieve the expected number of stripe pattern frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_StripeFrameCount(nint sensor);

        /// <summary> Retrieve the expected number of phase pattern frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_PhaseFrameCount(nint sensor);

        /// <summary> Retrieve the expected number of widefield phase pattern frames. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_WidePhaseFrameCount(nint sensor);

        /// <summary> Enable advance pattern scanning. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_EnableAdvancePattern(nint sensor, int enable);

        /// <summary> Determine if advance pattern scanning is enabled. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_AdvancePatternEnabled(nint sensor);

        /// <summary> Configure the advanced pattern scanning period. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetCustomPatternPeriod(nint sensor, UInt32 period);

        /// <summary> Configure the advanced pattern scanning offset. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiSensor_SetCustomPatternOffset(nint sensor, UInt32 offset);

        /// <summary> Get the current advanced pattern scanning period. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_CustomPatternPeriod(nint sensor);

        /// <summary> Get the current advanced pattern scanning offset. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiSensor_CustomPatternOffset(nint sensor);

        /// <summary> Construct a processor instance. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_Construct(ref nint processor,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string idPath,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string modelPath,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string calPath);

        /// <summary> Destroy a processor instance. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_Destroy(nint processor);

        /// <summary> Set the debug path for the processor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_SetDebugOutputPath(nint processor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string path);

        /// <summary> Retrieve the sensor ID for a processor. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 HdiProcessor_SensorId(nint processor);

        /// <summary> Process a number of ranging-camera images into a valid point cloud. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_ProcessScan(nint processor,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] imagePaths0,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string[] imagePaths1, UInt32 frameCount,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string outputPath);

        /// <summary> Determine the 3d coordinates of a specific point in range camera space. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_ProcessCoords(nint processor, ref kPoint64f imagePt0, ref kPoint64f imagePt1, ref kPoint3d64f range);

        // image retrieval
        /// <summary> Retrieve the image decimation in the x-axis. </summary>
        [DllImport(HDILibName, EntryPoint = "HdiProcessor_DecimationX", CallingConvention = CallingConvention.StdCall)]
        internal static extern Double DecimationX(nint processor);

        /// <summary> Retrieve the image decimation in the y-axis. </summary>
        [DllImport(HDILibName, EntryPoint = "HdiProcessor_DecimationY", CallingConvention = CallingConvention.StdCall)]
        internal static extern Double DecimationY(nint processor);

        /// <summary> Retrieve the image erosion. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Double HdiProcessor_Erosion(nint processor);

        /// <summary> Configure the image decimation in the x-axis. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_SetDecimationX(nint processor, Double decimation);

        /// <summary> Configure the image decimation in the y-axis. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_SetDecimationY(nint processor, Double decimation);

        /// <summary> Configure the image erosion. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_SetErosion(nint processor, Double erosion);

        /// <summary> Configure the image temperature. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_SetTemperature(nint processor, Double temperature);

        // acceptance tests
        /// <summary> Enable clipping of the image. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern Int32 HdiProcessor_EnableClipping(nint processor, bool enabled);

        /// <summary> Determine if clipping of the image is enabled. </summary>
        [DllImport(HDILibName, CallingConvention = CallingConvention.StdCall)]
        internal static extern bool HdiProcessor_ClippingEnabled(nint processor);
        #endregion

        #region Constant Fields
        /// <summary> The path to the Gocator API library. </summary>
        private const string HDILibName = "HdiApi.dll";
        /// <summary> OK </summary>
        internal const Int32 API_OK = 1;
        /// <summary> OK, as GocatorCore.dll reports it. </summary>
        internal const UInt32 GC_OK = 1;
        /// <summary> The desired number of cameras in the array used in Snapshot. </summary>
        internal const Int32 NUMCAM = 2;
        /// <summary> Camera indices of the two cameras. </summary>
        internal const UInt32 scanHead = 0, scanTail = 1;
        /// <summary> Invalid Temperature. </summary>
        internal const double HDI_TEMPERATURE_INVALID = -273.15;
        #endregion

        #region Define Enums and Structures
        internal enum HdiConnectionType
        {
            /// <summary>
            /// Explicit values match the native connection type returned by
            /// HdiSensor_ConnectionType.
            /// </summary>
            HDI_CONNECTION_OPERATION = 0,                  //!< The sensor is connected via the operational port.
            HDI_CONNECTION_MAINTENANCE = 1                 //!< The sensor is connected via the maintenance port.
        }

        internal enum HdiEventType
        {
            /// <summary>
            /// Values are implicit, starting at zero, and are compared with the native event
            /// identifiers, so new members must only be appended and existing ones never reordered.
            /// </summary>
            HDI_EVENT_SCAN_TRIGGERED,                     //!< A scan has been triggered. Note: Not used.
            HDI_EVENT_TEMPERATURE_LIMIT_EXCEEDED,               //!< The sensor temperature limit has been exceeded.
            HDI_EVENT_CAPTURE_COMPLETED                           //!< Sequenced image capture has completed.
        }

        internal enum HdiMode
        {
            /// <summary>
            /// Int32.MinValue marks that no mode has been entered; CurrentMode returns UInt32, so
            /// casting that result to this enum needs care with the sign.
            /// </summary>
            HDI_MODE_NONE = Int32.MinValue,                       //!< No mode has been entered yet.
            HDI_MODE_VIDEO = 0,                                   //!< Connected and video streaming.
            HDI_MODE_SCAN,                                        //!< Scanning for calibration.
            HDI_MODE_TRIGGER,                                     //!< Triggered scanning.            
        }

        /// <summary>
        /// Passed by ref to both the address getter and setter, so the four fields must stay in
        /// this order and size to match the native layout. useDhcp is an Int32 rather than bool so
        /// that it occupies four bytes like the native field.
        /// </summary>
        internal struct HdiAddressInfo
        {
            /// <summary>
            /// Nonzero requests DHCP; when it is set, the static address, mask and gateway are
            /// presumably not applied.
            /// </summary>
            internal Int32 useDhcp;                                 //!< Determines if DHCP should be used to acquire an address from the router.
            internal UInt32 address;                                //!< The requested address or the current address of the sensor.
            internal UInt32 mask;                                   //!< The requested network mask.
            internal UInt32 gateway;                                //!< The requested gateway.
        }

        /// <summary>
        /// The native library calls back through this delegate after HdiSensor_Construct returns,
        /// so the delegate instance passed in must be kept referenced by the caller for the
        /// sensor's lifetime, or the garbage collector may free it and the callback would land on a
        /// dead thunk.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate Int32 HdiEventCallback(nint context, nint sensor, HdiEventType eventID, nint eventInfo, UInt32 eventInfoSize);

        /// <summary>
        /// Four consecutive 32-bit fields; the layout is embedded twice inside HdiSensorHealth, so
        /// any change here also shifts the health structure.
        /// </summary>
        internal struct HdiVersion
        {
            internal UInt32 major;                                  //!< The major version.
            internal UInt32 minor;                                  //!< The minor version.
            internal UInt32 release;                                //!< The release version.
            internal UInt32 build;                                  //!< The build version.
        }

        /// <summary>
        /// The same lifetime rule applies during HdiSensor_Upgrade: the delegate must stay
        /// referenced until the upgrade finishes reporting progress.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate Int32 HdiUpgradeCallback(nint context, nint sensor, Double progress);

        /// <summary>
        /// Filled by HdiApi_LoadSensorId through a ref parameter, so the layout must match the
        /// native sensor ID structure.
        /// </summary>
        internal struct HdiSensorId
        {
            internal UInt32 serialNumber;                           //!< The serial number of the sensor.
            /// <summary>
            /// The model name is marshalled as a fixed 256-character inline buffer, so the native
            /// layout must reserve exactly that many characters after the serial number; changing
            /// SizeConst shifts every later byte and breaks LoadSensorId.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            internal string model;                                  //!< The model name of the sensor.
        }

        /// <summary>
        /// Field order and types must match the native health structure exactly, because it is
        /// filled in place through a ref parameter by HdiSensor_Health; reordering, inserting or
        /// resizing any field corrupts the values that follow it.
        /// </summary>
        internal struct HdiSensorHealth
        {
            internal HdiVersion firmwareVersion;                   //!< Firmware version.
            internal HdiVersion fireSyncVersion;                   //!< FireSync version.
            internal Double temperature;                            //!< Current sensor temperature in celcius.
            internal Double memoryUsed;                             //!< Current sensor memory usage in MB.
            internal Double memoryCapacity;                         //!< Current sensor memory capacity in MB.
            internal Double storageUsed;                            //!< Current sensor storage usage in MB.
            internal Double storageCapacity;                        //!< Current sensor storage capacity in MB.
            internal Double cpuUsed;                                //!< Current sensor CPU usage in percent.
            internal Double netOutUsed;                             //!< Current sensor network out traffic in MB/s.
            internal Double netOutCapacity;                         //!< Current estimated sensor network out traffic capacity in MB/s.
            internal Double uptime;                                 //!< Current sensor up time in ms.
            internal UInt32 currentState;                           //!< Current sensor state of type HdiState.
            /// <summary>
            /// The camera arrays are inline in the native struct with exactly NUMCAM
            /// entries, so that constant fixes the struct size; changing it without the native
            /// header changing misreads every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NUMCAM)]
            internal UInt32[] cameraErrorCount;                     //!< Accumulated camera error count.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NUMCAM)]
            internal UInt32[] cameraDropCount;                      //!< Accumulated camera frame drop count.
            internal UInt32 messageInDrops;                         //!< Accumulated dropped incoming messages.
            internal UInt32 messageOutDrops;                        //!< Accumulated dropped outgoing messages.
        }

        internal enum HdiState
        {
            /// <summary>
            /// Zero is the conflict state, so a zeroed or unset currentState reads as a conflict
            /// rather than as ready.
            /// </summary>
            HDI_CONFLICT = 0,                                       //!< The connection state of the sensor is not supported with the current network configuration.
            HDI_READY,                                              //!< The sensor is connected and ready.
            HDI_RUNNING,                                            //!< The sensor is connected and running.
        }

        internal enum HdiVideoPatternType
        {
            /// <summary>
            /// Values are implicit from zero and are passed straight to the native setter, so
            /// members must keep this order and only be added at the end.
            /// </summary>
            HDI_VIDEO_PATTERN_FOCUS,                                //!< Displays various focus patterns.
            HDI_VIDEO_PATTERN_WHITE,                                //!< Displays all cameras entirely white.
            HDI_VIDEO_PATTERN_BLACK,                                //!< Displays all cameras entirely black.
            HDI_VIDEO_PATTERN_STRIPE,                               //!< Displays all cameras with several bright-dark stripe sets.
            HDI_VIDEO_PATTERN_PHASE,                                //!< Displays all cameras with sinusoidal surface.
            HDI_VIDEO_PATTERN_FOCUS_2D,                             //!< Displays various 2D focus patterns.
            HDI_VIDEO_PATTERN_STRIPE_CUSTOM,                        //!< Displays all cameras with several bright-dark stripe sets based on period.
        }

        /// <summary> This structure holds the 3d values of a point. </summary>
        internal struct kPoint3d64f         //!< A 3d floating-point point.
        {
            /// <summary>
            /// Three doubles in x, y, z order, passed by ref to ProcessCoords, so the layout must
            /// stay at 24 bytes with no added fields.
            /// </summary>
            internal double x;
            internal double y;
            internal double z;
        }

        /// <summary> This structure holds the image coordinate of a point. </summary>
        internal struct kPoint64f           //!< A 2d floating-point point.
        {
            /// <summary>
            /// Two doubles in x, y order, passed by ref as image coordinates for each of the two
            /// cameras.
            /// </summary>
            internal double x;
            internal double y;
        }
        #endregion
    }
}
