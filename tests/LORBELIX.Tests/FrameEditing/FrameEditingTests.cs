/*
 * Drives the frame editing tool's Main form through its private handlers, reached by reflection,
 * against a temporary folder of frame_N subfolders. FrameTool creates the folders, opens the form
 * and pumps its message loop. A background watcher thread answers each modal dialog with the
 * replies queued by Click, in order, and records each dialog's title and the thread that answered
 * it. Frame state is read through the tool's static Project.getFrame, so checks made after a
 * reopen see what was loaded from disk. The tests cover listing order, loading, stepping, play,
 * deleting and saving, bookmarks and export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Xunit;

namespace LORBELIX.Tests.FrameEditing
{
    using Main = FrameEditingTool.Main;
    using ScanFrame = FrameEditingTool.ScanFrame;
    using Node = Aga.Controls.Tree.Node;

    /// <summary>
    /// Opens the tool's Main form on a frame-sequence folder made by the test, as FrameEditingTool.exe "folder"
    /// does, and drives its buttons. Modal dialogs are answered by a watcher thread, in the order given.
    /// </summary>
    sealed class FrameTool : IDisposable
    {
        /// <summary>
        /// Each tool gets a fresh, unique temp folder, which Dispose deletes with everything in it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "fe_" + Guid.NewGuid().ToString("N"));
        public Main Form;
        public readonly List<string> Dialogs = new List<string>();
        public readonly List<Thread> DialogThreads = new List<Thread>();
        /// <summary>
        /// Shared by the test thread, which queues replies in Click, and the watcher thread, which
        /// dequeues them; every access takes a lock on this queue.
        /// </summary>
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        /// <summary>
        /// Written by Dispose and read in the watcher's loop; volatile makes the watcher see the
        /// change and exit.
        /// </summary>
        volatile bool stop;
        readonly Thread watcher;

        /// <summary>
        /// Frame folders are written before the form opens, so Main finds them when it loads the
        /// folder.
        /// </summary>
        public FrameTool(int frames, bool open = true)
        {
            for (int i = 1; i <= frames; i++)
            {
                Directory.CreateDirectory(FramePath(i));
                // Frame n gets an ifs file of 12·n bytes, each equal to n; frame 3, for example,
                // holds 36 bytes of value 3. This lets Ifs tell the frames apart in exported or
                // cached data.
                File.WriteAllBytes(Path.Combine(FramePath(i), "ifs"), Enumerable.Repeat((byte)i, 12 * i).ToArray());
            }
            // With zero frames no subfolder creates Dir, so it is created here so that it always
            // exists.
            Directory.CreateDirectory(Dir);
            watcher = new Thread(Watch) { IsBackground = true };
            watcher.Start();
            // Passing open = false lets a test add its own folders before the form reads the
            // directory.
            if (open)
                Open();
        }

        public string FramePath(int n) { return Path.Combine(Dir, "frame_" + n); }

        public void Open()
        {
            // The folder is passed as the form's argument array, the way a command-line start
            // would pass it.
            Form = new Main(new[] { Dir });
            Form.Show();
            // Lets the form finish loading and show any dialog before a test asserts on it.
            Pump();
        }

        public static void Pump()
        {
            // Five passes of DoEvents with 10 ms sleeps let queued messages and BeginInvoke
            // callbacks run on the test thread, which owns the form.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Answers each modal dialog but the progress dialog with the next queued answer (OK when none is left).</summary>
        void Watch()
        {
            // A form stays in OpenForms until it closes, so this set stops the same dialog from
            // being answered twice on later polls.
            var answered = new HashSet<Form>();
            while (!stop)
            {
                Thread.Sleep(30);
                Form[] open;
                // The open-forms collection can change while it is being copied; that poll is then
                // skipped and retried after the next sleep.
                try { open = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { continue; }
                foreach (Form f in open)
                {
                    // Only shown modal dialogs with a window handle are answered, since
                    // BeginInvoke needs a handle. The progress dialog is left alone so the job
                    // behind it can finish by itself.
                    if (!f.Modal || f is FrameEditingTool.UI.ProgressDialog || !f.IsHandleCreated || answered.Contains(f))
                        continue;
                    answered.Add(f);
                    DialogResult answer;
                    lock (answers)
                    {
                        Dialogs.Add(f.Text);
                        // Dialogs beyond the queued replies get OK, so a Click without replies
                        // still accepts every prompt.
                        answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                    }
                    // The answer is marshalled onto the dialog's own thread. That thread is
                    // recorded for the export test, which checks where the dialogs ran.
                    f.BeginInvoke((MethodInvoker)(() =>
                    {
                        lock (answers) DialogThreads.Add(Thread.CurrentThread);
                        // OK clicks the dialog's AcceptButton when there is one, so any logic
                        // behind that button runs. Any other answer, or a dialog with no
                        // AcceptButton, just sets DialogResult, which closes the modal loop.
                        if (answer == DialogResult.OK && f.AcceptButton != null)
                            f.AcceptButton.PerformClick();
                        else
                            f.DialogResult = answer;
                    }));
                }
            }
        }

        /// <summary>Runs a private handler of Main (a button's Click), answering its dialogs in turn.</summary>
        public void Click(string handler, params DialogResult[] replies)
        {
            // Replies have to be queued before the handler runs, because its dialogs open during
            // the Invoke call.
            lock (answers)
                foreach (var r in replies)
                    answers.Enqueue(r);
            // The handler gets a null sender, so these tests only reach handlers that do not
            // depend on it.
            typeof(Main).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(Form, new object[] { null, EventArgs.Empty });
            Pump();
        }

        /// <summary>A key pressed in the frame list.</summary>
        public void Key(Keys key)
        {
            // The key is sent with the tree as sender, as a real key press in the frame list would
            // be.
            typeof(Main).GetMethod("projectTree_OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(Form, new object[] { Tree, new KeyEventArgs(key) });
            Pump();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Main).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public TreeViewAdv Tree { get { return Get<TreeViewAdv>("projectTree"); } }

        public List<TreeNodeAdv> Rows { get { return Tree.AllNodes.ToList(); } }

        /// <summary>
        /// Row names come from each tree row's Node text, in display order.
        /// </summary>
        public string[] Names { get { return Rows.Select(r => ((Node)r.Tag).Text).ToArray(); } }

        public TreeNodeAdv Row(int frame) { return Rows.First(r => ((Node)r.Tag).Text == "frame_" + frame); }

        public void Select(int frame) { Tree.SelectedNode = Row(frame); Pump(); }

        /// <summary>
        /// Looks up a frame by name through the tool's static Project.getFrame, so flags such as
        /// isDeleted can be set or read directly.
        /// </summary>
        public static ScanFrame Frame(string name)
        {
            var project = typeof(Main).Assembly.GetType("FrameEditingTool.Project");
            return (ScanFrame)project.GetMethod("getFrame", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { name });
        }

        public static string[] Loaded(FrameTool t)
        {
            // Keeps display order, so results compare directly with ordered arrays of names.
            return t.Names.Where(n => Frame(n).isLoaded).ToArray();
        }

        public byte[] Ifs(params int[] frames)
        {
            // Joins the ifs bytes of the given frames in order: Ifs(1, 3) is 12 bytes of 1
            // followed by 36 bytes of 3, 48 bytes in all.
            return frames.SelectMany(i => File.ReadAllBytes(Path.Combine(FramePath(i), "ifs"))).ToArray();
        }

        public void Close()
        {
            // Closing twice is harmless, so Dispose can run after a test has already closed the
            // form.
            if (Form == null)
                return;
            Form.Close();
            Form.Dispose();
            Form = null;
            Pump();
        }

        public void Dispose()
        {
            // The form closes first, so no dialog is left open. The watcher is then stopped and
            // joined before the folder is deleted.
            Close();
            stop = true;
            watcher.Join();
            if (Directory.Exists(Dir))
                Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, which keeps them from sharing the
    /// static project state and the application's open forms at once.
    /// </summary>
    [Collection("FrameEditing")]
    public class FrameEditingTests
    {
        [Fact]
        public void OpensFolderAndListsFramesInNumericOrder()
        {
            using (var t = new FrameTool(0, false))
            {
                // Folders are created out of numeric order. frame_10 would sort before frame_2 as
                // plain text, so the check below proves the list is sorted by number.
                foreach (int n in new[] { 10, 2, 1 })
                {
                    Directory.CreateDirectory(t.FramePath(n));
                    File.WriteAllBytes(Path.Combine(t.FramePath(n), "ifs"), new byte[12]);
                }
                // A cache folder sits beside the frames, and the test expects it to stay out of
                // the frame list.
                Directory.CreateDirectory(Path.Combine(t.Dir, "cache"));
                t.Open();

                Assert.Equal(new[] { "frame_1", "frame_2", "frame_10" }, t.Names);
                // Opening a project selects its first row.
                Assert.Same(t.Row(1), t.Tree.SelectedNode);
                Assert.Equal(t.Dir, t.Get<string>("mCurrentPath"));
                Assert.Empty(t.Dialogs);
            }
        }

        [Fact]
        public void FolderWithoutFramesIsRefused()
        {
            // Zero frames and opening right away: the tool is expected to show one "Not a project"
            // dialog and leave the current path empty.
            using (var t = new FrameTool(0))
            {
                Assert.Equal(new[] { "Not a project" }, t.Dialogs);
                Assert.Empty(t.Names);
                Assert.Equal("", t.Get<string>("mCurrentPath"));
            }
        }

        [Fact]
        public void CheckBoxLoadsAndLoadAllUnloadAll()
        {
            using (var t = new FrameTool(4))
            {
                t.Select(2);
                // Space ticks the selected row's box, which loads that frame.
                t.Key(Keys.Space);
                Assert.Equal(new[] { "frame_2" }, FrameTool.Loaded(t));
                Assert.True(((Node)t.Row(2).Tag).IsChecked);

                // Cancel on the Load All prompt leaves the loaded set unchanged.
                t.Click("buttonLoadAll_Click", DialogResult.Cancel);
                Assert.Equal(new[] { "frame_2" }, FrameTool.Loaded(t));

                t.Click("buttonLoadAll_Click", DialogResult.OK);
                Assert.Equal(t.Names, FrameTool.Loaded(t));
                Assert.All(t.Rows, r => Assert.True(((Node)r.Tag).IsChecked));

                t.Click("buttonUnloadAll_Click", DialogResult.OK);
                Assert.Empty(FrameTool.Loaded(t));
                Assert.All(t.Rows, r => Assert.False(((Node)r.Tag).IsChecked));
            }
        }

        [Fact]
        public void StepForwardAndBackSkipDeletedFrames()
        {
            using (var t = new FrameTool(5))
            {
                // frame_2 is marked deleted so every stepping count below has to skip it.
                FrameTool.Frame("frame_2").isDeleted = true;
                t.Select(1);
                t.Get<NumericUpDown>("numericScrollBackSteps").Value = 3;
                // From frame 1 with 3 steps, three frames are loaded and frame_2 is skipped: 1, 3
                // and 4.
                t.Click("buttonScrollForwardOne_Click");
                Assert.Equal(new[] { "frame_1", "frame_3", "frame_4" }, FrameTool.Loaded(t));

                t.Get<NumericUpDown>("numericScrollBackSteps").Value = 1;
                // One more step adds frame_5, and the selection ends on it.
                t.Click("buttonScrollForwardOne_Click");
                Assert.Equal(new[] { "frame_1", "frame_3", "frame_4", "frame_5" }, FrameTool.Loaded(t));
                Assert.Same(t.Row(5), t.Tree.SelectedNodes.Last());

                t.Get<NumericUpDown>("numericScrollBackSteps").Value = 2;
                // Stepping back 2 unloads the last two loaded frames, 5 and 4, and selects
                // frame_3.
                t.Click("buttonScrollBack_Click");
                Assert.Equal(new[] { "frame_1", "frame_3" }, FrameTool.Loaded(t));
                Assert.Same(t.Row(3), t.Tree.SelectedNode);
            }
        }

        [Fact]
        public void PlayLoadsTheFollowingFramesUntilTheLast()
        {
            using (var t = new FrameTool(4))
            {
                // With frame_3 deleted, play from frame 1 is expected to load 2 and then 4, the
                // last frame.
                FrameTool.Frame("frame_3").isDeleted = true;
                t.Select(1);
                t.Click("buttonPlay_Click");
                // Each pump takes about 50 ms, so this waits up to about 15 s for the play thread
                // to clear itself.
                for (int i = 0; i < 300 && t.Get<Thread>("mPlayThread") != null; i++)
                    FrameTool.Pump();
                Assert.Null(t.Get<Thread>("mPlayThread"));
                Assert.Equal(new[] { "frame_1", "frame_2", "frame_4" }, FrameTool.Loaded(t));
                // When play ends, the button text goes back to Play and Load All is enabled again.
                Assert.Equal("Play", t.Get<Button>("buttonPlay").Text);
                Assert.True(t.Get<Button>("buttonLoadAll").Enabled);
            }
            // Closing the window while playing ends the playback before the window goes
            using (var t = new FrameTool(30))
            {
                t.Select(1);
                t.Click("buttonPlay_Click");
                Thread play = t.Get<Thread>("mPlayThread");
                Assert.True(play.IsAlive);
                t.Close();
                Assert.False(play.IsAlive);
            }
            // Ticking a frame's box while playing ends the playback before the frame is loaded or unloaded
            using (var t = new FrameTool(30))
            {
                t.Select(1);
                t.Click("buttonPlay_Click");
                Thread play = t.Get<Thread>("mPlayThread");
                // The Space key reaches the tree's key handler while play is running.
                t.Key(Keys.Space);
                Assert.False(play.IsAlive);
                Assert.Equal("Play", t.Get<Button>("buttonPlay").Text);
            }
        }

        [Fact]
        public void DeleteThenSaveRemovesMarkedFrameFolders()
        {
            using (var t = new FrameTool(3))
            {
                t.Select(2);
                t.Click("buttonMarkDeleted_Click");
                Assert.True(FrameTool.Frame("frame_2").isDeleted);

                // Cancel on the save prompt keeps the marked folder on disk.
                t.Click("buttonSave_Click", DialogResult.Cancel);
                Assert.True(Directory.Exists(t.FramePath(2)));

                t.Click("buttonSave_Click", DialogResult.OK);
                Assert.False(Directory.Exists(t.FramePath(2)));
                Assert.True(Directory.Exists(t.FramePath(3)));
                Assert.Equal(new[] { "frame_1", "frame_3" }, t.Names);
                // A completed save clears the dirty flag.
                Assert.False(t.Get<bool>("mIsDirty"));

                // With nothing marked, save shows a message instead of a prompt.
                t.Click("buttonSave_Click");
                Assert.Equal("No frames to delete", t.Dialogs.Last());

                // Saving with every frame marked deleted leaves an empty project
                foreach (int n in new[] { 1, 3 })
                {
                    t.Select(n);
                    t.Click("buttonMarkDeleted_Click");
                }
                t.Click("buttonSave_Click", DialogResult.OK);
                Assert.Empty(t.Names);
                Assert.False(Directory.Exists(t.FramePath(1)));
                Assert.False(Directory.Exists(t.FramePath(3)));

                // Save As into the folder that holds the project is refused, and the project is kept
                string project = Path.Combine(t.Dir, "project");
                Directory.CreateDirectory(Path.Combine(project, "frame_1"));
                File.WriteAllBytes(Path.Combine(project, "frame_1", "ifs"), new byte[12]);
                typeof(Main).GetMethod("loadProject", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(t.Form, new object[] { project });
                // The parameter-type list selects the saveAsProject overload that takes a single
                // string.
                var saveAs = typeof(Main).GetMethod("saveAsProject", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                bool saved = (bool)saveAs.Invoke(t.Form, new object[] { t.Dir });
                Assert.True(File.Exists(Path.Combine(project, "frame_1", "ifs")));
                Assert.False(saved);
                Assert.Equal("Save failed", t.Dialogs.Last());
            }
        }

        [Fact]
        public void UndeleteClearsTheMark()
        {
            using (var t = new FrameTool(2))
            {
                t.Select(1);
                t.Click("buttonMarkDeleted_Click");
                t.Click("buttonUnmarkDeleted_Click");
                Assert.False(FrameTool.Frame("frame_1").isDeleted);
            }
        }

        [Fact]
        public void BookmarkIsSavedLoadedAndFoundAgain()
        {
            using (var t = new FrameTool(4))
            {
                // frame_2 is deleted so the bookmark cache has to leave its data out.
                FrameTool.Frame("frame_2").isDeleted = true;
                t.Select(3);
                t.Click("buttonSetBookmark_Click");
                string cache = Path.Combine(t.Dir, "cache", "frame_3");
                // The bookmark's caches hold the ifs data of the non-deleted frames up to and
                // including the bookmarked one: frames 1 and 3, 48 bytes.
                Assert.Equal(t.Ifs(1, 3), File.ReadAllBytes(Path.Combine(cache, "data_cache")));
                Assert.Equal(t.Ifs(1, 3), File.ReadAllBytes(Path.Combine(cache, "data_cache_render")));
                Assert.True(FrameTool.Frame("frame_3").isCacheMark);

                t.Select(3);
                t.Click("buttonLoadBookmark_Click");
                // Loading the bookmark loads the frames its cache covers, again skipping the
                // deleted frame_2.
                Assert.Equal(new[] { "frame_1", "frame_3" }, FrameTool.Loaded(t));

                t.Close();
                // Reopening reads the mark back from the cache folder on disk, and only frame_3
                // carries it.
                t.Open();
                Assert.True(FrameTool.Frame("frame_3").isCacheMark);
                Assert.False(FrameTool.Frame("frame_1").isCacheMark);

                t.Select(3);
                // Setting a bookmark on a frame that already has one removes the mark and its
                // cache folder.
                t.Click("buttonSetBookmark_Click");
                Assert.False(Directory.Exists(cache));
                Assert.False(FrameTool.Frame("frame_3").isCacheMark);
            }
        }

        [Fact]
        public void DeletingBeforeABookmarkAsksAndDropsIt()
        {
            using (var t = new FrameTool(3))
            {
                t.Select(3);
                t.Click("buttonSetBookmark_Click");
                t.Select(2);
                // Deleting a frame before a bookmark prompts first; Cancel leaves both the frame
                // and the bookmark as they were.
                t.Click("buttonMarkDeleted_Click", DialogResult.Cancel);
                Assert.False(FrameTool.Frame("frame_2").isDeleted);
                Assert.True(FrameTool.Frame("frame_3").isCacheMark);

                // OK marks the frame deleted and drops the later bookmark along with its cache
                // folder.
                t.Click("buttonMarkDeleted_Click", DialogResult.OK);
                Assert.True(FrameTool.Frame("frame_2").isDeleted);
                Assert.False(FrameTool.Frame("frame_3").isCacheMark);
                Assert.False(Directory.Exists(Path.Combine(t.Dir, "cache", "frame_3")));
            }
        }

        [Fact]
        public void ExportWritesNumberedFilesForTheHost()
        {
            using (var t = new FrameTool(3))
            {
                // With nothing loaded, export only shows a message.
                t.Click("toolStripMenuItemExportToFlexscan3D_Click");
                Assert.Equal("No loaded frames", t.Dialogs.Last());

                t.Select(1);
                t.Get<NumericUpDown>("numericScrollBackSteps").Value = 2;
                // From frame 1 with 2 steps, frames 1 and 2 are loaded.
                t.Click("buttonScrollForwardOne_Click");

                t.Click("toolStripMenuItemExportToFlexscan3D_Click");
                string exported = Path.Combine(t.Dir, "exported");
                // The first export writes 1.3d3 into an exported folder; it holds the loaded
                // frames' ifs data joined in order.
                Assert.Equal(t.Ifs(1, 2), File.ReadAllBytes(Path.Combine(exported, "1.3d3")));
                Assert.Equal("Export Finished", t.Dialogs.Last());
                // the export's work and its message box run on the window's thread, as its controls do
                Assert.All(t.DialogThreads, thread => Assert.Same(Thread.CurrentThread, thread));

                // A second export prompts. Cancel writes nothing, and an OK on the next try writes
                // the next number, 2.3d3.
                t.Click("toolStripMenuItemExportToFlexscan3D_Click", DialogResult.Cancel);
                Assert.False(File.Exists(Path.Combine(exported, "2.3d3")));
                t.Click("toolStripMenuItemExportToFlexscan3D_Click");
                Assert.True(File.Exists(Path.Combine(exported, "2.3d3")));
            }
        }
    }
}
