/*
 * Edits the combine options for the current selection of meshes and point clouds, and saves each
 * option to the application settings as soon as its control changes. The constructor builds the
 * controls and records which kinds are selected. InitUI then loads the saved values and locks the
 * options that the selection does not allow. Because the CheckedChanged and EditValueChanged
 * handlers write settings, the assignments InitUI makes also write them, and the voxel-grid
 * handler cascades into the overlap box. Closing the form, by Apply or any other way, asks the
 * engine to update the project.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Common;
using Common.Resources;
using CommonUI;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace LORBELIX
{
    /// <summary>
    /// Sets how selected meshes and point clouds are combined; each control writes its setting as
    /// soon as it changes, so closing without Apply still keeps those edits.
    /// </summary>
    public class AdvancedCombineForm : IconnedForm
    {
        /// <summary>
        /// Selection kinds passed to the constructor; InitUI reads them once to decide which
        /// options stay editable.
        /// </summary>
        private bool meshSelected;
        private bool pointcloudSelected;
        private IContainer components;
        private DevExpress.XtraEditors.CheckEdit checkEditFineAlignment;
        private DevExpress.XtraEditors.CheckEdit checkEditPreserveOverlappingData;
        private DevExpress.XtraEditors.SpinEdit spinEditPointCloudVoxelGridDensity;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelCombineCurrentSelection;
        private DevExpress.XtraEditors.CheckEdit checkEditEnableVoxelGridCombine;
        private DevExpress.XtraEditors.SimpleButton buttonApplyChanges;

        public AdvancedCombineForm(bool meshSelected, bool pointcloudSelected)
        {
            // Must run first: InitUI assigns to these controls and relies on the handlers wired
            // here firing when it does.
            this.InitializeComponent();

            this.meshSelected = meshSelected;
            this.pointcloudSelected = pointcloudSelected;

            this.InitUI();
        }

        /// <summary>
        /// Loads the saved settings into the controls. A CheckedChanged handler runs only when a
        /// box actually changes from its unchecked start, so loading a false setting writes
        /// nothing.
        /// </summary>
        private void InitUI()
        {
            // Fine alignment is stored as alignment type 3 and off as 0; any other stored type
            // shows as unchecked.
            checkEditFineAlignment.Checked = (Properties.Settings.Default.Processing_Combine_AlignmentType == 3);

            // With both kinds selected, every option is locked and voxel-grid combine is forced
            // off for display.
            if (meshSelected && pointcloudSelected)
            {
                labelCombineCurrentSelection.Text = "Mesh and PointCloud";

                checkEditFineAlignment.Enabled = false;
                checkEditPreserveOverlappingData.Enabled = false;
                checkEditEnableVoxelGridCombine.Enabled = false;

                // Unchecking runs the CheckedChanged handler, which writes false to the saved
                // voxel-grid setting.
                checkEditEnableVoxelGridCombine.Checked = false;
            }
            else if (meshSelected)
            {
                labelCombineCurrentSelection.Text = "Mesh Only";

                // Order matters here. The overlap box is loaded first, so when the saved
                // voxel-grid setting is true, its handler then unchecks the overlap box and stores
                // false for it. For example, saved true/true ends as false/true.
                checkEditPreserveOverlappingData.Checked = Properties.Settings.Default.Processing_Combine_KeepOverlappingData;

                checkEditEnableVoxelGridCombine.Checked = Properties.Settings.Default.Processing_Combine_EnableVoxelGridCombine;
                checkEditEnableVoxelGridCombine.Enabled = true;
            }
            else if (pointcloudSelected)
            {
                labelCombineCurrentSelection.Text = "PointCloud Only";

                checkEditPreserveOverlappingData.Checked = false;
                checkEditPreserveOverlappingData.Enabled = false;

                // Point clouds always use voxel-grid combine; checking here also runs the handler,
                // which clears and locks overlap keeping and enables the density box.
                checkEditEnableVoxelGridCombine.Checked = true;
                checkEditEnableVoxelGridCombine.Enabled = false;
            }

            // Runs for every selection. When neither kind is selected, no branch above runs and
            // the controls keep the state InitializeComponent gave them.
            UIUtility.SetSuperTip(checkEditPreserveOverlappingData,
                CommonUI.Properties.Resources.Preserve_Overlapping_Data,
                CommonUI.Properties.Resources.Preserve_Overlapping_Data_Text);

            UIUtility.SetSuperTip(checkEditEnableVoxelGridCombine,
                CommonUI.Properties.Resources.AdvancedCombine_EnableVoxelGridCombine,
                CommonUI.Properties.Resources.AdvancedCombine_EnableVoxelGridCombine_Text);

            // Assigning the value fires EditValueChanged, which writes the same value straight
            // back to the setting.
            spinEditPointCloudVoxelGridDensity.Value = (decimal)Properties.Settings.Default.Processing_Combine_PointCloudVoxelGridSize;
        }

        private void formClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, Apply or not, so the project updates with whatever settings
            // were changed.
            EngineHandler.CallProjectUpdate();
        }

        private void checkEditFineAlignment_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on user clicks and on the load in InitUI, which writes 3 again when the saved
            // type was 3.
            if(checkEditFineAlignment.Checked)
            {
                Properties.Settings.Default.Processing_Combine_AlignmentType = 3;
            }
            else
            {
                // Unchecking always stores 0, even if the saved type was something other than 3.
                Properties.Settings.Default.Processing_Combine_AlignmentType = 0;
            }
        }

        private void checkEditRemoveOverlappingData_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the box state directly, so checked means overlapping data is kept; this also
            // runs when the voxel-grid handler unchecks the box.
            Properties.Settings.Default.Processing_Combine_KeepOverlappingData = checkEditPreserveOverlappingData.Checked;
        }

        private void spinEditPointCloudVoxelGridDensity_EditValueChanged(object sender, EventArgs e)
        {
            // Converts the spin value to float for the setting, so a decimal such as 0.1 is saved
            // as the nearest float.
            Properties.Settings.Default.Processing_Combine_PointCloudVoxelGridSize = decimal.ToSingle(spinEditPointCloudVoxelGridDensity.Value);
        }

        private void checkEditEnablePointCloudMerge_CheckedChanged(object sender, EventArgs e)
        {
            // Saves the choice and enables the density box only while voxel-grid combine is on;
            // the box starts disabled from InitializeComponent.
            Properties.Settings.Default.Processing_Combine_EnableVoxelGridCombine = checkEditEnableVoxelGridCombine.Checked;
            spinEditPointCloudVoxelGridDensity.Enabled = checkEditEnableVoxelGridCombine.Checked;

            // Voxel-grid combine and overlap keeping exclude each other; clearing the check also
            // saves false for overlap keeping through its handler.
            if (checkEditEnableVoxelGridCombine.Checked)
            {
                checkEditPreserveOverlappingData.Checked = false;
                checkEditPreserveOverlappingData.Enabled = false;
            }
            else
            {
                // Re-enables the overlap box but leaves it unchecked, so the user must check it
                // again to keep overlapping data.
                checkEditPreserveOverlappingData.Enabled = true;
            }
        }

        private void buttonApplyChanges_Click(object sender, EventArgs e)
        {
            // Saves the density again on Apply in case the edit value was not committed before the
            // button was clicked.
            Properties.Settings.Default.Processing_Combine_PointCloudVoxelGridSize = decimal.ToSingle(spinEditPointCloudVoxelGridDensity.Value);

            // Closing raises FormClosing, so Apply also ends in the project update.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so only the base disposal does work
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, places and labels the controls and wires each one to its handler. The density
        /// box starts disabled, so only checking voxel-grid combine enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkEditFineAlignment = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditPreserveOverlappingData = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditPointCloudVoxelGridDensity = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelCombineCurrentSelection = new DevExpress.XtraEditors.LabelControl();
            this.checkEditEnableVoxelGridCombine = new DevExpress.XtraEditors.CheckEdit();
            this.buttonApplyChanges = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFineAlignment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPreserveOverlappingData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPointCloudVoxelGridDensity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnableVoxelGridCombine.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditFineAlignment
            // 
            this.checkEditFineAlignment.Location = new System.Drawing.Point(10, 40);
            this.checkEditFineAlignment.Name = "checkEditFineAlignment";
            this.checkEditFineAlignment.Properties.Caption = "Fine Alignment";
            this.checkEditFineAlignment.Size = new System.Drawing.Size(160, 19);
            this.checkEditFineAlignment.TabIndex = 179;
            this.checkEditFineAlignment.CheckedChanged += new System.EventHandler(this.checkEditFineAlignment_CheckedChanged);
            // 
            // checkEditPreserveOverlappingData
            // 
            this.checkEditPreserveOverlappingData.Location = new System.Drawing.Point(10, 65);
            this.checkEditPreserveOverlappingData.Name = "checkEditPreserveOverlappingData";
            this.checkEditPreserveOverlappingData.Properties.Caption = "Preserve Overlapping Data";
            this.checkEditPreserveOverlappingData.Size = new System.Drawing.Size(160, 19);
            this.checkEditPreserveOverlappingData.TabIndex = 180;
            this.checkEditPreserveOverlappingData.CheckedChanged += new System.EventHandler(this.checkEditRemoveOverlappingData_CheckedChanged);
            // 
            // spinEditPointCloudVoxelGridDensity
            // 
            this.spinEditPointCloudVoxelGridDensity.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinEditPointCloudVoxelGridDensity.Enabled = false;
            this.spinEditPointCloudVoxelGridDensity.Location = new System.Drawing.Point(127, 115);
            this.spinEditPointCloudVoxelGridDensity.Name = "spinEditPointCloudVoxelGridDensity";
            this.spinEditPointCloudVoxelGridDensity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditPointCloudVoxelGridDensity.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPointCloudVoxelGridDensity.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinEditPointCloudVoxelGridDensity.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            262144});
            this.spinEditPointCloudVoxelGridDensity.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.spinEditPointCloudVoxelGridDensity.Size = new System.Drawing.Size(83, 20);
            this.spinEditPointCloudVoxelGridDensity.TabIndex = 181;
            this.spinEditPointCloudVoxelGridDensity.EditValueChanged += new System.EventHandler(this.spinEditPointCloudVoxelGridDensity_EditValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(31, 118);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(87, 13);
            this.labelControl1.TabIndex = 182;
            this.labelControl1.Text = "Voxel Grid Density";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 12);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(93, 13);
            this.labelControl2.TabIndex = 183;
            this.labelControl2.Text = "Current Selection : ";
            // 
            // labelCombineCurrentSelection
            // 
            this.labelCombineCurrentSelection.Location = new System.Drawing.Point(111, 12);
            this.labelCombineCurrentSelection.Name = "labelCombineCurrentSelection";
            this.labelCombineCurrentSelection.Size = new System.Drawing.Size(100, 13);
            this.labelCombineCurrentSelection.TabIndex = 184;
            this.labelCombineCurrentSelection.Text = "Mesh and PointCloud";
            // 
            // checkEditEnableVoxelGridCombine
            // 
            this.checkEditEnableVoxelGridCombine.Location = new System.Drawing.Point(10, 90);
            this.checkEditEnableVoxelGridCombine.Name = "checkEditEnableVoxelGridCombine";
            this.checkEditEnableVoxelGridCombine.Properties.Caption = "Enable Voxel Grid Combine";
            this.checkEditEnableVoxelGridCombine.Size = new System.Drawing.Size(160, 19);
            this.checkEditEnableVoxelGridCombine.TabIndex = 185;
            this.checkEditEnableVoxelGridCombine.CheckedChanged += new System.EventHandler(this.checkEditEnablePointCloudMerge_CheckedChanged);
            // 
            // buttonApplyChanges
            // 
            this.buttonApplyChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApplyChanges.Location = new System.Drawing.Point(82, 150);
            this.buttonApplyChanges.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.buttonApplyChanges.Name = "buttonApplyChanges";
            this.buttonApplyChanges.Size = new System.Drawing.Size(64, 28);
            this.buttonApplyChanges.TabIndex = 186;
            this.buttonApplyChanges.Text = "Apply";
            this.buttonApplyChanges.Click += new System.EventHandler(this.buttonApplyChanges_Click);
            // 
            // AdvancedCombineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(233, 192);
            this.Controls.Add(this.buttonApplyChanges);
            this.Controls.Add(this.checkEditEnableVoxelGridCombine);
            this.Controls.Add(this.labelCombineCurrentSelection);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.spinEditPointCloudVoxelGridDensity);
            this.Controls.Add(this.checkEditPreserveOverlappingData);
            this.Controls.Add(this.checkEditFineAlignment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "AdvancedCombineForm";
            this.Text = "Advanced Combine";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formClosing);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFineAlignment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPreserveOverlappingData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPointCloudVoxelGridDensity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnableVoxelGridCombine.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
