/*
 * Wraps the Spinnaker SDK's GenICam node maps in static helpers that read and write camera
 * features by node name. Most of them turn failures into a false result, often after logging a
 * stack trace, rather than throwing. Init creates the shared ManagedSystem in the static system
 * field, which GetCamera and GetCameraList use to enumerate devices; the other methods take a
 * device or stream node map obtained elsewhere. Many numeric setters clamp to the node's Min and
 * Max, and enum arguments are written by their ToString name. A second group stores one payload in
 * the camera's paged data flash as a marker word, a byte-length word and then the payload, one
 * 4-byte word at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SpinnakerNET;
using SpinnakerNET.GenApi;
using Common;
using Common.Properties;
using Common.Resources;

namespace AdvanceEngine
{
    internal class SpinnakerHelper
    {
        /// <summary>
        /// Marker that DataFlashWrite stores in word 0 of the data flash and that DataFlashRead
        /// requires there before it trusts the length in word 1.
        /// </summary>
        const uint FLASH_ID = 0xBEEFBEAD;
        /// <summary>
        /// Replaced by the camera list from each GetCamera or GetCameraList call; entries left here
        /// after GetCameraList have already been disposed by that method.
        /// </summary>
        static IList<IManagedCamera> cameraList;
        
        /// <summary>
        /// Created by Init; GetCamera needs it to be set already, while GetCameraList calls Init
        /// itself when it is null.
        /// </summary>
        public static IManagedSystem system;
        /// <summary>
        /// Initializes the Spinnaker system.
        /// </summary>
        internal static bool Init() 
        {
            // Any exception from creating the system is swallowed and reported as false, and
            // system keeps whatever value it had before.
            try
            {
                system = new ManagedSystem();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the camera.
        /// </summary>
        /// <param name="cameraID">The camera ID.</param>
        internal static IManagedCamera GetCamera(string cameraID)
        {
            // Linear search that returns the first camera whose transport-layer DeviceID equals
            // cameraID by exact string equality, or null when none match or no camera is attached.
            cameraList = system.GetCameras();
            for (int i = 0; i < cameraList.Count; ++i) 
            {
                IManagedCamera camera = cameraList[i];
                string id = (string)camera.TLDevice.DeviceID;
                if (id.Equals(cameraID))
                    return camera;
            }
            return null;
        }
        /// <summary>
        /// Gets the camera list.
        /// </summary>
        internal static List<CameraInformation> GetCameraList()
        {
            // Lazy initialization, so the list can be requested before any explicit Init call.
            if (system == null)
            {
                // Try Init()
                Init();
            }

            List<CameraInformation> list = new List<CameraInformation>();
            cameraList = system.GetCameras();
            // The id built below joins a fixed prefix and the serial number, for example serial
            // 12345678 gives "Spinnaker::12345678", and that same string is what
            // CameraFactory.IsCameraBusy is asked about.
            foreach (IManagedCamera camera in cameraList)
            {
                // A camera whose serial or model node cannot be read is skipped silently, so the
                // result holds only cameras that answered both queries.
                try
                {
                    INodeMap nodeMap = camera.GetTLDeviceNodeMap();
                    string serialNumber = nodeMap.GetNode<IValue>("DeviceSerialNumber").ToString();

                    CameraInformation info = new CameraInformation();
                    string id = "Spinnaker::" + serialNumber;
                    info.id = id;
                    info.status = (CameraFactory.IsCameraBusy(id) ?
                        CameraInformation.Status.BUSY : CameraInformation.Status.FREE);
                    info.description = nodeMap.GetNode<IValue>("DeviceModelName").ToString();

                    list.Add(info);
                }
                catch
                {
                    // Nothing
                }
                finally
                {
                    // The handle is disposed whether or not reading succeeded; the returned
                    // CameraInformation keeps only strings and a status, never the camera object.
                    camera.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the exposure info.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="a_Min">A_ min.</param>
        /// <param name="a_Max">A_ max.</param>
        /// <param name="a_CurrentValue">A_ current value.</param>
        internal static bool GetExposureInfo(INodeMap nodeMap, out double a_Min, out double a_Max, out double a_CurrentValue)
        {
            // Outputs are zeroed first so a null node map reports 0 for all three values.
            a_Min = a_Max = a_CurrentValue = 0.0;
            if (nodeMap == null)
            {
                return false;
            }
            try
            {
                IFloat exposure = nodeMap.GetNode<IFloat>("ExposureTime");
                // Dividing by 1000 converts the node's units into units 1000 times larger, which
                // SetExposure reverses by multiplying; a node range of 10 to 30000000 becomes 0.01
                // to 30000 here.
                a_Max = exposure.Max / 1000.0;
                a_Min = exposure.Min / 1000.0;
                a_CurrentValue = exposure.Value / 1000;

                // We have check on the maximum exposure time
                Utility.Clamp<double>(a_Min, ref a_Max, Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
                // The current value is passed through Utility.Clamp with the already adjusted
                // a_Max as its upper argument, so it is constrained against the same limits the
                // caller receives.
                Utility.Clamp<double>(a_Min, ref a_CurrentValue, a_Max);
                return true;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, and outputs assigned before the failure keep
                // their values, so a_Max may be set even though false is returned.
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the exposure.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="a_Value">The current value.</param>
        internal static bool SetExposure(INodeMap nodeMap, double a_Value)
        {
            try
            {
                // Automatic exposure is switched off first when the node allows it, so the manual
                // value written next is the one the camera keeps; a missing or read-only
                // ExposureAuto node is not treated as an error.
                IEnum exposureAuto = nodeMap.GetNode<IEnum>("ExposureAuto");
                if (exposureAuto != null && exposureAuto.IsWritable)
                {
                    exposureAuto.Value = ExposureAutoEnums.Off.ToString();
                }

                IFloat exposure = nodeMap.GetNode<IFloat>("ExposureTime");
                // Inverse of the division in GetExposureInfo: a_Value 12.5 writes 12500 to
                // ExposureTime. No clamping is done here, so a value the node rejects ends in the
                // catch as a logged false.
                exposure.Value = a_Value * 1000.0;
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Gets the video mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="mode">The mode.</param>
        internal static bool GetVideoMode(INodeMap nodeMap, out string mode)
        {
            // mode stays null on every false return, both for an unreadable node and for an
            // exception.
            mode = null;
            try
            {
                IEnum videoMode = nodeMap.GetNode<IEnum>("VideoMode");
                if (videoMode != null && videoMode.IsReadable)
                {
                    // The enumeration's current value as text, in the same form that SetVideoMode
                    // accepts.
                    mode = videoMode.Value.ToString();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the video mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="mode">The mode.</param>
        internal static bool SetVideoMode(INodeMap nodeMap, string mode)
        {
            try
            {
                IEnum videoMode = nodeMap.GetNode<IEnum>("VideoMode");
                if (videoMode != null && videoMode.IsWritable)
                {
                    // mode must be a symbolic name the VideoMode enumeration accepts; a name the
                    // node rejects ends in the catch as false.
                    videoMode.Value = mode;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the image offset.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="offsetX">The offset X.</param>
        /// <param name="offsetY">The offset Y.</param>
        internal static bool SetImageOffset(INodeMap nodeMap, int offsetX, int offsetY)
        {
            // Unlike most helpers here this one has no try/catch, so exceptions from reading or
            // writing the nodes reach the caller.
            if (nodeMap == null)
            {
                return false;
            }

            IInteger offsetXNode = nodeMap.GetNode<IInteger>("OffsetX");
            IInteger offsetYNode = nodeMap.GetNode<IInteger>("OffsetY");

            // Both nodes are checked before either is written, so an unwritable OffsetY leaves
            // OffsetX unchanged.
            if (offsetXNode == null || !offsetXNode.IsWritable)
            {
                return false;
            }

            if (offsetYNode == null || !offsetYNode.IsWritable)
            {
                return false;
            }

            // X is written before Y; if the Y write fails, X has already changed and the exception
            // propagates.
            offsetXNode.Value = offsetX;
            offsetYNode.Value = offsetY;

            return true;
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="min">The min.</param>
        /// <param name="current">The current.</param>
        /// <param name="max">The max.</param>
        internal static bool GetWidth(INodeMap nodeMap, out int min, out int current, out int max)
        {
            // Outputs are zeroed first so a failed read reports 0 for min, current and max.
            current = min = max = 0;
            try
            {
                IInteger width = nodeMap.GetNode<IInteger>("Width");
                // The node's 64-bit values are cast to int without range checks.
                min = (int)width.Min;
                current = (int)width.Value;
                max = (int)width.Max;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the width.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetWidth(INodeMap nodeMap, int value)
        {
            try
            {
                IInteger width = nodeMap.GetNode<IInteger>("Width");
                // Clamps to the node's range before writing: with Min 16 and Max 1920, 8 writes
                // 16, 2000 writes 1920 and 640 is written as given.
                if (value <= width.Min)
                    width.Value = width.Min;
                else if (value >= width.Max)
                    width.Value = width.Max;
                else
                    width.Value = value;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="min">The min.</param>
        /// <param name="current">The current.</param>
        /// <param name="max">The max.</param>
        internal static bool GetHeight(INodeMap nodeMap, out int min, out int current, out int max)
        {
            // Same contract as GetWidth, reading the Height node instead.
            current = min = max = 0;
            try
            {
                IInteger height = nodeMap.GetNode<IInteger>("Height");
                min = (int)height.Min;
                current = (int)height.Value;
                max = (int)height.Max;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the height.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetHeight(INodeMap nodeMap, int value)
        {
            try
            {
                IInteger height = nodeMap.GetNode<IInteger>("Height");
                // Same clamping as SetWidth: a value at or beyond a limit is replaced by that
                // limit.
                if (value <= height.Min)
                    height.Value = height.Min;
                else if (value >= height.Max)
                    height.Value = height.Max;
                else
                    height.Value = value;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the gamma.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="min">The min.</param>
        /// <param name="current">The current.</param>
        /// <param name="max">The max.</param>
        internal static bool GetGamma(INodeMap nodeMap, out double min, out double current, out double max)
        {
            min = current = max = 0.0;
            try
            {
                IFloat gamma = nodeMap.GetNode<IFloat>("Gamma");
                // A missing or unreadable Gamma node gives a quiet false with no log entry; only
                // exceptions are logged.
                if (gamma == null || !gamma.IsReadable)
                {
                    return false;
                }
                min = gamma.Min;
                current = gamma.Value;
                max = gamma.Max;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the gamma.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetGamma(INodeMap nodeMap, double value)
        {
            try
            {
                // Gamma is switched on first when the camera has a writable GammaEnabled flag;
                // cameras without that flag still get the Gamma write.
                IBool gammaEnabled = nodeMap.GetNode<IBool>("GammaEnabled");
                if (gammaEnabled != null && gammaEnabled.IsWritable)
                {
                    gammaEnabled.Value = true;
                }

                IFloat gamma = nodeMap.GetNode<IFloat>("Gamma");
                // Returns false without logging when Gamma itself cannot be written, even if
                // GammaEnabled was just set to true.
                if (gamma == null || !gamma.IsWritable)
                {
                    return false;
                }

                // Clamped to the node's range: with 0.5 to 4.0, 0.2 writes 0.5 and 5 writes 4.0.
                if (value <= gamma.Min)
                    gamma.Value = gamma.Min;
                else if (value >= gamma.Max)
                    gamma.Value = gamma.Max;
                else
                    gamma.Value = value;

                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Gets the brightness.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="min">The min.</param>
        /// <param name="current">The current.</param>
        /// <param name="max">The max.</param>
        internal static bool GetBrightness(INodeMap nodeMap, out double min, out double current, out double max)
        {
            min = current = max = 0.0;
            try
            {
                // Brightness is read from the BlackLevel node; a missing or unreadable node gives
                // a quiet false with outputs left at 0.
                IFloat brightness = nodeMap.GetNode<IFloat>("BlackLevel");
                if (brightness == null || !brightness.IsReadable)
                {
                    return false;
                }
                min = brightness.Min;
                current = brightness.Value;
                max = brightness.Max;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the brightness.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetBrightness(INodeMap nodeMap, double value)
        {
            try
            {
                // BlackLevelEnabled is set to true first when present and writable, mirroring the
                // enable step in SetGamma.
                IBool brightnessEnabled = nodeMap.GetNode<IBool>("BlackLevelEnabled");
                if (brightnessEnabled != null && brightnessEnabled.IsWritable)
                {
                    brightnessEnabled.Value = true;
                }

                IFloat brightness = nodeMap.GetNode<IFloat>("BlackLevel");
                if (brightness == null || !brightness.IsWritable)
                {
                    return false;
                }

                // Clamped to the BlackLevel range in the same way as the other numeric setters.
                if (value <= brightness.Min)
                    brightness.Value = brightness.Min;
                else if (value >= brightness.Max)
                    brightness.Value = brightness.Max;
                else
                    brightness.Value = value;

                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the gain.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetGain(INodeMap nodeMap, double value)
        {
            try
            {
                // Automatic gain is switched off first when writable, so the manual value written
                // below is not replaced by the auto setting.
                IEnum gainAuto = nodeMap.GetNode<IEnum>("GainAuto");
                if (gainAuto != null && gainAuto.IsWritable)
                {
                    gainAuto.Value = GainAutoEnums.Off.ToString();
                }

                IFloat gain = nodeMap.GetNode<IFloat>("Gain");
                if (gain == null || !gain.IsWritable)
                {
                    return false;
                }

                // Clamped to the Gain range: with 0 to 24, -3 writes 0 and 30 writes 24.
                if (value <= gain.Min)
                    gain.Value = gain.Min;
                else if (value >= gain.Max)
                    gain.Value = gain.Max;
                else
                    gain.Value = value;

                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the acquisition mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetAcquisitionMode(INodeMap nodeMap, AcquisitionModeEnums value)
        {
            try
            {
                // The enum member's name is written as the node symbolic, so member names must
                // match entries the camera accepts; there is no null or writability check, so any
                // failure lands in the catch.
                IEnum acquisitionMode = nodeMap.GetNode<IEnum>("AcquisitionMode");
                acquisitionMode.Value = value.ToString();
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the acquisition frame count.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetAcquisitionFrameCount(INodeMap nodeMap, int value)
        {
            try
            {
                // The frame count is clamped to the node's range, for example 0 with a minimum of
                // 1 writes 1.
                IInteger acquisitionFrameCount = nodeMap.GetNode<IInteger>("AcquisitionFrameCount");
                if (value <= acquisitionFrameCount.Min)
                    acquisitionFrameCount.Value = acquisitionFrameCount.Min;
                else if (value >= acquisitionFrameCount.Max)
                    acquisitionFrameCount.Value = acquisitionFrameCount.Max;
                else
                    acquisitionFrameCount.Value = value;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enables the buffer.
        /// </summary>
        /// <param name="streamNodeMap">The stream node map.</param>
        /// <param name="enable">The buffer count mode.</param>
        internal static bool EnableBuffer(INodeMap streamNodeMap, string enable)
        {
            try
            {
                // enable is written verbatim as the StreamBufferCountMode symbolic on the stream
                // node map, not the device map; false when the node is absent or read-only.
                IEnum iGrabTimeoutAction = streamNodeMap.GetNode<IEnum>("StreamBufferCountMode");
                if (iGrabTimeoutAction == null || !iGrabTimeoutAction.IsWritable)
                {
                    return false;
                }

                iGrabTimeoutAction.Value = enable;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the current captured count.
        /// </summary>
        /// <param name="streamNodeMap">The stream node map.</param>
        /// <param name="value">The value.</param>
        internal static bool GetCurrentCapturedCount(INodeMap streamNodeMap, out int value)
        {
            value = 0;
            try
            {
                // Reads StreamTotalBufferCount from the stream node map and narrows it to int.
                IInteger iCapNum = streamNodeMap.GetNode<IInteger>("StreamTotalBufferCount");
                if (iCapNum == null || !iCapNum.IsReadable)
                {
                    return false;
                }
                value = (int)iCapNum.Value;
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Gets the buffer count.
        /// </summary>
        /// <param name="streamNodeMap">The stream node map.</param>
        /// <param name="value">The value.</param>
        internal static bool GetBufferCount(INodeMap streamNodeMap, out int value)
        {
            value = 0;
            try
            {
                // The manual buffer count is preferred; when it is absent or unreadable the
                // default buffer count is read instead, and false comes only when neither can be
                // read.
                IInteger number = streamNodeMap.GetNode<IInteger>("StreamBufferCountManual");

                if (number == null || !number.IsReadable)
                {
                    number = streamNodeMap.GetNode<IInteger>("StreamDefaultBufferCount");
                }

                if (number == null || !number.IsReadable)
                {
                    return false;
                }
                value = (int)number.Value;
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the buffer count.
        /// </summary>
        /// <param name="streamNodeMap">The stream node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetBufferCount(INodeMap streamNodeMap, int value)
        {
            try
            {
                // Same fallback as GetBufferCount but decided on writability:
                // StreamBufferCountManual first, StreamDefaultBufferCount otherwise.
                IInteger number = streamNodeMap.GetNode<IInteger>("StreamBufferCountManual");

                if (number == null || !number.IsWritable)
                {
                    number = streamNodeMap.GetNode<IInteger>("StreamDefaultBufferCount");
                }

                if (number == null || !number.IsWritable)
                {
                    return false;
                }

                // Clamped into the chosen node's range, for example 1000 with a maximum of 500
                // writes 500.
                if (value <= number.Min)
                    number.Value = number.Min;
                else if (value >= number.Max)
                    number.Value = number.Max;
                else
                    number.Value = value;

                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the buffer handling mode.
        /// </summary>
        /// <param name="streamNodeMap">The stream node map.</param>
        /// <param name="value">The value.</param>
        internal static bool SetBufferHandlingMode(INodeMap streamNodeMap, StreamBufferHandlingModeEnum value)
        {
            try
            {
                // Writes the enum member's name as the StreamBufferHandlingMode symbolic; any
                // failure along the way is logged and gives false.
                IEnum iGrabTimeoutAction = streamNodeMap.GetNode<IEnum>("StreamBufferHandlingMode");
                iGrabTimeoutAction.Value = value.ToString();
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether device events are supported.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool IsDeviceEventSupported(INodeMap nodeMap)
        {
            // Reports support only when EventSelector and EventNotification both exist and are
            // writable; it writes nothing and has no try/catch.
            IEnum iEventSelector = nodeMap.GetNode<IEnum>("EventSelector");
            IEnum iEventNotification = nodeMap.GetNode<IEnum>("EventNotification");
            if (iEventSelector == null || !iEventSelector.IsWritable)
            {
                return false;
            }
            if (iEventNotification == null || !iEventNotification.IsWritable)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the device event.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="selector">The selector.</param>
        /// <param name="notification">The notification.</param>
        internal static bool SetDeviceEvent(INodeMap nodeMap, EventSelectorEnums selector, EventNotificationEnums notification)
        {
            try
            {
                // Both nodes are validated before anything is written, using the same test
                // IsDeviceEventSupported makes.
                IEnum eventSelector = nodeMap.GetNode<IEnum>("EventSelector");
                IEnum eventNotification = nodeMap.GetNode<IEnum>("EventNotification");
                if (eventSelector == null || !eventSelector.IsWritable)
                {
                    return false;
                }
                if (eventNotification == null || !eventNotification.IsWritable)
                {
                    return false;
                }

                // The selector is written before the notification, so the notification value
                // applies to the event just selected.
                eventSelector.Value = selector.ToString();
                eventNotification.Value = notification.ToString();

                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the trigger mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="source">The source.</param>
        /// <param name="mode">The mode.</param>
        internal static bool SetTriggerMode(INodeMap nodeMap, TriggerSourceEnums source, TriggerModeEnums mode)
        {
            try
            {
                // No null or writability checks; a missing node fails inside the try and gives a
                // logged false.
                IEnum triggerSource = nodeMap.GetNode<IEnum>("TriggerSource");
                IEnum triggerMode = nodeMap.GetNode<IEnum>("TriggerMode");
                // TriggerMode is written before TriggerSource; if the source write fails, the mode
                // has already changed.
                triggerMode.Value = mode.ToString();
                triggerSource.Value = source.ToString();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the format of the pixel.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="format">The format.</param>
        internal static bool SetPixelFormat(INodeMap nodeMap, PixelFormatEnums format)
        {
            try
            {
                // The enum name is written verbatim; SetMonochromeMode and SetColorMode instead
                // choose from names the camera actually lists.
                IEnum pixelFormat = nodeMap.GetNode<IEnum>("PixelFormat");
                pixelFormat.Value = format.ToString();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Saves the camera settings.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool SaveCameraSettings(INodeMap nodeMap)
        {
            try
            {
                // Selects the second entry of UserSetSelector's list, the same index
                // LoadCameraSettings uses, so a save and a later load address the same user set; a
                // list with fewer than two entries makes the indexing fail and returns false.
                IEnum userSetSelector = nodeMap.GetNode<IEnum>("UserSetSelector");
                userSetSelector.Value = userSetSelector.Entries[1].Value;

                ICommand userSetSave = nodeMap.GetNode<ICommand>("UserSetSave");
                // When UserSetSave is missing or not writable the command is skipped, but true is
                // still returned.
                if (userSetSave != null && userSetSave.IsWritable)
                {
                    userSetSave.Execute();
                }
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Loads the camera settings.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool LoadCameraSettings(INodeMap nodeMap)
        {
            try
            {
                // Same selection as SaveCameraSettings, so the set loaded is the one that method
                // saves.
                IEnum userSetSelector = nodeMap.GetNode<IEnum>("UserSetSelector");
                userSetSelector.Value = userSetSelector.Entries[1].Value;

                ICommand userSetLoad = nodeMap.GetNode<ICommand>("UserSetLoad");
                // As on the save path, a missing or unwritable UserSetLoad command is skipped and
                // the method still returns true.
                if (userSetLoad != null && userSetLoad.IsWritable)
                {
                    userSetLoad.Execute();
                }
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is data flash supported].
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <returns>
        /// 	<c>true</c> if data flash is supported by the specified node map; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsDataFlashSupported(INodeMap nodeMap)
        {
            // Support means the DataFlashControl category reports itself implemented; any
            // exception while checking is logged and gives false.
            if (nodeMap == null)
                return false;

            try
            {
                ICategory featureControl = nodeMap.GetNode<ICategory>("DataFlashControl");
                return featureControl.IsImplemented;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets the data flash page number.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="pageNumber">The page number.</param>
        internal static void SetDataFlashPageNumber(INodeMap nodeMap, long pageNumber)
        {
            // Selects the flash page used by the next ActivePageValue access. There is no
            // try/catch, so errors reach the caller, which in DataFlash_Read4Bytes and
            // DataFlash_Write4Bytes is inside their try.
            IInteger iPageNumber = nodeMap.GetNode<IInteger>("ActivePageNumber");
            iPageNumber.Value = pageNumber;
        }

        /// <summary>
        /// Sets the data flash page offset.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="pageOffset">The page offset.</param>
        internal static void SetDataFlashPageOffset(INodeMap nodeMap, long pageOffset)
        {
            // Byte offset within the selected page; both data flash word helpers set it after the
            // page number.
            IInteger iActivePageOffset = nodeMap.GetNode<IInteger>("ActivePageOffset");
            iActivePageOffset.Value = pageOffset;
        }

        /// <summary>
        /// Gets the flash size.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static uint GetDataFlashSize(INodeMap nodeMap)
        {
            // Total capacity in bytes as page size times page count, for example 256-byte pages
            // times 16 pages gives 4096. Either helper returning 0 after a failed read makes the
            // total 0.
            return GetDataPageSize(nodeMap) * GetDataNumPages(nodeMap);
        }

        /// <summary>
        /// Gets the data page size.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        private static uint GetDataPageSize(INodeMap nodeMap)
        {
            // A null map gives 0, and a SpinnakerException gives 0 after being reported; other
            // exception types are not caught here.
            if (nodeMap == null)
                return 0;

            uint pageSize;
            try
            {
                // The node's 64-bit value is cast to uint.
                pageSize = (uint)nodeMap.GetNode<IInteger>("DataFlashPageSize").Value;
            }
            catch (SpinnakerException ex)
            {
                Report.Error(Errors.Cameras_PTGrey_DataReadError, ex.Message);
                return 0;
            }
            return pageSize;
        }

        /// <summary>
        /// Gets the data num pages.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        private static uint GetDataNumPages(INodeMap nodeMap)
        {
            // Same contract as GetDataPageSize, reading DataFlashPageCount instead.
            if (nodeMap == null)
                return 0;

            uint numPages;
            try
            {
                numPages = (uint)nodeMap.GetNode<IInteger>("DataFlashPageCount").Value;
            }
            catch (SpinnakerException ex) 
            {
                Report.Error(Errors.Cameras_PTGrey_DataReadError + ex.Message);
                return 0;
            }
            return numPages;
        }

        /// <summary>
        /// Clears the flash.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool ClearFlash(INodeMap nodeMap)
        {
            // Visits every 4-byte word of the flash, word indices 0 to size/4 - 1, so 4096 bytes
            // means 1024 writes. A size of 0 runs no iterations and returns true, and the size is
            // re-read on every loop test.
            if (nodeMap == null)
                return false;

            try
            {
                for (uint i = 0; i < GetDataFlashSize(nodeMap) / sizeof(uint); ++i)
                {
                    // Every word gets the same fill constant, which differs from FLASH_ID, so a
                    // later DataFlashRead finds no marker in word 0 and returns false.
                    DataFlash_Write4Bytes(nodeMap, i, 0xFFFF);
                }
            }
            catch (Exception ex)
            {
                // Cannot overwrite
                Report.Error(Errors.Cameras_PTGrey_RegisterWriteError, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Datas the flash read.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="ms">The target stream.</param>
        internal static bool DataFlashRead(INodeMap nodeMap, MemoryStream ms)
        {
            if (nodeMap == null || ms == null)
                return false;

            // The first two words are the header: word 0 must hold FLASH_ID and word 1 the payload
            // length in bytes.
            UInt32[] buffer = new UInt32[2];
            int index;
            try
            {
                for (index = 0; index < buffer.Length; ++index)
                {
                    buffer[index] = DataFlash_Read4Bytes(nodeMap, index);
                }
            }
            catch
            {
                return false;
            }

            // A missing marker or a zero length gives a quiet false; this is how an empty or
            // cleared flash reads.
            if (buffer[0] != FLASH_ID || buffer[1] == 0)
                return false;

            int totalByteSize = (int)buffer[1];
            // The stored length is checked against the flash size before any allocation, so a
            // corrupted length word is rejected instead of driving a large read; the result comes
            // from Report.Error.
            if (totalByteSize > GetDataFlashSize(nodeMap) - 0x02)
            {
                return Report.Error(Errors.Cameras_PTGrey_DataCorrupted);
            }

            // Rounds the byte length up to whole words: 10 bytes gives (10 + 3) / 4 = 3 words,
            // read from word indices 2, 3 and 4.
            int byteSize = (totalByteSize + sizeof(uint) - 1) / sizeof(uint);
            UInt32[] data = new UInt32[byteSize];
            try
            {
                for (index = 0; index < data.Length; ++index)
                {
                    data[index] = DataFlash_Read4Bytes(nodeMap, 0x02 + index);
                }
            }
            catch (Exception ex)
            {
                return Report.Error(Errors.Cameras_PTGrey_DataCalibrationReadError + ex.Message);
            }

            byte[] byteData = new byte[totalByteSize];
            // Only totalByteSize bytes are copied, so padding in the last word is dropped; for 10
            // bytes the last 2 bytes of word 4 are discarded. The copy is a raw memory copy,
            // matching the one DataFlashWrite uses to pack the words.
            Buffer.BlockCopy(data, 0, byteData, 0, totalByteSize);
            // The payload is written at the stream's current position, and the position is left
            // after the written bytes.
            ms.Write(byteData, 0, byteData.Length);

            return true;
        }

        /// <summary>
        /// Datas the flash read4 bytes.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="offset">The offset.</param>
        internal static UInt32 DataFlash_Read4Bytes(INodeMap nodeMap, long offset)
        {
            // offset counts 32-bit words, not bytes; both flash geometry nodes are read again on
            // every call.
            long pageSize = GetDataPageSize(nodeMap);
            long numPages = GetDataNumPages(nodeMap);
            long pageNumber = 0;       // Memory page number to use
            long pageOffset = 0;       // Offset for DataFlashValue register to use
            // Splits the byte address into page and in-page offset: with 256-byte pages, word 70
            // is byte 280, which gives page 1 and offset 24.
            pageNumber = (offset * sizeof(uint)) / pageSize;
            pageOffset = (offset * sizeof(uint)) - (pageNumber * pageSize);

            try
            {
                // Page and offset must both be selected before ActivePageValue is read, because
                // that node reads from whatever position is currently selected.
                SetDataFlashPageNumber(nodeMap, pageNumber);
                SetDataFlashPageOffset(nodeMap, pageOffset);

                // The 4-byte word at the selected position, narrowed from the node's 64-bit value.
                IInteger activePageValue = nodeMap.GetNode<IInteger>("ActivePageValue");
                return (UInt32)activePageValue.Value;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                // A failed read is logged and the exception is passed on to the caller.
                throw;
            }
        }

        /// <summary>
        /// Datas the flash write4 bytes.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="data">The data.</param>
        internal static void DataFlash_Write4Bytes(INodeMap nodeMap, long offset, UInt32 data)
        {
            // Same word-to-page arithmetic as DataFlash_Read4Bytes; word 2 with 256-byte pages is
            // page 0, offset 8.
            long pageSize = GetDataPageSize(nodeMap);
            long numPages = GetDataNumPages(nodeMap);
            long pageNumber = 0;       // Memory page number to use
            long pageOffset = 0;       // Offset for DataFlashValue register to use
            pageNumber = (offset * sizeof(uint)) / pageSize;
            pageOffset = (offset * sizeof(uint)) - (pageNumber * pageSize);

            try
            {
                // Page and offset are selected before the value write, in the same order as the
                // read path.
                SetDataFlashPageNumber(nodeMap, pageNumber);
                SetDataFlashPageOffset(nodeMap, pageOffset);

                IInteger activePageValue = nodeMap.GetNode<IInteger>("ActivePageValue");
                activePageValue.Value = data;
            }
            catch (Exception ex)
            {
                // Write failures are logged and passed on to the caller, so DataFlashWrite's
                // catch sees them.
                ApplicationTracker.Log(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Datas the flash write.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="ms">The data stream.</param>
        internal static bool DataFlashWrite(INodeMap nodeMap, MemoryStream ms)
        {
            // An empty stream is refused, and the length must fit in a uint because it is stored
            // in header word 1.
            if (nodeMap == null || ms == null || ms.Length == 0 || ms.Length >= UInt32.MaxValue)
                return false;

            // Two header words plus the payload: 10 payload bytes give 18 bytes, which must not
            // exceed the flash size.
            uint totalByteSize = (uint)ms.Length + 2 * sizeof(uint);
            uint size = GetDataFlashSize(nodeMap);
            if (totalByteSize > size)
                return Report.Error(Errors.Cameras_PTGrey_InsufficientMemory);

            // Rounds up to whole words: 18 bytes gives 5 words, the header plus three payload
            // words, with the last 2 bytes of the final word left at zero.
            uint byteSize = (totalByteSize + sizeof(uint) - 1) / sizeof(uint);
            // GetBuffer returns the stream's underlying array, which can be longer than Length, so
            // only Length bytes are copied below. The caller must pass a stream whose buffer is
            // exposable, because GetBuffer throws otherwise.
            byte[] byteData = ms.GetBuffer();
            UInt32[] data = new UInt32[byteSize];
            data[0] = FLASH_ID;
            data[1] = Convert.ToUInt32(ms.Length);
            // Payload bytes start at byte offset 8 of the word array, which is word 2, right after
            // the marker and length words that DataFlashRead checks.
            Buffer.BlockCopy(byteData, 0, data, 8, (int)ms.Length);
            try
            {
                // Words are written in order from index 0, so the marker goes first; a failure
                // partway leaves the earlier words already written.
                for (int index = 0; index < data.Length; ++index)
                {
                    DataFlash_Write4Bytes(nodeMap, index, data[index]);
                }
            }
            catch (Exception ex)
            {
                // Cannot write
                return Report.Error(Errors.Cameras_PTGrey_RegisterWriteError + ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Sets the monochrome mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool SetMonochromeMode(INodeMap nodeMap)
        {
            // Preference order, where the first name the camera offers wins: Mono8 is chosen when
            // present, and Mono12 only when neither Mono8 nor Mono16 is offered.
            string[] modes = { "Mono8", "Mono16", "Mono12" };
            return SetBestMode(nodeMap, modes);
        }

        /// <summary>
        /// Sets the color mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        internal static bool SetColorMode(INodeMap nodeMap)
        {
            // Preference order for colour: the three-channel BGR and RGB names are tried before
            // the Bayer formats.
            string[] modes = { "BGR8", "RGB8", "RGB8Packed", "BGR8Packed", "BayerGR8", "BayerRG8", "BayerGB8", "BayerBG8" };
            return SetBestMode(nodeMap, modes);
        }

        /// <summary>
        /// Sets the best mode.
        /// </summary>
        /// <param name="nodeMap">The node map.</param>
        /// <param name="modes">The modes.</param>
        private static bool SetBestMode(INodeMap nodeMap, string[] modes)
        {
            if (nodeMap == null)
            {
                return false;
            }

            try
            {
                IEnum pixelFormat = nodeMap.GetNode<IEnum>("PixelFormat");
                // A snapshot of the symbolic names the PixelFormat node lists, matched below by
                // exact string comparison.
                string[] pixelFormats = pixelFormat.Symbolics.ToArray();

                // Walks modes in the caller's order and writes the first one the camera lists. It
                // returns false when none match or when any step throws, and nothing is logged in
                // either case.
                for (int index = 0; index < modes.Length; ++index)
                {
                    // Find a proper mode
                    if (pixelFormats.Contains(modes[index]))
                    {
                        pixelFormat.Value = modes[index];
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
    }
}
