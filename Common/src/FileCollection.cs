/*
 * Builds, indexes and deletes parallel groups of numbered files, one group per directory.
 * GetFilesPatternParsed puts each directory's files into a list indexed by the number
 * Utility.ParseNumberAtEnd reads from the name. It then pads all lists to one length, so the same
 * index across directories forms a slice. sliceByIndex reads such a slice back out, the Delete
 * overloads remove slices or whole groups, and GenerateNamesSlice, GenerateNamesList and
 * GenerateNewSuffixID produce names and the next free number for new files. Null entries stand for
 * missing files, so callers must accept nulls in the returned lists.
 */
using Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Common
{
    public static class FileCollection
    {
        /// <summary>
        /// Returns one more than the highest number parsed from the last file of each directory
        /// after a numeric-aware name sort, or 0 when no directory yields a file. Blank directory
        /// entries and empty or unreadable directories are skipped. Only the last file of each
        /// directory is parsed, so its number stands for the whole directory. Example: last files
        /// parsing to 7 and 3 give a maximum of 7 and a result of 8.
        /// </summary>
        public static int GenerateNewSuffixID(List<string> dirs)
        {
            int newID = -1;


            for(int i = 0; i < dirs.Count; i++)
            {
                var dir = dirs[i];
                if (string.IsNullOrWhiteSpace(dir))
                {
                    continue;
                }
                string[] files = Files.GetFilesPattern(dir, "*");
                if (files == null || files.Length == 0)
                {
                    continue;
                }
                files = Files.SortFilesByName(files);

                string lastFile = files[files.Length - 1];
                int id = Utility.ParseNumberAtEnd(System.IO.Path.GetFileNameWithoutExtension(lastFile));
                newID = Math.Max(newID, id);
            }

            return newID + 1;
        }

        /// <summary>
        /// Scans the input directories for files matching pattern and builds references to the files
        /// for each unique number index found, allows time courses in z. Does not identify gaps in the timecourse.
        /// </summary>
        /// <param name="dirs"></param>
        /// <param name="a_Pattern"></param>
        public static List<List<string>> GetFilesPatternParsed(List<string> dirs, string a_Pattern)
        {
            if (dirs == null || dirs.Count == 0)
            {
                return null;
            }

            List<List<string>> fileList = new List<List<string>>(dirs.Count);
            // Starts at 0, so every returned list has at least one slot, even when no file matched
            // in any directory.
            int maxFileID = 0;

            for (int i = 0; i < dirs.Count; i++)
            {
                List<string> filesInDir = new List<string>();
                fileList.Add(filesInDir);
                string[] files = Files.GetFilesPattern(dirs[i], a_Pattern);
                if (files != null)
                {
                    foreach (string file in files)
                    {
                        int id = Utility.ParseNumberAtEnd(System.IO.Path.GetFileNameWithoutExtension(file));
                        // Files whose parsed number is negative are left out.
                        if (id >= 0)
                        {
                            // Grows the list with null slots up to index id, e.g. a list of 2 with
                            // id 4 gains 3 nulls and reaches count 5. A later file with the same
                            // number overwrites the earlier one.
                            if (filesInDir.Count < (id + 1))
                            {
                                int count = (id + 1) - filesInDir.Count;
                                filesInDir.AddRange(new string[count]);
                            }
                            maxFileID = Math.Max(maxFileID, id);
                            filesInDir[id] = file;
                        }
                    }
                }
                
            }
            // Pads every list to maxFileID + 1 so all lists have equal length. Example: dir A
            // holds numbers 0 and 2 and dir B only 1, giving A = [a0, null, a2] and B = [null, b1,
            // null].
            for(int i = 0; i < fileList.Count; i++)
            {
                List<string> filesInDir = fileList[i];
                if (filesInDir.Count != (maxFileID + 1))
                {
                    int count = (maxFileID + 1) - filesInDir.Count;
                    filesInDir.AddRange(new string[count]);
                }
            }
            return fileList;
        }

        /// <summary>
        /// Takes index id from each inner list in order; a null or too short list contributes null,
        /// so the result has one entry per inner list.
        /// </summary>
        public static List<string> sliceByIndex(List<List<string>> allLists, int id)
        {
            if (allLists == null || allLists.Count == 0)
            {
                return null;
            }
            
            List<string> ret = new List<string>(allLists.Count);
            for (int i = 0; i < allLists.Count; i++)
            {
                if (allLists[i] == null || allLists[i].Count < (id + 1))
                {
                    ret.Add(null);
                }
                else
                {
                    ret.Add(allLists[i][id]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Pairs dirs[i] with suffixFiles[i] and builds dirs[i]/prefix_id+suffix with the id
        /// unpadded, e.g. prefix frame, id 3 and suffix .tif give frame_3.tif. Returns null for a
        /// null prefix or suffix list or when the two lists differ in length. The prefix becomes
        /// part of the format string, so it must not contain braces.
        /// </summary>
        public static List<string> GenerateNamesSlice(List<string> dirs, string prefixFile, int id, List<string> suffixFiles)
        {
            if (suffixFiles == null || prefixFile == null || dirs.Count != suffixFiles.Count)
            {
                return null;
            }
            string file = string.Format(prefixFile + "_{0}", id);

            List<string> ret = new List<string>();

            for (int i = 0; i < suffixFiles.Count; i++)
            {
                string path = System.IO.Path.Combine(dirs[i], file + suffixFiles[i]);
                ret.Add(path);
            }
            return ret;
        }

        /// <summary>
        /// Repeats the one suffix for every directory.
        /// </summary>
        public static List<string> GenerateNamesSlice(List<string> dirs, string prefixFile, int id, string suffixFile)
        {
            List<string> suffixFiles = new List<string>(dirs.Count);
            for (int i = 0; i < dirs.Count; i++)
            {
                suffixFiles.Add(suffixFile);
            }
            return GenerateNamesSlice(dirs, prefixFile, id, suffixFiles);
        }

        /// <summary>
        /// Numbers names from start with at least two digits, e.g. frame_03.tif or frame_123.tif,
        /// unlike the unpadded ids of GenerateNamesSlice.
        /// </summary>
        public static List<string> GenerateNamesList(string dir, string prefixFile, string suffixFile, int start, int count)
        {
             return Enumerable.Range(start, count).Select(j => System.IO.Path.Combine(dir, string.Format(prefixFile + "_{0:00}" + suffixFile, j))).ToList();
        }

        public static List<string> GenerateNamesList(string dir, string prefixFile, string suffixFile, int numFiles)
        {
            return GenerateNamesList(dir, prefixFile, suffixFile, 0, numFiles);
        }

        /// <summary>
        /// Directories are named prefixDir_00, prefixDir_01 and so on; the outer list is per
        /// directory and the inner list per file number.
        /// </summary>
        public static List<List<string>> GenerateNamesList(string prefixDir, int numDirs, string prefixFile, string suffixFile, int start, int count)
        {
            List<List<string>> ret = new List<List<string>>();
            for(int i = 0; i < numDirs; i++)
            {
                string thisDir = string.Format(prefixDir + "_{0:00}", i);
                ret.Add(GenerateNamesList(thisDir, prefixFile, suffixFile, start, count));
            }
            return ret;
        }

        public static List<List<string>> GenerateNamesList(string prefixDir, int numDirs, string prefixFile, string suffixFile, int numFiles)
        {
            return GenerateNamesList(prefixDir, numDirs, prefixFile, suffixFile, 0, numFiles);
        }

        /// <summary>
        /// Deletes the slice at each listed index across all directories.
        /// </summary>
        public static void Delete(List<List<string>> files, List<int> fileIDs)
        {
            if (files == null)
            {
                return;
            }
            foreach (int id in fileIDs)
            {
                Delete(files, id);
            }
        }

        /// <summary>
        /// Null entries in the slice, from short lists or missing files, are skipped by
        /// Files.DeleteFile.
        /// </summary>
        public static void Delete(List<List<string>> files, int fileID)
        {
            List<string> filesSlice = FileCollection.sliceByIndex(files, fileID);
            Files.DeleteFiles(filesSlice);
        }

        public static void Delete(List<List<string>> files)
        {
            if (files == null)
            {
                return;
            }
            foreach (List<string> list in files)
            {
                if (list != null)
                {
                    Files.DeleteFiles(list);
                }
            }
        }

        /// <summary>
        /// True when the list is null or holds only null or whitespace entries, such as an all-null
        /// slice.
        /// </summary>
        public static bool IsEmpty(List<string> files)
        {
            if (files == null)
            {
                return true;
            }
            foreach (string file in files)
            {
                if (!string.IsNullOrWhiteSpace(file))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
