/*
 * Runs a preset setup mode that prepares scanner alignment and cutting-plane defaults in a
 * separate preset project. OnEnterState saves the rotary and cut-plane-render settings and then
 * overrides them. It clears the current project and loads or creates the preset project in the
 * scanner manager's directory. OnLeaveState puts those settings back and reloads the scan project
 * named in Paths_ScanProject. In between, the buttons and the offset editor act on that preset
 * project, and updateUI re-evaluates which buttons are enabled after each action and after every
 * engine calibration or project event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommonUI;
using CommonUI.Properties;

using Common;
using Common.Resources;

namespace LORBELIX {
    public class PresetCtrl : IProjectState {
        private ToolTipEnforcer tipEnforcer;
        /// <summary>
        /// Filled by overrideScanSettings and read back by restoreScanSettings, so they only hold
        /// meaningful values between those two calls.
        /// </summary>
        private bool savedIgnoreCutPlanes;
        private int savedGenerateType;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlPresetAlignment;
        private DevExpress.XtraEditors.GroupControl groupControlPresetCuttingPlane;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPresetAlignment;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPresetCutPlane;
        private DevExpress.XtraEditors.SimpleButton simpleButtonResetAlignment;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditCutPlaneOffset;
        private DevExpress.XtraEditors.SimpleButton simpleButtonResetCutPlane;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private ScanButtonCtrl scanButtonCtrl;
        private DevExpress.Utils.ToolTipController toolTipController;

        /// <summary>
        /// These initializers capture settings at construction, but OnEnterState captures them
        /// again, so OnLeaveState restores the values that were current when the mode was entered.
        /// </summary>
        private bool prevD3DRenderCutPlanes = Properties.Settings.Default._D3DRenderCutPlanes;
        private bool prevRotaryEnabled = Properties.Settings.Default.Scanning_Rotary_Enabled;

        internal PresetCtrl() {
            InitializeComponent();

            // The engine raises these events on calibration and project changes, and each handler
            // only refreshes the button states.
            EngineHandler.CalibrationUpdate += new EngineHandler.CalibrationEventHandler(Engine_CalibrationUpdate);
            EngineHandler.ProjectUpdate += new EngineHandler.ProjectEventHandler(Engine_ProjectUpdate);

            UIUtility.SetSuperTip(simpleButtonResetAlignment, CommonUI.Properties.Resources.Clear_Preset_Alignment, CommonUI.Properties.Resources.Clear_Preset_Alignment_Text);
            UIUtility.SetSuperTip(simpleButtonPresetAlignment, CommonUI.Properties.Resources.Set_Preset_Alignment, CommonUI.Properties.Resources.Set_Preset_Alignment_Text);
            UIUtility.SetSuperTip(simpleButtonResetCutPlane, CommonUI.Properties.Resources.Preset_ResetCutPlanes, CommonUI.Properties.Resources.Preset_ResetCutPlanes_Text);
            UIUtility.SetSuperTip(simpleButtonPresetCutPlane, CommonUI.Properties.Resources.Preset_SetCutPlanes, CommonUI.Properties.Resources.Preset_SetCutPlanes_Text);
            tipEnforcer = new ToolTipEnforcer(this, toolTipController);
            updateUI();
        }

        private void Engine_CalibrationUpdate(Common.EngineHandler.CalibrationEventState state, string _scannerID) {
            updateUI();
        }

        private void Engine_ProjectUpdate(Common.EngineHandler.ProjectEventState state, bool fullUpdate) {
            updateUI();
        }

        /// <summary>
        /// Setting the preset alignment needs more than one scanner: with one scanner the button is
        /// disabled. Each reset button is enabled only when there is something to reset. The preset
        /// cut plane button is not touched here.
        /// </summary>
        private void updateUI() {
            bool hasAlignment = PluggableScannerBase.ScannerManager.HasPresetAlignment();
            bool hasCutPlane = PluggableScannerBase.ScannerManager.HasCutPlane();

            simpleButtonResetCutPlane.Enabled = hasCutPlane;
            simpleButtonPresetAlignment.Enabled = PluggableScannerBase.ScannerManager.NumScanners > 1;
            simpleButtonResetAlignment.Enabled = hasAlignment;
        }

        /// <summary>
        /// The old settings must be read before they are overwritten. The project update is raised
        /// once the overrides are in place, and the project is cleared before the preset is opened.
        /// </summary>
        internal override void OnEnterState(Type previousType) {
            prevD3DRenderCutPlanes = Properties.Settings.Default._D3DRenderCutPlanes;
            prevRotaryEnabled = Properties.Settings.Default.Scanning_Rotary_Enabled;
            Properties.Settings.Default.Scanning_Rotary_Enabled = false;
            Properties.Settings.Default._D3DRenderCutPlanes = true;
            Common.EngineHandler.CallProjectUpdate();
            Project.clear();

            // If no valid project exists at this path, a new one is created there. Otherwise the
            // existing preset is loaded.
            string preset = System.IO.Path.Combine(PluggableScannerBase.ScannerManager.Dir, ".fs3d_preset");
            bool presetLoaded;
            if (!Project.isValidProject(preset)) {
                presetLoaded = Engine.NewProjectPath(preset);
            }
            else {
                presetLoaded = Engine.LoadProjectPath(preset);
            }

            // Emptying Paths_ScanProject matters because OnLeaveState reloads the project from
            // that setting.
            if (!presetLoaded) {
                Report.Error(Errors.PresetInitFail);
                Properties.Settings.Default.Paths_ScanProject = "";
            }

            Engine.LoadAll();
            // Selects every group, so all groups loaded from the preset start out selected.
            foreach (string group in Project.groups.Keys) {
                Project.select(group);
            }

            Common.EngineHandler.CallProjectUpdate();
            updateUI();
        }

        /// <returns>True if ok to continue</returns>
        internal override bool OnLeaveState(Type nextType) {
            // Undoes the OnEnterState overrides in the same pairing. The return value is always
            // true, so leaving this state is never blocked.
            Properties.Settings.Default.Scanning_Rotary_Enabled = prevRotaryEnabled;
            Properties.Settings.Default._D3DRenderCutPlanes = prevD3DRenderCutPlanes;
            Common.EngineHandler.CallProjectUpdate();
            Project.clear();

            if (!Engine.LoadProjectPath(Properties.Settings.Default.Paths_ScanProject)) {
                Properties.Settings.Default.Paths_ScanProject = "";
            }
            return true;
        }

        private void simpleButtonPresetAlignment_Click(object sender, EventArgs e) {
            // After the transform is stored, each group is unlocked.
            Engine.SetPresetTransform();
            List<string> scanGroupKeys = Project.getGroups(Project.SelectionFlags.None);
            foreach (string groupKey in scanGroupKeys) {
                Engine.UnlockGroup(groupKey);
            }
            updateUI();
        }

        private void simpleButtonResetAlignment_Click(object sender, EventArgs e) {
            Engine.ResetPresetTransform();
            updateUI();
            Report.Success(CommonUI.Properties.Resources.Preset_AlignmentCleared);
        }

        private void simpleButtonPresetCutPlane_Click(object sender, EventArgs e) {
            Engine.PresetCutPlane();
            updateUI();
        }

        private void simpleButtonResetCutPlane_Click(object sender, EventArgs e) {
            // Clears the preset cut plane and also every scan's own cut plane, unlike the
            // scan-only reset below.
            Engine.ResetCutPlane();
            Engine.ResetScansCutPlanes();
            updateUI();
            Report.Success(Messages.AllCutPlanesCleared);
        }

        private void simpleButtonResetScanCutPlane_Click(object sender, EventArgs e) {
            Engine.ResetScansCutPlanes();
            updateUI();
        }

        /// <summary>
        /// Forces cut planes to be ignored and mesh generation for the preset scan.
        /// _IgnoreRotaryTransform is not saved because restoreScanSettings always sets it back to
        /// false.
        /// </summary>
        private void overrideScanSettings() {
            savedIgnoreCutPlanes = Properties.Settings.Default.Processing_IgnoreCutPlanes;
            savedGenerateType = Properties.Settings.Default.Scanning_Generation_Type;
            Properties.Settings.Default.Processing_IgnoreCutPlanes = true;
            Properties.Settings.Default.Scanning_Generation_Type = (int)Engine.GenerateType.MESH;
            Properties.Settings.Default._IgnoreRotaryTransform = true;
        }

        private void restoreScanSettings() {
            Properties.Settings.Default.Processing_IgnoreCutPlanes = savedIgnoreCutPlanes;
            Properties.Settings.Default.Scanning_Generation_Type = savedGenerateType;
            Properties.Settings.Default._IgnoreRotaryTransform = false;
		}

		private void scanButtonCtrl_Click(object sender, EventArgs e) {
			// All existing groups are deleted first, so the preset scan replaces them. The finally
			// block restores the settings even if the scan throws.
			Project.deleteGroups(Project.getGroups(Project.SelectionFlags.None));
			try {
				overrideScanSettings();
				Engine.ScanWithSettings();
			}
			finally {
				restoreScanSettings();
			}
		}

		private void spinEditCutPlaneOffset_EditValueChanged(object sender, EventArgs e) {
			float newCutPlaneOffset = (float)spinEditCutPlaneOffset.Value;
			List<string> scanGroupKeys = Project.getGroups(Project.SelectionFlags.None);
			if (scanGroupKeys == null || scanGroupKeys.Count == 0) {
				return;
			}

			// Any group that is null or has no first scan is skipped, so groups after it still
			// get the new offset.
			foreach (string scanGroupKey in scanGroupKeys) {
				ScanGroup sg = Project.getGroup(scanGroupKey);
				if (sg == null) {
					continue;
				}
				PluggableScannerBase.Scan scan = sg.FirstScan();
				if (scan == null) {
					continue;
				}

				// Removing the old offset before adding the new one keeps changes from stacking.
				// For example, a distance of 10 with an old offset of 2 and a new offset of 3
				// gives 10 − 2 + 3 = 11, and the stored offset becomes 3.
				scan.cutPlaneDistance -= scan.cutPlaneOffset;
				scan.cutPlaneDistance += newCutPlaneOffset;
                // The registrator gets the adjusted distance for this group before the scan is
                // saved.
                Registrator.REG_CutPlaneSetDistance(scanGroupKey, scan.cutPlaneDistance);
				scan.cutPlaneOffset = newCutPlaneOffset;
				scan.Save();

				// The scanner that produced the scan gets the same shift, so the offset also
				// applies to its future scans. The step is skipped if no scanner has that ID.
				PluggableScannerBase.Scanner scanner = PluggableScannerBase.ScannerManager.GetScannerByID(scan.ScannerID);
				if (scanner != null) {
					scanner.cutPlaneDistance -= scanner.cutPlaneOffset;
					scanner.cutPlaneDistance += newCutPlaneOffset;
					scanner.cutPlaneOffset = newCutPlaneOffset;
					scanner.Save();
				}
			}
		}

        /// <summary>
        /// Disposes the designer container, which owns the tooltip controller, and then the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the click and change handlers. The offset editor is bound to
        /// the Scanning_Preset_CutPlaneOffset setting and updates it on property change. Its
        /// increment decimal {1,0,0,65536} has scale 1, which means steps of 0.1.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetCtrl));
            this.groupControlPresetAlignment = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonResetAlignment = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonPresetAlignment = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlPresetCuttingPlane = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditCutPlaneOffset = new DevExpress.XtraEditors.SpinEdit();
            this.simpleButtonResetCutPlane = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonPresetCutPlane = new DevExpress.XtraEditors.SimpleButton();
            this.scanButtonCtrl = new ScanButtonCtrl();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPresetAlignment)).BeginInit();
            this.groupControlPresetAlignment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPresetCuttingPlane)).BeginInit();
            this.groupControlPresetCuttingPlane.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCutPlaneOffset.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlPresetAlignment
            // 
            this.groupControlPresetAlignment.Controls.Add(this.simpleButtonResetAlignment);
            this.groupControlPresetAlignment.Controls.Add(this.simpleButtonPresetAlignment);
            resources.ApplyResources(this.groupControlPresetAlignment, "groupControlPresetAlignment");
            this.groupControlPresetAlignment.Name = "groupControlPresetAlignment";
            // 
            // simpleButtonResetAlignment
            // 
            resources.ApplyResources(this.simpleButtonResetAlignment, "simpleButtonResetAlignment");
            this.simpleButtonResetAlignment.Image = global::LORBELIX.Properties.Resources.i16x16_misc_delete;
            this.simpleButtonResetAlignment.Name = "simpleButtonResetAlignment";
            this.simpleButtonResetAlignment.Click += new System.EventHandler(this.simpleButtonResetAlignment_Click);
            // 
            // simpleButtonPresetAlignment
            // 
            resources.ApplyResources(this.simpleButtonPresetAlignment, "simpleButtonPresetAlignment");
            this.simpleButtonPresetAlignment.Image = global::LORBELIX.Properties.Resources._16x16_set_reference;
            this.simpleButtonPresetAlignment.Name = "simpleButtonPresetAlignment";
            this.simpleButtonPresetAlignment.Click += new System.EventHandler(this.simpleButtonPresetAlignment_Click);
            // 
            // groupControlPresetCuttingPlane
            // 
            this.groupControlPresetCuttingPlane.Controls.Add(this.labelControl2);
            this.groupControlPresetCuttingPlane.Controls.Add(this.labelControl1);
            this.groupControlPresetCuttingPlane.Controls.Add(this.spinEditCutPlaneOffset);
            this.groupControlPresetCuttingPlane.Controls.Add(this.simpleButtonResetCutPlane);
            this.groupControlPresetCuttingPlane.Controls.Add(this.simpleButtonPresetCutPlane);
            resources.ApplyResources(this.groupControlPresetCuttingPlane, "groupControlPresetCuttingPlane");
            this.groupControlPresetCuttingPlane.Name = "groupControlPresetCuttingPlane";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEditCutPlaneOffset
            // 
            this.spinEditCutPlaneOffset.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Scanning_Preset_CutPlaneOffset", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.spinEditCutPlaneOffset.EditValue = global::LORBELIX.Properties.Settings.Default.Scanning_Preset_CutPlaneOffset;
            resources.ApplyResources(this.spinEditCutPlaneOffset, "spinEditCutPlaneOffset");
            this.spinEditCutPlaneOffset.Name = "spinEditCutPlaneOffset";
            this.spinEditCutPlaneOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditCutPlaneOffset.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditCutPlaneOffset.EditValueChanged += new System.EventHandler(this.spinEditCutPlaneOffset_EditValueChanged);
            // 
            // simpleButtonResetCutPlane
            // 
            resources.ApplyResources(this.simpleButtonResetCutPlane, "simpleButtonResetCutPlane");
            this.simpleButtonResetCutPlane.Image = global::LORBELIX.Properties.Resources.i16x16_misc_delete;
            this.simpleButtonResetCutPlane.Name = "simpleButtonResetCutPlane";
            this.simpleButtonResetCutPlane.Click += new System.EventHandler(this.simpleButtonResetCutPlane_Click);
            // 
            // simpleButtonPresetCutPlane
            // 
            resources.ApplyResources(this.simpleButtonPresetCutPlane, "simpleButtonPresetCutPlane");
            this.simpleButtonPresetCutPlane.Image = global::LORBELIX.Properties.Resources._16x16_tool_cutplane;
            this.simpleButtonPresetCutPlane.Name = "simpleButtonPresetCutPlane";
            this.simpleButtonPresetCutPlane.Click += new System.EventHandler(this.simpleButtonPresetCutPlane_Click);
            // 
            // scanButtonCtrl
            // 
            resources.ApplyResources(this.scanButtonCtrl, "scanButtonCtrl");
            this.scanButtonCtrl.Name = "scanButtonCtrl";
            this.scanButtonCtrl.Click += new System.EventHandler(this.scanButtonCtrl_Click);
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 5000000;
            // 
            // PresetCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scanButtonCtrl);
            this.Controls.Add(this.groupControlPresetCuttingPlane);
            this.Controls.Add(this.groupControlPresetAlignment);
            this.Name = "PresetCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPresetAlignment)).EndInit();
            this.groupControlPresetAlignment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPresetCuttingPlane)).EndInit();
            this.groupControlPresetCuttingPlane.ResumeLayout(false);
            this.groupControlPresetCuttingPlane.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCutPlaneOffset.Properties)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
