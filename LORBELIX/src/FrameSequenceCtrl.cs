/*
 * Runs the frame-sequence panel of the project UI. The user picks detail and smoothing presets,
 * opens one selected sequence in an external frame editing tool, and rebuilds a mesh from the
 * sequence's recorded frames through native alignment calls. The two combo boxes write their
 * indices straight into shared scanner settings, and regeneratePreview reads those settings back
 * rather than the controls. Entering and leaving the state set the scan tree's selection filter,
 * and leaving unloads and deselects frame sequences. Long work runs as GenericJob instances under
 * a processing progress, and each such path ends by raising a project update, which re-runs
 * updateUI here.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CommonUI;
using Common;
using PluggableScannerBase;
using LORBELIX.Properties;
using Common.Resources;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;
using CommonUI.Properties;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace LORBELIX
{
    /// <summary>
    /// Panel state for frame sequences; its two mesh buttons follow the count of loaded, selected
    /// frame sequences.
    /// </summary>
    public class FrameSequenceCtrl : IProjectState
    {
        /// <summary>
        /// Built in the constructor after InitializeComponent, because it needs toolTipController,
        /// which is created there.
        /// </summary>
        private ToolTipEnforcer tipEnforcer;
        /// <summary>
        /// Container that owns toolTipController; it is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDebTest;
        private DevExpress.XtraEditors.GroupControl groupFrameSequenceEdit;
        private DevExpress.XtraEditors.SimpleButton buttonOpenFrameEditingTool;
        private DevExpress.XtraEditors.SimpleButton buttonRegeneratePointCloud;
        private DevExpress.XtraEditors.SimpleButton buttonConvertToPointCloud;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxRegenerateDetail;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxRegenerateSmoothing;

        /// <summary>
        /// Native entry points in LORBELIX3DViewer.dll, declared Cdecl. The void* handles they return
        /// are raw native pointers and are never tracked by the garbage collector.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void* HH_CreateAlignmentController();

        /// <summary>
        /// regeneratePreview passes only the first argument as a real value (the detail spacing),
        /// with every count and tolerance at zero and initialize set to true.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe bool HH_SetAlignParameter(void* alignCtrl, double p2p, int numOfICPIterations, int samplingSize, int numOfGlobalEvaluation, int timeout, double overlappingTolerance, double icpTolerance, double globalICPTolerance, int failedScanLimit, int presetType, bool initialize);

        /// <summary>
        /// normal is read as three floats; regeneratePreview calls this only when the parsed
        /// distance is nonzero.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void HH_SetCutplane(void* alignCtrl, float[] normal, float distance);

        /// <summary>
        /// Each buffer created here is paired with an HH_DisposeMPAIFS call in regeneratePreview.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void* HH_CreateMPAIFS();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void HH_DisposeMPAIFS(void* ifs);

        /// <summary>
        /// binName goes through the Common UTF8Marshaler instead of the default ANSI marshalling
        /// used when no CharSet is given.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe bool HH_AddBinaryToController(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string binName, bool enhancedTextureFiltering);

        /// <summary>
        /// Fills pIFS from every binary added to the controller; smoothingOption receives the
        /// smoothing combo index unchanged.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe bool HH_GenerateIFSFromController(void* controller, void* pIFS, int smoothingOption);

        /// <summary>
        /// regeneratePreview calls this with formatType 3 to write the scan's mesh.3d3.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void HH_SaveMPAIFS([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_IFSName, void* ifs, int formatType);

        /// <summary>
        /// Items are added in a fixed order because the saved setting indices select by position,
        /// and regeneratePreview maps detail index 0, 1, 2 to spacings 0.125, 0.2 and 0.3.
        /// </summary>
        internal FrameSequenceCtrl()
        {
            InitializeComponent();

            // Clearing first discards any items from the designer, so list position matches the
            // stored setting index.
            comboBoxRegenerateDetail.Properties.Items.Clear();
            comboBoxRegenerateDetail.Properties.Items.Add(Messages.UI_HandheldGenerate_Details_High);
            comboBoxRegenerateDetail.Properties.Items.Add(Messages.UI_HandheldGenerate_Details_Medium);
            comboBoxRegenerateDetail.Properties.Items.Add(Messages.UI_HandheldGenerate_Details_Low);

            comboBoxRegenerateSmoothing.Properties.Items.Clear();
            comboBoxRegenerateSmoothing.Properties.Items.Add(Messages.UI_Handheld_Smoothing_None);
            comboBoxRegenerateSmoothing.Properties.Items.Add(Messages.UI_Handheld_Smoothing_Standard);
            comboBoxRegenerateSmoothing.Properties.Items.Add(Messages.UI_Handheld_Smoothing_Less);

            // Assigning SelectedIndex raises SelectedIndexChanged, wired in InitializeComponent,
            // whose handler writes the same index back to the settings.
            comboBoxRegenerateDetail.SelectedIndex = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index;
            comboBoxRegenerateSmoothing.SelectedIndex = PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Post_Smoothing;

            UIUtility.SetSuperTip(this.comboBoxRegenerateDetail, CommonUI.Properties.Resources.Handheld_Detail_Title, CommonUI.Properties.Resources.Handheld_Detail_Text);
            UIUtility.SetSuperTip(this.comboBoxRegenerateSmoothing, CommonUI.Properties.Resources.HandScan_Post_Smoothing_Tooltip_Title, CommonUI.Properties.Resources.HandScan_Post_Smoothing_Tooltip_Text);
            UIUtility.SetSuperTip(this.buttonRegeneratePointCloud, CommonUI.Properties.Resources.Handheld_Update_Preview_Title, CommonUI.Properties.Resources.Handheld_Update_Preview_Text);
            UIUtility.SetSuperTip(this.buttonConvertToPointCloud, CommonUI.Properties.Resources.Handheld_Frame_Save_As_PointCloud_Title, CommonUI.Properties.Resources.Handheld_Frame_Save_As_PointCloud_Text);

            tipEnforcer = new ToolTipEnforcer(this, toolTipController);
            // Every project update re-runs updateUI, so the button state follows selection changes
            // made elsewhere.
            EngineHandler.ProjectUpdate += UI_ProjectUpdate;
        }
        /// <summary>
        /// state and fullUpdate are ignored; any update triggers the same refresh.
        /// </summary>
        private void UI_ProjectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
        {
            updateUI();
        }
        /// <summary>
        /// Restricts the scan tree to loaded frame sequences with multi-select, unloads everything
        /// unless coming from ScanSetupCtrl, then raises a project update so the tree applies the
        /// new filter.
        /// </summary>
        internal override void OnEnterState(Type previousType)
        {
            Properties.Settings.Default._ScanTreeAllowFlags = (int)(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.FrameSequenceOnly);
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;

            if (previousType != typeof(ScanSetupCtrl))
            {
                Engine.UnloadAll();
            }

            // The update also reaches UI_ProjectUpdate, so updateUI runs through the subscription
            // as well as directly below.
            EngineHandler.CallProjectUpdate();
            updateUI();
        }
        /// <summary>
        /// Returning false refuses the transition; moving to ScanSetupCtrl skips the modification
        /// check and keeps loaded groups as they are.
        /// </summary>
        internal override bool OnLeaveState(Type nextType)
        {
            if (nextType == typeof(ScanSetupCtrl))
            {
                Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;
                return true;
            }

            // Whether leaving is allowed comes from the project-modified check, made before
            // anything is changed. Leaving the project tab (no next state) cannot be refused.
            if (!UI.CheckProjectModified() && nextType != null)
            {
                return false;
            }
            // The filter is cleared only once leaving is certain, so a refused exit keeps the
            // frame-sequence filter in place.
            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;

            // Only frame sequences among the selected or loaded groups are unloaded and
            // deselected; other groups stay as they are.
            List<string> groups = Project.getSelectedOrLoadedGroups();
            foreach (string name in groups)
            {
                if (Project.isFrameSequence(name))
                {
                    Project.unloadGroup(name);
                    Project.deselect(name);
                }
            }

            return true;
        }
        /// <summary>
        /// Both mesh buttons are enabled when at least one loaded, selected frame sequence exists;
        /// with 0 they are disabled. The editing tool button is never changed here.
        /// </summary>
        internal void updateUI()
        {
            int number_sequence = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.FrameSequenceOnly);
            if (number_sequence > 0)
            {
                buttonConvertToPointCloud.Enabled = true;
                buttonRegeneratePointCloud.Enabled = true;
            }
            else
            {
                buttonConvertToPointCloud.Enabled = false;
                buttonRegeneratePointCloud.Enabled = false;
            }
        }
        /// <summary>
        /// Refreshes only when the panel becomes visible; hiding it changes nothing.
        /// </summary>
        private void PostProcessCtrl_VisibleChanged(object sender, System.EventArgs e)
        {
            if (Visible)
            {
                updateUI();
            }
        }

        /// <summary>
        /// Needs exactly one selected frame sequence. It loads the sequence if needed, runs
        /// FrameEditingTool.exe on its folder, waits for the tool to exit, then imports what the
        /// tool exported.
        /// </summary>
        private void buttonOpenFrameEditingTool_Click(object sender, EventArgs e)
        {
            List<string> selectedGroups = Project.getGroups(Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.FrameSequenceOnly);
            if (selectedGroups.Count > 1)
            {
                LORBELIXMsg.ShowOK("Select only one frame sequence to edit");
                return;
            }
            if (selectedGroups.Count == 0)
            {
                LORBELIXMsg.ShowOK("Please select a frame sequence");
                return;
            }
            // The count checks above already ensure one group; if that group is not a frame
            // sequence, the method ends without a message.
            if (selectedGroups.Count == 1 && Project.isFrameSequence(selectedGroups[0]))
            {
                string parentGroup = selectedGroups[0];
                if (!Project.isLoaded(parentGroup))
                {
                    Project.loadGroup(parentGroup);
                }
                string binaryPath = Project.getFrameSequence(parentGroup);

                // The path is wrapped in quotes so a folder with spaces reaches the tool as one
                // argument.
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo()
                {
                    FileName = "FrameEditingTool.exe",
                    Arguments = "\"" + binaryPath + "\""
                };
                p.Start();
                // WaitForExit holds this click handler until the tool closes, so the import below
                // sees the tool's finished output.
                p.WaitForExit();

                // The answer is taken before the job starts and captured in res, so it is fixed
                // when the imports finish.
                DialogResult res = LORBELIXMsg.ShowYesNo(UI.AppForm, "Do you want to update the preview?", "Update Preview");

                // Turns each *.3d3 under exported into a new group named parent_pcd_N, and each
                // folder under exported_frames that holds a mesh.3d3 into parent_subframe_N with a
                // copy of its frames. Both export folders are then deleted.
                GenericJob loadJob = new GenericJob(() =>
                {
                    string exportDir = binaryPath + "\\exported\\";
                    if (Directory.Exists(exportDir))
                    {
                        // Despite the variable name, this holds the *.3d3 files directly in the
                        // export folder.
                        string[] directories = Directory.GetFiles(exportDir, "*.3d3");
                        if (directories.Length >= 1)
                        {
                            foreach (string scanPath in directories)
                            {
                                FileInfo dirInfo = new FileInfo(scanPath);

                                var group = Project.getGroup(parentGroup);
                                // Finds the first free suffix: if group.Dir + "_pcd_1\" and
                                // "_pcd_2\" exist, number ends at 3 and the group becomes
                                // parent_pcd_3. The probe repeats for every file.
                                int number = 1;
                                while (Directory.Exists(group.Dir + "_pcd_" + number + "\\"))
                                {
                                    number++;
                                }
                                ScanGroup newGroup = Project.addGroup(parentGroup + "_pcd_" + number);
                                Scan newScan = newGroup.Add();
                                // Moving the file, rather than copying it, takes it out of the
                                // export folder before that folder is deleted.
                                dirInfo.MoveTo(newScan.Dir + "\\mesh.3d3");
                                Project.updateThumbnail(newGroup.Name);
                                newGroup.Update3D3Types();
                                Project.loadGroup(newGroup.alias);
                                Project.select(newGroup.alias);
                            }
                            // A single project update follows all files, not one per file.
                            EngineHandler.CallProjectUpdate();
                        }

                        // The export folder is removed even when it held no *.3d3 files.
                        var dir = new DirectoryInfo(exportDir);
                        foreach (var subDir in dir.GetDirectories())
                        {
                            subDir.Delete(true);
                        }

                        // Delete the files left in the directory itself.
                        foreach (FileInfo file in dir.GetFiles())
                        {
                            file.Delete();
                        }

                        dir.Delete(true);
                    }
                    string exportFrameDir = binaryPath + "\\exported_frames\\";
                    if (Directory.Exists(exportFrameDir))
                    {
                        string[] directories = Directory.GetDirectories(exportFrameDir);
                        if (directories.Length >= 1)
                        {
                            foreach (string scanPath in directories)
                            {
                                var dirInfo = new DirectoryInfo(scanPath);
                                // Despite its name, dirInfo2 is the frame folder's mesh.3d3 file;
                                // folders without it are skipped here but still deleted below.
                                var dirInfo2 = new FileInfo(scanPath + "\\mesh.3d3");
                                if (dirInfo.Exists && dirInfo2.Exists)
                                {
                                    var group = Project.getGroup(parentGroup);
                                    int number = 1;
                                    while (Directory.Exists(group.Dir + "_subframe_" + number + "\\"))
                                    {
                                        number++;
                                    }
                                    ScanGroup newGroup = Project.addGroup(parentGroup + "_subframe_" + number);
                                    Scan newScan = newGroup.Add();

                                    // The scan is marked handheld and saved before any frame data
                                    // is copied into it.
                                    newScan.source = Scan.SourceType.HANDHELD;
                                    newScan.Save();

                                    // frame folder
                                    var sourceDir = scanPath;
                                    var destinationDir = newScan.Dir + "\\frame_sequence\\";
                                    if (!Directory.Exists(destinationDir))
                                    {
                                        Directory.CreateDirectory(destinationDir);
                                    }
                                    //Now Create all of the directories
                                    foreach (string dirPath in Directory.GetDirectories(sourceDir, "*",
                        SearchOption.AllDirectories))
                                    {
                                        Directory.CreateDirectory(dirPath.Replace(sourceDir, destinationDir));
                                    }

                                    //Copy all the files & Replaces any files with the same name
                                    foreach (string newPath in Directory.GetFiles(sourceDir, "*.*",
                        SearchOption.AllDirectories))
                                    {
                                        // The true argument overwrites any file of the same name
                                        // already at the destination.
                                        File.Copy(newPath, newPath.Replace(sourceDir, destinationDir), true);
                                    }
                                    // The recursive copy above has already put a mesh.3d3 copy
                                    // into frame_sequence; the original is then moved to the
                                    // scan's own mesh.3d3.
                                    dirInfo2.MoveTo(newScan.Dir + "\\mesh.3d3");
                                    Project.updateThumbnail(newGroup.Name);
                                    newGroup.Update3D3Types();
                                    Project.loadGroup(newGroup.alias);
                                    Project.select(newGroup.alias);
                                }
                            }
                            EngineHandler.CallProjectUpdate();
                        }

                        var dir = new DirectoryInfo(exportFrameDir);
                        foreach (var subDir in dir.GetDirectories())
                        {
                            subDir.Delete(true);
                        }

                        // Delete the files left in the directory itself.
                        foreach (FileInfo file in dir.GetFiles())
                        {
                            file.Delete();
                        }
                        dir.Delete(true);
                    }
                    // Regeneration runs in the same job after the imports, so it reads the
                    // selection as changed by the Project.select calls above.
                    if (res == DialogResult.Yes)
                    {
                        Common.Utility.ProcessingProgress.setText(Messages.UI_FrameSequence_Regenerating_PointCloud_Title);
                        Common.Utility.ProcessingProgress.setCaption(Messages.UI_FrameSequence_Regenerating_PointCloud_Text);
                        regeneratePreview();
                    }
                    return;
                });
                // The job is started through EngineHandler.InvokeIfRequired rather than called
                // directly from this handler.
                EngineHandler.InvokeIfRequired(() =>
                {
                    Common.Utility.ProcessingProgress.perform(loadJob, "Load", "Loading exported data...");
                    return;
                });
            }
        }

        /// <summary>
        /// Needs at least one loaded, selected frame sequence and a confirmation.
        /// regeneratePreview(true) then writes the mesh into a new group instead of overwriting the
        /// sequence's scan.
        /// </summary>
        private void buttonConvertToPointCloud_Click(object sender, EventArgs e)
        {
            int number_sequence = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.FrameSequenceOnly);
            if (number_sequence == 0)
            {
                LORBELIXMsg.ShowOK("Please load a frame sequence");
                return;
            }
            else
            {
                System.Windows.Forms.DialogResult res = LORBELIXMsg.ShowYesNo(Messages.UI_FrameSequence_SaveAsPointCloud);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    Engine.processingProgress.perform(new GenericJob(() =>
                    {
                        regeneratePreview(true);
                        return;
                    }), Messages.UI_FrameSequence_SaveAsPointCloud_Title, Messages.UI_FrameSequence_SaveAsPointCloud_Text);
                }
            }
        }

        /// <summary>
        /// Stored straight into settings; regeneratePreview reads the setting when it runs, so a
        /// change applies to the next regeneration.
        /// </summary>
        private void comboBoxRegenerateDetail_SelectedIndexChanged(object sender, EventArgs e)
        {
            PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index = comboBoxRegenerateDetail.SelectedIndex;
        }

        /// <summary>
        /// Stored index is later passed unchanged as smoothingOption to
        /// HH_GenerateIFSFromController.
        /// </summary>
        private void comboBoxRegenerateSmoothing_SelectedIndexChanged(object sender, EventArgs e)
        {
            PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Post_Smoothing = comboBoxRegenerateSmoothing.SelectedIndex;
        }
        /// <summary>
        /// Needs the selection to be exactly one loaded group that is a frame sequence, else it
        /// returns with nothing done. Each immediate subfolder holding an ifs file is added to a
        /// native alignment controller, and the combined mesh is saved as mesh.3d3 of a new group's
        /// scan or of the selected group's first scan.
        /// </summary>
        private unsafe void regeneratePreview(bool createNewScan = false)
        {
            List<string> selectedGroups = Project.getGroups(Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly);
            string binaryPath = "";
            if (selectedGroups.Count == 1 && Project.isFrameSequence(selectedGroups[0]))
            {
                string parentGroup = selectedGroups[0];
                binaryPath = Project.getFrameSequence(parentGroup);
            }
            else
            {
                return;
            }
            DirectoryInfo folder = new DirectoryInfo(binaryPath);
            // Only immediate subfolders are scanned, not nested ones.
            DirectoryInfo[] dirs = folder.GetDirectories();

            // detail
            double detail = 0.1;
            if (PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index == 0)
                detail = 0.125;
            else if (PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index == 1)
                detail = 0.2;
            else if (PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Detail_Level_Index == 2)
                detail = 0.3;

            var alignController = HH_CreateAlignmentController();
            HH_SetAlignParameter(alignController, detail, 0, 0, 0, 0, 0, 0, 0, 0, 0, true);

            ScanGroup group = null;
            Scan scan = null;
            // With createNewScan a fresh unnamed group and scan are created; otherwise the
            // selected group's first scan is overwritten.
            if (createNewScan)
            {
                group = Project.addGroup();
                scan = group.Add();
            }
            else
            {
                group = Project.getGroup(selectedGroups[0]);
                scan = group.FirstScan();
            }
            // The handheld source is saved before the mesh file is written into the scan folder.
            scan.source = Scan.SourceType.HANDHELD;
            scan.Save();
            string scanPath = scan.Dir + "\\mesh.3d3";

            // get cutting plane
            float[] normal = new float[3];
            float distance = 0;
            if (File.Exists(binaryPath + "\\frame_setup"))
            {
                var res = File.ReadAllText(binaryPath + "\\frame_setup");
                string[] cuttingPlaneParams = res.Split(',');
                float.TryParse(cuttingPlaneParams[0], out normal[0]);
                float.TryParse(cuttingPlaneParams[1], out normal[1]);
                float.TryParse(cuttingPlaneParams[2], out normal[2]);
                float.TryParse(cuttingPlaneParams[3], out distance);
            }

            // A distance of 0, from a missing file or an unparsable value, means no cut plane is
            // set even if a normal was read.
            if (distance != 0.0)
                HH_SetCutplane(alignController, normal, distance);

            void* pIFS;
            // Folders are handed to the controller by path, in the order GetDirectories returns
            // them.
            foreach (DirectoryInfo dir in dirs)
            {
                var dirPath = dir.FullName;
                if (File.Exists(dirPath + "\\ifs"))
                {
                    pIFS = HH_CreateMPAIFS();  // Create a MPAx3d pointer
                    HH_AddBinaryToController(alignController, dirPath + "\\ifs", false);
                    HH_DisposeMPAIFS(pIFS);
                }
            }

            // show mesh
            {
                // One buffer receives the combined, smoothed result of every added frame; it is
                // saved to scanPath and then freed.
                pIFS = HH_CreateMPAIFS();  // Create a MPAx3d pointer
                HH_GenerateIFSFromController(alignController, pIFS, PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan_Post_Smoothing);
                HH_SaveMPAIFS(scanPath, pIFS, 3);
                HH_DisposeMPAIFS(pIFS);
                // Both paths refresh the thumbnail. A new group also gets its 3D3 types updated
                // and is loaded and selected; an existing group is reloaded so the new mesh is
                // shown.
                Project.updateThumbnail(group.Name);
                if (createNewScan)
                {
                    Project.updateThumbnail(group.Name);
                    group.Update3D3Types();
                    Project.loadGroup(group.alias);
                    Project.select(group.alias);
                }
                else
                {
                    Project.loadGroup(selectedGroups[0]);
                }
                // The update refreshes the tree and, through UI_ProjectUpdate, the button state.
                Common.EngineHandler.CallProjectUpdate();
            }
        }
        /// <summary>
        /// Same check and confirmation as conversion, but regeneratePreview() overwrites the
        /// existing scan's mesh instead of creating a group.
        /// </summary>
        private void buttonRegeneratePointCloud_Click(object sender, EventArgs e)
        {
            int number_sequence = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.FrameSequenceOnly);
            if (number_sequence == 0)
            {
                LORBELIXMsg.ShowOK("Please load a frame sequence");
                return;
            }
            else
            {
                System.Windows.Forms.DialogResult res = LORBELIXMsg.ShowYesNo(Messages.UI_FrameSequence_RegeneratePointCloud);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    Engine.processingProgress.perform(new GenericJob(() =>
                    {
                        regeneratePreview();
                        return;
                    }), Messages.UI_FrameSequence_Regenerating_PointCloud_Title, Messages.UI_FrameSequence_Regenerating_PointCloud_Text);
                }
            }
        }

        /// <summary>
        /// components owns toolTipController, so releasing it here also releases the tooltip
        /// controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their layout and text from resources, and wires the
        /// click, selection and visibility handlers. The BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout pairs bracket the setup so layout is applied once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameSequenceCtrl));
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.simpleButtonDebTest = new DevExpress.XtraEditors.SimpleButton();
            this.groupFrameSequenceEdit = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxRegenerateSmoothing = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxRegenerateDetail = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.buttonConvertToPointCloud = new DevExpress.XtraEditors.SimpleButton();
            this.buttonRegeneratePointCloud = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOpenFrameEditingTool = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupFrameSequenceEdit)).BeginInit();
            this.groupFrameSequenceEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRegenerateSmoothing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRegenerateDetail.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTipController
            // 
            this.toolTipController.Active = false;
            this.toolTipController.AutoPopDelay = 5000000;
            this.toolTipController.InitialDelay = 1000;
            this.toolTipController.ReshowDelay = 1000;
            // 
            // simpleButtonDebTest
            // 
            resources.ApplyResources(this.simpleButtonDebTest, "simpleButtonDebTest");
            this.simpleButtonDebTest.Name = "simpleButtonDebTest";
            // 
            // groupFrameSequenceEdit
            // 
            this.groupFrameSequenceEdit.Controls.Add(this.comboBoxRegenerateSmoothing);
            this.groupFrameSequenceEdit.Controls.Add(this.comboBoxRegenerateDetail);
            this.groupFrameSequenceEdit.Controls.Add(this.labelControl6);
            this.groupFrameSequenceEdit.Controls.Add(this.labelControl7);
            this.groupFrameSequenceEdit.Controls.Add(this.buttonConvertToPointCloud);
            this.groupFrameSequenceEdit.Controls.Add(this.buttonRegeneratePointCloud);
            this.groupFrameSequenceEdit.Controls.Add(this.buttonOpenFrameEditingTool);
            resources.ApplyResources(this.groupFrameSequenceEdit, "groupFrameSequenceEdit");
            this.groupFrameSequenceEdit.Name = "groupFrameSequenceEdit";
            // 
            // comboBoxRegenerateSmoothing
            // 
            resources.ApplyResources(this.comboBoxRegenerateSmoothing, "comboBoxRegenerateSmoothing");
            this.comboBoxRegenerateSmoothing.Name = "comboBoxRegenerateSmoothing";
            this.comboBoxRegenerateSmoothing.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(((ButtonPredefines)(resources.GetObject("comboBoxRegenerateSmoothing.Properties.Buttons"))))});
            this.comboBoxRegenerateSmoothing.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.comboBoxRegenerateSmoothing.SelectedIndexChanged += new System.EventHandler(this.comboBoxRegenerateSmoothing_SelectedIndexChanged);
            // 
            // comboBoxRegenerateDetail
            // 
            resources.ApplyResources(this.comboBoxRegenerateDetail, "comboBoxRegenerateDetail");
            this.comboBoxRegenerateDetail.Name = "comboBoxRegenerateDetail";
            this.comboBoxRegenerateDetail.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(((ButtonPredefines)(resources.GetObject("comboBoxRegenerateDetail.Properties.Buttons"))))});
            this.comboBoxRegenerateDetail.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.comboBoxRegenerateDetail.SelectedIndexChanged += new System.EventHandler(this.comboBoxRegenerateDetail_SelectedIndexChanged);
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl7.Name = "labelControl7";
            // 
            // buttonConvertToPointCloud
            // 
            resources.ApplyResources(this.buttonConvertToPointCloud, "buttonConvertToPointCloud");
            this.buttonConvertToPointCloud.Name = "buttonConvertToPointCloud";
            this.buttonConvertToPointCloud.Click += new System.EventHandler(this.buttonConvertToPointCloud_Click);
            // 
            // buttonRegeneratePointCloud
            // 
            resources.ApplyResources(this.buttonRegeneratePointCloud, "buttonRegeneratePointCloud");
            this.buttonRegeneratePointCloud.Name = "buttonRegeneratePointCloud";
            this.buttonRegeneratePointCloud.Click += new System.EventHandler(this.buttonRegeneratePointCloud_Click);
            // 
            // buttonOpenFrameEditingTool
            // 
            resources.ApplyResources(this.buttonOpenFrameEditingTool, "buttonOpenFrameEditingTool");
            this.buttonOpenFrameEditingTool.Name = "buttonOpenFrameEditingTool";
            this.buttonOpenFrameEditingTool.Click += new System.EventHandler(this.buttonOpenFrameEditingTool_Click);
            // 
            // FrameSequenceCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupFrameSequenceEdit);
            this.Controls.Add(this.simpleButtonDebTest);
            this.Name = "FrameSequenceCtrl";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.PostProcessCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.groupFrameSequenceEdit)).EndInit();
            this.groupFrameSequenceEdit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRegenerateSmoothing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxRegenerateDetail.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
