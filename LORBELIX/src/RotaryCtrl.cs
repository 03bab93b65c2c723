/*
 * Panel for a rotary stage that shows the current angle reported by the engine, rotates clockwise
 * or counter-clockwise by the spin edit's amount, resets the stage and stores the manual alignment
 * checkbox in the application settings. The angle label is refreshed after each action and
 * whenever a calibration ends.
 */
using System;
using Common;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace LORBELIX {
	public class RotaryCtrl : DevExpress.XtraEditors.XtraUserControl {
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCCW;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCW;
		private DevExpress.XtraEditors.SimpleButton simpleButtonReset;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SpinEdit spinEditRotAngle;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.LabelControl lcCurrentAngle;
		private CheckEdit checkEnableManualRotaryAlignment;

		public RotaryCtrl() {
			InitializeComponent();
			checkEnableManualRotaryAlignment.Checked = Properties.Settings.Default.Scanning_Rotary_ManualRotaryAlignment_Enabled;
			EngineHandler.CalibrationUpdate += EngineHandler_CalibrationUpdate;
			updateUI();
		}

		void EngineHandler_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID) {
			if (state == EngineHandler.CalibrationEventState.End) {
				updateUI();
			}
		}

		/// <summary>
		/// The spin edit holds whole degrees from 1 to 180, so this yields values in that range.
		/// </summary>
		private float degrees {
			get {
				return (float)spinEditRotAngle.Value;
			}
			set {
				spinEditRotAngle.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Every action in this control drives motor 1.
		/// </summary>
		private int currentMotor {
			get {
				return 1;
			}
		}

		/// <summary>
		/// Leaves the label unchanged if the engine reports no angle or throws. A reading of 42.27
		/// shows as "42.3".
		/// </summary>
		public void updateUI() {
			try {
				double deg;
				var result = Engine.RotaryGetCurrAngle(currentMotor, out deg);
				if (!result) {
					return;
				}
				lcCurrentAngle.Text = String.Format(Common.Resources.Messages.Rotary_CurrentAngle, deg.ToString("F1"));
			} catch {
			}
		}

		public void rotateUI(float deg, int motor) {
			Engine.RotaryRotate(motor, deg);
			updateUI();
		}

		#region UI callbacks
		/// <summary>
		/// Counter-clockwise is the negated amount, so 15 becomes -15.
		/// </summary>
		private void simpleButtonCCW_Click(object sender, EventArgs e) {
			rotateUI(-degrees, currentMotor);
		}

		private void simpleButtonCW_Click(object sender, EventArgs e) {
			rotateUI(degrees, currentMotor);
		}

		private void simpleButtonReset_Click(object sender, EventArgs e) {
			Engine.RotaryReset();
			updateUI();
		}

		/// <summary>
		/// Writes the setting directly as well as through the EditValue binding set up in
		/// InitializeComponent.
		/// </summary>
		private void checkEnableManualRotaryAlignment_CheckedChanged(object sender, EventArgs e) {
			Properties.Settings.Default.Scanning_Rotary_ManualRotaryAlignment_Enabled = checkEnableManualRotaryAlignment.Checked;
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotaryCtrl));
			this.simpleButtonCCW = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCW = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonReset = new DevExpress.XtraEditors.SimpleButton();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.checkEnableManualRotaryAlignment = new DevExpress.XtraEditors.CheckEdit();
			this.spinEditRotAngle = new DevExpress.XtraEditors.SpinEdit();
			this.lcCurrentAngle = new DevExpress.XtraEditors.LabelControl();
			this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEnableManualRotaryAlignment.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditRotAngle.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButtonCCW
			// 
			resources.ApplyResources(this.simpleButtonCCW, "simpleButtonCCW");
			this.simpleButtonCCW.Name = "simpleButtonCCW";
			this.simpleButtonCCW.Click += new System.EventHandler(this.simpleButtonCCW_Click);
			// 
			// simpleButtonCW
			// 
			resources.ApplyResources(this.simpleButtonCW, "simpleButtonCW");
			this.simpleButtonCW.Name = "simpleButtonCW";
			this.simpleButtonCW.Click += new System.EventHandler(this.simpleButtonCW_Click);
			// 
			// simpleButtonReset
			// 
			resources.ApplyResources(this.simpleButtonReset, "simpleButtonReset");
			this.simpleButtonReset.Name = "simpleButtonReset";
			this.simpleButtonReset.Click += new System.EventHandler(this.simpleButtonReset_Click);
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.checkEnableManualRotaryAlignment);
			this.groupControl1.Controls.Add(this.simpleButtonReset);
			this.groupControl1.Controls.Add(this.spinEditRotAngle);
			this.groupControl1.Controls.Add(this.simpleButtonCW);
			this.groupControl1.Controls.Add(this.simpleButtonCCW);
			this.groupControl1.Controls.Add(this.lcCurrentAngle);
			this.groupControl1.Controls.Add(this.labelControl19);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// checkEnableManualRotaryAlignment
			// 
			resources.ApplyResources(this.checkEnableManualRotaryAlignment, "checkEnableManualRotaryAlignment");
			this.checkEnableManualRotaryAlignment.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Scanning_Rotary_ManualRotaryAlignment_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.checkEnableManualRotaryAlignment.EditValue = global::LORBELIX.Properties.Settings.Default.Scanning_Rotary_ManualRotaryAlignment_Enabled;
			this.checkEnableManualRotaryAlignment.Name = "checkEnableManualRotaryAlignment";
			this.checkEnableManualRotaryAlignment.Properties.Caption = resources.GetString("checkEnableManualRotaryAlignment.Properties.Caption");
			this.checkEnableManualRotaryAlignment.CheckedChanged += new System.EventHandler(this.checkEnableManualRotaryAlignment_CheckedChanged);
			// 
			// spinEditRotAngle
			// 
			resources.ApplyResources(this.spinEditRotAngle, "spinEditRotAngle");
			this.spinEditRotAngle.Name = "spinEditRotAngle";
			this.spinEditRotAngle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			    new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditRotAngle.Properties.IsFloatValue = false;
			this.spinEditRotAngle.Properties.Mask.EditMask = resources.GetString("spinEditRotAngle.Properties.Mask.EditMask");
			this.spinEditRotAngle.Properties.MaxLength = 3;
			this.spinEditRotAngle.Properties.MaxValue = new decimal(new int[] {
			    180,
			    0,
			    0,
			    0});
			this.spinEditRotAngle.Properties.MinValue = new decimal(new int[] {
			    1,
			    0,
			    0,
			    0});
			// 
			// lcCurrentAngle
			// 
			resources.ApplyResources(this.lcCurrentAngle, "lcCurrentAngle");
			this.lcCurrentAngle.Name = "lcCurrentAngle";
			// 
			// labelControl19
			// 
			resources.ApplyResources(this.labelControl19, "labelControl19");
			this.labelControl19.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl19.Name = "labelControl19";
			// 
			// RotaryCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupControl1);
			this.Name = "RotaryCtrl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEnableManualRotaryAlignment.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditRotAngle.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
