/*
 * UI plug-in tests. They use a FrameScanner whose video is always running and whose camera N hands
 * out plain frames in Colours[N]. Each test adds the scanner to the static ScannerManager list so
 * that lookups by ID find it, and removes it again on dispose. One test loads a UI plug-in copied
 * from the test assembly and builds its controls. The other runs the UI message loop until a
 * CameraPanel shows frames, then checks that frames stop arriving after ShutDown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;

namespace LORBELIX.Tests.ScannerBaseUI
{
    // A UI plug-in as the four scanner UIs write one; its ID, "ScannerBaseUITestPlugin", is its name less "UI".
    public class ScannerBaseUITestPluginUI : PluginUI
    {
        public override ScannerCtrl createCalibrationCtrl(string scannerID) { return new ScannerCtrl(scannerID); }
        public override LiveCtrl createLiveCtrl(string scannerID) { return new LiveCtrl(scannerID); }
        public override PluginCtrl createDebugCtrl(string pluginID, string scanDir) { return new PluginCtrl(pluginID); }
        public override ApplicationSettingsBase settings { get { return PluggableScannerBaseUI.Properties.Settings.Default; } }
    }

    // A scanner whose video runs and whose camera N hands frames of one colour.
    public class FrameScanner : Scanner
    {
        /// <summary>
        /// Indexed by camera ID, so camera 1 draws lime.
        /// </summary>
        public static readonly Color[] Colours = { Color.Red, Color.Lime };
        public FrameScanner(string id, string dir) : base(id, dir) { }
        public override Caps caps { get { return Caps.None; } }
        public override bool OnConnect() { return true; }
        public override bool Disconnect() { return true; }
        public override bool Scan(Scan scan) { return false; }
        public override List<string> GetCameraNames() { return new List<string> { "cam1", "cam2" }; }
        public override List<string> GetCameraExtensions() { return new List<string> { ".bmp", ".bmp" }; }
        public override bool IsVideoRunning() { return true; }
        public override bool CaptureVideoImage(int camID, ref Bitmap bmp)
        {
            // The frame is 8 by 6 pixels, so (4, 3) is near its centre.
            bmp = new Bitmap(8, 6);
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Colours[camID]);
            return true;
        }
    }

    public class TestCameraPanel : CameraPanel
    {
        public int frames;
        public TestCameraPanel(Scanner scanner, int cameraID) : base(scanner, cameraID) { }
        /// <summary>
        /// Reads the image the panel holds, so the colour of the frame it received can be checked.
        /// </summary>
        public Bitmap Shown { get { return (Bitmap)imageCtrlCamera.OriginalImage; } }
        /// <summary>
        /// Counts each frame before passing it on, which lets the tests see whether the panel is
        /// still receiving frames.
        /// </summary>
        protected override void Listener(Bitmap bmp) { frames++; base.Listener(bmp); }
    }

    public class ScannerBaseUITests : IDisposable
    {
        const string ID = "ScannerBaseUITestPlugin::1";
        readonly string root = Path.Combine(Path.GetTempPath(), "psbui-tests-" + Guid.NewGuid().ToString("N"));
        readonly Scanner scanner;

        public ScannerBaseUITests()
        {
            scanner = new FrameScanner(ID, Path.Combine(root, "scanner"));
            // The UI lookups below resolve the scanner through this static list, so it is removed
            // again in Dispose.
            ScannerManager.scannerList.Add(scanner);
        }

        public void Dispose()
        {
            ScannerManager.scannerList.Remove(scanner);
            try { Directory.Delete(root, true); } catch { }
        }

        [Fact]
        public void Init_LoadsTheUIPluginFromItsFolder_AndBuildsTheControlsOfItsScanners()
        {
            string folder = Path.Combine(root, "plugins", "ScannerBaseUITest");
            Directory.CreateDirectory(folder);
            // The test assembly is copied in under the UI plug-in's file name, so
            // PluginManagerUI.Init finds ScannerBaseUITestPluginUI there.
            File.Copy(typeof(ScannerBaseUITestPluginUI).Assembly.Location, Path.Combine(folder, "ScannerBaseUITestPluginUI.dll"));

            Assert.True(PluginManagerUI.Init(Path.Combine(root, "plugins")));
            PluginUI plugin = PluginManagerUI.GetPlugin(scanner.pluginID);
            Assert.Equal("ScannerBaseUITestPluginUI", plugin.GetType().Name);
            Assert.NotNull(plugin.PluginIcon32x32);

            using (ScannerCtrl calib = PluginManagerUI.createCalibrationCtrl(ID))
            using (LiveCtrl live = PluginManagerUI.createLiveCtrl(ID))
            {
                Assert.Same(scanner, calib.scanner);
                Assert.Same(scanner, live.scanner);
            }
            // An ID with no loaded UI plug-in gives null rather than a control.
            Assert.Null(PluginManagerUI.createLiveCtrl("NoSuchPlugin::1"));
        }

        [Fact]
        public void CameraPanel_ShowsItsCamerasFrames_UntilShutDown()
        {
            using (var panel = new TestCameraPanel(scanner, 1))
            {
                // The panel receives frames only while the message loop runs, so the test pumps
                // messages until the first frame arrives.
                Assert.True(Pump(() => panel.frames > 0));
                Assert.Equal(FrameScanner.Colours[1].ToArgb(), panel.Shown.GetPixel(4, 3).ToArgb());

                panel.ShutDown();
                int frames = panel.frames;
                // The condition is never met, so this pumps messages for the full 500 ms; the
                // frame count must not change in that time.
                Pump(() => false, 500);
                Assert.Equal(frames, panel.frames);
            }
        }

        // Runs the UI thread's messages, where VideoManager's timer hands out the frames.
        static bool Pump(Func<bool> done, int ms = 5000)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 10 ms until the condition holds or the time limit passes.
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Checks the condition once more, so a condition that becomes true just as time runs
            // out still counts as success.
            return done();
        }
    }
}
