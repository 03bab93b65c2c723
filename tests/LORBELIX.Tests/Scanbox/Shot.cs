using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;
namespace LORBELIX.Tests.Scanbox
{
    [Collection("Scanbox")]
    public class ShotTmp : IClassFixture<ScanboxFixture>
    {
        readonly ScanboxFixture fx;
        public ShotTmp(ScanboxFixture fx) { this.fx = fx; }
        [Fact]
        public void Shot()
        {
            Assembly uiAssembly = Assembly.LoadFrom(Path.Combine(ScanboxFixture.Folder, "ScanboxUI.dll"));
            var ui = (PluginUI)uiAssembly.CreateInstance("ScanboxUI.SBPluginUI");
            dynamic scanner = fx.NewScanner("10001");
            Assert.True(scanner.Connect());
            scanner.StopVideo();
            EngineHandler.SyncContext = new WindowsFormsSynchronizationContext();
            using (var form = new Form { Width = 1100, Height = 900 })
            {
                LiveCtrl live = ui.createLiveCtrl((string)scanner.scannerID);
                ScannerCtrl calibration = ui.createCalibrationCtrl((string)scanner.scannerID);
                live.Dock = DockStyle.Left; live.Width = 700;
                calibration.Dock = DockStyle.Fill;
                form.Controls.Add(calibration);
                form.Controls.Add(live);
                form.Show();
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(50); }
                using (var bmp = new Bitmap(form.Width, form.Height)) { using (var g = Graphics.FromImage(bmp)) g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size); bmp.Save("/tmp/sbshot.png"); }
            }
            ScannerManager.scannerList.Clear();
        }
    }
}
