/*
 * Wraps System.IO file and directory operations so that failures come back as a false or null
 * result instead of exceptions; failed create, delete, move and copy steps are also passed to
 * Report.Error. GetFilesPattern is the shared listing step: it drops hidden and system files and
 * returns null for a missing or unreadable directory. CopyDirectory, IsDirectoryEmpty,
 * GetSupportedImages and FileCollection all build on it. The sort helpers reorder arrays in place
 * and refill the caller's list, and the image helpers read the accepted extensions from the
 * Global_ImageFormats setting. Directory create and delete pump messages on whatever thread calls
 * them while they wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Common
{
    public static class Files
    {
        #region Directory Utilities
        /// <summary>
        /// Returns true when the directory is gone afterwards, including when it never existed, and
        /// false for an empty path or a failed delete. The delete is recursive, so all contents are
        /// removed.
        /// </summary>
        public static bool DeleteDirectory(string a_Directory)
        {
            if (String.IsNullOrEmpty(a_Directory))
            {
                return false;
            }

            try
            {
                if (!Directory.Exists(a_Directory))
                {
                    return true;
                }
                Directory.Delete(a_Directory, true);

                // NB: Delete sometimes returns before the directory is removed
                // Force synchronicity here to avoid the problem
                while (Directory.Exists(a_Directory))
                {
                    // DoEvents keeps the message queue moving during the wait, so event handlers
                    // can run inside this call.
                    Application.DoEvents();
                }

            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.DirectoryDeleteFailed, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the directory exists afterwards, including when it already did;
        /// Directory.CreateDirectory also creates missing parent directories.
        /// </summary>
        public static bool CreateDirectory(string a_Directory)
        {
            if (String.IsNullOrEmpty(a_Directory))
            {
                return false;
            }

            try
            {
                if (Directory.Exists(a_Directory))
                {
                    return true;
                }

                Directory.CreateDirectory(a_Directory);

                // NB: Create sometimes returns before the directory is created
                // Force synchronicity here to avoid the problem
                while (!Directory.Exists(a_Directory))
                {
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.DirectoryCreateFailed, ex.Message);
                return false;
            }

            return true;

        }

        public static bool EmptyDirectory(string a_Directory)
        {
            // The && short-circuits, so nothing is created when the delete fails; on success the
            // directory exists and is empty.
            return Files.DeleteDirectory(a_Directory) && Files.CreateDirectory(a_Directory);
        }
        #endregion

        #region File Utilities

        /// <summary>
        /// Returns false only for a null array; missing files or failed deletes do not change the
        /// result.
        /// </summary>
        public static bool DeleteFiles(string[] files)
        {
            if (files == null)
            {
                return false;
            }
            foreach (string file in files)
            {
                DeleteFile(file);
            }

            return true;
        }

        /// <summary>
        /// Same as the array overload; null and empty entries are skipped by DeleteFile.
        /// </summary>
        public static bool DeleteFiles(List<string> files)
        {
            if (files == null)
            {
                return false;
            }
            foreach (string file in files)
            {
                DeleteFile(file);
            }

            return true;
        }


        /// <summary>
        /// Returns false for an empty path, a missing file or a failed delete, so false does not
        /// always mean an error was reported.
        /// </summary>
        public static bool DeleteFile(string a_File)
        {
            if (String.IsNullOrEmpty(a_File))
            {
                return false;
            }

            try
            {
                if (!File.Exists(a_File))
                {
                    return false;
                }

                File.Delete(a_File);
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.FileDeleteFailed, ex.Message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Refuses to move a file onto itself, comparing paths ignoring case, so Data.txt and
        /// data.TXT count as the same path. Any existing destination is deleted first so the move
        /// replaces it.
        /// </summary>
        public static bool MoveFile(string a_File, string a_NewFile)
        {
            if (String.IsNullOrEmpty(a_File) || String.IsNullOrEmpty(a_NewFile))
            {
                return false;
            }

            if (a_File.ToLower() == a_NewFile.ToLower())
            {
                return false;
            }


            try
            {
                if (!File.Exists(a_File))
                {
                    return false;
                }

                // The result is ignored; if the destination could not be removed, File.Move throws
                // and the catch reports it.
                DeleteFile(a_NewFile);
                File.Move(a_File, a_NewFile);
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.FileMoveFailed, ex.Message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same checks as MoveFile; File.Copy overwrites an existing destination.
        /// </summary>
        public static bool CopyFile(string a_File, string a_NewFile)
        {

            if (String.IsNullOrEmpty(a_File) || String.IsNullOrEmpty(a_NewFile))
            {
                return false;
            }

            if (a_File.ToLower() == a_NewFile.ToLower())
            {
                return false;
            }

            try
            {
                if (!File.Exists(a_File))
                {
                    return false;
                }
                File.Copy(a_File, a_NewFile, true);
            }
            catch (Exception ex)
            {
                Report.Error(Common.Resources.Errors.FileCopyFailed, ex.Message);
                return false;
            }

            return true;
        }

        #endregion

        #region Directory Utilities

        public static bool CopyDirectory(string a_Dir, string a_NewDir)
        {
            return CopyDirectory(a_Dir, a_NewDir, null);
        }

        /// <summary>
        /// Called with the source and destination paths just before each file is copied, on the
        /// copying thread.
        /// </summary>
        public delegate void FileProgressHandler(string sourceFile, string destFile);
        /// <summary>
        /// Copies a tree recursively: it creates the destination, copies the visible top-level
        /// files, then recurses into each subdirectory. It stops at the first failed file or
        /// directory and returns false, leaving what was already copied in place. Hidden and system
        /// files are not copied because GetFilesPattern drops them, but hidden subdirectories are
        /// still walked, since GetDirectoriesPattern does not filter.
        /// </summary>
        public static bool CopyDirectory(string a_Dir, string a_NewDir, FileProgressHandler progressUpdate)
        {
            if (String.IsNullOrEmpty(a_Dir) || String.IsNullOrEmpty(a_NewDir))
            {
                return false;
            }

            if (a_Dir.ToLower() == a_NewDir.ToLower())
            {
                return false;
            }

            if (!CreateDirectory(a_NewDir))
            {
                return false;
            }
            
            string[] files = GetFilesPattern(a_Dir, "*");
            if (files == null)
            {
                return false;
            }

            foreach (var file in files)
            {
                string newFile = Path.Combine(a_NewDir, Path.GetFileName(file));
                if (progressUpdate != null)
                {
                    progressUpdate(file, newFile);
                }
                if (!CopyFile(file, newFile))
                {
                    return false;
                }
            }

            string[] dirs = GetDirectoriesPattern(a_Dir, "*");
            if (dirs == null)
            {
                return false;
            }

            foreach (var dir in dirs)
            {
                // GetFileName on a directory path gives its last segment, e.g. img for a path
                // ending in img, which becomes the subdirectory name under the destination.
                string dirName = Path.GetFileName(dir);

                if (!CopyDirectory(dir, Path.Combine(a_NewDir, dirName), progressUpdate))
                {
                    return false;
                }

            }
            
            return true;

        }

        /// <summary>
        /// Tries up to 10 times, sleeping one second after each failure, so a locked directory can
        /// block the caller for about 10 seconds. Each try first deletes any existing destination
        /// so the move replaces it. After the last failure the final exception message is reported
        /// and Report.Error's result is returned.
        /// </summary>
        public static bool MoveDirectory(string a_Dir, string a_NewDir)
        {
            if (String.IsNullOrEmpty(a_Dir) || String.IsNullOrEmpty(a_NewDir))
            {
                return false;
            }

            if (a_Dir.ToLower() == a_NewDir.ToLower())
            {
                return false;
            }

            int retry = 0;
            Exception lastException = null;
            while (retry < 10)
            {
                try
                {
                    DeleteDirectory(a_NewDir);
                    Directory.Move(a_Dir, a_NewDir);
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    retry++;
                    Thread.Sleep(1000);
                    continue;
                }
                return true;
            }
            return Report.Error(Common.Resources.Errors.DirectoryMoveFailed, lastException.Message);
        }
        #endregion

        

        #region File queries

        /// <summary>
        /// Lists the top directory only.
        /// </summary>
        public static string[] GetFilesPattern(string a_Directory, string a_Pattern)
        {
            return GetFilesPattern(a_Directory, a_Pattern, false);
        }

        /// <summary>
        /// Returns null for an empty or missing directory and for any exception, including one
        /// raised while reading a file's attributes. Null therefore means the listing failed, while
        /// an empty array means nothing visible matched. Files marked hidden or system are dropped,
        /// and the pattern follows Directory.GetFiles wildcard rules.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public static string[] GetFilesPattern(string a_Directory, string a_Pattern, bool includeSubdirectories)
        {
            if (string.IsNullOrEmpty(a_Directory) || !Directory.Exists(a_Directory))
            {
                return null;
            }

            SearchOption searchOption = includeSubdirectories
                                                ? SearchOption.AllDirectories
                                                : SearchOption.TopDirectoryOnly;

            string[] tmpList;
            List<string> visibleFiles = new List<string>();
            try
            {
                tmpList = Directory.GetFiles(a_Directory, a_Pattern, searchOption);

                foreach (string file in tmpList)
                {
                    FileAttributes attributes = File.GetAttributes(file);
                    if ((attributes & FileAttributes.Hidden) == 0 && (attributes & FileAttributes.System) == 0)
                    {
                        visibleFiles.Add(file);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return visibleFiles.ToArray();  
        }

        /// <summary>
        /// Sorts the array in place by last write time, oldest first, by sorting a parallel key
        /// array with Array.Sort(keys, items), and returns the same array. Arrays of 0 or 1 entries
        /// are returned untouched.
        /// </summary>
        public static string[] SortFilesByModifiedTime(string[] files)
        {
            if (files.Length > 1)
            {
                long[] modTime = new long[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    modTime[i] = File.GetLastWriteTime(files[i]).ToFileTime();
                }
                Array.Sort(modTime, files);
            }

            return files;
        }

        /// <summary>
        /// Sorts a copy and then refills the caller's list, so the list passed in is itself
        /// reordered and returned.
        /// </summary>
        public static List<string> SortFilesByModifiedTime(List<string> fileList)
        {
            var files = fileList.ToArray();
            SortFilesByModifiedTime(files);
            fileList.Clear();
            fileList.AddRange(files);
            return fileList;
        }

        /// <summary>
        /// Sorts in place with ComparerNumericPath; FileCollection.GenerateNewSuffixID relies on
        /// this order to find the highest-numbered file last.
        /// </summary>
        public static string[] SortFilesByName(string[] files)
        {
            if (files.Length > 1)
            {
                Array.Sort(files, new ComparerNumericPath());
            }
            return files;
        }

        public static List<string> SortFilesByName(List<string> fileList)
        {
            var files = fileList.ToArray();
            SortFilesByName(files);
            fileList.Clear();
            fileList.AddRange(files);
            return fileList;
        }

        /// <summary>
        /// Same as SortFilesByModifiedTime but keyed on directory write times.
        /// </summary>
        public static string[] SortDirectoriesByModifiedTime(string[] dirs)
        {
            if (dirs.Length > 1)
            {
                long[] modTime = new long[dirs.Length];
                for (int i = 0; i < dirs.Length; i++)
                {
                    modTime[i] = Directory.GetLastWriteTime(dirs[i]).ToFileTime();
                }
                Array.Sort(modTime, dirs);
            }
            return dirs;
        }

        public static List<string> SortDirectoriesByModifiedTime(List<string> dirList)
        {
            var dirs = dirList.ToArray();
            SortDirectoriesByModifiedTime(dirs);
            dirList.Clear();
            dirList.AddRange(dirs);
            return dirList;
        }

        public static string[] SortDirectoriesByName(string[] dirs)
        {
            if (dirs.Length > 1)
            {
                Array.Sort(dirs, new ComparerNumericPath());
            }
            return dirs;
        }

        public static List<string> SortDirectoriesByName(List<string> dirList)
        {
            var dirs = dirList.ToArray();
            SortDirectoriesByName(dirs);
            dirList.Clear();
            dirList.AddRange(dirs);
            return dirList;
        }

        /// <summary>
        /// Lists every file with a configured image extension, whatever its name.
        /// </summary>
        public static List<string> GetSupportedImages(string a_Directory)
        {
            return GetSupportedImages(a_Directory, "*");
        }

        /// <summary>
        /// Compares the extension, without its leading dot, against the Global_ImageFormats setting
        /// split on spaces, commas and semicolons, ignoring case. Example: photo.TIF gives TIF,
        /// which matches tif. A name with no extension returns false.
        /// </summary>
        public static bool IsSupportedImage(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            ext = ext.Trim(new char[] { '.' });
            if(string.IsNullOrEmpty(ext))
            {
                return false;
            }
            string[] strFormats = Common.Properties.Settings.Default.Global_ImageFormats.Split(new char[] { ' ', ',', ';' });
            foreach (string strExt in strFormats)
            {
                if (strExt.Equals(ext, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs one GetFilesPattern search per configured format with the pattern fileName*.ext,
        /// e.g. scan*.png for fileName scan and format png. Results are appended in format order
        /// without de-duplication, so a format listed twice yields its files twice. A missing or
        /// unreadable directory gives an empty list, not null.
        /// </summary>
        public static List<string> GetSupportedImages(string a_Directory, string fileName)
        {
            string[] strFormats = Common.Properties.Settings.Default.Global_ImageFormats.Split(new char[] { ' ', ',', ';' });
            List<string> strList = new List<string>();
            foreach (string strExt in strFormats)
            {
                string[] tmpList = GetFilesPattern(a_Directory, fileName + "*." + strExt);
                if (tmpList != null)
                {
                    strList.AddRange(tmpList);
                }

            }

            return strList;
        }

        /// <summary>
        /// Returns null for an empty or missing directory. Unlike GetFilesPattern, it does not
        /// catch exceptions from Directory.GetDirectories, and hidden directories are included.
        /// </summary>
        public static string[] GetDirectoriesPattern(string a_Directory, string a_Pattern)
        {
            if (string.IsNullOrEmpty(a_Directory) || !Directory.Exists(a_Directory))
            {
                return null;
            }
            return Directory.GetDirectories(a_Directory, a_Pattern);
        }

        /// <summary>
        /// A missing directory or empty path counts as empty, while an unreadable one counts as not
        /// empty. Hidden and system files are not counted, so a directory holding only such files
        /// and no subdirectories reports empty.
        /// </summary>
        public static bool IsDirectoryEmpty(string dir)
        {
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return true;
            }
            string[] files = GetFilesPattern(dir, "*");
            if(files == null || files.Length > 0)
            {
                return false;
            }
            string[] dirs = GetDirectoriesPattern(dir, "*");
            if(dirs == null || dirs.Length > 0)
            {
                return false;
            }
            return true;
        }

        #region Combine File Paths
        
        /// <summary>
        /// Prefixes each entry with path and keeps positions: null or whitespace entries become
        /// null, matching the null slots of FileCollection.GetFilesPatternParsed.
        /// </summary>
        public static List<string> Combine(string path, List<string> paths)
        {
            if (paths == null)
            {
                return null;
            }
            List<string> combinedPaths = new List<string>(paths.Count);
            foreach (string p in paths)
            {
                if (string.IsNullOrWhiteSpace(p))
                {
                    combinedPaths.Add(null);
                }
                else
                {
                    combinedPaths.Add(System.IO.Path.Combine(path, p));
                }
            }
            return combinedPaths;
        }
        /// <summary>
        /// Applies Combine to each inner list; a null inner list stays null.
        /// </summary>
        public static List<List<string>> Combine(string path, List<List<string>> paths)
        {
            if (paths == null)
            {
                return null;
            }
            List<List<string>> combinedPaths = new List<List<string>>();
            foreach (List<string> pl in paths)
            {
                combinedPaths.Add(Combine(path, pl));
            }
            return combinedPaths;
        }
        #endregion
        /// <summary>
        /// Does a list of paths exist
        /// </summary>
        public static bool Exists(List<string> names)
        {
            // True only when every entry is non-empty and names an existing file; directories do
            // not count, and an empty list gives true.
            foreach (string name in names)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return false;
                }
                if (!File.Exists(name))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }

   

    /// <summary>
    /// Compares strings looking for numerical filenames at the end of the file names or in the file path
    /// </summary>
    public class ComparerNumericPath : System.Collections.Generic.IComparer<string>
    {
        /// <summary>
        /// Orders strings by Utility.CompareNumericStrings; the name sorts above use it.
        /// </summary>
        public int Compare(string x, string y)
        {
            return Utility.CompareNumericStrings(x, y);
        }
    }
}
