using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Lmi3d.GoSdk;
using Lmi3d.Zen;
using PluggableScannerBase;

namespace G3Engine
{
    /// <summary>
    /// Process-wide holder for the single GoSystem and GoAccelerator. It is not synchronized, so
    /// concurrent first calls to Initialize could construct the SDK twice.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// A null value means not initialized or already shut down. Initialize uses this as its
        /// only guard.
        /// </summary>
        private static GoSystem SystemInstance = null;

        /// <summary>
        /// Idempotent while SystemInstance is set. After OnShutDown clears it, the next call builds
        /// a fresh system and also subscribes to EngineShutdown again.
        /// </summary>
        public static void Initialize()
        {
            if (SystemInstance != null) 
                return;

            KApiLib.Construct();
            GoSdkLib.Construct();

            // Set the directory from which the SDk software is looked for as from here
            // so that the language file will be found in the right folder
            // Backup current directory first
            var backupDir = Environment.CurrentDirectory;
            // Environment.CurrentDirectory is process-wide, so other threads see the changed
            // directory until the finally block restores it.
            Environment.CurrentDirectory = System.IO.Path.Combine(Environment.CurrentDirectory, "Scanner Modules\\G3");
            try
            {
                // GoSystem and GoAccelerator are created while the working directory points at the
                // module folder, so the SDK resolves its support files there.
                SystemInstance = new GoSystem();
                AcceleratorInstance = new GoAccelerator();
                AcceleratorInstance.Start();
            }
            finally
            {
                // Restore the current directory
                Environment.CurrentDirectory = backupDir;
            }

            // The handler is subscribed only after construction has succeeded. If construction
            // throws, no shutdown hook is registered.
            EngineHandler.EngineShutdown += OnShutDown;
        }

        internal static void SystemRefresh()
        { 
            // This ensures SystemInstance exists, so Refresh can also serve as the first call.
            Initialize();
            SystemInstance.Refresh();
        }

        /// <summary>
        /// Only the system is stopped and cleared. AcceleratorInstance stays set, so GetAccelerator
        /// still returns the old accelerator after shutdown.
        /// </summary>
        internal static void OnShutDown(object sender, EventArgs e)
        {
            if (SystemInstance != null)
            {
                SystemInstance.Stop();
                SystemInstance = null;
            }
        }

        /// <summary>
        /// Returns the ids of reachable sensors that are not in the Go family, in ascending order.
        /// Sensors that fail to connect are skipped silently. An empty list means none were usable.
        /// </summary>
        internal static List<uint> GetDeviceIds()
        {
            var ids = new List<uint>();

            Engine.SystemRefresh();
            // SensorCount is re-read on every pass, after the refresh above.
            for (long i = 0; i < Engine.SystemInstance.SensorCount; i++)
            {
                var candidate = Engine.SystemInstance.GetSensor(i);
                try { candidate.Connect(); }
                catch
                {
                    continue;
                }

                // Go-family sensors stay connected and are left out of the list. All other
                // families are disconnected again, so only the id is kept.
                switch (candidate.Family)
                {
                    case GoSensorFamily.GoSensorFamily_Go:
                        break;

                    default:
                        candidate.Disconnect();
                        ids.Add(candidate.Id);
                        break;
                }
            }

            // Sorting gives a stable order that does not depend on discovery order.
            ids.Sort();
            return ids;
        }

        public static string GetSdkVersion()
        {
            Initialize();
            KVersion version = Engine.SystemInstance.SdkVersion();
            return version.Major + "." + version.Minor + "." + version.Release + "." + version.Build;
        }

        /// <summary>
        /// Any exception, whether from initialization or from the lookup, is collapsed into a null
        /// return. Callers must check for null.
        /// </summary>
        internal static GoSensor GetSensor(uint id)
        {
            try
            {
                Initialize();
                return SystemInstance.FindSensorById(id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null until Initialize has run.
        /// </summary>
        internal static GoAccelerator GetAccelerator()
        {
            return AcceleratorInstance;
        }
        static GoAccelerator AcceleratorInstance = null;


        #region Scanner Commands

            /// <summary>
            /// Gets the network address of the scanner.
            /// </summary>
            /// <param name="scannerName">The name of the scanner.</param>
            /// <param name="ipAddress">Returns the scanner's IP address.</param>
            /// <param name="subnetMask">Returns the scanner's subnet mask.</param>
            /// <param name="gateway">Returns the scanner's gateway.</param>
            /// <param name="useDHCP">Returns if the scanner's ip address is obtained dynamically.</param>
            /// <returns>true if successful, false if unsuccessful, as well as the IP address, subnet mask, gateway, and DHCP state (true/false)</returns>
            [Category("Networking")]
            [Description("Changes the network address of the scanner.")]
            [RegisterScriptMethod]

            [Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
            
            [Returns("true if successful, false if unsuccessful, as well as the IP address, subnet mask, gateway, and DHCP state (true/false).")]
            public static bool GetScannerAddress(string scannerName, out string ipAddress, out string subnetMask, out string gateway, out bool useDHCP)
            {
                // The outputs are set to empty defaults first, so a failed lookup still returns
                // defined out values.
                using (new Tracker(scannerName))
                {
                    ipAddress = string.Empty;
                    subnetMask = string.Empty;
                    gateway = string.Empty;
                    useDHCP = false;

                    // check scanner exists
                    var scanner = ScannerManager.GetScannerByName(scannerName) as G3Scanner;
                    // The cast yields null both for an unknown name and for a scanner of another
                    // type, and both cases report ScannerNotFound.
                    if (scanner == null)
                        return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

                    G3Scanner.NetworkInformation info = new G3Scanner.NetworkInformation();
                    scanner.GetNetworkInfo(out info);

                    ipAddress = info.IPAddress;
                    subnetMask = info.Mask;
                    gateway = info.Gateway; ;
                    useDHCP = info.UseDHCP;
                    // return
                    return Report.Success();
                }
            }


            /// <summary>
            /// Gets the firmware version of the scanner.
            /// </summary>
            /// <param name="scannerName">The name of the scanner.</param>
            /// <param name="firmwareVersion">Returns the firmware version of the scanner.</param>
            /// <returns>true if successful, false if unsuccessful, as well as the firmware version of the scanner </returns>
            [Description("Gets the firmware version of the scanner.")]
            [RegisterScriptMethod]
            [Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
            [Category("Configuration")]
            [Returns("true if successful, false if unsuccessful, as well as the firmware version of the scanner.")]
            public static bool GetFirmwareVersion(string scannerName, out string firmwareVersion)
            {
                using (new Tracker(scannerName))
                {
                    firmwareVersion = "0.0.0.0";

                    // check scanner exists
                    var scanner = ScannerManager.GetScannerByName(scannerName) as G3Scanner;
                    if (scanner == null)
                        return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

                    // check scanner is connected
                    if (!scanner.IsConnected())
                        return Report.Error(Common.Resources.Errors.ScannerConnectFailed, scannerName);

                    firmwareVersion = scanner.FirmwareVersion;

                    return Report.Success();

                }
            }

            /// <summary>
            /// Gets the internal model name of a scanner.
            /// </summary>
            /// <param name="scannerName">The name of the scanner.</param>
            /// <param name="scannerModel">Returns the model name of the scanner.</param>
            /// <returns>true if the scanner exists, false if the scanner does not exist, as well as the model name of the scanner</returns>
            [Description("Gets the internal model name of a scanner.")]
            [Category("Configuration")]
            [Returns("true if the scanner exists, false if the scanner does not exist, as well as the model name of the scanner.")]
            [Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
            [RegisterScriptMethod]
            public static bool GetScannerModel(string scannerName, out string scannerModel)
            {
                using (new Tracker(scannerName))
                {
                    scannerModel = string.Empty;

                    // check scanner exists
                    var scanner = ScannerManager.GetScannerByName(scannerName) as G3Scanner;
                    // No connection check is done here, unlike GetFirmwareVersion. The model is
                    // read from whatever the scanner object holds.
                    if (scanner == null)
                        return Report.Error(Common.Resources.Errors.ScannerNotFound, scannerName);

                    scannerModel = scanner.Model;

                    return Report.Success();
                }
            }


            /// <summary>
            /// Gets comprehensive details regarding the current state of the scanner.
            /// </summary>
            /// <param name="scannerName">The name of the scanner.</param>
            /// <param name="temperature">Returns the scanner's temperature.</param>
            /// <param name="memoryUsed">Returns the scanner's memory used.</param>
            /// <param name="memoryCapacity">Returns the scanner's memory capacity.</param>
            /// <param name="storageUsed">Returns the scanner's storage used.</param>
            /// <param name="storageCapacity">Returns the scanner's storage capacity.</param>
            /// <param name="cpuUsed">Returns the scanner's CPU usage.</param>
            /// <param name="netOutUsed">Returns the scanner's network output used.</param>
            /// <param name="netOutCapacity">Returns the scanner's total network output capacity.</param>
            /// <param name="uptime">Returns the amount of time the scanner has been running since last powered on.</param>
            /// <param name="currentState">Returns the sensor's internal state.</param>
            /// <param name="cameraErrorCount">Returns the scanner's camera frame error counts.</param>
            /// <param name="cameraDropCount">Returns the scanner's camera's frame drop counts.</param>
            /// <param name="messageInDrops">Returns the scanner's count of network messages dropped coming into the scanner.</param>
            /// <param name="messageOutDrops">Returns the scanner's count of network messages dropped going from the scanner.</param>
            /// <returns>true if the scanner exists, false if the scanner does not exist, as well as the following details: temperature (degrees C), memory used (bytes), memory capacity (bytes), storage used (bytes), storage capacity  (bytes), CPU used (%), netOutUsed, netOutCapacity, uptime (seconds), current state (1: Conflict, 2: Ready, 3: Running), camera frame error count, camera frame drop count, messageInDrops, and messageOutDrops.</returns>
            [Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
            [RegisterScriptMethod]
            [Category("Configuration")]
            [Description("Gets comprehensive details regarding the current state of the scanner.")]
            [Returns("true if the scanner exists, false if the scanner does not exist, as well as the following details: temperature (degrees C), memory used (bytes), memory capacity (bytes), storage used (bytes), storage capacity  (bytes), CPU used (%), netOutUsed, netOutCapacity, uptime (seconds), current state (1: Conflict, 2: Ready, 3: Running), camera frame error count, camera frame drop count, messageInDrops, and messageOutDrops.")]
            public static bool GetScannerHealth(string scannerName, out double temperature, out double memoryUsed, out double memoryCapacity, out double storageUsed, out double storageCapacity,
                out double cpuUsed, out double netOutUsed, out double netOutCapacity, out double uptime, out string currentState, out UInt32[] cameraErrorCount, out UInt32[] cameraDropCount, out UInt32 messageInDrops,
                out UInt32 messageOutDrops)
            {
                // Every out value is given a zero or null default before the error is reported,
                // because the compiler requires out parameters to be assigned.
                using (new Tracker(scannerName))
                {
                    temperature = 0.0;
                    memoryUsed = 0.0;
                    memoryCapacity = 0.0;
                    storageUsed = 0.0;
                    storageCapacity = 0.0;
                    cpuUsed = 0.0;
                    netOutUsed = 0.0;
                    netOutCapacity = 0.0;
                    uptime = 0.0;
                    currentState = null;
                    cameraErrorCount = null;
                    cameraDropCount = null;
                    messageInDrops = 0;
                    messageOutDrops = 0;

                    // This always fails. None of the outputs carry data.
                    return Report.Error("G3 does not support scanner health");
                }
            }

        #endregion
    

    }
}
