/*
 * Lays out a scanner's live view: up to three AdvanceCameraPanel instances in nested split
 * containers, plus a projector panel holding the advanced group and the normal and HDR settings
 * controls. The constructor builds panels from scanner.GetCameraNames, wires the scanner-settings
 * button and subscribes to camera, calibration and settings changes. Camera and calibration events
 * are re-posted to the EngineHandler thread before UpdateCameraPanels resizes the splits and
 * refreshes each panel. UpdateSettingsUI shows one of the two settings controls and sizes the
 * projector panel to fit.
 */
using AdvanceEngine;
using Common;
using DevExpress.XtraEditors;
using PluggableScannerBaseUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AdvanceUI
{
	public partial class AdvanceLiveCtrl : LiveCtrl
	{
		/// <summary>
		/// Three slots by position: 0 and 1 are the measuring cameras and 2 is texture. A slot
		/// with no reported camera stays null and is skipped when docking and updating.
		/// </summary>
		private readonly AdvanceCameraPanel[] cameraPanels = new AdvanceCameraPanel[3];
		/// <summary>
		/// Docked at the bottom; collapsing or expanding its group re-runs UpdateSettingsUI, whose
		/// height sum includes advancedCtrl.Height.
		/// </summary>
		private readonly AdvanceAdvancedCtrl advancedCtrl;
        private readonly AdvanceSettingCtrl settingsCtrl;
        /// <summary>
        /// Both heights are read before Dock is set to Fill, and UpdateSettingsUI sizes the
        /// projector panel from them.
        /// </summary>
        private readonly int settingsHeight;
        private readonly AdvanceHDRSettingCtrl hdrSettingsCtrl;
        private readonly int hdrSettingsHeight;

        /// <summary>
        /// One scanner settings form per make, created on first click and then reused.
        /// </summary>
        private PTGreyScannerSettings PTGreyScannerSettingsForm;
        private SpinnakerScannerSettings spinnakerScannerSettingsForm;
        private BaslerScannerSettings baslerScannerSettingsForm;
        private TB2ScannerSettings tb2ScannerSettingsForm;

        private AdvanceScanner advanceScanner { get { return scanner as AdvanceScanner; } }

        internal AdvanceLiveCtrl(string _scannerID)
			: base(_scannerID)
		{
			InitializeComponent();

			// Without an AdvanceScanner the constructor stops here, so panels, settings controls
			// and subscriptions stay unset; later handlers check advanceScanner for null.
			if (advanceScanner == null) return;

			var camIDs = scanner.GetCameraNames();
			// Example: two names fill slots 0 and 1 and leave the texture slot null; five names
			// use only the first three.
			for (var i = 0; i < Math.Min(camIDs.Count, cameraPanels.Length); i++)
			{
				cameraPanels[i] = new AdvanceCameraPanel(advanceScanner, camIDs[i], i); // Change UI
			}


			// Create and add group
			advancedCtrl = new AdvanceAdvancedCtrl(_scannerID);
			panelControlProjector.Controls.Add(advancedCtrl);
			advancedCtrl.Dock = DockStyle.Bottom;
			advancedCtrl.advancedGroupControl.GroupCollapsed += advancedGroupControl_GroupHeightModified;
			advancedCtrl.advancedGroupControl.GroupExpanded += advancedGroupControl_GroupHeightModified;
            
            settingsCtrl = new AdvanceSettingCtrl( _scannerID );
            this.settingsHeight = settingsCtrl.Height;
            panelControlProjector.Controls.Add(settingsCtrl);
            // Both settings controls fill the same space; UpdateSettingsUI keeps only one visible.
            settingsCtrl.Dock = DockStyle.Fill;

            hdrSettingsCtrl = new AdvanceHDRSettingCtrl( _scannerID );
            hdrSettingsHeight = hdrSettingsCtrl.Height;
            panelControlProjector.Controls.Add(hdrSettingsCtrl);
            hdrSettingsCtrl.Dock = DockStyle.Fill;

			// Must run after all three controls exist, since it reads each of them.
			UpdateSettingsUI();

			// Add Controls
			splitContainerControl1.Panel1.Controls.Add(cameraPanels[0]);

			// Panel 0 sits in the outer top pane; panels 1 and 2 share the inner split in the
			// outer bottom pane.
			splitContainerControl2.Panel1.Controls.Add(cameraPanels[1]);
			splitContainerControl2.Panel2.Controls.Add(cameraPanels[2]);

			foreach (var panel in cameraPanels) if (panel != null) panel.Dock = DockStyle.Fill;//Dock Panels.

			// One button serves every make; buttonScannerSettingClick chooses the form.
			buttonScannerSettings.ItemClick += buttonScannerSettingClick;//为已统一的界面 添加方案设置等按钮的点击事件
			buttonScannerSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;//设置方案设置等按钮的可见性

			// Once updated, update UI.
			advanceScanner.CameraChanged += advanceScanner_CameraChanged;
			EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
			// Detaches the CameraChanged, calibration and Settings.Default events.
			this.Disposed += disposing;

            // Listen for scanning properties
            PluggableScannerBase.Properties.Settings.Default.PropertyChanged += DefaultOnPropertyChanged;

			// First layout pass; later passes come from camera and calibration events.
			UpdateCameraPanels();
		}

		private void advancedGroupControl_GroupHeightModified(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
		{
			UpdateSettingsUI();
		}

		/// <summary>
		/// Unsubscribe from engine and scanner events when the control is disposed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void disposing(object sender, EventArgs e)
		{
			EngineHandler.CalibrationUpdate -= this.EngineHandler_CalibrationUpdate;
			PluggableScannerBase.Properties.Settings.Default.PropertyChanged -= DefaultOnPropertyChanged;

			if (advanceScanner == null) return;
			advanceScanner.CameraChanged -= advanceScanner_CameraChanged;
		}

		/// <summary>
		/// Only NEW_CALIB_DATA matters. Off the EngineHandler thread the call re-posts itself with
		/// the same arguments and returns, so UpdateCameraPanels runs on that thread.
		/// </summary>
		private void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
			if (advanceScanner == null || state != EngineHandler.CalibrationEventState.NEW_CALIB_DATA) return;

		    if (EngineHandler.InvokeRequired)
		    {
		        EngineHandler.BeginInvoke( new Action(()=> EngineHandler_CalibrationUpdate(state, _scannerID)) );
                return;
		    }

			UpdateCameraPanels();
		}

	    private void advanceScanner_CameraChanged(string _scannerID, int camID)
	    {
            // Update all cameraPanels, the make may have changed
	        if (advanceScanner == null || advanceScanner.scannerID != _scannerID) return;

	        if (EngineHandler.InvokeRequired)
	        {
                // Re-posted like the calibration handler, so the panels update on the
                // EngineHandler thread.
                EngineHandler.BeginInvoke(new Action(()=> advanceScanner_CameraChanged(_scannerID, camID)));
                return;
	        }

	        scanner.GetCameraNames();
	        UpdateCameraPanels();
	    }

	    private void DefaultOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
	    {
	        // Only the HDR toggle changes this control's layout.
	        if (propertyChangedEventArgs.PropertyName == "Scanning_HDR_Enabled")
	        {
                UpdateSettingsUI();
	        }
	    }

	    private void UpdateSettingsUI()
	    {
	        bool isHDR = PluggableScannerBase.Properties.Settings.Default.Scanning_HDR_Enabled;
            settingsCtrl.Visible = !isHDR;
            hdrSettingsCtrl.Visible = isHDR;
	        // Example: HDR on, hdrSettingsHeight 200 and advancedCtrl 150 give a projector panel
	        // 350 high.
	        panelControlProjector.Height = (isHDR ? hdrSettingsHeight : settingsHeight) + advancedCtrl.Height;
	    }

		private void UpdateCameraPanels()
		{
			if (advanceScanner == null) return;

            bool showTexture = (advanceScanner.textureCamera != null || PluggableScannerBase.Properties.Settings.Default.Scanning_Texture_EnableTextureCapture); // Show if already existing, or if toggled to be used

			splitContainerControl1.PanelVisibility = SplitPanelVisibility.Both;
			// Without texture only the inner split's Panel1 shows, so camera 1 fills the lower
			// half.
			splitContainerControl2.PanelVisibility = showTexture ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel1; // Hide 3rd camera if not required

			// Divide space appropriately
            int camBoxHeight = showTexture ? splitContainerControl1.Height / 3 : splitContainerControl1.Height / 2;
			// Example: outer height 600 with texture gives 200 for camera 0 and 200 for camera 1
			// out of the remaining 400; without texture each gets 300.
			splitContainerControl1.SplitterPosition = camBoxHeight;

			// Divide space appropriately
            if (showTexture) { splitContainerControl2.SplitterPosition = camBoxHeight; }

			// Update each camera panel
			foreach (var panel in cameraPanels) if (panel != null) panel.UpdateUI();
		}

		/// <summary>
		/// Only the first name decides the make, by substring; an empty list or no match returns
		/// null, which the click handler's default case ignores.
		/// </summary>
		private string checkCameraMake(List<string> camIDs)
		{
			if (camIDs.Count == 0) return null;
			if (camIDs[0].Contains("PTGrey")) return "PTGrey";
			if (camIDs[0].Contains("Spinnaker")) return "Spinnaker";
            if (camIDs[0].Contains("Basler")) return "Basler";
            if (camIDs[0].Contains(@"TB2")) return @"TB2";
			return null;
		}

		/// <summary>
		/// Each make's form is built on first click; a visible form is focused, otherwise shown
		/// with this control as owner.
		/// </summary>
		private void buttonScannerSettingClick(object sender, EventArgs e)//为已统一的界面 scannerSetting按钮添加点击事件
		{
			var camIDs = scanner.GetCameraNames();//获取相机id


			switch (checkCameraMake(camIDs))
			{
				case "PTGrey":
					if (PTGreyScannerSettingsForm == null)
					{
						PTGreyScannerSettingsForm = new PTGreyScannerSettings(advanceScanner); //选择不同的样式
					}

					if (PTGreyScannerSettingsForm.Visible)
					{
						PTGreyScannerSettingsForm.Focus();
					}
					else
					{
						PTGreyScannerSettingsForm.Show(this);
					}
					break;
				case "Spinnaker":
					if (spinnakerScannerSettingsForm == null)
					{
						spinnakerScannerSettingsForm = new SpinnakerScannerSettings(advanceScanner); //选择不同的样式
					}

					if (spinnakerScannerSettingsForm.Visible)
					{
						spinnakerScannerSettingsForm.Focus();
					}
					else
					{
						spinnakerScannerSettingsForm.Show(this);
					}
					break;
                case "Basler":
                    if ( baslerScannerSettingsForm == null)
                    {
                        baslerScannerSettingsForm = new BaslerScannerSettings(advanceScanner); //选择不同的样式
                    }

                    if ( baslerScannerSettingsForm.Visible)
                    {
                        baslerScannerSettingsForm.Focus();
                    }
                    else
                    {
                        baslerScannerSettingsForm.Show(this);
                    }
                    break;
                case "TB2":
                    if ( tb2ScannerSettingsForm == null)
                    {
                        tb2ScannerSettingsForm = new TB2ScannerSettings(advanceScanner); //选择不同的样式
                    }

                    if ( tb2ScannerSettingsForm.Visible)
                    {
                        tb2ScannerSettingsForm.Focus();
                    }
                    else
                    {
                        tb2ScannerSettingsForm.Show(this);
                    }
                    break;
                default:
					break;
			}
		}
    }
}
