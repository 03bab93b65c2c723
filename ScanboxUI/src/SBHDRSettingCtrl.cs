/*
 * Binds a scanner's projector pattern, brightness and low/high exposure pair to editors, and
 * pushes the user's edits back to the scanner. The constructor fills the editors through UpdateUI
 * and subscribes to exposure, connection and setting events, which rebuild the editors on the
 * engine handler's thread; the Disposed handler removes those subscriptions. The shared
 * ignoreEvents flag is set while code refills editors, so their change handlers don't write those
 * values back. Picking a low exposure switches the scanner to lower mode and enables brightness;
 * picking a high one switches to upper mode, disables brightness and stores the gap between the
 * two as the exposure size.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common.Resources;
using Common;
using ScanboxEngine;
using DevExpress.XtraEditors;
using PluggableScannerBaseUI;

namespace ScanboxUI
{
	public partial class SBHDRSettingCtrl : SBScannerCtrl
	{
		/// <summary>
		/// Lets the exposure combos hold numbers that display with two decimals and the millisecond
		/// unit, e.g. 12.5 shows as 12.50 followed by the unit text; the selection handlers read
		/// value back.
		/// </summary>
		private struct ExposureValue
		{
			public double value;
			public override string ToString()
			{
				return value.ToString("0.00" + Messages.Unit_Millisecond);
			}
		}

		/// <summary>
		/// True while code sets editor values; handlers that see it skip writing to the scanner,
		/// and the test capture uses it to refuse a second run.
		/// </summary>
		private bool ignoreEvents = false;
		private readonly ToolTip _toolTip = new ToolTip();
		/// <summary>
		/// The child whose tooltip is showing, or null; it keeps the tooltip from being shown again
		/// while the pointer stays over children.
		/// </summary>
		private Control _currentToolTipControl;

		public SBHDRSettingCtrl( string _scannerID ) : base( _scannerID )
		{
			InitializeComponent();
			// Without an SBScanner the editors keep their designer state and no events are
			// subscribed.
			if( sbScanner == null )
				return;

			comboBoxLowExposure.ContextMenu = UI.CreateExposureContextMenu(_scannerID);
			comboBoxHighExposure.ContextMenu = UI.CreateExposureContextMenu(_scannerID);

			// Brightness settings are fractions scaled by 100 to fit the integer trackbar, e.g.
			// 0.2 to 1.0 gives 20 to 100.
			gammaTrackbar.Properties.Maximum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MaxBrightness * 100);
			gammaTrackbar.Properties.Minimum = (int)(PluggableScannerBase.Properties.Settings.Default.Projectors_MinBrightness * 100);

			UpdateUI();

			// Setting this raises comboBoxCaptureTest_SelectedIndexChanged, which writes the same
			// value back to the setting.
			comboBoxCaptureTest.SelectedIndex = ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern;
			sbScanner.CameraExposureChanged += OnCameraExposureChanged;
			EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
			EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
			Disposed += SBHDRSettingCtrl_Disposed;
		}

		private void SBHDRSettingCtrl_Disposed(object sender, EventArgs e)
		{
			EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
			EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
			if( sbScanner != null )
				sbScanner.CameraExposureChanged -= OnCameraExposureChanged;
		}

		private void OnCameraExposureChanged( string s )
		{
			UpdateExposureUI();
		}

		private void OnScannerSettingChanged( string _scannerID )
		{
			if( _scannerID != scannerID )
				return;

			// Setting events can arrive on other threads, so the call is re-posted on the engine
			// handler's thread with the same scanner ID.
			if( EngineHandler.InvokeRequired )
			{
				EngineHandler.BeginInvoke( (Action)(() => OnScannerSettingChanged( _scannerID )));
				return;
			}

			try
			{
				// Keeps comboPattern_SelectedIndexChanged from sending the pattern just read back
				// to the scanner.
				ignoreEvents = true;
				comboPattern.SelectedItem = scanner.GetPattern();
			}
			finally
			{
				ignoreEvents = false;
			}
			UpdateExposureUI();
		}

		private void scanner_StatusChanged( string _scannerID )
		{
			if( _scannerID != scannerID )
				return;

			UpdateUI();
		}

		/// <summary>
		/// Can be called from any thread because it re-posts itself onto the engine handler's
		/// thread.
		/// </summary>
		private void UpdateUI()
		{
			if( sbScanner == null )
				return;

			if( EngineHandler.InvokeRequired )
			{
				EngineHandler.BeginInvoke( (Action)UpdateUI );
				return;
			}

			UpdateProjectorUI();
			UpdateExposureUI();
			panelCaptureTest.Visible = sbScanner.IsGigEScanner();
		}

		private bool IsConnected()
		{
			return sbScanner != null && sbScanner.IsConnected();
		}

		private void UpdateProjectorUI()
		{
			// Remembered before the list is cleared so the same pattern can be reselected after
			// the refill.
			int oldIndex = comboPattern.SelectedIndex;
			try
			{
				ignoreEvents = true;
				comboPattern.Properties.Items.Clear();
				comboPattern.Text = string.Empty;
				comboPattern.Enabled = IsConnected();
				// Brightness stays disabled while the scanner is in high exposure mode, matching
				// updateUpperExposure.
				gammaTrackbar.Enabled = IsConnected() && sbScanner != null && !sbScanner.showHighExposure;

				if( IsConnected() )
				{
					comboPattern.Properties.Items.AddRange( scanner.GetPatternNames() );
					// Falls back to the first pattern when the old index is 0, -1 or past the new
					// list, e.g. old index 3 with two patterns gives 0.
					comboPattern.SelectedIndex = oldIndex > 0 && oldIndex < comboPattern.Properties.Items.Count ? oldIndex : 0;
					// scanGamma is a fraction of the trackbar maximum, e.g. 0.5 with maximum 100
					// gives 50; gammaTrackBar_ValueChanged does the inverse.
					gammaTrackbar.Value = (int) Math.Round(sbScanner.scanGamma*gammaTrackbar.Properties.Maximum);
				}
			}
			finally
			{
				ignoreEvents = false;
			}
		}

		private void UpdateExposureUI()
		{
			comboBoxLowExposure.Properties.Items.Clear();
			comboBoxLowExposure.Text = string.Empty;
			comboBoxLowExposure.Enabled = IsConnected();
			comboBoxHighExposure.Properties.Items.Clear();
			comboBoxHighExposure.Text = string.Empty;
			comboBoxHighExposure.Enabled = IsConnected();

			if( IsConnected() )
			{
				var validExposures = sbScanner.GetValidScanExposures();
				// The combos stay enabled but empty and blank.
				if( validExposures == null )
					return;

				for(int i = 0; i < validExposures.Count; ++i )
				{
					comboBoxLowExposure.Properties.Items.Add(new ExposureValue {value = validExposures[i]});
					comboBoxHighExposure.Properties.Items.Add(new ExposureValue {value = validExposures[i]});
				}
				// The upper value is the lower exposure plus the exposure size, e.g. 10 and 5 show
				// as 10.00 and 15.00 with the unit.
				double scanExposureUpper = sbScanner.scanExposure + sbScanner.GetExposureSize();
				comboBoxLowExposure.Text = sbScanner.scanExposure.ToString("0.00")+Messages.Unit_Millisecond;
				comboBoxHighExposure.Text = scanExposureUpper.ToString("0.00" ) +Messages.Unit_Millisecond;
			}
		}

		private void comboPattern_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( ignoreEvents || scanner == null )
				return;

			scanner.SetPattern( comboPattern.SelectedItem as string );
		}

		private void gammaTrackBar_ValueChanged( object sender, EventArgs e )
		{
			if( ignoreEvents || sbScanner == null )
				return;

			sbScanner.gamma = (double)gammaTrackbar.Value/gammaTrackbar.Properties.Maximum;
		}

		private void comboBoxLowExposure_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( ignoreEvents )
				return;
			updateLowerExposure();
		}

		private void comboBoxHighExposure_SelectedIndexChanged( object sender, EventArgs e )
		{
			updateUpperExposure();
		}

		/// <summary>
		/// Merely entering a combo switches the scanner's exposure mode, even with no new
		/// selection.
		/// </summary>
		private void comboBoxHighExposure_Enter(object sender, EventArgs e)
		{
			updateUpperExposure();
		}

		private void comboBoxLowExposure_Enter(object sender, EventArgs e)
		{
			updateLowerExposure();
		}

		private void updateLowerExposure()
		{
			if (!Visible || ignoreEvents || sbScanner == null)
				return;

			// The mode changes before the selection check, so it switches even when no exposure is
			// selected.
			sbScanner.SetExposureMode(false);
			gammaTrackbar.Enabled = true;

			if (!(comboBoxLowExposure.SelectedItem is ExposureValue))
				return;
			ExposureValue expValue = (ExposureValue) comboBoxLowExposure.SelectedItem;
			scanner.SetExposure(expValue.value, true);
			// Raising the event brings this control back through OnCameraExposureChanged to
			// rebuild both lists.
			sbScanner.CallCameraExposureChanged(null);
		}

		private void updateUpperExposure()
		{
			if (!Visible || ignoreEvents || sbScanner == null)
				return;

			sbScanner.SetExposureMode(true);
			gammaTrackbar.Enabled = false;

			if (!(comboBoxHighExposure.SelectedItem is ExposureValue))
				return;
			ExposureValue expValue = (ExposureValue)comboBoxHighExposure.SelectedItem;
			// The size is the gap from the current lower exposure, e.g. lower 10 and chosen 15
			// give 5.
			scanner.SetExposureSize(expValue.value - sbScanner.scanExposure);
			scanner.SetExposure(expValue.value, true);
			sbScanner.CallCameraExposureChanged(null);
		}

		private void SBHDRSettingCtrl_VisibleChanged( object sender, EventArgs e )
		{
			if( !Visible || sbScanner == null )
				return;

			UpdateUI();
		}

		/// <summary>
		/// Shows the tooltip of a disabled direct child under the pointer for one second, centred
		/// on it, and hides it when the pointer is over no child.
		/// </summary>
		private void SBHDRSettingCtrl_MouseMove( object sender, MouseEventArgs e )
		{
			var hoverControl = GetChildAtPoint( e.Location );
			if( hoverControl != null )
			{
				if( !hoverControl.Enabled && _currentToolTipControl == null )
				{
					var message = _toolTip.GetToolTip( hoverControl );
					_toolTip.Show( message, hoverControl, hoverControl.Width / 2, hoverControl.Height / 2, 1000 );
					_currentToolTipControl = hoverControl;
				}
			}
			else
			{
				if( _currentToolTipControl != null )
				{
					_toolTip.Hide( _currentToolTipControl );
				}
				_currentToolTipControl = null;
			}
		}

		private void comboBoxCaptureTest_SelectedIndexChanged(object sender, EventArgs e)
		{
			// buttonTestCapture_Click reads this setting and passes true when it is 1.
			ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern = comboBoxCaptureTest.SelectedIndex;
		}

		private void buttonTestCapture_Click(object sender, EventArgs e)
		{
			if (ignoreEvents || sbScanner == null)
				return;
			// Blocks repeated clicks and the editor handlers until the capture returns.
			ignoreEvents = true;
			var running = sbScanner.IsVideoRunning();
			if(running)
				sbScanner.StopVideo();

			var images = sbScanner.ScanExposureTest(ScanboxEngine.Properties.Settings.Default.Scanning_ScanBox_TestCapture_Pattern == 1);
			// Fewer than two images leaves the live view untouched.
			if (images == null || images.Count < 2)
			{
				ignoreEvents = false;
				return;
			}

			for (int i = 0; i < images.Count; ++i )
			{
				// Each image goes to the live view slot matching its index.
				EngineHandler.CallUpdateLiveView(i, images[i]);
			}
			ignoreEvents = false;
		}
	}
}
