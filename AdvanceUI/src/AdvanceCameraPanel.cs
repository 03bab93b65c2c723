/*
 * Shows one scanner camera's image under a menu bar with a camera label and a settings button; the
 * panel built with camera ID 2 also gets an exposure combo box, a video toggle and a screenshot
 * button. The constructor subscribes to scanner and EngineHandler events. Each handler filters by
 * camera ID or scanner ID, then refreshes through UpdateUI or UpdateTextureUI, marshalled with
 * EngineHandler.InvokeIfRequired. Code that sets the video button's Down state itself raises
 * ignoreEvents first, and toggleVideoButton_DownChanged returns early while it is raised, so those
 * updates never start or stop video. The Disposed handler detaches the scanner and engine
 * subscriptions again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AdvanceEngine;

using Common;
using Common.Resources;
using CommonUI;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

using PluggableScannerBaseUI;

namespace AdvanceUI
{
    public partial class AdvanceCameraPanel : CameraPanel
    {
        /// <summary>
        /// On the texture panel this shows the texture camera's alias, or camera 1's when there is
        /// no texture camera; elsewhere it shows this slot's alias or the no-camera message.
        /// </summary>
        private readonly BarStaticItem cameraLabel;
        /// <summary>
        /// These three are created only when cameraID is 2 and stay null on other panels, so only
        /// the texture code paths may touch them.
        /// </summary>
        private readonly BarEditItem exposureComboBox;
        private readonly RepositoryItemComboBox exposureProperties;
        private readonly BarButtonItem toggleVideoButton;
        private readonly BarButtonItem screenShotButton;
        private readonly BarButtonItem cameraSettingsButton;

        /// <summary>
        /// Built on the first settings click and reused, so a second click focuses it rather than
        /// opening another window; advanceScanner_CameraChanged clears it so the next click builds
        /// a form for the new make.
        /// </summary>
        private IconnedForm settingsForm;

        /// <summary>
        /// Raised while code sets toggleVideoButton.Down itself, so toggleVideoButton_DownChanged
        /// treats the change as display only.
        /// </summary>
        private bool ignoreEvents;

        /// <summary>
        /// Null when the base scanner is not an AdvanceScanner, because of the as cast.
        /// </summary>
        private AdvanceScanner advanceScanner { get { return scanner as AdvanceScanner; } }

        /// <summary>
        /// Passes camera ID -1, which UpdateUI treats as no camera.
        /// </summary>
        private AdvanceCameraPanel() : this(null, null, -1) { }

        public AdvanceCameraPanel(AdvanceScanner _scanner, string _name, int _camID)
            : base(_scanner, _camID)
        {
            // Create Controls.
            cameraLabel = new BarStaticItem();

            InitializeComponent();

            cameraLabel.Caption = Messages.UI_NoCamera;
            cameraLabel.TextAlignment = StringAlignment.Near;
            menuBar.AddItem(cameraLabel);

            // Configure the texture controls - only on the texture camera panel
            if (cameraID == 2)
            {
                // Only the texture panel gets the exposure, video and screenshot controls.
                exposureComboBox = new BarEditItem();
                exposureProperties = new RepositoryItemComboBox();

                // Setup combo box
                exposureComboBox.Edit = exposureProperties;
                exposureComboBox.AutoFillWidth = true;
                exposureComboBox.Width = 75;

                // HideTextEditor stops typing, so an exposure can only be chosen from the list
                // UpdateTextureUI fills.
                exposureProperties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                exposureComboBox.EditValueChanged += exposureComboBox_EditValueChanged;
                menuBar.AddItem(exposureComboBox);

                // Add 'Toggle Video' button
                toggleVideoButton = new BarButtonItem();

                // Check style gives the button a held Down state, used to mirror whether video is
                // running.
                toggleVideoButton.ButtonStyle = BarButtonStyle.Check;
                toggleVideoButton.Glyph = PluggableScannerBaseUI.Properties.Resources._16x16_live_view;
                
                // DownChanged fires whether a click or code changes Down, which is why the handler
                // checks ignoreEvents.
                toggleVideoButton.DownChanged += toggleVideoButton_DownChanged;

                menuBar.AddItem(toggleVideoButton);

                // Add 'ScreenShot' button
                screenShotButton = new BarButtonItem();

                screenShotButton.Glyph = PluggableScannerBaseUI.Properties.Resources._16x16_screenshot;

                screenShotButton.ItemClick += screenShotButton_ItemClick;
                

                menuBar.AddItem(screenShotButton);
            }

            // Configure 'Settings' (Camera settings) button
            cameraSettingsButton = new BarButtonItem();

            cameraSettingsButton.Glyph = PluggableScannerBaseUI.Properties.Resources._16x16_camera_settings;   
            
            cameraSettingsButton.ItemClick += cameraSettingsButton_ItemClick;
            // Starts hidden; UpdateUI, UpdateTextureUI or a CameraChanged event shows it once a
            // camera with a settings window is found.
            cameraSettingsButton.Visibility = BarItemVisibility.Never;
            
            // Add controls to menubar.
            menuBar.AddItem(cameraSettingsButton);

            // VideoChanged is filtered only by scanner ID, so every panel of this scanner
            // refreshes.
            EngineHandler.VideoChanged += EngineHandler_VideoChanged;

            // Listen for updates.
            _scanner.CameraChanged += advanceScanner_CameraChanged;
            // Exposure changes made from anywhere refresh only the texture panel.
            _scanner.CameraExposureChanged += advanceScanner_CameraExposureChanged;

            // Listen for UI Updates
            EngineHandler.UpdateLiveView += EngineHandler_UpdateLiveView;
            // The Disposed handler detaches UpdateLiveView, so this handler does not stay
            // subscribed after the panel is disposed.
            this.Disposed += AdvanceCameraPanel_Disposed;

            // The first refresh waits for Load, after the constructor has added every menu item.
            this.Load += delegate(object sender, EventArgs args) { UpdateUI(); };
        }

        /// <summary>
        /// Receives frames for all cameras; only frames whose camID matches this panel are shown
        /// and repainted.
        /// </summary>
        private void EngineHandler_UpdateLiveView(int camID, Bitmap bmp)
        {
            if (cameraID == camID)
            {
                imageCtrlCamera.OriginalImage = bmp;
                imageCtrlCamera.Refresh();
            }
        }

        /// <summary>
        /// Ignores other cameras and scanners. The cached settings form is dropped because it was
        /// built for the old camera's make, and the old image is cleared.
        /// </summary>
        private void advanceScanner_CameraChanged(string _scannerID, int _camID)
        {
            if (cameraID != _camID || scanner.scannerID != _scannerID) { return; }
            settingsForm = null;
            this.imageCtrlCamera.OriginalImage = null;
            // Update UI when a camera has change make or model. (2 overlapping camera settings windows are bad)
            EngineHandler.InvokeIfRequired(UpdateUI);
            this.Invalidate();

            // Models containing TB2 get no per-camera settings window, matching the TB2 branch in
            // UpdateUI.
            if (advanceScanner.cameras[cameraID] != null && (!advanceScanner.cameras[cameraID].model.Contains("TB2"))) {
                cameraSettingsButton.Visibility = BarItemVisibility.Always;
            }
            else
            {
                cameraSettingsButton.Visibility = BarItemVisibility.Never;
            }
        }


        private void EngineHandler_VideoChanged(string scannerID)
        {
            if (scanner.scannerID != scannerID) { return; }
            EngineHandler.InvokeIfRequired(UpdateUI);
        }

        // Catch exposure events which might occur which which hasn't come from this control
        private void advanceScanner_CameraExposureChanged(string _camID)
        {
            // Only the texture panel shows exposure, so every other panel returns; the camera ID
            // argument is not compared.
            if (cameraID != 2) { return; }
            EngineHandler.InvokeIfRequired(UpdateTextureUI);
        }

        /// <summary>
        /// Removes all four handlers the constructor attached to the scanner and EngineHandler, so
        /// those sources stop calling into a disposed panel.
        /// </summary>
        private void AdvanceCameraPanel_Disposed(object sender, EventArgs e)
        {
            advanceScanner.CameraChanged -= advanceScanner_CameraChanged;
            advanceScanner.CameraExposureChanged -= advanceScanner_CameraExposureChanged;
            EngineHandler.VideoChanged -= EngineHandler_VideoChanged;
            EngineHandler.UpdateLiveView -= EngineHandler_UpdateLiveView;
        }

        /// <summary>
        /// Panel 2 is handed to UpdateTextureUI. Otherwise ID -1 or an empty slot shows the
        /// no-camera caption with settings hidden, a TB2 model shows its alias with settings
        /// hidden, and any other camera shows its alias with the settings button. Example: cameraID
        /// 0 with model containing TB2 gives the alias and no settings button.
        /// </summary>
        internal void UpdateUI()
        {
            if (cameraID == 2)
            {
                UpdateTextureUI();
                return;
            }
            else if (cameraID == -1 || advanceScanner.cameras[cameraID] == null)
            {
                cameraLabel.Caption = Messages.UI_NoCamera;
                cameraSettingsButton.Visibility = BarItemVisibility.Never;
            }
            else if (advanceScanner.cameras[cameraID].model.Contains("TB2"))
            {
                cameraLabel.Caption = advanceScanner.GetCameraAlias(cameraID);
                cameraSettingsButton.Visibility = BarItemVisibility.Never;
            }
            else
            {
                cameraLabel.Caption = advanceScanner.GetCameraAlias(cameraID);
                cameraSettingsButton.Visibility = BarItemVisibility.Always;
            }
        }

        private void UpdateTextureUI()
        {
            try
            {
                // ignoreEvents stays raised until the finally block, even if a camera call throws,
                // so setting toggleVideoButton.Down below starts or stops nothing.
                ignoreEvents = true;

                exposureProperties.Items.Clear();

                Camera textureCamera = advanceScanner.textureCamera ?? advanceScanner.camera1; // Fall back to camera 1 if no texture camera is available
                bool isTextureCameraAvailable = textureCamera != null && textureCamera.IsConnected();

                cameraLabel.Caption = textureCamera != null ? textureCamera.alias : Messages.UI_NoCamera;

                // With camera 1 standing in, the exposure list and screenshot are still enabled,
                // but the video toggle also needs the texture camera itself to support video, and
                // the settings button needs a texture camera.
                exposureComboBox.Enabled = isTextureCameraAvailable;

                // Toggle video
                toggleVideoButton.Visibility = isTextureCameraAvailable && textureCamera.SupportsVideo() && (textureCamera == advanceScanner.textureCamera) ? BarItemVisibility.Always : BarItemVisibility.Never;
                
                screenShotButton.Enabled = isTextureCameraAvailable;
                
                cameraSettingsButton.Visibility = (isTextureCameraAvailable && advanceScanner.textureCamera != null) ? BarItemVisibility.Always : BarItemVisibility.Never;
                
                // Down mirrors the camera's real video state; the raised ignoreEvents keeps this
                // from acting on the camera.
                toggleVideoButton.Down = textureCamera != null && textureCamera.IsVideoRunning();
                
                // If the camera is connected, update all exposures
                if (isTextureCameraAvailable)
                {
                    // A null list leaves the combo box empty, yet a current exposure is still
                    // assigned below.
                    List<string> items = textureCamera.GetValidTextureExposures();
                    if (items != null)
                    {
                        exposureProperties.Items.AddRange(items);
                    }

                    // If not main camera, match texture camera settings 
                    string curExposure = (textureCamera == advanceScanner.textureCamera) ? textureCamera.GetExposure() : advanceScanner.textureExposure;

                    // Reset to default if advanced settings exposure is not valid
                    if (String.IsNullOrWhiteSpace(curExposure))
                    {
                        // Example: camera 1 standing in while textureExposure is empty or
                        // whitespace, so camera 1's own exposure is shown instead.
                        curExposure = textureCamera.GetExposure();
                    }

                    exposureComboBox.EditValue = curExposure;
                }
            }
            finally
            {
                ignoreEvents = false;
            }
        }


        /// <summary>
        /// The selection always goes into textureExposure; with a texture camera it is also applied
        /// to it and CallCameraExposureChanged is called with that camera's ID.
        /// </summary>
        private void exposureComboBox_EditValueChanged(object sender, EventArgs e)
        {
            // A panel without an AdvanceScanner has nowhere to store the value.
            if (advanceScanner == null) { return; }
            advanceScanner.textureExposure = (string)exposureComboBox.EditValue;

            // Update only if a texture camera exists - if no texture camera exists, then value will be stored in texture exposure until a texture camera is connected
            if (advanceScanner.textureCamera != null)
            {
                advanceScanner.textureCamera.SetExposure(advanceScanner.textureExposure);
                advanceScanner.CallCameraExposureChanged(advanceScanner.textureCamera.cameraID);
            }
        }

        /// <summary>
        /// Returns at once while other code is setting Down. Raises ignoreEvents itself because it
        /// may reset Down below, and that reset must not re-enter this handler and act on the
        /// camera.
        /// </summary>
        private void toggleVideoButton_DownChanged(object sender, ItemClickEventArgs e)
        {
            if (ignoreEvents) { return; }
            try
            {
                // Flag no to update when text has been changed
                ignoreEvents = true;

                // Only allow toggling of video when camera exists
                Camera textureCamera = advanceScanner.textureCamera;
                // Toggling needs the real texture camera; unlike the display code it has no camera
                // 1 fallback, so the button is forced back up.
                if (textureCamera == null || !textureCamera.SupportsVideo())
                {
                    toggleVideoButton.Down = false;
                }
                else
                {
                    // Start / Stop video and update text display accordingly
                    bool success = toggleVideoButton.Down ? textureCamera.StartVideo() : textureCamera.StopVideo();
                    // Pressed starts video and released stops it; a failed call in either
                    // direction leaves the button up.
                    if (!success)
                    {
                        // Re-flip the button if it failed.
                        toggleVideoButton.Down = false;
                    }
                }
            }
            finally //  Ensure the flag is definatly reset.
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Panel 2 falls back to camera 1 when its slot is empty. The form is chosen by makeName:
        /// Canon, WIA or Nikon, PTGrey, Spinnaker and Basler each get a window; DShow opens the
        /// camera's own settings tab and returns; TB2 and unknown makes get none.
        /// </summary>
        private void cameraSettingsButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Get Current Camera
            Camera cam = advanceScanner.cameras[cameraID] ?? (cameraID == 2 ? advanceScanner.camera1 : null);
            if (cam == null) { return; }

            // Create Window
            if (settingsForm == null)
            {
                // Match Text
                switch (cam.makeName)
                {
                    case "Canon":
                        settingsForm = new CanonSettings(advanceScanner, cam as CameraCanon);
                        break;
                    case "WIA":
                    case "Nikon":
                        settingsForm = new WIASettings(advanceScanner, cam as CameraWIA);
                        break;
                    case "PTGrey":
                        settingsForm = new PTGreySettings(advanceScanner, cam as CameraPTGrey);
                        break;
                    case "Spinnaker":
                        settingsForm = new SpinnakerSettings(advanceScanner, cam as CameraSpinnaker);
                        break;
                    case "Basler":
                        settingsForm = new BaslerSettings(advanceScanner, cam as CameraBasler);
                        break;
                    case "DShow":
                        CameraDShow camDS = cam as CameraDShow;
                        camDS.OpenSettingTab();
                        return;
                    case "TB2":
                        break;
                    default:
                        break;
                };
            }

            // Show Window
            if (settingsForm != null)
            {
                // Show(this) makes the panel the form's owner.
                if (settingsForm.Visible)
                {
                    settingsForm.Focus();
                }
                else
                {
                    settingsForm.Show(this);
                }
            }
        }

        /// <summary>
        /// PerformScreenshot runs as a job through ProcessingProgress.perform with the screenshot
        /// title and message.
        /// </summary>
        private void screenShotButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            GenericJob job = new GenericJob(PerformScreenshot);
            Common.Utility.ProcessingProgress.perform(job, Common.Resources.Messages.UI_Screenshot, Common.Resources.Messages.TakingScreenshot, 1);
        }

        private void PerformScreenshot()
        {
            // Uses the texture camera, else camera 1. Video is stopped first, exposure is saved
            // and restored around CaptureTexture, and the result replaces the panel image.
            Camera camera = advanceScanner.textureCamera ?? advanceScanner.camera1;
            if (camera == null) { return; } // No camera to perform screenshot on

            // Determine if videoing
            bool isVideoing = camera.IsVideoRunning();
            if (isVideoing) { camera.StopVideo(); } // Stop viewing end;

            // Save the exposure options
            advanceScanner.SaveExposureState();

            // Capture Texture
            Bitmap bmp = advanceScanner.CaptureTexture() as Bitmap;

            // Restore exposure state.
            advanceScanner.RestoreExposureState();

            // Display bitmap in UI
            if (bmp != null)
            {
                // A null capture or one that is not a Bitmap leaves the image unchanged.
                EngineHandler.InvokeIfRequired(delegate { imageCtrlCamera.OriginalImage = bmp; });
            }

            // If isn't the main camera, then don't restart video.
            if (isVideoing && camera == advanceScanner.camera1)
            {
                // Example: a streaming texture camera is stopped for capture and left stopped;
                // only camera 1 resumes.
                camera.StartVideo(); // Restart video if it was videoing before hand.
            }
                
            // Update UI
            EngineHandler.InvokeIfRequired(delegate
            {
                // The button is forced up with ignoreEvents raised, so this display change starts
                // or stops nothing.
                ignoreEvents = true;
                toggleVideoButton.Down = false;
                ignoreEvents = false;
            });
        }
    }
}
