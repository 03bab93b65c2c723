namespace ScanboxUI
{
    partial class SBCalibrationCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.GroupControl sensorGroup;
        private DevExpress.XtraEditors.LabelControl serialValue;
        private DevExpress.XtraEditors.LabelControl modelValue;
        private DevExpress.XtraEditors.LabelControl versionValue;
        private DevExpress.XtraEditors.LabelControl scannerStatusValue;
        private DevExpress.XtraEditors.SimpleButton downloadRotaryCalibratinonFileButton;
        private DevExpress.XtraEditors.GroupControl networkingGroup;
        private DevExpress.XtraEditors.TextEdit ipEdit;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.TextEdit subnetEdit;
        private DevExpress.XtraEditors.SimpleButton applyNetworkButton;
        private DevExpress.XtraEditors.GroupControl healthGroup;
        private DevExpress.XtraEditors.LabelControl temperatureLabel;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl fireSyncVersionLabel;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.LabelControl firmwareVersionLabel;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl messageOutDropsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl37;
        private DevExpress.XtraEditors.LabelControl messageInDropsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl35;
        private DevExpress.XtraEditors.LabelControl camera2FrameDropsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl31;
        private DevExpress.XtraEditors.LabelControl camera2FrameErrorsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl33;
        private DevExpress.XtraEditors.LabelControl camera1FrameDropsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.LabelControl camera1FrameErrorsLabel;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.LabelControl stateLabel;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.LabelControl uptimeLabel;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.ProgressBarControl cpuIndicator;
        private DevExpress.XtraEditors.ProgressBarControl networkIndicator;
        private DevExpress.XtraEditors.ProgressBarControl storageIndicator;
        private DevExpress.XtraEditors.ProgressBarControl memoryIndicator;
        private DevExpress.XtraEditors.CheckEdit manualNetworkCheckbox;
        private DevExpress.XtraEditors.LabelControl labelScannerStatus;
        private DevExpress.XtraEditors.LabelControl acceleratorStatusValue;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelCalibratedValue;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton button_UpdateFirmware;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.SpinEdit spinZNear;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.SpinEdit spinZFar;
        private DevExpress.XtraEditors.LabelControl labelScannerIPUpperMask;
        private DevExpress.XtraEditors.SimpleButton buttonResetIPAddress;
        private DevExpress.XtraEditors.SimpleButton buttonEnableHandheldFeature;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBCalibrationCtrl));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.sensorGroup = new DevExpress.XtraEditors.GroupControl();
            this.buttonEnableHandheldFeature = new DevExpress.XtraEditors.SimpleButton();
            this.button_UpdateFirmware = new DevExpress.XtraEditors.SimpleButton();
            this.labelCalibratedValue = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.acceleratorStatusValue = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelScannerStatus = new DevExpress.XtraEditors.LabelControl();
            this.serialValue = new DevExpress.XtraEditors.LabelControl();
            this.modelValue = new DevExpress.XtraEditors.LabelControl();
            this.versionValue = new DevExpress.XtraEditors.LabelControl();
            this.scannerStatusValue = new DevExpress.XtraEditors.LabelControl();
            this.downloadRotaryCalibratinonFileButton = new DevExpress.XtraEditors.SimpleButton();
            this.manualNetworkCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.networkingGroup = new DevExpress.XtraEditors.GroupControl();
            this.buttonResetIPAddress = new DevExpress.XtraEditors.SimpleButton();
            this.labelScannerIPUpperMask = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.applyNetworkButton = new DevExpress.XtraEditors.SimpleButton();
            this.subnetEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.ipEdit = new DevExpress.XtraEditors.TextEdit();
            this.healthGroup = new DevExpress.XtraEditors.GroupControl();
            this.storageIndicator = new DevExpress.XtraEditors.ProgressBarControl();
            this.memoryIndicator = new DevExpress.XtraEditors.ProgressBarControl();
            this.networkIndicator = new DevExpress.XtraEditors.ProgressBarControl();
            this.cpuIndicator = new DevExpress.XtraEditors.ProgressBarControl();
            this.messageOutDropsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl37 = new DevExpress.XtraEditors.LabelControl();
            this.messageInDropsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl35 = new DevExpress.XtraEditors.LabelControl();
            this.camera2FrameDropsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
            this.camera2FrameErrorsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
            this.camera1FrameDropsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.camera1FrameErrorsLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.stateLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.uptimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.fireSyncVersionLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.firmwareVersionLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.temperatureLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.spinZNear = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.spinZFar = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.sensorGroup)).BeginInit();
            this.sensorGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualNetworkCheckbox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkingGroup)).BeginInit();
            this.networkingGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subnetEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.healthGroup)).BeginInit();
            this.healthGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.storageIndicator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoryIndicator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkIndicator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpuIndicator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinZNear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinZFar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // sensorGroup
            // 
            this.sensorGroup.Controls.Add(this.buttonEnableHandheldFeature);
            this.sensorGroup.Controls.Add(this.button_UpdateFirmware);
            this.sensorGroup.Controls.Add(this.labelCalibratedValue);
            this.sensorGroup.Controls.Add(this.labelControl6);
            this.sensorGroup.Controls.Add(this.acceleratorStatusValue);
            this.sensorGroup.Controls.Add(this.labelControl5);
            this.sensorGroup.Controls.Add(this.labelScannerStatus);
            this.sensorGroup.Controls.Add(this.serialValue);
            this.sensorGroup.Controls.Add(this.modelValue);
            this.sensorGroup.Controls.Add(this.versionValue);
            this.sensorGroup.Controls.Add(this.scannerStatusValue);
            this.sensorGroup.Controls.Add(this.labelControl1);
            this.sensorGroup.Controls.Add(this.labelControl2);
            this.sensorGroup.Controls.Add(this.labelControl4);
            this.sensorGroup.Controls.Add(this.labelControl3);
            resources.ApplyResources(this.sensorGroup, "sensorGroup");
            this.sensorGroup.Name = "sensorGroup";
            // 
            // buttonEnableHandheldFeature
            // 
            resources.ApplyResources(this.buttonEnableHandheldFeature, "buttonEnableHandheldFeature");
            this.buttonEnableHandheldFeature.Name = "buttonEnableHandheldFeature";
            this.buttonEnableHandheldFeature.Click += new System.EventHandler(this.buttonEnableHandheldFeature_Click);
            // 
            // button_UpdateFirmware
            // 
            resources.ApplyResources(this.button_UpdateFirmware, "button_UpdateFirmware");
            this.button_UpdateFirmware.Name = "button_UpdateFirmware";
            this.button_UpdateFirmware.Click += new System.EventHandler(this.button_UpdateFirmware_Click);
            // 
            // labelCalibratedValue
            // 
            resources.ApplyResources(this.labelCalibratedValue, "labelCalibratedValue");
            this.labelCalibratedValue.Name = "labelCalibratedValue";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // acceleratorStatusValue
            // 
            resources.ApplyResources(this.acceleratorStatusValue, "acceleratorStatusValue");
            this.acceleratorStatusValue.Name = "acceleratorStatusValue";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelScannerStatus
            // 
            this.labelScannerStatus.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelScannerStatus.Appearance.Font")));
            this.labelScannerStatus.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelScannerStatus.Appearance.ForeColor")));
            this.labelScannerStatus.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelScannerStatus, "labelScannerStatus");
            this.labelScannerStatus.Name = "labelScannerStatus";
            // 
            // serialValue
            // 
            resources.ApplyResources(this.serialValue, "serialValue");
            this.serialValue.Name = "serialValue";
            // 
            // modelValue
            // 
            resources.ApplyResources(this.modelValue, "modelValue");
            this.modelValue.Name = "modelValue";
            // 
            // versionValue
            // 
            resources.ApplyResources(this.versionValue, "versionValue");
            this.versionValue.Name = "versionValue";
            // 
            // scannerStatusValue
            // 
            resources.ApplyResources(this.scannerStatusValue, "scannerStatusValue");
            this.scannerStatusValue.Name = "scannerStatusValue";
            // 
            // downloadRotaryCalibratinonFileButton
            // 
            resources.ApplyResources(this.downloadRotaryCalibratinonFileButton, "downloadRotaryCalibratinonFileButton");
            this.downloadRotaryCalibratinonFileButton.Name = "downloadRotaryCalibratinonFileButton";
            this.downloadRotaryCalibratinonFileButton.Click += new System.EventHandler(this.downloadRotaryCalibratinonFileButton_Click);
            // 
            // manualNetworkCheckbox
            // 
            resources.ApplyResources(this.manualNetworkCheckbox, "manualNetworkCheckbox");
            this.manualNetworkCheckbox.Name = "manualNetworkCheckbox";
            this.manualNetworkCheckbox.Properties.Caption = resources.GetString("manualNetworkCheckbox.Properties.Caption");
            this.manualNetworkCheckbox.CheckedChanged += new System.EventHandler(this.manualNetworkCheckbox_CheckedChanged);
            // 
            // networkingGroup
            // 
            this.networkingGroup.Controls.Add(this.buttonResetIPAddress);
            this.networkingGroup.Controls.Add(this.labelScannerIPUpperMask);
            this.networkingGroup.Controls.Add(this.manualNetworkCheckbox);
            this.networkingGroup.Controls.Add(this.labelControl12);
            this.networkingGroup.Controls.Add(this.applyNetworkButton);
            this.networkingGroup.Controls.Add(this.subnetEdit);
            this.networkingGroup.Controls.Add(this.labelControl11);
            this.networkingGroup.Controls.Add(this.ipEdit);
            resources.ApplyResources(this.networkingGroup, "networkingGroup");
            this.networkingGroup.Name = "networkingGroup";
            // 
            // buttonResetIPAddress
            // 
            resources.ApplyResources(this.buttonResetIPAddress, "buttonResetIPAddress");
            this.buttonResetIPAddress.Name = "buttonResetIPAddress";
            this.buttonResetIPAddress.Click += new System.EventHandler(this.buttonResetIPAddress_Click);
            // 
            // labelScannerIPUpperMask
            // 
            this.labelScannerIPUpperMask.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelScannerIPUpperMask, "labelScannerIPUpperMask");
            this.labelScannerIPUpperMask.Name = "labelScannerIPUpperMask";
            // 
            // labelControl12
            // 
            this.labelControl12.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // applyNetworkButton
            // 
            resources.ApplyResources(this.applyNetworkButton, "applyNetworkButton");
            this.applyNetworkButton.Name = "applyNetworkButton";
            this.applyNetworkButton.Click += new System.EventHandler(this.applyNetworkButton_Click);
            // 
            // subnetEdit
            // 
            resources.ApplyResources(this.subnetEdit, "subnetEdit");
            this.subnetEdit.Name = "subnetEdit";
            this.subnetEdit.Properties.Mask.EditMask = resources.GetString("subnetEdit.Properties.Mask.EditMask");
            this.subnetEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("subnetEdit.Properties.Mask.MaskType")));
            // 
            // labelControl11
            // 
            this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // ipEdit
            // 
            resources.ApplyResources(this.ipEdit, "ipEdit");
            this.ipEdit.Name = "ipEdit";
            this.ipEdit.Properties.Mask.EditMask = resources.GetString("ipEdit.Properties.Mask.EditMask");
            this.ipEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("ipEdit.Properties.Mask.MaskType")));
            // 
            // healthGroup
            // 
            this.healthGroup.Controls.Add(this.storageIndicator);
            this.healthGroup.Controls.Add(this.memoryIndicator);
            this.healthGroup.Controls.Add(this.networkIndicator);
            this.healthGroup.Controls.Add(this.cpuIndicator);
            this.healthGroup.Controls.Add(this.messageOutDropsLabel);
            this.healthGroup.Controls.Add(this.labelControl37);
            this.healthGroup.Controls.Add(this.messageInDropsLabel);
            this.healthGroup.Controls.Add(this.labelControl35);
            this.healthGroup.Controls.Add(this.camera2FrameDropsLabel);
            this.healthGroup.Controls.Add(this.labelControl31);
            this.healthGroup.Controls.Add(this.camera2FrameErrorsLabel);
            this.healthGroup.Controls.Add(this.labelControl33);
            this.healthGroup.Controls.Add(this.camera1FrameDropsLabel);
            this.healthGroup.Controls.Add(this.labelControl29);
            this.healthGroup.Controls.Add(this.camera1FrameErrorsLabel);
            this.healthGroup.Controls.Add(this.labelControl27);
            this.healthGroup.Controls.Add(this.stateLabel);
            this.healthGroup.Controls.Add(this.labelControl25);
            this.healthGroup.Controls.Add(this.uptimeLabel);
            this.healthGroup.Controls.Add(this.labelControl23);
            this.healthGroup.Controls.Add(this.labelControl21);
            this.healthGroup.Controls.Add(this.labelControl19);
            this.healthGroup.Controls.Add(this.labelControl17);
            this.healthGroup.Controls.Add(this.labelControl15);
            this.healthGroup.Controls.Add(this.fireSyncVersionLabel);
            this.healthGroup.Controls.Add(this.labelControl14);
            this.healthGroup.Controls.Add(this.firmwareVersionLabel);
            this.healthGroup.Controls.Add(this.labelControl9);
            this.healthGroup.Controls.Add(this.temperatureLabel);
            this.healthGroup.Controls.Add(this.labelControl7);
            resources.ApplyResources(this.healthGroup, "healthGroup");
            this.healthGroup.Name = "healthGroup";
            // 
            // storageIndicator
            // 
            resources.ApplyResources(this.storageIndicator, "storageIndicator");
            this.storageIndicator.Name = "storageIndicator";
            // 
            // memoryIndicator
            // 
            resources.ApplyResources(this.memoryIndicator, "memoryIndicator");
            this.memoryIndicator.Name = "memoryIndicator";
            // 
            // networkIndicator
            // 
            resources.ApplyResources(this.networkIndicator, "networkIndicator");
            this.networkIndicator.Name = "networkIndicator";
            // 
            // cpuIndicator
            // 
            resources.ApplyResources(this.cpuIndicator, "cpuIndicator");
            this.cpuIndicator.Name = "cpuIndicator";
            // 
            // messageOutDropsLabel
            // 
            resources.ApplyResources(this.messageOutDropsLabel, "messageOutDropsLabel");
            this.messageOutDropsLabel.Name = "messageOutDropsLabel";
            // 
            // labelControl37
            // 
            this.labelControl37.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl37, "labelControl37");
            this.labelControl37.Name = "labelControl37";
            // 
            // messageInDropsLabel
            // 
            resources.ApplyResources(this.messageInDropsLabel, "messageInDropsLabel");
            this.messageInDropsLabel.Name = "messageInDropsLabel";
            // 
            // labelControl35
            // 
            this.labelControl35.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl35, "labelControl35");
            this.labelControl35.Name = "labelControl35";
            // 
            // camera2FrameDropsLabel
            // 
            resources.ApplyResources(this.camera2FrameDropsLabel, "camera2FrameDropsLabel");
            this.camera2FrameDropsLabel.Name = "camera2FrameDropsLabel";
            // 
            // labelControl31
            // 
            this.labelControl31.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl31, "labelControl31");
            this.labelControl31.Name = "labelControl31";
            // 
            // camera2FrameErrorsLabel
            // 
            resources.ApplyResources(this.camera2FrameErrorsLabel, "camera2FrameErrorsLabel");
            this.camera2FrameErrorsLabel.Name = "camera2FrameErrorsLabel";
            // 
            // labelControl33
            // 
            this.labelControl33.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl33, "labelControl33");
            this.labelControl33.Name = "labelControl33";
            // 
            // camera1FrameDropsLabel
            // 
            resources.ApplyResources(this.camera1FrameDropsLabel, "camera1FrameDropsLabel");
            this.camera1FrameDropsLabel.Name = "camera1FrameDropsLabel";
            // 
            // labelControl29
            // 
            this.labelControl29.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl29, "labelControl29");
            this.labelControl29.Name = "labelControl29";
            // 
            // camera1FrameErrorsLabel
            // 
            resources.ApplyResources(this.camera1FrameErrorsLabel, "camera1FrameErrorsLabel");
            this.camera1FrameErrorsLabel.Name = "camera1FrameErrorsLabel";
            // 
            // labelControl27
            // 
            this.labelControl27.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl27, "labelControl27");
            this.labelControl27.Name = "labelControl27";
            // 
            // stateLabel
            // 
            resources.ApplyResources(this.stateLabel, "stateLabel");
            this.stateLabel.Name = "stateLabel";
            // 
            // labelControl25
            // 
            this.labelControl25.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl25, "labelControl25");
            this.labelControl25.Name = "labelControl25";
            // 
            // uptimeLabel
            // 
            resources.ApplyResources(this.uptimeLabel, "uptimeLabel");
            this.uptimeLabel.Name = "uptimeLabel";
            // 
            // labelControl23
            // 
            this.labelControl23.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl23, "labelControl23");
            this.labelControl23.Name = "labelControl23";
            // 
            // labelControl21
            // 
            this.labelControl21.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl21, "labelControl21");
            this.labelControl21.Name = "labelControl21";
            // 
            // labelControl19
            // 
            this.labelControl19.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl19, "labelControl19");
            this.labelControl19.Name = "labelControl19";
            // 
            // labelControl17
            // 
            this.labelControl17.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // labelControl15
            // 
            this.labelControl15.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // fireSyncVersionLabel
            // 
            resources.ApplyResources(this.fireSyncVersionLabel, "fireSyncVersionLabel");
            this.fireSyncVersionLabel.Name = "fireSyncVersionLabel";
            // 
            // labelControl14
            // 
            this.labelControl14.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // firmwareVersionLabel
            // 
            resources.ApplyResources(this.firmwareVersionLabel, "firmwareVersionLabel");
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
            // 
            // labelControl9
            // 
            this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // temperatureLabel
            // 
            resources.ApplyResources(this.temperatureLabel, "temperatureLabel");
            this.temperatureLabel.Name = "temperatureLabel";
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl13);
            this.groupControl1.Controls.Add(this.spinZNear);
            this.groupControl1.Controls.Add(this.labelControl22);
            this.groupControl1.Controls.Add(this.labelControl18);
            this.groupControl1.Controls.Add(this.labelControl20);
            this.groupControl1.Controls.Add(this.spinZFar);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // spinZNear
            // 
            resources.ApplyResources(this.spinZNear, "spinZNear");
            this.spinZNear.Name = "spinZNear";
            this.spinZNear.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinZNear.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinZNear.Properties.Mask.AutoComplete")));
            this.spinZNear.Properties.Mask.EditMask = resources.GetString("spinZNear.Properties.Mask.EditMask");
            this.spinZNear.EditValueChanged += new System.EventHandler(this.spinZNear_EditValueChanged);
            // 
            // labelControl22
            // 
            resources.ApplyResources(this.labelControl22, "labelControl22");
            this.labelControl22.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl22.Name = "labelControl22";
            // 
            // labelControl18
            // 
            resources.ApplyResources(this.labelControl18, "labelControl18");
            this.labelControl18.Name = "labelControl18";
            // 
            // labelControl20
            // 
            resources.ApplyResources(this.labelControl20, "labelControl20");
            this.labelControl20.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl20.Name = "labelControl20";
            // 
            // spinZFar
            // 
            resources.ApplyResources(this.spinZFar, "spinZFar");
            this.spinZFar.Name = "spinZFar";
            this.spinZFar.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinZFar.Properties.Mask.EditMask = resources.GetString("spinZFar.Properties.Mask.EditMask");
            this.spinZFar.EditValueChanged += new System.EventHandler(this.spinZFar_EditValueChanged);
            // 
            // SBCalibrationCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.healthGroup);
            this.Controls.Add(this.networkingGroup);
            this.Controls.Add(this.sensorGroup);
            this.Controls.Add(this.downloadRotaryCalibratinonFileButton);
            this.Name = "SBCalibrationCtrl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SBCalibrationCtrl_Load);
            this.VisibleChanged += new System.EventHandler(this.SBCalibrationCtrl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.sensorGroup)).EndInit();
            this.sensorGroup.ResumeLayout(false);
            this.sensorGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manualNetworkCheckbox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkingGroup)).EndInit();
            this.networkingGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.subnetEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.healthGroup)).EndInit();
            this.healthGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.storageIndicator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoryIndicator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkIndicator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpuIndicator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinZNear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinZFar.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
