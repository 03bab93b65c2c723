using System;
using System.ComponentModel;
using System.Windows.Forms;
using PluggableScannerBase;
using Common;
using Common.Resources;
using AdvanceEngine;
using DevExpress.XtraEditors;
using PluggableScannerBaseUI;

namespace AdvanceUI
{
	partial class AdvanceHDRSettingCtrl
	{
		private ComboBoxEdit comboBoxCaptureTest;
		private SimpleButton buttonTestCapture;
		protected LabelControl labelControl1;
		private PanelControl panelCaptureTest;
		private PanelControl panelScannerControl;
		private ComboBoxEdit comboPattern;
		private LabelControl labelControlExposure;
		private ComboBoxEdit comboBoxHighExposure;
		private ComboBoxEdit comboBoxLowExposure;
		private TrackBarControl gammaTrackbar;
		protected DevExpress.XtraEditors.LabelControl labelTestPattern;
		protected DevExpress.XtraEditors.LabelControl labelBrightness;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceHDRSettingCtrl));
			this.comboBoxCaptureTest = new DevExpress.XtraEditors.ComboBoxEdit();
			this.buttonTestCapture = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.panelCaptureTest = new DevExpress.XtraEditors.PanelControl();
			this.panelScannerControl = new DevExpress.XtraEditors.PanelControl();
			this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlExposure = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxHighExposure = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxLowExposure = new DevExpress.XtraEditors.ComboBoxEdit();
			this.gammaTrackbar = new DevExpress.XtraEditors.TrackBarControl();
			this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
			this.labelBrightness = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).BeginInit();
			this.panelCaptureTest.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).BeginInit();
			this.panelScannerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHighExposure.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxLowExposure.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxCaptureTest
			// 
			resources.ApplyResources(this.comboBoxCaptureTest, "comboBoxCaptureTest");
			this.comboBoxCaptureTest.Name = "comboBoxCaptureTest";
			this.comboBoxCaptureTest.Properties.AutoComplete = false;
			this.comboBoxCaptureTest.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxCaptureTest.Properties.AutoHeight")));
			this.comboBoxCaptureTest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCaptureTest.Properties.Buttons"))))});
			this.comboBoxCaptureTest.Properties.EditValueChangedDelay = 50;
			this.comboBoxCaptureTest.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxCaptureTest.Properties.Items"),
            resources.GetString("comboBoxCaptureTest.Properties.Items1")});
			this.comboBoxCaptureTest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxCaptureTest.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaptureTest_SelectedIndexChanged);
			// 
			// buttonTestCapture
			// 
			resources.ApplyResources(this.buttonTestCapture, "buttonTestCapture");
			this.buttonTestCapture.Appearance.Options.UseForeColor = true;
			this.buttonTestCapture.Image = global::AdvanceUI.Properties.Resources._16x16__camera;
			this.buttonTestCapture.Name = "buttonTestCapture";
			this.buttonTestCapture.Click += new System.EventHandler(this.buttonTestCapture_Click);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl1.Name = "labelControl1";
			// 
			// panelCaptureTest
			// 
			this.panelCaptureTest.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelCaptureTest.Controls.Add(this.comboBoxCaptureTest);
			this.panelCaptureTest.Controls.Add(this.labelControl1);
			this.panelCaptureTest.Controls.Add(this.buttonTestCapture);
			resources.ApplyResources(this.panelCaptureTest, "panelCaptureTest");
			this.panelCaptureTest.Name = "panelCaptureTest";
			// 
			// panelScannerControl
			// 
			this.panelScannerControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelScannerControl.Controls.Add(this.comboPattern);
			this.panelScannerControl.Controls.Add(this.labelControlExposure);
			this.panelScannerControl.Controls.Add(this.comboBoxHighExposure);
			this.panelScannerControl.Controls.Add(this.comboBoxLowExposure);
			this.panelScannerControl.Controls.Add(this.gammaTrackbar);
			this.panelScannerControl.Controls.Add(this.labelTestPattern);
			this.panelScannerControl.Controls.Add(this.labelBrightness);
			resources.ApplyResources(this.panelScannerControl, "panelScannerControl");
			this.panelScannerControl.Name = "panelScannerControl";
			// 
			// comboPattern
			// 
			resources.ApplyResources(this.comboPattern, "comboPattern");
			this.comboPattern.Name = "comboPattern";
			this.comboPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPattern.Properties.Buttons"))))});
			this.comboPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboPattern.SelectedIndexChanged += new System.EventHandler(this.comboPattern_SelectedIndexChanged);
			// 
			// labelControlExposure
			// 
			resources.ApplyResources(this.labelControlExposure, "labelControlExposure");
			this.labelControlExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControlExposure.Name = "labelControlExposure";
			// 
			// comboBoxHighExposure
			// 
			resources.ApplyResources(this.comboBoxHighExposure, "comboBoxHighExposure");
			this.comboBoxHighExposure.Name = "comboBoxHighExposure";
			this.comboBoxHighExposure.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxHighExposure.Properties.AutoHeight")));
			this.comboBoxHighExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHighExposure.Properties.Buttons"))))});
			this.comboBoxHighExposure.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHighExposure.SelectedIndexChanged += new System.EventHandler(this.comboBoxHighExposure_SelectedIndexChanged);
			this.comboBoxHighExposure.Enter += new System.EventHandler(this.comboBoxHighExposure_Enter);
			// 
			// comboBoxLowExposure
			// 
			resources.ApplyResources(this.comboBoxLowExposure, "comboBoxLowExposure");
			this.comboBoxLowExposure.Name = "comboBoxLowExposure";
			this.comboBoxLowExposure.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxLowExposure.Properties.AutoHeight")));
			this.comboBoxLowExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLowExposure.Properties.Buttons"))))});
			this.comboBoxLowExposure.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxLowExposure.SelectedIndexChanged += new System.EventHandler(this.comboBoxLowExposure_SelectedIndexChanged);
			this.comboBoxLowExposure.Enter += new System.EventHandler(this.comboBoxLowExposure_Enter);
			// 
			// gammaTrackbar
			// 
			resources.ApplyResources(this.gammaTrackbar, "gammaTrackbar");
			this.gammaTrackbar.Name = "gammaTrackbar";
			this.gammaTrackbar.Properties.AutoSize = false;
			this.gammaTrackbar.Properties.LargeChange = 10;
			this.gammaTrackbar.Properties.Maximum = 100;
			this.gammaTrackbar.Properties.Minimum = 20;
			this.gammaTrackbar.Properties.TickFrequency = 10;
			this.gammaTrackbar.Properties.ValueChanged += new System.EventHandler(this.gammaTrackBar_ValueChanged);
			this.gammaTrackbar.Value = 50;
			// 
			// labelTestPattern
			// 
			resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
			this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelTestPattern.Name = "labelTestPattern";
			// 
			// labelBrightness
			// 
			resources.ApplyResources(this.labelBrightness, "labelBrightness");
			this.labelBrightness.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelBrightness.Name = "labelBrightness";
			// 
			// AdvanceHDRSettingCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panelCaptureTest);
			this.Controls.Add(this.panelScannerControl);
			this.Name = "AdvanceHDRSettingCtrl";
			resources.ApplyResources(this, "$this");
			this.VisibleChanged += new System.EventHandler(this.AdvanceHDRSettingCtrl_VisibleChanged);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AdvanceHDRSettingCtrl_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).EndInit();
			this.panelCaptureTest.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).EndInit();
			this.panelScannerControl.ResumeLayout(false);
			this.panelScannerControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHighExposure.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxLowExposure.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
