// Stand-in for SevenZipSharp (SevenZip namespace): reads an archive (7z, zip, tar, ...) through SharpCompress
// instead of the native 7z library. Only the members the program calls.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Readers;

namespace SevenZip
{
    public partial class SevenZipExtractor : IDisposable
    {
        readonly IArchive archive;

        public SevenZipExtractor(Stream archiveStream) : this(archiveStream, null) { }

        public SevenZipExtractor(Stream archiveStream, string password)
        {
            // An archive is read from its start, wherever the stream stands.
            if (archiveStream.CanSeek)
                archiveStream.Position = 0;
            archive = ArchiveFactory.Open(archiveStream, new ReaderOptions { Password = password, LeaveStreamOpen = true });
        }

        /// <summary>Names of the file entries, with forward or back slashes as stored.</summary>
        public ReadOnlyCollection<string> ArchiveFileNames
        {
            get { return archive.Entries.Where(e => !e.IsDirectory).Select(e => e.Key).ToList().AsReadOnly(); }
        }

        public void ExtractFile(string fileName, Stream stream)
        {
            IArchiveEntry entry = archive.Entries.FirstOrDefault(e => !e.IsDirectory && e.Key == fileName);
            if (entry == null)
                throw new ArgumentOutOfRangeException("fileName", fileName);
            using (Stream s = entry.OpenEntryStream())
                s.CopyTo(stream);
        }

        /// <summary>True when every entry reads through to its end.</summary>
        public bool Check()
        {
            try
            {
                foreach (IArchiveEntry e in archive.Entries.Where(e => !e.IsDirectory))
                    using (Stream s = e.OpenEntryStream())
                        s.CopyTo(Stream.Null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
