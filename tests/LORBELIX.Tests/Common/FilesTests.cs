/*
 * Checks the file helpers against a fresh temporary folder for each test: numbered names across
 * per-camera folders, the next free number, per-index slices and deletes, false or null on failed
 * file operations, and the XML header round trip. xUnit makes a new instance for each test, so the
 * constructor gives each test its own empty root, and Dispose removes it while ignoring any
 * failure to do so.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Common;
using Xunit;

namespace LORBELIX.Tests.Common
{
    public class FilesTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "common-files-" + Guid.NewGuid().ToString("N"));

        public FilesTests() { Directory.CreateDirectory(root); }
        public void Dispose() { try { Directory.Delete(root, true); } catch { } }

        [Fact]
        public void FileCollectionNumbersFilesAcrossCameraFolders()
        {
            // Two cameras with indices 0 to 10, read as names[camera][index]: the camera number
            // goes into the folder name (Cam_01) and the index into the file name (Image_10.png).
            var names = FileCollection.GenerateNamesList(Path.Combine(root, "Cam"), 2, "Image", ".png", 0, 11);
            Assert.EndsWith(Path.Combine("Cam_01", "Image_10.png"), names[1][10]);
            var dirs = new List<string> { Path.GetDirectoryName(names[0][0]), Path.GetDirectoryName(names[1][0]) };
            Assert.Equal(0, FileCollection.GenerateNewSuffixID(dirs)); // no folders yet

            dirs.ForEach(d => Assert.True(Files.CreateDirectory(d)));
            // This writes indices 0, 2 and 10 in the first folder and 2 in the second, so the
            // highest index is 10 and the next free one is 10 + 1 = 11.
            foreach (int i in new[] { 0, 2, 10 }) File.WriteAllText(names[0][i], "");
            File.WriteAllText(names[1][2], "");
            Assert.Equal(11, FileCollection.GenerateNewSuffixID(dirs)); // natural order: _10 is last
            Assert.Equal(new[] { "scan20261215010203.png", "scan20261215010204.png" },
                         Files.SortFilesByName(new[] { "scan20261215010204.png", "scan20261215010203.png" })); // numbers past int range

            var parsed = FileCollection.GetFilesPatternParsed(dirs, "*.png");
            // The lists are indexed by file number, with gaps, so camera 1 holds only index 2 but
            // still has 11 entries, up to the highest index found in any folder.
            Assert.Equal(11, parsed[1].Count);
            Assert.Equal(new List<string> { names[0][2], names[1][2] }, FileCollection.sliceByIndex(parsed, 2));
            // A gap gives null in that camera's place in the slice.
            Assert.Equal(new List<string> { names[0][10], null }, FileCollection.sliceByIndex(parsed, 10));
            // Index 1 exists in neither folder, so its slice counts as empty.
            Assert.True(FileCollection.IsEmpty(FileCollection.sliceByIndex(parsed, 1)));

            // Delete removes the files of one index from every camera folder.
            FileCollection.Delete(parsed, 2);
            Assert.False(File.Exists(names[0][2]) || File.Exists(names[1][2]));
        }

        [Fact]
        public void FilesReportFailuresAsFalse()
        {
            string a = Path.Combine(root, "a.txt"), b = Path.Combine(root, "b.txt");
            Assert.False(Files.CopyFile(a, b));   // missing source
            File.WriteAllText(a, "x");
            Assert.False(Files.MoveFile(a, a.ToUpper()));   // same file, other case
            Assert.True(Files.CopyFile(a, b));
            Assert.True(Files.MoveFile(b, Path.Combine(root, "c.txt")));
            // b was moved to c.txt above, so there is nothing left to delete.
            Assert.False(Files.DeleteFile(b));
            Assert.Null(Files.GetFilesPattern(Path.Combine(root, "none"), "*"));
            Assert.Null(Files.GetFilesPattern(root, Path.Combine("none", "*")));   // missing folder named in the pattern
        }

        [Fact]
        public void XmlSavesAndLoadsWithHeader()
        {
            string file = Path.Combine(root, "scanInfo.xml");
            var xml = new Xml();
            // SaveHeader makes the root element Scan with version 3 and culture fr-FR and returns
            // it, so children can be added under it.
            var header = xml.SaveHeader("Scan", 3, CultureInfo.GetCultureInfo("fr-FR"));
            xml.AddElement(header, "Name", "Scan1");
            Assert.True(xml.Save(file));

            var loaded = new Xml();
            Assert.True(loaded.Load(file));
            int version;
            CultureInfo culture;
            // LoadHeader gives back the version and culture through out parameters and returns the
            // root element.
            var root2 = loaded.LoadHeader(out version, out culture);
            Assert.Equal(3, version);
            Assert.Equal("fr-FR", culture.Name);
            Assert.Equal("Scan1", root2["Name"].InnerText);
        }

        [Fact]
        public void XmlLoadFailsOnMissingOrBrokenFiles()
        {
            string file = Path.Combine(root, "broken.xml");
            Assert.False(new Xml().Load(file));
            File.WriteAllText(file, "<Scan version=\"1\"><Name>");
            // A truncated document fails to parse, so Load returns false.
            Assert.False(new Xml().Load(file));
            File.WriteAllText(file, "<Scan version=\"x\" culture=\"fr-FR\"/>");
            var xml = new Xml();
            Assert.True(xml.Load(file));
            int version;
            CultureInfo culture;
            // The file is well-formed, so Load succeeds, but version "x" is not a number, so
            // LoadHeader returns null.
            Assert.Null(xml.LoadHeader(out version, out culture));
        }
    }
}
