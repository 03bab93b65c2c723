/*
 * Connects the scanning application to one type of networked scanner. Device listing, new-scanner
 * creation and the scanner-ID list all depend on the licensing flag. A new scanner is made either
 * from an existing data folder or by briefly connecting to the device to read its serial and
 * model, then creating a folder named from them. Calibration lookup and UV reprojection are passed
 * to native code, and reprojection first loads each scan folder to get its calibration file paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Configuration;

using Common;
using Common.Resources;
using PluggableScannerBase;
using SBSDKNet;
using ScanboxEngine.Properties;
using System.Runtime.InteropServices;

namespace ScanboxEngine
{
    public class SBPlugin : Plugin
    {
        public override string pluginScriptID { get { return "CompactSLH_Carbon"; } }
        public override string friendlyID { get { return Messages.UI_Plugin_Friendly_Name_ScanBox; } }
        public override List<string> scannerIDs
        {
            get
            {
                List<string> scanners = new List<string>();

                // Without the licence no devices are queried, so callers get an empty list.
                if (!Licensing.AllowHDI)
                    return scanners;

                List<uint> ids = Engine.GetDeviceIds(SBScannerType.BlueIndiDrone70);
                // Each entry has the form "<pluginID>::<device id>", which CreateScanner later
                // parses back.
                for (int i = 0; i < ids.Count; ++i)
                    scanners.Add(pluginID + "::" + ids[i]);

                return scanners;
            }
        }

        public override ApplicationSettingsBase settings { get { return Settings.Default; } }
        
        public override bool canCreateNew { get { return Licensing.AllowHDI; } }

        public override Scanner CreateScanner(string scannerID, string scannerDir)
        {
            if (!Licensing.AllowHDI)
                return null;

            // An existing folder means the scanner was set up before, so it is rebuilt from disk
            // without contacting the device.
            if (Directory.Exists(scannerDir))
                return new SBScanner(scannerID, scannerDir);
            else
            {
                //find device
                string devId = PluginUtils.parseDeviceID(scannerID);
                string[] devInfo = devId.Split('_');
                string ip = "";
                SB engine = new SB();
                SBDeviceInfo devInfoFound = null;

                if (devInfo.Length == 2)
                    ip = devInfo[1];
                else
                {
                    List<SBDeviceInfo> devices = SB.getDeviceList(SBScannerType.BlueIndiDrone70);
                    if (devices == null)
                        return null;
                    foreach(SBDeviceInfo device in devices)
                    {
                        if (device.serial.ToString() == devId)
                        {
                            devInfoFound = device;
                            break;
                        }
                    }

                    if (devInfoFound == null)
                        return null;

                    ip = devInfoFound.ip;
                }

                //connect
                bool connected;
                // An empty ip falls back to connecting through the device info found in the list.
                if (string.IsNullOrEmpty(ip))
                    connected = engine.connectDevice(devInfoFound);
                else
                    connected = engine.connectDevice(ip);

                int serial = -1;
                SBScannerModel model = SBScannerModel.Unknown;
                // The result of the serial read replaces the connection flag, so a device that
                // connects but cannot report its serial is rejected.
                if (connected)
                    connected = engine.getSerial(ref serial);

                // The model stays Unknown unless a serial was actually read.
                if (connected && serial != -1)
                    model = engine.getScannerModel();

                // Disconnect runs whether or not the probe worked, before any failure return, so
                // the device is released in every case after a connection attempt.
                engine.disconnect();

                if (!connected)
                    return null;

                // The prefix is the literal "SBPlugin", not pluginID, so this ID is keyed by the
                // serial rather than by how the device was found.
                string scannerIDCurr = "SBPlugin::" + serial;

                // For example, model M and serial 1234 give the folder base name "M (1234)".
                string itemNameBase = model.ToString() + " (" + serial + ")";
                string scannerDirCurr = Utility.NewItemNameOmitFirst(Paths.ScannerDataPath, itemNameBase);

                // The duplicate check comes after the device probe because the serial is only
                // known then. On a duplicate the error is reported and no folder is created.
                if (ScannerManager.GetScannerByID(scannerIDCurr) != null)
                {
                    Report.Error(Errors.ScannerAlreadyExists, scannerIDCurr);
                    return null;
                }

                if (!Directory.Exists(scannerDirCurr))
                    Directory.CreateDirectory(scannerDirCurr);

                return new SBScanner(scannerIDCurr, scannerDirCurr) { ipAddr = ip };
            }            
        }
        public override Scan CreateScan(string scanDir)
        {
            return new SBScan(scanDir);
        }

        public override MethodInfo[] GetMethods()
        {
            // DeclaredOnly leaves out inherited members, so only Engine's own public static
            // methods are returned.
            return typeof(Engine).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
        }
        public override void SetCleanUpType(int cleanUpType)
        { 
        }
        /// <summary>
        /// The folder path is passed to the native library as UTF-8 through the custom marshaler.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CC_GetCalibration([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] String dir);
        public override IntPtr GetCalibration(string dir)
        {
            return CC_GetCalibration(dir);
        }

        public override bool ReprojectUVTexture(string[] a_refIFSNames, int nRef, string[] a_refTransGroups, string[] a_refTransClients, string a_tarIFSName, string a_tarTransGroup, string a_tarTransClient, string[] a_Textures,
            string[] a_scanDir, float scaleFX, float scaleFY, float scaleFZ, int txtHeight, int txtWidth, string a_txtName)
        {
            // These two lists are filled in the same order as a_scanDir, one entry per scan
            // folder.
            List<string> calibFullNames = new List<string>();
            List<string> calibTxtFullNames = new List<string>();

            // A scan folder that fails to load stops the reprojection, so the calibration arrays
            // always match a_scanDir.
            foreach(string storedCaptureFullPath in a_scanDir)
            {
                SBScan scan = new SBScan(storedCaptureFullPath);
                if(scan.Load())
                {
                    calibFullNames.Add(scan.calibrationFileFullName);
                    calibTxtFullNames.Add(scan.calibrationTextureFullName);

                }
                else
                    return false;
            }
            
            // The native trace returns the overall result, and both calibration arrays follow the
            // order of a_scanDir.
            return SBCore.CC_UVTrace(a_refIFSNames, nRef, a_refTransGroups, a_refTransClients, a_tarIFSName, a_tarTransGroup, a_tarTransClient, a_Textures,
                calibFullNames.ToArray(), calibTxtFullNames.ToArray(), scaleFX, scaleFY, scaleFZ, txtHeight, txtWidth, a_txtName);
        }
    }
    
    /// <summary>
    /// Holds a projector pattern ID, gamma value and pattern-only flag, with no behaviour of its
    /// own.
    /// </summary>
    class SBProjectorState
    {
        internal string patternID;
        internal double gamma;
        internal bool patternOnly;
    }
}
