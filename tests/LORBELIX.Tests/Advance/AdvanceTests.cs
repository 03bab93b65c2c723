using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using PluggableScannerBase;
using Xunit;

namespace LORBELIX.Tests.Advance
{
    // The Advance plug-in as the program loads it: AdvanceEngine.dll from its plug-in folder (bin/Scanner Modules/Advance),
    // its types resolved from there. Licensing.AllowAdvance refuses, so the tests begin behind the gate: they create the
    // plug-in as PluginManagerBase.Init does and build scanners directly. The cameras and the projector are the stand-ins.
    public sealed class AdvanceFixture : IDisposable
    {
        public static readonly string PluginFolder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(AdvanceFixture).Assembly.Location), "..", "..", "..", "bin", "Scanner Modules", "Advance"));
        public readonly string Root = Path.Combine(Path.GetTempPath(), "advance-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Plugin Plugin;
        public readonly Assembly Engine;
        readonly IDisposable mainThread;

        public AdvanceFixture()
        {
            // The program's UI thread: the engine's calls run inline (other tests may have left their own context)
            mainThread = TestHost.MainThread();
            Directory.CreateDirectory(Root);
            Engine = Assembly.LoadFrom(Path.Combine(PluginFolder, "AdvanceEngine.dll"));
            Plugin = (Plugin)Engine.CreateInstance(Engine.GetExportedTypes().Single(t => typeof(Plugin).IsAssignableFrom(t)).FullName);
        }

        // A static member of one of the engine's classes, public or internal
        public object Call(string type, string method, params object[] args)
        {
            return Engine.GetType("AdvanceEngine." + type).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
        }

        public string NewDir(string name) { return Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6)); }

        public void Dispose()
        {
            Plugin.Exit();
            mainThread.Dispose();
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    [Collection("Advance")]
    public class AdvanceTests : IClassFixture<AdvanceFixture>
    {
        const string Spinnaker = "Spinnaker::17000001", Basler = "Basler::21000001";
        readonly AdvanceFixture fx;
        public AdvanceTests(AdvanceFixture fx) { this.fx = fx; }

        object CameraFactoryGet(string id) { return fx.Call("CameraFactory", "Get", id); }

        // One of the plug-in's script functions, by its name and number of arguments
        bool Script(string method, params object[] args)
        {
            return (bool)fx.Plugin.GetMethods().Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
        }

        // An AdvanceScanner with a stand-in camera (the Spinnaker one unless named) and the screen's projector, connected
        dynamic ConnectedScanner(string dir, string camera = Spinnaker)
        {
            dynamic scanner = Activator.CreateInstance(fx.Engine.GetType("AdvanceEngine.AdvanceScanner"), fx.Plugin.pluginID + "::" + Path.GetFileName(dir), dir);
            Assert.True(scanner.SetCameraID(0, camera));
            Assert.True(scanner.SetProjectorID(Screen.PrimaryScreen.DeviceName));
            Assert.True(scanner.OnConnect());
            return scanner;
        }

        [Fact]
        public void PluginFolder_HoldsOnlyItsOwnDlls_AndThePluginListsTheStandInCameras()
        {
            var dlls = Directory.GetFiles(AdvanceFixture.PluginFolder, "*.dll").Select(Path.GetFileNameWithoutExtension).ToList();
            Assert.Equal(new[] { "AdvanceEngine", "AdvanceUI" }, dlls.Where(n => n.Contains("Engine") || n.Contains("UI") || n.Contains("Plugin")).OrderBy(n => n));
            Assert.DoesNotContain("Common", dlls);
            Assert.DoesNotContain("PluggableScannerBase", dlls);

            Assert.Equal("AdvancePlugin", fx.Plugin.pluginID);
            Assert.Null(fx.Plugin.CreateScanner("AdvancePlugin::1", fx.NewDir("unlicensed")));
            var ids = new[] { "PTGrey", "Spinnaker", "Basler", "DShow", "Canon", "Nikon" }
                .SelectMany(t => (IEnumerable<dynamic>)fx.Call("AdvancePlugin", "GetCameraList", t)).Select(c => (string)c.id).Select(id => id.Substring(0, id.IndexOf("::"))).ToList();
            Assert.Equal(new[] { "PTGrey", "Spinnaker", "Basler", "DShow", "Canon", "Nikon" }, ids);
            using (new Report.Quiet())
                Assert.Empty((IEnumerable<dynamic>)fx.Call("AdvancePlugin", "GetCameraList", "NoSuchMake"));
        }

        [Fact]
        public void CameraFactory_PicksTheClassForEachKindOfId_AndKeepsOneInstancePerId()
        {
            var kinds = new Dictionary<string, string>
            {
                { "PTGrey::14000001", "CameraPTGrey" }, { Spinnaker, "CameraSpinnaker" }, { "Basler::21000001", "CameraBasler" },
                { "DShow::path", "CameraDShow" }, { "TB2::1_0", "CameraTB2" }, { "Canon::083012345678", "CameraCanon" }, { "Nikon::x", "CameraNikon" }
            };
            foreach (var kind in kinds)
                Assert.Equal(kind.Value, CameraFactoryGet(kind.Key).GetType().Name);
            Assert.Same(CameraFactoryGet(Spinnaker), CameraFactoryGet(Spinnaker));
            using (new Report.Quiet())
            {
                Assert.Null(CameraFactoryGet("Sony::1"));
                Assert.Null(CameraFactoryGet("Spinnaker"));
                Assert.Null(CameraFactoryGet(" "));
            }
        }

        [Fact]
        public void AdvanceScanner_CapturesAScanThroughTheCaptureWorker_IsCalibratedThroughTheEngine_AndItsScanMeshes()
        {
            string dir = fx.NewDir("Scanner");
            dynamic scanner = ConnectedScanner(dir);
            ScannerManager.scannerList.Add((Scanner)scanner);
            // the lens patterns are read beside the program, which here is the test host: they are put there for this test
            string lensImages = Path.Combine(Paths.ExecutablePath(), "Images");
            bool lensImagesPut = !Directory.Exists(lensImages);
            try
            {
                Assert.True(scanner.IsConnected());
                Assert.True(scanner.SetExposure(10.0));   // set: an earlier run may have left a long one in the camera's user set
                dynamic scan = fx.Plugin.CreateScan(fx.NewDir("scan"));
                Assert.True(scanner.PreScan());
                Assert.True(scanner.Scan(scan));
                scanner.PostScan();

                // one camera: two extra frames, then the binary and phase patterns, each saved at the camera's resolution
                List<string> images = scan.ScanImageNamesFullPath[0];
                Assert.Equal(1, scan.ScanImageNamesFullPath.Count);
                Assert.Equal(2 + scan.numBinaryImages + scan.numPhaseImages, images.Count);
                using (var image = Image.FromFile(images[images.Count - 1]))
                    Assert.Equal(new Size(1280, 1024), image.Size);

                Assert.False(scan.Process(Scan.GenerateType.MESH, true, true));   // not calibrated yet

                // calibrated as the calibration page does: the calibration images, then the calibration
                Files.CopyDirectory(Path.Combine(TestHost.Bin, "Images", "Lensscan"), Path.Combine(lensImages, "Lensscan"));
                string name = scanner.ScannerName;
                var settings = PluggableScannerBase.Properties.Settings.Default;
                int shots = settings.Calibrating_MinCalibrationImages;
                settings.Calibrating_MinCalibrationImages = 2;   // a capture takes seconds here
                try
                {
                    Assert.True(Script("CaptureCalibrationImage", name, 0));
                    Assert.True(Script("CaptureCalibrationImage", name, 0));
                    Assert.True(Script("Calibrate", name));
                }
                finally { settings.Calibrating_MinCalibrationImages = shots; }
                Assert.True(scanner.IsCalibrated());

                // the next scan takes the calibration; the native stand-in meshes its images flat, a point a pixel
                scan = fx.Plugin.CreateScan(Directory.CreateDirectory(fx.NewDir("scan")).FullName);
                Assert.True(scanner.PreScan());
                Assert.True(scanner.Scan(scan));
                scanner.PostScan();
                Assert.True(scan.Process(Scan.GenerateType.MESH, true, true));
                Assert.Equal(1280 * 1024, Utility.CC_IFSNumPoints(scan.MeshFileFullName));
            }
            finally
            {
                ScannerManager.scannerList.Remove((Scanner)scanner);
                scanner.Disconnect();
                if (lensImagesPut && Directory.Exists(lensImages)) Directory.Delete(lensImages, true);
            }
        }

        // The exposure is kept in the camera's user set, saved at each change and loaded at connect: a new scanner on the
        // camera reads it after the camera's restart (the pylon stand-in's working values go, as at power-up)
        [Fact]
        public void Exposure_IsKeptInTheCamera_AndReadByANewScannerAfterTheCameraRestarts()
        {
            dynamic scanner = ConnectedScanner(fx.NewDir("Basler"), Basler);
            Assert.True(scanner.SetExposure(30.0));
            scanner.Disconnect();
            Type device = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "Basler.Pylon").GetType("Basler.Pylon.StandInCameraInfo");
            object info = device.GetField("Device", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            ((System.Collections.IDictionary)device.GetField("values", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info)).Clear();
            scanner = ConnectedScanner(fx.NewDir("Basler"), Basler);
            try { Assert.Equal(30.0, (double)scanner.GetScanExposure(), 3); }
            finally { scanner.Disconnect(); }
        }

        [Fact]
        public void EngineScriptFunctions_ActOnTheNamedAdvanceScanner()
        {
            var names = fx.Plugin.GetMethods().Where(m => m.GetCustomAttributes(false).Any(a => a is RegisterScriptMethod)).Select(m => m.Name);
            Assert.Equal(new[] { "CalculateDelayTiming", "CalculateWhiteBalance", "Calibrate", "CaptureCalibrationImage", "DeleteCalibration", "DeleteCalibrationImage", "SetProjectorBrightness", "ShowImage" }, names.OrderBy(n => n));

            string dir = fx.NewDir("Script");
            dynamic scanner = ConnectedScanner(dir);
            ScannerManager.scannerList.Add((Scanner)scanner);
            try
            {
                string name = scanner.ScannerName;
                Assert.True(Script("CalculateDelayTiming", name));
                Assert.True(Script("SetProjectorBrightness", name, 1.7f));
                Assert.Equal(1.0, scanner.gamma);
                using (new Report.Quiet())
                {
                    Assert.False(Script("SetProjectorBrightness", "NoSuchScanner", 0.5f));
                    Assert.False(Script("ShowImage", name, Path.Combine(dir, "missing.png")));
                }

                string picture = Path.Combine(fx.Root, "pattern.png");
                using (var bmp = new Bitmap(64, 48)) bmp.Save(picture);
                Assert.True(Script("ShowImage", name, picture));

                string calibration = scanner.calibrationFullName;
                File.WriteAllText(calibration, "<calibration/>");
                Assert.True(Script("DeleteCalibration", name));
                Assert.False(File.Exists(calibration));
            }
            finally
            {
                ScannerManager.scannerList.Remove((Scanner)scanner);
                scanner.Disconnect();
            }
        }
    }
}
