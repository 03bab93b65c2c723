/*
 * Adds camera-specific toolbar controls to a CameraPanel and keeps them in step with the scanner's
 * state. The visible-light panel gets an exposure selector and a screenshot button. The preview
 * panel of an SBScanner gets a rotate toggle and a frame counter that start disabled. Every other
 * panel hides its menu bar. The constructor subscribes to static EngineHandler events and Dispose
 * unsubscribes them. Each EngineHandler_ handler re-invokes itself through EngineHandler.Invoke
 * when InvokeRequired, then calls the matching On… method to enable, show or reset the preview
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using Common.Resources;
using static Common.Utility;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using ScanboxEngine;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using System.Drawing;

namespace ScanboxUI
{
    public class SBCameraPanel : CameraPanel
    {
        /// <summary>
        /// Created only for the CT_VIS panel and null otherwise, so UpdateUI touches these only
        /// inside its CT_VIS branch.
        /// </summary>
        readonly BarEditItem exposureComboBox;
        readonly RepositoryItemComboBox exposureProperties;
        readonly BarButtonItem screenShotButton;
        /// <summary>
        /// Created only for the CT_PREVIEW panel of an SBScanner, together with
        /// labelFramerateCounter, so a null check on this field also guards the counter.
        /// </summary>
        readonly BarButtonItem rotateViewButton;

        BarEditItem labelFramerateCounter;

        RepositoryItemTextEdit fpsProperties;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Null when the scanner is not an SBScanner, which is why the handlers check it before
        /// use.
        /// </summary>
        private SBScanner sbScanner => scanner as SBScanner;

        public SBCameraPanel(Scanner _scanner, int _cameraID)
            : base(_scanner, _cameraID)
        {
            this.InitializeComponent();

            // The camera ID selects which controls are built: exposure and screenshot for CT_VIS,
            // rotate and frame counter for CT_PREVIEW, and no menu bar for the rest.
            if (this.cameraID == (int)AppDef.CameraType.CT_VIS)
            {
                this.exposureComboBox = new BarEditItem();
                this.exposureProperties = new RepositoryItemComboBox();
                this.exposureComboBox.Edit = this.exposureProperties;
                this.exposureComboBox.AutoFillWidth = true;
                this.exposureComboBox.Width = 75;
                // Hiding the text editor makes the combo pick-only, so its value is one of the
                // listed exposures or the value UpdateUI assigns.
                this.exposureProperties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                this.exposureComboBox.EditValueChanged += this.exposureComboBox_EditValueChanged;
                this.menuBar.AddItem(this.exposureComboBox);

                this.screenShotButton = new BarButtonItem();
                this.screenShotButton.Glyph = PluggableScannerBaseUI.Properties.Resources._16x16_screenshot;
                this.screenShotButton.ItemClick += this.screenShotButton_ItemClick;
                this.menuBar.AddItem(this.screenShotButton);

                // The controls must exist before this call, because UpdateUI fills the exposure
                // list and sets their enabled state.
                this.UpdateUI();
            }
            else if (this.sbScanner != null && this.cameraID == (int)AppDef.CameraType.CT_PREVIEW)
            {
                this.rotateViewButton = new BarButtonItem();
                this.rotateViewButton.Glyph = PluggableScannerBaseUI.Properties.Resources._16x16_rotate_view;
                this.rotateViewButton.ItemClick += this.rotateViewButton_ItemClick;
                this.menuBar.AddItem(this.rotateViewButton);
                // Both preview controls stay disabled and hidden until OnHandScanStarted turns
                // them on.
                this.rotateViewButton.Enabled = false;

                this.labelFramerateCounter = new BarEditItem();
                fpsProperties = new RepositoryItemTextEdit();
                this.labelFramerateCounter.Edit = fpsProperties;
                this.menuBar.AddItem(this.labelFramerateCounter);
                this.labelFramerateCounter.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.labelFramerateCounter.Enabled = false;
            }
            else
            {
                this.menuBar.Visible = false;
            }

            // These are static events, so they hold a reference to this panel until Dispose
            // removes these same handlers.
            EngineHandler.HandScanModeChangedEvent += this.EngineHandler_HandScanModeChangedEvent;
            EngineHandler.HandScanStarted += this.EngineHandler_OnHandScanStarted;
            EngineHandler.HandScanEnd += this.EngineHandler_OnHandScanEnd;
            EngineHandler.HandScanRemovePreviewEvent += this.EngineHandler_OnHandScanRemovePreviewEvent;
            EngineHandler.UpdateLiveView += this.EngineHandler_UpdateLiveView;
        }

        void EngineHandler_UpdateLiveView(int camID, Bitmap bmp)
        {
            // Every panel receives every live-view frame, so only frames for this panel's camera
            // are shown.
            if (cameraID == camID)
            {
                imageCtrlCamera.OriginalImage = bmp;
                imageCtrlCamera.Refresh();
            }
        }

        void EngineHandler_HandScanModeChangedEvent(bool status)
        {
            // The CT_VIS menu bar is never changed here. The preview bar is shown only when status
            // is true, and every other case falls through to hide the bar.
            if (cameraID == (int)AppDef.CameraType.CT_VIS)
                return;
            if (cameraID == (int)AppDef.CameraType.CT_PREVIEW)
            {
                if (status)
                {
                    this.menuBar.Visible = true;
                    return;
                }
           
                
            }
                this.menuBar.Visible = false;
        }

        void OnHandScanEnd()
        {

        }

        void EngineHandler_OnHandScanEnd()
        {
            // Re-enters the same handler on the EngineHandler's thread, then returns so the work
            // runs only once.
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

        void OnHandScanRemovePreviewEvent()
        {
            // Null on any panel other than the SBScanner preview, which has no rotate button or
            // frame counter to reset.
            if (this.rotateViewButton == null)
                return;

            if (this.cameraID == (int)AppDef.CameraType.CT_PREVIEW)
            {
                this.rotateViewButton.Enabled = false;
                // Clears and hides the counter and disables rotation, undoing what
                // OnHandScanStarted turned on.
                this.labelFramerateCounter.EditValue = "";
                this.labelFramerateCounter.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.labelFramerateCounter.Enabled = false;
                lastImageUpdateTime = DateTime.MinValue;
            }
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


        void OnHandScanStarted()
        {
            if (this.rotateViewButton == null)
                return;

            if (this.cameraID == (int)AppDef.CameraType.CT_PREVIEW)
            {
                this.rotateViewButton.Enabled = true;
                // The frame counter is shown only when the user setting is enabled. Rotation is
                // enabled either way.
                if (ScanboxUI.Properties.Settings.Default.Scanning_Show_HHFrameCounter == true)
                {
                    this.labelFramerateCounter.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    this.labelFramerateCounter.Enabled = true;
                }
            }
        }

        void EngineHandler_OnHandScanStarted()
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke((Action)(() =>
                {
                    EngineHandler_OnHandScanStarted();
                }));
                return;
            }
            OnHandScanStarted();
        }



        internal void UpdateUI()
        {
            if (this.cameraID == (int)AppDef.CameraType.CT_VIS)
            {
                // Clearing first keeps repeated calls from adding the same exposures again.
                this.exposureProperties.Items.Clear();
                // When no SBScanner is connected, both controls are disabled and the list stays
                // empty.
                var isConnected = this.sbScanner != null && this.sbScanner.IsConnected();

                this.exposureComboBox.Enabled = isConnected;
                this.screenShotButton.Enabled = isConnected;
                if (isConnected)
                {
                    List<String> values = this.sbScanner.GetValidTextureExposures();
                    if (values != null)
                    {
                        this.exposureProperties.Items.AddRange(values);
                    }
                    // A blank stored exposure falls back to the scanner's default exposure. The
                    // min and max values are discarded.
                    var v = this.sbScanner.textureExposure;
                    if (string.IsNullOrWhiteSpace(v))
                    {
                        double min;
                        double max;
                        double @default;
                        this.sbScanner.GetExposureInfo(out min, out @default, out max);
                        v = @default.ToString();
                    }
                    this.exposureComboBox.EditValue = v;
                }
            }
        }

        DateTime lastImageUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Unlike EngineHandler_UpdateLiveView, this sets the image without calling Refresh.
        /// </summary>
        protected override void Listener(Bitmap bmp)
        {
                this.imageCtrlCamera.OriginalImage = bmp;
        }

        void exposureComboBox_EditValueChanged(object sender, EventArgs e)
        {
            if (this.sbScanner == null)
            {
                return;
            }
            // Stores the chosen text as is. PerformScreenshot parses it into a number.
            this.sbScanner.textureExposure = (string)this.exposureComboBox.EditValue;
        }

        void screenShotButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Runs the capture as a job inside ProcessingProgress with the screenshot caption and
            // message, rather than directly in the click handler.
            var job = new GenericJob(this.PerformScreenshot);
            ProcessingProgress.perform(job, Messages.UI_Screenshot, Messages.TakingScreenshot, 1);
        }

        private void PerformScreenshot()
        {
            if (this.sbScanner == null)
            {
                return;
            }
            // Remembers whether video was running, so it is restarted only if it was stopped here.
            var isRunning = this.sbScanner.IsVideoRunning();
            if (isRunning)
            {
                this.sbScanner.StopVideo();
            }
            // SaveExposureState and RestoreExposureState bracket the temporary exposure used for
            // the capture.
            this.sbScanner.SaveExposureState();
            double e = 0;
            // With no texture exposure chosen, the scan exposure is used. Otherwise the stored
            // text is parsed with Double.Parse in the current culture.
            if (string.IsNullOrWhiteSpace(this.sbScanner.textureExposure))
            {
                e = this.sbScanner.scanExposure;
            }
            else
            {
                e = Double.Parse(this.sbScanner.textureExposure);
            }
            this.sbScanner.SetExposure(e);
            // The "as" cast gives null for any result that is not a Bitmap. Then the displayed
            // image is left unchanged, but video is still restarted.
            var bmp = this.sbScanner.CaptureTexture() as Bitmap;
            this.sbScanner.RestoreExposureState();

            if (bmp != null)
            {
                // The job may run off the control's thread, so the image is assigned through
                // InvokeIfRequired.
                EngineHandler.InvokeIfRequired(() =>
                {
                    this.imageCtrlCamera.OriginalImage = bmp;
                });
            }
            if (isRunning)
            {
                this.sbScanner.StartVideo();
            }
        }

        void rotateViewButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.sbScanner == null)
            {
                return;
            }
            // Flips the scanner's vertical flag on each click.
            this.sbScanner.vertical = (this.sbScanner.vertical ? false : true);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // ShutDown runs on both disposing and finalizer paths, before the event handlers are
            // removed.
            this.ShutDown();
            if (disposing)
            {
                EngineHandler.HandScanModeChangedEvent -= this.EngineHandler_HandScanModeChangedEvent;
                EngineHandler.HandScanStarted -= this.EngineHandler_OnHandScanStarted;
                EngineHandler.HandScanEnd -= this.EngineHandler_OnHandScanEnd;
                EngineHandler.HandScanRemovePreviewEvent -= this.EngineHandler_OnHandScanRemovePreviewEvent;
                EngineHandler.UpdateLiveView -= this.EngineHandler_UpdateLiveView;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBCameraPanel));
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            //
            // SBCameraPanel
            //
            this.Name = "SBCameraPanel";
            this.ResumeLayout(false);

        }

        #endregion
    }

}
