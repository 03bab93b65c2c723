/*
 * Builds a settings panel for one scanner, chosen by ID, with controls for the projector pattern,
 * the projector brightness, the camera exposure and a test capture. The constructor lays out the
 * controls, sets the brightness range, fills the exposure box and the UI, and subscribes to
 * EngineHandler events. The Disposed handler removes those subscriptions. Engine events are moved
 * onto EngineHandler's thread with Invoke or BeginInvoke before any control is touched. The shared
 * ignoreEvents flag is raised while code writes into controls, so the change handlers return early
 * and the scanner is not sent the value it just supplied.
 */
using Common;
using DevExpress.XtraEditors;
using PluggableScannerBase;
using ScanboxEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScanboxUI
{
	public class SBSettingCtrl : SBScannerCtrl
	{
		/// <summary>
		/// While true, the change handlers return at once. It also stops UpdateProjectorUI and
		/// RebuildExposureComboBox from running again while they are still filling controls.
		/// </summary>
		private bool ignoreEvents;

		private ToolTip _toolTip = new ToolTip();

		/// <summary>
		/// The disabled child whose tooltip is showing. While it is set, no other tooltip is shown
		/// until the pointer moves over an empty area.
		/// </summary>
		private Control _currentToolTipControl;

		private DevExpress.XtraEditors.LabelControl labelControlExposure;

		private DevExpress.XtraEditors.ComboBoxEdit comboBoxExposure;

		protected DevExpress.XtraEditors.LabelControl labelTestPattern;

		protected DevExpress.XtraEditors.LabelControl labelBrightness;

		private DevExpress.XtraEditors.ComboBoxEdit comboPattern;

		private DevExpress.XtraEditors.TrackBarControl gammaTrackbar;

		private DevExpress.XtraEditors.ComboBoxEdit comboBoxCaptureTest;

		private DevExpress.XtraEditors.SimpleButton buttonTestCapture;

		protected DevExpress.XtraEditors.LabelControl labelControl1;

		private DevExpress.XtraEditors.PanelControl panelScannerControl;

		private DevExpress.XtraEditors.PanelControl panelCaptureTest;

		public SBSettingCtrl(string _scannerID)
		: base(_scannerID)
		{
			InitializeComponent();

			// With no scanner the control keeps its designer defaults and subscribes to nothing,
			// including Disposed.
			if (sbScanner == null)
				return;

			// The settings hold fractions, and they are scaled by 100 into integer trackbar units,
			// e.g. a maximum of 1.0 becomes 100 and a minimum of 0.2 becomes 20.
			gammaTrackbar.Properties.Maximum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MaxBrightness * 100.0f);
			gammaTrackbar.Properties.Minimum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MinBrightness * 100.0f);

			comboBoxExposure.ContextMenu = PluggableScannerBaseUI.UI.CreateExposureContextMenu(_scannerID);
			// Restores the saved test capture choice. Setting the index also raises
			// comboBoxCaptureTest_SelectedIndexChanged, which writes the same value back.
			comboBoxCaptureTest.SelectedIndex = ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern;

			RebuildExposureComboBox();
			UpdateUI();

			// Each subscription made here is removed in AdvanceSettingCtrl_Disposed, so the two
			// lists must stay paired.
			EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
			EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;

			EngineHandler.HandScanStarted += EngineHandler_OnHandScanStarted;
			EngineHandler.HandScanEnd += EngineHandler_OnHandScanEnd;
			EngineHandler.HandScanRemovePreviewEvent += EngineHandler_OnHandScanRemovePreviewEvent;
			EngineHandler.HandScanModeChangedEvent += EngineHandler_HandScanModeChangedEvent;

			EngineHandler.DimTriggered += new Common.EngineHandler.DimEventHandler(EngineHandler_DimTriggered);

			this.Disposed += new EventHandler(AdvanceSettingCtrl_Disposed);
		}

		void EngineHandler_DimTriggered()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.BeginInvoke(
					(Action)(() =>
					{
						EngineHandler_DimTriggered();
					}));
				return;
			}

			// Moving the trackbar raises gammaTrackBar_ValueChanged, which writes Minimum/Maximum
			// into gamma (e.g. 20/100 = 0.2). The next line then overrides that with 0.0, so the
			// order of these two lines matters.
			gammaTrackbar.Value = gammaTrackbar.Properties.Minimum;
			sbScanner.gamma = 0.0;
		}

		void EngineHandler_HandScanModeChangedEvent(bool status)
		{
			if (sbScanner == null)
				return;

			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.BeginInvoke(
					(Action)(() =>
					{
						EngineHandler_HandScanModeChangedEvent(status);
					}));
				return;
			}

			// Only when hand scan mode turns off is the scanner's stored exposure re-applied: it
			// is clamped, shown in the box and sent to the scanner.
			if (!status)
			{
				updateScannerExposure(sbScanner.scanExposure);
			}
		}

		void AdvanceSettingCtrl_Disposed(object sender, EventArgs e)
		{
			EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
			EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
			EngineHandler.HandScanStarted -= EngineHandler_OnHandScanStarted;
			EngineHandler.HandScanEnd -= EngineHandler_OnHandScanEnd;
			EngineHandler.HandScanRemovePreviewEvent -= EngineHandler_OnHandScanRemovePreviewEvent;
			EngineHandler.HandScanModeChangedEvent -= EngineHandler_HandScanModeChangedEvent;
			EngineHandler.DimTriggered -= new Common.EngineHandler.DimEventHandler(EngineHandler_DimTriggered);
		}

		private void OnScannerSettingChanged(string _scannerID)
		{
			// The ID is checked before marshalling, so events for other scanners are never queued.
			if (_scannerID != scannerID)
				return;

			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.BeginInvoke(
					(Action)(() =>
					{
						OnScannerSettingChanged(_scannerID);
					}));
				return;
			}

			UpdateUI();
		}

		private void OnHandScanStarted()
		{
			comboPattern.Enabled = false;
			comboBoxExposure.Enabled = false;
			gammaTrackbar.Enabled = false;
		}

		void EngineHandler_OnHandScanStarted()
		{
			if (EngineHandler.InvokeRequired)
			{
				// This uses Invoke, not BeginInvoke, so the raising thread waits until the
				// controls are disabled.
				EngineHandler.Invoke((Action)(() =>
				{
					EngineHandler_OnHandScanStarted();
				}));
				return;
			}

			OnHandScanStarted();
		}

		private void OnHandScanEnd()
		{
		}

		void EngineHandler_OnHandScanEnd()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.Invoke((Action)(() =>
				{
					EngineHandler_OnHandScanEnd();
				}));
				return;
			}

			OnHandScanEnd();
		}

		private void OnHandScanRemovePreviewEvent()
		{
			// If the scanner has disconnected, the controls stay disabled.
			if (sbScanner == null || !sbScanner.IsConnected())
				return;

			comboPattern.Enabled = true;
			comboBoxExposure.Enabled = true;
			gammaTrackbar.Enabled = true;
		}

		void EngineHandler_OnHandScanRemovePreviewEvent()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.Invoke((Action)(() =>
				{
					EngineHandler_OnHandScanRemovePreviewEvent();
				}));
				return;
			}

			OnHandScanRemovePreviewEvent();
		}

		private void scanner_StatusChanged(string _scannerID)
		{
			if (_scannerID != scannerID)
				return;

			RebuildExposureComboBox();
			UpdateUI();

			if (sbScanner.IsHandheldMode())
			{
				// With ignoreEvents clear, this raises comboPattern_SelectedIndexChanged, which
				// sends "Focus" to the scanner if the list holds that name.
				comboPattern.SelectedItem = "Focus";
			}
		}

		private void UpdateUI()
		{
			if (sbScanner == null)
				return;

			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.BeginInvoke((Action)(() => UpdateUI()));
				return;
			}

			UpdateProjectorUI();

			// The test capture panel is shown only for GigE scanners.
			panelCaptureTest.Visible = sbScanner.IsGigEScanner();
		}

		private bool IsConnected()
		{
			return sbScanner != null && sbScanner.IsConnected();
		}

		private void UpdateProjectorUI()
		{
			if (ignoreEvents)
				return;

			try
			{
				ignoreEvents = true;

				int selIdx = comboPattern.SelectedIndex;

				// The flag is raised at this point, so clearing the list does not send an empty
				// pattern through comboPattern_SelectedIndexChanged.
				comboPattern.Properties.Items.Clear();
				comboPattern.Text = string.Empty;

				bool connected = sbScanner != null && sbScanner.IsConnected();
				comboPattern.Enabled = connected;
				gammaTrackbar.Enabled = connected;

				if (connected)
				{
					comboPattern.Properties.Items.AddRange(sbScanner.GetPatternNames());
					string pattern = sbScanner.GetPattern();
					comboPattern.Text = pattern;
					// The current pattern is sent back to the scanner after the list is refilled.
					sbScanner.SetPattern(pattern);

					// This is the inverse of gammaTrackBar_ValueChanged: a scanGamma of 0.5 with a
					// Maximum of 100 gives a trackbar value of 50.
					gammaTrackbar.Value = (int)Math.Round((float)sbScanner.scanGamma * gammaTrackbar.Properties.Maximum);
				}
			}
			finally
			{
				ignoreEvents = false;
			}
		}
		void EventHandler_SetPattern()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.BeginInvoke((Action)(() =>
				{
					EventHandler_SetPattern();
				}));
				return;
			}

			// A SelectedItem that is not a string is passed as null. Because this may be queued,
			// it reads the selection at the time it runs.
			scanner.SetPattern(comboPattern.SelectedItem as string);
		}

		private void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ignoreEvents || scanner == null)
				return;

			EventHandler_SetPattern();
		}

		private void gammaTrackBar_ValueChanged(object sender, EventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			// The value is divided by Maximum, not by the range, so a trackbar value of 75 gives
			// 0.75 and the minimum of 20 gives 0.2, not 0.
			sbScanner.gamma = (double)gammaTrackbar.Value / (double)gammaTrackbar.Properties.Maximum;
		}

		private string getExposureString(double exposure)
		{
			string s;
			// Three decimals in the current culture, e.g. 12.5 becomes "12.500".
			s = exposure.ToString("0.000");

			return s;
		}

		private void setComboBoxExposureText(double exposure)
		{
			// The flag is left false afterwards whatever it was before.
			ignoreEvents = true;
			comboBoxExposure.Text = getExposureString(exposure);
			ignoreEvents = false;
		}

		private void RebuildExposureComboBox()
		{
			if (ignoreEvents)
				return;

			try
			{
				ignoreEvents = true;

				comboBoxExposure.Properties.Items.Clear();
				comboBoxExposure.Text = string.Empty;

				double minExp, defExp, maxExp;
				sbScanner.GetExposureInfo(out minExp, out defExp, out maxExp);

				// A connected L6 whose minimum exposure is above 16 gets a dropdown of fixed
				// values with typing disabled. Every other scanner gets free text entry with the
				// dropdown button hidden.
				if (IsConnected() && sbScanner.Model.Equals("L6") && minExp > 16)
				{
					comboBoxExposure.Properties.Buttons[0].Visible = true;
					comboBoxExposure.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

					List<double> validScanExposures = sbScanner.GetValidScanExposures();
					// If there is no list, the box is left empty and the current exposure is not
					// shown. The finally block still clears the flag.
					if (validScanExposures == null)
						return;

					for (int i = 0; i < validScanExposures.Count; i++)
					{
						// The list uses two decimals, while typed and stepped values use three.
						comboBoxExposure.Properties.Items.Add(validScanExposures[i].ToString("0.00"));
					}
				}
				else
				{
					comboBoxExposure.Properties.Buttons[0].Visible = false;
					comboBoxExposure.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
				}
				comboBoxExposure.Text = sbScanner.scanExposure.ToString();
			}
			finally
			{
				ignoreEvents = false;
			}
		}

		private double getExposureValueFromComboBoxExposure()
		{
			double exp = 0;
			string comboBoxExpStr = (string)comboBoxExposure.EditValue;

			// A null or non-numeric value shows a message and resets the box to the scanner's
			// current exposure, then parses again. If that also fails, the result is 0.0.
			if (!Double.TryParse(comboBoxExpStr, out exp))
			{
				MessageBox.Show(string.Format("Exposure value should be a floating decimal format"), "Wrong Text");
				comboBoxExposure.Text = getExposureString(sbScanner.scanExposure);
				comboBoxExpStr = (string)comboBoxExposure.EditValue;
				if (!Double.TryParse(comboBoxExpStr, out exp))
				{
					exp = 0.0;
				}
			}

			return exp;
		}

		private void comboBoxExposure_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			double exp;
			string s = Convert.ToString(e.NewValue);
			if (!String.IsNullOrEmpty(s))
			{
				e.NewValue = s.Trim();
				// Edits that don't parse are cancelled, so the box never holds non-numeric text.
				// An empty value is let through.
				e.Cancel = !Double.TryParse(s, out exp);
			}
		}

		private void comboBoxExposure_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			// Closing the dropdown commits the chosen value to the scanner.
			ignoreEvents = true;
			{
				double exp = getExposureValueFromComboBoxExposure();
				updateScannerExposure(exp);
			}
			ignoreEvents = false;
		}

		private void comboBoxExposure_LostFocus(object sender, EventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			// Leaving the box commits a typed value in the same way as closing the dropdown.
			ignoreEvents = true;
			{
				double exp = getExposureValueFromComboBoxExposure();
				updateScannerExposure(exp);
			}
			ignoreEvents = false;
		}

		private void comboBoxExposure_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			ignoreEvents = true;
			double exp = 0.0;
			// Enter commits the value. Up and Down only change the text by 1 (e.g. "10.000"
			// becomes "11.000"); the scanner gets it on Enter, on closing the dropdown or on
			// losing focus. Other keys pass through unhandled.
			if (e.KeyData == System.Windows.Forms.Keys.Enter)
			{
				exp = getExposureValueFromComboBoxExposure();
				updateScannerExposure(exp);
				e.Handled = true;
				ignoreEvents = false;
				return;
			}
			else if (e.KeyData == System.Windows.Forms.Keys.Up)
			{
				exp = getExposureValueFromComboBoxExposure() + 1;
				comboBoxExposure.Text = getExposureString(exp);
				e.Handled = true;
			}
			else if (e.KeyData == System.Windows.Forms.Keys.Down)
			{
				exp = getExposureValueFromComboBoxExposure() - 1;
				comboBoxExposure.Text = getExposureString(exp);
				e.Handled = true;
			}
			ignoreEvents = false;
		}

		private bool verifyExposure(ref double exp)
		{
			double minExp, defExp, maxExp;
			sbScanner.GetExposureInfo(out minExp, out defExp, out maxExp);
			// When both limits are zero the scanner gives no range, and the caller then skips the
			// update.
			if (minExp == 0 && maxExp == 0)
				return false;

			// Out-of-range values are clamped with a message, e.g. with a range of 1–100, 150
			// becomes 100.
			if (exp < minExp)
			{
				MessageBox.Show(string.Format("Exposure cannot be smaller than {0}", minExp), "Wrong Exposure");
				exp = minExp;
			}
			else if (exp > maxExp)
			{
				MessageBox.Show(string.Format("Exposure cannot be greater than {0}", maxExp), "Wrong Exposure");
				exp = maxExp;
			}

			return true;
		}

		private void updateScannerExposure(double exp)
		{
			if (sbScanner == null)
				return;

			// The order is clamp, show in the box, set on the scanner, then notify listeners of
			// the change.
			if (verifyExposure(ref exp))
			{
				setComboBoxExposureText(exp);
				sbScanner.SetExposure(exp);
				sbScanner.CallCameraExposureChanged(null);
			}
		}

		private void SBSettingCtrl_VisibleChanged(object sender, EventArgs e)
		{
			if (!Visible || sbScanner == null)
				return;

			// Each time the panel becomes visible, exposure mode is switched off and the controls
			// are refreshed.
			sbScanner.SetExposureMode(false);
			UpdateUI();
		}

		private void SBSettingCtrl_MouseMove(object sender, MouseEventArgs e)
		{
			// Disabled controls don't receive mouse events, so the parent catches the movement and
			// shows their tooltip. GetChildAtPoint finds only direct children, here the two
			// panels.
			Control childAtControl = this.GetChildAtPoint(e.Location);

			if (childAtControl != null)
			{
				if (!childAtControl.Enabled && _currentToolTipControl == null)
				{
					string tooltip = _toolTip.GetToolTip(childAtControl);
					_toolTip.Show(tooltip, childAtControl, childAtControl.Width, childAtControl.Height + 5);
					_currentToolTipControl = childAtControl;
				}
			}
			else
			{
				if (_currentToolTipControl != null)
				{
					_toolTip.Hide(_currentToolTipControl);
				}

				_currentToolTipControl = null;
			}
		}

		private void buttonTestCapture_Click(object sender, EventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;

			ignoreEvents = true;

			bool isVideoRunning = sbScanner.IsVideoRunning();

			if (isVideoRunning)
			{
				// Running video is stopped and not restarted here.
				sbScanner.StopVideo();
			}

			// The saved test pattern index 1 selects the true flag.
			List<Bitmap> testImages = sbScanner.ScanExposureTest(ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern == 1);

			// Fewer than two images means no result, and the live view is left unchanged.
			if (testImages == null || testImages.Count < 2)
			{
				ignoreEvents = false;
				return;
			}

			for (int i = 0; i < testImages.Count; i++)
				EngineHandler.CallUpdateLiveView(i, testImages[i]);

			ignoreEvents = false;
		}

		private void comboBoxCaptureTest_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The choice is stored in the settings object only; nothing here saves it to disk.
			ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern = comboBoxCaptureTest.SelectedIndex;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBSettingCtrl));
			this.labelTestPattern = new DevExpress.XtraEditors.LabelControl();
			this.labelBrightness = new DevExpress.XtraEditors.LabelControl();
			this.labelControlExposure = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxExposure = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboPattern = new DevExpress.XtraEditors.ComboBoxEdit();
			this.gammaTrackbar = new DevExpress.XtraEditors.TrackBarControl();
			this.comboBoxCaptureTest = new DevExpress.XtraEditors.ComboBoxEdit();
			this.buttonTestCapture = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.panelScannerControl = new DevExpress.XtraEditors.PanelControl();
			this.panelCaptureTest = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).BeginInit();
			this.panelScannerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).BeginInit();
			this.panelCaptureTest.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTestPattern
			// 
			resources.ApplyResources(this.labelTestPattern, "labelTestPattern");
			this.labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelTestPattern.Name = "labelTestPattern";
			// 
			// labelBrightness
			// 
			resources.ApplyResources(this.labelBrightness, "labelBrightness");
			this.labelBrightness.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelBrightness.Name = "labelBrightness";
			// 
			// labelControlExposure
			// 
			resources.ApplyResources(this.labelControlExposure, "labelControlExposure");
			this.labelControlExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlExposure.Name = "labelControlExposure";
			// 
			// comboBoxExposure
			// 
			resources.ApplyResources(this.comboBoxExposure, "comboBoxExposure");
			this.comboBoxExposure.Name = "comboBoxExposure";
			this.comboBoxExposure.Properties.AutoComplete = false;
			this.comboBoxExposure.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxExposure.Properties.AutoHeight")));
			this.comboBoxExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxExposure.Properties.Buttons"))))});
			this.comboBoxExposure.Properties.EditValueChangedDelay = 50;
			this.comboBoxExposure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxExposure_KeyDown);
			this.comboBoxExposure.LostFocus += new System.EventHandler(this.comboBoxExposure_LostFocus);
			this.comboBoxExposure.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxExposure_EditValueChanging);
			this.comboBoxExposure.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.comboBoxExposure_Closed);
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
			// gammaTrackbar
			// 
			resources.ApplyResources(this.gammaTrackbar, "gammaTrackbar");
			this.gammaTrackbar.Name = "gammaTrackbar";
			this.gammaTrackbar.Properties.AutoSize = false;
			this.gammaTrackbar.Properties.LargeChange = 10;
			this.gammaTrackbar.Properties.Maximum = 100;
			this.gammaTrackbar.Properties.Minimum = 20;
			this.gammaTrackbar.Properties.TickFrequency = 10;
			this.gammaTrackbar.Value = 50;
			this.gammaTrackbar.ValueChanged += new System.EventHandler(this.gammaTrackBar_ValueChanged);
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
			this.buttonTestCapture.Image = global::ScanboxUI.Properties.Resources._16x16__camera;
			this.buttonTestCapture.Name = "buttonTestCapture";
			this.buttonTestCapture.Click += new System.EventHandler(this.buttonTestCapture_Click);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl1.Name = "labelControl1";
			// 
			// panelScannerControl
			// 
			this.panelScannerControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelScannerControl.Controls.Add(this.comboPattern);
			this.panelScannerControl.Controls.Add(this.labelControlExposure);
			this.panelScannerControl.Controls.Add(this.labelTestPattern);
			this.panelScannerControl.Controls.Add(this.labelBrightness);
			this.panelScannerControl.Controls.Add(this.comboBoxExposure);
			this.panelScannerControl.Controls.Add(this.gammaTrackbar);
			resources.ApplyResources(this.panelScannerControl, "panelScannerControl");
			this.panelScannerControl.Name = "panelScannerControl";
			// 
			// panelCaptureTest
			// 
			this.panelCaptureTest.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.panelCaptureTest.Controls.Add(this.comboBoxCaptureTest);
			this.panelCaptureTest.Controls.Add(this.labelControl1);
			this.panelCaptureTest.Controls.Add(this.buttonTestCapture);
			resources.ApplyResources(this.panelCaptureTest, "panelCaptureTest");
			this.panelCaptureTest.Name = "panelCaptureTest";
			// 
			// SBSettingCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panelCaptureTest);
			this.Controls.Add(this.panelScannerControl);
			this.Name = "SBSettingCtrl";
			resources.ApplyResources(this, "$this");
			this.VisibleChanged += new System.EventHandler(this.SBSettingCtrl_VisibleChanged);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SBSettingCtrl_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxExposure.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboPattern.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gammaTrackbar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxCaptureTest.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelScannerControl)).EndInit();
			this.panelScannerControl.ResumeLayout(false);
			this.panelScannerControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelCaptureTest)).EndInit();
			this.panelCaptureTest.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
