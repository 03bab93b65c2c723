using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Common.Properties;

namespace Common
{
    public class Paths
    {
        /// <summary>
        /// Uses the entry assembly, so the result depends on the host executable rather than on
        /// this library.
        /// </summary>
        public static string ApplicationName()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            return assembly.GetName().Name;
        }
        public static string ExecutablePath()
        {
            return Path.GetDirectoryName(Application.ExecutablePath);
        }
        public static string ApplicationDataPath()
        {
            string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return Path.Combine(myDocs, ApplicationName());
        }
        public static string TempPath()
        {
            string tempPath = Path.GetTempPath();
            return Path.Combine(tempPath, ApplicationName());
        }
        /// <summary>
        /// GetCallingAssembly returns the assembly of the method calling this one, so the result
        /// depends on where it is called from.
        /// </summary>
        public static string CallingAssemblyPath()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            return Path.GetDirectoryName(assembly.Location);
        }

        /// <summary>
        /// An empty setting falls back to Documents\&lt;app name&gt;\Scanners; assigning null or
        /// empty restores that default.
        /// </summary>
        public static string ScannerDataPath
        {
            get 
            { 
                string path = Common.Properties.Settings.Default.Paths_ScannerData;
                if (string.IsNullOrEmpty(path))
                {
                    return Path.Combine(ApplicationDataPath(), "Scanners");
                }
                return path;
            }
            set
            {
                Common.Properties.Settings.Default.Paths_ScannerData = value;
            }
        }

        // Folder of the scan projects, setting Paths_ProjectData (empty: Documents\<app name>\Projects)
        public static string ProjectDataPath
        {
            get { return SettingOrDefault(Settings.Default.Paths_ProjectData, "Projects"); }
            set { Settings.Default.Paths_ProjectData = value; }
        }

        // Folder of the scripts, setting Paths_ScriptData (empty: Documents\<app name>\Scripts)
        public static string ScriptDataPath
        {
            get { return SettingOrDefault(Settings.Default.Paths_ScriptData, "Scripts"); }
            set { Settings.Default.Paths_ScriptData = value; }
        }

        // Last folder a scanner was exported to
        public static string ExportScanner
        {
            get { return SettingOrDefault(Settings.Default.Paths_ExportScanner, "Export"); }
            set { Settings.Default.Paths_ExportScanner = value; }
        }

        // Last folder scans were exported to
        public static string ExportScans
        {
            get { return SettingOrDefault(Settings.Default.Paths_ExportScans, "Export"); }
            set { Settings.Default.Paths_ExportScans = value; }
        }

        // Scanner plug-ins: one sub-folder per plug-in in "Scanner Modules" beside the executable (020 Engine names "Scanner Modules\G3")
        public static string ScannerPluginPath
        {
            get { return Path.Combine(ExecutablePath(), "Scanner Modules"); }
        }

        // Rotary plug-ins: one sub-folder per driver (Rotary<driver>) in "Rotary Modules" beside the executable
        public static string RotaryPluginPath
        {
            get { return Path.Combine(ExecutablePath(), "Rotary Modules"); }
        }

        /// <summary>
        /// Whether a project folder lies inside the scan project area, ProjectDataPath.
        /// </summary>
        public static bool IsScanProjectPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string root = Path.GetFullPath(ProjectDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        static string SettingOrDefault(string setting, string subFolder)
        {
            return string.IsNullOrEmpty(setting) ? Path.Combine(ApplicationDataPath(), subFolder) : setting;
        }
    }
}
