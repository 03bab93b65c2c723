using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace PluggableScannerBase
{
    /// <summary>
    /// Base for a driver plugin: it names its scanners and creates scanner and scan objects. All
    /// optional features return "not supported" defaults.
    /// </summary>
    public abstract class Plugin
    {
        /// <summary>
        /// The ID comes from the plugin's runtime type, so subclasses cannot override it.
        /// </summary>
        public string pluginID { get { return Common.PluginUtils.pluginID( this.GetType() ); } }
        /// <summary>
        /// The friendly name for the plugin.
        /// </summary>
        virtual public string friendlyID {get {return pluginID;}}
        public virtual string pluginScriptID { get { return friendlyID; } }
        /// <summary>
        /// Only the friendly ID "HDI" is shown as "HDI-Series"; every other ID is returned as it
        /// is.
        /// </summary>
        public string friendlyIDHack { get { return friendlyID == "HDI" ? "HDI-Series" : friendlyID; } }
        public abstract List<string> scannerIDs { get; }
        /// <summary>
        /// Override to true if the plugin supports creating new scanners (via CreateScanner).
        /// </summary>
        virtual public bool canCreateNew { get { return false; } }
        /// <summary>
        /// Null means the plugin has no settings of its own.
        /// </summary>
        virtual public ApplicationSettingsBase settings { get { return null; } }
        virtual public List<String> getAdvanceScannerIDs(String cameraType) { return null; }
        /// <summary>
        /// Determine if the plugin can import from a stream.
        /// </summary>
        /// <param name="s">Stream to open and determine input type from.</param>
        /// <returns>True if the scanner can be imported from the stream.</returns>
        public virtual bool CanImportScanner( Stream s )
        {
            return false;
        }
        /// <summary>
        /// Get MemoryStream from a scanner's ROM
        /// </summary>
        /// <returns>The stream with the scanner's calibration, or null if it could not be extracted.</returns>
        public virtual MemoryStream ExtractScannerInfoFromCamera(String scannerID, String cameraType)
        {
            // Null means nothing could be read from the camera.
            return null;
        }
        public abstract Scanner CreateScanner( String scannerID, String scannerDir );
        public abstract Scan CreateScan( String scanDir );
        public virtual void Exit() { }
        public virtual MethodInfo[] GetMethods()
        {
            return null;
        }
        public virtual bool SupportReprojectUVTexture()
        {
            // Reports support while the base ReprojectUVTexture returns false, so a plugin that
            // keeps true must override both.
            return true;
        }
        public virtual bool ReprojectUVTexture(string[] a_refIFSNames, Int32 nRef, 
            string[] a_refTransGroups, string[] a_refTransClients,
             string a_tarIFSName, string a_tarTransGroup, string a_tarTransClient, 
             string[] a_Textures, string[] a_scanDir, 
              float scaleFX, float scaleFY, float scaleFZ, int txtHeight, int txtWidth, string a_txtName)
        {
            return false;
        }
        /// <summary>
        /// Allows for the custom combination of an HDR scan.
        /// </summary>
        /// <param name="sampleScan">A scan to operate on</param>
        /// <param name="imageNames"></param>
        /// <param name="numScans"></param>
        /// <param name="imageNamesOut"></param>
        /// <returns></returns>
        public virtual bool HDRCombine(Scan sampleScan, List<string> imageNames, int numScans, 
            List<string> imageNamesOut)
        {
            return false;
        }
        /// <summary>
        /// Convert a scan from one format to another
        /// </summary>
        /// <param name="scanDir">Dir of the scan</param>
        /// <returns>A new Scan object with the updated images</returns>
        public virtual Scan UpconvertScan(string scanDir)
        {
            return null;
        }
        public virtual void SetCleanUpType(int cleanUpType) { }
        public virtual IntPtr GetCalibration(string dir)
        {
            // IntPtr.Zero means no calibration handle is available.
            return IntPtr.Zero;
        }
    }
}
