using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Contains all zip functionality
    /// </summary>
    public class Zip
    {
        /// <summary>
        /// Progress function pointer for updating information while zipping or extracting
        /// </summary>
        /// <param name="str"></param>
        /// <param name="index"></param>
        /// <param name="total"></param>
        public delegate void ProgressUpdate(String str, int index, int total);
        /// <summary>
        /// Holds the last exception text, shared by all calls.
        /// </summary>
        public static String ExtendedErrorMessage = "";

        public static bool Create(String outputFile, String inputDirectory, ProgressUpdate progress)
        {
            bool ret = true;
            Package package = null;
            try
            {
                // open zip file as container package
                package = Package.Open(outputFile, FileMode.Create);

                // get all files in directory
                String[] files = Files.GetFilesPattern(inputDirectory, "*", true);

                // Stores every file under inputDirectory in the zip with a path relative to it;
                // inputDirectory must not end with a separator.
                int cnt;
                byte[] buffer = new byte[4096];
                int i = 0;
                foreach (String file in files)
                {
                    String file2 = file.Substring(inputDirectory.Length+1, file.Length - inputDirectory.Length-1);
                    // Names that are not valid pack part URIs, or that repeat another name, throw
                    // and fail the whole archive.
                    Uri partUri = PackUriHelper.CreatePartUri(new Uri(file2, UriKind.Relative));

                    PackagePart partMaster = package.CreatePart(partUri, "application/octet-stream", CompressionOption.Maximum);

                    // copy package part stream to zip package
                    FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                    Stream stream = partMaster.GetStream();

                    // Update progress
                    if (progress != null) progress(file2, i, files.Length);

                    while ((cnt = fileStream.Read(buffer, 0, 4096)) > 0)
                    {
                        stream.Write(buffer, 0, cnt);
                    }
                    fileStream.Close();
                    stream.Close();

                    // flush package contents to disk, otherwise is buffered in memory and file length = 0
                    package.Flush();
                    i++;
                }

                // close zip package with package file
                package.Close();
            }
            catch (Exception e)
            {
                ExtendedErrorMessage = e.ToString();

                // Release the output file before removing it
                try { if (package != null) package.Close(); } catch { }

                // Unable to create: make sure file does not exist
                Files.DeleteFile(outputFile);

                ret = false;
            }

            return ret;
        }

        public static bool Extract(String inputFile, String outputDirectory, ProgressUpdate progress)
        {
            bool ret = true;
            try
            {
                // open zip file as container package
                Package p2 = Package.Open(inputFile, FileMode.Open);

                int cnt;
                byte[] buffer = new byte[4096];
                PackagePartCollection pc2 = p2.GetParts();
                // Ends with exactly one backslash, so that "out2" does not pass the prefix test
                // meant for "out".
                String outputRoot = Path.GetFullPath(outputDirectory + "\\").TrimEnd('\\') + "\\";
                int i = 0;
                foreach (PackagePart p in pc2)
                {
                    // path in zip
                    String file1 = System.Uri.UnescapeDataString(p.Uri.ToString());
                    // The part URI starts with '/', so it becomes a leading backslash joined to
                    // the output directory.
                    String file2 = outputDirectory + file1.Replace('/', '\\');

                    // Entries must stay inside the output directory
                    if (!Path.GetFullPath(file2).StartsWith(outputRoot, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Zip entry is outside the output directory: " + file1);

                    // Need a folder to save to
                    Files.CreateDirectory(Path.GetDirectoryName(file2));

                    // read package part and save to disk
                    FileStream fileStream = new FileStream(file2, FileMode.Create, FileAccess.Write);
                    Stream stream = p.GetStream();

                    // Update progress
                    if (progress != null) progress(file1, i, pc2.Count());

                    while ((cnt = stream.Read(buffer, 0, 4096)) > 0)
                    {
                        fileStream.Write(buffer, 0, cnt);
                    }

                    // flush file to disk
                    fileStream.Close();
                    i++;
                }

                // close zip package with package file
                p2.Close();
            }
            catch (Exception e)
            {
                ExtendedErrorMessage = e.ToString();
                ret = false;
            }

            return ret;
        }
    }
}
