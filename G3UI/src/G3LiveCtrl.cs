/*
 * Builds a scanner live view with two camera panels stacked in a split view, plus a settings panel
 * holding a basic and an advanced settings control. When the advanced group collapses or expands,
 * the settings panel is resized to fit both controls. Each resize puts the splitter at mid-height.
 * With no scanner, only the designer layout is built.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace G3UI {
    
    /// <summary>
    /// Runs a delegate as a job that cannot be aborted; an exception from the action is caught and
    /// reported as false.
    /// </summary>
    class UnabortableJob : Common.JobBase {
        internal Action action;

        internal UnabortableJob(Action a) { action = a; }
        public override bool abortSupport() { return false; }
        public override bool process() {
            try {
                action.Invoke();
            } catch { return false ; }
            return true;
        }
    }

    public class G3LiveCtrl: LiveCtrl {
        G3AdvancedCtrl G3AdvancedCtrl;
        G3SettingCtrl G3SettingCtrl;
        /// <summary>
        /// Height of the basic settings control, read before Fill docking resizes it; it is the
        /// fixed part of the panel height.
        /// </summary>
        readonly int G3SettingHeight;
        private G3CameraPanel cameraPanel1;
        private G3CameraPanel cameraPanel2;
        private IContainer components;
        private PanelControl panelScannerSettings;
        private SplitContainerControl splitView;

        public G3LiveCtrl(string scannerID) : base(scannerID) {
            InitializeComponent();
            // Without a scanner, no child controls are created and no group events are wired.
            if (scanner == null) return;

            G3AdvancedCtrl = new G3AdvancedCtrl(scannerID);
            panelScannerSettings.Controls.Add(G3AdvancedCtrl);
            G3AdvancedCtrl.Dock = DockStyle.Bottom;
            G3AdvancedCtrl.advancedGroupControl.GroupCollapsed += advancedGroupControl_GroupHeightModified;
            G3AdvancedCtrl.advancedGroupControl.GroupExpanded += advancedGroupControl_GroupHeightModified;

            G3SettingCtrl = new G3SettingCtrl(scannerID); G3SettingHeight = G3SettingCtrl.Height;
            panelScannerSettings.Controls.Add(G3SettingCtrl);
            G3SettingCtrl.Dock = DockStyle.Fill;
            // Must run after G3AdvancedCtrl exists, since it reads that control's height.
            UpdateSettingsUI();

            cameraPanel1 = new G3CameraPanel(scanner, 0);
            cameraPanel2 = new G3CameraPanel(scanner, 1);
            splitView.Panel1.Controls.Add(cameraPanel1);
            splitView.Panel2.Controls.Add(cameraPanel2);
            cameraPanel1.Dock = DockStyle.Fill;
            cameraPanel2.Dock = DockStyle.Fill;
        }

        private void advancedGroupControl_GroupHeightModified(object sender, NavBarGroupEventArgs e) {
            UpdateSettingsUI();
        }

        private void UpdateSettingsUI() {
            // For example, 300 plus an advanced height of 120 gives a 420-pixel panel.
            panelScannerSettings.Height = G3SettingHeight + G3AdvancedCtrl.Height;
        }

        private void G3LiveCtrl_Resize(object sender, EventArgs e) {
            // For example, a split view 600 pixels tall gets its splitter at 300, so the two
            // cameras share the space equally.
            splitView.SplitterPosition = splitView.Height / 2;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(G3LiveCtrl));
            splitView = new SplitContainerControl();
            panelScannerSettings = new PanelControl();
            ((ISupportInitialize)splitView).BeginInit();
            splitView.SuspendLayout();
            ((ISupportInitialize)panelScannerSettings).BeginInit();
            SuspendLayout();
            // 
            // splitView
            // 
            splitView.AlwaysScrollActiveControlIntoView = false;
            resources.ApplyResources(splitView, "splitView");
            splitView.Horizontal = false;
            splitView.Name = "splitView";
            splitView.SplitterPosition = 198;
            // 
            // panelScannerSettings
            // 
            resources.ApplyResources(panelScannerSettings, "panelScannerSettings");
            panelScannerSettings.Name = "panelScannerSettings";
            // 
            // G3LiveCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(splitView);
            Controls.Add(panelScannerSettings);
            Name = "G3LiveCtrl";
            resources.ApplyResources(this, "$this");
            Resize += G3LiveCtrl_Resize;
            Controls.SetChildIndex(panelScannerSettings, 0);
            Controls.SetChildIndex(splitView, 0);
            ((ISupportInitialize)splitView).EndInit();
            splitView.ResumeLayout(false);
            ((ISupportInitialize)panelScannerSettings).EndInit();
            ResumeLayout(false);
        }

    }
}
