/*
 * Loads the G3 scanner plug-in from the program's own bin folder and drives it through its Plugin
 * and Scanner APIs: device listing, connection, exposure, plain, HDR and externally triggered
 * scans, mesh processing, live video, lens capture, clean-up levels, script commands and its UI
 * controls. One G3Fixture is shared by every test in the class. It loads G3Engine.dll, creates the
 * plug-in, and hands out scanners and scans in folders under a temp root. Scanners it creates are
 * registered in the static ScannerManager.scannerList, so the fixture disconnects and removes them
 * all on dispose and restores the earlier current directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;

namespace LORBELIX.Tests.G3
{
    // The G3 plug-in in its folder, "bin/Scanner Modules/G3", loaded and created as PluginManagerBase.Init does once the
    // HDI licence lets that folder in; the licence stand-in refuses, so the tests begin behind that check. The current
    // directory is the program's folder and the log runs, as Program.Main sets them.
    public sealed class G3Fixture : IDisposable
    {
        /// <summary>
        /// Three folders up from the test assembly's folder, then into bin.
        /// </summary>
        public static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(G3Fixture).Assembly.Location), "..", "..", "..", "bin"));
        public static readonly string Folder = Path.Combine(Bin, "Scanner Modules", "G3");
        readonly string cwd = Environment.CurrentDirectory;
        /// <summary>
        /// The handle from TestHost.MainThread is held for the fixture's lifetime and disposed only
        /// after every scanner has been disconnected.
        /// </summary>
        readonly IDisposable mainThread = TestHost.MainThread();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "g3-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// LoadFrom lets the engine's dependencies resolve from the G3 folder. Field initializers
        /// run before the constructor body, so this load happens before the current directory
        /// changes.
        /// </summary>
        public readonly Assembly Engine = Assembly.LoadFrom(Path.Combine(Folder, "G3Engine.dll"));
        public readonly Plugin Plugin;

        /// <summary>
        /// The plug-in type is the single exported type assignable to Plugin. Single throws if
        /// there is none, or more than one.
        /// </summary>
        public G3Fixture()
        {
            Environment.CurrentDirectory = Bin;
            Plugin = (Plugin)Engine.CreateInstance(Engine.GetExportedTypes().Single(typeof(Plugin).IsAssignableFrom).FullName);
        }

        // What the plug-in's scannerIDs lists behind its licence check.
        public List<uint> DeviceIds()
        {
            // Reads the private static device list that the engine uses to fill scannerIDs.
            return (List<uint>)Engine.GetType("G3Engine.Engine").GetMethod("GetDeviceIds", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        // The scanner CreateScanner makes behind its licence check, listed as ScannerManager lists its scanners.
        public Scanner NewScanner(string deviceID)
        {
            // Each scanner gets its own folder, named "G3 " followed by six hex characters.
            string dir = Path.Combine(Root, "G3 " + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            // The scanner ID is "<pluginID>::<deviceID>". Any scanner already registered under
            // that ID is disconnected and dropped first, so the list holds at most one scanner per
            // ID.
            var scanner = (Scanner)Activator.CreateInstance(Engine.GetType("G3Engine.G3Scanner"), Plugin.pluginID + "::" + deviceID, dir);
            Disconnect(ScannerManager.GetScannerByID(scanner.scannerID));
            ScannerManager.scannerList.Add(scanner);
            return scanner;
        }

        static void Disconnect(Scanner s)
        {
            if (s == null) return;
            if (s.IsConnected()) s.Disconnect();
            ScannerManager.scannerList.Remove(s);
        }

        public Scan NewScan()
        {
            string dir = Path.Combine(Root, "scan-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            return Plugin.CreateScan(dir);
        }

        public void Dispose()
        {
            // Iterates over a copy, because Disconnect removes entries from the list being walked.
            foreach (var s in ScannerManager.scannerList.ToList()) Disconnect(s);
            Environment.CurrentDirectory = cwd;
            mainThread.Dispose();
            // Deletion errors are ignored so that leftover files do not fail the fixture's
            // teardown.
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    [Collection("G3")]
    public class G3Tests : IClassFixture<G3Fixture>
    {
        readonly G3Fixture fx;
        public G3Tests(G3Fixture fx) { this.fx = fx; }

        [Fact]
        public void ListsTheSensor_Connects_SetsExposure_Scans_AndProcessesTheMesh()
        {
            Assert.Equal(new List<uint> { 1 }, fx.DeviceIds());
            Scanner scanner = fx.NewScanner("1");
            Assert.True(scanner.Connect());
            Assert.True(scanner.SetExposure(20));
            double min, current, max;
            Assert.True(scanner.GetExposureInfo(out min, out current, out max));
            // Compared to six decimal places.
            Assert.Equal(20, current, 6);
            bool hdr;
            Assert.True(scanner.AutoSetExposure(out hdr));

            Scan scan = fx.NewScan();
            Assert.True(scanner.Scan(scan));
            Assert.True(File.Exists(scan.textureImageFullName));
            Assert.True(scan.Process(Scan.GenerateType.Generate, false, true));
            // 60 x 60 mm at mesh density 1 (twice the finest spacing of 0.1 mm): 300 x 300 points
            Assert.Contains("element vertex 90000", File.ReadAllText(scan.MeshFileFullName));
            // An HDR scan of a single exposure step gives the sensor the scan exposure (in microseconds)
            var settings = fx.Plugin.settings;
            // The step size is restored before the assertion, so a failed scan does not leave it
            // at 1 for later tests.
            int steps = (int)settings["Scanning_HDR_ExposureStepSize_G3"];
            settings["Scanning_HDR_ExposureStepSize_G3"] = 1;
            bool scanned = scanner.ScanHDR(fx.NewScan());
            settings["Scanning_HDR_ExposureStepSize_G3"] = steps;
            Assert.True(scanned);
            // Reaches the sensor's Setup through the scanner's private Sensor field, and then its
            // private list of exposure steps.
            object setup = ((dynamic)scanner.GetType().GetField("Sensor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scanner)).Setup;
            var exposures = (List<double>)setup.GetType().GetField("exposureSteps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(setup);
            // Exactly one step is expected, equal to the scan exposure times 1000. A scan exposure
            // of 20 would appear as 20000.
            Assert.Equal(scanner.GetScanExposure() * 1000, Assert.Single(exposures), 6);
            Assert.True(scanner.Disconnect());
            Assert.False(scanner.IsConnected());
        }

        [Fact]
        public void LiveVideo_ShowsBothCameras_AndLensCaptureSavesTheirImages()
        {
            Scanner scanner = fx.NewScanner("1");
            Assert.True(scanner.Connect());
            Assert.True(scanner.StartVideo());
            Bitmap cam1 = null, cam2 = null;
            // Tries up to 50 times, 100 ms apart (about 5 seconds). Camera 1 is only asked once
            // camera 0 has given an image, because the && short-circuits.
            for (int i = 0; i < 50 && !(scanner.CaptureVideoImage(0, ref cam1) && scanner.CaptureVideoImage(1, ref cam2)); i++)
                Thread.Sleep(100);
            Assert.Equal(new Size(640, 480), cam1.Size);
            Assert.Equal(new Size(640, 480), cam2.Size);
            Assert.True(scanner.StopVideo());
            Assert.False(scanner.IsVideoRunning());

            var names = new List<string> { Path.Combine(fx.Root, "lens1.bmp"), Path.Combine(fx.Root, "lens2.bmp") };
            Assert.True(scanner.LensCapture(names));
            Assert.True(names.All(File.Exists));
            // A name list with only one entry, shorter than the two camera images, must make
            // LensCapture fail.
            Assert.False(scanner.LensCapture(names.Take(1).ToList()));
        }

        [Fact]
        public void WithoutTheHdiLicence_TheFolderIsSkipped_AndThePluginListsAndCreatesNoScanner()
        {
            // With the licence flag off, Init still reports success, but the G3 plug-in is not
            // registered. The directly created plug-in lists no IDs and returns no scanner.
            Assert.False(Licensing.AllowHDI);
            Assert.True(PluginManager.Init(Path.Combine(G3Fixture.Bin, "Scanner Modules")));
            Assert.Null(PluginManager.GetPlugin("G3Plugin::1"));
            Assert.Empty(fx.Plugin.scannerIDs);
            Assert.Null(fx.Plugin.CreateScanner("G3Plugin::1", Path.Combine(fx.Root, "unlicensed")));
        }

        [Theory]
        [InlineData(CleanUpType.NONE, 0.0)]
        [InlineData(CleanUpType.RELAXED, 0.5)]
        [InlineData(CleanUpType.EXTREME, 1.0)]
        public void CleanUpLevels_SetThePhaseErosion(CleanUpType level, double erosion)
        {
            // Presetting -1 makes a level that leaves the setting untouched fail the test. Reload
            // afterwards restores the stored settings for the tests that follow.
            var settings = fx.Plugin.settings;
            settings["Processing_PhaseErosion_G3"] = -1.0;
            fx.Plugin.SetCleanUpType((int)level);
            Assert.Equal(erosion, (double)settings["Processing_PhaseErosion_G3"]);
            settings.Reload();
        }

        [Fact]
        public void UnknownOrDisconnectedSensor_AndScansWithoutData_Fail()
        {
            // Device 7 is not among the listed IDs, so it cannot connect. Scanning before Connect
            // fails, processing a scan with no data fails, and after connecting, scanning into a
            // GenericScan over the same folder fails too.
            Assert.False(fx.NewScanner("7").Connect());
            Scanner scanner = fx.NewScanner("1");
            Scan scan = fx.NewScan();
            Assert.False(scanner.Scan(scan));
            Assert.False(scan.Process(Scan.GenerateType.Generate, false, true));
            Assert.True(scanner.Connect());
            Assert.False(scanner.Scan(new GenericScan(scan.Dir)));
        }

        [Fact]
        public void ScriptCommands_ReportTheSensorsAddressFirmwareAndModel()
        {
            Scanner scanner = fx.NewScanner("1");
            var methods = fx.Plugin.GetMethods().ToDictionary(m => m.Name);
            // Reflection writes each out parameter back into the argument array, so index 1 holds
            // the result after Invoke.
            var args = new object[] { scanner.ScannerName, null };
            Assert.False((bool)methods["GetFirmwareVersion"].Invoke(null, args));
            Assert.True(scanner.Connect());
            Assert.True((bool)methods["GetFirmwareVersion"].Invoke(null, args));
            Assert.Equal("1.0.0.0", args[1]);
            Assert.True((bool)methods["GetScannerModel"].Invoke(null, args));
            Assert.Equal("G3 stand-in", args[1]);

            // The five slots are the scanner name, address, subnet mask, gateway and a flag. An
            // unknown scanner name makes the call return false.
            var address = new object[] { scanner.ScannerName, null, null, null, null };
            Assert.True((bool)methods["GetScannerAddress"].Invoke(null, address));
            Assert.Equal(new object[] { scanner.ScannerName, "127.0.0.1", "255.0.0.0", "0.0.0.0", false }, address);
            Assert.False((bool)methods["GetScannerAddress"].Invoke(null, new object[] { "no such scanner", null, null, null, null }));
            // Fifteen slots for the health call's parameters, with only the name set. The call is
            // expected to fail.
            var health = new object[15];
            health[0] = scanner.ScannerName;
            Assert.False((bool)methods["GetScannerHealth"].Invoke(null, health));
        }

        [Fact]
        public void ExternalTriggerScan_WaitsForTheTrigger_AndAnAbortEndsIt()
        {
            Scanner scanner = fx.NewScanner("1");
            Assert.True(scanner.Connect());
            Scan scan = fx.NewScan();
            // The scan runs on a pool thread so the test thread can abort it. It must still be
            // waiting after 300 ms, and the message reports its state if it ended early.
            var scanning = System.Threading.Tasks.Task.Run(() => scanner.ExternalTriggerScan(scan, false));
            Assert.False(scanning.Wait(300), "ended: " + (scanning.IsCompleted ? scanning.Result + " connected " + scanner.IsConnected() + " mesh " + File.Exists(scan.MeshFileFullName) : "no"));
            while (!scanning.Wait(50)) scanner.AbortScanExternal();
            Assert.True(scanning.Result);
            Assert.False(File.Exists(scan.MeshFileFullName));
        }

        [Fact]
        public void UiPlugin_CreatesTheLiveAndCalibrationControlsOfTheScanner()
        {
            Assembly uiAssembly = Assembly.LoadFrom(Path.Combine(G3Fixture.Folder, "G3UI.dll"));
            // The UI plug-in is the single exported PluginUI type in G3UI.dll, and its plugin ID
            // must match the engine plug-in's ID.
            var ui = (PluginUI)uiAssembly.CreateInstance(uiAssembly.GetExportedTypes().Single(typeof(PluginUI).IsAssignableFrom).FullName);
            Assert.Equal(fx.Plugin.pluginID, PluginUtils.pluginID(ui.GetType()));
            Scanner scanner = fx.NewScanner("1");
            Assert.True(scanner.Connect());
            Assert.True(scanner.StopVideo());

            // The program's UI thread: the controls post their updates to it.
            using (TestHost.UiThread())
            {
                using (var form = new Form())
                {
                    LiveCtrl live = ui.createLiveCtrl(scanner.scannerID);
                    ScannerCtrl calibration = ui.createCalibrationCtrl(scanner.scannerID);
                    form.Controls.Add(live);
                    form.Controls.Add(calibration);
                    form.Show();
                    // Controls.Find searches every nested control. Single makes the lookup fail
                    // unless exactly one control has that name.
                    Func<string, Control> find = name => form.Controls.Find(name, true).Single();
                    // Pumps messages for up to 50 rounds of 50 ms, until the status label reports
                    // that the scanner is connected.
                    for (int i = 0; i < 50 && find("scannerStatusValue").Text != "Connected"; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }

                    Assert.Same(scanner, live.scanner);
                    // The live control must hold one camera panel for each of cameras 0 and 1.
                    Assert.Equal(new[] { 0, 1 }, Descendants(live).OfType<CameraPanel>().Select(p => p.cameraID).OrderBy(i => i));
                    var patterns = (ComboBoxEdit)find("comboPattern");
                    Assert.Equal(scanner.GetPatternNames(), patterns.Properties.Items.Cast<string>());
                    var exposure = (ComboBoxEdit)find("comboBoxExposure");
                    // The exposure box shows "30.00" at first. Entering "25.00" sets the scan
                    // exposure to 25, while a non-numeric entry leaves it at 25.
                    Assert.Equal("30.00", exposure.EditValue);
                    exposure.EditValue = "25.00";
                    Assert.Equal(25, scanner.GetScanExposure());
                    exposure.EditValue = "fast";
                    Assert.Equal(25, scanner.GetScanExposure());
                    Assert.Equal("Connected", find("scannerStatusValue").Text);
                    Assert.Equal("G3 stand-in", find("modelValue").Text);
                    Assert.Equal("1", find("serialValue").Text);
                }
            }
        }

        /// <summary>
        /// Yields every nested control depth first, each child before its own children.
        /// </summary>
        static IEnumerable<Control> Descendants(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }
    }
}
