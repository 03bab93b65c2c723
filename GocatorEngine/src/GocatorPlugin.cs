/*
 * Connects the native scanner library to the pluggable scanner host. The class answers the host's
 * queries for scanners, scans, settings and exposed methods, and it forwards texture reprojection,
 * image combining and calibration lookups to native calls. Licensing controls both scanner listing
 * and scanner creation. State is shared through Properties.Settings.Default: SetCleanUpType writes
 * the erosion values, and UpdateProcessSettings later reads them into a native processor handle. A
 * clean-up choice therefore only reaches processors that are configured after it was set.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Common;
using PluggableScannerBase;
using CleanupOption = PluggableScannerBase.CleanUpType;

namespace GocatorEngine
{
    public class GocatorPlugin : Plugin
    {
        public override string friendlyID
        {
            get { return Common.Resources.Messages.UI_Plugin_Friendly_Name_LegacyHDI; }
        }

        /// <summary>
        /// GC_BuildScannerList is called on every read, and indices 0..numScanners-1 are then
        /// passed to GC_GetScannerID. Each entry has the form pluginID + "::" + native ID, so
        /// plugin "P" with native ID "42" gives "P::42".
        /// </summary>
        public override List<string> scannerIDs
        {
            get
            {
                List<string> scanners = new List<string>();
                // Without the license the getter returns an empty list, not null, so callers can
                // iterate the result without a check.
                if (!Licensing.AllowHDI) return scanners;

                // Build list of discoverable scanners.
                uint numScanners = GocatorCore.GC_BuildScannerList();
                for (uint id = 0; id < numScanners; ++id)
                    scanners.Add(pluginID + "::" + GocatorCore.GC_GetScannerID(id));

                return scanners;
            }
        }

        public override ApplicationSettingsBase settings
        {
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// Returns null when unlicensed, so callers must check the result. Otherwise scannerDir is
        /// created if it is missing, before the scanner is built with it.
        /// </summary>
        public override Scanner CreateScanner(string scannerID, string scannerDir)
        {
            if (!Licensing.AllowHDI)
                return null;

            if (!Directory.Exists(scannerDir))
                Directory.CreateDirectory(scannerDir);

            return new GocatorScanner(scannerID, scannerDir);
        }

        public override Scan CreateScan(string scanDir)
        {
            return new GocatorScan(scanDir);
        }

        /// <summary>
        /// DeclaredOnly combined with Public and Static limits the result to public static methods
        /// written on Engine itself. Inherited methods and instance methods are excluded.
        /// </summary>
        public override System.Reflection.MethodInfo[] GetMethods()
        {
            return typeof(Engine).GetMethods(System.Reflection.BindingFlags.DeclaredOnly |
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Static);
        }

        public override bool ReprojectUVTexture(string[] a_refIFSNames, int nRef,
                                                string[] a_refTransGroups,
                                                string[] a_refTransClients,
                                                string a_tarIFSName, string a_tarTransGroup, string a_tarTransClient,
                                                string[] a_Textures,
                                                string[] a_scanDir,
                                                float scaleFX, float scaleFY, float scaleFZ,
                                                int txtHeight, int txtWidth, string a_txtName)
        {
            return GocatorCore.GC_UVTrace(a_refIFSNames, nRef, a_refTransGroups, a_refTransClients,
                                   a_tarIFSName, a_tarTransGroup, a_tarTransClient,
                                   a_Textures, a_scanDir,
                                   scaleFX, scaleFY, scaleFZ, txtHeight, txtWidth, a_txtName);
        }

        /// <summary>
        /// Only a GocatorScan supplies the binary, phase and wide-phase image counts that the
        /// native combine needs. Any other Scan type, or null, returns false without a native call.
        /// Both name lists are passed as arrays together with their counts.
        /// </summary>
        public override bool HDRCombine(Scan sampleScan, List<string> imageNames, int numScans, List<string> imageNamesOut)
        {
            var scan = sampleScan as GocatorScan;
            if (scan == null)
                return false;

            return Meshing.CC_HDRCombine(imageNames.ToArray(), imageNames.Count, numScans,
                   scan.NumBinaryImages, scan.NumPhaseImages, scan.NumWidePhaseImages,
                   imageNamesOut.ToArray(), imageNamesOut.Count);
        }

        /// <summary>
        /// Maps a clean-up level onto two settings. Every listed level sets mesh erosion to 0 and
        /// varies only phase erosion: None gives 0, Moderate gives 0.5 and Aggressive gives 1.0. A
        /// value that is not listed leaves both settings unchanged.
        /// </summary>
        public override void SetCleanUpType(int cleanUpType)
        {
            switch (cleanUpType)
            {
                case (int)CleanupOption.None:
                    Properties.Settings.Default.Processing_MeshErosion = 0;
                    Properties.Settings.Default.Processing_PhaseErosion = 0.0d;
                    break;

                case (int)CleanupOption.Moderate:
                    Properties.Settings.Default.Processing_MeshErosion = 0;
                    Properties.Settings.Default.Processing_PhaseErosion = 0.5d;
                    break;

                case (int)CleanupOption.Aggressive:
                    Properties.Settings.Default.Processing_MeshErosion = 0;
                    Properties.Settings.Default.Processing_PhaseErosion = 1.0d;
                    break;

                // These three levels use the same values as Aggressive.
                case (int)CleanupOption.Rugged: 
                case (int)CleanupOption.Flat:
                case (int)CleanupOption.CameraLaser:
                    Properties.Settings.Default.Processing_MeshErosion = 0; 
                    Properties.Settings.Default.Processing_PhaseErosion = 1.0d;
                    break;
            }
        }
        /// <summary>
        /// Reads the settings at call time, so it picks up the latest SetCleanUpType choice. One
        /// sampling value drives both X and Y decimation. Temperature comes from the scan, not from
        /// settings.
        /// </summary>
        internal static void UpdateProcessSettings(IntPtr processor, GocatorScan scan)
        {
            GocatorAPI.HdiProcessor_SetErosion(processor, Properties.Settings.Default.Processing_PhaseErosion);

            double mesherSample = Properties.Settings.Default.Processing_MeshSampling;
            GocatorAPI.HdiProcessor_SetDecimationX(processor, mesherSample);
            GocatorAPI.HdiProcessor_SetDecimationY(processor, mesherSample);
            GocatorAPI.HdiProcessor_SetTemperature(processor, scan.Temperature);
            GocatorAPI.HdiProcessor_EnableClipping(processor, Properties.Settings.Default.Processing_ClipToFOV);
        }

        public override System.IntPtr GetCalibration(string dir)                                                
        {
            return GocatorCore.GC_GetCalibration(dir);
        }

    }
}
