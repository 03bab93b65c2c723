/// <summary>
/// This is a control provides controls for scanner's settings.
/// 
/// 
/// Code Iterations : 
/// v1.0.0.0 : initial 
/// </summary>

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SevenZip;
using DevExpress.XtraNavBar;

using Common;
using CommonUI;
using ScanboxEngine;
using PluggableScannerBase;

namespace ScanboxUI
{
    /// <summary>
    /// Collapsible advanced settings for one scanner. It shows only the panels the connected
    /// scanner supports and resizes itself to fit them.
    /// </summary>
    public class SBAdvancedCtrl : SBScannerCtrl
    {
        /// <summary>
        /// Shows a collapsible group of advanced scanner settings (flicker reduction, white
        /// balance, marker exposure, projector colour and projector delay) and keeps it in step
        /// with one scanner. The constructor builds the layout and binds the flicker checkbox to a
        /// saved setting. When a scanner is present, it also subscribes to engine events for
        /// connection, handheld mode, and handheld scan start and end. Connection and mode events
        /// lead to UpdateUI, which refreshes the panels, decides which are visible and recomputes
        /// the expanded height; the expand handler then applies that height. Scan start and end
        /// only lock and unlock the group, control handlers forward edits to the scanner, and the
        /// Disposed handler removes the engine subscriptions.
        /// </summary>
        private int _CollapsedHeight;

        /// <summary>
        /// Target height for the expanded state. It starts as the nav bar's designer height and is
        /// replaced by the panel sum in UpdateUI whenever a scanner exists.
        /// </summary>
        private int _ExpandedHeight;
        
        /// <summary>
        /// Records whether the group is open, as set by the expand and collapse handlers. UpdateUI
        /// resizes the control only while this is true; it starts false.
        /// </summary>
        private bool groupExpanded;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraNavBar.NavBarGroup advancedGroup;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer advancedGroupControlContainer;
        private DevExpress.XtraEditors.SimpleButton clearMarkerExposureButton;
        private DevExpress.XtraEditors.SimpleButton setMarkerExposureButton;
        internal DevExpress.XtraNavBar.NavBarControl advancedGroupControl;
        private DevExpress.XtraEditors.LabelControl markerExposureLabel;
        private DevExpress.XtraEditors.SimpleButton ModifyWhiteBalanceButton;
        protected DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboProjectorColor;
        private DevExpress.XtraEditors.PanelControl panelControlProjectorColor;
        private DevExpress.XtraEditors.PanelControl panelControlWhiteBalance;
        private DevExpress.XtraEditors.PanelControl panelControlMarkerExposure;
        private DevExpress.XtraEditors.PanelControl panelControlProjectorDelay;
        private DevExpress.XtraEditors.SpinEdit spinEditProjectorDelay;
        protected DevExpress.XtraEditors.LabelControl labelControl2;
        protected DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.PanelControl panelControlFlickerReduction;
        private DevExpress.XtraEditors.CheckEdit checkEditFlickerReduction;

        /// <summary>
        /// This parameterless constructor exists for the designer. It yields a control with no
        /// scanner and no event subscriptions.
        /// </summary>
        private SBAdvancedCtrl()
            : this(null)
        {
        }

        /// <summary>
        /// Order matters here: the designer layout must exist before heights are captured and the
        /// binding is added. UpdateUI runs once before the event subscriptions, so the panels
        /// reflect the scanner's state before any event arrives. The flicker binding and tooltip
        /// are set up even without a scanner; only the refresh and the subscriptions depend on it.
        /// Because the binding uses OnPropertyChanged, each toggle of the checkbox writes the saved
        /// setting at once.
        /// </summary>
        public SBAdvancedCtrl(string _scannerID)
            : base(_scannerID)
        {

            InitializeComponent();

            // These are captured after InitializeComponent so they reflect the designer layout.
            // The collapsed height stays fixed for the life of the control.
            _CollapsedHeight = this.Height;
            _ExpandedHeight = advancedGroupControl.Height;

            // new binding
            checkEditFlickerReduction.DataBindings.Add(new Binding("Checked", ScanboxEngine.Properties.Settings.Default, "_ScanBox_FlickerReductionEnabled", true, DataSourceUpdateMode.OnPropertyChanged));

            UIUtility.SetSuperTip(checkEditFlickerReduction,
                CommonUI.Properties.Resources.FlickerReduction_Title,
                CommonUI.Properties.Resources.FlickerReduction_Text);

            /// update UI if necessary
            if(sbScanner == null)
            {
                // Without a scanner no engine events are subscribed and no Disposed handler is
                // attached, so nothing is left to unsubscribe.
                return;
            }
            
            UpdateUI();

            EngineHandler.ScannerConnectionChanged += new EngineHandler.ScannerEventHandler(scanner_StatusChanged);
            
            EngineHandler.HandScanModeChangedEvent += new EngineHandler.HandScanModeChangedEventHandler(scanner_ModeChanged);
            EngineHandler.HandScanStarted += new EngineHandler.HandScanEventHandler(EngineHandler_HandScanStarted);
            EngineHandler.HandScanEnd += new EngineHandler.HandScanEventHandler(EngineHandler_HandScanEnd);

            // Attached last, so it exists only when the four subscriptions above were made.
            this.Disposed += new EventHandler(AdvanceSettingCtrl_Disposed);
        }

       

        private void EngineHandler_HandScanEnd()
        {
            // The advanced group is locked for the duration of a handheld scan. This event may
            // arrive off the UI thread.
            EngineHandler.InvokeIfRequired(() =>
            {
                this.advancedGroupControl.Enabled = true;
            });
        }

        private void EngineHandler_HandScanStarted()
        {
            EngineHandler.InvokeIfRequired(() =>
            {
                // While disabled, the nav bar ignores all input, its group header included, so
                // settings cannot be changed mid-scan.
                this.advancedGroupControl.Enabled = false;
            });
        }

        void AdvanceSettingCtrl_Disposed(object sender, EventArgs e)
        {
            // Removing a newly created delegate works because delegate equality compares the
            // target and method, not the instance.
            EngineHandler.ScannerConnectionChanged -= new EngineHandler.ScannerEventHandler(scanner_StatusChanged);
            EngineHandler.HandScanModeChangedEvent -= new EngineHandler.HandScanModeChangedEventHandler(scanner_ModeChanged);
            EngineHandler.HandScanStarted -= new EngineHandler.HandScanEventHandler(EngineHandler_HandScanStarted);
            EngineHandler.HandScanEnd -= new EngineHandler.HandScanEventHandler(EngineHandler_HandScanEnd);
        }

        /// <summary>
        /// Refreshes on connect and disconnect, because the marker buttons and the projector colour
        /// combo depend on a live connection.
        /// </summary>
        void scanner_StatusChanged(string _scannerID)
        {
            // The connection event is raised for every scanner, so only events for this control's
            // scanner trigger a refresh.
            if (_scannerID != scannerID) return;
           
            UpdateUI();
        }

        /// <summary>
        /// Unlike the connection event, this event carries no scanner ID, so every SBAdvancedCtrl
        /// instance applies the new mode to its own scanner.
        /// </summary>
        void scanner_ModeChanged(bool handheldEnabled)
        {
            if (sbScanner == null)
                return ;

            // The mode must reach the scanner before UpdateUI, because UpdateUI reads
            // IsHandheldMode to decide which panels to show.
            sbScanner.SetHandheldMode(handheldEnabled);
            if (handheldEnabled)
            {
                // Get dynamically
                var isMultichannelProjector = sbScanner.GetIsProjectorMultichannel();
            }
            UpdateUI();
        }

        /// <summary>
        /// Collapsing always returns to the height captured in the constructor, whatever the panels
        /// add up to.
        /// </summary>
        private void advancedGroupControl_GroupCollapsed(object sender, NavBarGroupEventArgs e)
        {
            groupExpanded = false;
            this.Height = _CollapsedHeight;
        }

        /// <summary>
        /// Applies the height last computed by UpdateUI, or the designer height if UpdateUI has not
        /// run yet.
        /// </summary>
        private void advancedGroupControl_GroupExpanded(object sender, NavBarGroupEventArgs e)
        {
            groupExpanded = true;
            this.Height = _ExpandedHeight;
            
            // The group client area is the expanded height minus the collapsed header height, e.g.
            // 100 - 40 = 60.
            advancedGroup.GroupClientHeight = _ExpandedHeight - _CollapsedHeight;
            advancedGroupControl.Height = _ExpandedHeight;
        }

        /// <summary>
        /// Only a scanner object is checked here; UpdateMarkers enables this button only while the
        /// scanner is connected. The modal confirmation appears after the call returns.
        /// </summary>
        private void setMarkerExposureButton_Click(object sender, EventArgs e)
        {
            if (sbScanner == null)
            {
                return;
            }
            sbScanner.SetMarkerExposure();
            LORBELIXMsg.ShowOK("Custom Marker Exposure is set");
        }

        /// <summary>
        /// Mirrors the set handler: it clears the custom value and shows its own confirmation.
        /// </summary>
        private void clearMarkerExposureButton_Click(object sender, EventArgs e)
        {
            if (sbScanner == null)
            {
                return;
            }
            sbScanner.ClearMarkerExposure();
            LORBELIXMsg.ShowOK("Custom Marker Exposure is cleared");
        }

        private void buttonEstimate_Click(object sender, EventArgs e)
        {
            if (sbScanner == null)
            {
                return;
            }
        }

        /// <summary>
        /// Combines the null check and the live connection test, so callers get false for either a
        /// missing or a disconnected scanner.
        /// </summary>
        private bool IsConnected()
        {
            if (sbScanner == null || !sbScanner.IsConnected())
            {
                return false;
            }
            return true;
        }
        
        ///  update the UI base on scanner status, caps, settings, etc... 
        private void UpdateUI()
        {
            if (sbScanner == null)
            {
                return;
            }

            // Engine events can arrive on worker threads. BeginInvoke queues this same method on
            // the UI thread and returns at once, so the null check runs again there.
            if (EngineHandler.InvokeRequired)
            {   // this is not UI thread, we need to marshal to UI thread.
                EngineHandler.BeginInvoke(new Action(UpdateUI));
                return;
            }

            /// update UI here!! 
            UpdateMarkers();
            // UpdateProjectorColor can raise the combo's SelectedIndexChanged. This refresh may
            // therefore send the colour to the scanner and notify other listeners of a setting
            // change.
            UpdateProjectorColor();
            UpdateWhiteBalance();

            checkEditFlickerReduction.Visible = sbScanner.IsGigEScanner();
            // The bound checkbox holds the persisted setting. Pushing it on every refresh keeps
            // the device in step after a reconnect.
            sbScanner.EnableFlickerReduction(checkEditFlickerReduction.Checked);

            // The direct cast throws InvalidCastException unless sbScanner is a Scanner instance;
            // the next statement relies on the same cast.
            var isCurrentlyHandheldMode = ((Scanner)sbScanner).IsHandheldMode();

            // Firmware at or above this version reports directly whether the projector is
            // multichannel. Older firmware has no such query, so the colour option is shown only
            // when the scanner does not support handheld scanning.
            var resolvedProjectorColorAsParameterFeature = ((Scanner)sbScanner).IsFirmwareSameOrAbove("4.2.5") ? sbScanner.GetIsProjectorMultichannel() : !((Scanner)sbScanner).IsSupportHandheld();

            // The delay panel applies only to this model string and is hidden in handheld mode.
            var showProjectorDelayPanel = !isCurrentlyHandheldMode && sbScanner.Model.Equals("L6TB2");
            // Visible and Enabled are set together because the height sum below reads Enabled, not
            // Visible.
            panelControlProjectorDelay.Visible = showProjectorDelayPanel;
            panelControlProjectorDelay.Enabled = showProjectorDelayPanel;

            // Example: outside handheld mode on firmware 4.2.5 or above, the panel shows exactly
            // when the projector reports multichannel. On older firmware it shows only when
            // handheld is unsupported, and in handheld mode it is always hidden.
            var showProjectorPanel = isCurrentlyHandheldMode ? false : resolvedProjectorColorAsParameterFeature;
            panelControlProjectorColor.Visible = showProjectorPanel;
            panelControlProjectorColor.Enabled = showProjectorPanel;

            // Marker exposure settings are hidden entirely while in handheld mode.
            panelControlMarkerExposure.Visible = (!isCurrentlyHandheldMode);
            panelControlMarkerExposure.Enabled = (!isCurrentlyHandheldMode);

            // Resize the large group container based on what's visible. Only attempt this resize if the window is expanded
            _ExpandedHeight = 40;
            // Each panel adds its height only if enabled, on top of a fixed 40. Example: with the
            // delay panel disabled and the other four panels 30 high each, the sum is 40 + 0 + 30
            // + 30 + 30 + 30 = 160.
            _ExpandedHeight += panelControlProjectorDelay.Enabled ? panelControlProjectorDelay.Height : 0;
            _ExpandedHeight += panelControlProjectorColor.Enabled ? panelControlProjectorColor.Height : 0;
            _ExpandedHeight += panelControlMarkerExposure.Enabled ? panelControlMarkerExposure.Height : 0;
            _ExpandedHeight += panelControlWhiteBalance.Enabled ? panelControlWhiteBalance.Height : 0;
            _ExpandedHeight += panelControlFlickerReduction.Enabled ? panelControlFlickerReduction.Height : 0;

            // When collapsed, only the target height is recorded. The expanded handler applies it
            // the next time the group opens.
            if (groupExpanded)
            {
                this.Height = _ExpandedHeight;
                advancedGroup.GroupClientHeight = _ExpandedHeight - _CollapsedHeight;
                advancedGroupControl.Height = _ExpandedHeight;
            }
        }

        /// <summary>
        /// Reads the colour index from a connected scanner into ss through the ref argument and
        /// mirrors it in the combo. The combo holds four items, so its indices run from 0 to 3.
        /// </summary>
        private void UpdateProjectorColor()
        {
            int ss = 0;
            if (sbScanner == null || !sbScanner.IsConnected())
            {
                return;
            }

            // A false result means the colour could not be read. The combo is disabled and its
            // current selection is left unchanged.
            if (!sbScanner.GetProjectorColor(ref ss))
            {
                comboProjectorColor.Enabled = false;
                return;
            }

            // Assigning SelectedIndex raises SelectedIndexChanged, so refreshing the combo also
            // writes the colour back to the scanner and to the saved settings.
            comboProjectorColor.Enabled = true;
            comboProjectorColor.SelectedIndex = ss;


        }

        /// <summary>
        /// Both buttons are refreshed as part of UpdateUI, so they follow connect and disconnect
        /// events.
        /// </summary>
        private void UpdateMarkers()
        {
            // Both buttons require a live connection, not just a scanner object.
            setMarkerExposureButton.Enabled = IsConnected();
            clearMarkerExposureButton.Enabled = IsConnected();
        }

        ///  update white balance UI 
        private void UpdateWhiteBalance()
        {
            if (sbScanner == null)
            {
                return;
            }

            // White balance is offered only on colour scanners. A mono scanner disables the button
            // but leaves its panel shown.
            if (sbScanner.IsColor())
            {
                ModifyWhiteBalanceButton.Enabled = true;
            }
            else
            {
                ModifyWhiteBalanceButton.Enabled = false;
            }
        }

        private void ModifyWhiteBalanceButton_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the modal white balance form closes.
            WhiteBalanceForm whiteBalanceForm = new WhiteBalanceForm( sbScanner );

            whiteBalanceForm.ShowDialog();
        }



        /// <summary>
        /// Runs for user picks and for programmatic changes from UpdateProjectorColor alike. When
        /// the scanner is missing or disconnected, neither the saved setting nor the device is
        /// touched.
        /// </summary>
        private void comboProjectorColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sbScanner == null || !sbScanner.IsConnected())
            {
                return;
            }

            int idx = comboProjectorColor.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected. Nothing is saved or sent in that case.
            if (idx == -1)
            {
                /// no selection yet
                return;
            }

            // The display text is persisted, while the scanner receives the index, so the item
            // order must match the scanner's colour indices.
            ScanboxEngine.Properties.Settings.Default._ScanBox_ProjectorColor = comboProjectorColor.Text;
            sbScanner.SetProjectorColor(idx);

            // Other listeners are told the setting changed only after the scanner has been
            // updated.
            EngineHandler.CallScannerSettingChanged(sbScanner.scannerID);
        }

        private void checkEditFlickerReduction_CheckedChanged(object sender, EventArgs e)
        {
            bool fliker = checkEditFlickerReduction.Checked;
            if (sbScanner == null)
            {
                return;
            }
            // Sends the new state straight to the scanner; UpdateUI also re-sends the checkbox
            // state on each refresh.
            sbScanner.EnableFlickerReduction(fliker);
        }

        /// <summary>
        /// Disposes the designer components, then the base class. Base disposal raises the Disposed
        /// event, which runs AdvanceSettingCtrl_Disposed and removes the engine subscriptions.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the nav bar with one group whose control container holds five panels, and wires
        /// the expand, collapse, click, check and selection handlers used above. The projector
        /// colour combo gets four items with text editing disabled, so only list picks change it.
        /// The delay spin editor accepts whole numbers up to 250. Layout is suspended during setup
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBAdvancedCtrl));
            this.advancedGroupControl = new DevExpress.XtraNavBar.NavBarControl();
            this.advancedGroup = new DevExpress.XtraNavBar.NavBarGroup();
            this.advancedGroupControlContainer = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.panelControlFlickerReduction = new DevExpress.XtraEditors.PanelControl();
            this.checkEditFlickerReduction = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlWhiteBalance = new DevExpress.XtraEditors.PanelControl();
            this.ModifyWhiteBalanceButton = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlMarkerExposure = new DevExpress.XtraEditors.PanelControl();
            this.markerExposureLabel = new DevExpress.XtraEditors.LabelControl();
            this.setMarkerExposureButton = new DevExpress.XtraEditors.SimpleButton();
            this.clearMarkerExposureButton = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlProjectorColor = new DevExpress.XtraEditors.PanelControl();
            this.comboProjectorColor = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelControlProjectorDelay = new DevExpress.XtraEditors.PanelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditProjectorDelay = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.advancedGroupControl)).BeginInit();
            this.advancedGroupControl.SuspendLayout();
            this.advancedGroupControlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFlickerReduction)).BeginInit();
            this.panelControlFlickerReduction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFlickerReduction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWhiteBalance)).BeginInit();
            this.panelControlWhiteBalance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMarkerExposure)).BeginInit();
            this.panelControlMarkerExposure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectorColor)).BeginInit();
            this.panelControlProjectorColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboProjectorColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectorDelay)).BeginInit();
            this.panelControlProjectorDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditProjectorDelay.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedGroupControl
            // 
            this.advancedGroupControl.ActiveGroup = this.advancedGroup;
            this.advancedGroupControl.AllowDrop = false;
            this.advancedGroupControl.Controls.Add(this.advancedGroupControlContainer);
            resources.ApplyResources(this.advancedGroupControl, "advancedGroupControl");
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
            this.advancedGroup.GroupClientHeight = 138;
            this.advancedGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.advancedGroup.Name = "advancedGroup";
            this.advancedGroup.NavigationPaneVisible = false;
            // 
            // advancedGroupControlContainer
            // 
            this.advancedGroupControlContainer.Controls.Add(this.panelControlFlickerReduction);
            this.advancedGroupControlContainer.Controls.Add(this.panelControlWhiteBalance);
            this.advancedGroupControlContainer.Controls.Add(this.panelControlMarkerExposure);
            this.advancedGroupControlContainer.Controls.Add(this.panelControlProjectorColor);
            this.advancedGroupControlContainer.Controls.Add(this.panelControlProjectorDelay);
            this.advancedGroupControlContainer.Name = "advancedGroupControlContainer";
            resources.ApplyResources(this.advancedGroupControlContainer, "advancedGroupControlContainer");
            // 
            // panelControlFlickerReduction
            // 
            this.panelControlFlickerReduction.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlFlickerReduction.Appearance.BackColor")));
            this.panelControlFlickerReduction.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.panelControlFlickerReduction, "panelControlFlickerReduction");
            this.panelControlFlickerReduction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFlickerReduction.Controls.Add(this.checkEditFlickerReduction);
            this.panelControlFlickerReduction.Name = "panelControlFlickerReduction";
            // 
            // checkEditFlickerReduction
            // 
            resources.ApplyResources(this.checkEditFlickerReduction, "checkEditFlickerReduction");
            this.checkEditFlickerReduction.Name = "checkEditFlickerReduction";
            this.checkEditFlickerReduction.Properties.AutoWidth = true;
            this.checkEditFlickerReduction.Properties.Caption = resources.GetString("checkEditFlickerReduction.Properties.Caption");
            this.checkEditFlickerReduction.CheckedChanged += new System.EventHandler(this.checkEditFlickerReduction_CheckedChanged);
            // 
            // panelControlWhiteBalance
            // 
            this.panelControlWhiteBalance.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlWhiteBalance.Appearance.BackColor")));
            this.panelControlWhiteBalance.Appearance.Options.UseBackColor = true;
            this.panelControlWhiteBalance.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlWhiteBalance.Controls.Add(this.ModifyWhiteBalanceButton);
            resources.ApplyResources(this.panelControlWhiteBalance, "panelControlWhiteBalance");
            this.panelControlWhiteBalance.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panelControlWhiteBalance.Name = "panelControlWhiteBalance";
            // 
            // ModifyWhiteBalanceButton
            // 
            resources.ApplyResources(this.ModifyWhiteBalanceButton, "ModifyWhiteBalanceButton");
            this.ModifyWhiteBalanceButton.Name = "ModifyWhiteBalanceButton";
            this.ModifyWhiteBalanceButton.Click += new System.EventHandler(this.ModifyWhiteBalanceButton_Click);
            // 
            // panelControlMarkerExposure
            // 
            this.panelControlMarkerExposure.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlMarkerExposure.Appearance.BackColor")));
            this.panelControlMarkerExposure.Appearance.Options.UseBackColor = true;
            this.panelControlMarkerExposure.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMarkerExposure.Controls.Add(this.markerExposureLabel);
            this.panelControlMarkerExposure.Controls.Add(this.setMarkerExposureButton);
            this.panelControlMarkerExposure.Controls.Add(this.clearMarkerExposureButton);
            resources.ApplyResources(this.panelControlMarkerExposure, "panelControlMarkerExposure");
            this.panelControlMarkerExposure.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panelControlMarkerExposure.Name = "panelControlMarkerExposure";
            // 
            // markerExposureLabel
            // 
            resources.ApplyResources(this.markerExposureLabel, "markerExposureLabel");
            this.markerExposureLabel.Name = "markerExposureLabel";
            // 
            // setMarkerExposureButton
            // 
            resources.ApplyResources(this.setMarkerExposureButton, "setMarkerExposureButton");
            this.setMarkerExposureButton.Name = "setMarkerExposureButton";
            this.setMarkerExposureButton.Click += new System.EventHandler(this.setMarkerExposureButton_Click);
            // 
            // clearMarkerExposureButton
            // 
            resources.ApplyResources(this.clearMarkerExposureButton, "clearMarkerExposureButton");
            this.clearMarkerExposureButton.Name = "clearMarkerExposureButton";
            this.clearMarkerExposureButton.Click += new System.EventHandler(this.clearMarkerExposureButton_Click);
            // 
            // panelControlProjectorColor
            // 
            this.panelControlProjectorColor.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlProjectorColor.Appearance.BackColor")));
            this.panelControlProjectorColor.Appearance.Options.UseBackColor = true;
            this.panelControlProjectorColor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlProjectorColor.Controls.Add(this.comboProjectorColor);
            this.panelControlProjectorColor.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.panelControlProjectorColor, "panelControlProjectorColor");
            this.panelControlProjectorColor.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panelControlProjectorColor.Name = "panelControlProjectorColor";
            // 
            // comboProjectorColor
            // 
            resources.ApplyResources(this.comboProjectorColor, "comboProjectorColor");
            this.comboProjectorColor.Name = "comboProjectorColor";
            this.comboProjectorColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboProjectorColor.Properties.Buttons"))))});
            this.comboProjectorColor.Properties.Items.AddRange(new object[] {
            resources.GetString("comboProjectorColor.Properties.Items"),
            resources.GetString("comboProjectorColor.Properties.Items1"),
            resources.GetString("comboProjectorColor.Properties.Items2"),
            resources.GetString("comboProjectorColor.Properties.Items3")});
            this.comboProjectorColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboProjectorColor.Properties.SelectedIndexChanged += new System.EventHandler(this.comboProjectorColor_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Name = "labelControl1";
            // 
            // panelControlProjectorDelay
            // 
            this.panelControlProjectorDelay.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlProjectorDelay.Appearance.BackColor")));
            this.panelControlProjectorDelay.Appearance.Options.UseBackColor = true;
            this.panelControlProjectorDelay.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlProjectorDelay.Controls.Add(this.labelControl3);
            this.panelControlProjectorDelay.Controls.Add(this.spinEditProjectorDelay);
            this.panelControlProjectorDelay.Controls.Add(this.labelControl2);
            resources.ApplyResources(this.panelControlProjectorDelay, "panelControlProjectorDelay");
            this.panelControlProjectorDelay.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panelControlProjectorDelay.Name = "panelControlProjectorDelay";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEditProjectorDelay
            // 
            resources.ApplyResources(this.spinEditProjectorDelay, "spinEditProjectorDelay");
            this.spinEditProjectorDelay.Name = "spinEditProjectorDelay";
            this.spinEditProjectorDelay.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditProjectorDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditProjectorDelay.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.spinEditProjectorDelay.Properties.IsFloatValue = false;
            this.spinEditProjectorDelay.Properties.Mask.EditMask = resources.GetString("spinEditProjectorDelay.Properties.Mask.EditMask");
            this.spinEditProjectorDelay.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditProjectorDelay.Properties.Mask.ShowPlaceHolders")));
            this.spinEditProjectorDelay.Properties.MaxValue = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Name = "labelControl2";
            // 
            // SBAdvancedCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.advancedGroupControl);
            this.Name = "SBAdvancedCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.advancedGroupControl)).EndInit();
            this.advancedGroupControl.ResumeLayout(false);
            this.advancedGroupControlContainer.ResumeLayout(false);
            this.advancedGroupControlContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFlickerReduction)).EndInit();
            this.panelControlFlickerReduction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFlickerReduction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWhiteBalance)).EndInit();
            this.panelControlWhiteBalance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMarkerExposure)).EndInit();
            this.panelControlMarkerExposure.ResumeLayout(false);
            this.panelControlMarkerExposure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectorColor)).EndInit();
            this.panelControlProjectorColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboProjectorColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProjectorDelay)).EndInit();
            this.panelControlProjectorDelay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditProjectorDelay.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
