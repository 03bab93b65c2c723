/*
 * Lets the user choose a reference scan and a target mesh, keeps each chosen one loaded and locked
 * in the engine, and reprojects the reference's texture onto the target at the size from the
 * texture size control. The two selected IDs live in fields that the selection handlers update and
 * that decide whether the reproject button is enabled. Entering the state or a full project update
 * unloads everything and rebuilds both pickers, which drops any selection.
 */
using System;
using System.Collections.Generic;
using Common;
using DevExpress.XtraEditors;
using CommonUI;
using Common.Resources;

namespace LORBELIX {
	public class ReprojectTextureCtrlN : IProjectState {
		private ToolTipEnforcer tipEnforcer;
		private string referenceID;
		private string targetID;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControlMain;
		private DevExpress.XtraEditors.SimpleButton simpleButtonReproject;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private ScanSelectionCombo ssTarget;
		private ScanSelectionCombo ssReference;
		private System.Windows.Forms.FolderBrowserDialog ExportFolderBrowser;
		private TextureSizeCtrl textureSizeCtrl;
		private DevExpress.Utils.ToolTipController toolTipController;

		/// <summary>
		/// InitializeComponent must run first, since it creates the combos the tooltips attach to.
		/// </summary>
		internal ReprojectTextureCtrlN() {
			InitializeComponent();
			UIUtility.SetSuperTip(ssTarget.scanComboBox, CommonUI.Properties.Resources.Target_Destination_Model,
				CommonUI.Properties.Resources.Target_Destination_Model_Text);
			UIUtility.SetSuperTip(ssReference.scanComboBox, CommonUI.Properties.Resources.Reference_Source_Model,
				CommonUI.Properties.Resources.Reference_Source_Model_Text);
			init();
			updateUI();
			tipEnforcer = new ToolTipEnforcer(this, toolTipController);
		}

		/// <summary>
		/// Resets to a clean state by unloading all groups, clearing both IDs and rebuilding the
		/// lists, with the reference and target lists built from different selection flags. With no
		/// reference candidates the error is reported and the whole control is disabled.
		/// </summary>
		void init() {
			if (!UI.Exists) {
				return;
			}

			Engine.UnloadAll();
			referenceID = null;
			targetID = null;
			ssReference.BuildScanList(ScanSelectionCombo.ScanSelectionFlags.MeshesOnly | ScanSelectionCombo.ScanSelectionFlags.ScansOnly);
			ssTarget.BuildScanList(ScanSelectionCombo.ScanSelectionFlags.MeshesOnly | ScanSelectionCombo.ScanSelectionFlags.HideGroupedScans);
			if (ssReference.Count == 0) {
				Report.Error(Errors.NoScansValidForReprojection);
				Enabled = false;
				return;
			}

			Enabled = true;
		}

		/// <summary>
		/// Reprojection needs two distinct selections, so reference "A" with target "A" leaves the
		/// button off.
		/// </summary>
		void updateUI() {
			simpleButtonReproject.Enabled = !String.IsNullOrEmpty(referenceID)
				&& !String.IsNullOrEmpty(targetID)
				&& referenceID != targetID;
		}

		void unloadScan(string scanID) {
			if (String.IsNullOrEmpty(scanID)) {
				return;
			}

			Engine.UnlockGroup(scanID);
			Engine.UnloadGroup(scanID);
		}

		void loadScan(string scanID) {
			if (String.IsNullOrEmpty(scanID) || Project.isLoaded(scanID)) {
				return;
			}

			Engine.LoadGroup(scanID);
			Engine.LockGroup(scanID);
			Project.recenter();
		}

		/// <summary>
		/// The old reference is unloaded only if the target does not also use it. With reference
		/// "A" and target "A", switching the reference to "B" keeps "A" loaded for the target.
		/// </summary>
		private void ssReference_SelectedIndexChanged(object sender, EventArgs e) {
			if (referenceID != targetID) {
				unloadScan(referenceID);
			}
			referenceID = ssReference.GetSelectedScan();
			loadScan(referenceID);
			updateUI();
		}

		private void ssTarget_SelectedIndexChanged(object sender, EventArgs e) {
			if (targetID != referenceID) {
				unloadScan(targetID);
			}
			targetID = ssTarget.GetSelectedScan();
			loadScan(targetID);
			updateUI();
		}

		private void simpleButtonReproject_Click(object sender, EventArgs e) {
			// Args
			var textureSize = textureSizeCtrl.textureSize;
			var refIDs = new List<string> { referenceID };
			var targetIDs = targetID;

			// Do reprojection
			var success = Engine.ReprojectUVTexture(refIDs, targetIDs, textureSize.Width, textureSize.Height);
			// On failure the project view is left as it was.
			if (!success) {
				Report.Error(Errors.Texture_InternalError);
				return;
			}

			// Reload target scan to display
			Project.deselectAll();
			// Reloads and selects the target so the reprojected texture is shown, then signals a
			// project update.
			Project.loadGroup(targetID);
			Project.select(targetID);
			Project.recenter();
			EngineHandler.CallProjectUpdate();
		}

		internal override void OnEnterState(Type previousType) {
			init();
			updateUI();
			EngineHandler.ProjectUpdate += UI_ProjectUpdate;
		}

		/// <summary>
		/// Returns false, keeping this state active, when UI.CheckProjectModified returns false.
		/// Otherwise it clears the pickers and detaches the handler attached in OnEnterState, so
		/// repeated entries do not stack it.
		/// </summary>
		internal override bool OnLeaveState(Type nextType) {
			if (!UI.CheckProjectModified()) {
				return false;
			}

			ssReference.Clear();
			ssTarget.Clear();
			updateUI();
			EngineHandler.ProjectUpdate -= UI_ProjectUpdate;
			return true;
		}

		/// <summary>
		/// Partial updates are ignored; a full one resets the selections and reloads the lists.
		/// </summary>
		void UI_ProjectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate) {
			if (!fullUpdate) {
				return;
			}

			init();
			updateUI();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReprojectTextureCtrlN));
			this.groupControlMain = new DevExpress.XtraEditors.GroupControl();
			this.textureSizeCtrl = new TextureSizeCtrl();
			this.simpleButtonReproject = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.ssTarget = new ScanSelectionCombo();
			this.ssReference = new ScanSelectionCombo();
			this.ExportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).BeginInit();
			this.groupControlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupControlMain
			// 
			this.groupControlMain.Controls.Add(this.textureSizeCtrl);
			this.groupControlMain.Controls.Add(this.simpleButtonReproject);
			this.groupControlMain.Controls.Add(this.labelControl3);
			this.groupControlMain.Controls.Add(this.labelControl2);
			this.groupControlMain.Controls.Add(this.ssTarget);
			this.groupControlMain.Controls.Add(this.ssReference);
			resources.ApplyResources(this.groupControlMain, "groupControlMain");
			this.groupControlMain.Name = "groupControlMain";
			// 
			// textureSizeCtrl
			// 
			resources.ApplyResources(this.textureSizeCtrl, "textureSizeCtrl");
			this.textureSizeCtrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
			this.textureSizeCtrl.Name = "textureSizeCtrl";
			// 
			// simpleButtonReproject
			// 
			resources.ApplyResources(this.simpleButtonReproject, "simpleButtonReproject");
			this.simpleButtonReproject.Name = "simpleButtonReproject";
			this.simpleButtonReproject.Click += new System.EventHandler(this.simpleButtonReproject_Click);
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// ssTarget
			// 
			resources.ApplyResources(this.ssTarget, "ssTarget");
			this.ssTarget.Name = "ssTarget";
			this.ssTarget.SelectedIndex = -1;
			this.ssTarget.SelectedIndexChanged += new ScanSelectionCombo.SelectedIndexChangedEventHandler(this.ssTarget_SelectedIndexChanged);
			// 
			// ssReference
			// 
			resources.ApplyResources(this.ssReference, "ssReference");
			this.ssReference.Name = "ssReference";
			this.ssReference.SelectedIndex = -1;
			this.ssReference.SelectedIndexChanged += new ScanSelectionCombo.SelectedIndexChangedEventHandler(this.ssReference_SelectedIndexChanged);
			// 
			// toolTipController
			// 
			this.toolTipController.AutoPopDelay = 5000000;
			// 
			// ReprojectTextureCtrlN
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControlMain);
			this.Name = "ReprojectTextureCtrlN";
			((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).EndInit();
			this.groupControlMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
