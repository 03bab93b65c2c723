/*
 * Tests for the scanner plug-in layer, run against a test plug-in that the fixture copies into a
 * temporary plug-in folder. The tests cover ScannerManager saving and loading its scanner list,
 * loading a scan and its info file back from a directory, and restarting video after a failed
 * start. They also cover how ScanManager picks scan IDs, and passing file lists to the engine from
 * several threads. ScannerManager is static and shared by all tests in the class. Each test that
 * uses it calls Init on a fresh directory first and Exit in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PluggableScannerBase;
using Xunit;

namespace LORBELIX.Tests.ScannerBase
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which keeps them from sharing the
    /// static ScannerManager and PluginManager state at the same time.
    /// </summary>
    [Collection("ScannerBase")]
    public class ScannerBaseTests : IClassFixture<PluginFolderFixture>
    {
        const string ID = PluginFolderFixture.ID;
        readonly PluginFolderFixture fx;

        /// <summary>
        /// xUnit builds a new instance for every test, so the plug-in folder is loaded again before
        /// each one; the fixture itself is built once for the class.
        /// </summary>
        public ScannerBaseTests(PluginFolderFixture fx) { this.fx = fx; fx.InitPlugins(); }

        [Fact]
        public void ScannerManager_SavesScannersAndLoadsThemBackInManagerOrder()
        {
            string root = fx.NewDir("scanners");
            try
            {
                // Init creates scannersInfo.xml in the root straight away, as the next assert
                // checks.
                ScannerManager.Init(root);
                Assert.True(File.Exists(Path.Combine(root, "scannersInfo.xml")));
                Scanner a = ScannerManager.AddScanner(ID, Path.Combine(root, "A"));
                // A second scanner under the same plug-in prefix; the test plug-in builds a
                // TestScanner for any ID it is given.
                Scanner b = ScannerManager.AddScanner("ScannerBaseTestPlugin::2", Path.Combine(root, "B"));
                Assert.Equal("TestScanner", a.GetType().Name);
                b.zFar = 123.5f;
                // Moving B up puts it ahead of A, so after the reload the list must read B's ID
                // first and then A's, which shows that Save writes the manager's order.
                ScannerManager.MoveScannerUp(b);
                Assert.True(ScannerManager.Save());

                // Clearing the in-memory list means every scanner checked after Load comes from
                // disk.
                ScannerManager.scannerList.Clear();
                Assert.True(ScannerManager.Load());
                Assert.Equal(new[] { "ScannerBaseTestPlugin::2", ID }, ScannerManager.scannerList.Select(s => s.scannerID));
                Assert.Equal(123.5f, ScannerManager.GetScannerByName("B").zFar);

                Assert.True(ScannerManager.RemoveScanner("ScannerBaseTestPlugin::2"));
                // Removing the same ID twice returns false the second time, and A moves back to
                // index 0 once B is gone.
                Assert.False(ScannerManager.RemoveScanner("ScannerBaseTestPlugin::2"));
                Assert.Equal(0, ScannerManager.GetScannerByName("A").managerIndex);
            }
            finally { ScannerManager.Exit(); }
        }

        [Fact]
        public void ScannerManager_Load_FailsOnMissingOrCorruptXml_AndSkipsUnknownPlugins()
        {
            string root = fx.NewDir("scanners");
            try
            {
                ScannerManager.Init(root);
                // The scanner is saved with an ID whose plug-in is not loaded; Load still returns
                // true but adds nothing for it.
                var unknown = new GenericScanner(Path.Combine(root, "X")) { scannerID = "NoSuchPlugin::1" };
                Assert.True(unknown.Save());
                Assert.True(ScannerManager.Load());
                Assert.Empty(ScannerManager.scannerList);
                Assert.Null(ScannerManager.AddScanner("NoSuchPlugin::1", Path.Combine(root, "Y")));
                // An ID with nothing after the "::" yields no scanner, even though the plug-in
                // name is known.
                Assert.Null(PluginManager.CreateScanner("ScannerBaseTestPlugin::", Path.Combine(root, "Z")));

                // A scannersInfo.xml that does not parse and one that is missing both make Load
                // return false.
                File.WriteAllText(Path.Combine(root, "scannersInfo.xml"), "<broken");
                Assert.False(ScannerManager.Load());
                File.Delete(Path.Combine(root, "scannersInfo.xml"));
                Assert.False(ScannerManager.Load());
            }
            finally { ScannerManager.Exit(); }
        }

        [Fact]
        public void Scan_InfoFieldsRoundTripThroughThePlugin()
        {
            string dir = fx.NewDir("scan");
            Scanner scanner = PluginManager.CreateScanner(ID, fx.NewDir("scanner"));
            scanner.cutPlaneNormal = new[] { 0f, 0f, 1f };
            Scan scan = PluginManager.CreateScan(ID, dir);
            Assert.True(Directory.Exists(dir));
            // Four rotary angles go in, one of them fractional, to check that the doubles are
            // stored exactly.
            scan.Init(scanner, new[] { 1.5, 2, 3, 4 });
            scan.source = Scan.SourceType.Merged;
            scan.generateType = Scan.GenerateType.Range;
            // Two cameras with three image names each, so index [1][2] below is the last name of
            // the second camera.
            scan.GenerateScanImageNamesList(2, 3, ".bmp");
            Assert.True(scan.Save());

            Scan back = Scan.newScanFromDir(dir);
            Assert.Equal("TestScan", back.GetType().Name);
            Assert.Equal(ID, back.ScannerID);
            Assert.Equal(new[] { 1.5, 2, 3, 4 }, back.rotaryAngles);
            Assert.True(back.IsCutPlane());
            // Source and generate type come back as Final and POINTS, not the Merged and Range set
            // before the save; the test pins that behaviour.
            Assert.Equal(Scan.SourceType.Final, back.source);
            Assert.Equal(Scan.GenerateType.POINTS, back.generateType);
            Assert.Equal(2, back.NumScanCameras());
            Assert.Equal(scan.ScanImageNamesFullPath[1][2], back.ScanImageNamesFullPath[1][2]);
            Assert.True(Directory.Exists(Path.GetDirectoryName(back.ScanImageNamesFullPath[1][2])));
        }

        [Fact]
        public void InfoBase_Load_RejectsNewerVersionCorruptAndMissingFiles()
        {
            string dir = fx.NewDir("scan");
            Assert.True(new GenericScan(dir).Save());
            string file = Path.Combine(dir, "scanInfo.xml");
            // Raising the version attribute from 1 to 9 makes Load refuse the file as newer than
            // it can read.
            File.WriteAllText(file, File.ReadAllText(file).Replace("version=\"1\"", "version=\"9\""));
            Assert.False(new GenericScan(dir).Load());
            File.WriteAllText(file, "<broken");
            Assert.False(new GenericScan(dir).Load());
            // An empty directory has no scanInfo.xml, so newScanFromDir returns null rather than
            // throwing.
            Assert.Null(Scan.newScanFromDir(fx.NewDir("none")));
        }

        [Fact]
        public void Scanner_VideoStopsAndStartsAgainAfterAStartThatThrew()
        {
            Scanner scanner = PluginManager.CreateScanner(ID, fx.NewDir("scanner"));
            // DoStartVideo in TestScanner always throws, so every StartVideo call fails.
            Assert.Throws<InvalidOperationException>(() => scanner.StartVideo());
            // StopVideo runs on a background thread with a 10-second join, so a stop that hangs
            // fails the test instead of blocking the test run.
            var stop = new Thread(() => scanner.StopVideo()) { IsBackground = true };
            stop.Start();
            Assert.True(stop.Join(10000), "StopVideo still waits for the failed start");
            // A second StartVideo that throws the same exception shows that the failed start left
            // nothing blocking a new one.
            Assert.Throws<InvalidOperationException>(() => scanner.StartVideo());
        }

        [Fact]
        public void ScanManager_GroupsScansUnderFreeIDs()
        {
            var group = new TestGroup(fx.NewDir("group"));
            // With a directory named 2 already there, the first two scans take IDs 1 and 3,
            // showing that Add skips IDs whose directory exists.
            Directory.CreateDirectory(Path.Combine(group.Dir, "2"));
            Scan s1 = group.Add(ID);
            Scan s3 = group.Add(ID);
            Assert.Equal(new[] { "1", "3" }, group.listScans.Select(s => s.Name));
            Assert.True(File.Exists(Path.Combine(s3.Dir, "scanInfo.xml")));
            Assert.True(group.IsAllSamePlugin());
            Assert.Same(s3, group.Get("3"));

            // Add with no plug-in ID makes a GenericScan, which leaves the group with more than
            // one plug-in type.
            Assert.IsType<GenericScan>(group.Add());
            Assert.False(group.IsAllSamePlugin());
            // Delete removes the scan's directory on disk as well as its entry in the list.
            group.Delete(s1);
            Assert.False(Directory.Exists(s1.Dir));
            Assert.Equal(2, group.NumScans);
        }

        // Lists of file names go to the engine through one shared marshaler, from several threads at once (capture workers,
        // jobs and the window): each call's buffers are freed once, by the call that made them.
        [Fact]
        public void FileListsPassToTheEngineFromSeveralThreadsAtOnce()
        {
            // All three threads update this one counter, so it is raised with
            // Interlocked.Increment.
            int failures = 0;
            ThreadStart calls = () =>
            {
                // Twenty thousand calls on each of the three threads give the threads many chances
                // to overlap.
                for (int i = 0; i < 20000; i++)
                    try { Calibration.CC_EvalBoards(new[] { "a", "b" }, 2, 2, 2, 1, new float[2]); }
                    catch (Exception) { Interlocked.Increment(ref failures); }
            };
            Thread[] threads = { new Thread(calls), new Thread(calls), new Thread(calls) };
            foreach (Thread t in threads) t.Start();
            // Every thread is joined before the count is checked.
            foreach (Thread t in threads) t.Join();
            Assert.Equal(0, failures);
        }
    }
}
