/*
 * A scanner plug-in for the tests and the fixture that lays it out on disk. The fixture copies the
 * test assembly into a per-class temporary plug-in folder, and PluginManager.Init then finds
 * ScannerBaseTestPlugin there. The plug-in answers every scanner request with a TestScanner and
 * every scan request with a TestScan. When the fixture is disposed it ends the main-thread scope
 * and deletes the whole folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Common;
using PluggableScannerBase;

namespace LORBELIX.Tests.ScannerBase
{
    // A scanner plug-in as the engines write one; the fixture loads it from a plug-in folder through PluginManager.Init.
    public class ScannerBaseTestPlugin : Plugin
    {
        /// <summary>
        /// Only the ::1 ID is listed, but CreateScanner below does not check the ID, so other IDs
        /// under this prefix still get a scanner.
        /// </summary>
        public override List<string> scannerIDs { get { return new List<string> { "ScannerBaseTestPlugin::1" }; } }
        public override Scanner CreateScanner(string scannerID, string scannerDir) { return new TestScanner(scannerID, scannerDir); }
        public override Scan CreateScan(string scanDir) { return new TestScan(scanDir); }
    }

    public class TestScanner : Scanner
    {
        public TestScanner(string id, string dir) : base(id, dir) { }
        public override Caps caps { get { return Caps.None; } }
        public override bool OnConnect() { return true; }
        public override bool Disconnect() { return true; }
        public override bool Scan(Scan scan) { return false; }
        public override List<string> GetCameraNames() { return new List<string> { "cam1", "cam2" }; }
        public override List<string> GetCameraExtensions() { return new List<string> { ".bmp", ".bmp" }; }
        /// <summary>
        /// Always throws, so the tests can check how Scanner recovers when starting video fails.
        /// </summary>
        protected override bool DoStartVideo() { throw new InvalidOperationException("camera lost"); }
    }

    public class TestScan : Scan { public TestScan(string dir) : base(dir) { } }

    public class TestGroup : ScanManager { public TestGroup(string dir) : base(dir) { } }

    public sealed class PluginFolderFixture : IDisposable
    {
        public const string ID = "ScannerBaseTestPlugin::1";
        /// <summary>
        /// A GUID in the path gives each fixture its own temporary root.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "psb-tests-" + Guid.NewGuid().ToString("N"));

        // The program's UI thread: events raised by the manager run inline.
        readonly IDisposable mainThread = TestHost.MainThread();

        public PluginFolderFixture()
        {
            string folder = Path.Combine(Root, "plugins", "ScannerBaseTest");
            Directory.CreateDirectory(folder);
            // The running test assembly is copied in under the plug-in's name, which is how the
            // plug-in types reach the plug-in folder.
            File.Copy(typeof(ScannerBaseTestPlugin).Assembly.Location, Path.Combine(folder, "ScannerBaseTestPlugin.dll"));
        }

        public void InitPlugins() { Assert(PluginManager.Init(Path.Combine(Root, "plugins"))); }

        /// <summary>
        /// Only builds a path with a six-character suffix; the directory exists only once the code
        /// under test or the test creates it.
        /// </summary>
        public string NewDir(string name) { return Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6)); }

        /// <summary>
        /// Throws instead of asserting, so a plug-in folder that fails to load stops the test
        /// before it starts.
        /// </summary>
        static void Assert(bool ok) { if (!ok) throw new InvalidOperationException("plug-in folder did not load"); }

        /// <summary>
        /// Errors while deleting the folder are swallowed, so a file still in use does not fail the
        /// run.
        /// </summary>
        public void Dispose() { mainThread.Dispose(); try { Directory.Delete(Root, true); } catch { } }
    }
}
