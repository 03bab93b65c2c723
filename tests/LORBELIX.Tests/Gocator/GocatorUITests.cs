/*
 * Drives the Gocator UI plug-in end to end through the shared fixture. The test connects scanner
 * 18447, docks the plug-in's calibration and live controls in a form and pumps messages until the
 * controls show the model and serial, two camera panels and a focus pattern. It then moves the
 * exposure track bar and polls the scanner until its exposure settles near the value derived from
 * the bar. All message pumping uses Application.DoEvents on the test thread, which is the thread
 * the controls post to.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;

namespace LORBELIX.Tests.Gocator
{
    [Collection("Gocator")]
    public class GocatorUITests : IClassFixture<GocatorFixture>
    {
        readonly GocatorFixture fx;
        public GocatorUITests(GocatorFixture fx) { this.fx = fx; }

        /// <summary>
        /// Searches the control tree recursively; Single throws when the name is missing or found
        /// more than once.
        /// </summary>
        static Control Find(Control c, string name) { return c.Controls.Find(name, true).Single(); }

        [Fact]
        public void UIPlugin_BuildsTheCalibrationAndLiveControlsOfItsScanner()
        {
            var ui = (PluginUI)fx.Create(typeof(PluginUI));
            Assert.Equal(fx.Plugin.pluginID, PluginUtils.pluginID(ui.GetType()));
            Scanner scanner = fx.NewScanner("18447");
            Assert.True(scanner.Connect());

            // The controls post their updates to the UI thread, here this test's thread.
            using (TestHost.UiThread())
            {
                using (var form = new Form { Width = 800, Height = 1000 })
                {
                    ScannerCtrl calibration = ui.createCalibrationCtrl(scanner.scannerID);
                    LiveCtrl live = ui.createLiveCtrl(scanner.scannerID);
                    calibration.Dock = DockStyle.Left;
                    live.Dock = DockStyle.Fill;
                    // WinForms docks in reverse z-order, so the Left control added last is laid
                    // out first and the Fill control takes the rest.
                    form.Controls.Add(live);
                    form.Controls.Add(calibration);
                    form.Show();
                    var wait = Stopwatch.StartNew();
                    // Polls for up to 10 s, then the assert below reports the text actually shown.
                    while (Find(calibration, "modelValue").Text != "HDI-STANDIN" && wait.ElapsedMilliseconds < 10000)
                        Application.DoEvents();
                    Assert.Equal("HDI-STANDIN", Find(calibration, "modelValue").Text);
                    Assert.Equal("18447", Find(calibration, "serialValue").Text);
                    Assert.Equal(2, live.Controls.Find("GocatorCameraPanel", true).Length);
                    Assert.Contains(global::Common.Resources.Messages.UI_Focus, ((DevExpress.XtraEditors.ComboBoxEdit)live.Controls.Find("comboPattern", true).First()).Properties.Items.Cast<object>().Select(i => i.ToString()));

                    // An exposure the user moves to is sent after the delay, though a setting event comes first
                    var bar = (DevExpress.XtraEditors.TrackBarControl)live.Controls.Find("exposureTrackBar", true).First();
                    // Integer midpoint of the bar's range.
                    int track = (bar.Properties.Minimum + bar.Properties.Maximum) / 2;
                    bar.Value = track;
                    // OnKeyUp is protected, so it is invoked by reflection to raise the key
                    // release a user's arrow key would.
                    typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, new object[] { new KeyEventArgs(Keys.Right) });
                    scanner.SetMarkerExposure();
                    // The cast makes the square a double, so large positions cannot overflow int;
                    // a position of 5000 gives 25 ms.
                    double min, current = 0, max, wanted = (double)track * track / 1e6;
                    // Polls every 10 ms for up to 5 s until within 1%; for 25 ms, anything from
                    // 24.75 to 25.25 passes.
                    for (wait.Restart(); wait.ElapsedMilliseconds < 5000 && Math.Abs(current - wanted) > wanted / 100; Thread.Sleep(10))
                    {
                        Application.DoEvents();
                        scanner.GetExposureInfo(out min, out current, out max);
                    }
                    Assert.True(Math.Abs(current - wanted) <= wanted / 100, current + " ms, not " + wanted);
                    scanner.Disconnect();
                    // Pumps about 200 ms so updates posted after the disconnect run before the
                    // form closes.
                    for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    form.Close();
                }
            }
        }
    }
}
