/*
 * Collapsible panel for one Advance scanner, whose ID is stored at construction and looked up
 * again on each button click. The heights of the collapsed and expanded states are fixed in the
 * constructor from designer values. The collapse and expand handlers resize the control with those
 * heights so the host layout follows the group. The two buttons set or clear the scanner's custom
 * marker exposure and confirm the change with a message.
 */
namespace AdvanceUI {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    using CommonUI;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraNavBar;
    using AdvanceEngine;
    using PluggableScannerBase;

    /// <summary>
    /// Collapsible panel holding the custom marker exposure buttons; it resizes itself so the host
    /// layout follows the group's expanded or collapsed state.
    /// </summary>
    public class AdvanceAdvancedCtrl : DevExpress.XtraEditors.XtraUserControl {
        private string _ScannerID;
        private readonly int _CollapsedHeight;
        private readonly int _ExpandedHeight;
        private readonly int _Padding;

        /// <summary>
        /// Chains with a null scanner ID, so advanceScanner always yields null and both buttons do
        /// nothing.
        /// </summary>
        private AdvanceAdvancedCtrl()
            : this(null) {
        }

        /// <summary>
        /// InitializeComponent must run first, since the heights below are read from the controls
        /// it builds. For example, with a navbar height of 24, a designer GroupClientHeight of 36
        /// and a control height of 30, the collapsed height is 24, the expanded height 60 and the
        /// padding 6.
        /// </summary>
        public AdvanceAdvancedCtrl(string scannerID) {
            InitializeComponent();
            _CollapsedHeight = this.advancedGroupControl.Height;
            // Expanded height is the collapsed navbar height plus the group's client area, taken
            // from the designer values before any expand happens.
            _ExpandedHeight = this.advancedGroupControl.Height + this.advancedGroup.GroupClientHeight;
            // Whatever the control has beyond the navbar is kept as padding and added back on
            // every resize.
            _Padding = this.Height - _CollapsedHeight;
            _ScannerID = scannerID;
        }

        private AdvanceScanner advanceScanner {
            get {
                // Looked up on each access, so a null or unknown ID, or a scanner of another type,
                // yields null.
                Scanner s = ScannerManager.GetScannerByID(_ScannerID);
                if (s == null) {
                    return null;
                }
                return s as AdvanceScanner;
            }
        }

        private void advancedGroupControl_GroupCollapsed(object sender, NavBarGroupEventArgs e) {
            // Using the earlier example, the control shrinks to 24 + 6 = 30.
            this.Height = _CollapsedHeight + _Padding;
        }

        private void advancedGroupControl_GroupExpanded(object sender, NavBarGroupEventArgs e) {
            // Using the earlier example, the control grows to 60 + 6 = 66.
            this.Height = _ExpandedHeight + _Padding;
            // The navbar itself is grown as well, otherwise the group content would be clipped
            // inside the taller control.
            this.advancedGroupControl.Height = _ExpandedHeight;
        }



        private void setMarkerExposureButton_Click(object sender, EventArgs e)
        {
            // Does nothing when no Advance scanner matches the ID.
            if (advanceScanner == null) return;

            // The scanner is looked up again here, and the confirmation is shown whatever the call
            // does.
            advanceScanner.SetMarkerExposure();
            LORBELIXMsg.ShowOK("Custom Marker Exposure is set");
        }
        private void clearMarkerExposureButton_Click(object sender, EventArgs e)
        {
            if (advanceScanner == null) return;

            advanceScanner.ClearMarkerExposure();
            LORBELIXMsg.ShowOK("Custom Marker Exposure is cleared");
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraNavBar.NavBarGroup advancedGroup;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer advancedGroupControlContainer;
        private SimpleButton clearMarkerExposureButton;
        private SimpleButton setMarkerExposureButton;
        internal DevExpress.XtraNavBar.NavBarControl advancedGroupControl;
        private LabelControl markerExposureLabel;


        #region Windows Form Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceAdvancedCtrl));
            this.advancedGroupControl = new DevExpress.XtraNavBar.NavBarControl();
            this.advancedGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.advancedGroupControlContainer = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.markerExposureLabel = new DevExpress.XtraEditors.LabelControl();
            this.clearMarkerExposureButton = new DevExpress.XtraEditors.SimpleButton();
            this.setMarkerExposureButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.advancedGroupControl)).BeginInit();
            this.advancedGroupControl.SuspendLayout();
            this.advancedGroupControlContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // advancedGroupControl
            // 
            this.advancedGroupControl.ActiveGroup = this.advancedGroup;
            this.advancedGroupControl.AllowDrop = false;
            resources.ApplyResources(this.advancedGroupControl, "advancedGroupControl");
            this.advancedGroupControl.Controls.Add(this.advancedGroupControlContainer);
            this.advancedGroupControl.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.advancedGroup});
            this.advancedGroupControl.Name = "advancedGroupControl";
            this.advancedGroupControl.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.advancedGroupControl.OptionsNavPane.ShowOverflowButton = false;
            this.advancedGroupControl.OptionsNavPane.ShowOverflowPanel = false;
            this.advancedGroupControl.OptionsNavPane.ShowSplitter = false;
            this.advancedGroupControl.GroupExpanded += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.advancedGroupControl_GroupExpanded);
            this.advancedGroupControl.GroupCollapsed += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.advancedGroupControl_GroupCollapsed);
            // 
            // advancedGroup
            // 
            this.advancedGroup.Appearance.Options.UseTextOptions = true;
            this.advancedGroup.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.advancedGroup, "advancedGroup");
            this.advancedGroup.ControlContainer = this.advancedGroupControlContainer;
            this.advancedGroup.GroupClientHeight = 36;
            this.advancedGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.advancedGroup.Name = "advancedGroup";
            this.advancedGroup.NavigationPaneVisible = false;
            // 
            // advancedGroupControlContainer
            // 
            this.advancedGroupControlContainer.Controls.Add(this.markerExposureLabel);
            this.advancedGroupControlContainer.Controls.Add(this.clearMarkerExposureButton);
            this.advancedGroupControlContainer.Controls.Add(this.setMarkerExposureButton);
            this.advancedGroupControlContainer.Name = "advancedGroupControlContainer";
            resources.ApplyResources(this.advancedGroupControlContainer, "advancedGroupControlContainer");
            // 
            // markerExposureLabel
            // 
            resources.ApplyResources(this.markerExposureLabel, "markerExposureLabel");
            this.markerExposureLabel.Name = "markerExposureLabel";
            // 
            // clearMarkerExposureButton
            // 
            resources.ApplyResources(this.clearMarkerExposureButton, "clearMarkerExposureButton");
            this.clearMarkerExposureButton.Name = "clearMarkerExposureButton";
            this.clearMarkerExposureButton.Click += new System.EventHandler(this.clearMarkerExposureButton_Click);
            // 
            // setMarkerExposureButton
            // 
            resources.ApplyResources(this.setMarkerExposureButton, "setMarkerExposureButton");
            this.setMarkerExposureButton.Name = "setMarkerExposureButton";
            this.setMarkerExposureButton.Click += new System.EventHandler(this.setMarkerExposureButton_Click);
            // 
            // AdvanceAdvancedCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.advancedGroupControl);
            this.Name = "AdvanceAdvancedCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.advancedGroupControl)).EndInit();
            this.advancedGroupControl.ResumeLayout(false);
            this.advancedGroupControlContainer.ResumeLayout(false);
            this.advancedGroupControlContainer.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
