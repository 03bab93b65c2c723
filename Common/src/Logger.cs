using System;
using System.IO;
using Common.Properties;

namespace Common
{
    // Writes the application log file for ApplicationTracker
    public class Logger
    {
        private readonly StreamWriter _Writer;
        private readonly object _Lock = new object();

        /// <summary>
        /// Folder of the log files: the setting Global_LogPath, or Documents\&lt;app name&gt;\Logs when
        /// it is empty.
        /// </summary>
        public static string LogPath
        {
            get
            {
                string path = Settings.Default.Global_LogPath;
                return string.IsNullOrEmpty(path) ? Path.Combine(Paths.ApplicationDataPath(), "Logs") : path;
            }
            set { Settings.Default.Global_LogPath = value; }
        }

        public Logger(string file, bool autoFlush)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            _Writer = new StreamWriter(file, true) { AutoFlush = autoFlush };
        }

        public void Log(string line)
        {
            lock (_Lock)
                _Writer.WriteLine(line);
        }

        public void Flush()
        {
            lock (_Lock)
                _Writer.Flush();
        }
    }
}
