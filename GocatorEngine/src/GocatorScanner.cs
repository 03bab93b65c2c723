/*
 * Drives a networked structured-light sensor through a native handle. It connects after discovery
 * and network checks, runs scans with optional HDR exposure stacks and marker captures, switches
 * between live video and trigger mode, sets projector patterns, polls health on a timer, and
 * upgrades firmware or network settings. Most sensor calls take lockObject and first check
 * IsConnected, which also detects a dropped link and raises a connection-changed notice. Exposures
 * are kept in milliseconds and converted to microseconds at the native boundary. Background video
 * and pattern changes are serialized through a ManualResetEvent that later calls wait on.
 */
using System;
using System.Runtime.InteropServices;
using System.Timers;
using System.Collections.Generic;
using Common;
using System.Threading;
using System.Diagnostics;
using PluggableScannerBase;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using System.Net;
using ImageHDR = Common.ImageProcessing.ImageHDR;
using LORBELIXImage = Common.ImageProcessing.LORBELIXImage;
using ImageMask = Common.ImageProcessing.ImageMask;
using Cams = GocatorEngine.Properties.Settings;

namespace GocatorEngine
{
    /// <summary>
    /// Pluggable scanner instance for Gocator scanners
    /// </summary>
    public class GocatorScanner : Scanner
    {
        #region Types

        /// <summary>
        /// Snapshot taken by SaveProjectorState. It holds the projected pattern, the exposure in
        /// milliseconds as read back from the sensor, and whether a restore should reapply only the
        /// pattern.
        /// </summary>
        private class ProjectorState
        {
            public readonly GocatorAPI.HdiVideoPatternType PatternType;
            public readonly double Exposure;
            public readonly bool PatternOnly;

            public ProjectorState(GocatorAPI.HdiVideoPatternType patternType, double exposure, bool patternOnly)
            {
                this.PatternType = patternType;
                this.Exposure = exposure;
                this.PatternOnly = patternOnly;
            }
        }

        /// <summary>
        /// One per-pixel exposure recommendation with its weight. GetRecommendedExposure sorts bins
        /// by Exposure ascending through CompareTo. Count is mutable because the backward pass of
        /// that method overwrites it to mark how much of each entry lies below the desired pixel
        /// total.
        /// </summary>
        private class CountedExposure : IComparable<CountedExposure>
        {
            public double Exposure;
            public int Count;

            public CountedExposure(double exposure, int count)
            {
                Exposure = exposure;
                Count = count;
            }

            public int CompareTo(CountedExposure other)
            {
                return Exposure.CompareTo(other.Exposure);
            }
        }

        /// <summary>
        /// Read-only copy of a native health record, built each time health is read. Both version
        /// quadruples are turned into dotted strings through FormatVersion.
        /// </summary>
        public class SensorHealth
        {
            public readonly string FirmwareVersion;
            public readonly string FireSyncVersion;
            public readonly double Temperature;
            public readonly double MemoryUsed;
            public readonly double MemoryCapacity;
            public readonly double StorageUsed;
            public readonly double StorageCapacity;
            public readonly double CpuUsed;
            public readonly double NetOutUsed;
            public readonly double NetOutCapacity;
            public readonly double Uptime;
            public readonly string CurrentState;
            public readonly uint[] CameraErrorCount;
            public readonly uint[] CameraDropCount;
            public readonly uint MessageInDrops;
            public readonly uint MessageOutDrops;

            internal SensorHealth(GocatorAPI.HdiSensorHealth health)
            {
                this.FirmwareVersion = GocatorScanner.FormatVersion(health.firmwareVersion.major, health.firmwareVersion.minor, health.firmwareVersion.release, health.firmwareVersion.build);
                this.FireSyncVersion = GocatorScanner.FormatVersion(health.fireSyncVersion.major, health.fireSyncVersion.minor, health.fireSyncVersion.release, health.fireSyncVersion.build);
                this.Temperature = health.temperature;
                this.MemoryUsed = health.memoryUsed;
                this.MemoryCapacity = health.memoryCapacity;
                this.StorageUsed = health.storageUsed;
                this.StorageCapacity = health.storageCapacity;
                this.CpuUsed = health.cpuUsed;
                this.NetOutUsed = health.netOutUsed;
                this.NetOutCapacity = health.netOutCapacity;
                this.Uptime = health.uptime;
                // State codes 1, 2 and 3 map to the localized conflict, ready and running texts; 0
                // and every other code read as unknown.
                switch (health.currentState)
                {
                    case 1:
                        this.CurrentState = Common.Resources.Messages.UI_Conflict;
                        break;
                    case 2:
                        this.CurrentState = Common.Resources.Messages.UI_Ready;
                        break;
                    case 3:
                        this.CurrentState = Common.Resources.Messages.UI_Running;
                        break;
                    default:
                        this.CurrentState = Common.Resources.Messages.UI_Unknown;
                        break;
                }
                this.CameraErrorCount = health.cameraErrorCount;
                this.CameraDropCount = health.cameraDropCount;
                this.MessageInDrops = health.messageInDrops;
                this.MessageOutDrops = health.messageOutDrops;
            }
        }

        /// <summary>
        /// HealthUpdate subscribers get no arguments and read Health themselves. UpgradeCallback
        /// receives the progress forwarded from the native upgrade, plus a final 1.0 on success.
        /// </summary>
        public delegate void HealthUpdateEventHandler();
        public delegate void UpgradeCallback(double progress);

        /// <summary>
        /// Carrier for address settings as dotted-decimal strings. SetNetworkInfo parses them with
        /// ParseDotDecimal, so an unparsable string becomes 0.
        /// </summary>
        public class NetworkInfo
        {
            public bool UseDHCP = false;
            public string IPAddress = String.Empty;
            public string SubnetMask = String.Empty;
            public string Gateway = String.Empty;

            public NetworkInfo() { }
        }
        #endregion

        #region Member Data

        /// <summary>
        /// Longest wait in milliseconds (120 s) that FlushStateTasks blocks for a pending
        /// background state task. After that it logs a timeout and carries on.
        /// </summary>
        private const int stateSignalTimeout = 120 * 1000;
        /// <summary>
        /// Mode values reported by HdiSensor_CurrentMode. IsVideoRunning, PauseLiveVideo and Status
        /// compare against them.
        /// </summary>
        private const uint captureModeVideo = 0;
        private const uint captureModeTriggered = 1;

        /// <summary>
        /// Native sensor handle; IntPtr.Zero means none. BeginSensorUpdate clears it while firmware
        /// or network changes run, so every IsConnected guard fails until OnConnect constructs a
        /// new handle.
        /// </summary>
        private IntPtr hdiSensor = IntPtr.Zero;
        /// <summary>
        /// Cleared during sensor updates so that OnConnect refuses to reconnect until
        /// EndSensorUpdate has waited for the device to come back.
        /// </summary>
        private bool allowConnection = true;
        /// <summary>
        /// Set only after a successful HdiSensor_Construct. It is cleared by Disconnect, or by
        /// IsConnected on a detected drop, which makes the disconnect error and notice fire only
        /// once per drop.
        /// </summary>
        private bool hdiSensorConnected = false;
        /// <summary>
        /// Kept in a field so the callback delegate handed to HdiSensor_Construct stays reachable
        /// while native code may still call it. Disconnect drops the reference.
        /// </summary>
        private GocatorAPI.HdiEventCallback eventDelegate;
        /// <summary>
        /// High-exposure preview mode. When true, the sensor shows scanExposure + hdrExposureSize
        /// and DoSetExposure stops recording into scanExposure.
        /// </summary>
        private bool showHighExposure = false;
        /// <summary>
        /// Both flags come from the connection type read right after construction. IsConnected
        /// reports true only for an operational connection. A maintenance connection suppresses the
        /// dropped-link handling but keeps the handle for IsMaintainable.
        /// </summary>
        private bool isOperational; 
        private bool isMaintenance;
        /// <summary>
        /// Guards native calls on hdiSensor and the handle swaps in OnConnect, Disconnect and
        /// BeginSensorUpdate.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Starts signaled, meaning no state task is pending. StartStateTask resets it, and the
        /// task sets it again in its finally block.
        /// </summary>
        private ManualResetEvent stateSignaler = new ManualResetEvent(true);
        /// <summary>
        /// Read by UpgradeProgress while HdiSensor_Upgrade runs; it is set only for the duration of
        /// UpgradeFirmware.
        /// </summary>
        private UpgradeCallback upgradeCallbackInstance = null;
        /// <summary>
        /// Null until SaveProjectorState succeeds; RestoreProjectorState does nothing while it is
        /// null.
        /// </summary>
        private ProjectorState savedState = null;
        [InfoField("Exposure")]
        public double scanExposure = 0;
        [InfoField("HDRExposureSize")]
        public double hdrExposureSize = 100;
        [InfoField("MarkerExposure")]
        public double markerExposure = 0;

        private HealthUpdateEventHandler healthUpdateHandler;
        /// <summary>
        /// Subscription without a lock. Each accessor builds a combined delegate from a snapshot
        /// and publishes it with CompareExchange. It loops when another thread replaced the field
        /// in between, so concurrent add and remove calls are not lost.
        /// </summary>
        public event HealthUpdateEventHandler HealthUpdate
        {
            add
            {
                HealthUpdateEventHandler handlerCopy, originalHandler;
                do
                {
                    originalHandler = healthUpdateHandler;
                    handlerCopy = (HealthUpdateEventHandler)System.Delegate.Combine(originalHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref healthUpdateHandler, handlerCopy, originalHandler) != originalHandler);
            }
            remove
            {
                HealthUpdateEventHandler handlerCopy, originalHandler;
                do
                {
                    originalHandler = healthUpdateHandler;
                    handlerCopy = (HealthUpdateEventHandler)System.Delegate.Remove(originalHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref healthUpdateHandler, handlerCopy, originalHandler) != originalHandler);
            }
        }
        /// <summary>
        /// Called after every health tick, including ticks that found the sensor gone and set
        /// Health to null, so subscribers must accept a null Health.
        /// </summary>
        private void CallHealthUpdate()
        {
            HealthUpdateEventHandler handler = healthUpdateHandler;
            if (handler != null) // this avoids race condition
                handler();
        }

        /// <summary>
        /// Set by HealthTimerTick when the sensor's outbound message-drop counter changed since the
        /// previous check. It is reset on connect, disconnect and a detected drop. IsNormal reports
        /// false while it is set.
        /// </summary>
        public bool poorConnection { get; private set; }
        /// <summary>
        /// Health poll timer. Its handler switches it off for the length of each tick, and
        /// OnConnect and Disconnect switch it on and off.
        /// </summary>
        readonly System.Timers.Timer healthUpdateTimer;
        /// <summary>
        /// messageDrops holds the drop counter seen at the last quality check. connectionCheckTicks
        /// counts successful ticks modulo 10, so the check runs once every ten ticks.
        /// </summary>
        private uint messageDrops = 0;
        private int connectionCheckTicks = 0;
        /// <summary>
        /// Whether live video was running when PauseLiveVideo last ran; ResumeLiveVideo uses it to
        /// choose between video and trigger mode.
        /// </summary>
        private bool isVideoRunning = false;

        #endregion

        #region Constructor Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_scannerID">Scanner id being of form "dir\scannerName\serialNum"</param>
        /// <param name="_scannerDir">String directory of the Scanner install (eg. dir\scannerName)</param>
        public GocatorScanner(string _scannerID, string _scannerDir)
            : base(_scannerID, _scannerDir)
        {
            // Update health every 1 second.           
            healthUpdateTimer = new System.Timers.Timer();
            healthUpdateTimer.Interval = 1000; // 1 second.
            healthUpdateTimer.Elapsed += (o, e) => HealthTimerTick();
            healthUpdateTimer.Enabled = false;
            // Start enables the timer, so the first tick fires about a second after construction.
            // With no sensor, that tick sets Health to null and leaves the timer off until
            // OnConnect enables it.
            healthUpdateTimer.Start();

            // Registers Report.HookMessageHandler with the native core library; the finalizer
            // replaces it with null.
            GocatorCore.GC_SetMessageHandler(Report.HookMessageHandler);
        }

        /// <summary>
        /// The finalizer only unregisters the message handler; it does not disconnect the sensor.
        /// </summary>
        ~GocatorScanner()
        {
            GocatorCore.GC_SetMessageHandler(null);
        }

        #endregion

        #region Virtual Overrides

        public override Caps caps
        {
            get { return (Caps)13; }
        }

        /// <summary>
        /// Gets the camera names
        /// </summary>
        /// <returns>Returns a list of strings</returns>
        public override List<string> GetCameraNames()
        {
            // There are two cameras.
            return new List<string> { scannerID + "::" + GocatorAPI.scanHead  ,
                                      scannerID + "::" + GocatorAPI.scanTail  ,
                                     null };
        }

        /// <summary>
        /// Gets the camera normal extensions
        /// </summary>
        /// <returns>Returns a list of strings</returns>
        public override List<string> GetCameraExtensions()
        {
            // One extension per entry returned by GetCameraNames, in the same order.
            return new List<string> { ".bmp", ".bmp", ".bmp" };
        }

        /// <summary>
        /// Gets a value indicating whether the scanner is operational 
        /// </summary>
        /// <returns>A boolean. <see langword="true"/> when scanner is connected. <see langword="false"/> otherwise.</returns>
        public override bool IsConnected()
        {
            // The handle and the connected flag must both be set before the native query runs.
            // After a drop the flag is cleared, so later calls return here without repeating the
            // error and notice.
            if (hdiSensor == IntPtr.Zero || !hdiSensorConnected) return false;

            bool connected = GocatorAPI.HdiSensor_IsConnected(hdiSensor) > 0;
            // A lost link during a maintenance connection is not treated as a drop, so the flags
            // stay as they are.
            if (!connected && !isMaintenance)
            {
                poorConnection = false;
                hdiSensorConnected = false;
                using (new Report.Quiet())
                    Report.Error(Common.Resources.Errors.ScannerHasDisconnected, base.ScannerName);

                // Wrapped in async call to avoid deadlocks.
                Task.Run(() => { EngineHandler.CallScannerConnectionChanged(scannerID); });
            }
            // A live maintenance connection still returns false, because only an operational
            // connection counts as connected for scanning, video and exposure calls.
            return connected && isOperational;
        }
        
        public override bool IsNormal()
        {
            return !poorConnection && enabled;
        }

        public bool IsMaintainable()
        {
            // True whenever a handle exists, even for a maintenance-only connection, so firmware
            // checks can run while IsConnected is false.
            if (hdiSensor == IntPtr.Zero) return false;
            return true;
        }

        public bool IsDiscoverable()
        {
            // Asks for the address of the sensor whose serial is ParseSerialNumber, without
            // needing a handle; success means the sensor answered.
            GocatorAPI.HdiAddressInfo info = new GocatorAPI.HdiAddressInfo();
            int ret = GocatorAPI.HdiSensor_Address(ParseSerialNumber, ref info);
            return ret == GocatorAPI.API_OK;
        }

        public bool IsFirmwareCurrent()
        {
            if (!IsMaintainable()) 
                return false;

            GocatorAPI.HdiVersion libraryVersion = new GocatorAPI.HdiVersion();
            GocatorAPI.HdiVersion firmwareVersion = new GocatorAPI.HdiVersion();

            uint result = GocatorCore.GC_MinimumFirmwareVersion(ref libraryVersion);
            if (result != GocatorAPI.GC_OK)
                return false;
            
            int ret = GocatorAPI.HdiSensor_FirmwareVersion(hdiSensor, ref firmwareVersion);
            if (ret != GocatorAPI.API_OK)
                return false;

            Version lib = new Version((int)libraryVersion.major, (int)libraryVersion.minor, (int)libraryVersion.release, (int)libraryVersion.build);
            Version fw = new Version((int)firmwareVersion.major, (int)firmwareVersion.minor, (int)firmwareVersion.release, (int)firmwareVersion.build);
            
            return fw.CompareTo(lib) >= 0 ;
        }

        public override bool IsCalibrated()
        {
            return !IsCalibratedOpenCV() || true;
        }

        internal bool IsModelSupported()
        {
            return IsScannerAllowed(Model, OptionCode);
        }

        /// <summary>
        /// Serial number parsed from scannerLocalID; a non-numeric id yields 0. Discovery, address
        /// queries and network changes all locate the sensor by this value.
        /// </summary>
        public uint ParseSerialNumber
        {
            get
            {
                uint id;
                if (!UInt32.TryParse(scannerLocalID, out id)) return 0;
                return id;
            }
        }

        /// <summary>
        /// Blocks until the last background state task has finished or the timeout passes; after a
        /// timeout, callers proceed anyway. Connect, video switching and projector-state calls
        /// flush first, so their native calls do not interleave with a queued pattern or video
        /// change.
        /// </summary>
        private void FlushStateTasks()
        {
            ApplicationTracker.Log("Flushing state tasks...");

            if (!stateSignaler.WaitOne(stateSignalTimeout))
                ApplicationTracker.Log("Flush timed out after " + stateSignalTimeout.ToString() + " ms");
            
            ApplicationTracker.Log("Done flushing state tasks.");
        }

        private void StartStateTask(Action a)
        {
            // Flushing before the reset keeps at most one state task pending at a time. The
            // finally Set releases waiters even if the action throws.
            FlushStateTasks();
            stateSignaler.Reset();
            // Run task on a background thread.
            Task.Factory.StartNew(() => 
            {
                try { a(); }
                finally { stateSignaler.Set(); }
            });
        }

        /// <summary>
        /// Discovers available scanners.
        /// </summary>
        /// <param name="ids">Out array of discovered scanner id's.</param>
        /// <param name="addresses">Out list of IP address info.</param>
        /// <returns></returns>
        private uint Discover(out uint[] ids, out GocatorAPI.HdiAddressInfo[] addresses)
        {
            ids = null;
            addresses = null;
            IntPtr idList = IntPtr.Zero;
            IntPtr addressList = IntPtr.Zero;
            uint scannerCount = 0;
            // The native discovery call allocates both lists, and the finally block frees them on
            // every path, including a zero count. Ids are copied as ints and reinterpreted as
            // uint. The i-th address struct is read at addressList + i ×
            // Marshal.SizeOf(HdiAddressInfo), so ids and addresses share indexes.
            GocatorAPI.HdiSensor_Discover(ref idList, ref addressList, ref scannerCount);

            try
            {
                // With no sensors found, both outputs stay null and 0 is returned, so callers must
                // test the count before indexing.
                if (scannerCount == 0)
                    return 0;

                ids = new uint[scannerCount];
                int[] intArray = new int[scannerCount];
                addresses = new GocatorAPI.HdiAddressInfo[scannerCount];
                int size = Marshal.SizeOf(typeof(GocatorAPI.HdiAddressInfo));
                Marshal.Copy(idList, intArray, 0, (int)scannerCount);
                for (int i = 0; i < scannerCount; i++)
                {
                    ids[i] = (uint) intArray[i];
                    IntPtr ptr = new IntPtr(addressList.ToInt64() + size * i);
                    addresses[i] = (GocatorAPI.HdiAddressInfo)Marshal.PtrToStructure(ptr, typeof(GocatorAPI.HdiAddressInfo));
                }
            }
            finally
            {
                GocatorAPI.HdiFree(idList);
                GocatorAPI.HdiFree(addressList);
            }

            return scannerCount;
        }

        /// <summary>
        /// Connects the scanner
        /// </summary>
        /// <returns>True if connected, false otherwise</returns>
        public override bool OnConnect()
        {
            // Pending state tasks are flushed first so that a queued video or pattern change does
            // not run against a handle that is about to be replaced.
            FlushStateTasks();
            if (!allowConnection)
                return false;

            bool wasConnected = false;
            poorConnection = false;
            try
            {
                // An existing operational connection returns true at once. wasConnected is then
                // true, so the finally block keeps the health timer running.
                if ((wasConnected = IsConnected()))
                    return true;

                ApplicationTracker.Log("Connecting to " + ScannerName + "...");

                // Tears down any previous handle, including a dropped or maintenance one, before
                // discovery. Disconnect also turns off the health timer.
                Disconnect();

                lock (lockObject)
                {
                    GocatorCore.GC_IsCalibrated(Dir);

                    uint[] ids;
                    GocatorAPI.HdiAddressInfo[] addrInfos;
                    // Discovery must list the sensor whose id equals the parsed serial. The
                    // matching entry supplies the address used to construct the handle, and an
                    // address of 0 counts as not found.
                    if (Discover(out ids, out addrInfos) == 0)
                        return false;

                    uint serialNumber = ParseSerialNumber;
                    uint sensorAddress = 0;
                    for (uint i = 0; i < ids.Length; i++)
                    {
                        if (ids[i] != serialNumber) continue;
                        sensorAddress = addrInfos[i].address;
                        break;
                    }

                    // Sensor not found.
                    if (sensorAddress == 0)
                        return false;

                    // If another discovered sensor uses the same address, there is an IP address conflict.
                    for (uint i = 0; i < ids.Length; i++)
                        if (ids[i] != serialNumber && sensorAddress == addrInfos[i].address)
                        {
                            // Any other discovered sensor with the same address aborts the
                            // connect, and the error names both serial numbers.
                            using (new Report.Quiet())
                                return Report.Error(
                                    String.Format(Common.Resources.Errors.IPConflictDetected, serialNumber, ids[i]));
                        }

                    // Ensure sensor is in same subnet as host adapter.
                    uint hostIPNetwork = 0;
                    // The host-side address used to reach this sensor is byte-swapped with
                    // HostToNetworkOrder, because IPAddress(long) takes its first octet from the
                    // lowest byte. If the query fails, the address stays IPAddress.None, which
                    // matches no adapter and leads to the invalid-configuration error below.
                    var ipaddress = IPAddress.None;
                    if (GocatorAPI.HdiSensor_LocalAddress(serialNumber, ref hostIPNetwork) == GocatorAPI.API_OK)
                    {
                        uint hostIPHost = (uint)IPAddress.HostToNetworkOrder((int)hostIPNetwork);
                        ipaddress = new IPAddress(hostIPHost);
                    }
                    ApplicationTracker.Log(string.Format("{1}: Sensor source IP:  {0}", ipaddress, ScannerName));
                    var adapters = Net.GetHostNetworkInfo();
                    var subnet = IPAddress.None;
                    // The host adapter that owns that local address supplies the subnet mask used
                    // for the conflict test.
                    foreach (var item in adapters)
                        if (ipaddress.Equals(item.ipAddress))
                        {
                            subnet = item.subnet;
                            break;
                        }
                    if (subnet.Equals(IPAddress.None))
                    {
                        using (new Report.Quiet())
                            return Report.Error(Common.Resources.Errors.ScannerInvalidIPConfiguration,
                                                ScannerName, ipaddress);
                    }
                    // Any other host adapter whose address lies in the same subnet, under that
                    // mask, refuses the connect. The message lists the sensor-side adapter and the
                    // conflicting one.
                    foreach (var item in adapters)
                    {
                        if (ipaddress.Equals(item.ipAddress))
                            continue;
                        if (Net.IsInSameSubnet(ipaddress, item.ipAddress, subnet))
                        {
                            var msg = string.Format(Common.Resources.Errors.SubnetConflictDetected,ScannerName);
                            msg += Environment.NewLine + String.Format(Common.Resources.Messages.ScannerAdapterMaskIP,
                                _ipAddress, ipaddress, subnet);
                            msg += Environment.NewLine + String.Format(Common.Resources.Messages.ConflictingAdapterIP,
                                item.ipAddress, item.subnet);
                            using (new Report.Quiet())
                                return Report.Error(msg);
                        }
                        
                    }

                    // Construction registers EventCallback. A failure is only logged:
                    // hdiSensorConnected stays false, so the IsConnected check after the lock
                    // returns false.
                    eventDelegate = new GocatorAPI.HdiEventCallback(EventCallback);
                    int constructResult = GocatorAPI.HdiSensor_Construct(ref hdiSensor, sensorAddress, string.Empty, eventDelegate, IntPtr.Zero);

                    if (constructResult != GocatorAPI.API_OK)
                        ApplicationTracker.Log(String.Format("HdiSensor_Construct({0},{1}) failed, ret={2}",
                            ScannerName, FormatDotDecimal(sensorAddress), constructResult));
                    else
                        hdiSensorConnected = true;

                    // The connection type is queried twice, once per flag. A handle that failed to
                    // construct leaves both flags false.
                    isOperational = hdiSensor != IntPtr.Zero 
                        && GocatorAPI.HdiSensor_ConnectionType(hdiSensor) == GocatorAPI.HdiConnectionType.HDI_CONNECTION_OPERATION;

                    isMaintenance = hdiSensor != IntPtr.Zero 
                        && GocatorAPI.HdiSensor_ConnectionType(hdiSensor) == GocatorAPI.HdiConnectionType.HDI_CONNECTION_MAINTENANCE;

                    // Hand scanning is switched off in the shared settings on every connect that
                    // gets past the network checks.
                    PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan = false;

                    if (hdiSensor != IntPtr.Zero)
                        OptionCode = GocatorAPI.HdiSensor_OptionCode(hdiSensor);
                }

                if (!IsConnected()) return false;
                
                // Model and OptionCode are read from the new handle. An unsupported combination
                // disconnects again and reports an error.
                scannerAllowed = IsScannerAllowed(Model, OptionCode);
                if (!scannerAllowed)
                {
                    Disconnect();
                    return Report.Error(Common.Resources.Errors.ScannerModelUnsupported);
                }

                // A failed backup into Dir returns false with wasConnected still false, so the
                // health timer stays off.
                if (!GocatorCore.GC_Backup(hdiSensor, Dir))
                    return false;

                int tempWidth = 0;
                int tempHeight = 0;
                // Both cameras take the single image size reported by the sensor.
                GocatorCore.GC_ImageSize(hdiSensor, ref tempWidth, ref tempHeight);
                cameraWidth[0] = cameraWidth[1] = tempWidth;
                cameraHeight[0] = cameraHeight[1] = tempHeight;

                // A configured positive scanExposure is pushed to the sensor. Otherwise the
                // sensor's current exposure, already converted to milliseconds, becomes
                // scanExposure.
                if (scanExposure > 0)
                    SetExposure(scanExposure);
                else
                {
                    double min, current, max;
                    if (GetExposureInfo(out min, out current, out max))
                        scanExposure = current;
                }

                GocatorAPI.HdiSensorHealth h = new GocatorAPI.HdiSensorHealth();
                // An initial health read must succeed, so Health is non-null before the timer,
                // Scan and the quality check use it.
                if (GocatorAPI.HdiSensor_Health(hdiSensor, ref h) != GocatorAPI.API_OK)
                    return false;
                
                Health = new SensorHealth(h);
                
                // A connected sensor idles in trigger mode, so external triggers reach
                // EventCallback.
                SetTriggerEnabled(true);

                EngineHandler.CallScannerConnectionChanged(scannerID);

                wasConnected = IsConnected();
                return wasConnected;
            }
            catch
            {
                // Any exception yields false; wasConnected then keeps the health timer off.
                return false;
            }
            finally
            {
                healthUpdateTimer.Enabled = wasConnected;
            }
        }

        /// <summary>
        /// Disconnects the scanner
        /// </summary>
        /// <returns>True if disconnected, false otherwise</returns>
        public override bool Disconnect()
        {
            // Under the lock, the timer and the callback reference are dropped first, so a late
            // tick finds no work. With no handle the method returns true without raising a notice.
            try
            {
                bool success;
                lock (lockObject)
                {
                    poorConnection = false;

                    healthUpdateTimer.Enabled = false;
                    eventDelegate = null;

                    // Scanner is already disconnected.
                    if (hdiSensor == IntPtr.Zero)
                        return true;

                    // GC_ShutDown's result becomes the return value. The handle and flags are
                    // cleared either way, so a failed shutdown still leaves this instance
                    // disconnected.
                    success = GocatorCore.GC_ShutDown(hdiSensor);
                    hdiSensor = IntPtr.Zero;
                    hdiSensorConnected = false;
                    isOperational = false;
                    isMaintenance = false;
                }
                // The connection-changed notice is raised after the lock is released.
                EngineHandler.CallScannerConnectionChanged(scannerID);

                return success;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rediscovers sensors and returns this serial's address, or 0 when discovery finds nothing
        /// or not this sensor. EndSensorUpdate polls it to learn when the device is back on the
        /// network. The address is only logged here, after the same byte swap OnConnect uses.
        /// </summary>
        private uint GetIPAddress()
        {
            uint[] ids;
            GocatorAPI.HdiAddressInfo[] addrInfos;
            uint scannerCount = Discover(out ids, out addrInfos);
            if (scannerCount == 0)
            {
                ApplicationTracker.Log(string.Format("{0}: GetIPAddress() - No scanners found during discovery.", ScannerName));
                return 0;
            }
            uint serialNumber = ParseSerialNumber;
            uint sensorAddress = 0;
            for (uint i = 0; i < scannerCount; i++)
            {
                if (ids[i] != serialNumber) continue;
                sensorAddress = addrInfos[i].address;
                break;
            }

            if (sensorAddress != 0)
            {
                uint hostIPHost = (uint)IPAddress.HostToNetworkOrder((int)sensorAddress);
                IPAddress ipaddress = new IPAddress(hostIPHost);
                ApplicationTracker.Log(string.Format("{0}: IP address found: {1}", ScannerName, ipaddress));
            }
            else
            {
                ApplicationTracker.Log(string.Format("{0}: Failed to get IP address.  Not found during discovery.", ScannerName));
            }
            return sensorAddress;
        }

        /// <summary>
        /// Switching the timer off at entry prevents a slow native health call from overlapping the
        /// next Elapsed event. The lock keeps the health query from interleaving with scans and
        /// video calls, which hold the same lock.
        /// </summary>
        private void HealthTimerTick()
        {
            healthUpdateTimer.Enabled = false;
            try
            {
                lock (lockObject)
                {
                    // With the sensor gone, Health becomes null and the return skips the re-enable
                    // at the end, so polling stops until OnConnect starts it again. The finally
                    // block still notifies subscribers.
                    if (!IsConnected())
                    {
                        Health = null;
                        return;
                    }

                    GocatorAPI.HdiSensorHealth h = new GocatorAPI.HdiSensorHealth();
                    // A failed health read keeps the previous Health and re-enables the timer, so
                    // the read is retried on the next tick.
                    if (GocatorAPI.HdiSensor_Health(hdiSensor, ref h) != GocatorAPI.API_OK)
                    {
                        healthUpdateTimer.Enabled = true;
                        return;
                    }
                    Health = new SensorHealth(h);
                }

                // Check the connection quality every 10 ticks.
                if (connectionCheckTicks == 0)
                {
                    // Any change of the outbound drop counter since the last check marks the link
                    // poor. Example: counter 5 at one check and 8 ten ticks later sets
                    // poorConnection and notifies; still 8 at the next check clears it and
                    // notifies again. The first check compares against 0, so a sensor that already
                    // has drops starts out poor.
                    bool currentlyPoor = messageDrops != Health.MessageOutDrops;
                    if (currentlyPoor != poorConnection)
                    {
                        poorConnection = currentlyPoor;
                        EngineHandler.CallScannerConnectionChanged(scannerID);
                    }

                    messageDrops = Health.MessageOutDrops;
                }
                // The counter wraps at 10, so the check runs on the first of every ten successful
                // ticks.
                connectionCheckTicks = (connectionCheckTicks + 1) % 10;
            }
            finally 
            {
                CallHealthUpdate();
            }

            
            // Reached only after a successful health read, so polling continues only while the
            // sensor stays connected.
            healthUpdateTimer.Enabled = true;
        }

        /// <summary>
        /// Method called before the scan process begins
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        public override bool PreScan()
        {
            // Stops video and trigger mode before a scan and records whether video was running, so
            // PostScan can restore it.
            bool r = PauseLiveVideo();
            if (!r) ApplicationTracker.Log("ERROR: Could not pause live video.");
            return r;
        }

        /// <summary>
        /// Method to scan
        /// </summary>
        /// <param name="_scan">The scan context, includes parameters</param>
        /// <returns>bool</returns>
        public override bool Scan(Scan _scan)
        {
            return Scan(_scan, false);
        }

        /// <summary>
        /// HDR variant: the sensor steps through GetHDRSteps, from scanExposure up to scanExposure
        /// + hdrExposureSize.
        /// </summary>
        public override bool ScanHDR(Scan _scan)
        {
            return Scan(_scan, true);
        }

        /// <summary>
        /// Scans scene with or without HDR.  When HDR is enabled, exposure bounds will be
        /// employed.
        /// </summary>
        /// <param name="_scan"></param>
        /// <param name="hdr"></param>
        /// <returns></returns>
        public bool Scan(Scan _scan, bool hdr)
        {
            try
            {
                // Only an exact GocatorScan is accepted. The type is compared for equality, so a
                // subclass also returns false.
                if (_scan.GetType() != typeof(GocatorScan)) return false;
                GocatorScan gocatorScan = (GocatorScan)_scan;

                lock (lockObject)
                {
                    if (!IsConnected()) return false;

                    // Configure the sensor.
                    bool writeToDisk = PluggableScannerBase.Properties.Settings.Default.Scanning_WriteToDisk;
                    // Wide phase follows the high-sensitivity capability and is set before the
                    // frame counts are read. When it is on, the wide scan and wide phase counts
                    // are used. The temperature from the current Health is stored with the scan
                    // properties.
                    GocatorAPI.HdiSensor_EnableWidePhase(hdiSensor, this.CapsHighSensitivityEnabled);
                    gocatorScan.Init(this, rotaryAngles);
                    gocatorScan.InitProperties(GocatorAPI.HdiSensor_Id(hdiSensor), 
                                               GocatorAPI.NUMCAM, 
                                               (int)(CapsHighSensitivityEnabled ? 
                                                     GocatorAPI.HdiSensor_WideScanFrameCount(hdiSensor) : 
                                                     GocatorAPI.HdiSensor_ScanFrameCount(hdiSensor)), 
                                               (int)GocatorAPI.HdiSensor_ReferenceFrameCount(hdiSensor), 
                                               (int)GocatorAPI.HdiSensor_StripeFrameCount(hdiSensor), 
                                               (int)GocatorAPI.HdiSensor_PhaseFrameCount(hdiSensor),
                                               CapsHighSensitivityEnabled ? (int)GocatorAPI.HdiSensor_WidePhaseFrameCount(hdiSensor) : 0,
                                               Health.Temperature);

                    // With disk output, the scan description and calibration are written into the
                    // scan directory before the sensor starts. An OpenCV calibration file is
                    // copied as well, and the sensor's advance pattern is enabled. Any copy
                    // failure aborts the scan.
                    if (writeToDisk)
                    {
                        gocatorScan.Save();
                        if (!CopyCalibration(gocatorScan.Dir)) return false;
                        if (IsCalibratedOpenCV()) 
                        {
                            if (!Files.CopyFile(calibrationFullName, gocatorScan.calibrationFileFullName)) return false;
                            GocatorAPI.HdiSensor_EnableAdvancePattern(hdiSensor, 1); 
                        }
                    }

                    // Setup HDR for scanning, if requested.
                    if (hdr)
                    {
                        // Steps are computed in milliseconds, sent to the sensor in microseconds
                        // and logged in milliseconds. For example, steps 2, 4.5, 8.25 and 10 are
                        // sent as 2000, 4500, 8250 and 10000.
                        List<double> steps = GetHDRSteps();
                        double[] stepsArray = MilliToMicro(steps).ToArray();
                        GocatorAPI.HdiSensor_SetHdrExposures(hdiSensor, stepsArray, (uint)stepsArray.Length);
                        string exposureSteps = String.Empty;
                        for (int i = 0; i < steps.Count; ++i)
                        {
                            if (i != 0) exposureSteps += ", ";
                            exposureSteps += steps[i].ToString();
                        }
                        ApplicationTracker.Log("HDR enabled, exposure steps = " + exposureSteps);
                    }
                    else
                    {
                        ApplicationTracker.Log("HDR disabled, exposure = " + scanExposure.ToString());
                    }

                    // Run the scan, finally disabling HDR when completed.
                    bool scanSucceeded = true;
                    try
                    {
                        // Marker images are taken at markerExposure before the scan. The previous
                        // scanExposure is restored in a finally block, so a failed marker capture
                        // does not leave the marker exposure set.
                        if (HasMarkerExposure())
                        {
                            double currentExp = scanExposure;
                            base.SetExposure(markerExposure);
                            try
                            {
                                List<String> paths = gocatorScan.MarkerImageNamesFullPath;
                                GocatorCore.GC_LensCapture(hdiSensor, paths.ToArray(), paths.Count);
                            }
                            finally
                            {
                                base.SetExposure(currentExp);
                            }
                        }

                        // HDR is set on or off for each scan. The surrounding finally switches it
                        // off afterwards, including when StartScan fails.
                        GocatorAPI.HdiSensor_EnableHdr(hdiSensor, hdr);

                        ApplicationTracker.Log("Starting scan...");
                        int ret = GocatorAPI.HdiSensor_StartScan(hdiSensor);
                        if (ret != GocatorAPI.API_OK)
                        {
                            ApplicationTracker.Log("ERROR: Could not start scanner, error code = " + ret.ToString());
                            return Report.Error();
                        }

                        // We use triggers, so data isn't going to be available immediately.  We are only
                        // going to send requests for pending data, which will block until the data arrives.
                        var names = gocatorScan.ScanImageNamesFullPath;
                        // Restarted just before capture. EventCallback stops it on the
                        // capture-completed event and reports the elapsed seconds.
                        captureTimer.Restart();

                        // Without mesh generation, the sensor writes raw images to the two name
                        // lists. With generation, the core library processes frames inline with a
                        // processor for Dir configured from the scan. It writes the images and raw
                        // mesh only when disk output is on and passes null paths otherwise.
                        if (gocatorScan.generateType == PluggableScannerBase.Scan.GenerateType.None)
                        {
                            int rc = GocatorAPI.HdiSensor_CaptureScan(hdiSensor,
                                                                      names[0].ToArray(),
                                                                      names[1].ToArray(),
                                                                      (uint)gocatorScan.NumImages);
                            scanSucceeded = rc == GocatorAPI.API_OK;
                        }
                        else
                        {
                            IntPtr processor = GocatorCore.GC_GetProcessor(Dir);

                            if (processor == IntPtr.Zero)
                                return Report.Error();

                            GocatorPlugin.UpdateProcessSettings(processor, gocatorScan);

                            scanSucceeded = GocatorCore.GC_ScanInline(hdiSensor,
                                                                      processor,
                                                                      writeToDisk ? names[0].ToArray() : null,
                                                                      writeToDisk ? names[1].ToArray() : null,
                                                                      (uint)gocatorScan.NumImages,
                                                                      writeToDisk ? gocatorScan.RawMeshFileFullName : null,
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_Passes,
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Erosion,
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance,
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DegenerateTriTol,
                                                                      gocatorScan.scaleFXYZ[0],
                                                                      gocatorScan.scaleFXYZ[1],
                                                                      gocatorScan.scaleFXYZ[2],
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan,
                                                                      gocatorScan.generateType == PluggableScannerBase.Scan.GenerateType.Range,
                                                                      PluggableScannerBase.Properties.Settings.Default.Processing_Export_PointsFiltered);
                        }

                        ApplicationTracker.Log("Stopping scan...");
                        // Stop runs after either capture path; its failure is only logged and does
                        // not fail the scan.
                        int result = GocatorAPI.HdiSensor_Stop(hdiSensor);
                        if (result != GocatorAPI.API_OK)
                            ApplicationTracker.Log("ERROR: failed to stop scanner, error code = " + result.ToString());
                    }
                    finally
                    {
                        GocatorAPI.HdiSensor_EnableHdr(hdiSensor, false);
                    }

                    // A failed capture or inline processing is reported only after HDR has been
                    // switched off.
                    if (!scanSucceeded)
                        return Report.Error();
                }

                return true;
            }
            catch (Exception ex)
            {
                return Report.Error(Common.Resources.Errors.Exception, ex.Message);
            }
        }

        /// <summary>
        /// Method called after the scan process finishes.  Resumes live video.
        /// </summary>
        /// <returns></returns>
        public override bool PostScan()
        {
            // Restores video if PauseLiveVideo found it running; otherwise it re-enables trigger
            // mode.
            return ResumeLiveVideo();
        }

        /// <summary>
        /// Method to delete the calibration
        /// </summary>
        public override void DeleteCalibration()
        {
        }

        /// <summary>
        /// Copies the calibration kept in the install directory into scanDir through the core
        /// library.
        /// </summary>
        private bool CopyCalibration(string scanDir)
        {
            return GocatorCore.GC_CopyCalibration(Dir, scanDir);
        }
        #endregion

        #region IScannerCapture

        /// <summary>
        /// Captures images with the current hardware settings.
        /// </summary>
        /// <param name="imgNamesFullPath">List of strings</param>
        /// <returns>True when successful, false otherwise</returns>
        public override bool LensCapture(List<string> imgNamesFullPath)
        {
            try
            {
                lock (lockObject)
                {
                    if (!IsConnected()) return false;

                    // A longer list is cut to its first NUMCAM entries before capture.
                    if (imgNamesFullPath.Count > GocatorAPI.NUMCAM)
                        imgNamesFullPath = imgNamesFullPath.GetRange(0, GocatorAPI.NUMCAM);

                    return GocatorCore.GC_LensCapture(hdiSensor, imgNamesFullPath.ToArray(), imgNamesFullPath.Count);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Video counts as running only when connected and the sensor mode is captureModeVideo;
        /// triggered and other modes return false.
        /// </summary>
        public override bool IsVideoRunning()
        {
            if (!IsConnected()) return false;

            return GocatorAPI.HdiSensor_CurrentMode(hdiSensor) == captureModeVideo;
        }

        protected override bool DoStartVideo()
        {
            // A zero handle returns false at once. Otherwise, a lost operational connection is
            // retried through OnConnect before video starts.
            IntPtr ptr = hdiSensor;
            if (ptr == IntPtr.Zero || (!IsConnected() && !OnConnect())) return false;
            // Trigger mode is stopped first, since SetTriggerEnabled(false) issues HdiSensor_Stop.
            SetTriggerEnabled(false);
            
            try
            {
                lock (lockObject)
                {
                    // Video runs with the configured subsampling on both axes. DoStopVideo and
                    // CaptureHDR reset both axes to 1 for full-resolution captures.
                    uint subsample = (uint)Cams.Default.Cameras_HDI_VideoSubsample;
                    if (GocatorAPI.HdiSensor_SetXSubsampling(ptr, subsample) != GocatorAPI.API_OK)
                        return false;
                    if (GocatorAPI.HdiSensor_SetYSubsampling(ptr, subsample) != GocatorAPI.API_OK)
                        return false;

                    ApplicationTracker.Log("Starting video...");
                    if (GocatorAPI.HdiSensor_StartVideo(ptr) != GocatorAPI.API_OK)
                        return false;

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        protected override bool DoStopVideo()
        {
            if (!IsConnected()) return false;
            try
            {
                lock (lockObject)
                {
                    if (GocatorAPI.HdiSensor_SetXSubsampling(hdiSensor, 1) != GocatorAPI.API_OK)
                        return false;
                    if (GocatorAPI.HdiSensor_SetYSubsampling(hdiSensor, 1) != GocatorAPI.API_OK)
                        return false;

                    ApplicationTracker.Log("Stopping video...");
                    return GocatorAPI.HdiSensor_Stop(hdiSensor) == GocatorAPI.API_OK;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Video

        /// <summary>
        /// If live video is running, this stops it and saves whether video was running.
        /// </summary>
        /// <returns>True if video transition was successful, false otherwise.</returns>
        public bool PauseLiveVideo()
        {
            // Records whether video was running before stopping it, then stops trigger mode too.
            // The result reflects only the video stop, which fails when the connection is gone.
            FlushStateTasks();
            if (!IsConnected() && !OnConnect()) return false;

            try
            {
                lock (lockObject) isVideoRunning = GocatorAPI.HdiSensor_CurrentMode(hdiSensor) == captureModeVideo;

                bool video = DoStopVideo();
                SetTriggerEnabled(false);

                return video;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resumes video if video was running as indicated by earlier call to PauseLiveVideo()
        /// </summary>
        /// <returns>True if video transition was successful, false otherwise.</returns>
        public bool ResumeLiveVideo()
        {
            FlushStateTasks();
            // When no video was recorded, the sensor is returned to trigger mode instead.
            if (!isVideoRunning)
                return SetTriggerEnabled(true);
            if (!IsConnected() && !OnConnect()) return false;

            try
            {
                // Video restarts on a background state task, so true only means the task was
                // queued. Later FlushStateTasks calls wait for it.
                StartStateTask(() => DoStartVideo());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override System.Drawing.Imaging.PixelFormat GetCameraPixelFormat()
        {
            // One byte per pixel; the capture buffers below are sized as width × height bytes on
            // that basis.
            return System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
        }

        /// <summary>
        /// Captures an image of type Grayscale.
        /// </summary>
        /// <param name="camID">Camera ID.  0 or 1 when capturing scan images.</param>
        /// <param name="bmp"></param>
        /// <returns>True if capture succeeds, false otherwise</returns>
        public override bool CaptureVideoImage(int camID, ref System.Drawing.Bitmap bmp)
        {
            lock (lockObject)
            {
                // Valid only while video runs. The bitmap is reused when its size matches the
                // sensor image and is replaced otherwise, with the old one disposed, so callers
                // must keep the ref result.
                if (!IsVideoRunning()) return false;

                int w = 0, h = 0;
                GocatorCore.GC_ImageSize(hdiSensor, ref w, ref h);
                if (bmp == null || bmp.Width != w || bmp.Height != h)
                {
                    if (bmp != null) bmp.Dispose();
                    bmp = ImageProcessing.InitGreyscaleImage(w, h, GetCameraPixelFormat());
                }
                if (bmp == null) return false;

                using (BitmapAccessor bmpData = bmp.Lock(System.Drawing.Imaging.ImageLockMode.ReadWrite))
                {
                    try
                    {
                        // The length passed is width × height; for example, 640 × 480 gives 307200
                        // bytes, one per 8-bit pixel.
                        int ret = GocatorAPI.HdiSensor_CaptureImage(hdiSensor, 
                                                                    (uint)camID, 
                                                                    bmpData.BmpData.Scan0, 
                                                                    (uint)(bmpData.BmpData.Width * bmpData.BmpData.Height));
                        return ret == GocatorAPI.API_OK;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Captures a sequence image of type Grayscale from either camera.
        /// </summary>
        /// <param name="camIdx">Index of the camera that captured the image.</param>
        /// <param name="frameIdx">For HDR mode, the exposure index.</param>
        /// <param name="bmp"></param>
        /// <returns>True when successful, false otherwise</returns>
        public bool CaptureSequenceImage(out uint camIdx, out uint frameIdx, ref System.Drawing.Bitmap bmp)
        {
            // Reads the next frame of a running sequence and reports which camera produced it and,
            // in HDR mode, its index in the exposure list; CaptureHDR files frames by these. The
            // size comes from the sensor's image width and height, not from GC_ImageSize.
            lock (lockObject)
            {
                camIdx = 0;
                frameIdx = 0;
                int w =(int) GocatorAPI.HdiSensor_ImageWidth(hdiSensor), h =(int) GocatorAPI.HdiSensor_ImageHeight(hdiSensor);
 
                if (bmp == null || bmp.Width != w || bmp.Height != h)
                {
                    if (bmp != null) bmp.Dispose();
                    bmp = ImageProcessing.InitGreyscaleImage(w, h, GetCameraPixelFormat());
                }

                System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                                                                         System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                                                         bmp.PixelFormat);

                try
                {
                    int ret = GocatorAPI.HdiSensor_CaptureSequenceImage(hdiSensor, 
                                                                        ref camIdx, 
                                                                        ref frameIdx, 
                                                                        bmpData.Scan0, 
                                                                        (uint)(bmpData.Width * bmpData.Height));
                    // A native failure is reported inside a Report.Quiet scope and returns false.
                    // The finally block unlocks the bits on every path.
                    if (ret != GocatorAPI.API_OK)
                    {
                        using (new Report.Quiet())
                            Report.Error("CaptureSequenceImage() failed with result code: " + ret.ToString());
                    }
                    return ret == GocatorAPI.API_OK;
                }
                catch (Exception ex)
                {
                    using (new Report.Quiet())
                        return Report.Error(Common.Resources.Errors.Exception, ex.Message);
                }
                finally
                {
                    if (bmpData != null) bmp.UnlockBits(bmpData);
                }
            }
        }

        /// <summary>
        /// Sets the exposure.
        /// </summary>
        /// <param name="exp">The exposure value, in milliseconds</param>
        /// <returns>True when successful, false otherwise</returns>
        protected override bool DoSetExposure(double exp)
        {
            // Milliseconds are converted to microseconds at the native call; for example, 2.5 ms
            // becomes 2500. In high-exposure mode the value shown is the upper bound, so it is not
            // stored as scanExposure.
            if (!IsConnected()) return false;

            try
            {
                if (!showHighExposure) scanExposure = exp;
                lock (lockObject)
                    return GocatorAPI.HdiSensor_SetExposure(hdiSensor, exp * 1000.0) == GocatorAPI.API_OK;
            }
            catch { }
            return false;
        }
        
        /// <summary>
        /// Sets the lower and upper exposure bounds.  For non-HDR scanning, lowerExposure is used.
        /// For HDR, lowerExposure is the start exposure, and upperExposure is the end exposure used in
        /// HDR mode.
        /// </summary>
        /// <param name="lowerExposure"></param>
        /// <param name="upperExposure"></param>
        /// <param name="triggerEvents"></param>
        /// <returns></returns>
        public override bool SetExposureBounds(double lowerExposure, double upperExposure, bool triggerEvents)
        {
            // Example: bounds of 4 and 12 ms store scanExposure 4 and hdrExposureSize 8, then show
            // 12 in high-exposure mode or 4 otherwise. Both fields are stored before the sensor
            // write, so they keep their new values even if that write fails.
            this.scanExposure = lowerExposure;
            hdrExposureSize = upperExposure - lowerExposure;
            return base.SetExposure(showHighExposure ? upperExposure : lowerExposure, triggerEvents);
        }

        public override double GetScanExposure()
        {
            return this.scanExposure;
        }

        /// <summary>
        /// Gets exposure info in milliseconds.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="current"></param>
        /// <param name="max"></param>
        public override bool GetExposureInfo(out double min, out double current, out double max)
        {
            // All three outputs stay 0 when disconnected or when a native call throws. Values
            // arrive in microseconds and are divided by 1000, so 12000 becomes 12 ms.
            min = current = max = 0;
            if (!IsConnected()) return false;
            try
            {
                lock (lockObject)
                {
                    min = GocatorAPI.HdiSensor_ExposureMin(hdiSensor) / 1000.0;
                    max = GocatorAPI.HdiSensor_ExposureMax(hdiSensor) / 1000.0;
                    current = GocatorAPI.HdiSensor_Exposure(hdiSensor) / 1000.0;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the projection exposure mode.  True for high contrast/higher exposure, false otherwise.
        /// </summary>
        /// <returns>True for high-constrast/higher-exposure mode, false otherwise.</returns>
        public bool GetExposureMode()
        {
            return showHighExposure;
        }

        /// <summary>
        /// Sets the projection exposure mode.  By convention, true indicates
        /// that a "high" exposure profile wil be used when adjusting exposure
        /// values.
        /// </summary>
        /// <param name="highExposureMode">True for high-exposure/high-contrast mode, 
        /// false for low-exposure/low-contrast mode.</param>
        public void SetExposureMode(bool highExposureMode)
        {
            // A repeated mode returns without touching the sensor. Switching on shows scanExposure
            // + hdrExposureSize, for example 4 + 8 = 12 ms; switching off shows scanExposure
            // again.
            if (showHighExposure == highExposureMode) return;
            showHighExposure = highExposureMode;
            double exp = showHighExposure ? scanExposure + hdrExposureSize : scanExposure;
            base.SetExposure(exp);
        }

        public override void IncrementExposure(int nSteps)
        {
            if (!IsConnected()) return;
            // Uses the same step size and increment factor that build the HDR exposure ladder.
            AdjustExposure(nSteps, Cams.Default.Scanning_HDR_ExposureStepSize, Cams.Default.Scanning_HDR_ExposureIncrementFactor);
        }

        /// <summary>
        /// Adjusts exposure by specified increment.  This routine is generic such that 
        /// any hard-coded constants need to be specified as parameters.
        /// </summary>
        /// <param name="nSteps"></param>
        /// <param name="stepVal"></param>
        /// <param name="factor"></param>
        public bool AdjustExposure(int nSteps, double stepVal, double factor)
        {
            // Starts from the sensor's current exposure, adds nSteps × stepVal, then multiplies by
            // factor. Example: current 5 ms, stepVal 1, nSteps 2 and factor 1.2 give (5 + 2) × 1.2
            // = 8.4 ms, capped at the sensor maximum. A negative result becomes 0.01 ms; values
            // between 0 and the sensor minimum are passed on unchanged.
            if (!IsConnected()) return false;
            double exp, min, max;
            if (!GetExposureInfo(out min, out exp, out max)) return false;

            exp = (exp + stepVal * nSteps) * factor;
            if (exp < 0) exp = 0.01;
            if (exp > max) exp = max;
            return SetExposure(exp);
        }
        #endregion

        #region Auto Exposure

        public override double GetExposureSize()
        {
            return hdrExposureSize;
        }

        public override bool SetExposureSize(double size)
        {
            // Only the stored HDR width changes; nothing reaches the sensor until an exposure is
            // next applied.
            hdrExposureSize = size;
            return true;
        }

        /// <summary>
        /// Performs an automatic exposure search, adjusting the lower and upper exposure bounds 
        /// appropriately.
        /// </summary>
        /// <param name="hdrRecommended">True when HDR recommended based on difference between upper and lower exposures.</param>
        /// <returns>True when success, false otherwise.</returns>
        public override bool AutoSetExposure(out bool hdrRecommended)
        {
            // Video is stopped for the search and restarted in the finally block, whatever the
            // outcome.
            hdrRecommended = false;
            if (!IsConnected()) return false;
            bool wasRunning = IsVideoRunning();
            if (wasRunning) DoStopVideo();
            try
            {
                double upperExposure = 0, lowerExposure = 0;
                if (!ExposureSearch(out lowerExposure, out upperExposure))
                    return false;

                // The search bounds become scanExposure and hdrExposureSize, and the sensor shows
                // the bound that matches the current exposure mode.
                SetExposureBounds(lowerExposure, upperExposure, false);

                // HDR is suggested when the range is wide relative to its top. For example, lower
                // 4 and upper 12 ms give (12 − 4) / 12 ≈ 0.67, which is compared with the
                // configured factor.
                double diffFactor = (upperExposure - lowerExposure) / upperExposure;
                hdrRecommended = diffFactor > PluggableScannerBase.Properties.Settings.Default.Scanning_AutoHDR_DiffFactor;

                // The projector is left on the black pattern after the search; a failure to set it
                // returns false.
                if (GocatorAPI.HdiSensor_SetVideoPatternType(hdiSensor,
                                                             GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_BLACK) != GocatorAPI.API_OK)
                    return false;
            }
            finally
            {
                if (wasRunning) DoStartVideo();
            }
            return true;
        }
        
        /// <summary>
        /// Runs across the whole sensor range: the step list goes from the minimum to min(current +
        /// (max − min), max). White and black stacks are captured from both cameras, edges found in
        /// the white stacks become weight maps, and each camera gets its own range. The result
        /// takes the lower of the two low bounds and the higher of the two high bounds.
        /// UIHook.abort is checked between stages and makes the search return false.
        /// </summary>
        [ProfileOnly]
        private bool ExposureSearch(out double lowerExposure, out double upperExposure)
        {
            using (new Tracker())
            {
                lowerExposure = upperExposure = 0;
                double currentExposure, min, max;
                if (!GetExposureInfo(out min, out currentExposure, out max)) return false;

                // Capture exposure Light/Dark images.
                var exposureList = GetHDRSteps(min, max);

                ImageHDR cam1HDRLight, cam2HDRLight;
                ImageHDR cam1HDRDark, cam2HDRDark;

                if (!CaptureSolidHDR(exposureList, out cam1HDRLight, out cam2HDRLight)) return false;
                if (UIHook.abort) return false;
                // The white pattern is captured before the black one, so the black capture leaves
                // the projector black.
                if (!CaptureBlackHDR(exposureList, out cam1HDRDark, out cam2HDRDark)) return false;

                // Generate Canny images form HDR images.
                Bitmap cam1Canny, cam2Canny;
                if (!GenerateCannyImages(exposureList, cam1HDRLight, cam2HDRLight, out cam1Canny, out cam2Canny)) return false;

                if (UIHook.abort) return false;

                // Canny filter.
                Bitmap cam1WeightedCanny, cam2WeightedCanny;
                if (!DoCannyWeightings(cam1Canny,
                                       cam2Canny, 
                                       out cam1WeightedCanny, 
                                       out cam2WeightedCanny)) 
                    return false;

                if (UIHook.abort) return false;

                // Calculate recommended exposure times.
                double cam2LowExposure, cam2HighExposure, cam1LowExposure, cam1HighExposure;
                if (!GetRecommendedExposure(exposureList,
                                            cam1HDRLight,
                                            cam1HDRDark,
                                            cam1WeightedCanny, 
                                            out cam1LowExposure, 
                                            out cam1HighExposure)) 
                    return false;

                if (UIHook.abort) return false;

                if (!GetRecommendedExposure(exposureList,
                                            cam2HDRLight,
                                            cam2HDRDark,
                                            cam2WeightedCanny,
                                            out cam2LowExposure, 
                                            out cam2HighExposure)) 
                    return false;

                lowerExposure = Math.Min(cam1LowExposure, cam2LowExposure);
                upperExposure = Math.Max(cam1HighExposure, cam2HighExposure);
            }

            return true;
        }

        /// <summary>
        /// Writes one light and one dark PNG per exposure index, plus the two edge maps. Each file
        /// name is prefix plus a suffix, so the prefix must include any directory and separator.
        /// </summary>
        private void SaveDebugImages(string prefix, 
                                     List<double> exposureList, 
                                     ImageHDR camHDRLight,
                                     ImageHDR camHDRDark,
                                     Bitmap canny,
                                     Bitmap weightedCanny)
        {
            for (int i = 0; i < exposureList.Count; ++i)
            {
                var light = camHDRLight.GetImage(ImageHDR.HDRNormalizeMode.BIT_MAP, exposureList[i]);
                var dark = camHDRDark.GetImage(ImageHDR.HDRNormalizeMode.BIT_MAP, exposureList[i]);
                light.Save(prefix + "ExLight-" + i + ".png", System.Drawing.Imaging.ImageFormat.Png);
                dark.Save(prefix + "ExDark-" + i + ".png", System.Drawing.Imaging.ImageFormat.Png);
            }

            canny.Save(prefix + "Canny.png", System.Drawing.Imaging.ImageFormat.Png);
            weightedCanny.Save(prefix + "CannyWeighted.png", System.Drawing.Imaging.ImageFormat.Png);
        }

        /// <summary>
        /// Native image helpers. GenerateCanny and DoCannyWeightings pass the same image as input
        /// and output, so both filters work in place.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_GenerateCannyImage2(ref LORBELIXImage inputImage,
                                                          ref LORBELIXImage outputImage,
                                                          double t1,
                                                          double t2,
                                                          int aSize);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_BlurImage2(ref LORBELIXImage inputImage,
                                                 ref LORBELIXImage outputImage,
                                                 int blurRadius);

        /// <summary>
        /// Converts the bitmap to the native image type, runs edge detection in place with
        /// thresholds 30 and 100 and aperture 3, and converts the result back. The native image is
        /// freed in finally. Null means a conversion or the detector failed.
        /// </summary>
        [ProfileOnly]
        Bitmap GenerateCanny(Bitmap bmp)
        {
            Bitmap canny = null;
            using (new Tracker())
            {
                var inputImage = new LORBELIXImage();
                if (!ImageProcessing.BitmapToLORBELIXImage(bmp, ref inputImage)) return null;

                try
                {
                    if (!CC_GenerateCannyImage2(ref inputImage,
                                          ref inputImage,
                                          30.0,  // t1 low          
                                          100.0, // t2 high    
                                          3))    // sobel aperture size
                    {                   
                        return null;
                    }

                    if (!ImageProcessing.LORBELIXImageToBitmap(ref inputImage, out canny)) return null;
                }
                finally
                {
                    ImageProcessing.FreeLORBELIXImage(ref inputImage);
                }
            }
            return canny;
        }

        /// <summary>
        /// Generate per-HDR Canny images, and combine by taking pixel-wise maximum
        /// of all the images.
        /// </summary>
        /// <param name="exposureList"></param>
        /// <param name="cam1HDR"></param>
        /// <param name="cam2HDR"></param>
        /// <param name="cam1Canny"></param>
        /// <param name="cam2Canny"></param>
        /// <returns></returns>
        [ProfileOnly]
        bool GenerateCannyImages(List<double> exposureList,
                                 ImageHDR cam1HDR,
                                 ImageHDR cam2HDR,
                                 out Bitmap cam1Canny,
                                 out Bitmap cam2Canny)
        {
            // One task per camera walks every exposure: it renders that exposure from the HDR
            // stack as a bitmap, detects edges and keeps the pixel-wise maximum, so an edge found
            // at any exposure survives. Each task writes only its own result variable. Both tasks
            // are awaited before the outputs are set.
            using (new Tracker())
            {
                Bitmap Cam1FullCanny=null, Cam2FullCanny = null;
                int count = exposureList.Count;

                Task t1 = Task.Factory.StartNew( () => 
                    { 
                        for (int i = 0; i < count; ++i)
                        {
                            Bitmap cannyImage1 = cam1HDR.GetImage(ImageHDR.HDRNormalizeMode.BIT_MAP, exposureList[i]);
                            Bitmap cannyImage2 = GenerateCanny(cannyImage1);

                            // This just takes pixel-wise maximum of the Canny images.
                            if (Cam1FullCanny == null)
                                Cam1FullCanny = cannyImage2;
                            else
                                Cam1FullCanny = ImageProcessing.Max(Cam1FullCanny, cannyImage2);
                        }
                    });

                Task t2 = Task.Factory.StartNew ( () => 
                    {
                        for (int i = 0; i < count; ++i)
                        {
                            Bitmap cannyImage1 = cam2HDR.GetImage(ImageHDR.HDRNormalizeMode.BIT_MAP, exposureList[i]);
                            Bitmap cannyImage2 = GenerateCanny(cannyImage1);
                            if (Cam2FullCanny == null)
                                Cam2FullCanny = cannyImage2;
                            else
                                Cam2FullCanny = ImageProcessing.Max(Cam2FullCanny, cannyImage2);
                        }
                    });

                t1.Wait();
                t2.Wait();

                cam1Canny = Cam1FullCanny;
                cam2Canny = Cam2FullCanny;
            }
            
            return true;
        }
        
        /// <summary>
        /// Derives one camera's low and high exposure. Each usable pixel proposes cHigh / a, the
        /// exposure at which its white-stack value a, scaled linearly, would reach level 50. Each
        /// proposal gets a weight from the edge map, or weight 1. Proposals are binned and sorted.
        /// An ascending pass picks the low bound once the allowed overexposed weight is used up,
        /// and a descending pass plus an average of the remaining proposals sets the high bound.
        /// </summary>
        [ProfileOnly]
        bool GetRecommendedExposure(List<double> exposureList,
                                    ImageHDR lightImage,
                                    ImageHDR darkImage,
                                    Bitmap weightImage,
                                    out double lowExposure,
                                    out double highExposure)
        {
            using (new Tracker())
            {
                // If the ascending pass never reaches its budget, lowExposure stays at the first
                // step; highExposure is always overwritten at the end.
                lowExposure = exposureList[0];
                highExposure = exposureList[exposureList.Count-1];
                double lowExp = exposureList[0];
                double highExp = exposureList[exposureList.Count-1];
                double upper = highExp;

                // Fit pixel to light image at the exposure time that renders it approximately this color.
                int width = lightImage.Width;
                int height = lightImage.Height;
                int N = width * height;
                
                // At color c, 0 - 255, what is the recommended exposure value that puts 
                // the image at color c?  These parameters define c high, c low, and public destination color.
                double cLow = 10, cHigh = 50, cLowOut = 180, cHighOut = 250;

                // Pixels whose white and black values differ by at most this fraction of the white
                // value are skipped. For example, a = 100 and b = 95 give (100 − 95) / 100 = 0.05.
                double maxDiffFac = PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_MaxDiffFactor;

                double[] recommendedValues = new double[N];
                BitmapAccessor8bpp weightAccessor = new BitmapAccessor8bpp(weightImage, System.Drawing.Imaging.ImageLockMode.ReadOnly);
                ImageMask mask = new ImageMask(width, height, false);

                for (int i = 0; i < height; ++i)
                    for (int j = 0; j < width; ++j)
                    {
                        int idx = i * width + j;
                        double a = lightImage.Pixels[idx];
                        double b = darkImage.Pixels[idx];

                        // Skip pixels that are black in the light image, or whose light and
                        // dark values are too close to each other.
                        if (a <= 0.0) continue;
                        if (b > 0.0 && (a - b) / a <= maxDiffFac) continue;

                        // Match an output color c to low 
                        double expLow = cLow / a;
                        // Example: a = 5 gives expLow = 2 and expHigh = 10. A pixel is dropped
                        // when reaching level 10 would need more than the longest step in the
                        // list.
                        double expHigh = cHigh / a;

                        // If we would saturate on our first exposure, find a different pixel to use
                        // as a recommendation.
                        if (expLow > highExp) continue;

                        // The mask marks pixels that carry a proposal; unmasked entries keep 0 in
                        // recommendedValues.
                        recommendedValues[idx] = expHigh;
                        mask.Values[idx] = true;
                    }

                // Count the masked pixels that carry a non-zero weight.
                int activeValues = 0;
                for (int i = 0; i < mask.Values.Length; ++i)
                {
                    if (mask.Values[i] && weightAccessor.GetPixel(i) > 0)
                         ++activeValues;
                }

                // Edge weights are used only if more than N/1000 + 1 masked pixels have a non-zero
                // weight. For 640 × 480 = 307200 pixels that means more than 308; otherwise every
                // masked pixel counts with weight 1.
                bool useCanny = activeValues > (N / 1000) + 1;

                // Bin the recommended exposure times.
                const int nBins = 100;
                List<CountedExposure>[] recommendationBins = new List<CountedExposure>[nBins];
                double incrementVal = (highExp - lowExp) / nBins;

                // expTotal sums the weight of every binned proposal. With edges in use, a weight
                // is the pixel's 8-bit value in the weighted edge map.
                double expTotal = 0;
                for (int i = 0; i < N; ++i)
                {
                    if (!mask.Values[i]) continue;

                    // Skip pixels recommending 0 weight.
                    int weight = !useCanny ? 1 : weightAccessor.GetPixel(i);
                    if (weight == 0) continue;

                    double r = recommendedValues[i];

                    // The index grows with the proposal and is clamped into 0..99. Walking the
                    // bins in order and sorting each bin therefore visits proposals in ascending
                    // exposure. With a single step, incrementVal is 0 and every proposal lands in
                    // bin 0.
                    int bin = (int)((r - lowExp) * incrementVal);
                    if (bin > nBins - 1) bin = nBins - 1;
                    if (bin < 0) bin = 0;

                    if (recommendationBins[bin] == null)
                        recommendationBins[bin] = new List<CountedExposure>();

                    recommendationBins[bin].Add(new CountedExposure(r, weight));

                    // add count to total to weight average.
                    expTotal += weight;
                }

                // Scan through bins, starting at bottom (lowest exposure time), taking 
                // the expectation of the total fraction of overexposed pixels to determine
                // the "low point" of an exposure search.
                bool found = false;
                // The ascending pass spends a budget of expTotal × MaxOverexposed weight. Entries
                // lighter than the remaining budget are subtracted from it, and the first entry at
                // least as heavy sets the low bound. Its proposal targets level 50, so it is
                // rescaled to level 250 by (250/255) / (50/255) = 5: a 2 ms proposal gives 10 ms.
                int nAllowedCum = (int)(expTotal * PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_MaxOverexposed);
                for (int i = 0; i < recommendationBins.Length && !found; ++i)
                {
                    if (recommendationBins[i] == null) continue;
                    recommendationBins[i].Sort();
                    for (int j = 0; j < recommendationBins[i].Count && !found; ++j)
                    {
                        var elem = recommendationBins[i][j];
                        if (elem.Count < nAllowedCum)
                        {
                            nAllowedCum -= elem.Count;
                        }
                        else
                        {
                            lowExposure = (elem.Exposure) / (cHigh / 255.0) * (cHighOut / 255.0);
                            found = true;
                        }
                    }
                }

                // Work backwards, starting at the last bin and working backwards to determine the
                // highest exposure that still falls within the X amount of required intene exposure
                // pixels.
                int nPixDesired = (int)(expTotal * PluggableScannerBase.Properties.Settings.Default.Scanning_AutoExposure_DesiredPixelsFactor);
                // Walking down from the highest proposal, expCum drops by each entry's weight
                // until at most nPixDesired remains. Entries passed entirely get Count 0, and the
                // crossing entry keeps only the part below the target. Example: expTotal 1000,
                // nPixDesired 600, crossing weight 50 at expCum 630 gives 50 − 30 = 20. That
                // entry's exposure is the provisional upper bound.
                double expCum = expTotal;
                found = false;
                for (int i = recommendationBins.Length - 1; i >= 0 && !found; --i)
                {
                    if (recommendationBins[i] == null) continue;
                    recommendationBins[i].Sort();

                    double toAdjust;
                    
                    for (int j = recommendationBins[i].Count - 1; j >= 0 && !found; --j)
                    {
                        var cur = recommendationBins[i][j];
                        toAdjust = cur.Count;
                        toAdjust -= expCum - nPixDesired;
                        if (toAdjust < 0) toAdjust = 0;
                        expCum -= cur.Count;
                        cur.Count = (int)toAdjust;
                        
                        if (expCum <= nPixDesired)
                        {
                            expCum = nPixDesired;
                            upper = cur.Exposure;
                            found = true;
                        }
                    }
                }

                // Average from the first bin up to the first emptied entry.
                found = false;
                // The forward pass sums exposure × weight until it meets the first zeroed entry,
                // which covers the lowest nPixDesired of weight. It divides by expCum, which the
                // backward pass set to nPixDesired. The mean is rescaled from level 50 to level
                // 180, a factor of 3.6: 5 ms gives 18 ms, kept only if it exceeds the provisional
                // bound.
                double cross = 0;
                for (int i = 0; i < recommendationBins.Length && !found; ++i)
                {
                    if (recommendationBins[i] == null) continue;
                    
                    for (int j = 0; j < recommendationBins[i].Count && !found; ++j)
                    {
                        var elem = recommendationBins[i][j];
                        if (elem.Count == 0)
                        {
                            found = true;
                            continue;
                        }
                        cross += elem.Exposure * elem.Count;
                    }
                }
                cross /= (double)expCum;
                
                double toTest = cross;

                      double testVal = toTest / (cHigh / 255.0) * (cLowOut / 255.0);
                      upper = Math.Max(upper, testVal);
                
                // The high bound never falls below the first step.
                if (upper < lowExp) upper = lowExp;

                highExposure = upper;

                weightAccessor.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Blurs each camera's edge map in place with radius 15, applies the center falloff and
        /// normalizes the result. The native images are freed in finally, even when a blur or
        /// conversion fails.
        /// </summary>
        [ProfileOnly]
        bool DoCannyWeightings(Bitmap cannyCam1, Bitmap cannyCam2, out Bitmap cam1CannyWeighted, out Bitmap cam2CannyWeighted)
        {
            Bitmap cam1Blur = null;
            Bitmap cam2Blur = null;

            using (new Tracker())
            {
                cam1CannyWeighted = null;
                cam2CannyWeighted = null;

                int width = cannyCam1.Width;
                int height = cannyCam1.Height;
                LORBELIXImage outputImage1 = new LORBELIXImage();
                LORBELIXImage outputImage2 = new LORBELIXImage();

                if (!ImageProcessing.BitmapToLORBELIXImage(cannyCam1, ref outputImage1)) return false;
                if (!ImageProcessing.BitmapToLORBELIXImage(cannyCam2, ref outputImage2)) return false;

                try
                {
                    if (!CC_BlurImage2(ref outputImage1, ref outputImage1, 15)) return false;
                    if (!CC_BlurImage2(ref outputImage2, ref outputImage2, 15)) return false;
                    if (!ImageProcessing.LORBELIXImageToBitmap(ref outputImage1, out cam1Blur)) return false;
                    if (!ImageProcessing.LORBELIXImageToBitmap(ref outputImage2, out cam2Blur)) return false;
                }
                finally
                {
                    ImageProcessing.FreeLORBELIXImage(ref outputImage1);
                    ImageProcessing.FreeLORBELIXImage(ref outputImage2);
                }

                cam1CannyWeighted = GetCenterWeightImage(cam1Blur);
                cam2CannyWeighted = GetCenterWeightImage(cam2Blur);
                    
                cam1CannyWeighted = ImageProcessing.Normalize(cam1CannyWeighted);
                cam2CannyWeighted = ImageProcessing.Normalize(cam2CannyWeighted);
            }
            return true;
        }

        /// <summary>
        /// Scales each pixel by the product of its horizontal and vertical closeness to the center,
        /// each computed as 1 − |center − coordinate| / center. The center keeps its value and the
        /// borders drop to 0. Example for 640 × 480: pixel (160, 240) has factors 0.5 and 1, so 200
        /// becomes 100. Parallel.For returns only after a whole row is done, so the shared y never
        /// changes mid-row.
        /// </summary>
        private Bitmap GetCenterWeightImage(Bitmap bmp)
        {
            var normalizedImage = ImageProcessing.InitGreyscaleImage(bmp.Width,
                                                                     bmp.Height,
                                                                     System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

            BitmapAccessor8bpp outBmpAccessor = new BitmapAccessor8bpp(normalizedImage, System.Drawing.Imaging.ImageLockMode.WriteOnly);
            BitmapAccessor8bpp bmpAccessor = new BitmapAccessor8bpp(bmp, System.Drawing.Imaging.ImageLockMode.ReadOnly);
            int width = bmp.Width;
            int height = bmp.Height;
            double centerX = width / 2;
            double centerY = height / 2;
            int y = 0;

            Action<int> colAction = (x) =>
            {
                byte pixel = bmpAccessor.GetPixel(x, y);
                double widthPercentage = 1 - Math.Abs((centerX - x) / centerX);
                double heightPercentage = 1 - Math.Abs((centerY - y) / centerY);

                double percentage = Math.Abs(widthPercentage * heightPercentage);
                outBmpAccessor.SetPixel(x, y, (byte)(pixel * percentage));
            };

            for (y = 0; y < height; y++)
                System.Threading.Tasks.Parallel.For(0, width, colAction);

            bmpAccessor.Dispose();
            outBmpAccessor.Dispose();
            return normalizedImage;
        }

        /// <summary>
        /// The pattern helpers select a projector pattern and then delegate to CaptureHDR. A
        /// rejected pattern returns false with both outputs null.
        /// </summary>
        bool CaptureBlackHDR(List<double> exposureList,
                             out ImageHDR cam1HDR,
                             out ImageHDR cam2HDR)
        {
            cam1HDR = null;
            cam2HDR = null;
            if (GocatorAPI.HdiSensor_SetVideoPatternType(hdiSensor,GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_BLACK) != GocatorAPI.API_OK)
                return false;

            return CaptureHDR(exposureList, out cam1HDR, out cam2HDR);
        }

        bool CaptureSolidHDR(List<double> exposureList,
                             out ImageHDR cam1HDR,
                             out ImageHDR cam2HDR)
        {
            cam1HDR = null;
            cam2HDR = null;
            if (GocatorAPI.HdiSensor_SetVideoPatternType(hdiSensor, GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_WHITE) != GocatorAPI.API_OK)
                return false;

            return CaptureHDR(exposureList, out cam1HDR, out cam2HDR);
        }

        /// <summary>
        /// Offset and period are written before the custom stripe pattern is selected.
        /// </summary>
        bool CaptureBinaryHDR(uint period,
                              uint offset,
                              List<double> exposureList,
                              out ImageHDR cam1HDR,
                              out ImageHDR cam2HDR)
        {
            cam1HDR = null;
            cam2HDR = null;
            if (GocatorAPI.HdiSensor_SetCustomPatternOffset(hdiSensor, offset) != GocatorAPI.API_OK) return false;
            if (GocatorAPI.HdiSensor_SetCustomPatternPeriod(hdiSensor, period) != GocatorAPI.API_OK) return false;
            if (GocatorAPI.HdiSensor_SetVideoPatternType(hdiSensor, GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_STRIPE_CUSTOM) != GocatorAPI.API_OK)
                return false;

            return CaptureHDR(exposureList, out cam1HDR, out cam2HDR);
        }

        /// <summary>
        /// Captures HDR images from both cameras with the current projector pattern.
        /// </summary>
        /// <param name="exposureList"></param>
        /// <param name="cam1HDR"></param>
        /// <param name="cam2HDR"></param>
        /// <returns></returns>
        [ProfileOnly]
        bool CaptureHDR(List<double> exposureList,
                        out ImageHDR cam1HDR,
                        out ImageHDR cam2HDR)
        {
            // Programs the exposures in microseconds, enables HDR, resets subsampling to full
            // resolution and starts video, then reads exposures × NUMCAM sequence frames. Each
            // frame goes to the head or tail stack at the exposure its frame index names. A failed
            // read, a missing bitmap or a frame index outside the list aborts. Frames from other
            // camera indexes are read but dropped. The finally block stops the sensor and disables
            // HDR on every path.
            using (new Tracker())
            {
                cam1HDR = null;
                cam2HDR = null;

                try
                {
                    double[] steps = MilliToMicro(exposureList).ToArray();

                    GocatorAPI.HdiSensor_SetHdrExposures(hdiSensor,
                                                         steps,
                                                         (uint)steps.Length);
                    GocatorAPI.HdiSensor_EnableHdr(hdiSensor, true);

                    if (GocatorAPI.HdiSensor_SetXSubsampling(hdiSensor, 1) != GocatorAPI.API_OK)
                        return false;
                    if (GocatorAPI.HdiSensor_SetYSubsampling(hdiSensor, 1) != GocatorAPI.API_OK)
                        return false;

                    int ret = GocatorAPI.HdiSensor_StartVideo(hdiSensor);
                    if (ret != GocatorAPI.API_OK)
                        return false;

                    // Capture a series of images at each exposure from both cameras.
                    for (int j = 0; j < exposureList.Count * GocatorAPI.NUMCAM; ++j)
                    {
                        Bitmap bmp = null;
                        uint camIdx = 0, frameIdx = 0;
                        if (!CaptureSequenceImage(out camIdx, out frameIdx, ref bmp) || 
                             bmp == null || frameIdx >= exposureList.Count)
                        {
                            using (new Report.Quiet())
                                return Report.Error(Common.Resources.Errors.ImageCaptureFail);
                        }
                        // Both stacks take their size from the first frame received.
                        if (cam1HDR == null)
                            cam1HDR = new ImageHDR(bmp.Width, bmp.Height, ImageHDR.HDRCombineMode.OVERWRITE);
                        if (cam2HDR == null)
                            cam2HDR = new ImageHDR(bmp.Width, bmp.Height, ImageHDR.HDRCombineMode.OVERWRITE);

                        if (camIdx == GocatorAPI.scanHead)
                            cam1HDR.AddImage(bmp, exposureList[(int)frameIdx]);
                        else if (camIdx == GocatorAPI.scanTail)
                            cam2HDR.AddImage(bmp, exposureList[(int)frameIdx]);
                    }
                }
                catch (Exception ex)
                {
                    return Report.Error(Common.Resources.Errors.Exception, ex.Message);
                }
                finally
                {
                    GocatorAPI.HdiSensor_Stop(hdiSensor);
                    GocatorAPI.HdiSensor_EnableHdr(hdiSensor, false);
                }
            }
            return true;
        }

        #endregion

        #region Exposure Stacking

        /// <summary>
        /// The scan's HDR ladder runs from scanExposure to scanExposure + hdrExposureSize
        /// milliseconds.
        /// </summary>
        public List<double> GetHDRSteps()
        {
            return GetHDRSteps(this.scanExposure, this.scanExposure + hdrExposureSize);
        }

        /// <summary>
        /// Calculates the number of HDR steps and the steps themselves.
        /// </summary>
        /// <returns></returns>
        private List<double> GetHDRSteps(double stepMin, double stepMax)
        {
            // Starts at stepMin and repeatedly adds the step size and multiplies by the factor. It
            // stops at 90% of the top or once the list holds MaxSteps − 2 entries, then appends
            // the top, so at most MaxSteps − 1 entries are returned. The top is min(current +
            // (stepMax − stepMin), sensor max). Example: min 2, range 8, current 2, max 20, step
            // 1, factor 1.5 gives 2, 4.5, 8.25, 10. Returns null without exposure info.
            List<double> exposureList = new List<double>();
            double hdrStart = stepMax - stepMin;
            double current, min, max;
            if (!GetExposureInfo(out min, out current, out max))
                return null;

            double exp = stepMin;
            double expMax = Math.Min(current + hdrStart, max);
            double stepVal = Cams.Default.Scanning_HDR_ExposureStepSize;
            double stepFac = Cams.Default.Scanning_HDR_ExposureIncrementFactor;
            double maxSteps = Cams.Default.Scanning_HDR_MaxSteps;
            exposureList.Add(exp);
            double incr = (exp + stepVal) * stepFac;
            double expAugmented = expMax - (expMax / 10.0);
            while (incr < expAugmented && exposureList.Count < maxSteps - 2)
            {
                exposureList.Add(incr);
                incr = (incr + stepVal) * stepFac;
            }
            exposureList.Add(expMax);
            return exposureList;
        }

        /// <summary>
        /// Returns a new list with each value multiplied by 1000, for example 2.5 ms to 2500 µs, as
        /// the native HDR calls expect.
        /// </summary>
        private List<double> MilliToMicro(List<double> millisecondList)
        {
            List<double> microsecondList = new List<double>();
            for (int i = 0; i < millisecondList.Count; ++i)
                microsecondList.Add(millisecondList[i] * 1000);
            return microsecondList;
        }
        #endregion

        #region Pattern

        public override string[] GetPatternNames()
        {
            // The names offered are exactly the keys OnSetPattern accepts.
            return patternTable.Keys.ToArray();
        }

        public override string GetPattern()
        {
            lock (lockObject)
            {
                if (!IsConnected()) return Common.Resources.Messages.UI_None;

                // Maps the sensor's current pattern back to the same localized names. Stripe and
                // other patterns read as none, as does a lost connection.
                GocatorAPI.HdiVideoPatternType type = GocatorAPI.HdiSensor_VideoPatternType(hdiSensor);
                switch (type)
                {
                    case GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_FOCUS_2D:
                        return Common.Resources.Messages.UI_Focus;
                    case GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_PHASE:
                        return Common.Resources.Messages.UI_Phase;
                    case GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_WHITE:
                        return Common.Resources.Messages.UI_Solid;
                    case GocatorAPI.HdiVideoPatternType.HDI_VIDEO_PATTERN_BLACK:
                        return Common.Resources.Messages.UI_Black;
                }
            }
            return Common.Resources.Messages.UI_None;
        }

        /// <summary>
        /// Maps each pattern name to the core routine that shows it on a sensor handle. The keys
        /// are the same resource strings GetPattern returns.
        /// </summary>
        readonly Dictionary<string, Func<IntPtr, bool> > patternTable = new Dictionary<string, Func<IntPtr, bool>> {
                                                                            { Common.Resources.Messages.UI_Focus, GocatorCore.GC_ShowFocusPattern },
                                                                            { Common.Resources.Messages.UI_Phase, GocatorCore.GC_ShowPhasePattern },
                                                                            { Common.Resources.Messages.UI_Solid, GocatorCore.GC_ShowSolidPattern },
                                                                            { Common.Resources.Messages.UI_Black, GocatorCore.GC_ShowBlackPattern }
                                                                        };

        protected override bool OnSetPattern(string patternName)
        {
            // Connects if needed and rejects unknown names. It then checks the connection again
            // under the lock before calling the routine with the current handle.
            if (!IsConnected() && !OnConnect()) return false;
            if (!patternTable.Keys.Contains(patternName)) return false;
            lock (lockObject)
            {
                if (!IsConnected()) return false;
                
                return patternTable[patternName](hdiSensor);
            }
        }

        public override void SaveProjectorState(bool patternOnly)
        {
            // Waits for pending state tasks so the recorded pattern and exposure are the settled
            // ones. When disconnected, or when exposure cannot be read, the previous snapshot is
            // kept.
            FlushStateTasks();
            if (!IsConnected()) return;
            double min, current, max;
            if (!GetExposureInfo(out min, out current, out max)) return;
            savedState = new ProjectorState(GocatorAPI.HdiSensor_VideoPatternType(hdiSensor), current, patternOnly);
        }

        public override void RestoreProjectorState()
        {
            FlushStateTasks();
            // Exposure is restored synchronously unless only the pattern was saved. The pattern is
            // set on a background state task with the handle read now, so a reconnect in between
            // does not redirect it. The snapshot stays in place, so a later restore repeats it.
            if (!IsConnected() || savedState == null) return;
            if (!savedState.PatternOnly) SetExposure(savedState.Exposure, true);
            var localSensorPtr = hdiSensor;
            StartStateTask(() => GocatorAPI.HdiSensor_SetVideoPatternType(localSensorPtr, savedState.PatternType) );
        }
        #endregion

        #region Firmware Upgrade

        /// <summary>
        /// Forwards firmware upgrade progress to the registered callback.
        /// </summary>
        private int UpgradeProgress(IntPtr context, IntPtr sensor, double progress)
        {
            // Reads the field once, so a concurrent clear cannot cause a call through null. It
            // always returns OK to the native side.
            var callback = upgradeCallbackInstance;
            if (callback != null) callback(progress);

            return GocatorAPI.API_OK;
        }

        /// <summary>
        /// BeginSensorUpdate pauses video, blocks reconnects and detaches the handle. The upgrade
        /// then runs on the detached handle with progress forwarded, and progress 1.0 is sent on
        /// success. The finally block waits for the device, reconnects and starts video, even after
        /// an exception, so the call blocks for at least 30 seconds.
        /// </summary>
        public bool UpgradeFirmware(string path, UpgradeCallback callback)
        {
            int ret;
            var localSensor = BeginSensorUpdate();
            try
            {
                upgradeCallbackInstance = callback;
                var cb = new GocatorAPI.HdiUpgradeCallback(UpgradeProgress);
                ret = GocatorAPI.HdiSensor_Upgrade(localSensor, path, cb, IntPtr.Zero);
                if (ret == GocatorAPI.API_OK && upgradeCallbackInstance != null)
                    upgradeCallbackInstance(1.0);
                upgradeCallbackInstance = null;
            }
            catch (Exception ex)
            {
                return Report.Error(Common.Resources.Errors.Exception, ex.Message);
            }
            finally
            {
                EndSensorUpdate();
                StartVideo();
            }
            return ret == GocatorAPI.API_OK;
        }

        private IntPtr BeginSensorUpdate()
        {
            // Clearing hdiSensor under the lock makes every IsConnected guard fail, so timer ticks
            // and other calls skip the device during the update. The returned handle is the only
            // remaining reference to it.
            PauseLiveVideo();
            allowConnection = false;
            
            IntPtr localSensorPtr = hdiSensor; 
            lock (lockObject)
                hdiSensor = IntPtr.Zero;
            return localSensorPtr;
        }

        private void EndSensorUpdate()
        {
            // Wait for fpga reboot.
            Thread.Sleep(30000);

            // The IP address may not be available until the scanner application initializes.
            // Poll every 500 ms, up to 15 seconds, before reconnecting.
            for (int i = 0; i < 30 && GetIPAddress() == 0; ++i)
            {
                ApplicationTracker.Log(String.Format("{0}:  GetIPAddress() failed.  Attempt:{1}", ScannerName, i+1));
                Thread.Sleep(500);
            }
            // Reconnects are allowed again whether or not polling found the sensor; a failed
            // OnConnect is only logged.
            allowConnection = true;

            if (OnConnect())
            {
                ApplicationTracker.Log(String.Format("{0}:  Connected.  Resuming video...", ScannerName));
                ResumeLiveVideo();
            }
            else
                ApplicationTracker.Log(String.Format("{0}:  failed to connect.", ScannerName));
        }
        #endregion

        #region Scanner Information

        /// <summary>
        /// Reports disconnected first. Otherwise mode 0 reads as video, mode 1 as scanning, and any
        /// other mode as ready.
        /// </summary>
        public string Status
        {
            get
            {
                lock (lockObject)
                {
                    if (!IsConnected()) return Common.Resources.Messages.UI_Disconnected;
                    var mode = GocatorAPI.HdiSensor_CurrentMode(hdiSensor);
                    if (mode == captureModeVideo)
                        return Common.Resources.Messages.UI_VideoRunning;
                    if (mode == captureModeTriggered)
                        return Common.Resources.Messages.UI_Scanning;
                }
                return Common.Resources.Messages.UI_Ready;
            }
        }

        /// <summary>
        /// Cached firmware string, also exposed as an info field. Version refreshes it on every
        /// read while connected and returns the cached value otherwise. A failed read returns an
        /// empty string and leaves the cache unchanged.
        /// </summary>
        [InfoField("Version")]
        private string _version { get; set; }
        public string Version
        {
            get
            {
                lock (lockObject)
                {
                    if (IsConnected())
                    {
                        GocatorAPI.HdiVersion v = new GocatorAPI.HdiVersion();
                        if (GocatorAPI.HdiSensor_FirmwareVersion(hdiSensor, ref v) != GocatorAPI.API_OK)
                            return String.Empty;
                        _version = FormatVersion(v.major, v.minor, v.release, v.build);
                    }
                    return _version;
                }
            }
        }

        [InfoField("Model")]
        private string _model { get; set; }
        public string Model
        {
            get
            {
                // Read from the sensor once, then cached. A blank cache with no connection returns
                // the blank value.
                if (!string.IsNullOrWhiteSpace(_model)) return _model;
                lock (lockObject)
                {
                    if (IsConnected())
                        _model = GocatorAPI.HdiSensor_Model(hdiSensor);
                    return _model;
                }
            }
        }

        [InfoField("Serial")]
        private string _serial { get; set; }
        public string Serial
        {
            get
            {
                // Same caching as Model, using the sensor id formatted as a decimal string.
                if (!string.IsNullOrWhiteSpace(_serial)) return _serial;
                lock (lockObject)
                {
                    if (IsConnected())
                        _serial = GocatorAPI.HdiSensor_Id(hdiSensor).ToString();
                    return _serial;
                }
            }
        }

        /// <summary>
        /// Set in OnConnect from the sensor and checked together with Model by IsScannerAllowed.
        /// </summary>
        [InfoField("OptionCode")]
        public int OptionCode { get; private set; }

        /// <summary>
        /// Last known address settings, also exposed as info fields.
        /// </summary>
        [InfoField("UseDHCP")]
        private bool _useDHCP { get; set; }
        [InfoField("IPAddress")]
        private string _ipAddress { get; set; }
        [InfoField("Subnet")]
        private string _subnetMask { get; set; }
        [InfoField("Gateway")]
        private string _gateway { get; set; }
        /// <summary>
        /// Queries by serial number and needs no handle. On success the cached fields are
        /// overwritten with dotted-decimal strings. Either way info is built from the cache, so a
        /// false return still delivers the previous values.
        /// </summary>
        public bool GetNetworkInfo(out NetworkInfo info)
        {
                     
            GocatorAPI.HdiAddressInfo localInfo = new GocatorAPI.HdiAddressInfo();
            bool ret = GocatorAPI.HdiSensor_Address(ParseSerialNumber, ref localInfo) == GocatorAPI.API_OK;
            if (ret)
            {
                _useDHCP = localInfo.useDhcp != 0;
                _ipAddress = FormatDotDecimal(localInfo.address);
                _subnetMask = FormatDotDecimal(localInfo.mask);
                _gateway = FormatDotDecimal(localInfo.gateway);
            }

            // This is done because we are pulling _useDHCP from configuration parameters, and they may not
            // be the actual sensor values.
            info = new NetworkInfo();
            info.UseDHCP = _useDHCP;
            info.IPAddress = _ipAddress;
            info.SubnetMask = _subnetMask;
            info.Gateway = _gateway;
            return ret;
        }

        /// <summary>
        /// Parses the strings first, with an unparsable one becoming 0, and detaches the handle
        /// through BeginSensorUpdate. It then applies the address by serial number. The finally
        /// block waits for the device and reconnects before the native result is returned, so this
        /// call blocks for at least 30 seconds.
        /// </summary>
        public bool SetNetworkInfo(NetworkInfo newInfo)
        {
            GocatorAPI.HdiAddressInfo info = new GocatorAPI.HdiAddressInfo();
            info.useDhcp = newInfo.UseDHCP ? 1 : 0;
            info.address = ParseDotDecimal(newInfo.IPAddress);
            info.mask = ParseDotDecimal(newInfo.SubnetMask);
            info.gateway = ParseDotDecimal(newInfo.Gateway);
            
            BeginSensorUpdate();

            try
            {
                lock (lockObject)
                {
                    int ret = GocatorAPI.HdiSensor_SetAddress(ParseSerialNumber, ref info);
                    ApplicationTracker.Log(String.Format("{0}: SetNetworkInfo(IP:{1}, subnet:{2}, dhcp:{3}), Result:{4}",
                        ScannerName, newInfo.IPAddress, newInfo.SubnetMask, newInfo.UseDHCP, ret));
                    return ret == GocatorAPI.API_OK;
                }
            }
            finally
            {
                EndSensorUpdate();
            }

        }

        public SensorHealth Health { get; private set; }

        /// <summary>
        /// Returns 0 when disconnected; otherwise the sensor's maximum temperature value, the same
        /// figure HandleTemperatureWarning reports.
        /// </summary>
        public double MaxTemperature
        {
            get
            {
                if (!IsConnected()) return 0;
                return GocatorAPI.HdiSensor_TemperatureMax(hdiSensor);
            }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts a 32-bit address to dotted text through Net.ConvertToIP. ParseDotDecimal is the
        /// reverse and returns 0 for text IPAddress cannot parse.
        /// </summary>
        public static string FormatDotDecimal(uint value)
        { return Net.ConvertToIP(value).ToString(); }

        public static uint ParseDotDecimal(string strValue)
        {
            IPAddress ipaddress;
            if (!IPAddress.TryParse(strValue, out ipaddress)) return 0;
            return Net.ToUInt(ipaddress);
        }

        public static String FormatVersion(uint major, uint minor, uint release, uint build)
        {
            Version v = new Version((int)major, (int)minor, (int)release, (int)build);
            return v.ToString();
        }
        #endregion
        
        /// <summary>
        /// Needs point lists for two cameras, lst[0] and lst[1]. The count passed is lst[0].Count,
        /// so both lists are read with that length. An OpenCV calibration uses its calibration
        /// file; otherwise the core calibration in Dir is used.
        /// </summary>
        public override bool RotaryAxisCalibrate(int axis)
        {
            // Make sure we have enough data.
            var lst = rotaryPointsNamesFullPath;
            if (lst == null || lst.Count < 2) return false;
            if (IsCalibratedOpenCV())
            {
                return GocatorCore.CC_RotaryAxis(this.calibrationFullName, rotaryCalibFullPath,
                    axis, boardWidth, boardHeight, scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2],
                    lst[0].ToArray(), lst[1].ToArray(), lst[0].Count);
            }
            return GocatorCore.GC_RotaryAxis(Dir, rotaryCalibFullPath, 
                axis, boardWidth, boardHeight, scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2],
                lst[0].ToArray(), lst[1].ToArray(), lst[0].Count);
                
        }

        public override bool RotaryAxisCalibrate(int axis, List<string> transforms)
        {
            // Aligns the rotary axis from at least three transform paths, using the configured
            // scale.
            if (transforms == null || transforms.Count < 3) return false;
            return GocatorCore.CC_RotaryAxisAlignTransformation(rotaryCalibFullPath, axis,
                                                                   scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2],
                                                                   transforms.ToArray(), transforms.Count);
        }
        
        /// <summary>
        /// Gocator event callback.
        /// </summary>
        private int EventCallback(IntPtr context, IntPtr sensor, GocatorAPI.HdiEventType eventID, IntPtr eventInfo, uint eventInfoSize)
        {
            // Trigger and capture-completed notices are handed to tasks, so the callback returns
            // without waiting on engine handlers. The temperature warning runs inline. Capture
            // timing is reported in seconds with up to two decimals, for example 3.456 as 3.46.
            // Other events are ignored, and OK is always returned.
            switch (eventID)
            {
                case GocatorAPI.HdiEventType.HDI_EVENT_SCAN_TRIGGERED:
                    Task.Factory.StartNew(() => EngineHandler.CallEngineTrigger());
                    break;

                case GocatorAPI.HdiEventType.HDI_EVENT_TEMPERATURE_LIMIT_EXCEEDED:
                    HandleTemperatureWarning();
                    break;

                case GocatorAPI.HdiEventType.HDI_EVENT_CAPTURE_COMPLETED:
                    captureTimer.Stop();
                    Task.Factory.StartNew(() =>
                    {
                        EngineHandler.CallCaptureCompleted(scannerID);
                    });
                    Report.Info(String.Format(Common.Resources.Messages.CaptureTiming, captureTimer.Elapsed.TotalSeconds.ToString("0.##")));
                    break;
            }
            return GocatorAPI.API_OK;
        }

        /// <summary>
        /// Sets the gocator trigger event on or off.  When turned off, this suppresses external 
        /// triggers that originate from things like pressing a button on the device.
        /// </summary>
        /// <param name="_enabled"></param>
        /// <returns></returns>
        public override bool SetTriggerEnabled(bool _enabled)
        {
            // Disabling calls HdiSensor_Stop, the same call that ends video; enabling starts
            // trigger mode. Returns false when disconnected or on an exception.
            if (!IsConnected()) return false;
            try
            {
                lock (lockObject)
                {
                    if (!_enabled)
                    {
                        ApplicationTracker.Log("Stopping trigger...");
                        return GocatorAPI.HdiSensor_Stop(hdiSensor) == GocatorAPI.API_OK;
                    }
                    ApplicationTracker.Log("Starting trigger...");
                    return GocatorAPI.HdiSensor_StartTrigger(hdiSensor) == GocatorAPI.API_OK;
                }
            }
            catch
            {
                return false;
            }
        }
        
        Stopwatch captureTimer = new Stopwatch();

        /// <summary>
        /// Always reports the warning. When connected, it appends the current and maximum
        /// temperature in Celsius. Any exception while reading them is swallowed, so the bare
        /// warning still goes out.
        /// </summary>
        private void HandleTemperatureWarning()
        {
            String message = Common.Resources.Warnings.TemperatureLimitExceeded;
            try
            {
                if (IsConnected())
                {
                    var maxTemp = GocatorAPI.HdiSensor_TemperatureMax(hdiSensor);
                    GocatorAPI.HdiSensorHealth health = new GocatorAPI.HdiSensorHealth();
                    GocatorAPI.HdiSensor_Health(hdiSensor, ref health);

                    message += Environment.NewLine + Environment.NewLine;
                    message += String.Format(Common.Resources.Messages.CurrentTemperature, health.temperature, Common.Resources.Messages.Unit_Celsuis) + Environment.NewLine;
                    message += String.Format(Common.Resources.Messages.MaxTemperature, maxTemp, Common.Resources.Messages.Unit_Celsuis);
                }
            }
            catch  { }

            Report.Error(message);
        }
        
        /// <summary>
        /// Requires exactly NUMCAM + 1 point lists, of which the first two go to the calibrator
        /// with both camera sizes. On failure false is returned. On success the statistics are
        /// copied into the base fields, a summary is reported, and Save's result is returned. The
        /// reprojection error is multiplied by 1000 for display in micrometers: 0.0123 shows as
        /// 12.300.
        /// </summary>
        public override bool Calibrate(out Calibrator calibrator)
        {
            calibrator = null;
            DeleteCalibration();
            var points = lensPointsNamesFullPath;
            if (points == null || points.Count != GocatorAPI.NUMCAM + 1) return false;

            calibrator = new Calibrator(points[0], points[1], boardWidth, boardHeight, boardPointDistance, 
                cameraWidth[0], cameraHeight[0], cameraWidth[1], cameraHeight[1]);
            string[] projCoverage = { coverageXY1FullName, coverageXY2FullName, coverageZFullName };
            if (!calibrator.Calibrate(calibrationFullName, false, projCoverage))
            {
                DeleteCalibration();
                return false;
            }

            averageReprojectionError = calibrator.averageReprojectionError;
            standardDeviation = calibrator.standardDeviation;
            zNear = calibrator.zNear;
            zFar = calibrator.zFar;
            coverage = calibrator.coverage;

            // Inform the user about the results of the calibration.
            string message = "";
            message += Common.Resources.Messages.CalibrationSuccess + Environment.NewLine;
            message += String.Format(Common.Resources.Messages.Calibration_AverageReprojectionError,
                (calibrator.averageReprojectionError * 1000).ToString(".000"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
            message += String.Format(Common.Resources.Messages.Calibration_StandardDeviation,
                calibrator.standardDeviation.ToString(".0"), Common.Resources.Messages.Unit_Micrometer) + Environment.NewLine;
            message += String.Format(Common.Resources.Messages.Calibration_ZNear,
                calibrator.zNear.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
            message += String.Format(Common.Resources.Messages.Calibration_ZFar,
                calibrator.zFar.ToString(".0"), Common.Resources.Messages.Unit_Millimeter) + Environment.NewLine;
            message += String.Format(Common.Resources.Messages.Calibration_SpaceCoverage, calibrator.coverage.ToString("00.0")) + Environment.NewLine;
            Report.Info(message);

           bool b = Save();
           return b;

        }
        #region MarkerExposure

        public override double GetMarkerExposure()
        {
            return markerExposure;
        }

        /// <summary>
        /// Takes whatever exposure the sensor shows now as the marker exposure. When disconnected,
        /// GetExposureInfo yields 0, which clears it. Settings listeners are notified either way.
        /// </summary>
        public override void SetMarkerExposure()
        {
            double a, b, c;
            GetExposureInfo(out a, out b, out c);
            markerExposure = b;

            EngineHandler.CallScannerSettingChanged(scannerID);
        }

        public override void ClearMarkerExposure()
        {
            markerExposure = 0;
            EngineHandler.CallScannerSettingChanged(scannerID);
        }

        /// <summary>
        /// A positive value makes Scan capture marker images at this exposure before each scan.
        /// </summary>
        public override bool HasMarkerExposure()
        {
            return markerExposure > 0;
        }
        #endregion
    }
}
