/*
 * Tests the ScanBox scanner plug-in by loading its engine and UI assemblies straight from the
 * built plug-in folder and driving them through reflection and dynamic calls. ScanboxFixture is
 * shared by the whole class. It points the current directory at bin, resets the SDK's single
 * device object in place, creates the plug-in, and hands out scanners and scans in fresh folders
 * under a temporary root. Scanners go into ScannerManager's static list, and both the test's
 * Dispose and the fixture's Dispose disconnect and clear that list. Tests that change the shared
 * device's address or features set them back before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PluggableScannerBaseUI;
using Common;
using PluggableScannerBase;
using Xunit;

namespace LORBELIX.Tests.Scanbox
{
    // The ScanBox plug-in in its folder, "bin/Scanner Modules/ScanBox", loaded and created as PluginManagerBase.Init does
    // once the HDI licence lets that folder in; the licence stand-in refuses, so the tests begin behind that check. The
    // device is SBSDKNet's stand-in: serial 10001 at 127.0.0.1.
    public sealed class ScanboxFixture : IDisposable
    {
        /// <summary>
        /// Three levels up from the test assembly's folder, which is the same bin folder the rotary
        /// tests use.
        /// </summary>
        public static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ScanboxFixture).Assembly.Location), "..", "..", "..", "bin"));
        public static readonly string Folder = Path.Combine(Bin, "Scanner Modules", "ScanBox");
        /// <summary>
        /// The starting directory is saved here, before the constructor changes it, so that Dispose
        /// can put it back.
        /// </summary>
        readonly string cwd = Environment.CurrentDirectory;
        /// <summary>
        /// A GUID in the name keeps separate runs from sharing or deleting each other's files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "scanbox-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Assembly Engine = Assembly.LoadFrom(Path.Combine(Folder, "ScanboxEngine.dll"));
        public readonly Plugin Plugin;
        readonly IDisposable mainThread = TestHost.MainThread();

        public ScanboxFixture()
        {
            // Relative file paths now resolve against bin for as long as the fixture lives.
            Environment.CurrentDirectory = Bin;
            Directory.CreateDirectory(Root);
            // The SDK stand-in's one device as it starts: other tests (Advance's trigger box) list and set it too
            object dev = Type.GetType("SBSDKNet.Module1, SBSDKNet").GetField("dev", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Passing true lets Activator use a non-public parameterless constructor.
            object fresh = Activator.CreateInstance(dev.GetType(), true);
            foreach (FieldInfo f in dev.GetType().GetFields().Where(f => !f.IsInitOnly)) f.SetValue(dev, f.GetValue(fresh));
            Plugin = (Plugin)Engine.CreateInstance("ScanboxEngine.SBPlugin");
        }

        // The scanner CreateScanner makes for a device, listed as ScannerManager lists its scanners.
        public dynamic NewScanner(string deviceID, string ip = "")
        {
            // Each scanner gets its own folder with a random six-character suffix, so scanners
            // never share files.
            string dir = Path.Combine(Root, "Carbon " + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            // The ID has the plug-in prefix form SBPlugin:: followed by the device serial, the
            // same form used in the licence test.
            dynamic scanner = Activator.CreateInstance(Engine.GetType("ScanboxEngine.SBScanner"), "SBPlugin::" + deviceID, dir);
            scanner.ipAddr = ip;
            // Listing the scanner lets the checks by scanner name below find it, and lets both
            // Dispose methods disconnect it.
            ScannerManager.scannerList.Add((Scanner)scanner);
            return scanner;
        }

        public Scan NewScan()
        {
            string dir = Path.Combine(Root, "scan-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            return Plugin.CreateScan(dir);
        }

        public object Script(string name, params object[] args)
        {
            // Single throws unless exactly one plug-in method has this name. The method is invoked
            // with no target, so it must be static.
            return Plugin.GetMethods().Single(m => m.Name == name).Invoke(null, args);
        }

        public void Dispose()
        {
            // Disconnects before clearing, so that no device connection outlives the fixture.
            foreach (var s in ScannerManager.scannerList) if (s.IsConnected()) s.Disconnect();
            ScannerManager.scannerList.Clear();
            Environment.CurrentDirectory = cwd;
            mainThread.Dispose();
            // Deleting the temporary tree is best effort, so a failure here doesn't fail the run.
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    [Collection("Scanbox")]
    public class ScanboxTests : IClassFixture<ScanboxFixture>, IDisposable
    {
        readonly ScanboxFixture fx;
        public ScanboxTests(ScanboxFixture fx) { this.fx = fx; }

        public void Dispose()
        {
            // Runs after each test, unlike the fixture's cleanup, so every test starts with no
            // listed or connected scanner.
            foreach (var s in ScannerManager.scannerList) if (s.IsConnected()) s.Disconnect();
            ScannerManager.scannerList.Clear();
        }

        [Fact]
        public void ListsTheDevice_ConnectsWithItsCalibration_SetsExposureAndWhiteBalance_Scans_AndProcesses()
        {
            // GetDeviceIds is private and static, hence the reflection. Its argument is the SDK's
            // scanner-type enum, parsed from its name.
            var ids = fx.Engine.GetType("ScanboxEngine.Engine").GetMethod("GetDeviceIds", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { Enum.Parse(Type.GetType("SBSDKNet.SBScannerType, SBSDKNet"), "BlueIndiDrone70") });
            Assert.Equal(new List<uint> { 10001 }, ids);

            // the device carries its calibration; connecting brings it into the scanner's folder, so the program counts
            // the scanner as connected
            dynamic scanner = fx.NewScanner("10001", "127.0.0.1");
            // A new scanner starts with no calibration in its folder.
            Assert.False(scanner.IsCalibrated());
            Assert.False((bool)Jobs.JobsFixture.Call("Engine", "IsScannerConnected", (string)scanner.ScannerName));
            Assert.True(scanner.Connect());
            // Connecting wrote the device's calibration file into the scanner's folder, and its
            // content carries the serial.
            byte[] calibration = File.ReadAllBytes((string)scanner.calibrationFullName);
            Assert.Contains("serial=\"10001\"", Encoding.UTF8.GetString(calibration));
            Assert.True((bool)Jobs.JobsFixture.Call("Engine", "IsScannerConnected", (string)scanner.ScannerName));
            Assert.Equal("10001", scanner.Serial);
            Assert.Equal("Carbon", scanner.Model);
            Assert.True(scanner.IsFirmwareSameOrAbove("4.2.5"));

            // The exposure is read back both from the device info and from scanExposure, the value
            // kept for scanning.
            Assert.True(scanner.SetExposure(20.0));
            double min, current, max;
            Assert.True(scanner.GetExposureInfo(out min, out current, out max));
            Assert.Equal(20.0, current);
            Assert.Equal(20.0, (double)scanner.scanExposure);
            Assert.True(scanner.SetWhiteBalance(1.5, 1.0, 2.25));
            double red, green, blue;
            Assert.True(scanner.GetWhiteBalance(out red, out green, out blue));
            Assert.Equal(new[] { 1.5, 1.0, 2.25 }, new[] { red, green, blue });

            Scan scan = fx.NewScan();
            Assert.True(scanner.PreScan());
            Assert.True(scanner.Scan(scan));
            Assert.True(scanner.PostScan());
            // two cameras, each with two reference frames and the device's 7 binary and 6 phase patterns
            Assert.Equal(2, scan.ScanImageNamesFullPath.Count);
            // 15 images per camera: 2 reference frames plus 7 binary and 6 phase patterns.
            Assert.All(scan.ScanImageNamesFullPath, images => { Assert.Equal(15, images.Count); Assert.All(images, f => Assert.True(File.Exists(f))); });
            // The scan keeps a byte-for-byte copy of the calibration taken at connect.
            Assert.Equal(calibration, File.ReadAllBytes(scan.calibrationFileFullName));

            // the correspondence map and its mesh: the native library's stand-in meshes the 640x480 images flat, a point
            // a pixel, so the scan loads into a project with vertices
            Assert.True(scan.Process(Scan.GenerateType.Generate, false, true));
            // 640 × 480 = 307200 points, one for each pixel.
            Assert.Equal(640 * 480, Utility.CC_IFSNumPoints(scan.MeshFileFullName));
            Assert.True(scan.Process(Scan.GenerateType.Video, false, true));

            Assert.True(scanner.Disconnect());
            Assert.False(scanner.IsConnected());
            // A disconnected scanner refuses to scan.
            Assert.False(scanner.Scan(fx.NewScan()));
        }

        [Fact]
        public void HdrScan_CapturesTheSequenceAtBothEndsOfTheRange_AndReturnsToTheScanExposure()
        {
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            // Exposure 10 with a range size of 30. After the HDR scan, the current exposure must
            // read 10 again.
            Assert.True(scanner.SetExposure(10.0));
            Assert.True(scanner.SetExposureSize(30.0));

            Scan scan = fx.NewScan();
            Assert.True(scanner.ScanHDR(scan));
            Assert.All(scan.ScanImageNamesFullPath, images => { Assert.Equal(15, images.Count); Assert.All(images, f => Assert.True(File.Exists(f))); });
            double min, current, max;
            scanner.GetExposureInfo(out min, out current, out max);
            Assert.Equal(10.0, current);
        }

        [Fact]
        public void ScriptFunctions_ActOnTheScannerNamedOrBySerial()
        {
            // Exactly these three plug-in methods carry RegisterScriptMethod. Sorting keeps the
            // check independent of reflection order.
            Assert.Equal(new[] { "EnterTriggerMode", "ExitTriggerMode", "SetProjectorBrightness" },
                fx.Plugin.GetMethods().Where(m => m.GetCustomAttributes(typeof(RegisterScriptMethod), false).Any()).Select(m => m.Name).OrderBy(n => n));
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());

            // 1.4 is expected to come back as 1.0 in both gamma and scanGamma, while 0.25 is taken
            // as it is.
            Assert.True((bool)fx.Script("SetProjectorBrightness", (string)scanner.ScannerName, 1.4f));
            Assert.Equal(1.0, (double)scanner.gamma);
            Assert.Equal(1.0, (double)scanner.scanGamma);
            Assert.True((bool)fx.Script("SetProjectorBrightness", (string)scanner.ScannerName, 0.25f));
            Assert.Equal(0.25, (double)scanner.gamma);
            // An unknown name returns false rather than throwing.
            Assert.False((bool)fx.Script("SetProjectorBrightness", "no such scanner", 0.5f));

            // The trigger functions look the device up by serial number, and 10002 matches no
            // device.
            Assert.True((bool)fx.Script("EnterTriggerMode", 10001));
            Assert.True((bool)fx.Script("ExitTriggerMode", 10001));
            Assert.False((bool)fx.Script("EnterTriggerMode", 10002));
        }

        [Fact]
        public void WithoutTheHdiLicence_TheFolderIsSkipped_AndThePluginListsAndCreatesNoScanner()
        {
            // The licence check refuses here, so Init succeeds yet no plug-in answers to the
            // device's ID.
            Assert.False(Licensing.AllowHDI);
            Assert.True(PluginManager.Init(Path.Combine(ScanboxFixture.Bin, "Scanner Modules")));
            Assert.Null(PluginManager.GetPlugin("SBPlugin::10001"));
            // Even when created directly, the plug-in reports no IDs, can't create new scanners,
            // and returns null from CreateScanner.
            Assert.Empty(fx.Plugin.scannerIDs);
            Assert.False(fx.Plugin.canCreateNew);
            Assert.Null(fx.Plugin.CreateScanner("SBPlugin::10001", Path.Combine(fx.Root, "unlicensed")));
        }

        [Fact]
        public void HighExposurePreview_ShowsTheTopOfTheHdrRange_AndLeavesTheScanExposureAndBrightness()
        {
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            Assert.True(scanner.SetExposure(10.0));
            // gamma is set by hand so the test can see preview mode swap it out and put it back.
            scanner.gamma = 0.5;
            Assert.True(scanner.SetExposureSize(30.0));

            scanner.SetExposureMode(true);
            double min, current, max;
            scanner.GetExposureInfo(out min, out current, out max);
            // The preview shows the top of the range, 10 + 30 = 40, at gamma 1.0, while
            // scanExposure and scanGamma keep 10 and 0.5.
            Assert.Equal(40.0, current);
            Assert.Equal(1.0, (double)scanner.gamma);
            Assert.Equal(10.0, (double)scanner.scanExposure);
            Assert.Equal(0.5, (double)scanner.scanGamma);

            // Leaving the mode restores the exposure and gamma from those kept values.
            scanner.SetExposureMode(false);
            scanner.GetExposureInfo(out min, out current, out max);
            Assert.Equal(10.0, current);
            Assert.Equal(0.5, (double)scanner.gamma);
        }

        [Fact]
        public void DeviceSettings_NeedAConnection_AndTheDeviceRefusesWhatItCannotTake()
        {
            // 10002 is not the device, so Connect fails, and the settings calls that need a
            // connection fail too.
            dynamic absent = fx.NewScanner("10002");
            Assert.False(absent.Connect());
            Assert.False(absent.UploadFile("Melraria.zip", 1, new byte[1]));
            Assert.False(absent.SetZFilter(100.0, 300.0));

            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            // handheld mode only once the device's handheld feature is on
            Assert.False(scanner.SetHandheldMode(true));
            // The feature is switched off again at the end because later tests in the class share
            // the device object.
            Assert.True(scanner.SetHandheldFeatureEnable(true));
            Assert.True(scanner.SetHandheldMode(true));
            Assert.True(scanner.IsHandheldMode());
            Assert.True(scanner.SetHandheldFeatureEnable(false));

            Assert.True(scanner.SetZFilter(100.0, 300.0));
            double near = 0, far = 0;
            scanner.GetZFilter(ref near, ref far);
            Assert.Equal(new[] { 100.0, 300.0 }, new[] { near, far });

            // a new address is kept; a device that moved is found again by its serial
            Assert.False(scanner.SetIPAddress("not an address"));
            Assert.True(scanner.SetIPAddress("127.0.0.2"));
            try
            {
                Assert.True(scanner.Disconnect());
                // The old address is set back by hand. Connect still finds the device by its
                // serial and takes the device's current address.
                scanner.ipAddr = "127.0.0.1";
                Assert.True(scanner.Connect());
                Assert.Equal("127.0.0.2", (string)scanner.ipAddr);
            }
            finally { scanner.SetIPAddress("127.0.0.1"); }
        }

        [Fact]
        public void UiPlugin_CreatesTheLiveAndCalibrationControlsOfTheScanner()
        {
            // The UI assembly is loaded from the same folder as the engine.
            Assembly uiAssembly = Assembly.LoadFrom(Path.Combine(ScanboxFixture.Folder, "ScanboxUI.dll"));
            var ui = (PluginUI)uiAssembly.CreateInstance("ScanboxUI.SBPluginUI");
            // The UI plug-in must report the same plug-in ID as the engine's plug-in.
            Assert.Equal(fx.Plugin.pluginID, PluginUtils.pluginID(ui.GetType()));
            Assert.Equal(32, ui.PluginIcon32x32.Width);
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            scanner.StopVideo();

            // The program's UI thread: the controls post their updates to it.
            using (TestHost.UiThread())
            {
                using (var form = new Form())
                {
                    LiveCtrl live = ui.createLiveCtrl((string)scanner.scannerID);
                    ScannerCtrl calibration = ui.createCalibrationCtrl((string)scanner.scannerID);
                    form.Controls.Add(live);
                    form.Controls.Add(calibration);
                    form.Show();
                    Func<string, Control> find = name => form.Controls.Find(name, true).Single();
                    // Pumps messages for up to 50 × 50 ms = 2.5 s until the status reads
                    // Connected.
                    for (int i = 0; i < 50 && find("scannerStatusValue").Text != "Connected"; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }

                    // Descendants searches the whole control tree because camera panels can sit
                    // nested. Three panels, with IDs 0 to 2, are expected.
                    Assert.Equal(new[] { 0, 1, 2 }, Descendants(live).OfType<CameraPanel>().Select(p => p.cameraID).OrderBy(i => i));
                    Assert.Equal("10001", find("serialValue").Text);
                    Assert.Equal("Carbon", find("modelValue").Text);
                    // More than one comboPattern may exist. The visible one must list the
                    // scanner's pattern names in order.
                    Assert.Equal(((Scanner)scanner).GetPatternNames(), form.Controls.Find("comboPattern", true).OfType<ComboBoxEdit>().Single(c => c.Visible).Properties.Items.Cast<string>());
                }
                // the hand-scan settings of a scanner the program does not know take a moved gain without a scanner to set
                using (var hand = (Control)Activator.CreateInstance(uiAssembly.GetType("ScanboxUI.SBHHSettingCtrl"), "SBPlugin::0"))
                    ((TrackBarControl)hand.Controls.Find("trackBarHandScanGain", true).Single()).Value = 250;
            }
        }

/// <summary>
/// The private IsValidFirmwareFile is called with a file stream. The cases show that both the file
/// name and the archive's entry count.
/// </summary>
[Fact]
        public void FirmwareCheck_TakesOnlyAMelrariaZipHoldingTheArmController()
        {
            Assembly uiAssembly = Assembly.LoadFrom(Path.Combine(ScanboxFixture.Folder, "ScanboxUI.dll"));
            var ui = (PluginUI)uiAssembly.CreateInstance("ScanboxUI.SBPluginUI");
            dynamic scanner = fx.NewScanner("10001");
            using (ScannerCtrl calibration = ui.createCalibrationCtrl((string)scanner.scannerID))
            {
                MethodInfo check = calibration.GetType().GetMethod("IsValidFirmwareFile", BindingFlags.NonPublic | BindingFlags.Instance);
                // Writes a zip holding one short text entry and closes the writer and the archive
                // before reopening the file, so the archive is complete. The check then runs on
                // the reopened file.
                Func<string, string, bool> valid = (name, entry) =>
                {
                    string path = Path.Combine(fx.Root, name);
                    using (var zip = new System.IO.Compression.ZipArchive(File.Create(path), System.IO.Compression.ZipArchiveMode.Create))
                    using (var w = new StreamWriter(zip.CreateEntry(entry).Open()))
                        w.Write("firmware");
                    using (var fs = new FileStream(path, FileMode.Open))
                        return (bool)check.Invoke(calibration, new object[] { fs });
                };
                Assert.True(valid("Melraria_4.3.0.zip", "Arm_Controller"));
                Assert.False(valid("Melraria_4.3.1.zip", "readme.txt"));
                Assert.False(valid("Firmware_4.3.0.zip", "Arm_Controller"));
                // A file with an accepted name that isn't a zip at all must be refused by a false
                // return.
                File.WriteAllText(Path.Combine(fx.Root, "Melraria_broken.zip"), "not a zip");
                using (var fs = new FileStream(Path.Combine(fx.Root, "Melraria_broken.zip"), FileMode.Open))
                    Assert.False((bool)check.Invoke(calibration, new object[] { fs }));
            }
        }

        // The calibration tab of the networked device gives it the address set in its Networking group, after a Yes.
        [Fact]
        public void CalibrationTab_GivesTheDeviceTheAddressSetInItsNetworkingGroup()
        {
            var ui = (PluginUI)Assembly.LoadFrom(Path.Combine(ScanboxFixture.Folder, "ScanboxUI.dll")).CreateInstance("ScanboxUI.SBPluginUI");
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            scanner.StopVideo();
            using (TestHost.UiThread())
            using (var form = new Form())
            using (var answer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                form.Controls.Add(ui.createCalibrationCtrl((string)scanner.scannerID));
                form.Show();
                Func<string, Control> find = name => form.Controls.Find(name, true).Single();
                // Waits up to 2.5 s for the calibration control to fill in the first three parts
                // of the device's address.
                for (int i = 0; i < 50 && find("labelScannerIPUpperMask").Text != "127.0.0."; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                // the question is answered Yes, then the outcome's box is closed
                answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?
                    .Controls.OfType<Button>().First(b => b.Text == "Yes" || b.Text == "OK").PerformClick();
                // The WinForms timer ticks on this UI thread every 100 ms and clicks Yes or OK on
                // whichever message box is open, so the confirmation and result boxes don't block
                // the clicks below.
                answer.Start();
                try
                {
                    Assert.True(find("networkingGroup").Visible);
                    ((CheckEdit)find("manualNetworkCheckbox")).Checked = true;
                    // With manual networking on, only the last part of the address is typed, and
                    // applying it gives 127.0.0.7.
                    find("ipEdit").Text = "7";
                    ((SimpleButton)find("applyNetworkButton")).PerformClick();
                    Assert.Equal("127.0.0.7", (string)scanner.ipAddr);
                    // Reset IP with the address field empty says so and leaves the address
                    find("ipEdit").Text = "";
                    ((SimpleButton)find("buttonResetIPAddress")).PerformClick();
                    Assert.Equal("127.0.0.7", (string)scanner.ipAddr);
                }
                finally { scanner.SetIPAddress("127.0.0.1"); }
            }
        }

        static IEnumerable<Control> Descendants(Control c)
        {
            // Depth-first: each child comes before its own descendants.
            return c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }
    }
}
