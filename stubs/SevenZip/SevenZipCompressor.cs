// Stand-in for SevenZipSharp's SevenZipCompressor (SevenZip namespace): packs files through SharpCompress. SharpCompress
// writes no 7z archives, so the archive is a zip (LZMA or Deflate entries), which SevenZipExtractor reads back.
using System;
using System.IO;
using System.Linq;
using SharpCompress.Common;
using SharpCompress.Writers;

namespace SevenZip
{
    public enum CompressionLevel { None, Fast, Low, Normal, High, Ultra }
    public enum OutArchiveFormat { SevenZip, Zip, GZip, BZip2, Tar, XZ }
    public enum CompressionMethod { Copy, Deflate, Deflate64, BZip2, Lzma, Lzma2, Ppmd, Default }
    public enum CompressionMode { Create, Append }

    public class SevenZipCompressor
    {
        public CompressionLevel CompressionLevel { get; set; }
        public OutArchiveFormat ArchiveFormat { get; set; }
        public CompressionMethod CompressionMethod { get; set; }
        public CompressionMode CompressionMode { get; set; }

        /// <summary>Packs the files under their paths relative to the folder that holds them all.</summary>
        public void CompressFiles(Stream archiveStream, params string[] fileFullNames)
        {
            string root = CommonFolder(fileFullNames);
            CompressionType type = CompressionLevel == CompressionLevel.None || CompressionMethod == CompressionMethod.Copy ? CompressionType.None
                : CompressionMethod == CompressionMethod.Lzma || CompressionMethod == CompressionMethod.Lzma2 ? CompressionType.LZMA : CompressionType.Deflate;
            using (IWriter writer = WriterFactory.Open(archiveStream, ArchiveType.Zip, new WriterOptions(type) { LeaveStreamOpen = true }))
                foreach (string file in fileFullNames)
                    using (FileStream source = File.OpenRead(file))
                        writer.Write(file.Substring(root.Length).TrimStart('\\', '/'), source, File.GetLastWriteTime(file));
        }

        static string CommonFolder(string[] files)
        {
            if (files.Length == 0)
                return "";
            string root = Path.GetDirectoryName(Path.GetFullPath(files[0]));
            while (files.Any(f => !Path.GetFullPath(f).StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal)))
                root = Path.GetDirectoryName(root);
            return root;
        }
    }
}
