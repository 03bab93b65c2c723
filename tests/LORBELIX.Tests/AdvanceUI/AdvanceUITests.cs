using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using LORBELIX.Tests.Advance;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;

namespace LORBELIX.Tests.AdvanceUI
{
    // AdvanceUI.dll beside AdvanceEngine.dll in bin/Scanner Modules/Advance. The licence keeps PluginManagerUI.Init out
    // of that folder, so the tests begin behind the check: the UI plug-in is loaded and created as Init does it.
    // The scanners run on the stand-in cameras and the screen's projector.
    [Collection("Advance")]
    public class AdvanceUITests : IClassFixture<AdvanceFixture>
    {
        readonly AdvanceFixture fx;
        public AdvanceUITests(AdvanceFixture fx) { this.fx = fx; }

        PluginUI LoadUI()
        {
            Assembly ui = Assembly.LoadFrom(Path.Combine(AdvanceFixture.PluginFolder, "AdvanceUI.dll"));
            Type t = ui.GetExportedTypes().Single(typeof(PluginUI).IsAssignableFrom);
            Assert.Equal(fx.Plugin.pluginID, PluginUtils.pluginID(t));
            return (PluginUI)ui.CreateInstance(t.FullName);
        }

        // An AdvanceScanner on the given camera, connected and listed as the program lists its scanners
        Scanner Connected(string cameraID)
        {
            // A make alone: the first camera of that make that the plug-in lists
            if (!cameraID.Contains("::"))
                cameraID = ((IEnumerable<dynamic>)fx.Call("AdvancePlugin", "GetCameraList", cameraID)).Select(c => (string)c.id).First();
            string dir = fx.NewDir("Scanner");
            var scanner = (Scanner)Activator.CreateInstance(fx.Engine.GetType("AdvanceEngine.AdvanceScanner"), fx.Plugin.pluginID + "::" + Path.GetFileName(dir), dir);
            dynamic advance = scanner;
            Assert.True(advance.SetCameraID(0, cameraID));
            Assert.True(advance.SetProjectorID(Screen.PrimaryScreen.DeviceName));
            Assert.True(scanner.OnConnect());
            ScannerManager.scannerList.Add(scanner);
            return scanner;
        }

        static void Release(Scanner scanner)
        {
            scanner.Disconnect();
            ScannerManager.scannerList.Remove(scanner);
        }

        static IEnumerable<Control> Descendants(Control c) { return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k))); }
        static T Find<T>(Control root, string name) where T : Control { return (T)Descendants(root).Single(c => c.Name == name && c.Visible); }
        static void Pump() { for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(20); } }

        [Fact]
        public void LicenceKeepsInitOutOfTheFolder_AndTheUIPluginBuildsTheScannersLiveAndCalibrationControls()
        {
            Assert.True(PluginManagerUI.Init(Path.GetDirectoryName(AdvanceFixture.PluginFolder)));
            Assert.Null(PluginManagerUI.GetPlugin("AdvancePlugin::1"));

            PluginUI ui = LoadUI();
            Assert.NotNull(ui.PluginIcon32x32);
            Scanner scanner = Connected("Spinnaker::17000001");
            try
            {
                using (var form = new Form())
                {
                    LiveCtrl live = ui.createLiveCtrl(scanner.scannerID);
                    ScannerCtrl calibration = ui.createCalibrationCtrl(scanner.scannerID);
                    form.Controls.Add(live);
                    form.Controls.Add(calibration);
                    form.Show();
                    Pump();

                    Assert.Same(scanner, live.scanner);
                    Assert.Same(scanner, calibration.scanner);
                    Assert.Equal(new[] { 0, 1, 2 }, Descendants(live).OfType<CameraPanel>().Select(p => p.cameraID).OrderBy(i => i));
                    Assert.Equal(scanner.GetPatternNames(), Find<ComboBoxEdit>(live, "comboPattern").Properties.Items.Cast<string>());
                    // The scan exposure box lists the camera's valid exposures and sets the one typed in
                    var exposure = Descendants(live).OfType<ComboBoxEdit>().First(c => c.Name == "comboBoxExposure" && c.Properties.Items.Count > 0);
                    string pick = (string)exposure.Properties.Items[exposure.Properties.Items.Count / 2];
                    exposure.Text = pick;
                    exposure.Focus();
                    live.Focus();
                    Pump();
                    Assert.Equal(double.Parse(pick), scanner.GetScanExposure(), 3);
                    // The calibration tab shows the scanner's camera on its first camera button
                    Assert.Contains(Descendants(calibration).OfType<DropDownButton>(), b => b.Text.Contains("17000001"));
                }
            }
            finally { Release(scanner); }
        }

        // "<Add TB2 manually>" on the calibration tab asks for the TB2's address: with it and Create the TB2 that answers
        // there (the stand-in's, at this machine's address) becomes the scanner's projector, and its cameras take both slots.
        [Fact]
        public void ATB2AddedByItsAddressBecomesTheScannersProjectorAndCameras()
        {
            Scanner scanner = Connected("Spinnaker::17000001");
            try
            {
                using (var form = new Form())
                using (var answer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    form.Controls.Add(LoadUI().createCalibrationCtrl(scanner.scannerID));
                    form.Show();
                    Pump();
                    int asked = 0;
                    answer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                        if (dialog == null || !dialog.Visible) return;
                        asked++;
                        Find<TextEdit>(dialog, "ipEdit").Text = "127.0.0.1";
                        Find<SimpleButton>(dialog, "simpleButtonCreate").PerformClick();
                    };
                    answer.Start();
                    var projectors = Find<ComboBoxEdit>(form, "listProjector");
                    projectors.SelectedIndex = projectors.Properties.Items.Count - 1;

                    dynamic advance = scanner;
                    string tb2 = advance.GetProjectorID();
                    Assert.Matches(@"^TB2::\d+$", tb2);
                    Assert.NotEqual("TB2::0", tb2);
                    Assert.Equal(tb2, projectors.Text);
                    Assert.Equal(new[] { tb2 + "_0", tb2 + "_1" }, new string[] { advance.GetCameraName(0), advance.GetCameraName(1) });
                    // the list answers the next pick: "<Add TB2 manually>" asks again
                    projectors.SelectedIndex = projectors.Properties.Items.Count - 1;
                    Assert.Equal(2, asked);
                    Assert.Equal(tb2, advance.GetProjectorID());
                }
            }
            finally { Release(scanner); }
        }

        public static IEnumerable<object[]> Cameras()
        {
            // the camera (or a make: its first listed camera), the settings window's control that writes a setting, and
            // whether the window opens from the camera panel (else from the live control's scanner settings button)
            yield return new object[] { "Spinnaker::17000001", "spinEditShutterTime", true };
            yield return new object[] { "Spinnaker::17000001", "spinEditShutterTime", false };
            yield return new object[] { "PTGrey::14000001", "spinEditShutterTime", true };
            yield return new object[] { "Basler::21000001", "spinEditShutterTime", true };
            yield return new object[] { "TB2::1_0", "spinEditShutterTime", false };
            yield return new object[] { "Canon::083012345678", "comboBoxShutterSpeed", true };
            yield return new object[] { "Nikon", "comboBoxShutterSpeed", true };
        }

        // Each camera's settings window opens from its camera panel (or, for the scanner's settings, from the live
        // control's button), writes a setting to the camera, and shows it again from the camera when reopened.
        [Theory]
        [MemberData(nameof(Cameras))]
        public void CameraSettingsWindow_OpensForItsCamera_AndWritesASettingBack(string cameraID, string control, bool fromCameraPanel)
        {
            PluginUI ui = LoadUI();
            Scanner scanner = Connected(cameraID);
            var before = Application.OpenForms.Cast<Form>().ToList();
            try
            {
                using (var form = new Form())
                {
                    LiveCtrl live = ui.createLiveCtrl(scanner.scannerID);
                    form.Controls.Add(live);
                    form.Show();
                    Pump();
                    BarItem button = fromCameraPanel
                        ? (BarItem)Descendants(live).OfType<CameraPanel>().Single(p => p.cameraID == 0).GetType().GetField("cameraSettingsButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Descendants(live).OfType<CameraPanel>().Single(p => p.cameraID == 0))
                        : (BarItem)typeof(LiveCtrl).GetField("buttonScannerSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(live);
                    button.PerformClick();
                    Pump();
                    Form settings = Application.OpenForms.Cast<Form>().Except(before).Single(f => f != form);
                    Assert.True(settings.Visible);
                    Assert.False(settings.Modal);

                    object written;
                    Control edit = Find<Control>(settings, control);
                    if (edit is SpinEdit spin)
                    {
                        decimal value = Math.Round((spin.Properties.MinValue + spin.Properties.MaxValue) / 3, 1);
                        spin.Value = value;
                        written = value;
                    }
                    else
                    {
                        var combo = (ComboBoxEdit)edit;
                        Assert.True(combo.Properties.Items.Count > 1);
                        combo.SelectedIndex = combo.Properties.Items.Count - 1;
                        written = combo.SelectedItem;
                    }
                    // Closing only hides the window; shown again, it reads the camera's settings
                    settings.Close();
                    Pump();
                    Assert.False(settings.Visible);
                    if (edit is SpinEdit) edit.Text = "";   // (a combo box given no text raises its handler, as the real one does)
                    button.PerformClick();
                    Pump();
                    Assert.True(settings.Visible);
                    if (edit is SpinEdit s)
                        Assert.Equal((double)(decimal)written, (double)s.Value, 1);
                    else
                        Assert.Equal(written, ((ComboBoxEdit)edit).SelectedItem);
                    if (cameraID.StartsWith("Spinnaker"))
                    {
                        // The track bar counts microseconds; the camera, its spin edit and the scan exposure are in ms
                        var shutter = (SpinEdit)edit;
                        if (!fromCameraPanel) Assert.Equal((double)(decimal)written, scanner.GetScanExposure(), 1);
                        var track = Find<TrackBarControl>(settings, "trackBarShutterTime");
                        int micro = track.Value / 2;
                        track.Value = micro;
                        Assert.Equal(micro / 1000.0, (double)shutter.Value, 3);
                        if (!fromCameraPanel) Assert.Equal(micro / 1000.0, scanner.GetScanExposure(), 3);
                        // Cancel puts back the exposure the window was opened with
                        Find<SimpleButton>(settings, "buttonCancel").PerformClick();
                        Pump();
                        button.PerformClick();
                        Pump();
                        Assert.Equal((double)(decimal)written, (double)shutter.Value, 1);
                    }
                    settings.Dispose();
                }
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToList()) f.Dispose();
                Release(scanner);
            }
        }

        // The camera picker lists each camera of the chosen make by its description.
        [Fact]
        public void CameraSelect_ListsTheCamerasOfAMakeByTheirDescriptions()
        {
            Assembly ui = Assembly.LoadFrom(Path.Combine(AdvanceFixture.PluginFolder, "AdvanceUI.dll"));
            using (var select = (Form)Activator.CreateInstance(ui.GetType("AdvanceUI.CameraSelect", true)))
            {
                select.Show();
                Pump();
                var make = Descendants(select).OfType<ComboBoxEdit>().Single();
                make.SelectedIndex = make.Properties.Items.IndexOf("Spinnaker");
                Pump();
                var list = Descendants(select).OfType<ListBox>().Single();
                var descriptions = ((IEnumerable<dynamic>)fx.Call("AdvancePlugin", "GetCameraList", "Spinnaker")).Select(c => (string)c.description).ToList();
                Assert.NotEmpty(descriptions);
                Assert.Equal(descriptions, list.Items.Cast<object>().Select(list.GetItemText));
            }
        }
    }
}
