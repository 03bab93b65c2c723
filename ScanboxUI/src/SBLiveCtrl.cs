/*
 * Builds the live-view control for one scanner: a settings panel holding an advanced-options
 * control plus three mode-specific setting controls, and up to three camera panels stacked in
 * nested vertical splits. Which setting control shows, and how tall the settings panel is, follows
 * the HDR and hand-scan settings and is recomputed whenever those settings, the hand-scan mode or
 * the advanced group's collapsed state change. Camera panel sizes are recomputed on resize and
 * when a calibration finishes. Subscriptions to the global settings and engine events are made in
 * the constructor and removed when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using PluggableScannerBase;
using PluggableScannerBase.Properties;
using PluggableScannerBaseUI;
using ScanboxEngine;
namespace ScanboxUI
{
    public partial class SBLiveCtrl : LiveCtrl
    {
        private SBAdvancedCtrl advancedCtrl;
        private SBSettingCtrl settingCtrl;
        /// <summary>
        /// Heights of each setting control as first constructed, captured before docking so the
        /// panel can be sized to fit whichever one is shown.
        /// </summary>
        private readonly int settingHeight;
        private SBHDRSettingCtrl hdrSettingCtrl;
        private readonly int hdrSettingHeight;
        private SBHHSettingCtrl hhSettingCtrl;
        private readonly int hhSettingHeight;
        private SBCameraPanel cameraPanel1, cameraPanel2, cameraPanelTexture;

        /// <summary>
        /// Null when the base scanner is missing or is not an SBScanner.
        /// </summary>
        private SBScanner sbScanner
        {
            get { return scanner as SBScanner; }
        }

        public SBLiveCtrl(string scannerID) : base(scannerID)
        {
            InitializeComponent();

            // Without a scanner, no child controls are built and no events are subscribed, so the
            // control stays as the designer left it.
            if (scanner == null)
                return;

            advancedCtrl = new SBAdvancedCtrl(scannerID);
            panelScannerSettings.Controls.Add(advancedCtrl);
            advancedCtrl.Dock = DockStyle.Bottom;
            advancedCtrl.advancedGroupControl.GroupCollapsed += advancedGroupControl_GroupHeightModified;
            advancedCtrl.advancedGroupControl.GroupExpanded += advancedGroupControl_GroupHeightModified;


            settingCtrl = new SBSettingCtrl(scannerID);
            settingHeight = settingCtrl.Height;
            panelScannerSettings.Controls.Add(settingCtrl);
            settingCtrl.Dock = DockStyle.Fill;

            hdrSettingCtrl = new SBHDRSettingCtrl(scannerID);

            hdrSettingHeight = hdrSettingCtrl.Height;
            panelScannerSettings.Controls.Add(hdrSettingCtrl);
            hdrSettingCtrl.Dock = DockStyle.Fill;

            hhSettingCtrl = new SBHHSettingCtrl(scannerID);
            hhSettingHeight = hhSettingCtrl.Height;
            panelScannerSettings.Controls.Add(hhSettingCtrl);
            hhSettingCtrl.Dock = DockStyle.Fill;

            UpdateSettingsUI();

            // Indices 0, 1 and 2 pick the camera; index 2 goes in the bottom pane of the inner
            // split, which only shows when texture capture is enabled.
            cameraPanel1 = new SBCameraPanel(scanner, 0);
            cameraPanel2 = new SBCameraPanel(scanner, 1);
            cameraPanelTexture = new SBCameraPanel(scanner, 2);
            splitView.Panel1.Controls.Add(cameraPanel1);
            splitView2.Panel1.Controls.Add(cameraPanel2);
            splitView2.Panel2.Controls.Add(cameraPanelTexture);
            cameraPanel1.Dock = DockStyle.Fill;
            cameraPanel2.Dock = DockStyle.Fill;
            cameraPanelTexture.Dock = DockStyle.Fill;

            Settings.Default.PropertyChanged += DefaultOnPropertyChanged;
            
            EngineHandler.HandScanModeChangedEvent += EngineHandler_HandScanModeChangedEvent;

            EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;

            // The handlers are on shared objects that can outlive this control, so they are
            // removed here to stop calls into a disposed control.
            Disposed += (s, e) =>
            {
                Settings.Default.PropertyChanged -= DefaultOnPropertyChanged;
                EngineHandler.HandScanModeChangedEvent -= EngineHandler_HandScanModeChangedEvent;
                EngineHandler.CalibrationUpdate -= EngineHandler_CalibrationUpdate;
            };

        }

        void EngineHandler_HandScanModeChangedEvent(bool status)
        {
            UpdateSettingsUI();
        }

        void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // Only a finished calibration changes the camera layout; other states are ignored.
            if (sbScanner == null || state != EngineHandler.CalibrationEventState.Finished)
                return;
            if (EngineHandler.InvokeRequired)
            {
                Action del = () => EngineHandler_CalibrationUpdate(state, _scannerID);
                // BeginInvoke queues the call on the engine's UI thread without blocking the
                // calibration thread, then it re-enters this method.
                EngineHandler.BeginInvoke(del);
                return;
            }

            cameraPanelTexture.UpdateUI();

            UpdateCameraPanels();
        }

        void advancedGroupControl_GroupHeightModified(object sender, NavBarGroupEventArgs e)
        {
            UpdateSettingsUI();
        }
        void UpdateSettingsUI()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke((Action)UpdateSettingsUI);
                return;
            }

            var hdr = Settings.Default.Scanning_HDR_Enabled;
            var handscan = Settings.Default.Scanning_HandScan;
            // Hand-scan takes precedence over HDR: with both on, only the hand-scan control is
            // visible.
            settingCtrl.Visible = !hdr && !handscan;
            hdrSettingCtrl.Visible = hdr && !handscan;
            hhSettingCtrl.Visible = handscan;

            advancedCtrl.Visible = true;
            if (handscan)
            {
                // The panel height is the visible setting control's stored height plus the
                // advanced control's current height, which changes as its group collapses or
                // expands.
                panelScannerSettings.Height = hhSettingHeight + advancedCtrl.Height;
            }
            else if (hdr)
            {
                panelScannerSettings.Height = hdrSettingHeight + advancedCtrl.Height;
            }
            else
            {
                panelScannerSettings.Height = settingHeight + advancedCtrl.Height;
            }
        }

        void DefaultOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only HDR changes are handled here; hand-scan changes arrive through the engine's
            // mode-changed event.
            if (propertyChangedEventArgs.PropertyName == "Scanning_HDR_Enabled")
            {
                UpdateSettingsUI();
            }
        }

        private void SBLiveCtrl_Resize(object sender, EventArgs e)
        {
            UpdateCameraPanels();
        }

        void UpdateCameraPanels()
        {
            var hasTextureCapturing = Settings.Default.Scanning_Texture_EnableTextureCapture;
            
            splitView.PanelVisibility = SplitPanelVisibility.Both;
            splitView2.PanelVisibility = hasTextureCapturing ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel1;
            // With texture capture, each split gives its top pane a third of the outer height; for
            // 600 pixels the top pane is 200, and the inner split gives 200 to the second camera,
            // leaving roughly 200 for texture. Without it, the outer split is halved and the inner
            // split shows only the second camera.
            var splitterPos = hasTextureCapturing ? (splitView.Height/3) : (splitView.Height/2);
            splitView.SplitterPosition = splitterPos;
            if (hasTextureCapturing)
            {
                splitView2.SplitterPosition = splitterPos;
            }
        }
    }
}
