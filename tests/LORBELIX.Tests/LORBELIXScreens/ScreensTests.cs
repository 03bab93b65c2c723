using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LORBELIX.Tests.ScannerBaseUI;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using Xunit;

namespace LORBELIX.Tests.LORBELIXScreens
{
    // The main program's screens read their layout from their .resx through ComponentResourceManager: a value that a
    // designer casts (enum, Size, bool, ...) and that is missing fails the constructor, and a control without its Location
    // and Size stays at 0,0 with no size. Each screen is made as the program makes it (behind the licence), shown without
    // a modal loop, checked and closed.
    [Collection("LORBELIXScreens")]
    public class ScreensTests : IDisposable
    {
        static readonly Assembly Program = typeof(global::LORBELIX.MainCtrl).Assembly;
        readonly IDisposable ui;

        public ScreensTests()
        {
            TestHost.Start();
            ui = TestHost.UiThread();
        }

        public void Dispose() { ui.Dispose(); }

        static Control Make(string type, params object[] args)
        {
            return (Control)Activator.CreateInstance(Program.GetType("LORBELIX." + type, true),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        // Opens each screen in turn; the failures of all of them are reported together.
        static void OpenAll(params Tuple<string, object[]>[] screens)
        {
            var failures = new List<string>();
            foreach (var s in screens)
            {
                Form form = null;
                try
                {
                    var screen = Make(s.Item1, s.Item2);
                    form = screen as Form;
                    if (form == null)
                    {
                        form = new Form { ClientSize = screen.Size };
                        screen.Dock = DockStyle.Fill;
                        form.Controls.Add(screen);
                    }
                    form.Show();
                    Application.DoEvents();
                    Assert.True(screen.Visible || s.Item1 == "GettingStartedTab", s.Item1 + " is not shown");
                    Assert.True(screen.Width > 100 && screen.Height > 100, s.Item1 + " has no size: " + screen.Size);
                    var unplaced = Named(screen).Where(c => c.Width == 0 || c.Height == 0).Select(c => c.Name).ToList();
                    Assert.True(unplaced.Count == 0, s.Item1 + ": controls without a size: " + string.Join(", ", unplaced));
                    // controls left without their Location pile up at 0,0
                    var overlapping = Named(screen).Where(c => c.Dock == DockStyle.None).GroupBy(c => c.Parent)
                        .SelectMany(g => g.SelectMany(a => g.Where(b => a != b && a.Bounds.IntersectsWith(b.Bounds)).Select(b => a.Name + "/" + b.Name))).ToList();
                    Assert.True(overlapping.Count == 0, s.Item1 + ": overlapping controls: " + string.Join(", ", overlapping));
                }
                catch (Exception e)
                {
                    failures.Add(s.Item1 + ": " + (e is TargetInvocationException ? e.InnerException : e));
                }
                finally
                {
                    if (form != null) form.Close();
                    Application.DoEvents();
                }
            }
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        // The designer's controls (they carry a Name), without the bar manager's dock areas, which are empty by design, and
        // status labels whose text the screen has cleared (they size to their text).
        static IEnumerable<Control> Named(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (!c.Visible) continue;
                if (c.Name.Length > 0 && !(c is DevExpress.XtraBars.BarDockControl) && !(c is Label && c.Text.Length == 0)) yield return c;
                foreach (var k in Named(c)) yield return k;
            }
        }

        static Tuple<string, object[]> ScreenSpec(string type, params object[] args) { return Tuple.Create(type, args); }

        [Fact]
        public void MainWindowAndItsWorkPanelsOpenLaidOut()
        {
            OpenAll(ScreenSpec("FS3DMainW"), ScreenSpec("MainCtrl"), ScreenSpec("ProjectTab"), ScreenSpec("ScannerTab"), ScreenSpec("SettingsTab"), ScreenSpec("AutomationTab"),
                ScreenSpec("GettingStartedTab"), ScreenSpec("HardwareCtrl"), ScreenSpec("ProjectCtrl"), ScreenSpec("D3DControl"), ScreenSpec("ScanSetupCtrl"), ScreenSpec("PostProcessCtrl"),
                ScreenSpec("ScanAnalysisCtrl"), ScreenSpec("HoleFillCtrl"), ScreenSpec("TransformCtrl"), ScreenSpec("FrameSequenceCtrl"), ScreenSpec("PresetCtrl"),
                ScreenSpec("ReprojectTextureCtrlN"), ScreenSpec("RotaryCtrl"), ScreenSpec("ScanButtonCtrl"), ScreenSpec("ScanSelectionCombo"), ScreenSpec("TextureSizeCtrl"),
                ScreenSpec("GroupedSettings"));
        }

        [Fact]
        public void DialogsReachedFromTheMainWindowOpenLaidOut()
        {
            OpenAll(ScreenSpec("LicenseForm", false), ScreenSpec("Details"), ScreenSpec("Splash"), ScreenSpec("AutomationForm"), ScreenSpec("ProjectNew"), ScreenSpec("ProjectOpen"),
                ScreenSpec("ScannerNew"), ScreenSpec("ScannerDetail"), ScreenSpec("ScanDetail"), ScreenSpec("FinalizeForm", false, false, false), ScreenSpec("GlobalScaleForm"),
                ScreenSpec("RotaryCalibrationForm"), ScreenSpec("RotarySettings"), ScreenSpec("HandheldCutplaneForm", new float[] { 0, 0, 1 }, 0f));
        }

        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }

        // The export menu's types: a click makes the type the one that "Export selected scans" writes, and only its item
        // stays checked.
        [Fact]
        public void ExportTypeMenuChoosesTheExportedType()
        {
            object settings = Program.GetType("LORBELIX.Properties.Settings", true).GetProperty("Default").GetValue(null);
            PropertyInfo ext = settings.GetType().GetProperty("_ExportSelectedExts");
            object old = ext.GetValue(settings);
            var window = (Form)Make("FS3DMainW");
            try
            {
                window.Show();
                Application.DoEvents();
                var obj = (DevExpress.XtraBars.BarCheckItem)Field(window, "barCheckExportOBJ");
                obj.PerformClick();
                Assert.Equal(".obj", ext.GetValue(settings));
                ((DevExpress.XtraBars.BarCheckItem)Field(window, "barCheckExportSTL")).PerformClick();
                Assert.Equal(".stl", ext.GetValue(settings));
                Assert.False(obj.Down);
            }
            finally
            {
                window.Close();
                Application.DoEvents();
                ext.SetValue(settings, old);
            }
        }

        // An advanced settings tab, as the settings screen makes it, lists its group greyed but for the values; a value typed
        // into the grid and "Reset" in the value cell's menu each reach the setting.
        [Fact]
        public void AdvancedSettingsTabEditsAndResetsASetting()
        {
            object settings = Program.GetType("LORBELIX.Properties.Settings", true).GetProperty("Default").GetValue(null);
            PropertyInfo recent = settings.GetType().GetProperty("Global_MaxRecentFiles");
            object old = recent.GetValue(settings);
            var form = new Form();
            try
            {
                var tab = Make("GroupedSettings", "Global");
                form.Controls.Add(tab);
                form.Show();
                Application.DoEvents();
                var grid = (DataGridView)Field(tab, "propertyGrid");
                Assert.Equal(System.Drawing.SystemColors.GrayText, grid.Columns[0].DefaultCellStyle.ForeColor);
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Global_MaxRecentFiles").Cells[1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "7";
                grid.EndEdit();
                Assert.Equal(7, recent.GetValue(settings));
                // a right click on the value cell opens its menu
                var cell = grid.GetCellDisplayRectangle(1, grid.CurrentCell.RowIndex, false);
                foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0) });
                Assert.True(((ContextMenuStrip)Field(tab, "propertyContext")).Visible);
                ((ToolStripMenuItem)Field(tab, "resetToolStripMenuItem")).PerformClick();
                Assert.Equal(10, recent.GetValue(settings));
            }
            finally
            {
                form.Close();
                Application.DoEvents();
                recent.SetValue(settings, old);
            }
        }

        // The SCAN button is as large as its image, into which its caption is drawn across the button's width.
        [Fact]
        public void ScanButtonIsAsLargeAsTheImageItsCaptionIsDrawnInto()
        {
            var scan = (Button)Field(Make("ScanButtonCtrl"), "simpleButtonScan");
            Assert.Equal(scan.Image.Size, scan.Size);
        }

        // A scanner's live pane opens beside the project as wide as the scanner's live control is.
        [Fact]
        public void ScannersLivePaneOpensAtItsWidth()
        {
            string root = Path.Combine(Path.GetTempPath(), "lorbelix-live-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "plugins", "ScannerBaseUITest");
            Directory.CreateDirectory(folder);
            File.Copy(typeof(ScannerBaseUITestPluginUI).Assembly.Location, Path.Combine(folder, "ScannerBaseUITestPluginUI.dll"));
            Assert.True(PluginManagerUI.Init(Path.Combine(root, "plugins")));
            var scanner = new FrameScanner("ScannerBaseUITestPlugin::1", Path.Combine(root, "scanner"));
            ScannerManager.scannerList.Add(scanner);
            var form = new Form { ClientSize = new System.Drawing.Size(1600, 800) };
            try
            {
                var main = (global::LORBELIX.MainCtrl)Make("MainCtrl");
                main.Dock = DockStyle.Fill;
                form.Controls.Add(main);
                form.Show();
                main.Init();
                main.MenuBarVisible = true;
                Application.DoEvents();
                LiveCtrl live = ((Control)Field(main, "hardwareCtrl")).Controls.OfType<LiveCtrl>().Single();
                // the plug-in's LiveCtrl keeps a control's default width, 150
                Assert.True(live.Visible && live.Width >= 150, "live pane: " + live.Size);
                // and the splitter that holds it lies beside the right-docked bar, not under it
                Assert.False(main.mainSplitter.RectangleToScreen(main.mainSplitter.ClientRectangle).IntersectsWith(main.mainBar.ItemLinks[0].ScreenBounds));
            }
            finally
            {
                form.Close();
                Application.DoEvents();
                ScannerManager.scannerList.Remove(scanner);
                try { Directory.Delete(root, true); } catch { }
            }
        }
    }
}
