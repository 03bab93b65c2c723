/*
 * Drives the program's real main window and its dialogs the way a user would, reaching private
 * fields, types and static methods by reflection. It checks ribbon and calibration layouts, the
 * New Project and New Scanner dialogs, the scan setup's settings, a live scan and the automation
 * command box. WithMainWindow opens the main window on TestHost's UI thread with a new temporary
 * project and tears it all down afterwards. WithScanBoxInScanMode wraps that with a loaded scanner
 * plug-in, a listed scanner and the calibration override switched on. Each test puts back, in a
 * finally block, the process-wide settings, plug-in table entries and scanner list entries it
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using DevExpress.XtraBars.Ribbon;
using PluggableScannerBase;
using Xunit;
using FS3DMainW = global::LORBELIX.FS3DMainW;

namespace LORBELIX.Tests.LORBELIXScreens
{
    // Jobs of the main window and its screens, worked as a user works them, behind the licence: the window is opened as
    // MainWindowIsCreatedShownAndClosed opens it (1600×1000), with its own project folder, and closed at the end.
    [Collection("LORBELIXScreens")]
    public class ScreenJobsTests
    {
        /// <summary>
        /// The main program's assembly, from which the tests fetch non-public types by their full
        /// names.
        /// </summary>
        static readonly Assembly Program = typeof(FS3DMainW).Assembly;

        /// <summary>
        /// Reads an instance field by name, public or not; a field that doesn't exist makes
        /// GetField return null, and the test then fails with a NullReferenceException.
        /// </summary>
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }

        /// <summary>
        /// Invokes a static method of LORBELIX.Engine by name, public or not; the result comes back
        /// boxed, so callers cast it, and an exception from the method arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        static object Engine(string method, params object[] args) { return Program.GetType("LORBELIX.Engine").GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args); }

        /// <summary>
        /// Walks the whole control tree depth-first, yielding each child before that child's own
        /// children.
        /// </summary>
        static IEnumerable<Control> All(Control parent) { foreach (Control c in parent.Controls) { yield return c; foreach (var k in All(c)) yield return k; } }

        /// <summary>
        /// Five rounds of DoEvents with a 20 ms sleep after each, about 100 ms in all, let timers,
        /// layout and posted messages run before the next check.
        /// </summary>
        static void Pump() { for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); } }

        // Runs the body with the main window open and a new project in it.
        static void WithMainWindow(Action<FS3DMainW> body)
        {
            TestHost.Start();
            // The current monitor is kept so the finally block can restore it after the program's
            // own monitor has replaced it.
            ApplicationMonitor monitor = Utility.AppMonitor;
            // A GUID in the folder name keeps each run's project apart from any other run's.
            string root = Path.Combine(Path.GetTempPath(), "lorbelix-screenjobs-" + Guid.NewGuid().ToString("N"));
            using (TestHost.UiThread())
            {
                // The program's monitor and window are created through their non-public
                // constructors (the true argument), with the monitor installed first.
                Utility.AppMonitor = (ApplicationMonitor)Activator.CreateInstance(Program.GetType("LORBELIX.LORBELIXMonitor"), true);
                var window = (FS3DMainW)Activator.CreateInstance(typeof(FS3DMainW), true);
                try
                {
                    window.Size = new Size(1600, 1000);
                    window.Show();
                    // NewProjectPath makes and opens the project under root; the test stops here
                    // if it answers false.
                    Assert.True((bool)Engine("NewProjectPath", Path.Combine(root, "project")));
                    Pump();
                    body(window);
                }
                finally
                {
                    // Teardown runs in reverse order: project closed, window closed, messages
                    // drained, monitor restored. The folder delete swallows any failure, such as a
                    // file that is still held open.
                    Engine("CloseProject");
                    window.Close();
                    Application.DoEvents();
                    Utility.AppMonitor = monitor;
                    try { Directory.Delete(root, true); } catch { }
                }
            }
        }

        [Fact]
        public void EveryRibbonGroupCanBeReachedInA1600PixelWindow()
        {
            WithMainWindow(window =>
            {
                var ribbon = (RibbonControl)Field(window, "ribbon");
                // Only visible pages are checked, and each is selected in turn so that the ribbon
                // lays out that page's groups.
                foreach (RibbonPage page in ribbon.Pages.Where(p => p.Visible).ToList())
                {
                    ribbon.SelectedPage = page;
                    Pump();
                    var groups = ribbon.ViewInfo.Panel.Groups;
                    // A page with no groups has nothing to reach and is skipped.
                    if (groups.Count == 0) continue;
                    // The panel's bounds are taken before scrolling and serve as the fixed frame
                    // for every check on this page.
                    Rectangle panel = ribbon.ViewInfo.Panel.Bounds;
                    Assert.True(ribbon.Right <= window.ClientSize.Width, "the ribbon is wider than the window");
                    // each group is as wide as its buttons
                    Assert.All(groups, g => Assert.True(g.PageGroup.ItemLinks.All(l => ribbon.RectangleToScreen(g.Bounds).Contains(l.ScreenBounds)), g.PageGroup.Text + " cuts its buttons"));
                    // the groups' panel scrolls sideways as far as its last group
                    var scroller = (ScrollableControl)ribbon.GetChildAtPoint(new Point(panel.X + 1, panel.Y + 1));
                    // The control found just inside the panel's corner is the scroller that hosts
                    // the groups; the cast fails the test if it isn't one. The scroller is then
                    // asked to scroll to the rightmost group's right edge, the farthest that any
                    // group reaches.
                    scroller.AutoScrollPosition = new Point(groups.Max(g => g.Bounds.Right), 0);
                    Pump();
                    // The groups are read again because scrolling has moved their bounds; the last
                    // group must now lie wholly inside the panel.
                    var last = ribbon.ViewInfo.Panel.Groups.Last();
                    Assert.True(panel.Contains(last.Bounds), page.Text + ": " + last.PageGroup.Text + " at " + last.Bounds + " is out of " + panel);
                    // A group wider than the panel could never be shown whole, however far the
                    // panel scrolls.
                    Assert.All(groups, g => Assert.True(g.Bounds.Width <= panel.Width, g.PageGroup.Text + " is wider than the ribbon"));
                }
            });
        }

        // New project's Ok makes and opens the project and hides the window, which leaves its modal loop: the main window
        // that the dialog disabled is usable again.
        [Fact]
        public void ANewProjectMadeInTheNewProjectWindowLeavesTheMainWindowEnabled()
        {
            // The project data setting is saved here and written back right after the click,
            // because setting Paths.ProjectDataPath below changes it for the whole process.
            string data = global::Common.Properties.Settings.Default.Paths_ProjectData, projects = Path.Combine(Path.GetTempPath(), "lorbelix-newproject-" + Guid.NewGuid().ToString("N"));
            WithMainWindow(window =>
            {
                Paths.ProjectDataPath = projects;
                // The dialog is modal, so PerformClick doesn't return until the dialog closes.
                // This 50 ms timer ticks inside that modal loop, waits for a visible ProjectNew
                // form, then stops itself so that it acts once: it types the project name and
                // clicks Ok.
                var timer = new Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    var form = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "ProjectNew" && f.Visible);
                    if (form == null) return;
                    timer.Stop();
                    ((Control)Field(form, "ProjectName")).Text = "s5new";
                    ((Button)Field(form, "Ok")).PerformClick();
                };
                timer.Start();
                // Disposing the timer in finally stops it even if the click throws.
                try { ((DevExpress.XtraBars.BarButtonItem)Field(window, "buttonNewProject")).PerformClick(); }
                finally { timer.Dispose(); global::Common.Properties.Settings.Default.Paths_ProjectData = data; }
                // The folder named in the dialog must exist under the new data path, and the main
                // window, which the dialog disabled, must be enabled again.
                Assert.True(Directory.Exists(Path.Combine(projects, "s5new")));
                Assert.True(window.Enabled);
            });
            // The temporary data folder is removed only after WithMainWindow has closed the
            // project.
            try { Directory.Delete(projects, true); } catch { }
        }

        [Fact]
        public void ScanModeOpensWithAScanBoxScannerAndTheCalibrationOverride()
        {
            // Scan mode is shown by a visible scan setup control, matched by its type name
            // anywhere in the window's tree.
            WithScanBoxInScanMode(window => Assert.Contains(All(window), c => c.GetType().Name == "ScanSetupCtrl" && c.Visible));
        }

        // Runs the body with a ScanBox scanner listed, the calibration override on and the main window in scan mode.
        static void WithScanBoxInScanMode(Action<FS3DMainW> body)
        {
            TestHost.Start();
            string dir = Path.Combine(Path.GetTempPath(), "lorbelix-scanbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // the scanner as the ScanBox plug-in's CreateScanner makes it behind its licence check
            var engine = Assembly.LoadFrom(Path.Combine(TestHost.Bin, "Scanner Modules", "ScanBox", "ScanboxEngine.dll"));
            // The engine assembly is loaded from its plug-in folder beside the test binaries. The
            // scanner is built from two arguments: an ID made of the plug-in's key, '::' and a
            // number, and the temporary folder.
            var scanner = (Scanner)Activator.CreateInstance(engine.GetType("ScanboxEngine.SBScanner"), "SBPlugin::10001", dir);
            // its plug-in, which makes its scans
            var plugins = (Dictionary<string, Plugin>)typeof(PluginManagerBase<Plugin>).GetField("scannerPlugins", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // added records whether this run put the plug-in in, so the finally block removes only
            // an entry it added. An entry registered by someone else is left in place.
            bool added = !plugins.ContainsKey("SBPlugin");
            if (added) plugins.Add("SBPlugin", (Plugin)engine.CreateInstance("ScanboxEngine.SBPlugin"));
            object settings = Program.GetType("LORBELIX.Properties.Settings").GetProperty("Default").GetValue(null);
            PropertyInfo overrideStatus = settings.GetType().GetProperty("Calibrating_Status_CheckOverride");
            // The override's old value is kept for the finally block.
            object old = overrideStatus.GetValue(settings);
            // The scanner is listed and the override is set before the window opens, so the window
            // starts in scan mode with both already in place.
            ScannerManager.scannerList.Add(scanner);
            overrideStatus.SetValue(settings, true);
            try
            {
                WithMainWindow(window =>
                {
                    var scanMode = (DevExpress.XtraBars.BarButtonItem)Field(window, "barButtonItemModeScan");
                    // Scan mode must be both available and pressed as soon as the window opens.
                    Assert.True(scanMode.Enabled && scanMode.Down);
                    ((RibbonControl)Field(window, "ribbon")).SelectedPage = (RibbonPage)Field(window, "rpPostProcess");
                    Pump();
                    body(window);
                });
            }
            finally
            {
                // Cleanup runs in reverse order. The override is restored, the scanner is
                // disconnected if a test connected it, then it is unlisted, and the plug-in is
                // removed only if this run added it.
                overrideStatus.SetValue(settings, old);
                if (scanner.IsConnected()) scanner.Disconnect();
                ScannerManager.scannerList.Remove(scanner);
                if (added) plugins.Remove("SBPlugin");
                try { Directory.Delete(dir, true); } catch { }
            }
        }

        // A live scan watches the scanner's video: motion opens the wait for the object to hold still (a job, with the progress
        // dialog that Engine.init gives a window), and once it holds still the scan comes without Abort. The ScanBox stand-in's
        // frames are all alike: they count as changing while the image threshold is below zero, as still once it is back.
        [Fact]
        public void ALiveScanScansOnceTheObjectHoldsStillAfterMotion()
        {
            var settings = global::Common.Properties.Settings.Default;
            // threshold is the value that both the handler below and the finally block put back.
            double threshold = settings.Scanning_MotionDetector_ImageThreshold;
            // the scan setups of windows that earlier tests closed still listen (the program has one window): they go
            FieldInfo motion = typeof(global::LORBELIX.LiveScanManager).GetField("MotionStarted", BindingFlags.Static | BindingFlags.NonPublic);
            // Reads the private static MotionStarted delegate, drops every handler whose target is
            // a Control, and writes back the rest combined. Aggregate seeded with null yields null
            // when nothing remains. If the field was already null, ?. skips the whole chain and
            // null is written back.
            motion.SetValue(null, ((Delegate)motion.GetValue(null))?.GetInvocationList().Where(h => !(h.Target is Control)).Aggregate((Delegate)null, Delegate.Combine));
            // still restores the threshold, so later frames count as still and the wait for
            // stillness can end.
            global::LORBELIX.LiveScanManager.LiveScanEvent still = () => settings.Scanning_MotionDetector_ImageThreshold = threshold;
            global::LORBELIX.LiveScanManager.MotionStarted += still; // before the scan setup's wait
            // The process-wide progress dialog is kept. A new one is installed inside the window
            // so the job has a dialog to show, and the finally block disposes that new one if it
            // is still in place.
            IProcessingProgress progress = Utility.ProcessingProgress;
            bool aborted = false;
            try
            {
                WithScanBoxInScanMode(window =>
                {
                    Utility.ProcessingProgress = new global::CommonUI.ProcessingProgress();
                    // The scanner has to be connected before a live scan can start;
                    // WithScanBoxInScanMode disconnects it afterwards.
                    Assert.True((bool)Engine("ScannerConnect"));
                    // A negative threshold makes the first frames count as motion, which raises
                    // MotionStarted and so runs still.
                    settings.Scanning_MotionDetector_ImageThreshold = -1;
                    Assert.True((bool)Engine("StartLiveScan"));
                    // As a fallback, a 20 s timer aborts the running job and records that it did.
                    // The loop pumps messages until a group appears or 30 s pass, so a hang ends
                    // in a failed assert and doesn't leave the test stuck.
                    using (var abort = new Timer { Interval = 20000 })
                    {
                        abort.Tick += delegate { abort.Stop(); aborted = true; JobBase.abort(); };
                        abort.Start();
                        for (var watch = System.Diagnostics.Stopwatch.StartNew(); ((List<string>)Engine("GetAllGroups")).Count == 0 && watch.ElapsedMilliseconds < 30000;)
                            Pump();
                    }
                    var args = new object[] { null };
                    // StopLiveScan fills a by-reference parameter, and Invoke copies that value
                    // back into args[0]. It must then hold exactly one entry: the single scan.
                    Assert.True((bool)Program.GetType("LORBELIX.Engine").GetMethod("StopLiveScan").Invoke(null, args));
                    Assert.Single((List<string>)args[0]);
                    // A group that appeared only after the timer's abort still fails the test
                    // here.
                    Assert.False(aborted, "the wait for the object to hold still ended only on Abort");
                });
            }
            finally
            {
                // The handler is unhooked and the threshold restored even when the scan failed.
                global::LORBELIX.LiveScanManager.MotionStarted -= still;
                settings.Scanning_MotionDetector_ImageThreshold = threshold;
                // Only a progress dialog that this test installed is disposed; the saved one is
                // then put back.
                if (Utility.ProcessingProgress != progress) ((Form)Utility.ProcessingProgress).Dispose();
                Utility.ProcessingProgress = progress;
            }
        }

        [Fact]
        public void ScanSetupsExternalTriggerBoxTurnsTheExternalTriggerScanOnAndOff()
        {
            WithScanBoxInScanMode(window =>
            {
                // The scan setup control is found by its type name, and its private check box is
                // read by field name.
                var setup = All(window).First(c => c.GetType().Name == "ScanSetupCtrl");
                var box = (DevExpress.XtraEditors.CheckEdit)Field(setup, "checkEditExternalTrigger");
                try
                {
                    // Setting Checked fires the box's change handling, which must write the
                    // plug-in base setting at once, both on and off.
                    box.Checked = true;
                    Assert.True(PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled);
                    box.Checked = false;
                    Assert.False(PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled);
                }
                finally { PluggableScannerBase.Properties.Settings.Default.Scanning_ExternalTriggerEnabled = false; }
            });
        }

        [Fact]
        public void ScanSetupsRotaryStepsSetTheNumberOfRotaryScans()
        {
            WithScanBoxInScanMode(window =>
            {
                // The rotary steps combo is read from the scan setup control by field name.
                var steps = (DevExpress.XtraEditors.ComboBoxEdit)Field(All(window).First(c => c.GetType().Name == "ScanSetupCtrl"), "comboBoxEdit360NumScans");
                object settings = Program.GetType("LORBELIX.Properties.Settings").GetProperty("Default").GetValue(null);
                PropertyInfo scans = settings.GetType().GetProperty("Scanning_Rotary_NumScans");
                // old is the boxed setting value, restored in finally.
                object old = scans.GetValue(settings);
                try
                {
                    // Picks whichever of "4" and "6" differs from the stored value, so the change
                    // can be seen: a stored 4 picks "6", and anything else picks "4".
                    steps.SelectedIndex = steps.Properties.Items.IndexOf(old.Equals(4) ? "6" : "4");
                    // The setting must now hold, as an int, the number the combo shows.
                    Assert.Equal(int.Parse(steps.Text), scans.GetValue(settings));
                }
                finally { scans.SetValue(settings, old); }
            });
        }

        [Fact]
        public void ReturnInTheAutomationCommandBoxRunsTheCommandIntoTheOutputMemo()
        {
            WithMainWindow(window =>
            {
                // as the Script editor button opens it
                using (var form = (Form)Activator.CreateInstance(Program.GetType("LORBELIX.AutomationForm")))
                {
                    // Showing the form creates its controls; Single fails unless there is exactly
                    // one AutomationTab.
                    form.Show();
                    Pump();
                    Control tab = All(form).Single(c => c.GetType().Name == "AutomationTab");
                    var command = (DevExpress.XtraEditors.TextEdit)Field(tab, "scriptRunCommandText");
                    var output = (Control)Field(tab, "scriptOutputMemo");
                    command.Text = "print('from the command box')";
                    // Return is delivered by invoking the protected OnKeyDown on the editor's
                    // inner MaskBox through reflection, which runs the key handlers as a real key
                    // press would.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(command.MaskBox, new object[] { new KeyEventArgs(Keys.Return) });
                    Pump();
                    // The memo must echo the command text itself.
                    Assert.Contains("print('from the command box')", output.Text);
                    // the output shows as many lines as the memo's height holds
                    Assert.Equal(output.ClientSize.Height, output.Controls[0].Height);
                }
            });
        }

        [Fact]
        public void AScannerListedInTheNewScannerWindowIsSelectedAndAddedWithOk()
        {
            TestHost.Start();
            // The scanner data path is pointed at a new temporary folder; the finally block
            // deletes that folder and restores the path.
            string data = global::Common.Properties.Settings.Default.Paths_ScannerData;
            global::Common.Properties.Settings.Default.Paths_ScannerData = Path.Combine(Path.GetTempPath(), "lorbelix-newscanner-" + Guid.NewGuid().ToString("N"));
            // a plug-in that lists its device as the ScanBox plug-in does behind its licence check
            var plugins = (Dictionary<string, Plugin>)typeof(PluginManagerBase<Plugin>).GetField("scannerPlugins", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var plugin = new ScannerBase.ScannerBaseTestPlugin();
            // The test plug-in is stored under both SBPlugin and its own ID, replacing any entry
            // already at either key; the finally block removes both keys.
            plugins["SBPlugin"] = plugins[plugin.pluginID] = plugin;
            try
            {
                using (TestHost.UiThread())
                using (var form = (Form)Activator.CreateInstance(Program.GetType("LORBELIX.ScannerNew"), true))
                using (var again = (Form)Activator.CreateInstance(Program.GetType("LORBELIX.ScannerNew"), true))
                {
                    // the scanner types the constructor lists once the licence allows them
                    foreach (Form f in new[] { form, again })
                    {
                        // Each window's type combo gets the one type name by hand, and index 0
                        // selects it before the window is shown.
                        var type = (DevExpress.XtraEditors.ComboBoxEdit)Field(f, "cbScannerType");
                        type.Properties.Items.Add(global::Common.Resources.Messages.UI_Plugin_Friendly_Name_ScanBox);
                        type.SelectedIndex = 0;
                        f.Show();
                        Pump();
                    }
                    var ok = (Control)Field(form, "okButton");
                    // The first window's Ok must be enabled before it is clicked.
                    Assert.True(ok.Enabled);
                    ((Button)ok).PerformClick();
                    Pump();
                    // The first device ID that the plug-in lists must now be known to the scanner
                    // manager.
                    Assert.NotNull(ScannerManager.GetScannerByID(plugin.scannerIDs[0]));
                    // the window opened beside it lists the same scanner: adding it again fails, and OK leaves the window open
                    ((Button)Field(again, "okButton")).PerformClick();
                    Pump();
                    // The second Ok adds the same scanner again, so it must not set
                    // DialogResult.OK, and the window must stay visible.
                    Assert.NotEqual(DialogResult.OK, again.DialogResult);
                    Assert.True(again.Visible);
                }
            }
            finally
            {
                // Every listed scanner whose ID starts with the plug-in's ID is removed. ToList
                // copies the matches first, because removing from a List while enumerating it
                // throws.
                foreach (var s in ScannerManager.scannerList.Where(s => s.scannerID.StartsWith(plugin.pluginID)).ToList()) ScannerManager.scannerList.Remove(s);
                plugins.Remove("SBPlugin");
                plugins.Remove(plugin.pluginID);
                // The folder is deleted while the setting still names it, and only then is the
                // setting restored.
                try { Directory.Delete(global::Common.Properties.Settings.Default.Paths_ScannerData, true); } catch { }
                global::Common.Properties.Settings.Default.Paths_ScannerData = data;
            }
        }

        // The calibration control that the Calibration page docks into a scanner's tab (1243×797 in a 1600×1000 window) is
        // laid out taller than the page: each of its controls is reached by scrolling.
        [Theory]
        [InlineData("Advance", "AdvanceEngine.AdvanceScanner")]
        [InlineData("ScanBox", "ScanboxEngine.SBScanner")]
        [InlineData("Gocator", "GocatorEngine.GocatorScanner")]
        public void EveryControlOfACalibrationControlCanBeReachedInA1600By1000Window(string folder, string scannerType)
        {
            TestHost.Start();
            // Each row names a folder under Scanner Modules and the scanner type inside it; Single
            // requires exactly one Engine assembly and one UI assembly there.
            string plugins = Path.Combine(TestHost.Bin, "Scanner Modules", folder);
            var engine = Assembly.LoadFrom(Directory.GetFiles(plugins, "*Engine.dll").Single());
            var ui = Assembly.LoadFrom(Directory.GetFiles(plugins, "*UI.dll").Single());
            string dir = Path.Combine(Path.GetTempPath(), "lorbelix-calibration-" + Guid.NewGuid().ToString("N"));
            // The scanner's ID is the plug-in ID of the engine's single exported Plugin type
            // followed by "::1", and the temporary folder is its second argument.
            var scanner = (Scanner)Activator.CreateInstance(engine.GetType(scannerType), PluginUtils.pluginID(engine.GetExportedTypes().Single(typeof(Plugin).IsAssignableFrom)) + "::1", dir);
            ScannerManager.scannerList.Add(scanner);
            // the Gocator control shows its sensor's health group too, where the setting asks for it
            PropertyInfo health = ui.GetType("GocatorUI.Properties.Settings")?.GetProperty("Calibrating_ShowHealthStatistics");
            object settings = health?.DeclaringType.GetProperty("Default").GetValue(null), shown = health?.GetValue(settings);
            health?.SetValue(settings, true);
            try
            {
                using (TestHost.UiThread())
                using (var form = new Form { ClientSize = new Size(1243, 797) })
                {
                    // The UI assembly's single exported PluginUI type is created by name, and its
                    // calibration control for the listed scanner is docked to fill the form.
                    var pluginUI = (PluggableScannerBaseUI.PluginUI)ui.CreateInstance(ui.GetExportedTypes().Single(typeof(PluggableScannerBaseUI.PluginUI).IsAssignableFrom).FullName);
                    Control calibration = pluginUI.createCalibrationCtrl(scanner.scannerID);
                    calibration.Dock = DockStyle.Fill;
                    form.Controls.Add(calibration);
                    form.Show();
                    Pump();
                    // Checks each visible, named control that is shorter than the whole
                    // calibration control, since a taller one could never fit inside its view.
                    foreach (Control c in All(calibration).Where(c => c.Visible && c.Name != "" && c.Height < calibration.Height).ToList())
                    {
                        // Each auto-scrolling ancestor is scrolled so that the control's top meets
                        // the ancestor's top. The target is the control's top in the ancestor's
                        // client coordinates minus AutoScrollPosition.Y, which reads back
                        // negative. Example: scrolled 200 down, the position reads -200, so a top
                        // at 50 gives 50 + 200 = 250 in content coordinates.
                        for (Control a = c.Parent; a != form; a = a.Parent)
                            if (a is ScrollableControl s && s.AutoScroll)
                                s.AutoScrollPosition = new Point(0, s.RectangleToClient(c.RectangleToScreen(c.ClientRectangle)).Top - s.AutoScrollPosition.Y);
                        Pump();
                        // After scrolling, the control's screen rectangle must lie inside the
                        // client area of every ancestor up to the form, so no clipping parent
                        // hides it.
                        Rectangle r = c.RectangleToScreen(c.ClientRectangle);
                        for (Control a = c.Parent; a != form; a = a.Parent)
                            Assert.True(a.RectangleToScreen(a.ClientRectangle).Contains(r), c.Name + " can't be reached: it lies out of " + a.Name);
                        // nor does a control in front of it cover it (labels' own sizes are left out: they size to their text)
                        foreach (Control front in c is DevExpress.XtraEditors.LabelControl ? new Control[0] : c.Parent.Controls.Cast<Control>().Take(c.Parent.Controls.GetChildIndex(c)).Where(k => k.Visible))
                            Assert.False(front.Bounds.IntersectsWith(c.Bounds), c.Name + " can't be reached: " + front.Name + " lies over it");
                    }
                }
            }
            finally
            {
                // The health setting, the scanner list and the folder are put back even if an
                // assert failed.
                health?.SetValue(settings, shown);
                ScannerManager.scannerList.Remove(scanner);
                try { Directory.Delete(dir, true); } catch { }
            }
        }
    }
}
