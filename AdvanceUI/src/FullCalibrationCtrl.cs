/*
 * Provides the calibration settings panel for one scanner. It lets the user pick cameras, a
 * projector and its resolution, the calibration board, and the Z filters, take calibration
 * captures (single or on a countdown timer), and run calibration. Editor handlers write changes to
 * the scanner objects and call Save. Engine events (CalibrationUpdate, CameraChanged,
 * ProjectorChanged) call back into UpdateCalibrationUI, UpdateCameraButtons and
 * UpdateProjectorResolution so the panel follows the scanner's state. The shared ignoreEvents flag
 * is raised around every programmatic refresh so that handlers do not write the refreshed values
 * back. Continuous capture uses a one-second timer that projects a countdown number and takes a
 * capture each time the count reaches zero.
 */
using PluggableScannerBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Common;
using AdvanceUI.Properties;
using PluggableScannerBaseUI;
using static PluggableScannerBase.Calibration;
using DevExpress.XtraEditors.Mask;

namespace AdvanceUI
{
    /// <summary>
    /// Built for one scanner ID passed to the base constructor. It reads and writes all settings
    /// through the scanner and advanceScanner objects; advanceScanner carries the projector,
    /// cameras, filters and board values.
    /// </summary>
    public class FullCalibrationCtrl : AdvanceScannerCtrl
    {
        /// <summary>
        /// While true, the editor change handlers return early instead of writing to the scanner or
        /// prompting. Refresh methods raise it and then restore it.
        /// </summary>
        private bool ignoreEvents = false;
        /// <summary>
        /// The button artwork with the localized caption painted on. The constructor builds this
        /// and calibrateHoverImage, and the mouse handlers swap between the two.
        /// </summary>
        private Bitmap calibrateImage;
        /// <summary>
        /// Same caption as calibrateImage drawn over the hover artwork; buttonCalibrate_MouseMove
        /// shows it.
        /// </summary>
        private Bitmap calibrateHoverImage;
        /// <summary>
        /// Seconds left before the next continuous capture. It is reset from Settings
        /// Calibrating_Continuous_Interval at start and after each capture.
        /// </summary>
        private int countdown;
        /// <summary>
        /// The designer container. The bar manager and the timer are created with it, so
        /// Dispose(bool) releases them through components.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupCalibration;
        private DevExpress.XtraEditors.SimpleButton buttonCalibrate;
        private DevExpress.XtraEditors.LabelControl labelCalibrationCount;
        private DevExpress.XtraEditors.GroupControl groupFilters;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SpinEdit spinZFar;
        private DevExpress.XtraEditors.SpinEdit spinZNear;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.GroupControl groupCalibrationBoard;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditSquareSize;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.GroupControl groupProjector;
        private DevExpress.XtraEditors.LabelControl labelResolution;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit listProjector;
        private DevExpress.XtraEditors.GroupControl groupCamera;
        private DevExpress.XtraEditors.CheckEdit checkEnableTextureCamera;
        private DevExpress.XtraEditors.DropDownButton dropDownTexture;
        private DevExpress.XtraEditors.DropDownButton dropDownCamera2;
        private DevExpress.XtraEditors.DropDownButton dropDownCamera1;
        private DevExpress.XtraEditors.LabelControl labelTexture;
        private DevExpress.XtraEditors.LabelControl labelCamera1;
        private DevExpress.XtraEditors.LabelControl labelCamera2;
        /// <summary>
        /// Drives continuous capture. StartContinuousCapture sets it to 1000 ms, and its Enabled
        /// state tells StopContinuousCapture whether a capture run is active.
        /// </summary>
        private System.Windows.Forms.Timer timerContinuous;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkContinuousCapture;
        private DevExpress.XtraEditors.CheckEdit checkEditDiscardInvalid;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.SpinEdit spinEditInterval;
        private DevExpress.XtraEditors.LabelControl labelIntervalTime;
        private DevExpress.XtraEditors.CheckButton checkStartCapture;
        private DevExpress.XtraEditors.PanelControl panelContinuousCapture;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.CheckEdit checkEditExtrinsics;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxBoardPattern;
        private DevExpress.XtraEditors.ComboBoxEdit listProjectorResolution;
        /// <summary>
        /// One popup menu serves all three camera buttons. The menu items' Tag tells the handlers
        /// which camera index to act on.
        /// </summary>
        DXPopupMenu popupCameraMenu = new DXPopupMenu();
        DXMenuItem changeCameraItem = new DXMenuItem(Common.Resources.Messages.UI_ChangeCamera);
        DXMenuItem clearCameraItem = new DXMenuItem(Common.Resources.Messages.UI_ClearCamera);
        /// <summary>
        /// An editable text item inside the popup. Its EditValueChanged calls renameCamera, and it
        /// is prefilled with the current alias each time the menu opens.
        /// </summary>
        DXEditMenuItem renameCameraItem = new DXEditMenuItem(
            Common.Resources.Messages.UI_Rename, new RepositoryItemTextEdit());

        /// <summary>
        /// Builds the child controls, wires the engine and menu handlers, and renders the calibrate
        /// button images. The first full refresh (UpdateUI) runs later, in the Load handler.
        /// </summary>
        internal FullCalibrationCtrl(string scannerID)
            : base(scannerID)
        {
            InitializeComponent();

            // Engine events hold this control through the handlers attached below, so they are
            // detached on Disposed to stop updates reaching a disposed control.
            Disposed += new EventHandler(FullCalibrationCtrl_Disposed);

            // Indices 0 and 1 are the two main cameras and 2 is the texture camera. These are the
            // same indices setCamButton stores in each button's Tag.
            dropDownCamera1.Click += new EventHandler(delegate(Object owner, EventArgs e) { doCameraSelect(0); });
            dropDownCamera2.Click += new EventHandler(delegate(Object owner, EventArgs e) { doCameraSelect(1); });
            dropDownTexture.Click += new EventHandler(delegate(Object owner, EventArgs e) { doCameraSelect(2); });
            // These two subscriptions are removed in FullCalibrationCtrl_Disposed, which checks
            // advanceScanner for null first.
            advanceScanner.CameraChanged += CameraChanged;
            advanceScanner.ProjectorChanged += ProjectorChanged;

            EngineHandler.CalibrationUpdate += FullCalibrationCtrl_CalibUpdate;

            // All three camera buttons share one popup menu; the menu items' Tag is set to the
            // clicked button's camera index before the menu opens, and these handlers read that
            // index.
            clearCameraItem.Click += new EventHandler(delegate(Object owner, EventArgs e) 
                { clearCamera((int)clearCameraItem.Tag); });
            changeCameraItem.Click += new EventHandler(delegate(Object owner, EventArgs e) 
                { changeCamera((int)changeCameraItem.Tag); });
            // The rename box is separated from the two commands by a group line and sized to the
            // width of the first camera button.
            renameCameraItem.BeginGroup = true;
            renameCameraItem.Width = this.dropDownCamera1.Width;
            renameCameraItem.EditValueChanged += new EventHandler(delegate(Object owner, EventArgs e) 
                { renameCamera(); });
            popupCameraMenu.Items.Add(changeCameraItem);
            popupCameraMenu.Items.Add(clearCameraItem);
            popupCameraMenu.Items.Add(renameCameraItem);
            dropDownCamera1.DropDownControl = popupCameraMenu;
            dropDownCamera2.DropDownControl = popupCameraMenu;
            dropDownTexture.DropDownControl = popupCameraMenu;

            checkStartCapture.Image = CommonUI.Properties.Resources._16x16_capture;

            #region generate calibrateImage and calibrateHoverImage
            // generate calibrateImage graphic and calibrateHoverImage graphic
            calibrateImage = new Bitmap(AdvanceUI.Properties.Resources._130x65_calibrate);
            // Bitmap(Image) creates a new bitmap, so drawing the caption changes only these copies
            // and not the shared resource images.
            calibrateHoverImage = new Bitmap(AdvanceUI.Properties.Resources._130x65_calibrate_hover);
            using (Graphics g = Graphics.FromImage(calibrateImage))
            using (Graphics g2 = Graphics.FromImage(calibrateHoverImage))
            {
                string message = Common.Resources.Messages.UI_Calibrate.ToUpper();
                Font font = CommonUI.UIUtility.ScaleFontToDPI(
                    new Font(Control.DefaultFont, FontStyle.Bold));
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // The text box leaves 30 pixels on the left for the icon in the artwork and a 7
                // pixel margin on the other sides, so a 130x65 image gives a 93x51 area.
                Rectangle rectangle = new Rectangle(30, 7,
                    calibrateImage.Width - 30 - 7,
                    calibrateImage.Height - 7 - 7);

                // The same text, font and rectangle are used on both images, so only the
                // background artwork differs between normal and hover state.
                g.DrawString(message, font, Brushes.White, rectangle, format);
                g2.DrawString(message, font, Brushes.White, rectangle, format);
            }
            // set image for calibrate button 
            buttonCalibrate.Image = calibrateImage;
            #endregion


            // Tooltips with a title and body text are attached to the calibrate button and both Z
            // filter editors.
            CommonUI.UIUtility.SetSuperTip(buttonCalibrate,
                AdvanceUI.Properties.Resources.Calibration,
                AdvanceUI.Properties.Resources.Calibration_Text);
            CommonUI.UIUtility.SetSuperTip(spinZFar, Properties.Resources.Z_Far_Filter,
                Properties.Resources.Z_Far_Filter_Text);
            CommonUI.UIUtility.SetSuperTip(spinZNear, Properties.Resources.Z_Near_Filter,
                Properties.Resources.Z_Near_Filter_Text);
        }

        /// <summary>
        /// The static CalibrationUpdate handler is removed before the null check, so it is released
        /// even when advanceScanner is null.
        /// </summary>
        private void FullCalibrationCtrl_Disposed(object sender, EventArgs e)
        {
            EngineHandler.CalibrationUpdate -= FullCalibrationCtrl_CalibUpdate;

            if (advanceScanner == null)
                return;

            advanceScanner.CameraChanged -= CameraChanged;
            advanceScanner.ProjectorChanged -= ProjectorChanged;
        }

        // catch update and update the UI accordingly
        void FullCalibrationCtrl_CalibUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // Updates for other scanners are ignored, since every control instance subscribes to
            // the same static event.
            if (_scannerID != scannerID || scanner == null)
                return;

            // Both refreshes are needed because a calibration event changes the status text and
            // also the camera group's enabled state, which depends on calibration and the capture
            // count.
            UpdateCalibrationUI();
            UpdateCameraButtons();
        }

        /// <summary>
        /// The scanner ID filter runs first, on whatever thread raised the event, before any
        /// re-posting to the UI thread.
        /// </summary>
        void CameraChanged(string _scannerID, int camID)
        {
            if (scannerID != _scannerID)
                return;
            // Camera events can arrive from engine threads, so they are re-posted to the UI thread
            // before any control is touched.
            if (EngineHandler.InvokeRequired)
            {
                // The re-posted call passes this control's own scannerID, which passed the filter
                // above, so the second call gets through and runs on the UI thread.
                EngineHandler.BeginInvoke(new Action(() => { CameraChanged(scannerID, camID);  }));
                return;
            }
            UpdateCameraButtons();
            UpdateCalibrationUI();
        }

        /// <summary>
        /// Unlike CameraChanged, this handler has no scanner ID filter, so any projector change
        /// event rebuilds this control's resolution list.
        /// </summary>
        void ProjectorChanged(Object sender, EventArgs e)
        {
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.BeginInvoke(new Action(() => { ProjectorChanged(sender, e);  }));
                return;
            }
            
            UpdateProjectorResolution();
        }

        /// <summary>
        /// The first complete refresh of every group happens here rather than in the constructor.
        /// </summary>
        private void FullCalibrationCtrl_Load(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Refreshes every group from the scanner in a fixed order: camera buttons, projector list,
        /// resolutions, board settings, then the status text.
        /// </summary>
        private void UpdateUI()
        {
            // Refreshing many controls raises their change events, and ignoreEvents stops those
            // events from being written back to the scanner or from opening prompts.
            ignoreEvents = true;
            try
            {
                // Camera buttons come first because their TB2 check reads advanceScanner.proj,
                // while the projector list below only sets text.
                UpdateCameraButtons();
                UpdateProjectorList();
                UpdateProjectorResolution();
                UpdateCalibrationBoardSettings();
                UpdateCalibrationUI();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Rebuilds the filter values, the calibrate button's enabled state and the status text.
        /// When a calibration exists, the status text shows calibration scores; otherwise it shows
        /// a capture shortfall or a ready message.
        /// </summary>
        void UpdateCalibrationUI()
        {
            // The previous ignoreEvents value is saved and restored rather than cleared, because
            // this method runs inside UpdateUI, which must keep suppressing events until it
            // finishes.
            bool ignoreEventSave = ignoreEvents;
            ignoreEvents = true;
            try
            {
                panelContinuousCapture.Enabled = checkContinuousCapture.Checked;
                // The spin editors hold integer values, so a float of any magnitude is clamped to
                // the int range before the decimal conversion; an unbounded float such as infinity
                // would make the decimal cast throw.
                spinZNear.Value = (decimal)Math.Max(advanceScanner.zNear, int.MinValue);
                spinZFar.Value = (decimal)Math.Min(advanceScanner.zFar, int.MaxValue);


                // The text is cleared first because the shortfall message below is appended with
                // +=, and the empty check at the end relies on that start.
                labelCalibrationCount.Text = string.Empty;
                labelCalibrationCount.ForeColor = Color.Black;
                // Realignment mode can only be entered once a calibration exists.
                checkEditExtrinsics.Enabled = advanceScanner.IsCalibrated();

                // The same count of valid captures drives both the button enabling and the
                // shortfall message below.
                int numValidCapture = advanceScanner.numValidCalibrationCaptures();
                int minCalibrationImage =
                    PluggableScannerBase.Properties.Settings.Default.Calibrating_MinPosCalibrationImages;
                // The calibrate button follows the minimum count of valid positioned captures,
                // while the status text below reads a separate minimum setting for its own
                // threshold.
                buttonCalibrate.Enabled = numValidCapture >= minCalibrationImage;

                // Scores are shown only while a normal calibration exists; in realignment mode the
                // capture counter is shown so new images can be gathered.
                if (advanceScanner.IsCalibrated() && !checkEditExtrinsics.Checked)
                {

                    string calibrateResult = Common.Resources.Messages.Calibration_ScannerIsCalibrated;
                    // Coverage is added only when it is positive. The "00.0" format pads to two
                    // integer digits, so 7.5 becomes "07.5".
                    if (scanner.coverage > 0)
                    {
                        calibrateResult += string.Format(Common.Resources.Messages.Calibration_Coverage,
                            Environment.NewLine, scanner.coverage.ToString("00.0"));
                    }
                    if (!float.IsNaN(scanner.averageReprojectionError))
                    {
                        // The error is multiplied by 1000 and shown with three decimals, so 0.0123
                        // becomes 12.3 and prints as "12.300".
                        calibrateResult += string.Format("{0}{1}:  {2}{3}", Environment.NewLine,
                            Common.Resources.Messages.Calibration_ReprojectionError,
                            (scanner.averageReprojectionError * 1000f).ToString(".000"),
                            Common.Resources.Messages.Unit_Micrometer);
                    }
                    if (!float.IsNaN(scanner.standardDeviation))
                    {
                        // The deviation is not scaled and is shown with one decimal after a
                        // plus-minus sign, for example 2.44 prints as "± 2.4".
                        calibrateResult += string.Format("{0}{1}:  ± {2}{3}", Environment.NewLine,
                            Common.Resources.Messages.Calibration_ErrorDeviation,
                            scanner.standardDeviation.ToString(".0"),
                            Common.Resources.Messages.Unit_Micrometer);
                    }

                    labelCalibrationCount.Text = calibrateResult;
                    labelCalibrationCount.ForeColor = Color.Black;
                }
                else
                {
                    // Green is the colour for the ready message; the shortfall branch below
                    // switches it to dark red.
                    labelCalibrationCount.ForeColor = Color.Green;

                    int minCalibrationImages =
                        PluggableScannerBase.Properties.Settings.Default.Calibrating_MinCalibrationImages;
                    int recommendedCalibrationImages =
                        PluggableScannerBase.Properties.Settings.Default.Scanning_RecommendedCalibrationImages;

                    // A recommended count below the minimum is replaced by twice the minimum, for
                    // example a minimum of 10 gives 20.
                    if (recommendedCalibrationImages < minCalibrationImages)
                        recommendedCalibrationImages = minCalibrationImages * 2;

                    // For example, 4 valid captures against a minimum of 10 reports 6 more images
                    // required and turns the text dark red.
                    if (numValidCapture < minCalibrationImage)
                    {
                        // The format receives the number of missing captures and the localized
                        // group word.
                        labelCalibrationCount.Text += string.Format(
                            Common.Resources.Messages.Calibration_MoreImagesRequired,
                            (minCalibrationImage - numValidCapture).ToString(),
                            Common.Resources.Messages.UI_Group);
                        labelCalibrationCount.ForeColor = Color.DarkRed;
                    }

                    // When no shortfall text was added, the label would be empty, so the ready
                    // message is shown instead.
                    if (string.IsNullOrWhiteSpace(labelCalibrationCount.Text))
                        labelCalibrationCount.Text = Common.Resources.Messages.ScannerReadyToCalibrate;
                }
            }
            finally
            {
                ignoreEvents = ignoreEventSave;
            }
        }

        /// <summary>
        /// Refreshes the three camera buttons and the enabled states in the camera and projector
        /// groups. A TB2 is detected by exact type match on the projector object, so a null
        /// projector counts as not TB2.
        /// </summary>
        void UpdateCameraButtons()
        {
            // setup camera button
            bool tb2Selected = false;
            if (advanceScanner.proj == null)
                tb2Selected = false;
            else
                tb2Selected = (advanceScanner.proj.GetType() == typeof(AdvanceEngine.ProjectorTB2));
            // Button text and tags are set before ignoreEvents is raised, since setCamButton
            // changes no editor value that has a guarded handler.
            setCamButton(dropDownCamera1, 0);
            setCamButton(dropDownCamera2, 1);
            setCamButton(dropDownTexture, 2);
            // Events are suppressed here because setting checkEnableTextureCamera.Checked raises
            // its handler, which would otherwise clear the texture camera when the box turns off.
            bool ignoreEventSave = ignoreEvents;
            ignoreEvents = true;
            checkEnableTextureCamera.Enabled = !tb2Selected;
            // The texture box is checked only when no TB2 is selected and the scanner reports a
            // texture camera.
            checkEnableTextureCamera.Checked = !tb2Selected && scanner.IsTexture();
            // Cameras can be changed only before calibration and before any capture, because
            // existing images belong to the current cameras.
            groupCamera.Enabled = !scanner.IsCalibrated() && scanner.numCalibrationCaptures() == 0;
            // When a TB2 is selected, both main camera buttons are disabled.
            dropDownCamera1.Enabled = !tb2Selected;
            dropDownCamera2.Enabled = !tb2Selected;
            // With a TB2 that is already calibrated, the projector list is locked to protect the
            // calibration tied to that unit.
            listProjector.Enabled = !scanner.IsCalibrated() || !tb2Selected; 
            // The texture button follows the checkbox that was just set, so with a TB2 it is
            // always disabled.
            dropDownTexture.Enabled = checkEnableTextureCamera.Checked;
            ignoreEvents = ignoreEventSave;
        }

        /// <summary>
        /// Shows a camera slot's name on its button and stores the slot index in Tag. The popup
        /// menu and the texture checkbox handler read that index back.
        /// </summary>
        internal void setCamButton(DropDownButton button, int camID)
        {
            button.Tag = camID;
            string name = advanceScanner.GetCameraName(camID);
            // An empty camera slot shows "None" and acts as a plain button that opens camera
            // selection instead of the menu.
            if (string.IsNullOrWhiteSpace(name))
            {
                button.Text = Common.Resources.Messages.UI_None;
                button.ShowArrowButton = false;
                button.ActAsDropDown = false;
            }
            else
            {
                button.Text = name;
                button.ShowArrowButton = true;
                button.ActAsDropDown = true;
            }
        }

        /// <summary>
        /// Rebuilds the projector list from the plugin's IDs and always appends the manual entry
        /// last. listProjector_SelectedIndexChanged relies on the manual entry being last to
        /// recognise it.
        /// </summary>
        private void UpdateProjectorList()
        {
            listProjector.Properties.Items.Clear();
            List<string> projIDs = AdvanceEngine.AdvancePlugin.GetProjectorIDs();
            foreach (string id in projIDs)
                listProjector.Properties.Items.Add(id);
            // add advance support to manually add a TB2
            listProjector.Properties.Items.Add("<Add TB2 manually>");
            string projid = advanceScanner.GetProjectorID();
            // With no saved projector, the first real entry is chosen, but only when at least one
            // exists besides the manual item.
            if (string.IsNullOrEmpty(projid) && listProjector.Properties.Items.Count > 1)
            {
                // When no projector is saved but the plugin listed at least one, the first listed
                // ID is shown.
                listProjector.Text = listProjector.Properties.Items[0].ToString();       // not empty string value
            }
            else
            {
                // This also runs when the only item is the manual entry, in which case projid may
                // be empty and the box shows no text.
                listProjector.Text = projid;
            } 
        }

        /// <summary>
        /// Applies a new projector choice. TB2 entries may open an address dialog, and all other
        /// projectors release any TB2 cameras first. The list is disabled and events are suppressed
        /// while the change runs, and both are restored in the finally block.
        /// </summary>
        private void listProjector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            ignoreEvents = true;
            listProjector.Enabled = false;
            try
            {
                // TB2 entries go through a separate path because the TB2 also provides the cameras
                // and no resolution list.
                if (listProjector.Text.Contains("TB2"))
                {
                    string newID = "";
                    // The last index is always the manual entry appended by UpdateProjectorList,
                    // so this branch handles a typed TB2 address.
                    if (listProjector.SelectedIndex == listProjector.Properties.Items.Count - 1)
                    {
                        // manually input ip address to connect
                        var inputForm = new InputIPAddressForm();
                        // The dialog is modal; newID stays empty if the user closes it with
                        // anything but OK.
                        inputForm.ShowDialog(this);
                        if (inputForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            string address = inputForm.IPAddress;
                            // The typed address becomes a projector ID with the TB2 prefix in the
                            // same form as listed TB2 entries.
                            newID = "TB2::0_" + address;
                        }
                        // Events are re-enabled before the code below, so controls changed after
                        // the dialog can raise their handlers again.
                        ignoreEvents = false;
                    }
                    else
                    {
                        // Reselecting the TB2 already in use changes nothing; it only clears the
                        // resolution list, while the finally block still signals a connection
                        // change.
                        if (advanceScanner.GetProjectorID().Equals(listProjector.Text))
                        {
                            listProjectorResolution.Text = "";
                            listProjectorResolution.Enabled = false;
                            return;
                        }
                        newID = listProjector.Text;
                    }

                    // When newID is empty (dialog cancelled), success stays false, so the failure
                    // branch below clears any TB2 cameras and the projector text.
                    bool success = false;
                    if (!string.IsNullOrEmpty(newID)) 
                        success = advanceScanner.SetProjectorID(newID);

                    // Save runs whether or not the projector was set.
                    advanceScanner.Save();

                    if (success)
                    {
                        // After success, the box shows the ID as the scanner stored it, which may
                        // differ from the typed text.
                        listProjector.Text = advanceScanner.GetProjectorID();
                    }
                    else
                    {
                        // On failure, any camera slot whose name contains "TB2" is emptied, since
                        // its cameras would belong to the unit that did not connect.
                        if (advanceScanner.GetCameraName(0).Contains("TB2"))
                            advanceScanner.SetCameraID(0, string.Empty);
                        if (advanceScanner.GetCameraName(1).Contains("TB2"))
                            advanceScanner.SetCameraID(1, string.Empty);
                        listProjector.Text = "";
                    }

                    listProjectorResolution.Enabled = false;    // force to disable the resolution selection when connect to TB2.
                    listProjectorResolution.Properties.Items.Clear();
                    listProjectorResolution.Text = "";

                }
                else
                {
                    // Non-TB2 projectors offer a resolution list, so the box is re-enabled here;
                    // UpdateProjectorResolution fills it later.
                    listProjectorResolution.Enabled = true;
                    // When leaving a TB2, cameras supplied by it are released before the new
                    // projector is set.
                    if (advanceScanner.GetCameraName(0).Contains("TB2"))
                        advanceScanner.SetCameraID(0, string.Empty);
                    if (advanceScanner.GetCameraName(1).Contains("TB2"))
                        advanceScanner.SetCameraID(1, string.Empty);
                    // The new ID is set and saved, and the camera buttons are refreshed because
                    // TB2 camera slots may have just been cleared.
                    advanceScanner.SetProjectorID(listProjector.Text);
                    advanceScanner.Save();
                    UpdateCameraButtons();
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged and the exception is not rethrown, so the finally
                // block still runs.
                Common.ApplicationTracker.Log(ex.StackTrace);
            }
            finally
            {
                // The connection change is signalled on every path, including errors and the early
                // return, so other views refresh, and the list answers the next pick.
                EngineHandler.CallScannerConnectionChanged(scanner.scannerID);
                listProjector.Enabled = true;
                ignoreEvents = false;
            }
        }

        private void listProjector_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the resolution list for the current projector and selects the entry that
        /// matches its size. It returns at once, leaving the list untouched, when there is no
        /// projector object.
        /// </summary>
        private void UpdateProjectorResolution()
        {
            if (advanceScanner.proj == null)
                return;
            listProjectorResolution.Properties.Items.Clear();

            #region add supported resolution to list
            if (!advanceScanner.GetProjectorID().Contains("TB2")) // TB2 doesn't need to add resolutions
            {
                var resolutions = advanceScanner.projectorResolutions;
                for (int i = 0; i < resolutions.Count; i++)
                    listProjectorResolution.Properties.Items.Add(resolutions[i]);
            }
        
            #endregion

            // The handler is detached while the list is rebuilt and reselected so that restoring
            // the current resolution is not written back to the projector and does not raise the
            // trigger box message.
            listProjectorResolution.SelectedIndexChanged -= listProjectorResolution_SelectedIndexChanged;
            if (listProjectorResolution.Properties.Items.Count == 0)
            {
                listProjectorResolution.Enabled = false;
                listProjectorResolution.Text = "";
                return;
            }

            #region update text of list
            string text = "";
            // The projector's current size is written as width, "x", height, for example
            // "1280x800", so it can be matched against list entries by exact text.
            text = advanceScanner.proj.size.Width + "x" + advanceScanner.proj.size.Height;
         
            listProjectorResolution.Enabled = true;

            var idx = listProjectorResolution.Properties.Items.IndexOf(text);
            // When the projector's current size such as "1280x800" is not among the entries, the
            // first entry is selected instead, and because the handler is detached that choice is
            // shown but not applied.
            if (idx < 0) idx = 0;
            // Setting SelectedIndex while the handler is detached changes only what is shown, not
            // the projector.
            listProjectorResolution.SelectedIndex = idx;
  
            listProjectorResolution.SelectedIndexChanged += listProjectorResolution_SelectedIndexChanged;
            #endregion
        }

        /// <summary>
        /// Copies the saved square size and board pattern into the editors. Each handler is
        /// detached while its value is set, so showing saved values neither prompts about deleting
        /// the calibration nor writes the pattern back.
        /// </summary>
        private void UpdateCalibrationBoardSettings()
        {
            spinEditSquareSize.EditValueChanged -= spinEditGrid_EditValueChanged;
            // The float is written as text, so the spin editor parses it using its own value
            // range.
            spinEditSquareSize.Text = advanceScanner.boardPointDistance.ToString();
            spinEditSquareSize.EditValueChanged += spinEditGrid_EditValueChanged;

            comboBoxBoardPattern.SelectedIndexChanged -= comboBoxBoardPattern_SelectedIndexChanged;
            CalibratorPattern pattern = advanceScanner.CalibratorPattern;
            // Only two patterns match entries in the combo; any other pattern leaves the previous
            // selection unchanged.
            if (pattern == CalibratorPattern.CRCIC_1394_6)
                comboBoxBoardPattern.SelectedIndex = 0;
            else if (pattern == CalibratorPattern.CRCIC_USB_4)
                comboBoxBoardPattern.SelectedIndex = 1;
            comboBoxBoardPattern.SelectedIndexChanged += comboBoxBoardPattern_SelectedIndexChanged;
        }

        private void dropDownCamera_ShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
        	// The sender is one of the three camera buttons, whose Tag holds the index set by
        	// setCamButton.
        	DropDownButton button = sender as DropDownButton;
            // The clicked button's camera index is copied to the shared menu items so their
            // handlers act on the right camera.
            renameCameraItem.Tag = button.Tag;
            changeCameraItem.Tag = button.Tag;
            clearCameraItem.Tag = button.Tag;

            // Filling the rename box raises EditValueChanged, and ignoreEvents stops that from
            // renaming the camera to its current alias.
            ignoreEvents = true;
            try
            {
                renameCameraItem.EditValue = advanceScanner.GetCameraAlias((int)button.Tag);
            }
            finally
            {
                ignoreEvents = false;
            }
        }

        /// <summary>
        /// Opens the camera chooser for one slot. A cancelled dialog or a blank camera ID leaves
        /// the slot unchanged; otherwise the change goes through SetCamera and its progress dialog.
        /// </summary>
        internal void doCameraSelect(int camID)
        {
            CameraSelect cs = new CameraSelect();
            DialogResult scResult = cs.ShowDialog(this);

            if (scResult == DialogResult.Cancel || string.IsNullOrWhiteSpace(cs.cameraID))
            {
                return;
            }

            SetCamera(camID, cs.cameraID);
        }

        /// <summary>
        /// Stores the alias typed into the popup's rename box for the camera index in its Tag. Tag
        /// is null until the menu has been opened once, and then nothing is renamed.
        /// </summary>
        void renameCamera()
        {
            if (ignoreEvents == true || renameCameraItem.Tag == null)
                return;
            int camID = (int)renameCameraItem.Tag;
            string newName = renameCameraItem.EditValue as string;
            // A blank alias falls back to the device name instead of being stored as empty.
            if (String.IsNullOrWhiteSpace(newName))
                newName = advanceScanner.GetCameraName(camID);

            if (advanceScanner == null)
                return;

            // The index comes from the Tag set when the menu opened, so the rename applies to the
            // button that opened it.
            advanceScanner.SetCameraAlias(camID, newName);
        }

        /// <summary>
        /// Enables the texture camera button to match the checkbox, and clears the texture slot
        /// when the box is turned off.
        /// </summary>
        private void checkEnableTextureCamera_CheckedChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            // Events stay suppressed while the texture slot is cleared, so checkbox updates made
            // during that work do not re-enter this handler.
            ignoreEvents = true;

            dropDownTexture.Enabled = checkEnableTextureCamera.Checked;
            // Turning the texture camera off also clears its assignment so it is not used for
            // capture or calibration.
            if (!dropDownTexture.Enabled)
                clearCamera((int)dropDownTexture.Tag);

            ignoreEvents = false;
        }

        void changeCamera(int camID)
        {
            doCameraSelect(camID);
        }

        /// <summary>
        /// An empty camera ID frees the slot through the same progress-dialog path as a camera
        /// change.
        /// </summary>
        void clearCamera(int camID)
        {
            SetCamera(camID, string.Empty);
        }

        /// <summary>
        /// Assigns a camera ID (empty to clear) to a slot and returns the scanner's result from the
        /// job.
        /// </summary>
        bool SetCamera(int camID, string name)
        {
            // Changing a camera can be slow, so it runs as a job behind the progress dialog and
            // its result is returned once the job is done.
            var job = new GenericJob<bool>(() =>
            {
                return advanceScanner.SetCameraID(camID, name);
            });
            Common.Utility.ProcessingProgress.perform(job, Common.Resources.Messages.UI_Calibration,
                Common.Resources.Messages.UI_ChangingCamera);
            return job.result;
        }

        /// <summary>
        /// Both Z editors call the same method, so each edit writes both the near and the far value
        /// and saves them together.
        /// </summary>
        private void spinZNear_EditValueChanged(object sender, EventArgs e)
        {
            if (!ignoreEvents)
            {
                setScanZFilters();
            }
        }

        private void spinZFar_EditValueChanged(object sender, EventArgs e)
        {
            if (!ignoreEvents)
            {
                setScanZFilters();
            }
        }

        /// <summary>
        /// Converts the editors' decimal values to float, stores them as the scan Z limits, and
        /// saves.
        /// </summary>
        private void setScanZFilters()
        {
            advanceScanner.zNear = (float)spinZNear.Value;
            advanceScanner.zFar = (float)spinZFar.Value;
            advanceScanner.Save();
        }

        /// <summary>
        /// Applies a new square size. Because changing board geometry deletes the calibration, a
        /// calibrated scanner first asks for confirmation, and declining restores the saved value.
        /// </summary>
        private void spinEditGrid_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
                return;
            // Changing board geometry invalidates an existing calibration; when the user declines,
            // the editor is reset to the saved value.
            if (scanner.IsCalibrated())
            {
                if (CommonUI.LORBELIXMsg.ShowYesNo(this, Properties.Resources.ScannerCalibration_Msg_ModifyGrid)
                    == DialogResult.No)
                {
                    UpdateCalibrationBoardSettings();
                    return;
                }
            }

            // Calibration is deleted before the new board values are saved, and the board rows and
            // columns are taken again from the defaults.
            advanceScanner.DeleteCalibration();
            advanceScanner.boardPointDistance = (float)spinEditSquareSize.Value;
            // Rows and columns are not editable here; each change resets them from the shared
            // scanner settings.
            advanceScanner.boardHeight = PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_PointRows;
            advanceScanner.boardWidth = PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_PointColumns;
            advanceScanner.Save();
            // A full refresh follows because the calibration was deleted, which changes the status
            // text, the button states and the camera group.
            UpdateUI();
        }

        /// <summary>
        /// The hover image is shown while the pointer moves over the button. buttonCalibrate_Leave,
        /// which is attached to both Leave and MouseLeave, restores the plain image.
        /// </summary>
        private void buttonCalibrate_MouseMove(object sender, MouseEventArgs e)
        {
            buttonCalibrate.Image = calibrateHoverImage;
        }

        private void buttonCalibrate_Leave(object sender, EventArgs e)
        {
            buttonCalibrate.Image = calibrateImage;
        }

        /// <summary>
        /// Runs either a camera realignment (when the realignment box is checked) or a full
        /// calibration, plus texture calibration if a texture camera exists. Each path asks before
        /// replacing an existing calibration and stops when the engine call fails. On success it
        /// shows the results form and raises the calibration complete event.
        /// </summary>
        private void buttonCalibrate_Click(object sender, EventArgs e)
        {
            Calibrator results = null;

            if (checkEditExtrinsics.Checked)
            {
                // Realignment needs only camera alignment, but it replaces the alignment of an
                // existing calibration, so the user must confirm first.
                if (scanner.IsCalibrated() && CommonUI.LORBELIXMsg.ShowYesNo(Common.Resources.Messages.Calibration_RealignCameras) !=
                    System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
                // The engine call fills results, which the results form below displays.
                var success = AdvanceEngine.Engine.CalibrateCameraAlignment(scanner.ScannerName, out results);
                if (success == false)
                    return;

                // Leaving realignment mode after success makes the panel show the new calibration
                // result again.
                checkEditExtrinsics.Checked = false;
            }
            else
            {
                if (scanner.IsCalibrated() && CommonUI.LORBELIXMsg.ShowYesNo(Common.Resources.Messages.Calibration_OverwriteCalibration) !=
                    System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                if (!AdvanceEngine.Engine.Calibrate(scanner.ScannerName, out results))
                    return;

                Calibrator textureResults = null;
                // With a texture camera, that camera is calibrated as well, and the results form
                // is skipped if this fails.
                if (scanner.IsTexture() && 
                    !AdvanceEngine.Engine.CalibrateTexture(scanner.ScannerName, out textureResults))
                {
                    return;
                }
            }

            // The results shown are those from the realignment or from the main calibration; the
            // texture results are not passed to the form.
            var form = new PluggableScannerBaseUI.CalibResults();
            form.ShowDialog(this, scanner, results);

            // The event reaches every subscriber, including this control's
            // FullCalibrationCtrl_CalibUpdate, which refreshes the status text and the camera
            // buttons.
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.CalibrationComplete, scanner.scannerID);
        }

        /// <summary>
        /// Takes one calibration capture, first offering to delete an existing calibration when not
        /// in realignment mode. If the user declines, no image is taken.
        /// </summary>
        private void SingleCapture()
        {
            // Adding images to a calibrated scanner first needs the old calibration removed,
            // except in realignment mode, where captures add to it.
            if (scanner.IsCalibrated() && !checkEditExtrinsics.Checked)
            {
                if (CommonUI.LORBELIXMsg.ShowYesNo(this, Common.Resources.Messages.CalibrationMoreImagesPrompt) !=
                    System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                scanner.DeleteCalibration();
            }

            int capID;
            AdvanceEngine.Engine.CaptureCalibrationImage(scanner.ScannerName, out capID);
        }

        /// <summary>
        /// Checks that a projector and the first camera are set, saves the projector state,
        /// projects the starting count and starts the one-second timer. When a check fails, it
        /// returns what Common.Report.Error returns, and the caller unchecks the start button when
        /// the result is false.
        /// </summary>
        private bool StartContinuousCapture()
        {
            if (string.IsNullOrWhiteSpace(advanceScanner.GetProjectorID()))
            {
                return Common.Report.Error(Common.Resources.Errors.Calibration_InvalidProjector);
            }

            if (string.IsNullOrEmpty(advanceScanner.GetCameraName(0)))
            {
                return Common.Report.Error(Common.Resources.Errors.Camera1NotDefined);
            }

            // Projector state is saved so StopContinuousCapture can restore it after the countdown
            // images have been shown.
            scanner.SaveProjectorState(true);
            // The interval comes from the setting bound to spinEditInterval in
            // InitializeComponent, limited to 1 through 99 there. A new value takes effect at the
            // next start or the next reset after a capture.
            countdown = Settings.Default.Calibrating_Continuous_Interval;
            // The full count is projected immediately so the user sees it before the first tick.
            drawOverlay(countdown);

            // The timer ticks every second, and countdown counts the whole seconds between
            // captures.
            timerContinuous.Interval = 1000;
            timerContinuous.Start();

            return true;
        }

        private void StopContinuousCapture()
        {
            // When no capture is running, the projector state is not restored, because none was
            // saved.
            if (timerContinuous.Enabled == false)
                return;
            timerContinuous.Stop();
            scanner.RestoreProjectorState();
        }


        /// <summary>
        /// Handles the shared capture button. In single mode each press takes one capture and
        /// releases the button; in continuous mode checking starts the countdown and unchecking
        /// stops it. Setting Checked to false in single mode raises this handler again, which finds
        /// the button unchecked, takes no capture and returns.
        /// </summary>
        private void checkStartCapture_CheckedChanged(object sender, EventArgs e)
        {
            // handle single capture button
            if (checkContinuousCapture.Checked == false)
            {
                // its a single capture click 
                if (checkStartCapture.Checked)
                    SingleCapture();
                // A single capture is a momentary press, so the button is released at once.
                checkStartCapture.Checked = false;
                return;
            }

            // its a continuous capture click
            if (checkStartCapture.Checked == true)
            {
                // if start continuous capture failed (user gives up) the unset the start capture button
                if (StartContinuousCapture() == false)
                {
                    // This stop does nothing when the timer never started, because
                    // StopContinuousCapture checks timerContinuous.Enabled.
                    StopContinuousCapture();
                    checkStartCapture.Checked = false;
                }
            }
            else
            {
                // else stop the continuous capture
                StopContinuousCapture();
            }

            // change the button text accordingly
            checkStartCapture.Text = (checkStartCapture.Checked ? 
                Common.Resources.Messages.UI_Stop : Common.Resources.Messages.UI_Start);
        }

        /// <summary>
        /// Advances the countdown by one second per tick. With an interval of 3, the start shows 3,
        /// the ticks show 2, then 1, then 0 followed by a capture and 3 again, so one capture is
        /// taken every 3 seconds.
        /// </summary>
        private void timerContinuous_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the tick so a slow capture or prompt cannot let further
            // ticks pile up and re-enter.
            timerContinuous.Stop();
            countdown--;

            // Report.Quiet hides capture failure messages so the countdown continues without
            // dialogs.
            using (new Report.Quiet())      // supress report telling us the capture failed
            {
                // At zero the "0" overlay is shown, the counter is reset, and the capture is
                // taken; the full count is then projected for the next cycle.
                if (countdown == 0)
                {
                    drawOverlay(countdown);
                    countdown = Settings.Default.Calibrating_Continuous_Interval;
                    SingleCapture();
                }

                drawOverlay(countdown);
            }

            // The timer restarts only after the capture and overlay work is done, so the next
            // second is counted from that point.
            timerContinuous.Start();
        }

        /// <summary>
        /// Builds a focus pattern image at the projector resolution, draws the countdown number
        /// centred on it at the configured scale, and sends it to the projector. It does nothing
        /// when no projector ID is set.
        /// </summary>
        private void drawOverlay(int value)
        {
            if (string.IsNullOrWhiteSpace(advanceScanner.GetProjectorID()))
                return;

            Image img = AdvanceEngine.ScanImages.generateFocusPattern(
                  advanceScanner.GetProjectorResolution(), AdvanceEngine.Properties.Settings.Default._Scanning_BinaryImagesHigh);

            using (var g = Graphics.FromImage(img))
            {
                float scale = Settings.Default.Calibrating_Continuous_CountdownScale;
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // After scaling, the clip rectangle is divided by the scale so it still covers the
                // whole image; with scale 10 and 1280x800 the clip is 128x80.
                g.ScaleTransform(scale, scale);
                RectangleF clip = new RectangleF(0, 0, (float)img.Width / scale, (float)img.Height / scale);
                g.Clip = new Region(clip);
                g.DrawString(value.ToString(), Control.DefaultFont, Brushes.Black, clip, format);

                g.Flush();
            }
            // The finished image is handed to the scanner to be projected.
            advanceScanner.SetProjectorImage(img);
        }


        /// <summary>
        /// Switching between single and continuous mode enables the interval panel only for
        /// continuous mode and updates the start button caption.
        /// </summary>
        private void checkContinuousCapture_CheckedChanged(object sender, EventArgs e)
        {
            // update the continuous capture group's enable state
            panelContinuousCapture.Enabled = checkContinuousCapture.Checked;
            // Switching the mode stops any running countdown and releases the start button so the
            // two modes cannot mix.
            StopContinuousCapture();
            // Unchecking the start button raises its handler; that path takes no capture, because
            // either single mode sees it unchecked or the continuous stop finds the timer already
            // stopped.
            checkStartCapture.Checked = false;
            checkStartCapture.Text = (checkContinuousCapture.Checked ? 
                Common.Resources.Messages.UI_Start : Common.Resources.Messages.UI_Capture);
        }
        
        /// <summary>
        /// Entering realignment mode offers to delete the existing lens images. If the user
        /// declines, the box is unchecked again; if the user agrees, the images are deleted and a
        /// LensImagesDeleted event is raised.
        /// </summary>
        private void checkEditExtrinsics_CheckedChanged(object sender, EventArgs e)
        {
            // The status text is refreshed first because it depends on the realignment box being
            // checked.
            UpdateCalibrationUI();

            if (checkEditExtrinsics.Checked == false)
                return;

            // Only the first inner list is checked to decide whether any lens images exist.
            List<List<string>> imageNames = advanceScanner.lensImagesNamesFullPath;
            // The prompt is shown only when lens images exist; with none, realignment mode begins
            // without deleting anything.
            if (imageNames == null || imageNames.Count == 0 || imageNames[0] == null || imageNames[0].Count == 0)
                return;

            DialogResult result = CommonUI.LORBELIXMsg.ShowYesNo(this, Common.Resources.Messages.ClearCalibrationImagesPrompt);
            if (result != System.Windows.Forms.DialogResult.Yes)
            {
                // Declining the prompt unchecks the box, so this handler runs again and leaves at
                // the unchecked check above.
                checkEditExtrinsics.Checked = false;
                return;
            }


            // After deletion the event lets every view refresh its counts, including this control
            // through its CalibrationUpdate handler.
            advanceScanner.DeleteLensImages();
            EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.LensImagesDeleted, advanceScanner.scannerID);
        }

        /// <summary>
        /// Maps the combo index to a board pattern, using the same index-to-pattern mapping as
        /// UpdateCalibrationBoardSettings. Any other index changes nothing. This handler has no
        /// ignoreEvents check; refreshes detach it instead.
        /// </summary>
        private void comboBoxBoardPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxBoardPattern.SelectedIndex)
            {
                case 0:
                    scanner.CalibratorPattern = CalibratorPattern.CRCIC_1394_6;
                    break;
                case 1:
                    scanner.CalibratorPattern = CalibratorPattern.CRCIC_USB_4;
                    break;
            }
        }

        /// <summary>
        /// Applies the chosen resolution directly to the projector object. For trigger box or TB2
        /// projector IDs, the user is then shown an information message.
        /// </summary>
        private void listProjectorResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listProjectorResolution.SelectedItem == null)
                return;
            var selectedResolution = listProjectorResolution.SelectedItem.ToString();
            // Entries may carry text after a space, so only the part before the first space, such
            // as "1280x800" from "1280x800 (native)", is passed to setResolution.
            string[] item = selectedResolution.Split(' ');
            // Only the text before the first space is passed, so an entry with no space is passed
            // whole.
            advanceScanner.proj.setResolution(item[0]);

            if (advanceScanner.proj.projectorID.Contains("Trigger") || advanceScanner.proj.projectorID.Contains("TB2"))
            {
                System.Windows.Forms.MessageBox.Show(Common.Resources.Messages.TriggerBoxResolutionChanged,
                    System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Releases the designer container, including the timer and the bar manager, before the
        /// base class disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies layout and text from the resource file, and attaches
        /// the designer-wired handlers. These include the editor change events, the timer tick, the
        /// camera drop-down events and the Load handler that triggers the first UpdateUI.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullCalibrationCtrl));
            this.groupCalibration = new DevExpress.XtraEditors.GroupControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.checkEditExtrinsics = new DevExpress.XtraEditors.CheckEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.labelCalibrationCount = new DevExpress.XtraEditors.LabelControl();
            this.checkStartCapture = new DevExpress.XtraEditors.CheckButton();
            this.buttonCalibrate = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.panelContinuousCapture = new DevExpress.XtraEditors.PanelControl();
            this.checkEditDiscardInvalid = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditInterval = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelIntervalTime = new DevExpress.XtraEditors.LabelControl();
            this.checkContinuousCapture = new DevExpress.XtraEditors.CheckEdit();
            this.groupFilters = new DevExpress.XtraEditors.GroupControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.spinZFar = new DevExpress.XtraEditors.SpinEdit();
            this.spinZNear = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.groupCalibrationBoard = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxBoardPattern = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditSquareSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.groupProjector = new DevExpress.XtraEditors.GroupControl();
            this.listProjectorResolution = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelResolution = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.listProjector = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupCamera = new DevExpress.XtraEditors.GroupControl();
            this.checkEnableTextureCamera = new DevExpress.XtraEditors.CheckEdit();
            this.dropDownTexture = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownCamera2 = new DevExpress.XtraEditors.DropDownButton();
            this.dropDownCamera1 = new DevExpress.XtraEditors.DropDownButton();
            this.labelTexture = new DevExpress.XtraEditors.LabelControl();
            this.labelCamera1 = new DevExpress.XtraEditors.LabelControl();
            this.labelCamera2 = new DevExpress.XtraEditors.LabelControl();
            this.timerContinuous = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groupCalibration)).BeginInit();
            this.groupCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExtrinsics.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelContinuousCapture)).BeginInit();
            this.panelContinuousCapture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDiscardInvalid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkContinuousCapture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilters)).BeginInit();
            this.groupFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinZFar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinZNear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupCalibrationBoard)).BeginInit();
            this.groupCalibrationBoard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxBoardPattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSquareSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupProjector)).BeginInit();
            this.groupProjector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listProjectorResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listProjector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupCamera)).BeginInit();
            this.groupCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEnableTextureCamera.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupCalibration
            // 
            this.groupCalibration.Controls.Add(this.panelControl2);
            this.groupCalibration.Controls.Add(this.panelControl1);
            resources.ApplyResources(this.groupCalibration, "groupCalibration");
            this.groupCalibration.Name = "groupCalibration";
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.checkEditExtrinsics);
            this.panelControl2.Controls.Add(this.labelCalibrationCount);
            this.panelControl2.Controls.Add(this.checkStartCapture);
            this.panelControl2.Controls.Add(this.buttonCalibrate);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // checkEditExtrinsics
            // 
            resources.ApplyResources(this.checkEditExtrinsics, "checkEditExtrinsics");
            this.checkEditExtrinsics.MenuManager = this.barManager1;
            this.checkEditExtrinsics.Name = "checkEditExtrinsics";
            this.checkEditExtrinsics.Properties.Caption = resources.GetString("checkEditExtrinsics.Properties.Caption");
            this.checkEditExtrinsics.CheckedChanged += new System.EventHandler(this.checkEditExtrinsics_CheckedChanged);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // labelCalibrationCount
            // 
            resources.ApplyResources(this.labelCalibrationCount, "labelCalibrationCount");
            this.labelCalibrationCount.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCalibrationCount.Appearance.Font")));
            this.labelCalibrationCount.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelCalibrationCount.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelCalibrationCount.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelCalibrationCount.Name = "labelCalibrationCount";
            // 
            // checkStartCapture
            // 
            this.checkStartCapture.AllowFocus = false;
            resources.ApplyResources(this.checkStartCapture, "checkStartCapture");
            this.checkStartCapture.Image = ((System.Drawing.Image)(resources.GetObject("checkStartCapture.Image")));
            this.checkStartCapture.Name = "checkStartCapture";
            this.checkStartCapture.TabStop = false;
            this.checkStartCapture.CheckedChanged += new System.EventHandler(this.checkStartCapture_CheckedChanged);
            // 
            // buttonCalibrate
            // 
            resources.ApplyResources(this.buttonCalibrate, "buttonCalibrate");
            this.buttonCalibrate.Image = global::AdvanceUI.Properties.Resources._130x65_calibrate;
            this.buttonCalibrate.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.buttonCalibrate.Name = "buttonCalibrate";
            this.buttonCalibrate.Click += new System.EventHandler(this.buttonCalibrate_Click);
            this.buttonCalibrate.Leave += new System.EventHandler(this.buttonCalibrate_Leave);
            this.buttonCalibrate.MouseLeave += new System.EventHandler(this.buttonCalibrate_Leave);
            this.buttonCalibrate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.buttonCalibrate_MouseMove);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.panelContinuousCapture);
            this.panelControl1.Controls.Add(this.checkContinuousCapture);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // panelContinuousCapture
            // 
            this.panelContinuousCapture.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelContinuousCapture.Controls.Add(this.checkEditDiscardInvalid);
            this.panelContinuousCapture.Controls.Add(this.spinEditInterval);
            this.panelContinuousCapture.Controls.Add(this.labelControl7);
            this.panelContinuousCapture.Controls.Add(this.labelIntervalTime);
            resources.ApplyResources(this.panelContinuousCapture, "panelContinuousCapture");
            this.panelContinuousCapture.Name = "panelContinuousCapture";
            // 
            // checkEditDiscardInvalid
            // 
            resources.ApplyResources(this.checkEditDiscardInvalid, "checkEditDiscardInvalid");
            this.checkEditDiscardInvalid.MenuManager = this.barManager1;
            this.checkEditDiscardInvalid.Name = "checkEditDiscardInvalid";
            this.checkEditDiscardInvalid.Properties.AllowFocused = false;
            this.checkEditDiscardInvalid.Properties.Caption = resources.GetString("checkEditDiscardInvalid.Properties.Caption");
            // 
            // spinEditInterval
            // 
            resources.ApplyResources(this.spinEditInterval, "spinEditInterval");
            this.spinEditInterval.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::AdvanceUI.Properties.Settings.Default, "Calibrating_Continuous_Interval", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.spinEditInterval.EditValue = global::AdvanceUI.Properties.Settings.Default.Calibrating_Continuous_Interval;
            this.spinEditInterval.MenuManager = this.barManager1;
            this.spinEditInterval.Name = "spinEditInterval";
            this.spinEditInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditInterval.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spinEditInterval.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelIntervalTime
            // 
            resources.ApplyResources(this.labelIntervalTime, "labelIntervalTime");
            this.labelIntervalTime.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelIntervalTime.Name = "labelIntervalTime";
            // 
            // checkContinuousCapture
            // 
            resources.ApplyResources(this.checkContinuousCapture, "checkContinuousCapture");
            this.checkContinuousCapture.MenuManager = this.barManager1;
            this.checkContinuousCapture.Name = "checkContinuousCapture";
            this.checkContinuousCapture.Properties.Caption = resources.GetString("checkContinuousCapture.Properties.Caption");
            this.checkContinuousCapture.CheckedChanged += new System.EventHandler(this.checkContinuousCapture_CheckedChanged);
            // 
            // groupFilters
            // 
            this.groupFilters.Controls.Add(this.labelControl13);
            this.groupFilters.Controls.Add(this.labelControl6);
            this.groupFilters.Controls.Add(this.spinZFar);
            this.groupFilters.Controls.Add(this.spinZNear);
            this.groupFilters.Controls.Add(this.labelControl5);
            this.groupFilters.Controls.Add(this.labelControl3);
            resources.ApplyResources(this.groupFilters, "groupFilters");
            this.groupFilters.Name = "groupFilters";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // spinZFar
            // 
            resources.ApplyResources(this.spinZFar, "spinZFar");
            this.spinZFar.Name = "spinZFar";
            this.spinZFar.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinZFar.Properties.IsFloatValue = false;
            this.spinZFar.Properties.Mask.EditMask = resources.GetString("spinZFar.Properties.Mask.EditMask");
            this.spinZFar.EditValueChanged += new System.EventHandler(this.spinZFar_EditValueChanged);
            // 
            // spinZNear
            // 
            resources.ApplyResources(this.spinZNear, "spinZNear");
            this.spinZNear.Name = "spinZNear";
            this.spinZNear.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinZNear.Properties.IsFloatValue = false;
            this.spinZNear.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinZNear.Properties.Mask.AutoComplete")));
            this.spinZNear.Properties.Mask.EditMask = resources.GetString("spinZNear.Properties.Mask.EditMask");
            this.spinZNear.EditValueChanged += new System.EventHandler(this.spinZNear_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl3.Name = "labelControl3";
            // 
            // groupCalibrationBoard
            // 
            this.groupCalibrationBoard.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupCalibrationBoard.Appearance.BackColor")));
            this.groupCalibrationBoard.Appearance.Options.UseBackColor = true;
            this.groupCalibrationBoard.Controls.Add(this.comboBoxBoardPattern);
            this.groupCalibrationBoard.Controls.Add(this.labelControl8);
            this.groupCalibrationBoard.Controls.Add(this.labelControl9);
            this.groupCalibrationBoard.Controls.Add(this.spinEditSquareSize);
            this.groupCalibrationBoard.Controls.Add(this.labelControl4);
            resources.ApplyResources(this.groupCalibrationBoard, "groupCalibrationBoard");
            this.groupCalibrationBoard.Name = "groupCalibrationBoard";
            // 
            // comboBoxBoardPattern
            // 
            resources.ApplyResources(this.comboBoxBoardPattern, "comboBoxBoardPattern");
            this.comboBoxBoardPattern.Name = "comboBoxBoardPattern";
            this.comboBoxBoardPattern.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxBoardPattern.Properties.Buttons"))))});
            this.comboBoxBoardPattern.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxBoardPattern.Properties.Items"),
            resources.GetString("comboBoxBoardPattern.Properties.Items1")});
            this.comboBoxBoardPattern.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxBoardPattern.SelectedIndexChanged += new System.EventHandler(this.comboBoxBoardPattern_SelectedIndexChanged);
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // spinEditSquareSize
            // 
            resources.ApplyResources(this.spinEditSquareSize, "spinEditSquareSize");
            this.spinEditSquareSize.Name = "spinEditSquareSize";
            this.spinEditSquareSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditSquareSize.Properties.MaxValue = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.spinEditSquareSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditSquareSize.TabStop = false;
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl4.Name = "labelControl4";
            // 
            // groupProjector
            // 
            this.groupProjector.Controls.Add(this.listProjectorResolution);
            this.groupProjector.Controls.Add(this.labelResolution);
            this.groupProjector.Controls.Add(this.labelControl2);
            this.groupProjector.Controls.Add(this.labelControl1);
            this.groupProjector.Controls.Add(this.listProjector);
            resources.ApplyResources(this.groupProjector, "groupProjector");
            this.groupProjector.Name = "groupProjector";
            // 
            // listProjectorResolution
            // 
            resources.ApplyResources(this.listProjectorResolution, "listProjectorResolution");
            this.listProjectorResolution.Name = "listProjectorResolution";
            this.listProjectorResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("listProjectorResolution.Properties.Buttons"))))});
            this.listProjectorResolution.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.listProjectorResolution.SelectedIndexChanged += new System.EventHandler(this.listProjectorResolution_SelectedIndexChanged);
            // 
            // labelResolution
            // 
            resources.ApplyResources(this.labelResolution, "labelResolution");
            this.labelResolution.Name = "labelResolution";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Name = "labelControl1";
            // 
            // listProjector
            // 
            resources.ApplyResources(this.listProjector, "listProjector");
            this.listProjector.Name = "listProjector";
            this.listProjector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("listProjector.Properties.Buttons"))))});
            this.listProjector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.listProjector.SelectedIndexChanged += new System.EventHandler(this.listProjector_SelectedIndexChanged);
            this.listProjector.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listProjector_MouseDown);
            // 
            // groupCamera
            // 
            this.groupCamera.Controls.Add(this.checkEnableTextureCamera);
            this.groupCamera.Controls.Add(this.dropDownTexture);
            this.groupCamera.Controls.Add(this.dropDownCamera2);
            this.groupCamera.Controls.Add(this.dropDownCamera1);
            this.groupCamera.Controls.Add(this.labelTexture);
            this.groupCamera.Controls.Add(this.labelCamera1);
            this.groupCamera.Controls.Add(this.labelCamera2);
            resources.ApplyResources(this.groupCamera, "groupCamera");
            this.groupCamera.Name = "groupCamera";
            // 
            // checkEnableTextureCamera
            // 
            resources.ApplyResources(this.checkEnableTextureCamera, "checkEnableTextureCamera");
            this.checkEnableTextureCamera.Name = "checkEnableTextureCamera";
            this.checkEnableTextureCamera.Properties.Caption = resources.GetString("checkEnableTextureCamera.Properties.Caption");
            this.checkEnableTextureCamera.CheckedChanged += new System.EventHandler(this.checkEnableTextureCamera_CheckedChanged);
            // 
            // dropDownTexture
            // 
            resources.ApplyResources(this.dropDownTexture, "dropDownTexture");
            this.dropDownTexture.MenuManager = this.barManager1;
            this.dropDownTexture.Name = "dropDownTexture";
            this.dropDownTexture.ShowDropDownControl += new DevExpress.XtraEditors.ShowDropDownControlEventHandler(this.dropDownCamera_ShowDropDownControl);
            // 
            // dropDownCamera2
            // 
            resources.ApplyResources(this.dropDownCamera2, "dropDownCamera2");
            this.dropDownCamera2.MenuManager = this.barManager1;
            this.dropDownCamera2.Name = "dropDownCamera2";
            this.dropDownCamera2.ShowDropDownControl += new DevExpress.XtraEditors.ShowDropDownControlEventHandler(this.dropDownCamera_ShowDropDownControl);
            // 
            // dropDownCamera1
            // 
            resources.ApplyResources(this.dropDownCamera1, "dropDownCamera1");
            this.dropDownCamera1.MenuManager = this.barManager1;
            this.dropDownCamera1.Name = "dropDownCamera1";
            this.dropDownCamera1.ShowDropDownControl += new DevExpress.XtraEditors.ShowDropDownControlEventHandler(this.dropDownCamera_ShowDropDownControl);
            // 
            // labelTexture
            // 
            resources.ApplyResources(this.labelTexture, "labelTexture");
            this.labelTexture.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelTexture.Name = "labelTexture";
            // 
            // labelCamera1
            // 
            resources.ApplyResources(this.labelCamera1, "labelCamera1");
            this.labelCamera1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelCamera1.Name = "labelCamera1";
            // 
            // labelCamera2
            // 
            resources.ApplyResources(this.labelCamera2, "labelCamera2");
            this.labelCamera2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelCamera2.Name = "labelCamera2";
            // 
            // timerContinuous
            // 
            this.timerContinuous.Tick += new System.EventHandler(this.timerContinuous_Tick);
            // 
            // FullCalibrationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupCalibration);
            this.Controls.Add(this.groupFilters);
            this.Controls.Add(this.groupCalibrationBoard);
            this.Controls.Add(this.groupProjector);
            this.Controls.Add(this.groupCamera);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "FullCalibrationCtrl";
            this.Load += new System.EventHandler(this.FullCalibrationCtrl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupCalibration)).EndInit();
            this.groupCalibration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExtrinsics.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelContinuousCapture)).EndInit();
            this.panelContinuousCapture.ResumeLayout(false);
            this.panelContinuousCapture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDiscardInvalid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkContinuousCapture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilters)).EndInit();
            this.groupFilters.ResumeLayout(false);
            this.groupFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinZFar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinZNear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupCalibrationBoard)).EndInit();
            this.groupCalibrationBoard.ResumeLayout(false);
            this.groupCalibrationBoard.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxBoardPattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSquareSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupProjector)).EndInit();
            this.groupProjector.ResumeLayout(false);
            this.groupProjector.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listProjectorResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listProjector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupCamera)).EndInit();
            this.groupCamera.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEnableTextureCamera.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
