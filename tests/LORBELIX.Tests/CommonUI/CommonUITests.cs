/*
 * Drives the shared WinForms and DevExpress controls for real. It covers the processing-progress
 * dialog running jobs, giving its owner back and aborting, the multi-image control's selection and
 * images, the range track bar's hit tests and zoom buttons, and loading a skin from a packed
 * archive. Every UI test runs its body on a new STA thread through OnUiThread, which points
 * EngineHandler at that thread and a marshalling control and restores the old context and main
 * thread afterwards. A Watchdog timer hides any dialog still open, so a failing test ends instead
 * of blocking, and finally blocks undo temporary folders and environment changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Common;
using CommonUI;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Xunit;

namespace LORBELIX.Tests.CommonUI
{
    public class CommonUITests
    {
        /// <summary>
        /// Marshals to the thread of a control. Mono's WindowsFormsSynchronizationContext marshals to the first
        /// thread that used it, which is gone once that test has ended.
        /// </summary>
        class ControlContext : SynchronizationContext
        {
            readonly Control control;
            public ControlContext(Control control) { this.control = control; }
            /// <summary>
            /// Invoke blocks until the callback has run on the control's thread, while BeginInvoke
            /// returns at once; both need the control's handle to exist.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) { control.Invoke(d, state); }
            public override void Post(SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
            /// <summary>
            /// Returns the same instance, so every copy still marshals to this one control.
            /// </summary>
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>Runs the body on a fresh UI thread that EngineHandler marshals to, as the program's main thread.</summary>
        static void OnUiThread(Action body)
        {
            // Set on the UI thread and rethrown on the test thread after Join.
            ExceptionDispatchInfo error = null;
            TestHost.Start();
            // The current context and main thread are saved so the test leaves EngineHandler as it
            // found it.
            SynchronizationContext context = EngineHandler.SyncContext;
            Thread thread = EngineHandler.MainThread;
            var t = new Thread(() =>
            {
                try
                {
                    // Init runs on the new thread, so anything it records about the current thread
                    // refers to this one; MainThread is put back afterwards.
                    EngineHandler.Init();
                    using (var marshal = new Control())
                    {
                        // CreateControl makes the window handle now, on this thread, which then
                        // owns the control; Invoke and BeginInvoke need that handle.
                        marshal.CreateControl();
                        EngineHandler.SyncContext = new ControlContext(marshal);
                        body();
                    }
                }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            });
            // A background thread does not keep the test process alive if it hangs past the
            // timeout.
            t.IsBackground = true;
            // WinForms controls and modal dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Waits up to 60 s; the saved context and thread are put back before any assert, so a
            // timeout still restores them.
            bool ended = t.Join(60000);
            EngineHandler.SyncContext = context;
            EngineHandler.MainThread = thread;
            Assert.True(ended, "UI thread timed out");
            error?.Throw();
        }

        /// <summary>Hides a dialog that is still open after the given time, so that no test leaves one open.</summary>
        static System.Threading.Timer Watchdog(Form form, int ms)
        {
            // Fires once after ms, since the period is Infinite. BeginInvoke runs Hide on the
            // form's own thread, which ends a modal ShowDialog, and any error, such as a form
            // already disposed, is dropped.
            return new System.Threading.Timer(_ => { try { form.BeginInvoke(new Action(form.Hide)); } catch (Exception) { } }, null, ms, Timeout.Infinite);
        }

        [Fact]
        public void ProcessingProgressRunsAJobAndClosesWhenItEnds()
        {
            OnUiThread(() =>
            {
                using (var progress = new ProcessingProgress())
                using (Watchdog(progress, 20000))
                {
                    bool ran = false;
                    // The job sleeps 300 ms, so the dialog must stay up while it runs and close by
                    // itself afterwards.
                    var job = new GenericJob(() => { Thread.Sleep(300); ran = true; });
                    job.MakeBackground();
                    IProcessingProgress ui = progress;
                    var clock = System.Diagnostics.Stopwatch.StartNew();
                    // perform returns only once the dialog has closed, either at the end of the
                    // job or when the watchdog hides it.
                    ui.perform(job, "Caption", "Working");

                    // The watchdog fires at 20 s, so a return in under 15 s shows that the dialog
                    // closed because the job ended.
                    Assert.True(clock.ElapsedMilliseconds < 15000, "dialog closed only by the watchdog");
                    Assert.True(ran);
                    Assert.True(job.result);
                    Assert.False(progress.Visible);
                    Assert.False(ui.isBusy);
                }
            });
        }

        [Fact]
        public void ProcessingProgressGivesItsOwnerBackAfterEachJob()
        {
            OnUiThread(() =>
            {
                using (var owner = new Form())
                using (var progress = new ProcessingProgress())
                using (Watchdog(progress, 20000))
                {
                    // While ShowDialog is open it disables the thread's other windows, this shown
                    // owner among them.
                    owner.Show();
                    // Two runs, so a second job on the same dialog must also give the owner back.
                    for (int run = 0; run < 2; run++)
                    {
                        var job = new GenericJob(() => Thread.Sleep(100));
                        job.MakeBackground();
                        progress.ShowDialog(owner, job, "Caption");
                        // the main window takes input and closes again once the dialog is gone
                        Assert.True(owner.Enabled, "owner still disabled after job " + run);
                    }
                }
            });
        }

        [Fact]
        public void ProcessingProgressAbortStopsTheJob()
        {
            OnUiThread(() =>
            {
                using (var progress = new ProcessingProgress())
                using (Watchdog(progress, 20000))
                {
                    var started = new ManualResetEventSlim();
                    bool sawAbort = false;
                    // The job polls UIHook.abort every 20 ms for up to 12 s and notes whether it
                    // saw the flag set.
                    var job = new GenericJob<bool>(() =>
                    {
                        started.Set();
                        for (int i = 0; i < 600 && !UIHook.abort; i++) Thread.Sleep(20);
                        sawAbort = UIHook.abort;
                        return true;
                    });
                    job.MakeBackground();
                    // The button is found by its control name, Abort, anywhere among the dialog's
                    // children.
                    var abort = (Button)progress.Controls.Find("Abort", true).Single();
                    string idleText = null;
                    // A helper thread waits for the job to start, then records the button's
                    // caption before the click and clicks it; this must go through Invoke because
                    // the dialog belongs to the UI thread.
                    new Thread(() =>
                    {
                        if (started.Wait(10000))
                            progress.Invoke(new Action(() => { idleText = abort.Text; abort.PerformClick(); }));
                    }) { IsBackground = true }.Start();

                    // perform holds the UI thread in the modal dialog until the job ends, and the
                    // dialog's message loop meanwhile serves the helper's Invoke.
                    progress.perform(job);
                    // Waits up to 200 × 25 ms = 5 s for JobBase to let go of the job before its
                    // result is read.
                    for (int i = 0; i < 200 && JobBase.currentRunningJob == job; i++) Thread.Sleep(25);

                    Assert.True(sawAbort);
                    Assert.False(job.result);
                    Assert.False(progress.Visible);
                    // Ready for the next job: the button is enabled again with its first caption.
                    Assert.True(abort.Enabled);
                    Assert.Equal(idleText, abort.Text);
                }
            });
        }

        /// <summary>
        /// Writes a blank PNG of the given size and returns its path; the tests tell the images
        /// apart by size alone.
        /// </summary>
        static string SaveImage(string dir, string name, int width, int height)
        {
            string path = Path.Combine(dir, name);
            using (var bmp = new Bitmap(width, height))
                bmp.Save(path, ImageFormat.Png);
            return path;
        }

        [Fact]
        public void MultiImageCtrlShowsTheImagesOfTheSelectedItem()
        {
            string dir = Path.Combine(Path.GetTempPath(), "commonui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // a is 40 × 30 and b is 20 × 10, so the size of an image control's BackgroundImage
                // shows which file it holds.
                string a = SaveImage(dir, "a.png", 40, 30), b = SaveImage(dir, "b.png", 20, 10);
                OnUiThread(() =>
                {
                    using (var form = new Form { ClientSize = new Size(500, 330), ShowInTaskbar = false })
                    {
                        var ctrl = new MultiImageCtrl { Dock = DockStyle.Fill };
                        form.Controls.Add(ctrl);
                        form.Show();
                        // Finds a named child anywhere under the control; Single fails the test if
                        // the name is missing or repeated.
                        Func<string, Control> find = n => ctrl.Controls.Find(n, true).Single();

                        ctrl.AddMultiImageItem("one", new List<string> { a }, 2);
                        ctrl.AddMultiImageItem("two", new List<string> { a, b });
                        // SelectLast selects "two", whose two images fill the first two image
                        // controls and leave the third empty.
                        ctrl.SelectLast();
                        Assert.Equal(2, ctrl.imageListControl.Items.Count);
                        Assert.Equal("two", ctrl.SelectedImage);
                        Assert.Equal(new Size(40, 30), find("imageCtrl1").BackgroundImage.Size);
                        Assert.Equal(new Size(20, 10), find("imageCtrl2").BackgroundImage.Size);
                        Assert.Null(find("imageCtrl3").BackgroundImage);
                        Assert.True(find("groupImage2").Visible);
                        Assert.False(find("groupImage3").Visible);

                        // New items keep the selected caption where it is among them, else the selected place,
                        // and show the images of the item selected.
                        var three = new MultiImageCtrl.MultiImageItem { m_Text = "three" };
                        var two = new MultiImageCtrl.MultiImageItem { m_Text = "two", m_IconIndex = 1 };
                        two.m_Images[0] = b;
                        // two was at index 1 and is at index 0 in the new list, so the selection
                        // follows it there. Its icon index 1 reaches the list item, and only its
                        // one image, b, is shown.
                        ctrl.SetMultiImageItems(new List<MultiImageCtrl.MultiImageItem> { two, three });
                        Assert.Equal(0, ctrl.SelectedIndex);
                        Assert.Equal(1, ctrl.imageListControl.Items[0].ImageIndex);
                        Assert.Equal(new Size(20, 10), find("imageCtrl1").BackgroundImage.Size);
                        Assert.Null(find("imageCtrl2").BackgroundImage);
                        var four = new MultiImageCtrl.MultiImageItem { m_Text = "four" };
                        four.m_Images[0] = a;
                        four.m_Images[2] = b;
                        // two is not in this list, so place 0 is kept, which now holds four, with
                        // a in the first slot and b in the third.
                        ctrl.SetMultiImageItems(new List<MultiImageCtrl.MultiImageItem> { four, three });
                        Assert.Equal("four", ctrl.SelectedImage);
                        Assert.Equal(new Size(40, 30), find("imageCtrl1").BackgroundImage.Size);
                        Assert.Null(find("imageCtrl2").BackgroundImage);
                        Assert.Equal(new Size(20, 10), find("imageCtrl3").BackgroundImage.Size);
                        Assert.False(find("groupImage2").Visible);
                        // A shorter list with no item of the selected caption selects its last item.
                        ctrl.SelectedIndex = 1;
                        // Caption three is not in this one-item list and place 1 is past its end,
                        // so two is selected and only b is shown.
                        ctrl.SetMultiImageItems(new List<MultiImageCtrl.MultiImageItem> { two });
                        Assert.Equal("two", ctrl.SelectedImage);
                        Assert.Equal(new Size(20, 10), find("imageCtrl1").BackgroundImage.Size);
                        Assert.Null(find("imageCtrl3").BackgroundImage);
                        form.Close();
                    }
                });
            }
            finally { Directory.Delete(dir, true); }
        }

        class RangeBar : BroadRangeTrackBar
        {
            /// <summary>
            /// LayoutChanged first has the view info worked out again for the current bounds and
            /// value, so positions read after a change are current.
            /// </summary>
            public BaseEditViewInfo Info { get { LayoutChanged(); return ViewInfo; } }
            /// <summary>
            /// The hit info of this bar is a BroadRangeHitInfo, whose ZoomHitTest tells which thumb
            /// or zoom button lies under the point.
            /// </summary>
            public BroadRangeHitTest HitAt(Point p) { return ((BroadRangeHitInfo)Info.CalcHitInfo(p)).ZoomHitTest; }
            public void Click(Point p)
            {
                // A press and a release at the same point, through the protected handlers, stand
                // for one left click.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        static Point Centre(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

        [Fact]
        public void BroadRangeTrackBarHitTestsThumbsAndZoomButtons()
        {
            OnUiThread(() =>
            {
                using (var bar = new RangeBar { Bounds = new Rectangle(0, 0, 300, 24) })
                {
                    bar.Properties.Minimum = 0;
                    bar.Properties.Maximum = 1000;
                    bar.Properties.SmallChange = 10;
                    // A range of 200 to 700 on a scale of 0 to 1000; each zoom-button press moves
                    // an end by 10.
                    bar.Value = new TrackBarRange(200, 700);
                    var thumbs = new List<BroadRangeHitTest>();
                    var pressed = new List<string>();
                    bar.Properties.ThumbChanged += t => thumbs.Add(t);
                    bar.ButtonPressed += (s, e) => pressed.Add("pressed " + e.Button.Kind);
                    bar.Properties.ButtonClick += (s, e) => pressed.Add("click " + e.Button.Kind);

                    var info = (RangeTrackBarViewInfo)bar.Info;
                    Point min = Centre(info.MinThumbBounds), max = Centre(info.MaxThumbBounds);
                    // The bar is 300 px wide and 24 px high: x 4 lies on the zoom-out button at
                    // the left end and x 292 on the zoom-in button at the right, both at
                    // mid-height y 12.
                    Point zoomOut = new Point(4, 12), zoomIn = new Point(bar.Width - 8, 12);
                    Assert.Equal(BroadRangeHitTest.ZoomMinThumb, bar.HitAt(min));
                    Assert.Equal(BroadRangeHitTest.ZoomMaxThumb, bar.HitAt(max));
                    Assert.Equal(BroadRangeHitTest.ZoomOutButton, bar.HitAt(zoomOut));
                    Assert.Equal(BroadRangeHitTest.ZoomInButton, bar.HitAt(zoomIn));
                    // Nothing is hit between the thumbs or below the bar, at y 60.
                    Assert.Equal(BroadRangeHitTest.None, bar.HitAt(new Point((min.X + max.X) / 2, 12)));
                    Assert.Equal(BroadRangeHitTest.None, bar.HitAt(new Point(150, 60)));
                    Assert.True(info.MinThumbBounds.X < info.MaxThumbBounds.X);

                    // The buttons move the selected end, the min thumb until another thumb is pressed.
                    bar.Click(zoomIn);
                    // The min thumb is selected at first, so zoom-in raises it by SmallChange: 200
                    // + 10 = 210. The Plus button raises ButtonPressed before ButtonClick.
                    Assert.Equal(new TrackBarRange(210, 700), bar.Value);
                    Assert.Equal(new[] { "pressed Plus", "click Plus" }, pressed);
                    // Clicking a thumb selects it and raises ThumbChanged once.
                    bar.Click(max);
                    Assert.Equal(BroadRangeHitTest.ZoomMaxThumb, bar.CurrentThumb);
                    Assert.Equal(BroadRangeHitTest.ZoomMaxThumb, thumbs.Single());
                    bar.Click(zoomOut);
                    bar.Click(zoomOut);
                    // Two zoom-outs lower the max end: 700 − 2 × 10 = 680.
                    Assert.Equal(new TrackBarRange(210, 680), bar.Value);
                    // The bounds are read again because the min thumb has moved since they were
                    // taken.
                    bar.Click(Centre(((RangeTrackBarViewInfo)bar.Info).MinThumbBounds));
                    Assert.Equal(BroadRangeHitTest.ZoomMinThumb, bar.CurrentThumb);
                    bar.Click(zoomOut);
                    // With the min thumb selected again, zoom-out lowers it: 210 − 10 = 200.
                    Assert.Equal(new TrackBarRange(200, 680), bar.Value);
                }
            });
        }

        [Fact]
        public void ApplySkinTakesIconAndSplashFromThePack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "skin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pack = Path.Combine(dir, "skin.7z");
            try
            {
                using (var zip = ZipFile.Open(pack, ZipArchiveMode.Create))
                {
                    using (Stream s = zip.CreateEntry("app.ico").Open())
                    using (var ms = new MemoryStream())
                    {
                        // app.ico holds the system application icon, written through a memory
                        // stream into the entry.
                        SystemIcons.Application.Save(ms);
                        ms.WriteTo(s);
                    }
                    using (Stream s = zip.CreateEntry("splash.png").Open())
                    using (var bmp = new Bitmap(64, 32))
                        bmp.Save(s, ImageFormat.Png);
                    using (Stream s = zip.CreateEntry("skin.dll").Open())
                    {
                        // The entry gets the bytes of the SevenZip assembly, so it is a real .NET
                        // assembly file.
                        byte[] dll = File.ReadAllBytes(typeof(SevenZip.SevenZipExtractor).Assembly.Location);
                        s.Write(dll, 0, dll.Length);
                    }
                }
                // ApplySkin is expected to find the pack through FS3D_SKIN; the icon and splash
                // are cleared first so the asserts see values set by this call.
                Environment.SetEnvironmentVariable("FS3D_SKIN", pack);
                FS3DSkin.AppIcon = null;
                FS3DSkin.AppSplashScreen = null;
                // The registered skin assemblies are counted now, since one more is expected after
                // the call.
                int registered = DevExpress.Skins.SkinManager.Default.RegisteredAssemblies.Count;

                // All three names are entries inside the pack: the skin assembly, the icon and the
                // splash image.
                FS3DSkin.ApplySkin("skin.dll", "app.ico", "splash.png");

                Assert.NotNull(FS3DSkin.AppIcon);
                Assert.Equal(new Size(64, 32), FS3DSkin.AppSplashScreen.Size);
                Assert.Equal(registered + 1, DevExpress.Skins.SkinManager.Default.RegisteredAssemblies.Count);
            }
            finally
            {
                // The variable and the static images are reset even on failure, so later tests see
                // the defaults.
                Environment.SetEnvironmentVariable("FS3D_SKIN", null);
                FS3DSkin.AppIcon = null;
                FS3DSkin.AppSplashScreen = null;
                Directory.Delete(dir, true);
            }
        }
    }
}
