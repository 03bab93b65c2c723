// Stand-in for SevenZipSharp (SevenZip namespace): extracting named entries into a folder, through SharpCompress.
using System.IO;

namespace SevenZip
{
    public partial class SevenZipExtractor
    {
        /// <summary>Writes each named entry below the folder, creating its sub-folders.</summary>
        public void ExtractFiles(string directory, params string[] fileNames)
        {
            foreach (string name in fileNames)
            {
                string path = Path.Combine(directory, name.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                    ExtractFile(name, stream);
            }
        }
    }
}
