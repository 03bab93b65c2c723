/*
 * Provides a settings panel for one scanner, with a combo box for the pattern and a track bar for
 * exposure. UpdateUI fills the controls from the scanner: the pattern names, the current pattern
 * and the exposure limits. User edits only record a pending value and restart a timer. When the
 * timer fires, the pending pattern and exposure are sent to the scanner on a background task, so
 * quick repeated edits end in one device call. Engine events reload the panel, and shutdown or
 * disposal stops the timer and cancels the shared token.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Common;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Common.Resources;
using System.Linq;
using System.Collections.Generic;
using PluggableScannerBaseUI;
using GocatorEngine;

namespace GocatorUI
{
   public class GocatorSettingCtrl : ScannerCtrl
   {

      #region Local Variables
      /// <summary>
      /// Scales the scanner's exposure figures into the values kept in min, max and newExposure;
      /// the track bar position is the square root of the scaled value, giving finer steps at short
      /// exposures.
      /// </summary>
      private const double trackScale = 1000d;
      private System.Windows.Forms.Timer updateTimer = new System.Windows.Forms.Timer();
      private CancellationTokenSource cts = new CancellationTokenSource();
      /// <summary>
      /// Set while UpdateUI refills the pattern combo, so the resulting SelectedIndexChanged is not
      /// taken as a user choice.
      /// </summary>
      private bool ignoreEvents = false;
      /// <summary>
      /// Scanner limits multiplied by trackScale, written by UpdateUI through GetExposureInfo and
      /// used to clamp the track conversions.
      /// </summary>
      private double min;
      private double max;
      /// <summary>
      /// Pending changes read and cleared by updateTimer_Tick; an exposure of zero or a null
      /// pattern means nothing is sent.
      /// </summary>
      private double newExposure;
      private string newPattern;
      #endregion

      #region Designer Variables
      private IContainer components = null;
      private LabelControl labelExposure;
      private ZoomTrackBarControl exposureTrackBar;
      private LabelControl labelExposureValue;
      private LabelControl labelTestPattern;
      private ComboBoxEdit comboPattern;
      #endregion

      /// <summary>
      /// Null when the base scanner is not a GocatorScanner; most handlers return early in that
      /// case.
      /// </summary>
      protected GocatorScanner gocatorScanner { get { return scanner as GocatorScanner; } }

      #region Constructor
      private GocatorSettingCtrl() : this(null) { }

      public GocatorSettingCtrl(string _scannerID) : base(_scannerID)
      {
         InitializeComponent();

         exposureTrackBar.ContextMenu = PluggableScannerBaseUI.UI.CreateExposureContextMenu(_scannerID);

         UpdateUI();

         // create a timer for exposure changes so to ignore multiple actions in quick succession;
         updateTimer.Tick += updateTimer_Tick;

         // add any events you need to respond to
         EngineHandler.ScannerConnectionChanged += scanner_StatusChanged;
         EngineHandler.ScannerSettingChanged += OnScannerSettingChanged;
         EngineHandler.EngineShutdown += OnEngineShutdown;
         this.Disposed += scanner_Disposed;
      }

      #endregion

      #region Events

      private void OnScannerSettingChanged(string scannerId)
      {
         // While the user's change waits for the timer, the panel is not reloaded, so the
         // device's old exposure does not replace it.
         if (scannerId != scannerID || updateTimer.Enabled)
            return;

         UpdateUI();
      }

      private void scanner_StatusChanged(string _scannerID)
      {
         if (_scannerID != scannerID) return;

         // Stopping the timer drops any pending edit, because the panel is then reloaded from the
         // device's current state.
         updateTimer.Stop();
         UpdateUI();
      }
      private void scanner_Disposed(object sender, EventArgs e)
      {
         ShutDown();

         // remove any events you are using
         EngineHandler.ScannerSettingChanged -= OnScannerSettingChanged;
         EngineHandler.EngineShutdown -= OnEngineShutdown;
         EngineHandler.ScannerConnectionChanged -= scanner_StatusChanged;
      }

      private void OnEngineShutdown(object sender, EventArgs eventArgs)
      {
         ShutDown();
      }

      /// <summary>
      /// The token is never recreated, so after cancellation no later tick or queued task from this
      /// control sends anything.
      /// </summary>
      private void ShutDown()
      {
         updateTimer.Stop();
         cts.Cancel();
      }

      private void updateTimer_Tick(object sender, EventArgs e)
      {
         if (!Visible || gocatorScanner == null)
            return;

         updateTimer.Stop();

         if (cts.IsCancellationRequested)
            return;

         if (!scanner.IsConnected())
            return;

         // Pending values are copied and cleared before the task starts, so edits made during the
         // send stay queued for the next tick.
         double exposure = newExposure;
         string pattern = newPattern;
         newPattern = null;
         newExposure = 0;

         Task.Factory.StartNew(() =>
                               {
                                  if (!scanner.IsConnected()) return;
                                  if (cts.IsCancellationRequested) return;

                                  if (!string.IsNullOrEmpty(pattern))
                                     scanner.SetPattern(pattern);
                                  if (cts.IsCancellationRequested) return;

                                  // Both bounds are divided back by trackScale; for example, a
                                  // pending 5000 is sent as 5.0 up to 5.0 plus GetExposureSize.
                                  if (exposure > 0)
                                     scanner.SetExposureBounds(exposure / trackScale, exposure / trackScale + scanner.GetExposureSize(), false);
                               }, cts.Token);
      }

      #endregion

      #region GUI Stuff
      /// <summary>
      /// Utility to help non-linear changes in exposure setting
      /// </summary>
      /// <param name="i">track bar value</param>
      /// <returns>converted microseconds exposure value</returns>
      private double TrackToValue(int i)
      {
         // Example: track position 2236 gives 2236²/1000 = 4999.7; results below the scanner
         // minimum are raised to min.
         double val = Math.Pow(i, 2) / trackScale;
         return Math.Max(min, val);
      }

      private int ValueToTrack(double val)
      {
         val = Math.Min(val, max);
         // Inverse of TrackToValue, truncated: a scaled value of 5000 gives sqrt(5,000,000) =
         // 2236, and values above max are capped first.
         return (int)Math.Sqrt(val * trackScale);
      }

      private void UpdateUI()
      {
         // Calls from another thread are re-run through EngineHandler.Invoke, and the current call
         // returns.
         if (EngineHandler.InvokeRequired)
         {
            EngineHandler.Invoke(new Action(UpdateUI));
            return;
         }

         if (gocatorScanner == null)
            return;

         bool connected = scanner.IsConnected();

         try
         {
            // The finally block clears the flag even if filling the list throws.
            ignoreEvents = true;
            comboPattern.Properties.Items.Clear();
            comboPattern.Properties.Items.AddRange(scanner.GetPatternNames());
            int index = comboPattern.Properties.Items.IndexOf(gocatorScanner.GetPattern());
            // A pattern not found in the list (index -1) falls back to the first entry.
            comboPattern.SelectedIndex = (index>0 && index < comboPattern.Properties.Items.Count) ? index : 0;
            comboPattern.Enabled = connected;
         }
         finally
         {
            ignoreEvents = false;
         }

         double value = 0;
         if (scanner.GetExposureInfo(out min, out value, out max))
         {
            // Example: min 0.2, value 5 and max 200 become 200, 5000 and 200000, which map to
            // track positions 447, 2236 and 14142.
            min *= trackScale;
            value *= trackScale;
            max *= trackScale;

            exposureTrackBar.Properties.Maximum = ValueToTrack(max);
            exposureTrackBar.Properties.Minimum = ValueToTrack(min);
            exposureTrackBar.Value = ValueToTrack(value);
            // The pending exposure is reset to the device's value, so a later tick resends that
            // value rather than an older track position.
            newExposure = value;
         }
         
         UpdateExposureText();
         exposureTrackBar.Enabled = connected;
      }

      private void exposureTrackBar_MouseUp(object sender, MouseEventArgs e)
      {
         UpdateScannerExposure();
      }

      private void exposureTrackBar_KeyUp(object sender, KeyEventArgs e)
      {
         UpdateScannerExposure();
      }

      private void UpdateScannerExposure()
      {
         if (!Visible || gocatorScanner == null) return;
         // Each key or mouse release restarts the delay (250 ms by default), so only the last
         // position within that time is sent.
         updateTimer.Stop();

         if (gocatorScanner != null)
            gocatorScanner.SetExposureMode(false);

         UpdateExposureText();

         newExposure = TrackToValue(exposureTrackBar.Value);
         updateTimer.Interval = Properties.Settings.Default.Cameras_General_ExposureChangeDelay;
         updateTimer.Start();
      }

      private void exposureTrackBar_EditValueChanged(object sender, EventArgs e)
      {
         UpdateExposureText();
      }

      private void UpdateExposureText()
      {
         double realValue = TrackToValue(exposureTrackBar.Value);
         // Example: a scaled value of 5000 is shown as 5.00 followed by the millisecond unit text.
         string newText = (realValue / trackScale).ToString("0.00") + Messages.Unit_Millisecond;
         labelExposureValue.Text = newText;
      }

      private void comboPattern_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (ignoreEvents) return;
         updateTimer.Stop();

         // Pattern changes share the exposure timer, so a pattern and an exposure edited close
         // together go out in one task, pattern first.
         newPattern = (string)comboPattern.EditValue;
         updateTimer.Interval = Properties.Settings.Default.Cameras_General_ExposureChangeDelay; 
         updateTimer.Start();
      }

      //Make sure the controls have the latest settings when shown.
      private void GocatorSettingCtrl_VisibleChanged(object sender, EventArgs e)
      {
         // UpdateScannerExposure queues the track position. UpdateUI then replaces that pending
         // exposure with the device's own value when exposure info is available.
         if (!Visible) return;
         UpdateScannerExposure();
         UpdateUI();
      }
      #endregion

      #region Designer
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
            components.Dispose();
         base.Dispose(disposing);
      }

      /// <summary>
      /// The track bar range set here holds only until UpdateUI gets exposure limits from the
      /// scanner.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(GocatorSettingCtrl));
         labelExposure = new LabelControl();
         exposureTrackBar = new ZoomTrackBarControl();
         labelExposureValue = new LabelControl();
         labelTestPattern = new LabelControl();
         comboPattern = new ComboBoxEdit();
         ((ISupportInitialize)exposureTrackBar).BeginInit();
         ((ISupportInitialize)exposureTrackBar.Properties).BeginInit();
         ((ISupportInitialize)comboPattern.Properties).BeginInit();
         SuspendLayout();
         // 
         // labelExposure
         // 
         resources.ApplyResources(labelExposure, "labelExposure");
         labelExposure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
         labelExposure.Name = "labelExposure";
         // 
         // exposureTrackBar
         // 
         resources.ApplyResources(exposureTrackBar, "exposureTrackBar");
         exposureTrackBar.Name = "exposureTrackBar";
         exposureTrackBar.Properties.LargeChange = 1000;
         exposureTrackBar.Properties.Maximum = 200000;
         exposureTrackBar.Properties.Minimum = 200;
         exposureTrackBar.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
         exposureTrackBar.Properties.SmallChange = 100;
         exposureTrackBar.ShowToolTips = false;
         exposureTrackBar.Value = 200;
         exposureTrackBar.EditValueChanged += exposureTrackBar_EditValueChanged;
         exposureTrackBar.KeyUp += exposureTrackBar_KeyUp;
         exposureTrackBar.MouseUp += exposureTrackBar_MouseUp;
         // 
         // labelExposureValue
         // 
         resources.ApplyResources(labelExposureValue, "labelExposureValue");
         labelExposureValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
         labelExposureValue.Name = "labelExposureValue";
         // 
         // labelTestPattern
         // 
         resources.ApplyResources(labelTestPattern, "labelTestPattern");
         labelTestPattern.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
         labelTestPattern.Name = "labelTestPattern";
         // 
         // comboPattern
         // 
         resources.ApplyResources(comboPattern, "comboPattern");
         comboPattern.Name = "comboPattern";
         comboPattern.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton((ButtonPredefines)resources.GetObject("comboPattern.Properties.Buttons"))});
         comboPattern.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
         comboPattern.SelectedIndexChanged += comboPattern_SelectedIndexChanged;
         // 
         // GocatorSettingCtrl
         // 
         resources.ApplyResources(this, "$this");
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(comboPattern);
         Controls.Add(labelTestPattern);
         Controls.Add(labelExposureValue);
         Controls.Add(labelExposure);
         Controls.Add(exposureTrackBar);
         Name = "GocatorSettingCtrl";
         VisibleChanged += GocatorSettingCtrl_VisibleChanged;
         ((ISupportInitialize)exposureTrackBar.Properties).EndInit();
         ((ISupportInitialize)exposureTrackBar).EndInit();
         ((ISupportInitialize)comboPattern.Properties).EndInit();
         ResumeLayout(false);
         PerformLayout();
      }
      #endregion
   }
}
