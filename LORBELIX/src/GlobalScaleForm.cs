/*
 * Shows and edits the X, Y and Z scale factors of one scanner: the scanner named by the first scan
 * of the first selected scan group. The scanner is found through Project and ScannerManager, and
 * its factors fill three text boxes with three decimals. Apply parses and checks the boxes, then
 * stores, saves and announces the factors before closing. Reset writes 1.0 to all three axes. The
 * constructor subscribes to project updates so a change of selection refreshes the boxes, and
 * Dispose removes that subscription.
 */
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommonUI;
using PluggableScannerBaseUI;

using PluggableScannerBase;
namespace LORBELIX
{
    public class GlobalScaleForm : IconnedForm
    {
        IContainer components;
        DevExpress.XtraEditors.GroupControl groupScannerInfo;
        DevExpress.XtraEditors.LabelControl labelControl4;
        DevExpress.XtraEditors.LabelControl labelControl2;
        DevExpress.XtraEditors.LabelControl lbFactorX;
        DevExpress.XtraEditors.LabelControl labelControl10;
        DevExpress.XtraEditors.LabelControl lbFactorY;
        DevExpress.XtraEditors.LabelControl lbFactorZ;
        DevExpress.XtraEditors.SimpleButton buttonApplyTuning;
        DevExpress.XtraEditors.SimpleButton buttonResetTuning;
        DevExpress.XtraEditors.TextEdit textBoxFactorZ;
        DevExpress.XtraEditors.TextEdit textBoxFactorY;
        DevExpress.XtraEditors.TextEdit textBoxFactorX;
        #region Properties
        private List<String> selectedGroups
        {
            get { return Project.getSelectedGroups(); }
        }
        /// <summary>
        /// Uses only the first name in the selection list and returns null when nothing is
        /// selected, so every caller treats null as "no group".
        /// </summary>
        private ScanGroup selectedGroup
        {
            get
            {
                List<String> listSelectedGroups = Project.getSelectedGroups();
                if (listSelectedGroups == null || listSelectedGroups.Count == 0)
                    return null;

                ScanGroup group = Project.getGroup(listSelectedGroups[0]);
                return group;
            }
        }
        #endregion

        public GlobalScaleForm()
        {
            InitializeComponent();
            // Together with ShowWithoutActivation returning true, this keeps the tool window above
            // the others without taking focus when it appears.
            TopMost = true;

            // ProjectUpdate is reached through the type name, so this subscription lasts past the
            // form's life unless Dispose removes it.
            EngineHandler.ProjectUpdate +=
                new EngineHandler.ProjectEventHandler(onProjectUpdated);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Fills the boxes once the controls exist; later refreshes come only through
            // onProjectUpdated.
            UpdateUI();
        }

        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #region UI Management
        private void EnableUI(bool enable)
        {
            textBoxFactorX.Enabled = enable;
            textBoxFactorY.Enabled = enable;
            textBoxFactorZ.Enabled = enable;
            buttonApplyTuning.Enabled = enable;
            buttonResetTuning.Enabled = enable;
        }
        #endregion

        #region Update Display
        /// <summary>
        /// Any missing link (no group, no scans or no matching scanner) clears and disables the
        /// inputs, so neither button can act on stale values.
        /// </summary>
        private void UpdateUI()
        {
            ScanGroup selectedGrp = selectedGroup;
            if (selectedGrp == null || selectedGrp.listScans == null || selectedGrp.listScans.Count == 0)
            {
                this.textBoxFactorX.Text = "";
                this.textBoxFactorY.Text = "";
                this.textBoxFactorZ.Text = "";
                EnableUI(false);
                return;
            }
            // Only the first scan decides the scanner, even when a group's scans name different
            // scanners.
            String scannerID = selectedGrp.listScans[0].ScannerID;
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            if(scanner == null)
            {
                this.textBoxFactorX.Text = "";
                this.textBoxFactorY.Text = "";
                this.textBoxFactorZ.Text = "";
                EnableUI(false);
                return;
            }
            // "F3" gives three decimals, so a factor of 1.25 shows as "1.250".
            this.textBoxFactorX.Text = scanner.scaleFXYZ[0].ToString("F3");
            this.textBoxFactorY.Text = scanner.scaleFXYZ[1].ToString("F3");
            this.textBoxFactorZ.Text = scanner.scaleFXYZ[2].ToString("F3");
			EnableUI(true);
        }
        #endregion

        #region Event Management
        /// <summary>
        /// Only a change of scan selection triggers a refresh; other states and fullUpdate are
        /// ignored.
        /// </summary>
        private void onProjectUpdated(EngineHandler.ProjectEventState state, bool fullUpdate)
        {
            switch (state)
            {
                case EngineHandler.ProjectEventState.eUpdateScanSelection://Selection of group changed
                    this.UpdateUI();
                    break;
            }
        }
        #endregion

        #region Control Event Handling
        private void buttonApplyTuning_Click(object sender, EventArgs e)
        {
            float factorX, factorY, factorZ;
            try
            {
                String sFactorX = this.textBoxFactorX.Text;
                String sFactorY = this.textBoxFactorY.Text;
                String sFactorZ = this.textBoxFactorZ.Text;
                // Convert.ToSingle parses with the current culture and throws on empty or
                // non-numeric text; that throw is caught below and reported as an invalid number.
                factorX = Convert.ToSingle(sFactorX);
                factorY = Convert.ToSingle(sFactorY);
                factorZ = Convert.ToSingle(sFactorZ);
                // Zero and negative factors are turned into an exception on purpose, so "0" or
                // "-2" gets the same message as unparsable text.
                if (factorX <= 0 || factorY <= 0 || factorZ <= 0)
                    throw new Exception();
                ScanGroup selectedGrp = selectedGroup;
                if (selectedGrp == null || selectedGrp.listScans == null || selectedGrp.listScans.Count == 0)
                {
                    Report.Error(Common.Resources.Warnings.Tuning_SelectScanRequired);
                    return;
                }
                String scannerID = selectedGrp.listScans[0].ScannerID;
                Scanner scanner = ScannerManager.GetScannerByID(scannerID);
                if (scanner == null)
                {
                    Report.Error(String.Format(Common.Resources.Warnings.Tuning_ScannerNotFound, scannerID));
                    return;
                }
                // The order matters: the values are stored and saved first, then the boxes are
                // refreshed from the scanner, then listeners are told which scanner changed, and
                // only then does the form close.
                scanner.SetScaleFactor(factorX, factorY, factorZ);
                scanner.Save();
                UpdateUI();
                EngineHandler.CallCalibrationUpdate(
                    EngineHandler.CalibrationEventState.eUpdateScannerCalibration,
                    scannerID);
                this.Close();
            }
            catch (Exception)
            {
                Report.Error(Common.Resources.Warnings.Tuning_ValidNumberRequired);
            }
        }

        /// <summary>
        /// Unlike Apply, Reset needs no parsing, keeps the form open, and writes "1.0" directly
        /// rather than calling UpdateUI. The boxes therefore show "1.0" instead of "1.000" until
        /// the next refresh.
        /// </summary>
        private void buttonResetTuning_Click(object sender, EventArgs e)
        {
            ScanGroup selectedGrp = selectedGroup;
            if (selectedGrp == null || selectedGrp.listScans == null || selectedGrp.listScans.Count == 0)
            {
                Report.Error(Common.Resources.Warnings.Tuning_SelectScanRequired);
                return;
            }
            String scannerID = selectedGrp.listScans[0].ScannerID;
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            if (scanner == null)
            {
                Report.Error(String.Format(Common.Resources.Warnings.Tuning_ScannerNotFound, scannerID));
                return;
            }
            // Unit factors on all three axes, saved at once and announced with the same
            // calibration event as Apply.
            scanner.SetScaleFactor(1.0f, 1.0f, 1.0f);
            scanner.Save();
            this.textBoxFactorX.Text = "1.0";
            this.textBoxFactorY.Text = "1.0";
            this.textBoxFactorZ.Text = "1.0";
            EngineHandler.CallCalibrationUpdate(
                EngineHandler.CalibrationEventState.eUpdateScannerCalibration,
                scannerID);
        }
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removal with a new delegate works because delegates compare by target and
                // method, so this detaches the handler added in the constructor.
                EngineHandler.ProjectUpdate -=
                    new EngineHandler.ProjectEventHandler(onProjectUpdated);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORBELIX.GlobalScaleForm));
            this.groupScannerInfo = new DevExpress.XtraEditors.GroupControl();
            this.textBoxFactorZ = new DevExpress.XtraEditors.TextEdit();
            this.textBoxFactorY = new DevExpress.XtraEditors.TextEdit();
            this.textBoxFactorX = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lbFactorX = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.lbFactorY = new DevExpress.XtraEditors.LabelControl();
            this.lbFactorZ = new DevExpress.XtraEditors.LabelControl();
            this.buttonApplyTuning = new DevExpress.XtraEditors.SimpleButton();
            this.buttonResetTuning = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupScannerInfo)).BeginInit();
            this.groupScannerInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorZ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorX.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupScannerInfo
            // 
            this.groupScannerInfo.Controls.Add(this.textBoxFactorZ);
            this.groupScannerInfo.Controls.Add(this.textBoxFactorY);
            this.groupScannerInfo.Controls.Add(this.textBoxFactorX);
            this.groupScannerInfo.Controls.Add(this.labelControl4);
            this.groupScannerInfo.Controls.Add(this.labelControl2);
            this.groupScannerInfo.Controls.Add(this.lbFactorX);
            this.groupScannerInfo.Controls.Add(this.labelControl10);
            this.groupScannerInfo.Controls.Add(this.lbFactorY);
            this.groupScannerInfo.Controls.Add(this.lbFactorZ);
            resources.ApplyResources(this.groupScannerInfo, "groupScannerInfo");
            this.groupScannerInfo.Name = "groupScannerInfo";
            // 
            // textBoxFactorZ
            // 
            resources.ApplyResources(this.textBoxFactorZ, "textBoxFactorZ");
            this.textBoxFactorZ.Name = "textBoxFactorZ";
            this.textBoxFactorZ.Properties.Appearance.Options.UseFont = true;
            this.textBoxFactorZ.Properties.Mask.EditMask = resources.GetString("textBoxFactorZ.Properties.Mask.EditMask");
            this.textBoxFactorZ.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textBoxFactorZ.Properties.Mask.MaskType")));
            // 
            // textBoxFactorY
            // 
            resources.ApplyResources(this.textBoxFactorY, "textBoxFactorY");
            this.textBoxFactorY.Name = "textBoxFactorY";
            this.textBoxFactorY.Properties.Appearance.Options.UseFont = true;
            this.textBoxFactorY.Properties.Mask.EditMask = resources.GetString("textBoxFactorY.Properties.Mask.EditMask");
            this.textBoxFactorY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textBoxFactorY.Properties.Mask.MaskType")));
            // 
            // textBoxFactorX
            // 
            resources.ApplyResources(this.textBoxFactorX, "textBoxFactorX");
            this.textBoxFactorX.Name = "textBoxFactorX";
            this.textBoxFactorX.Properties.Appearance.Options.UseFont = true;
            this.textBoxFactorX.Properties.Mask.EditMask = resources.GetString("textBoxFactorX.Properties.Mask.EditMask");
            this.textBoxFactorX.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textBoxFactorX.Properties.Mask.MaskType")));
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Name = "labelControl2";
            // 
            // lbFactorX
            // 
            resources.ApplyResources(this.lbFactorX, "lbFactorX");
            this.lbFactorX.Name = "lbFactorX";
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl10.Name = "labelControl10";
            // 
            // lbFactorY
            // 
            resources.ApplyResources(this.lbFactorY, "lbFactorY");
            this.lbFactorY.Name = "lbFactorY";
            // 
            // lbFactorZ
            // 
            resources.ApplyResources(this.lbFactorZ, "lbFactorZ");
            this.lbFactorZ.Name = "lbFactorZ";
            // 
            // buttonApplyTuning
            // 
            resources.ApplyResources(this.buttonApplyTuning, "buttonApplyTuning");
            this.buttonApplyTuning.Appearance.Options.UseTextOptions = true;
            this.buttonApplyTuning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.buttonApplyTuning.Name = "buttonApplyTuning";
            this.buttonApplyTuning.Click += new System.EventHandler(this.buttonApplyTuning_Click);
            // 
            // buttonResetTuning
            // 
            resources.ApplyResources(this.buttonResetTuning, "buttonResetTuning");
            this.buttonResetTuning.Appearance.Options.UseTextOptions = true;
            this.buttonResetTuning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.buttonResetTuning.Name = "buttonResetTuning";
            this.buttonResetTuning.Click += new System.EventHandler(this.buttonResetTuning_Click);
            // 
            // GlobalScaleForm
            // 
            this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("GlobalScaleForm.Appearance.Font")));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonApplyTuning);
            this.Controls.Add(this.buttonResetTuning);
            this.Controls.Add(this.groupScannerInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalScaleForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.groupScannerInfo)).EndInit();
            this.groupScannerInfo.ResumeLayout(false);
            this.groupScannerInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorZ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFactorX.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
