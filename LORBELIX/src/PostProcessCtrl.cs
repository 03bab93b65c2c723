/*
 * Runs the post-processing panel: it builds meshes or point sets from the selected scans, smooths,
 * erodes and decimates the selected meshes, and keeps its editors bound to application settings.
 * updateUI is the central refresh; project updates, entering the state, becoming visible, and
 * leaving or pressing Return in the vertex editor all call it. The decimation vertex count and the
 * decimation percentage slider drive each other through the selected meshes' vertex total. Each
 * side detaches the other's handler while it writes, so the two never feed back into each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static LORBELIX.Engine;
using CommonUI;
using CommonUI.Properties;
using Common;

namespace LORBELIX
{
    public partial class PostProcessCtrl : IProjectState
    {
        private ToolTipEnforcer tipEnforcer;
        // map generate type to combo box text
        private List<Tuple<GenerateType, string>> meshTypeLookup = new List<Tuple<GenerateType, string>>()
        {
            Tuple.Create(GenerateType.MESH, Common.Resources.Messages.UI_Mesh),
            Tuple.Create(GenerateType.POINTS, Common.Resources.Messages.UI_Points)
        };
        // map clean up type to combo box text
        private List<Tuple<PluggableScannerBase.CleanUpType, string>> cleanupLookup = new List<Tuple<PluggableScannerBase.CleanUpType, string>>()
        {
            Tuple.Create(PluggableScannerBase.CleanUpType.NONE, Common.Resources.Messages.UI_None),
            Tuple.Create(PluggableScannerBase.CleanUpType.RELAXED, Common.Resources.Messages.UI_Relaxed),
            Tuple.Create(PluggableScannerBase.CleanUpType.STANDARD, Common.Resources.Messages.UI_Standard),
            Tuple.Create(PluggableScannerBase.CleanUpType.HIGH, Common.Resources.Messages.UI_High),
            Tuple.Create(PluggableScannerBase.CleanUpType.EXTREME, Common.Resources.Messages.UI_Extreme),
        };

        /// <summary>
        /// Sets up bindings, combo items, super tips and the project-update subscription after the
        /// designer has built the controls.
        /// </summary>
        internal PostProcessCtrl()
        {
            InitializeComponent();
            // The mesh density slider is bound here, not in the designer, because its setting
            // belongs to PluggableScannerBase's settings, not this project's. Value is then set by
            // hand so the slider starts at the stored setting.
            trackBarControlMeshDensity.DataBindings.Add(new Binding("Value",
                    PluggableScannerBase.Properties.Settings.Default, "Processing_Decimate_On_Scan", true,
                    DataSourceUpdateMode.OnPropertyChanged));
            trackBarControlMeshDensity.Value = PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan;

            // These two-way bindings use the default update mode, so the setting changes when the
            // binding validates, not on every click.
            checkMarkerDetection.DataBindings.Add("Checked", Properties.Settings.Default, "Scanning_Markers_Enabled");
            checkIgnoreCutPlanes.DataBindings.Add("Checked", Properties.Settings.Default, "Processing_IgnoreCutPlanes");

            // generate type combo box initialization
            comboBoxGenerate.Properties.Items.Clear();
            // Items are added in list order, so a combo's SelectedIndex is also the index into its
            // lookup list; the Build and clean-up handlers depend on this match.
            foreach (var value in meshTypeLookup)
            {
                comboBoxGenerate.Properties.Items.Add(value.Item2);
            }

            // clean up type combo box initialization
            comboBoxCleanUp.Properties.Items.Clear();
            foreach (var value in cleanupLookup)
            {
                comboBoxCleanUp.Properties.Items.Add(value.Item2);
            }

            comboBoxGenerate.SetSuperTip(Resources.Generate_Title, Resources.PostProcessing_Generate_Text);
            checkMarkerDetection.SetSuperTip(Resources.Enable_Marker_Detection_Title, Resources.Enable_Marker_Detection_Text);
            checkIgnoreCutPlanes.SetSuperTip(Resources.Ignore_Preset_Cut_Planes_Title, Resources.Ignore_Preset_Cut_Planes_Text);
            erodeEdit.SetSuperTip(Resources.Erosion_Passes, Resources.Erosion_Passes_Text);
            smoothEdit.SetSuperTip(Resources.Smoothing_Passes, Resources.Smoothing_Passes_Text);
            erodeButton.SetSuperTip(Resources.Erode, Resources.Erode_Text);
            smoothButton.SetSuperTip(Resources.Smooth, Resources.Smooth_Text);
            spinEditDecimationVertices.SetSuperTip(Resources.Decimation_Vertices, Resources.Decimation_Vertices_Text);
            simpleButtonDecimate.SetSuperTip(Resources.Decimate, Resources.Decimate_Text);
            simpleButtonBuild.SetSuperTip(Resources.Build, Resources.Build_Text);
            comboBoxCleanUp.SetSuperTip(Resources.Clean_Up, Resources.Clean_Up_Text);

            tipEnforcer = new ToolTipEnforcer(this, this.toolTipController);

            // From here on, every engine project update refreshes this panel.
            EngineHandler.ProjectUpdate += UI_ProjectUpdate;
        }

        private void UI_ProjectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
        {
            updateUI();
        }

        /// <summary>
        /// Turns on multi-select in the scan tree and raises a project update, whose handler also
        /// calls updateUI; the direct call that follows refreshes the panel again.
        /// </summary>
        internal override void OnEnterState(Type previousType)
        {
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
            EngineHandler.CallProjectUpdate();
            updateUI();
        }

        /// <summary>
        /// Clears the scan tree flags on every exit. Moving to ScanSetupCtrl always proceeds; any
        /// other move is allowed only if CheckProjectModified returns true.
        /// </summary>
        internal override bool OnLeaveState(Type nextType)
        {
            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;
            if (nextType == typeof(ScanSetupCtrl))
            {
                return true;
            }

            return LORBELIX.UI.CheckProjectModified();
        }

        internal void updateUI()
        {
            updateOperationsUI();

            // Enable/Disable marker detection based on the license
            checkMarkerDetection.Enabled = Licensing.AllowMarkers;

            // Detached so that writing the computed count below does not run the reverse handler,
            // which would recompute the percentage from the rounded count.
            spinEditDecimationVertices.EditValueChanged -= spinEditDecimationVertices_EditValueChanged;

            var tol = Properties.Settings.Default.Processing_MeshDecimationResolution;
            var meshGroups = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.MeshOnly);
            // The count is the percentage of the selected meshes' total vertices, truncated. For
            // example, 12000 vertices at 25 gives 12000 / 100 * 25 = 3000.
            spinEditDecimationVertices.Value = (int)((float)Project.numVertices(meshGroups) / 100 * tol);

            spinEditDecimationVertices.EditValueChanged += spinEditDecimationVertices_EditValueChanged;

            //Build only if we have some scans selected
            simpleButtonBuild.Enabled = Project.nSelected(Project.SelectionFlags.ScanOnly | Project.SelectionFlags.SingleOnly) > 0;

            showToolTipDecimation();
        }

        private void updateOperationsUI()
        {
            var selectedMeshesCount = Project.nSelected(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MeshOnly);
            var selectedCount = Project.nSelected();
            // Every selected item must be a single loaded mesh. Any other item in the selection
            // makes the counts differ and disables all three buttons.
            var atLeastOneMeshSelected = (selectedMeshesCount > 0 && selectedMeshesCount == selectedCount);

            smoothButton.Enabled = atLeastOneMeshSelected;
            erodeButton.Enabled = atLeastOneMeshSelected;
            simpleButtonDecimate.Enabled = atLeastOneMeshSelected;
        }

        private void smoothButton_Click(object sender, EventArgs e)
        {
            Engine.SmoothSelected();
        }

        private void erodeButton_Click(object sender, EventArgs e)
        {
            Engine.ErodeSelected();
        }

        private void simpleButtonDecimate_Click(object sender, EventArgs e)
        {
            LORBELIX.UI.Decimate();
        }

        private void PostProcessCtrl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                updateUI();
            }
        }

        private void showToolTipDecimation()
        {
            // The tooltip always shows the slider's current percentage, for example "25%".
            var tol = trackBarControlContrastTolerance.Value;
            trackBarControlContrastTolerance.ToolTip = tol.ToString() + "%";
        }

        private void trackBarControlContrastTolerance_ValueChanged(object sender, EventArgs e)
        {
            // The setting is written first because updateUI reads the percentage from the setting,
            // not from the slider, when it recomputes the vertex count.
            Properties.Settings.Default.Processing_MeshDecimationResolution = trackBarControlContrastTolerance.Value;
            updateUI();
        }

        private void spinEditDecimationVertices_EditValueChanged(object sender, EventArgs e)
        {
            var value = (int)spinEditDecimationVertices.Value;
            var meshGroups = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly |Project.SelectionFlags.SelectedOnly | Project.SelectionFlags.MeshOnly);
            // Converts the typed count back to a percentage, truncated and clamped to the slider's
            // 5–95 range. For example, 3000 of 12000 gives 25, while 100 of 12000 gives 0 and is
            // raised to 5.
            var tol = (int)(100.0 * value / Project.numVertices(meshGroups));
            tol = Math.Max(tol, trackBarControlContrastTolerance.Properties.Minimum);
            tol = Math.Min(tol, trackBarControlContrastTolerance.Properties.Maximum);

            // The setting is bound to the slider's Value, so writing it moves the slider.
            // Detaching the slider's handler stops updateUI from overwriting the count the user is
            // still typing.
            trackBarControlContrastTolerance.ValueChanged -= trackBarControlContrastTolerance_ValueChanged;
            Properties.Settings.Default.Processing_MeshDecimationResolution = tol;
            trackBarControlContrastTolerance.ValueChanged += trackBarControlContrastTolerance_ValueChanged;

            showToolTipDecimation();
        }

        /// <summary>
        /// Leaving the editor snaps the typed count to the value that the clamped percentage
        /// produces.
        /// </summary>
        private void spinEditDecimationVertices_Leave(object sender, EventArgs e)
        {
            updateUI();
        }

        private void spinEditDecimationVertices_KeyDown(object sender, KeyEventArgs e)
        {
            // Return does the same snapping as leaving the editor, without moving focus.
            if (e.KeyCode == Keys.Return)
            {
                updateUI();
            }
        }

        private void simpleButtonBuild_Click(object sender, EventArgs e)
        {
            // The combo's SelectedIndex is used directly as the lookup index, so this needs an
            // item to be selected.
            var selected = meshTypeLookup[comboBoxGenerate.SelectedIndex];
            var groups = Project.getSelectedGroups();

            // Processing runs only when CheckGroupsModified returns true for the selected groups.
            if (UI.CheckGroupsModified(groups))
                Engine.ProcessGroups(groups, selected.Item1);
        }

        private void comboBoxCleanUp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The engine receives the clean-up choice as the integer value of the enum.
            var selected = cleanupLookup[comboBoxCleanUp.SelectedIndex];
            Engine.SetCleanUpType((int)selected.Item1);
        }

        private void ResetCutPlaneButton_Click(object sender, EventArgs e)
        {
            Engine.ResetScansCutPlanes();
        }

        private void trackBarControlMeshDensity_ValueChanged(object sender, EventArgs e)
        {
            var value = trackBarControlMeshDensity.Value;
            // The setting gets no binding round-trip here; it is written directly, and the tooltip
            // shows the new percentage.
            PluggableScannerBase.Properties.Settings.Default.Processing_Decimate_On_Scan = value;
            trackBarControlMeshDensity.ToolTip = value.ToString() + "%";
        }

        private void simpleButtonDebTest_Click(object sender, EventArgs e)
        {
        }
    }
}
