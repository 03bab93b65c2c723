/*
 * Adapts connected devices to the pluggable scanner framework by subclassing Plugin. Device
 * numbers from Engine.GetDeviceIds become scanner IDs, and CreateScanner builds a G3Scanner for
 * one of those IDs in its own directory. Both of these yield nothing when Licensing.AllowHDI is
 * false: an empty ID list and a null scanner. Settings.Default is the shared store behind the
 * settings property, and SetCleanUpType writes the erosion values into it.
 */
using PluggableScannerBase;
using Common;
using Common.Resources;
using G3Engine.Properties;
using System.Configuration;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using ScanCleanupType = PluggableScannerBase.CleanUpType;

namespace G3Engine
{
    public class G3Plugin : Plugin
    {
        public override string friendlyID
        {
            get
            {
                return Messages.UI_Plugin_Friendly_Name_G3;
            }
        }

        public override List<string> scannerIDs
        {
            get
            {
                List<string> ids = new List<string>();

                // With the flag off the list comes back empty, so no scanner can be offered.
                if (Licensing.AllowHDI == false)
                {
                    return ids;
                }

                List<uint> deviceIds = Engine.GetDeviceIds();
                for (int i = 0; i < deviceIds.Count; i++)
                {
                    // The device number is appended to this plugin's ID with "::", so device 7
                    // gives pluginID + "::7".
                    ids.Add(pluginID + "::" + deviceIds[i]);
                }
                return ids;
            }
        }

        public override ApplicationSettingsBase settings
        {
            get
            {
                return Settings.Default;
            }
        }

        public override Scanner CreateScanner(string scannerID, string scannerDir)
        {
            // Callers must handle a null scanner whenever the flag is off.
            if (Licensing.AllowHDI == false)
            {
                return null;
            }

            // The directory is made before the scanner is constructed, so G3Scanner always
            // receives an existing path.
            if (Directory.Exists(scannerDir) == false)
            {
                Directory.CreateDirectory(scannerDir);
            }
            return new G3Scanner(scannerID, scannerDir);
        }

        public override Scan CreateScan(string scanDir)
        {
            return new G3Scan(scanDir);
        }

        public override MethodInfo[] GetMethods()
        {
            // DeclaredOnly keeps only Engine's own public static methods and drops inherited ones
            // such as those from object.
            return typeof(Engine).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
        }

        public override void SetCleanUpType(int cleanUpType)
        {
            // Every handled level sets mesh erosion to 0 and only varies phase erosion, from 0.0
            // for None to 1.0. An integer matching no case leaves both settings as they were.
            switch (cleanUpType)
            {
                case (int)ScanCleanupType.None:
                    Settings.Default.Processing_MeshErosion_G3 = 0;
                    Settings.Default.Processing_PhaseErosion_G3 = 0.0;
                    break;
                case (int)ScanCleanupType.LowCleanup:
                    Settings.Default.Processing_MeshErosion_G3 = 0;
                    Settings.Default.Processing_PhaseErosion_G3 = 0.5;
                    break;
                case (int)ScanCleanupType.MediumCleanup:
                    Settings.Default.Processing_MeshErosion_G3 = 0;
                    Settings.Default.Processing_PhaseErosion_G3 = 1.0;
                    break;
                case (int)ScanCleanupType.HighCleanup:
                    Settings.Default.Processing_MeshErosion_G3 = 0;
                    Settings.Default.Processing_PhaseErosion_G3 = 1.0;
                    break;
                case (int)ScanCleanupType.MaxCleanup:
                    Settings.Default.Processing_MeshErosion_G3 = 0;
                    Settings.Default.Processing_PhaseErosion_G3 = 1.0;
                    break;
            }
        }

        public override bool SupportReprojectUVTexture()
        {
            return false;
        }
    }
}
