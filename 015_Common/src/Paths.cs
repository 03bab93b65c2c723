using PUL;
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
    }
}
