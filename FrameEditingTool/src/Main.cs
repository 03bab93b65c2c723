/*
 * Drives a Windows Forms editor for a sequence of scanned frames stored as frame_N folders. It
 * loads a project folder into the static Project store and mirrors each frame as a TreeViewAdv
 * node whose text is the frame name. It keeps a Registrator preview in step with which frames are
 * checked. Checking, stepping forward or back, playing on a worker thread, bookmarks and deletion
 * marks all change the ScanFrame flags (isLoaded, isDeleted, isCacheMark), then either add frames
 * to the controller or rebuild it from the nearest earlier bookmark. The ignoreTreeEvent flag is
 * raised around programmatic tree changes so projectTree_SelectionChanged does not treat them as
 * user actions, and saving removes frames marked deleted from disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WK.Libraries.BetterFolderBrowserNS;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using System.Linq;
using System.Threading;
using System.IO;
using Aga.Controls;

using FrameEditingTool.UI;

namespace FrameEditingTool
{
    public class Main : Form
    {
        /// <summary>
        /// Recomputed on load, move and resize as the window location plus half its outer size; a
        /// window at (100, 50) sized 1000 x 700 gives (600, 400).
        /// </summary>
        public static Point sAppCenter;                         // Center coord of app

        /// <summary>
        /// Added to the form location by mChildWndPos, so changing it moves every position derived
        /// there.
        /// </summary>
        public static Point sFormOffset = new Point(180, 110);  // Offset of child windows from the form location

        private D3DControl mD3DControl;                         // D3D Control panel

        private TreeModel mTreeModel;                           // Backend of the project tree
        /// <summary>
        /// The preview controller: frames reach it through AddToController, and rebuildController
        /// reinitializes and refills it. The camera lock and the preview detail setting are applied
        /// to this controller only.
        /// </summary>
        private Registrator mController;                        // Controller used for rendering
        /// <summary>
        /// Created with the first CreateController argument set to true, as the export controller
        /// is, and used here only by buttonSetBookmark_Click to write a bookmark's cache file.
        /// </summary>
        private Registrator mCacheController;                   // Controller used for saving bookmarks
        /// <summary>
        /// Empty while no project is open; buttonSave_Click, saveAsProject, the close prompt and
        /// the export paths all build on or test this string, and bookmark and export folders are
        /// formed by appending backslash-separated parts to it.
        /// </summary>
        private string mCurrentPath = "";                       // Path of the current project
        /// <summary>
        /// Filled from the first three comma-separated fields of the project's frame_setup file and
        /// handed, with mCutplaneDistance, to every controller through SetCutplane.
        /// </summary>
        private float[] mCutplaneNormals = new float[3];        // Fixed cutplane normals
        private float mCutplaneDistance;                        // Fixed cutplane depth from a point on the plane
        /// <summary>
        /// Set by the first check, step or play; while it is false, Play starts from the first node
        /// even when nothing is selected.
        /// </summary>
        private bool mEverStarted;                              // Whether play button is pressed once
        /// <summary>
        /// Raised around programmatic selection and check changes so projectTree_SelectionChanged
        /// returns at once instead of syncing Project selection and stopping playback. Each method
        /// that raises it lowers it again at its end, in some cases inside a progress-dialog
        /// delegate.
        /// </summary>
        private bool ignoreTreeEvent;                           // Whether to ignore tree events
        /// <summary>
        /// Set by marking or unmarking deletion; cleared by InitializeMain and by a save the user
        /// did not cancel.
        /// </summary>
        private bool mIsDirty;                                  // Whether to show "save" prompt on exit
        /// <summary>
        /// Read by PlayThread on the worker thread as its loop condition; clearing it from the UI
        /// thread ends the loop after the current step.
        /// </summary>
        private bool mIsPlayRunning;                            // Whether scroll play currently running
        /// <summary>
        /// Non-null from the Play click until stopPlay joins it, which is why stopPlay and
        /// buttonPlay_Click test it as well as the run flag.
        /// </summary>
        private Thread mPlayThread;                             // Thread for scroll play
        private string[] args;                                  // Command line arguments
        private bool mOpenAsDialog;                             // Whether opened with a project path argument

        private FrameEditingTool.Properties.Settings propSettings = Properties.Settings.Default; // Settings

        /// <summary>
        /// At a form location of (100, 50) this yields (100 + 180, 50 + 110) = (280, 160).
        /// </summary>
        private Point mChildWndPos                              // Child window position
        {
            get { return new Point(Location.X + sFormOffset.X, Location.Y + sFormOffset.Y); }
        }

        /// <summary>
        /// Builds the controls and the two controllers, but their CreateController calls wait until
        /// Main_Load, so no controller work may be added here.
        /// </summary>
        public Main(string[] args)
        {
            InitializeComponent();
            mController = new Registrator();
            mCacheController = new Registrator();
            mD3DControl = new D3DControl();
            renderPanel.Controls.Add(mD3DControl);
            mD3DControl.Dock = DockStyle.Fill;

            mTreeModel = new TreeModel();
            projectTree.Model = mTreeModel;

            projectTree.DisplayDraggingNodes = true;
            projectTree.KeyDown += projectTree_OnKeyDown;

            // Both icon columns are in virtual mode (see InitializeComponent), so their images
            // come from these handlers whenever rows are painted.
            nodeDeletedIcon.ValueNeeded += NodeDeletedIcon_ValueNeeded;
            nodeCacheMark.ValueNeeded += NodeCacheMarkIcon_ValueNeeded;

            // Only a single argument is kept and treated as a project path to open in Main_Load;
            // any other count leaves args null and the form in normal mode.
            if(args != null && args.Length == 1)
            {
                this.args = args;
                mOpenAsDialog = true;
            }
        }

        public class NewNode
        {
            public string NewNodeName;
            public string NewNodeText;
            public string NewNodeTag;
        }

        /// <summary>
        /// Runs once at load: subscribes to project events, prepares the settings folder, creates
        /// both controllers and only then opens a command-line project, because loadProject calls
        /// InitializeMain, which reinitializes the controllers.
        /// </summary>
        public void Main_Load(object sender, EventArgs e)
        {
            AppEventHandler.Init();
            // Other code raises ProjectUpdate; this form answers by rebuilding the tree or
            // repainting its icon columns.
            AppEventHandler.ProjectUpdate += AppEventHandler_ProjectUpdate;

            sAppCenter = new Point(Location.X + (Size.Width / 2), Location.Y + (Size.Height / 2));

            // Path.Combine with one argument returns it unchanged, so the root is the user's
            // personal folder plus FrameEditingTool; CreateDirectory does nothing when the folder
            // already exists.
            string SaveFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            propSettings.Path_RootFolder = SaveFilePath + "\\FrameEditingTool\\";
            Directory.CreateDirectory(propSettings.Path_RootFolder);
            Properties.Settings.Default.Save();

            changeLockCameraButton(FrameEditingTool.Properties.Settings.Default.Render_LockCamera);

            nodeCheckBox.CheckStateChanged += NodeCheckBox_CheckStateChanged;

            // The preview controller is created with false and the bookmark controller with true
            // as the first argument; exportProjectAsPointCloud also passes true.
            mController.CreateController(false, 2);
            mCacheController.CreateController(true, 2);

            // Setting SelectedIndex raises SelectedIndexChanged when the value changes, so
            // comboBoxPreviewDensity_SelectedIndexChanged calls ChangeControllerP2P on the
            // controller created just above; the tree is still empty, so no rebuild follows.
            comboBoxPreviewDetail.SelectedIndex = FrameEditingTool.Properties.Settings.Default.Render_PreviewDensity;

            InitializeMain();

            // Both command-line-only menu items write into folders under mCurrentPath, so they are
            // enabled only in this mode, and enableUIForPlay re-enables them only when
            // mOpenAsDialog is set.
            if(mOpenAsDialog && args != null && args.Length == 1)
            {
                toolStripMenuItemExportToFlexscan3D.Enabled = true;
                toolStripMenuItemSaveSubframesToFlexscan3D.Enabled = true;
                loadProject(args[0]);
            }
            else
            {
                toolStripMenuItemExportToFlexscan3D.Enabled = false;
                toolStripMenuItemSaveSubframesToFlexscan3D.Enabled = false;
            }
        }

        /// <summary>
        /// Resets per-project state. loadProject calls it after reading frame_setup, so the freshly
        /// read cutplane reaches both controllers, and sets mCurrentPath afterwards because this
        /// method clears it.
        /// </summary>
        private void InitializeMain()
        {
            mCurrentPath = "";
            mController.ReinitController();
            mCacheController.ReinitController();
            mController.SetCutplane(mCutplaneNormals, mCutplaneDistance);
            mCacheController.SetCutplane(mCutplaneNormals, mCutplaneDistance);

            mEverStarted = false;
            mIsDirty = false;
        }

        // Release resources on a form closing
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are written before the prompt, so they persist even when the user cancels
            // closing.
            FrameEditingTool.Properties.Settings.Default.Save();

            // The prompt only appears with an open project; Cancel sets e.Cancel and returns
            // before playback or the controllers are touched.
            if(mIsDirty && mCurrentPath != "")
            {
                DialogResult result = MessageBox.Show("Unsaved changes will be gone. Continue?", "Found changes in Project", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if(result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Controllers are disposed only after the user has confirmed closing, and after
            // playback has ended so the play thread no longer uses them.
            stopPlay();
            mController.DisposeController();
            mCacheController.DisposeController();
            ProjectUI.CheckProjectModified();
        }

        #region Drag & Drop

        /// <summary>
        /// Any file drop is accepted here; Main_OnDragDrop and loadProject decide whether the path
        /// is a project.
        /// </summary>
        private void Main_OnDragEnter(object sender, DragEventArgs e)
        {
            if(e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }

        private void Main_OnDragDrop(object sender, DragEventArgs e)
        {
            if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] namestring = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                if(namestring != null && namestring.Length > 0)
                {
                    // Only the first dropped path is used. A folder without frame_ subfolders is
                    // reported and the current project stays, and a plain file path makes
                    // GetDirectories throw into loadProject's catch.
                    loadProject(namestring[0]);
                }
            }
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Which way the current Shift+arrow range grew from its anchor; None means no keyboard
        /// range is active.
        /// </summary>
        private enum KeyboardSelectionDir
        {
            None = 0,
            Up = 1,
            Down = 2,
        }

        private KeyboardSelectionDir mSelectionDirection = KeyboardSelectionDir.None;
        /// <summary>
        /// Nodes of the keyboard range in the order they were added: index 0 is the anchor, the
        /// last entry is where the range ends. projectTree_SelectionChanged clears it whenever
        /// exactly one node is selected.
        /// </summary>
        private List<TreeNodeAdv> mSelectionStarter = new List<TreeNodeAdv>();

        /// <summary>
        /// Handles Delete, Space and the arrow keys itself, so arrow movement skips frames marked
        /// deleted and Shift+arrow grows or shrinks a contiguous range. Up and Down are mirror
        /// images; in each, the walk to the next undeleted neighbour comes first, and the key does
        /// nothing when that walk runs off the list or meets a node whose text names no frame.
        /// </summary>
        private void projectTree_OnKeyDown(object sender, KeyEventArgs args)
        {
            if (args.KeyCode == Keys.Delete)
            {
                // Delete goes through the button handler, so it is ignored during playback and
                // shows the same bookmark prompt.
                buttonMarkDeleted_Click(null, null);
            }
            else if (args.KeyCode == Keys.Space)
            {
                if (projectTree.SelectedNode != null)
                {
                    TreePath path = projectTree.GetPath(projectTree.SelectedNode);
                    Node node = mTreeModel.FindNode(path);
                    // The handler is called directly with this node's path, so Space follows the
                    // same load and unload path as a click on the check box.
                    node.IsChecked = !node.IsChecked;
                    NodeCheckBox_CheckStateChanged(null, new TreePathEventArgs(path));
                }

                // Marking the key handled stops the tree's own processing of Space.
                args.Handled = true;
            }
            else if(args.KeyCode == Keys.Up)
            {
                // Handled is set before any early return, so the tree never moves the selection
                // itself, even when no undeleted neighbour is found.
                args.Handled = true;

                if (projectTree.SelectedNode == null)
                    return;
                TreeNodeAdv oldNodeAdv = projectTree.SelectedNode;

                TreeNodeAdv traceNodeAdv = oldNodeAdv;
                ScanFrame frame = null;
                // Steps upward past frames marked deleted: for A, B (deleted), C with C selected,
                // it stops on A. Reaching the top ends the handler with the selection unchanged.
                do
                {
                    traceNodeAdv = traceNodeAdv.PreviousNode;
                    if (traceNodeAdv == null)
                        return;
                    Node node = mTreeModel.FindNode(projectTree.GetPath(traceNodeAdv));
                    frame = Project.getFrame(node.Text);
                    if (frame == null)
                        return;
                } while (frame.isDeleted && frame != null);


                // Modifiers must equal Shift exactly, so Ctrl+Shift+Up takes the plain-move branch
                // below.
                if(args.Modifiers == Keys.Shift)
                {
                    // Events are suppressed while the selection is rebuilt from mSelectionStarter,
                    // so projectTree_SelectionChanged does not sync or reset the range halfway
                    // through.
                    ignoreTreeEvent = true;
                    projectTree.ClearSelection();

                    // Shift+Up on a range that grew downward shrinks it from its far end: with
                    // anchor B and range [B, C, D], the press drops D and ends on C. Once only the
                    // anchor is left, the range restarts upward from the current node without
                    // adding the neighbour; the next press adds it.
                    if (mSelectionDirection == KeyboardSelectionDir.Down)
                    {
                        if (mSelectionStarter.Count > 1)
                        {
                            TreeNodeAdv lastElem = mSelectionStarter[mSelectionStarter.Count - 1];
                            lastElem.IsSelected = false;

                            mSelectionStarter.RemoveAt(mSelectionStarter.Count - 1);
                            projectTree.SelectedNode = mSelectionStarter[mSelectionStarter.Count - 1];

                            foreach (TreeNodeAdv node in mSelectionStarter)
                                node.IsSelected = true;
                        }
                        else
                        {
                            projectTree.SelectedNode = oldNodeAdv;
                            mSelectionStarter.Clear();
                            mSelectionStarter.Add(oldNodeAdv);
                            oldNodeAdv.IsSelected = true;
                            mSelectionDirection = KeyboardSelectionDir.Up;
                        }
                    }
                    else if(mSelectionDirection == KeyboardSelectionDir.None)
                    {
                        // With no active range, the first Shift+Up makes a two-node range: the
                        // current node as anchor plus its undeleted neighbour above.
                        projectTree.SelectedNode = traceNodeAdv;
                        mSelectionStarter.Clear();
                        mSelectionStarter.Add(oldNodeAdv);
                        mSelectionStarter.Add(traceNodeAdv);
                        oldNodeAdv.IsSelected = true;
                        traceNodeAdv.IsSelected = true;
                        mSelectionDirection = KeyboardSelectionDir.Up;
                    }
                    else
                    {
                        // The range is already growing upward: the neighbour is appended and the
                        // whole range reselected, since ClearSelection above dropped it.
                        projectTree.SelectedNode = traceNodeAdv;
                        mSelectionStarter.Add(traceNodeAdv);
                        foreach (TreeNodeAdv node in mSelectionStarter)
                            node.IsSelected = true;
                        mSelectionDirection = KeyboardSelectionDir.Up;
                    }


                    ignoreTreeEvent = false;
                }
                else
                {
                    // A plain arrow press abandons any keyboard range and moves a single
                    // selection. ignoreTreeEvent stays lowered here, so
                    // projectTree_SelectionChanged runs and syncs Project's selection.
                    mSelectionDirection = KeyboardSelectionDir.None;
                    mSelectionStarter.Clear();
                    oldNodeAdv.IsSelected = false;
                    projectTree.SelectedNode = traceNodeAdv;
                    projectTree.SelectedNode.IsSelected = true;
                }

                // Repaints so the IsSelected changes made directly on nodes show.
                projectTree.Invalidate();
            }
            else if (args.KeyCode == Keys.Down)
            {
                // Mirror of the Up branch: NextNode replaces PreviousNode and the roles of Up and
                // Down swap.
                args.Handled = true;

                if (projectTree.SelectedNode == null)
                    return;
                TreeNodeAdv oldNodeAdv = projectTree.SelectedNode;

                TreeNodeAdv traceNodeAdv = oldNodeAdv;
                ScanFrame frame = null;
                do
                {
                    // Skips downward past deleted frames: with C selected and D deleted, E is
                    // chosen.
                    traceNodeAdv = traceNodeAdv.NextNode;
                    if (traceNodeAdv == null)
                        return;
                    Node node = mTreeModel.FindNode(projectTree.GetPath(traceNodeAdv));
                    frame = Project.getFrame(node.Text);
                    if (frame == null)
                        return;
                } while (frame.isDeleted && frame != null);


                if (args.Modifiers == Keys.Shift)
                {
                    ignoreTreeEvent = true;
                    projectTree.ClearSelection();

                    if (mSelectionDirection == KeyboardSelectionDir.Up)
                    {
                        if (mSelectionStarter.Count > 1)
                        {
                            TreeNodeAdv lastElem = mSelectionStarter[mSelectionStarter.Count - 1];
                            lastElem.IsSelected = false;

                            mSelectionStarter.RemoveAt(mSelectionStarter.Count - 1);
                            projectTree.SelectedNode = mSelectionStarter[mSelectionStarter.Count - 1];

                            foreach (TreeNodeAdv node in mSelectionStarter)
                                node.IsSelected = true;
                        }
                        else
                        {
                            projectTree.SelectedNode = oldNodeAdv;
                            mSelectionStarter.Clear();
                            mSelectionStarter.Add(oldNodeAdv);
                            oldNodeAdv.IsSelected = true;
                            mSelectionDirection = KeyboardSelectionDir.Down;
                        }
                    }
                    else if (mSelectionDirection == KeyboardSelectionDir.None)
                    {
                        projectTree.SelectedNode = traceNodeAdv;
                        mSelectionStarter.Clear();
                        mSelectionStarter.Add(oldNodeAdv);
                        mSelectionStarter.Add(traceNodeAdv);
                        oldNodeAdv.IsSelected = true;
                        traceNodeAdv.IsSelected = true;
                        mSelectionDirection = KeyboardSelectionDir.Down;
                    }
                    else
                    {
                        projectTree.SelectedNode = traceNodeAdv;
                        mSelectionStarter.Add(traceNodeAdv);
                        foreach (TreeNodeAdv node in mSelectionStarter)
                            node.IsSelected = true;
                        mSelectionDirection = KeyboardSelectionDir.Down;
                    }


                    ignoreTreeEvent = false;
                }
                else
                {
                    mSelectionDirection = KeyboardSelectionDir.None;
                    mSelectionStarter.Clear();
                    oldNodeAdv.IsSelected = false;
                    projectTree.SelectedNode = traceNodeAdv;
                    projectTree.SelectedNode.IsSelected = true;
                }

                projectTree.Invalidate();
            }
        }

        /// <summary>
        /// Flags can be combined, so one call may both rebuild the tree and repaint the icons.
        /// MeshListUpdated recreates the nodes from Project, which also repaints; SelectionChanged
        /// and NewScanAligned only repaint the icon columns.
        /// </summary>
        private void AppEventHandler_ProjectUpdate(AppEventHandler.ProjectEventFlags flag)
        {
            if (flag.HasFlag(AppEventHandler.ProjectEventFlags.MeshListUpdated))
            {
                updateTree();
            }

            if (flag.HasFlag(AppEventHandler.ProjectEventFlags.SelectionChanged) ||
                flag.HasFlag(AppEventHandler.ProjectEventFlags.NewScanAligned))
            {
                updateTreeNodeStatus();
            }
        }

        /// <summary>
        /// Looks the frame up by the node's text, so every node text must name a frame in Project;
        /// updateTree keeps this true by building nodes from Project's frame names.
        /// </summary>
        private void NodeDeletedIcon_ValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            Node node = mTreeModel.FindNode(projectTree.GetPath(e.Node));
            string nodeString = node.Text;
            ScanFrame symbolicFrame = Project.getFrame(nodeString);

            if (symbolicFrame.isDeleted)
                e.Value = Properties.Resources.outline_removed;
            else
                e.Value = Properties.Resources.outline_empty;
        }

        /// <summary>
        /// Shows the bookmark outline for frames with isCacheMark, which buttonSetBookmark_Click
        /// sets and loadProject restores when a cache folder holds both cache files.
        /// </summary>
        private void NodeCacheMarkIcon_ValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            Node node = mTreeModel.FindNode(projectTree.GetPath(e.Node));
            string nodeString = node.Text;
            ScanFrame symbolicFrame = Project.getFrame(nodeString);

            if (symbolicFrame.isCacheMark)
                e.Value = Properties.Resources.outline_bookmark;
            else
                e.Value = Properties.Resources.outline_empty;
        }

        #endregion

        #region Tree Handling

        /// <summary>
        /// Discards every node and recreates one per Project frame in Project's order, checking
        /// those already loaded. The first node is selected while events are suppressed, so
        /// Project's own selection flags are not changed here. Callers that change the frame list,
        /// loading and permanent deletion, use this instead of editing nodes one by one.
        /// </summary>
        public void updateTree()
        {
            ignoreTreeEvent = true;

            mTreeModel.Nodes.Clear();

            List<ScanFrame> list = Project.getFrames(Project.SelectionFlags.None);
            foreach (ScanFrame itr in list)
            {
                Node new_node = new Node(itr.frameName);
                mTreeModel.Nodes.Add(new_node);

                if (itr.isLoaded)
                    new_node.IsChecked = true;
            }

            if(projectTree.Root != null && projectTree.Root.Children.Count != 0)
            {
                projectTree.SelectedNode = projectTree.Root.Children[0];
            }

            updateTreeNodeStatus();

            ignoreTreeEvent = false;
        }

        /// <summary>
        /// Repainting the tree makes the virtual icon columns ask NodeDeletedIcon_ValueNeeded and
        /// NodeCacheMarkIcon_ValueNeeded again; callers use it after changing isDeleted or
        /// isCacheMark, which no node property holds.
        /// </summary>
        private void updateTreeNodeStatus()
        {
            ignoreTreeEvent = true;

            foreach(TreeNodeAdv nodeAdv in projectTree.AllNodes)
            {
                Node node = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                string nodeString = node.Text;
            }

            projectTree.Invalidate();

            ignoreTreeEvent = false;
        }

        /// <summary>
        /// Turns a check-box change into a load or an unload. Both the check box and the Space key
        /// arrive after IsChecked has changed, so node.IsChecked already holds the wanted state.
        /// With several nodes selected the change spreads to all of them; with one or none, the
        /// clicked node becomes the only selection. Loading adds frames to the current preview,
        /// while unloading goes through rebuildController.
        /// </summary>
        private void NodeCheckBox_CheckStateChanged(object sender, TreePathEventArgs e)
        {
            // Playback ends first, so the play thread no longer changes the tree and the
            // controller while this loads or unloads.
            stopPlay();

            if (!mEverStarted)
                mEverStarted = true;

            Node node = mTreeModel.FindNode(e.Path);
            // Retrieve ScanFrame from inner db
            ScanFrame symbolicFrame = Project.getFrame(node.Text);
            string nodeName = node.Text;
            bool toLoad = node.IsChecked;
            // Set before the deleted-frame prompt. If the user cancels, node.IsChecked and
            // isLoaded are both reverted here.
            symbolicFrame.isLoaded = toLoad;


            // Inform when there are deleted frames
            if(projectTree.SelectedNodes.Count >= 1)
            {
                // Only loading warns: the prompt appears when the clicked frame or any selected
                // frame is marked deleted, and Cancel undoes the check and the isLoaded flag.
                if (toLoad)
                {
                    bool found = false;

                    ScanFrame s = Project.getFrame(node.Text);
                    if(s.isDeleted)
                    {
                        found = true;
                    }
                    else
                    {
                        foreach (TreeNodeAdv nodeAdv in projectTree.SelectedNodes)
                        {
                            Node itrNode = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                            s = Project.getFrame(itrNode.Text);

                            if (s.isDeleted)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if(found)
                    {
                        DialogResult result = MessageBox.Show("Some frames are marked as deleted. Still want to load them?", "Found deleted frame", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                        if (result == DialogResult.Cancel)
                        {
                            node.IsChecked = false;
                            symbolicFrame.isLoaded = false;
                            return;
                        }
                    }
                }
            }


            ignoreTreeEvent = true;

            // Get the selected frames
            List<ScanFrame> newFrames = new List<ScanFrame>();

            // Example: with B, C and D selected, C already checked, and B just checked, newFrames
            // gets B and D. B passes through itrNode == node because its box is already ticked, C
            // is skipped, and D is added.
            if (projectTree.SelectedNodes.Count > 1)
            {
                foreach (TreeNodeAdv itrNodeAdv in projectTree.SelectedNodes)
                {
                    Node itrNode = mTreeModel.FindNode(projectTree.GetPath(itrNodeAdv));
                    // Retrieve ScanFrame from inner db
                    ScanFrame itrFrame = Project.getFrame(itrNode.Text);

                    // Nodes that were already checked before this click, and deleted frames, are
                    // not added again. Adding them twice would put duplicate meshes into the controller.
                    if (toLoad && (itrNode == node || !itrNode.IsChecked) && !itrFrame.isDeleted)
                        newFrames.Add(itrFrame);

                    // Every selected node takes the clicked state, deleted ones included, though
                    // deleted frames never reach newFrames.
                    itrNode.IsChecked = toLoad;
                    itrFrame.isLoaded = toLoad;
                }
            }
            else
            {
                // Single selection: the clicked node replaces any selection, and its frame is
                // added whether or not it is marked deleted.
                projectTree.ClearSelection();
                ScanFrame frame = Project.getFrame(nodeName);
                newFrames.Add(frame);
                node.IsChecked = toLoad;
                frame.isLoaded = toLoad;

                // Loaded automatically check the node
                TreeNodeAdv nodeAdv = projectTree.FindNode(e.Path);
                nodeAdv.IsSelected = true;
            }


            // Add the selected frame to the renderer controller  
            if (toLoad)
            {
                // Up to two frames are added on the UI thread without a dialog; larger batches run
                // under ProgressDialog.
                if (newFrames.Count <= 2)
                {
                    mController.AddToController(newFrames, false);
                }
                else
                {
                    ProgressDialog.Show("Loading selected frames", "Building Frames...", delegate () {
                        mController.AddToController(newFrames, false);
                    });
                }
            }
            else
            {
                // Unloading rebuilds from the clicked node: findLastCacheMark looks above it for a
                // bookmark, and only frames still checked and loaded are replayed after it.
                rebuildController(projectTree.FindNode(e.Path));
            }

            ignoreTreeEvent = false;
            projectTree.Invalidate();
            mD3DControl.Repaint();
            // The MeshLoaded event is raised only after the tree and preview are up to date.
            AppEventHandler.CallProjectUpdate(AppEventHandler.ProjectEventFlags.MeshLoaded);
        }

        /// <summary>
        /// Mirrors a user selection into Project for every node. For a single selected frame that
        /// is loaded and not deleted, it then tells the controller which mesh is latest. The
        /// bookmark button switches between set and remove according to SelectedNode. Code that
        /// changes the selection itself raises ignoreTreeEvent, so none of this runs for it.
        /// </summary>
        private void projectTree_SelectionChanged(object sender, EventArgs e)
        {
            if (ignoreTreeEvent)
                return;

            // A selection the user changes ends playback first, as Step Back does.
            stopPlay();

            // ToList takes a snapshot of the node sequence before the walk.
            IEnumerable<TreeNodeAdv> all = projectTree.AllNodes.ToList();
            foreach(TreeNodeAdv node in all)
            {
                Node treenode = mTreeModel.FindNode(projectTree.GetPath(node));
                string nodeName = treenode.Text;
                Project.selectFrame(nodeName, node.IsSelected);
            }

            // If currently no selection, then just return
            if (((TreeViewAdv)sender).SelectedNode == null)
                return;

            // Only take the last one in case of multiple selection
            if (((TreeViewAdv)sender).SelectedNodes.Count == 1)
            {
                // A single selection ends any keyboard range, so the next Shift+arrow starts a new
                // range from this node.
                mSelectionDirection = KeyboardSelectionDir.None;
                mSelectionStarter.Clear();

                Node node = mTreeModel.FindNode(projectTree.GetPath(((TreeViewAdv)sender).SelectedNode));
                ScanFrame frame = Project.getFrame(node.Text);

                if (frame.isLoaded && !frame.isDeleted)
                    mController.UpdateLatestMesh(frame);
            }

            // Modify bookmark button title text
            Node imageNode = mTreeModel.FindNode(projectTree.GetPath(((TreeViewAdv)sender).SelectedNode));
            ScanFrame imageFrame = Project.getFrame(imageNode.Text);
            if (imageFrame.isCacheMark)
            {
                buttonSetBookmark.Image = Properties.Resources.outline_remove_bookmark;
                buttonSetBookmark.Text = " Remove\r\nBookmark";
            }
            else
            {
                buttonSetBookmark.Image = Properties.Resources.outline_add_bookmark;
                buttonSetBookmark.Text = " Set\r\nBookmark";
            }

            // Event change handler
            AppEventHandler.CallProjectUpdate(AppEventHandler.ProjectEventFlags.SelectionChanged);
        }

        /// <summary>
        /// A left click during playback only clears the run flag; PlayThread sees it after its
        /// current step, leaves its loop and posts stopPlay, which restores the Play button and the
        /// controls.
        /// </summary>
        private void projectTree_MouseUp(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                if(mIsPlayRunning)
                    mIsPlayRunning = false;
            }
        }
        #endregion

        #region UI DLG

        private void Main_Resize(object sender, EventArgs e)
        {
            sAppCenter = new Point(Location.X + (Size.Width / 2), Location.Y + (Size.Height / 2));
        }

        private void Main_Move(object sender, EventArgs e)
        {
            sAppCenter = new Point(Location.X + (Size.Width / 2), Location.Y + (Size.Height / 2));
        }

        #endregion

        #region Backend Utils

        /// <summary>
        /// Leaves an empty folder at path whether or not it existed before: the contents are
        /// deleted, then the folder itself, and then it is recreated. Both save-as overloads call
        /// it on the destination before copying, which is why saveAsProject refuses a destination
        /// that holds the project.
        /// </summary>
        private void ClearDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                var dir = new DirectoryInfo(path);

                foreach (DirectoryInfo subDirs in dir.GetDirectories())
                    subDirs.Delete(true);

                foreach (FileInfo files in dir.GetFiles())
                    files.Delete();

                dir.Delete(true);
            }

            Directory.CreateDirectory(path);
        }

        // directory loader function (considering subfolders)
        private bool CopyDirectory(string srcPath, string dstPath) {
            // Mirrors the folder tree first, then copies every file with overwrite. Each
            // destination path is formed by replacing the srcPath text with dstPath: for source
            // C:\a and destination D:\b, C:\a\x\f.dat becomes D:\b\x\f.dat. Any exception stops
            // the copy, shows a failure message and returns false, leaving whatever was already
            // copied.
            try {
                if (!Directory.Exists(dstPath))
                    Directory.CreateDirectory(dstPath);

                foreach (string subdirPath in Directory.GetDirectories(srcPath, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(subdirPath.Replace(srcPath, dstPath));

                foreach (string filePath in Directory.GetFiles(srcPath, "*.*", SearchOption.AllDirectories))
                    File.Copy(filePath, filePath.Replace(srcPath, dstPath), true);
            } catch(Exception) {
                MessageBox.Show("Failed to save the project", "Save failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the frame_ subfolders ordered by the number after the first underscore, compared
        /// as integers: frame_10, frame_2, frame_1 come back as frame_1, frame_2, frame_10. A
        /// second part that is not an integer makes int.Parse throw, and a missing folder makes
        /// GetDirectories throw; loadProject catches both.
        /// </summary>
        private List<DirectoryInfo> GetTempAlignmentData(String path)
        {
            var dir = new DirectoryInfo(path);
            DirectoryInfo[] dirs = dir.GetDirectories();

            List<DirectoryInfo> list = dirs
                .Where(s => s.Name.StartsWith("frame_"))
                .Select(s => new { Str = s, Split = s.Name.Split('_') })
                .OrderBy(x => int.Parse(x.Split[1]))
                .ThenBy(x => x.Split[0])
                .Select(x => x.Str)
                .ToList();

            return list;
        }


        #endregion

        #region Button Handling

        // Toggle Button enable property in UI while the Playback button is pressed
        public void enableUIForPlay(bool enable)
        {
            // Play and Step Back are not in this list, so both stay usable during playback, and
            // both stop it.
            if (mOpenAsDialog)
            {
                toolStripMenuItemExportToFlexscan3D.Enabled = enable;
                toolStripMenuItemSaveSubframesToFlexscan3D.Enabled = enable;
            }

            toolStripMenuItemExportAsPointCloud.Enabled = enable;
            toolStripMenuItemSaveAs.Enabled = enable;

            buttonProjectManager.Enabled = enable;
            buttonLoadBookmark.Enabled = enable;
            buttonMarkDeleted.Enabled = enable;
            buttonSave.Enabled = enable;
            buttonScrollAdd.Enabled = enable;
            buttonLoadAll.Enabled = enable;
            buttonUnloadAll.Enabled = enable;
            buttonSetBookmark.Enabled = enable;
            buttonUndoDeleteMark.Enabled = enable;

            comboBoxPreviewDetail.Enabled = enable;
        }

        /// <summary>
        /// Acts as a toggle: a click while the menu is open hides it. Otherwise the menu opens
        /// under the button in screen coordinates: a button whose top-left is at screen (58, 1) and
        /// which is 70 high opens it at (58, 71).
        /// </summary>
        private void buttonProjectManager_Click(object sender, EventArgs e)
        {
            if (contextMenuStripProjectHandler.Visible)
            {
                contextMenuStripProjectHandler.Hide();
                return;
            }

            Point ptLowerLeft = ((Button)sender).PointToScreen(Point.Empty);
            ptLowerLeft.Y += ((Button)sender).Size.Height;
            contextMenuStripProjectHandler.Show(ptLowerLeft);
        }

        // Set deleted mark to be true on project tree
        private void buttonMarkDeleted_Click(object sender, EventArgs e)
        {
            // Also reached from the Delete key with null arguments, which are not read.
            if (mIsPlayRunning)
                return;
            
            // A bookmark's cache holds every undeleted frame from the first node up to its own
            // node (see buttonSetBookmark_Click), so marking a frame deleted affects every
            // bookmark at or after the first selected node.
            List<ScanFrame> cachesToDelete = findOnwardCacheMarksOfSelectedNodes();

            if(cachesToDelete.Count != 0)
            {
                DialogResult result = MessageBox.Show("Bookmarks after this node will be deleted. Continue?", "Delete Bookmarks", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                    return;

                foreach (ScanFrame itr in cachesToDelete)
                    itr.removeCache();
            }

            mIsDirty = true;

            bool needRebuild = false;
            foreach (TreeNodeAdv nodeAdv in projectTree.SelectedNodes)
            {
                Node node = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                ScanFrame frame = Project.getFrame(node.Text);

                // Deleted frames keep isLoaded set; the rebuild below asks Project only for frames
                // that are Loaded and NoDeleted.
                node.IsChecked = false;
                frame.isDeleted = true;

                if (frame.isLoaded)
                    needRebuild = true;
            }

            // A rebuild is needed only when a deleted frame was in the preview; it reinitializes
            // the controller and adds back all loaded undeleted frames, without using bookmarks.
            if (needRebuild)
            {
                List<ScanFrame> list = Project.getFrames(Project.SelectionFlags.Loaded | Project.SelectionFlags.NoDeleted);

                // Repaint stays blocked until the delegate has re-added the frames.
                mD3DControl.SetBlockRepaint(true);

                ProgressDialog.Show("Rebuilding", "Rebuilding Frames...", delegate () {
                    mController.ReinitController();
                    mController.ClearRenderMesh();

                    mController.AddToController(list, false);

                    mD3DControl.SetBlockRepaint(false);
                    updateTreeNodeStatus();
                });
            }
            else
                updateTreeNodeStatus();
        }

        // Unset deleted mark to be false on project tree nodes marked to delete
        private void buttonUnmarkDeleted_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            mIsDirty = true;

            // Clears only the deleted mark: the check box stays off and the preview is not
            // changed, so an undeleted frame has to be loaded again.
            foreach(TreeNodeAdv nodeAdv in projectTree.SelectedNodes)
            {
                Node node = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                ScanFrame frame = Project.getFrame(node.Text);

                frame.isDeleted = false;
            }

            updateTreeNodeStatus();
        }

        // Set frames in range of starting frame to a selected frame as a cache point to speed up rendering time afterwards 
        private void buttonSetBookmark_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            if(projectTree.SelectedNodes.Count == 1)
            {
                Node node = mTreeModel.FindNode(projectTree.GetPath(projectTree.SelectedNodes[0]));

                ScanFrame frame = Project.getFrame(node.Text);

                // Toggles: a frame that already has a bookmark loses it through removeCache, and
                // the button switches back to the set state.
                if (frame.isCacheMark)
                {
                    frame.removeCache();
                    MessageBox.Show("Deleted a Bookmark", "Bookmark deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    buttonSetBookmark.Image = Properties.Resources.outline_add_bookmark;
                    buttonSetBookmark.Text = " Set\r\nBookmark";
                }
                else
                {
                    frame.isCacheMark = true;
                    // The folder is named after the node text, which loadProject later maps back
                    // to a frame with Project.getFrame; a frame named frame_7 in project folder P
                    // is stored as P\cache\frame_7\data_cache.
                    string cachePath = mCurrentPath + "\\cache\\" + node.Text + "\\";
                    frame.cacheMarkName = cachePath + "data_cache";

                    if (!Directory.Exists(cachePath))
                        Directory.CreateDirectory(cachePath);


                    // Collects every undeleted frame from the first node through the selected one,
                    // loaded or not; the break comes after the add, so the selected node itself is
                    // included.
                    List<ScanFrame> list = new List<ScanFrame>();
                    foreach (TreeNodeAdv nodeAdv in projectTree.AllNodes)
                    {
                        Node node2 = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                        ScanFrame frame2 = Project.getFrame(node2.Text);

                        if (!frame2.isDeleted)
                        {
                            list.Add(frame2);
                        }

                        if (nodeAdv == projectTree.SelectedNodes[0])
                            break;
                    }

                    // The cache is written through mCacheController rather than the preview
                    // controller. loadProject later treats a cache folder as a bookmark only when
                    // data_cache and data_cache_render both exist in it.
                    ProgressDialog.Show("Saving Bookmark", "Saving Bookmark...", delegate () {
                        mCacheController.SaveCache(list, frame.cacheMarkName);
                    });

                    buttonSetBookmark.Image = Properties.Resources.outline_remove_bookmark;
                    buttonSetBookmark.Text = " Remove\r\nBookmark";
                }
            }
            else if(projectTree.SelectedNodes.Count > 1)
            {
                MessageBox.Show("Please select only one frame to set as a Bookmark", "Select only one frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Select a frame to set as a Bookmark", "Select a frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Runs for every outcome, including the message-box cases, so the bookmark icon column
            // is repainted.
            updateTreeNodeStatus();
        }

        // Load a cache point to speed up rendering time
        private void buttonLoadBookmark_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            if (projectTree.SelectedNodes.Count == 1)
            {
                Node node = mTreeModel.FindNode(projectTree.GetPath(projectTree.SelectedNodes[0]));
                ScanFrame frame = Project.getFrame(node.Text);
                // A usable bookmark replaces the preview with its cache and makes the tree match
                // it: every undeleted node up to the bookmark is checked and selected, every later
                // node unloaded.
                if (frame.isCacheMark && frame.cacheMarkName != "")
                {
                    ProgressDialog.Show("Loading Bookmark", "Loading Bookmark...", delegate () {
                        loadCacheMark(frame, projectTree.SelectedNodes[0], true);
                        mD3DControl.SetBlockRepaint(false);
                    });
                }
                else
                {
                    // A mark without a file name is cleared here, so the icon and later searches
                    // stop treating it as a bookmark.
                    frame.isCacheMark = false;
                    frame.cacheMarkName = "";
                    MessageBox.Show("This frame does not have a Bookmark", "No Bookmark", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (projectTree.SelectedNodes.Count > 1)
            {
                MessageBox.Show("Please select only one frame to load a cache", "Select only one frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Select a frame to load a cache", "Select a frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            updateTreeNodeStatus();
        }

        // Scroll up the number of frames to the amount mentioned which follows. If the number is 1, just load the next node
        private void buttonScrollForwardOne_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            if(projectTree.SelectedNodes.Count < 1)
            {
                MessageBox.Show("Please select a starting frame", "Select a frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The same up-down value drives Step Forward and Step Back; its designer minimum is 1,
            // so step is never below 1.
            int step = decimal.ToInt32(numericScrollBackSteps.Value);

            // if step is not one, show building
            if (step == 1)
            {
                // With a step of 1, the selected node is loaded if it is not loaded yet; otherwise
                // the next undeleted node is. No progress dialog is shown for this case.
                if (loadCurrentlySelectedTreeNode() == false)
                    loadNextTreeNodes(1);

                updateTreeNodeStatus();
                return;
            }

            mD3DControl.SetBlockRepaint(true);

            // Example for step 5: if the selected node was unloaded, it is loaded together with
            // the 4 undeleted nodes after it, and that call keeps the selection so the chain
            // continues from it; otherwise the 5 undeleted nodes after it are loaded.
            ProgressDialog.Show("Building", "Building Frames...", delegate () {
                if (loadCurrentlySelectedTreeNode() == true)
                    loadNextTreeNodes(step - 1, false);
                else
                    loadNextTreeNodes(step);

                mD3DControl.SetBlockRepaint(false);

                updateTreeNodeStatus();
            });
        }

        /// <summary>
        /// Does nothing unless the run flag is set or a thread object remains, so handlers call it
        /// unconditionally before changing the tree or the controller. It restores the Play button
        /// and the controls, clears the flag so PlayThread leaves its loop, and then blocks on Join
        /// until the thread has returned.
        /// </summary>
        private void stopPlay()
        {
            if (mIsPlayRunning || mPlayThread != null)
            {
                buttonPlay.Image = Properties.Resources.outline_play;
                buttonPlay.Text = "Play";
                enableUIForPlay(true);

                mIsPlayRunning = false;
                if(mPlayThread != null)
                {
                    mPlayThread.Join();
                    mPlayThread = null;
                }
            }
        }

        // Play button   
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            // Require frames to start
            if (projectTree.Root.Children.Count == 0)
            {
                MessageBox.Show("Need frames to start", "No frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A second click while running, or while a finished thread has not been joined yet,
            // acts as Pause.
            if (mIsPlayRunning || mPlayThread != null)
            {
                stopPlay();
                return;
            }

            // The starting node is the current selection, or the first node on the very first
            // start, and it is loaded first when it is neither loaded nor deleted. When nothing is
            // selected after the first start, no node is loaded and the thread ends on its first
            // step, because loadNextTreeNodes returns false without a selection.
            if(projectTree.SelectedNode != null || !mEverStarted)
            {
                TreeNodeAdv selected = null;
                if (projectTree.SelectedNode != null)
                {
                    selected = projectTree.SelectedNode;
                }
                else if(!mEverStarted)
                {
                    selected = projectTree.Root.Children[0];
                }

                if (selected == null)
                    return;

                // Load first node if users try to start playback at first time
                mEverStarted = true;
                Node treenode = mTreeModel.FindNode(projectTree.GetPath(selected));
                ScanFrame frame = Project.getFrame(treenode.Text);
                if (!frame.isLoaded && !frame.isDeleted)
                {

                    List<ScanFrame> newFrames = new List<ScanFrame>();
                    newFrames.Add(frame);
                    selected.IsSelected = true;
                    frame.isLoaded = true;
                    treenode.IsChecked = true;
                    mController.AddToController(newFrames, false);
                }
            }


            buttonPlay.Image = Properties.Resources.outline_pause;
            buttonPlay.Text = "Pause";

            // The flag is set before the thread starts, so the thread's first loop test already
            // sees it.
            mIsPlayRunning = true;
            enableUIForPlay(false);
            mPlayThread = new Thread(new ThreadStart(PlayThread));
            mPlayThread.Start();
        }

        /// <summary>
        /// Runs on a worker thread: it renders, waits 50 ms, then loads one more frame without
        /// clearing the selection or scrolling, so the selection grows along the played range. At
        /// 50 ms per step it advances at most about 20 frames a second, less the render and load
        /// time. The loop ends when the last node is reached or the flag is cleared from the UI
        /// thread.
        /// </summary>
        private void PlayThread()
        {
            while (mIsPlayRunning)
            {
                mD3DControl.ForceRender();

                Thread.Sleep(50);

                bool res = loadNextTreeNodes(1, true, false);
                if (res == false)
                {
                    mIsPlayRunning = false;
                }
            }

            // BeginInvoke rather than a direct call: stopPlay joins this very thread, which it
            // cannot do from inside it, and it also touches controls that belong to the UI thread.
            BeginInvoke((MethodInvoker)(() => {
                stopPlay();
            }));
        }

        /// <summary>
        /// Walks upward from the node at the end of SelectedNodes, unloading that node first and
        /// then further undeleted nodes until the step count is reached; deleted frames on the way
        /// are passed without being counted. The node where the walk stops becomes the new
        /// selection and the preview is rebuilt from it, unless the walk ran out of nodes first.
        /// </summary>
        private void buttonScrollBack_Click(object sender, EventArgs e)
        {
            if (projectTree.SelectedNodes.Count == 0)
            {
                MessageBox.Show("Please select a frame", "Select a frame", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Events are suppressed before playback stops and the selection is cleared, so neither
            // the clearing nor the reselection below runs projectTree_SelectionChanged.
            ignoreTreeEvent = true;
            stopPlay();


            int steps = decimal.ToInt32(numericScrollBackSteps.Value);
            TreeNodeAdv firstGoingNodeAdv = projectTree.SelectedNodes[projectTree.SelectedNodes.Count - 1];

            projectTree.ClearSelection();
            int scrolledTimes = 0;
            for (; firstGoingNodeAdv.PreviousNode != null && scrolledTimes < steps; firstGoingNodeAdv = firstGoingNodeAdv.PreviousNode)
            {
                TreeNodeAdv nodeAdvfirst = firstGoingNodeAdv;
                nodeAdvfirst.IsSelected = false;

                // Unload the frame unless it is marked as deleted
                Node node = mTreeModel.FindNode(projectTree.GetPath(nodeAdvfirst));
                ScanFrame frame = Project.getFrame(node.Text);
                if(frame != null && !frame.isDeleted)
                {
                    frame.isLoaded = false;
                    node.IsChecked = false;

                    scrolledTimes++;
                }
            }

            if (firstGoingNodeAdv != null)
            {
                // Fewer undeleted frames than requested lay above the start, so the walk reached
                // the first node: that node is unloaded too and the preview is emptied outright.
                // Example: from node 3 with steps 5, nodes 3 and 2 are unloaded, the walk stops on
                // node 1, and node 1 is then unloaded as well.
                if (scrolledTimes < steps)
                {
                    loadTreeNodeAdv(firstGoingNodeAdv, false);


                    mController.ReinitController();
                    mController.ClearRenderMesh();

                    ignoreTreeEvent = false;
                    return;
                }
                else
                {
                    // Enough frames were unloaded: the node where the walk stopped, which it did
                    // not unload, is selected, checked and marked loaded, and the preview is
                    // rebuilt from it. From node 10 with steps 5, nodes 10 to 6 are unloaded and
                    // node 5 becomes the selection.
                    loadTreeNodeAdv(firstGoingNodeAdv, true);

                    projectTree.ScrollTo(firstGoingNodeAdv);
                }
            }
            rebuildController(firstGoingNodeAdv);

            ignoreTreeEvent = false;
        }

        /// <summary>
        /// Saving means permanently removing the frames marked deleted; with no project open
        /// nothing happens.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (mCurrentPath != "")
            {
                // deleteFramesMarkedAsDeleted returns false only when the user cancels, so the dirty
                // flag stays set in that case.
                mIsDirty = !deleteFramesMarkedAsDeleted();
            }
        }
        #endregion

        #region Export / Import / Save / Load

        /// <summary>
        /// Returns false only when the user cancels; with no deleted frames it shows an information
        /// box and returns true. Frames without a dirInfo are not passed to RemoveFrame.
        /// </summary>
        private bool deleteFramesMarkedAsDeleted()
        {
            List<ScanFrame> deletedFrames = Project.getFrames(Project.SelectionFlags.Deleted);
            if (deletedFrames.Count > 0)
            {
                DialogResult result = MessageBox.Show(deletedFrames.Count + " frames will be permanently deleted. Continue?", "Continue?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                    return false;

                foreach (ScanFrame itr in deletedFrames)
                {
                    if (itr.dirInfo != null)
                    {
                        Project.RemoveFrame(itr);
                    }
                }
                // The node list is recreated from Project, so the removed frames leave the tree.
                updateTree();

                // After the removal the tree is rebuilt, so the preview is rebuilt from its first
                // node, or without a starting node when the tree is empty.
                rebuildController(projectTree.Root.Children.Count != 0 ? projectTree.Root.Children[0] : null);
            }
            else
            {
                MessageBox.Show("There are no frames to delete", "No frames to delete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return true;
        }

        /// <summary>
        /// Copies the open project folder to newPath after emptying newPath; copy failures are
        /// reported by CopyDirectory's own message box.
        /// </summary>
        private bool saveAsProject(string newPath)
        {
            if (mCurrentPath != "")
            {
                // Both paths are made absolute and end in exactly one separator, so the prefix
                // test compares whole folder names. Source C:\data\proj\ starts with destination
                // C:\data\ and is refused, since ClearDirectory would delete the project. Source
                // C:\data\proj2\ does not start with C:\data\proj\, which a test without the
                // separator would wrongly match. Case is ignored.
                string srcFull = Path.GetFullPath(mCurrentPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string dstFull = Path.GetFullPath(newPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (srcFull.StartsWith(dstFull, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("The project cannot be saved into its own folder or a folder that contains it", "Save failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                ClearDirectory(newPath);

                bool res = CopyDirectory(mCurrentPath, newPath);
            }

            return true;
        }

        /// <summary>
        /// Copies only the given frames' folders into newPath, each under its own folder name.
        /// newPath is joined by plain concatenation, so it must end with a separator, as the
        /// subframes export passes it.
        /// </summary>
        private bool saveAsProject(List<ScanFrame> exportList, string newPath)
        {
            if (mCurrentPath != "" && newPath != "")
            {
                ClearDirectory(newPath);

                foreach (ScanFrame itr in exportList)
                    CopyDirectory(itr.dirInfo.FullName, newPath + itr.dirInfo.Name);
            }

            return true;
        }

        private bool loadProject(string path)
        {
            try
            {
                // Read first, so a folder without frame_ subfolders is rejected before the current
                // project is cleared.
                var frameStrings = GetTempAlignmentData(path);

                if (frameStrings.Count == 0)
                {
                    MessageBox.Show("This path is not a frame sequence project", "Not a project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                Project.clearFrames();
                foreach (var itr in frameStrings)
                    Project.AddFrame(itr);

                // additional cache frames timestamps
                {
                    DirectoryInfo cacheDir = new DirectoryInfo(path + "\\cache");
                    if (cacheDir.Exists)
                    {
                        DirectoryInfo[] dirs = cacheDir.GetDirectories();

                        if (dirs.Length != 0)
                        {
                            // Cache folders use the same frame_N names as frames, so itr.Name
                            // finds the frame that owns each bookmark.
                            List<DirectoryInfo> cacheDirs = dirs
                                .Where(s => s.Name.StartsWith("frame_"))
                                .Select(s => new { Str = s, Split = s.Name.Split('_') })
                                .OrderBy(x => int.Parse(x.Split[1]))
                                .ThenBy(x => x.Split[0])
                                .Select(x => x.Str)
                                .ToList();

                            foreach (DirectoryInfo itr in cacheDirs)
                            {
                                FileInfo cacheFile = new FileInfo(itr.FullName + "\\data_cache");
                                FileInfo renderCacheFile = new FileInfo(itr.FullName + "\\data_cache_render");

                                // Both files must exist for a bookmark to be restored;
                                // cacheMarkName gets the data_cache path, the same form
                                // buttonSetBookmark_Click stores.
                                if (cacheFile.Exists && renderCacheFile.Exists)
                                {
                                    ScanFrame cacheFrame = Project.getFrame(itr.Name);
                                    cacheFrame.cacheMarkName = cacheFile.FullName;
                                    cacheFrame.isCacheMark = true;
                                }
                            }
                        }
                    }
                }

                // additional cutplane info
                if (File.Exists(path + "\\frame_setup"))
                {
                    // frame_setup holds comma-separated numbers, three normal components then the
                    // distance: "0,0,1,5" gives normal (0, 0, 1) and distance 5. A field that does
                    // not parse becomes 0 through TryParse, and fewer than four fields throws on
                    // the index and ends in the catch below.
                    String s = File.ReadAllText(path + "\\frame_setup");
                    String[] strs = s.Split(',');

                    Single.TryParse(strs[0], out mCutplaneNormals[0]);
                    Single.TryParse(strs[1], out mCutplaneNormals[1]);
                    Single.TryParse(strs[2], out mCutplaneNormals[2]);
                    Single.TryParse(strs[3], out mCutplaneDistance);
                }

                // The tree is rebuilt before InitializeMain runs, and InitializeMain clears
                // mCurrentPath, which is why the path is stored last.
                updateTree();
                projectTree.Focus();

                InitializeMain();
                mCurrentPath = path;
            }
            catch (Exception)
            {
                MessageBox.Show("Exception occured while reading the project.", "Exception Occured", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a separate Registrator with a density chosen from the settings, applies the
        /// project's cutplane, and runs add, export and dispose inside one progress dialog.
        /// Export_DetailLevel 0, 1 and 2 give 0.125, 0.2 and 0.3, and any other value keeps 0.125;
        /// a preview export always uses 0.3.
        /// </summary>
        private bool exportProjectAsPointCloud(List<ScanFrame> frames, string path, bool isPreviewPCD = false)
        {
            Registrator exportController = new Registrator();

            double p2pDensity = 0.125;
            if (!isPreviewPCD)
            {
                if (Properties.Settings.Default.Export_DetailLevel == 0)
                    p2pDensity = 0.125;
                else if (Properties.Settings.Default.Export_DetailLevel == 1)
                    p2pDensity = 0.2;
                else if (Properties.Settings.Default.Export_DetailLevel == 2)
                    p2pDensity = 0.3;
            }
            else
                p2pDensity = 0.3;

            exportController.CreateController(true, p2pDensity);
            exportController.SetCutplane(mCutplaneNormals, mCutplaneDistance);

            String dlg = "Exporting Point Cloud...";
            if (isPreviewPCD)
                dlg = "Exporting Subframes...";

            ProgressDialog.Show("Exporting...", dlg, delegate ()
            {
                exportController.AddToController(frames, true);
                exportController.ExportPointCloud(path);
                exportController.DisposeController();

                MessageBox.Show("Export Finished", "Export Finished", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });

            return true;
        }
        #endregion

        #region Event Handling and Utils

        /// <summary>
        /// Returns true only when it actually added the selected frame to the controller; an
        /// already loaded frame, or no selection, gives false, which the step-forward code takes as
        /// the cue to load the next node instead.
        /// </summary>
        private bool loadCurrentlySelectedTreeNode()
        {
            if (projectTree.SelectedNode != null)
            {
                TreeNodeAdv firstGoingNodeAdv = null;

                if (projectTree.SelectedNode != null)
                {
                    firstGoingNodeAdv = projectTree.SelectedNode;
                }

                if (firstGoingNodeAdv == null)
                    return false;

                Node treenode = mTreeModel.FindNode(projectTree.GetPath(firstGoingNodeAdv));
                ScanFrame frame = Project.getFrame(treenode.Text);
                if (!frame.isLoaded)
                {
                    List<ScanFrame> newFrames = new List<ScanFrame>();
                    newFrames.Add(frame);
                    firstGoingNodeAdv.IsSelected = true;
                    frame.isLoaded = true;
                    treenode.IsChecked = true;
                    mController.AddToController(newFrames, false);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the next undeleted nodes after the node at the end of SelectedNodes, selecting and
        /// checking them, and adds the frames not yet loaded to the controller. It returns false
        /// when nothing is selected or no node follows, and PlayThread stops on that.
        /// clearSelection false keeps earlier nodes selected; scrollTo false skips scrolling the
        /// tree.
        /// </summary>
        private bool loadNextTreeNodes(int amount, bool clearSelection = true, bool scrollTo = true)
        {
            if (mEverStarted == false)
                mEverStarted = true;

            if (projectTree.SelectedNodes.Count == 0)
            {
                return false;
            }

            List<TreeNodeAdv> nodeList = new List<TreeNodeAdv>();

            TreeNodeAdv firstGoingNodeAdv = null;
            if (projectTree.SelectedNodes.Count > 0)
                firstGoingNodeAdv = projectTree.SelectedNodes[projectTree.SelectedNodes.Count - 1];

            // No node after the starting one: the false result ends playback in PlayThread.
            if (firstGoingNodeAdv.NextNode == null)
                return false;

            ignoreTreeEvent = true;

            if (clearSelection)
                projectTree.ClearSelection();

            // Jump to next node, unless it is null or frame is null

            TreeNodeAdv testNodeAdv = firstGoingNodeAdv;
            ScanFrame frame = null;
            int i = 0;
            // Collects up to amount undeleted nodes after the start, passing deleted ones without
            // counting them: with amount 3 and following nodes E (deleted), F, G, H, I, it
            // collects F, G and H.
            do
            {
                testNodeAdv = testNodeAdv.NextNode;
                if (testNodeAdv == null)
                    break;
                Node node = mTreeModel.FindNode(projectTree.GetPath(testNodeAdv));
                frame = Project.getFrame(node.Text);
                if (frame == null)
                    break;
                if (!frame.isDeleted) 
                {
                    i++;
                    nodeList.Add(testNodeAdv);
                }
            } while (frame != null && i < amount);

            // Load the frames after the starting frame
            List<ScanFrame> newFrames = new List<ScanFrame>();
            foreach (TreeNodeAdv nodeAdv in nodeList)
            {
                // Retrieve ScanFrame from inner db
                Node node = mTreeModel.FindNode(projectTree.GetPath(nodeAdv));
                frame = Project.getFrame(node.Text);
                nodeAdv.IsSelected = true;
                node.IsChecked = true;

                // Only frames not yet loaded go to the controller, but every collected node is
                // still selected and checked.
                if (!frame.isLoaded)
                    newFrames.Add(frame);

                frame.isLoaded = true;
            }

            if (nodeList.Count >= 1)
            {
                if (newFrames.Count > 0)
                {
                    mController.AddToController(newFrames, false);
                }
                else
                {
                    // Every collected frame was already loaded, so the controller is only told
                    // that the last collected frame is the latest mesh.
                    mController.UpdateLatestMesh(getScanFrame(nodeList[nodeList.Count - 1]));
                }

                if (scrollTo)
                {
                    // Scrolling is posted with BeginInvoke, so it runs once the current UI work is
                    // done; nodeList is captured by the lambda.
                    BeginInvoke((MethodInvoker)(() =>
                    {
                        projectTree.ScrollTo(nodeList[nodeList.Count - 1]);
                    }));
                }
            }
            ignoreTreeEvent = false;

            return true;
        }

        /// <summary>
        /// Looks only at nodes above startingNode, nearest first, and returns the first with a
        /// non-empty cache name; a bookmark on startingNode itself is not returned. For A, B
        /// (bookmark), C, D and start D it returns B; for start B it returns null unless A is a
        /// bookmark.
        /// </summary>
        private TreeNodeAdv findLastCacheMark(TreeNodeAdv startingNode)
        {
            if (startingNode == null)
                return null;

            for (TreeNodeAdv itr = startingNode; itr.PreviousNode != null; itr = itr.PreviousNode)
            {
                // Load the last cache on the node
                Node node = mTreeModel.FindNode(projectTree.GetPath(itr.PreviousNode));
                ScanFrame frame = Project.getFrame(node.Text);

                if (frame.isCacheMark && frame.cacheMarkName != "")
                {
                    return itr.PreviousNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts at the first entry of SelectedNodes and runs to the end of the list, that node
        /// included.
        /// </summary>
        private List<ScanFrame> findOnwardCacheMarksOfSelectedNodes()
        {
            List<ScanFrame> list = new List<ScanFrame>();

            if (projectTree.SelectedNodes.Count == 0)
                return list;

            for (TreeNodeAdv itr = projectTree.SelectedNodes[0]; itr != null; itr = itr.NextNode)
            {
                Node nodeItr = mTreeModel.FindNode(projectTree.GetPath(itr));
                ScanFrame frameItr = Project.getFrame(nodeItr.Text);

                if (frameItr.isCacheMark)
                {
                    // A mark without a file name is cleared on the way instead of being returned.
                    if (frameItr.cacheMarkName == "")
                        frameItr.isCacheMark = false;
                    else
                        list.Add(frameItr);
                }
            }

            return list;
        }

        /// <summary>
        /// Loads the bookmark's cache into the preview controller and returns true; a frame without
        /// a usable mark gives false with no change. With clearOnwardScans the tree is made to
        /// match the cache, while rebuildController passes false and re-adds the later frames
        /// itself.
        /// </summary>
        private bool loadCacheMark(ScanFrame frame, TreeNodeAdv targetNode, bool clearOnwardScans)
        {
            if (frame.isCacheMark && frame.cacheMarkName != "")
            {
                ignoreTreeEvent = true;

                mController.LoadCache(frame);

                if (clearOnwardScans)
                {
                    bool isAfterTarget = false;
                    foreach (TreeNodeAdv traceNodeAdv in projectTree.AllNodes)
                    {
                        Node traceNode = mTreeModel.FindNode(projectTree.GetPath(traceNodeAdv));
                        ScanFrame traceFrame = Project.getFrame(traceNode.Text);

                        // Nodes after the target are unloaded, deleted or not; up to and including
                        // the target only undeleted nodes are loaded and selected, and deleted
                        // ones are left as they were.
                        if (isAfterTarget)
                        {
                            traceNodeAdv.IsSelected = false;
                            traceNode.IsChecked = false;
                            traceFrame.isLoaded = false;
                        }
                        else
                        {
                            if (!traceFrame.isDeleted)
                            {
                                traceNodeAdv.IsSelected = true;
                                traceNode.IsChecked = true;
                                traceFrame.isLoaded = true;
                            }

                            if(traceNodeAdv == targetNode)
                            {
                                isAfterTarget = true;
                            }
                        }
                    }
                }

                ignoreTreeEvent = false;
                return true;
            }
            return false;
        }

        // Rebuild the render controller from the last cache point before the starting node and the loaded frames after it
        private void rebuildController(TreeNodeAdv startingNode)
        {
            // Example: for A, B (bookmark), C, D, E with C and E loaded and start D, the
            // controller is reinitialized, B's cache is loaded, then C and E are added; D joins
            // only when it is checked and loaded. Without an earlier bookmark the controller is
            // refilled with every loaded undeleted frame from Project.
            TreeNodeAdv lastCache = findLastCacheMark(startingNode);
            // Rebuild cache
            if (lastCache != null)
            {
                // Repaint is blocked here and released at the end of the progress delegate, after
                // the controller has been refilled.
                mD3DControl.SetBlockRepaint(true);

                Node lastCacheNode = mTreeModel.FindNode(projectTree.GetPath(lastCache));
                ScanFrame cacheFrame = Project.getFrame(lastCacheNode.Text);

                TreeNodeAdv itr = lastCache.NextNode;
                List<ScanFrame> afterCacheMarkFrames = new List<ScanFrame>();
                // Every loaded frame after the bookmark is replayed, including startingNode and
                // the frames after it.
                for (; itr != null; itr = itr.NextNode)
                {
                    Node node = mTreeModel.FindNode(projectTree.GetPath(itr));
                    ScanFrame frame = Project.getFrame(node.Text);
                    if (frame != null && !frame.isDeleted && node.IsChecked && frame.isLoaded)
                    {
                        afterCacheMarkFrames.Add(frame);
                    }
                }

                ProgressDialog.Show("Rebuilding", "Rebuilding Frames...", delegate () {
                    mController.ReinitController();
                    mController.ClearRenderMesh();

                    // false leaves the tree as it is, so the nodes after the bookmark keep their
                    // state, and their frames come back through the AddToController call that
                    // follows.
                    loadCacheMark(cacheFrame, lastCache, false);
                    mController.AddToController(afterCacheMarkFrames, false);

                    mD3DControl.SetBlockRepaint(false);
                });
            }
            else
            {
                // Rebuild for a case with no cache point
                List<ScanFrame> list = Project.getFrames(Project.SelectionFlags.Loaded | Project.SelectionFlags.NoDeleted);
                
                mD3DControl.SetBlockRepaint(true);

                ProgressDialog.Show("Rebuilding", "Rebuilding Frames...", delegate () {
                    mController.ReinitController();
                    mController.ClearRenderMesh();

                    mController.AddToController(list, false);

                    mD3DControl.SetBlockRepaint(false);
                });
            }
        }
        #endregion

        #region Context Menu Handling (Import / Export / Save)

        /// <summary>
        /// Exports the loaded undeleted frames to a .ply file chosen by the user, after
        /// ExportDialog returns OK; the dialog is built with false here and with true for the
        /// numbered export in the project folder.
        /// </summary>
        private void toolStripMenuItemExportAsPointCloud_Click(object sender, EventArgs e)
        {
            // Do not allow if there are no loaded
            if (mIsPlayRunning)
                return;

            int loadedCount = Project.nLoaded(Project.SelectionFlags.Loaded);
            if (loadedCount == 0)
            {
                MessageBox.Show("No loaded frames to export", "No loaded frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult resultPCD = new ExportDialog(false).ShowDialog();
            if (resultPCD == DialogResult.OK)
            {
                SaveFileDialog fileDLG = new SaveFileDialog();
                fileDLG.Filter = "ply|*.ply";

                DialogResult fileResult = fileDLG.ShowDialog();

                if (fileResult == DialogResult.OK && !String.IsNullOrWhiteSpace(fileDLG.FileName))
                {
                    List<ScanFrame> frames = Project.getFrames(Project.SelectionFlags.Loaded | Project.SelectionFlags.NoDeleted);

                    exportProjectAsPointCloud(frames, fileDLG.FileName);
                }
            }
        }

        /// <summary>
        /// Opens a project folder picked with BetterFolderBrowser; a blank selection is ignored,
        /// and the call is ignored during playback.
        /// </summary>
        private void toolStripMenuItemImport_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            using (BetterFolderBrowser folderDlg = new BetterFolderBrowser())
            {
                folderDlg.Title = "Import a Project";

                DialogResult result = folderDlg.ShowDialog();
                if (result == DialogResult.OK && !String.IsNullOrWhiteSpace(folderDlg.SelectedPath))
                {
                    loadProject(folderDlg.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Copies the whole project folder, including frames marked deleted that have not been
        /// removed by a save, to a folder the user picks.
        /// </summary>
        private void toolStripMenuItemSaveAs_Click(object sender, EventArgs e)
        {
            // Do not allow if there is no frame
            if (mIsPlayRunning)
                return;

            int allCount = Project.nFrames();
            if (allCount == 0)
            {
                MessageBox.Show("No frames to save", "No frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (BetterFolderBrowser folderDlg = new BetterFolderBrowser())
            {
                folderDlg.Title = "Save the Project As";

                DialogResult result = folderDlg.ShowDialog();
                if (result == DialogResult.OK && !String.IsNullOrWhiteSpace(folderDlg.SelectedPath))
                {
                    bool res = saveAsProject(folderDlg.SelectedPath);

                    if (res == true)
                        MessageBox.Show("Saved the project to " + folderDlg.SelectedPath, "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Writes into the project's exported folder under the first free number: with 1.3d3 and
        /// 2.3d3 present the file is 3.3d3. The folder is created on first use.
        /// </summary>
        private void toolStripMenuItemExportToFlexscan3D_Click(object sender, EventArgs e)
        {
            // Do not allow if there are no loaded
            if (mIsPlayRunning)
                return;

            int loadedCount = Project.nLoaded(Project.SelectionFlags.Loaded);
            if (loadedCount == 0)
            {
                MessageBox.Show("No loaded frames to export", "No loaded frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult resultPCD = new ExportDialog(true).ShowDialog();
            if (resultPCD == DialogResult.OK)
            {
                String exportPath = mCurrentPath + "\\exported\\";
                if (!Directory.Exists(exportPath))
                    Directory.CreateDirectory(exportPath);

                int fileCount = 1;
                while(File.Exists(exportPath + fileCount + ".3d3")) {
                    fileCount++;
                }

                List<ScanFrame> frames = Project.getFrames(Project.SelectionFlags.Loaded | Project.SelectionFlags.NoDeleted);
                exportProjectAsPointCloud(frames, exportPath + fileCount + ".3d3");
            }
        }

        /// <summary>
        /// Each run gets a new numbered folder under exported_frames, holding copies of the loaded
        /// undeleted frames' folders plus mesh.3d3, exported at the fixed preview density; with
        /// folders 1 and 2 present, the output goes to folder 3.
        /// </summary>
        private void toolStripMenuItemSaveSubframesToFlexscan3D_Click(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            int allCount = Project.nFrames();
            if (allCount == 0)
            {
                MessageBox.Show("No frames to save", "No frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int loadedCount = Project.nLoaded(Project.SelectionFlags.Loaded);
            if (loadedCount == 0)
            {
                MessageBox.Show("No loaded frames to export", "No loaded frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            String exportPath = mCurrentPath + "\\exported_frames\\";
            if (!Directory.Exists(exportPath))
                Directory.CreateDirectory(exportPath);

            int dirCount = 1;
            while (Directory.Exists(exportPath + dirCount + "\\")) {
                dirCount++;
            }

            List<ScanFrame> frames = Project.getFrames(Project.SelectionFlags.Loaded | Project.SelectionFlags.NoDeleted);

            // override the smoothing setting regardless of the user's choice
            Properties.Settings.Default.Export_Smoothing = 0;
            bool res = saveAsProject(frames, exportPath + dirCount + "\\");
            // &= keeps a failure from either step, so the message appears when either returned
            // false.
            res &= exportProjectAsPointCloud(frames, exportPath + dirCount + "\\mesh.3d3", true);

            if(!res)
            {
                MessageBox.Show("Failed to export frames and a preview point cloud", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        /// <summary>
        /// Marks every unloaded undeleted node loaded, checked and selected, then rebuilds from the
        /// first node; findLastCacheMark finds nothing above the first node, so the controller is
        /// refilled from every loaded undeleted frame.
        /// </summary>
        private void buttonLoadAll_Click(object sender, EventArgs e)
        {
            if (projectTree.AllNodes.Count() == 0)
            {
                MessageBox.Show("No frames to load", "No frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult result = MessageBox.Show("Load all frames?", "Load All", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Cancel)
                return;

            ignoreTreeEvent = true;
            foreach (TreeNodeAdv itr in projectTree.AllNodes)
            {
                // With NoDeleted in the flags, loadTreeNodeAdv skips deleted frames and also
                // frames already loaded, so only unloaded undeleted nodes change.
                loadTreeNodeAdv(itr, true, Project.SelectionFlags.NoLoaded | Project.SelectionFlags.NoDeleted);
            }

            rebuildController(projectTree.Root.Children[0]);
            ignoreTreeEvent = false;
        }

        /// <summary>
        /// Sets the selection, check state and isLoaded of one node to load, unless the flags
        /// filter the node out; it never calls the controller, so callers rebuild or reinitialize
        /// afterwards. Selected requires Project's selection flag; NoDeleted skips deleted frames
        /// and, because flagDeleted tests the same bit, also frames already loaded; Deleted keeps
        /// only deleted frames; Loaded keeps only loaded ones. The None default applies to every
        /// node.
        /// </summary>
        private void loadTreeNodeAdv(TreeNodeAdv adv, bool load, Project.SelectionFlags flags = Project.SelectionFlags.None)
        {
            // Compare flags
            bool flagSelected = (flags & Project.SelectionFlags.Selected) != Project.SelectionFlags.None;
            bool flagLoaded = (flags & Project.SelectionFlags.Loaded) != Project.SelectionFlags.None;          
            bool flagDeleted = (flags & Project.SelectionFlags.NoDeleted) != Project.SelectionFlags.None;
            bool flagOnlyDeleted = (flags & Project.SelectionFlags.Deleted) != Project.SelectionFlags.None;
            bool flagNoDeleted = (flags & Project.SelectionFlags.NoDeleted) != Project.SelectionFlags.None;

            // Retrieve ScanFrame from inner db
            Node node = mTreeModel.FindNode(projectTree.GetPath(adv));
            ScanFrame frame = Project.getFrame(node.Text);

            if (flagSelected && frame.isSelected == false)
                return;

            if (flagNoDeleted && frame.isDeleted == true)
                return;

            if (flagOnlyDeleted && frame.isDeleted == false)
                return;

            if (flagDeleted && frame.isLoaded == true)
                return;

            if (flagLoaded && frame.isLoaded == false)
                return;


            // Select and load the tree node
            adv.IsSelected = load;
            node.IsChecked = load;
            frame.isLoaded = load;
        }

        /// <summary>
        /// Lookup from a tree row to its frame that gives null for a null row or a row without a
        /// model node.
        /// </summary>
        private ScanFrame getScanFrame(TreeNodeAdv adv)
        {
            if (adv == null)
                return null;

            Node tempNode = mTreeModel.FindNode(projectTree.GetPath(adv));
            if (tempNode == null)
                return null;

            ScanFrame frame = Project.getFrame(tempNode.Text);
            return frame;
        }

        /// <summary>
        /// Unloads only frames that are loaded, then empties the preview; ignoreTreeEvent is
        /// lowered inside the progress delegate, after the controller has been reset.
        /// </summary>
        private void buttonUnloadAll_Click(object sender, EventArgs e)
        {
            if (projectTree.AllNodes.Count() == 0)
            {
                MessageBox.Show("No frames to unload", "No frames", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult result = MessageBox.Show("Unload all frames?", "Unload All", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Cancel)
                return;

            ignoreTreeEvent = true;
            foreach (TreeNodeAdv itr in projectTree.AllNodes)
            {
                loadTreeNodeAdv(itr, false, Project.SelectionFlags.Loaded);
            }

            ProgressDialog.Show("Reinitialize", "Reinitializing...", delegate () {
                mController.ReinitController();
                mController.ClearRenderMesh();

                ignoreTreeEvent = false;
            });
        }


        #endregion

        #region Settings

        private void checkBoxLockCamera_CheckedChanged(object sender, EventArgs e)
        {
            changeLockCameraButton(checkBoxLockCamera.Checked);
        }

        /// <summary>
        /// Keeps the image, check state, setting and controller in step for both callers: Main_Load
        /// with the saved setting, and the check box's own event. Setting Checked raises
        /// CheckedChanged, which reenters here with the same value, and the guard then ends the
        /// chain. A locked camera turns camera auto-update off.
        /// </summary>
        private void changeLockCameraButton(bool enable)
        {
            if (enable)
                checkBoxLockCamera.Image = Properties.Resources.outline_lock_camera;
            else
                checkBoxLockCamera.Image = Properties.Resources.outline_unlock_camera;

            if (checkBoxLockCamera.Checked != enable)
                checkBoxLockCamera.Checked = enable;

            Properties.Settings.Default.Render_LockCamera = enable;
            mController.enableCameraAutoUpdate(!Properties.Settings.Default.Render_LockCamera);
        }

        /// <summary>
        /// Preview Detail indexes 0, 1 and 2 set the controller value to 3, 2 and 0.5, so higher
        /// detail means a smaller value. The preview is then rebuilt from the last loaded node,
        /// found by scanning the nodes from the bottom, or from the first node when none is loaded.
        /// Changes are ignored during playback.
        /// </summary>
        private void comboBoxPreviewDensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mIsPlayRunning)
                return;

            Properties.Settings.Default.Render_PreviewDensity = comboBoxPreviewDetail.SelectedIndex;

            double preferedP2P = 0.5;

            if (Properties.Settings.Default.Render_PreviewDensity == 0)
                preferedP2P = 3;
            else if (Properties.Settings.Default.Render_PreviewDensity == 1)
                preferedP2P = 2;
            else
                preferedP2P = 0.5;

            mController.ChangeControllerP2P(preferedP2P);

            if(projectTree.AllNodes.Count() != 0)
            {
                TreeNodeAdv lastRebuild = projectTree.Root.Children[0];
                // Find the last loaded node to rebuild point cloud data.
                foreach(TreeNodeAdv adv in projectTree.AllNodes.Reverse())
                {
                    Node tempNode = mTreeModel.FindNode(projectTree.GetPath(adv));
                    ScanFrame frame = Project.getFrame(tempNode.Text);

                    if(frame.isLoaded)
                    {
                        lastRebuild = adv;
                        break;
                    }
                }

                rebuildController(lastRebuild);
            }
        }

        #endregion

        #region Designer

        private IContainer components;
        private Panel topPanel;
        private Panel centerPanel;
        private PictureBox pictureBox2;
        private ToolTip toolTip_main;
        private Panel treePanel;
        private PictureBox pictureBox1;
        private Panel renderPanel;
        private TreeViewAdv projectTree;
        private NodeTextBox nodeName;
        private NodeIcon nodeDeletedIcon;
        private Button buttonScrollAdd;
        private Button buttonPlay;
        private Button buttonScrollRemove;
        private Button buttonProjectManager;
        private Button buttonMarkDeleted;
        /// <summary>
        /// Bound to the model node's IsChecked property; its CheckStateChanged handler is attached
        /// in Main_Load.
        /// </summary>
        private NodeCheckBox nodeCheckBox;
        /// <summary>
        /// Shared by Step Back and Step Forward; the designer sets its minimum to 1 and its initial
        /// value to 5.
        /// </summary>
        private NumericUpDown numericScrollBackSteps;
        private Button buttonUndoDeleteMark;
        private NodeIcon nodeCacheMark;
        private Button buttonSave;
        private Button buttonLoadBookmark;
        private ContextMenuStrip contextMenuStripProjectHandler;
        private ToolStripMenuItem toolStripMenuItemSaveAs;
        private ToolStripMenuItem toolStripMenuItemExportAsPointCloud;
        private ToolStripMenuItem toolStripMenuItemExportToFlexscan3D;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemSaveSubframesToFlexscan3D;
        private Button buttonSetBookmark;
        private Label label1;
        private Button buttonLoadAll;
        private Label label2;
        private Label label3;
        private Button buttonUnloadAll;
        private CheckBox checkBoxLockCamera;
        private Label label4;
        private Label label5;
        private ComboBox comboBoxPreviewDetail;

        /// <summary>
        /// Releases the designer components; both Registrator controllers are disposed in
        /// Main_FormClosing instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Settings the code depends on: the tree uses Multi selection,
        /// nodeCheckBox is bound to IsChecked and nodeName to Text, both icon columns are virtual,
        /// and the form accepts drops. The form, button and menu events are wired here, while the
        /// check-box, key and icon handlers are attached in the constructor and Main_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.topPanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxPreviewDetail = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxLockCamera = new System.Windows.Forms.CheckBox();
            this.buttonUnloadAll = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonSetBookmark = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonLoadAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonScrollRemove = new System.Windows.Forms.Button();
            this.buttonScrollAdd = new System.Windows.Forms.Button();
            this.buttonUndoDeleteMark = new System.Windows.Forms.Button();
            this.buttonMarkDeleted = new System.Windows.Forms.Button();
            this.buttonLoadBookmark = new System.Windows.Forms.Button();
            this.numericScrollBackSteps = new System.Windows.Forms.NumericUpDown();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.buttonProjectManager = new System.Windows.Forms.Button();
            this.centerPanel = new System.Windows.Forms.Panel();
            this.renderPanel = new System.Windows.Forms.Panel();
            this.treePanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.projectTree = new Aga.Controls.Tree.TreeViewAdv();
            this.nodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.nodeDeletedIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeCacheMark = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.toolTip_main = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStripProjectHandler = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSaveSubframesToFlexscan3D = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExportToFlexscan3D = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExportAsPointCloud = new System.Windows.Forms.ToolStripMenuItem();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScrollBackSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.centerPanel.SuspendLayout();
            this.treePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStripProjectHandler.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.topPanel.Controls.Add(this.label5);
            this.topPanel.Controls.Add(this.comboBoxPreviewDetail);
            this.topPanel.Controls.Add(this.label4);
            this.topPanel.Controls.Add(this.checkBoxLockCamera);
            this.topPanel.Controls.Add(this.buttonUnloadAll);
            this.topPanel.Controls.Add(this.buttonSave);
            this.topPanel.Controls.Add(this.buttonSetBookmark);
            this.topPanel.Controls.Add(this.label3);
            this.topPanel.Controls.Add(this.label2);
            this.topPanel.Controls.Add(this.buttonLoadAll);
            this.topPanel.Controls.Add(this.label1);
            this.topPanel.Controls.Add(this.buttonPlay);
            this.topPanel.Controls.Add(this.buttonScrollRemove);
            this.topPanel.Controls.Add(this.buttonScrollAdd);
            this.topPanel.Controls.Add(this.buttonUndoDeleteMark);
            this.topPanel.Controls.Add(this.buttonMarkDeleted);
            this.topPanel.Controls.Add(this.buttonLoadBookmark);
            this.topPanel.Controls.Add(this.numericScrollBackSteps);
            this.topPanel.Controls.Add(this.pictureBox2);
            this.topPanel.Controls.Add(this.buttonProjectManager);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(988, 72);
            this.topPanel.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label5.Location = new System.Drawing.Point(807, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 26);
            this.label5.TabIndex = 41;
            this.label5.Text = "Preview\r\n  Detail";
            // 
            // comboBoxPreviewDetail
            // 
            this.comboBoxPreviewDetail.FormattingEnabled = true;
            this.comboBoxPreviewDetail.Items.AddRange(new object[] {
            "Low",
            "Standard",
            "High"});
            this.comboBoxPreviewDetail.Location = new System.Drawing.Point(855, 28);
            this.comboBoxPreviewDetail.Name = "comboBoxPreviewDetail";
            this.comboBoxPreviewDetail.Size = new System.Drawing.Size(95, 21);
            this.comboBoxPreviewDetail.TabIndex = 40;
            this.toolTip_main.SetToolTip(this.comboBoxPreviewDetail, resources.GetString("comboBoxPreviewDetail.ToolTip"));
            this.comboBoxPreviewDetail.SelectedIndexChanged += new System.EventHandler(this.comboBoxPreviewDensity_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(715, 2);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(1, 68);
            this.label4.TabIndex = 39;
            // 
            // checkBoxLockCamera
            // 
            this.checkBoxLockCamera.AutoSize = true;
            this.checkBoxLockCamera.Image = global::FrameEditingTool.Properties.Resources.outline_unlock_camera;
            this.checkBoxLockCamera.Location = new System.Drawing.Point(729, 3);
            this.checkBoxLockCamera.Name = "checkBoxLockCamera";
            this.checkBoxLockCamera.Size = new System.Drawing.Size(62, 66);
            this.checkBoxLockCamera.TabIndex = 38;
            this.checkBoxLockCamera.Text = " Lock\r\nCamera";
            this.checkBoxLockCamera.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.checkBoxLockCamera.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.checkBoxLockCamera, "If checked, do not move the camera when frames are being loaded");
            this.checkBoxLockCamera.UseVisualStyleBackColor = true;
            this.checkBoxLockCamera.CheckedChanged += new System.EventHandler(this.checkBoxLockCamera_CheckedChanged);
            // 
            // buttonUnloadAll
            // 
            this.buttonUnloadAll.FlatAppearance.BorderSize = 0;
            this.buttonUnloadAll.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonUnloadAll.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonUnloadAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUnloadAll.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonUnloadAll.ForeColor = System.Drawing.Color.Black;
            this.buttonUnloadAll.Image = global::FrameEditingTool.Properties.Resources.outline_unload_all;
            this.buttonUnloadAll.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonUnloadAll.Location = new System.Drawing.Point(529, 1);
            this.buttonUnloadAll.Margin = new System.Windows.Forms.Padding(0);
            this.buttonUnloadAll.Name = "buttonUnloadAll";
            this.buttonUnloadAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonUnloadAll.Size = new System.Drawing.Size(62, 70);
            this.buttonUnloadAll.TabIndex = 36;
            this.buttonUnloadAll.Text = " Unload\r\n  All";
            this.buttonUnloadAll.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonUnloadAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonUnloadAll, "Unload all frames");
            this.buttonUnloadAll.UseVisualStyleBackColor = true;
            this.buttonUnloadAll.Click += new System.EventHandler(this.buttonUnloadAll_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonSave.ForeColor = System.Drawing.Color.Black;
            this.buttonSave.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave.Image")));
            this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonSave.Location = new System.Drawing.Point(0, 1);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(58, 70);
            this.buttonSave.TabIndex = 31;
            this.buttonSave.Text = " Save";
            this.buttonSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonSave, "Apply all the changes and delete the frames permanently from the disk");
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonSetBookmark
            // 
            this.buttonSetBookmark.FlatAppearance.BorderSize = 0;
            this.buttonSetBookmark.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonSetBookmark.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonSetBookmark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSetBookmark.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSetBookmark.ForeColor = System.Drawing.Color.Black;
            this.buttonSetBookmark.Image = global::FrameEditingTool.Properties.Resources.outline_add_bookmark;
            this.buttonSetBookmark.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonSetBookmark.Location = new System.Drawing.Point(591, 1);
            this.buttonSetBookmark.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSetBookmark.Name = "buttonSetBookmark";
            this.buttonSetBookmark.Size = new System.Drawing.Size(62, 70);
            this.buttonSetBookmark.TabIndex = 30;
            this.buttonSetBookmark.Text = " Set\r\nBookmark";
            this.buttonSetBookmark.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonSetBookmark.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonSetBookmark, "Set the frames in range of beginning to a selected frame as a bookmark.\r\n\r\nWith bookmarks you can ensure the frames so far are acceptable and you can speed up the rebuilding time.");
            this.buttonSetBookmark.UseVisualStyleBackColor = true;
            this.buttonSetBookmark.Click += new System.EventHandler(this.buttonSetBookmark_Click);
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(342, 2);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1, 68);
            this.label3.TabIndex = 35;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(116, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(1, 68);
            this.label2.TabIndex = 0;
            // 
            // buttonLoadAll
            // 
            this.buttonLoadAll.FlatAppearance.BorderSize = 0;
            this.buttonLoadAll.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonLoadAll.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonLoadAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoadAll.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonLoadAll.ForeColor = System.Drawing.Color.Black;
            this.buttonLoadAll.Image = global::FrameEditingTool.Properties.Resources.outline_load_all;
            this.buttonLoadAll.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonLoadAll.Location = new System.Drawing.Point(467, 1);
            this.buttonLoadAll.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLoadAll.Name = "buttonLoadAll";
            this.buttonLoadAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonLoadAll.Size = new System.Drawing.Size(62, 70);
            this.buttonLoadAll.TabIndex = 34;
            this.buttonLoadAll.Text = " Load\r\n  All";
            this.buttonLoadAll.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonLoadAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonLoadAll, "Load all frames");
            this.buttonLoadAll.UseVisualStyleBackColor = true;
            this.buttonLoadAll.Click += new System.EventHandler(this.buttonLoadAll_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label1.Location = new System.Drawing.Point(178, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "Frames";
            // 
            // buttonPlay
            // 
            this.buttonPlay.FlatAppearance.BorderSize = 0;
            this.buttonPlay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPlay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonPlay.ForeColor = System.Drawing.Color.Black;
            this.buttonPlay.Image = global::FrameEditingTool.Properties.Resources.outline_play;
            this.buttonPlay.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonPlay.Location = new System.Drawing.Point(116, 1);
            this.buttonPlay.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(62, 70);
            this.buttonPlay.TabIndex = 21;
            this.buttonPlay.Text = "  Play";
            this.buttonPlay.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonPlay.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonPlay, "Automatically load frames from a selected frame");
            this.buttonPlay.UseVisualStyleBackColor = true;
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonScrollRemove
            // 
            this.buttonScrollRemove.FlatAppearance.BorderSize = 0;
            this.buttonScrollRemove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonScrollRemove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonScrollRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScrollRemove.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonScrollRemove.ForeColor = System.Drawing.Color.Black;
            this.buttonScrollRemove.Image = global::FrameEditingTool.Properties.Resources.outline_arrow_back;
            this.buttonScrollRemove.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonScrollRemove.Location = new System.Drawing.Point(226, 1);
            this.buttonScrollRemove.Margin = new System.Windows.Forms.Padding(0);
            this.buttonScrollRemove.Name = "buttonScrollRemove";
            this.buttonScrollRemove.Size = new System.Drawing.Size(58, 70);
            this.buttonScrollRemove.TabIndex = 20;
            this.buttonScrollRemove.Text = " Step\r\n Back";
            this.buttonScrollRemove.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonScrollRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonScrollRemove, "Unload frames backward by amount of number written on left.");
            this.buttonScrollRemove.UseVisualStyleBackColor = true;
            this.buttonScrollRemove.Click += new System.EventHandler(this.buttonScrollBack_Click);
            // 
            // buttonScrollAdd
            // 
            this.buttonScrollAdd.FlatAppearance.BorderSize = 0;
            this.buttonScrollAdd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonScrollAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonScrollAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScrollAdd.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonScrollAdd.ForeColor = System.Drawing.Color.Black;
            this.buttonScrollAdd.Image = global::FrameEditingTool.Properties.Resources.outline_arrow_forward_1;
            this.buttonScrollAdd.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonScrollAdd.Location = new System.Drawing.Point(284, 1);
            this.buttonScrollAdd.Margin = new System.Windows.Forms.Padding(0);
            this.buttonScrollAdd.Name = "buttonScrollAdd";
            this.buttonScrollAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonScrollAdd.Size = new System.Drawing.Size(58, 70);
            this.buttonScrollAdd.TabIndex = 22;
            this.buttonScrollAdd.Text = " Step\r\nForward";
            this.buttonScrollAdd.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonScrollAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonScrollAdd, "Load frames forward by amount of number written on left.");
            this.buttonScrollAdd.UseVisualStyleBackColor = true;
            this.buttonScrollAdd.Click += new System.EventHandler(this.buttonScrollForwardOne_Click);
            // 
            // buttonUndoDeleteMark
            // 
            this.buttonUndoDeleteMark.FlatAppearance.BorderSize = 0;
            this.buttonUndoDeleteMark.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonUndoDeleteMark.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonUndoDeleteMark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUndoDeleteMark.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonUndoDeleteMark.ForeColor = System.Drawing.Color.Black;
            this.buttonUndoDeleteMark.Image = global::FrameEditingTool.Properties.Resources.outline_undo;
            this.buttonUndoDeleteMark.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonUndoDeleteMark.Location = new System.Drawing.Point(405, 1);
            this.buttonUndoDeleteMark.Margin = new System.Windows.Forms.Padding(0);
            this.buttonUndoDeleteMark.Name = "buttonUndoDeleteMark";
            this.buttonUndoDeleteMark.Size = new System.Drawing.Size(62, 70);
            this.buttonUndoDeleteMark.TabIndex = 26;
            this.buttonUndoDeleteMark.Text = "Undelete";
            this.buttonUndoDeleteMark.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonUndoDeleteMark.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonUndoDeleteMark, "Unmark selected frames as deleted");
            this.buttonUndoDeleteMark.UseVisualStyleBackColor = true;
            this.buttonUndoDeleteMark.Click += new System.EventHandler(this.buttonUnmarkDeleted_Click);
            // 
            // buttonMarkDeleted
            // 
            this.buttonMarkDeleted.FlatAppearance.BorderSize = 0;
            this.buttonMarkDeleted.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonMarkDeleted.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonMarkDeleted.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMarkDeleted.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonMarkDeleted.ForeColor = System.Drawing.Color.Black;
            this.buttonMarkDeleted.Image = global::FrameEditingTool.Properties.Resources.outline_delete;
            this.buttonMarkDeleted.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonMarkDeleted.Location = new System.Drawing.Point(343, 1);
            this.buttonMarkDeleted.Margin = new System.Windows.Forms.Padding(0);
            this.buttonMarkDeleted.Name = "buttonMarkDeleted";
            this.buttonMarkDeleted.Size = new System.Drawing.Size(62, 70);
            this.buttonMarkDeleted.TabIndex = 25;
            this.buttonMarkDeleted.Text = "  Delete";
            this.buttonMarkDeleted.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonMarkDeleted.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonMarkDeleted, "Mark selected frames as deleted, but not actually delete.\r\n\r\nIf there are bookmarks onward from the selected frames, they will be deleted.");
            this.buttonMarkDeleted.UseVisualStyleBackColor = true;
            this.buttonMarkDeleted.Click += new System.EventHandler(this.buttonMarkDeleted_Click);
            // 
            // buttonLoadBookmark
            // 
            this.buttonLoadBookmark.FlatAppearance.BorderSize = 0;
            this.buttonLoadBookmark.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonLoadBookmark.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonLoadBookmark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLoadBookmark.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonLoadBookmark.ForeColor = System.Drawing.Color.Black;
            this.buttonLoadBookmark.Image = global::FrameEditingTool.Properties.Resources.outline_load_cachemark;
            this.buttonLoadBookmark.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonLoadBookmark.Location = new System.Drawing.Point(653, 1);
            this.buttonLoadBookmark.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLoadBookmark.Name = "buttonLoadBookmark";
            this.buttonLoadBookmark.Size = new System.Drawing.Size(62, 70);
            this.buttonLoadBookmark.TabIndex = 32;
            this.buttonLoadBookmark.Text = " Load Bookmark";
            this.buttonLoadBookmark.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonLoadBookmark.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonLoadBookmark, "Load the bookmark if a selected frame has a bookmark. ");
            this.buttonLoadBookmark.UseVisualStyleBackColor = true;
            this.buttonLoadBookmark.Click += new System.EventHandler(this.buttonLoadBookmark_Click);
            // 
            // numericScrollBackSteps
            // 
            this.numericScrollBackSteps.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.numericScrollBackSteps.Location = new System.Drawing.Point(183, 18);
            this.numericScrollBackSteps.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericScrollBackSteps.Name = "numericScrollBackSteps";
            this.numericScrollBackSteps.Size = new System.Drawing.Size(40, 21);
            this.numericScrollBackSteps.TabIndex = 29;
            this.toolTip_main.SetToolTip(this.numericScrollBackSteps, "Steps to scroll back and forward");
            this.numericScrollBackSteps.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Black;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 71);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(988, 1);
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // buttonProjectManager
            // 
            this.buttonProjectManager.FlatAppearance.BorderSize = 0;
            this.buttonProjectManager.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.buttonProjectManager.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.buttonProjectManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonProjectManager.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonProjectManager.ForeColor = System.Drawing.Color.Black;
            this.buttonProjectManager.Image = ((System.Drawing.Image)(resources.GetObject("buttonProjectManager.Image")));
            this.buttonProjectManager.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonProjectManager.Location = new System.Drawing.Point(58, 1);
            this.buttonProjectManager.Margin = new System.Windows.Forms.Padding(0);
            this.buttonProjectManager.Name = "buttonProjectManager";
            this.buttonProjectManager.Size = new System.Drawing.Size(58, 70);
            this.buttonProjectManager.TabIndex = 24;
            this.buttonProjectManager.Text = " Export";
            this.buttonProjectManager.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonProjectManager.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip_main.SetToolTip(this.buttonProjectManager, "Export frames or Point Cloud");
            this.buttonProjectManager.UseVisualStyleBackColor = true;
            this.buttonProjectManager.Click += new System.EventHandler(this.buttonProjectManager_Click);
            // 
            // centerPanel
            // 
            this.centerPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.centerPanel.Controls.Add(this.renderPanel);
            this.centerPanel.Controls.Add(this.treePanel);
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.Location = new System.Drawing.Point(0, 72);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(988, 562);
            this.centerPanel.TabIndex = 0;
            // 
            // renderPanel
            // 
            this.renderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.renderPanel.Location = new System.Drawing.Point(183, 0);
            this.renderPanel.Name = "renderPanel";
            this.renderPanel.Size = new System.Drawing.Size(805, 562);
            this.renderPanel.TabIndex = 5;
            // 
            // treePanel
            // 
            this.treePanel.AutoSize = true;
            this.treePanel.Controls.Add(this.pictureBox1);
            this.treePanel.Controls.Add(this.projectTree);
            this.treePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.treePanel.Location = new System.Drawing.Point(0, 0);
            this.treePanel.Name = "treePanel";
            this.treePanel.Size = new System.Drawing.Size(183, 562);
            this.treePanel.TabIndex = 4;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(182, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1, 562);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // projectTree
            // 
            this.projectTree.AllowDrop = true;
            this.projectTree.BackColor = System.Drawing.SystemColors.Window;
            this.projectTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.projectTree.ColumnHeaderHeight = 0;
            this.projectTree.DefaultToolTipProvider = null;
            this.projectTree.DisplayDraggingNodes = true;
            this.projectTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.projectTree.DragDropMarkColor = System.Drawing.Color.Black;
            this.projectTree.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.projectTree.FullRowSelect = true;
            this.projectTree.FullRowSelectActiveColor = System.Drawing.Color.Silver;
            this.projectTree.FullRowSelectInactiveColor = System.Drawing.Color.Empty;
            this.projectTree.InactiveSelection = false;
            this.projectTree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.projectTree.Location = new System.Drawing.Point(0, 0);
            this.projectTree.Model = null;
            this.projectTree.Name = "projectTree";
            this.projectTree.NodeControls.Add(this.nodeCheckBox);
            this.projectTree.NodeControls.Add(this.nodeDeletedIcon);
            this.projectTree.NodeControls.Add(this.nodeName);
            this.projectTree.NodeControls.Add(this.nodeCacheMark);
            this.projectTree.NodeFilter = null;
            this.projectTree.RowHeight = 20;
            this.projectTree.SelectedNode = null;
            this.projectTree.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.projectTree.Size = new System.Drawing.Size(182, 562);
            this.projectTree.TabIndex = 4;
            this.projectTree.SelectionChanged += new System.EventHandler(this.projectTree_SelectionChanged);
            this.projectTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.projectTree_MouseUp);
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.DataPropertyName = "IsChecked";
            this.nodeCheckBox.EditEnabled = true;
            this.nodeCheckBox.LeftMargin = 0;
            this.nodeCheckBox.ParentColumn = null;
            // 
            // nodeDeletedIcon
            // 
            this.nodeDeletedIcon.LeftMargin = 1;
            this.nodeDeletedIcon.ParentColumn = null;
            this.nodeDeletedIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            this.nodeDeletedIcon.VirtualMode = true;
            // 
            // nodeName
            // 
            this.nodeName.DataPropertyName = "Text";
            this.nodeName.IncrementalSearchEnabled = true;
            this.nodeName.LeftMargin = 3;
            this.nodeName.ParentColumn = null;
            // 
            // nodeCacheMark
            // 
            this.nodeCacheMark.LeftMargin = 1;
            this.nodeCacheMark.ParentColumn = null;
            this.nodeCacheMark.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            this.nodeCacheMark.VirtualMode = true;
            // 
            // contextMenuStripProjectHandler
            // 
            this.contextMenuStripProjectHandler.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSaveSubframesToFlexscan3D,
            this.toolStripMenuItemExportToFlexscan3D,
            this.toolStripSeparator1,
            this.toolStripMenuItemSaveAs,
            this.toolStripMenuItemExportAsPointCloud});
            this.contextMenuStripProjectHandler.Name = "contextMenuStripProjectHandler";
            this.contextMenuStripProjectHandler.Size = new System.Drawing.Size(239, 98);
            // 
            // toolStripMenuItemSaveSubframesToFlexscan3D
            // 
            this.toolStripMenuItemSaveSubframesToFlexscan3D.Image = global::FrameEditingTool.Properties.Resources.outline_export;
            this.toolStripMenuItemSaveSubframesToFlexscan3D.Name = "toolStripMenuItemSaveSubframesToFlexscan3D";
            this.toolStripMenuItemSaveSubframesToFlexscan3D.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemSaveSubframesToFlexscan3D.Text = "Save Subframes To Flexscan3D";
            this.toolStripMenuItemSaveSubframesToFlexscan3D.ToolTipText = "Save currently loaded frames as a separate frame sequence";
            this.toolStripMenuItemSaveSubframesToFlexscan3D.Click += new System.EventHandler(this.toolStripMenuItemSaveSubframesToFlexscan3D_Click);
            // 
            // toolStripMenuItemExportToFlexscan3D
            // 
            this.toolStripMenuItemExportToFlexscan3D.Image = global::FrameEditingTool.Properties.Resources.outline_export_pointcloud;
            this.toolStripMenuItemExportToFlexscan3D.Name = "toolStripMenuItemExportToFlexscan3D";
            this.toolStripMenuItemExportToFlexscan3D.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemExportToFlexscan3D.Text = "Save PointCloud To Flexscan3D";
            this.toolStripMenuItemExportToFlexscan3D.ToolTipText = "Export the currently loaded frames to Flexscan3D";
            this.toolStripMenuItemExportToFlexscan3D.Click += new System.EventHandler(this.toolStripMenuItemExportToFlexscan3D_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(235, 6);
            // 
            // toolStripMenuItemSaveAs
            // 
            this.toolStripMenuItemSaveAs.AutoToolTip = true;
            this.toolStripMenuItemSaveAs.Image = global::FrameEditingTool.Properties.Resources.outline_export;
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemSaveAs.Text = "Export All Frames As";
            this.toolStripMenuItemSaveAs.ToolTipText = "Save all the frames into separate directory";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.toolStripMenuItemSaveAs_Click);
            // 
            // toolStripMenuItemExportAsPointCloud
            // 
            this.toolStripMenuItemExportAsPointCloud.AutoToolTip = true;
            this.toolStripMenuItemExportAsPointCloud.Image = global::FrameEditingTool.Properties.Resources.outline_export_pointcloud;
            this.toolStripMenuItemExportAsPointCloud.Name = "toolStripMenuItemExportAsPointCloud";
            this.toolStripMenuItemExportAsPointCloud.Size = new System.Drawing.Size(238, 22);
            this.toolStripMenuItemExportAsPointCloud.Text = "Export PointCloud As";
            this.toolStripMenuItemExportAsPointCloud.ToolTipText = "Export the currently loaded frames as a Point Cloud";
            this.toolStripMenuItemExportAsPointCloud.Click += new System.EventHandler(this.toolStripMenuItemExportAsPointCloud_Click);
            // 
            // Main
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(988, 634);
            this.Controls.Add(this.centerPanel);
            this.Controls.Add(this.topPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main";
            this.Text = "Frame Edit";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Main_OnDragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Main_OnDragDrop);
            this.Load += new System.EventHandler(this.Main_Load);
            this.Move += new System.EventHandler(this.Main_Move);
            this.Resize += new System.EventHandler(this.Main_Resize);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScrollBackSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.centerPanel.ResumeLayout(false);
            this.centerPanel.PerformLayout();
            this.treePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStripProjectHandler.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
