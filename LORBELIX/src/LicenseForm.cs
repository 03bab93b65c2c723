/*
 * Shows a modal dialog where the user picks one of four licence routes (installation ID, dongle,
 * camera or trigger box), enters a code, and then runs the matching activation, offering the
 * dialog again after a failure. ShowActivationForm drives the whole flow. It shows the form and,
 * once ShowDialog returns, reads m_Result and activationCode, so the form itself only has to set
 * those two values and a DialogResult. Check-button changes, the Shown event and device-change
 * messages all call updateUI, which shows or hides the code entry and picks the label texts.
 * Activate or Enter closes the dialog with OK and Cancel closes it with Cancel. A newly detected
 * dongle also closes it with OK, unless the dialog is in upgrade mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LORBELIX
{
    public class LicenseForm : CommonUI.IconnedForm
    {
        //members
        internal enum RESULT
        {
            /// <summary>
            /// The licence route chosen in the dialog. ShowActivationForm branches on it to pick
            /// which Common.Licensing call runs.
            /// </summary>
            RESULT_INSTALLATION_ID,
            RESULT_ACTIVATE_DONGLE,
            RESULT_ACTIVATE_CAMERA,
            RESULT_ACTIVATE_TB2
        };

        /// <summary>
        /// Set by buttonActivate_Click or WndProc just before they close the dialog with OK, and
        /// read afterwards by ShowActivationForm. If neither has assigned it, it keeps the enum
        /// default, RESULT_INSTALLATION_ID.
        /// </summary>
        internal RESULT m_Result;

        /// <summary>
        /// Read after the dialog closes. Activate trims the box first, so a code entered through
        /// that path reaches the licensing calls without surrounding spaces.
        /// </summary>
        internal string activationCode
        {
            get { return this.textEditActivationCode.Text; }
        }

        /// <summary>
        /// Fixed by the caller. It switches the button caption to Upgrade and stops a detected
        /// dongle from closing the dialog on its own.
        /// </summary>
        readonly bool m_IsUpgrading;

        readonly Bitmap idImage;
        readonly Bitmap idDownImage;
        readonly Bitmap dongleImage;
        readonly Bitmap dongleDownImage;
        readonly Bitmap cameraImage;
        readonly Bitmap cameraDownImage;
        readonly Bitmap tb2Image;
        readonly Bitmap tb2DownImage;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelInternetRequired;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonActivate;
        private DevExpress.XtraEditors.TextEdit textEditActivationCode;
        private DevExpress.XtraEditors.LabelControl labelControlEnterCode;
        private DevExpress.XtraEditors.LabelControl labelCodeType;
        private DevExpress.XtraEditors.CheckButton checkButtonID;
        private DevExpress.XtraEditors.CheckButton checkButtonDongle;
        private DevExpress.XtraEditors.CheckButton checkButtonCamera;
        private DevExpress.XtraEditors.CheckButton checkButtonHardware;

        //constructor/destructor
        public LicenseForm(bool isUpgrading)
        {
            this.InitializeComponent();
            
            // This scaling must come after InitializeComponent, which loads these fonts from the
            // form resources and would overwrite any earlier change.
            this.labelInternetRequired.Appearance.Font = CommonUI.UIUtility.ScaleFontToDPI(this.labelInternetRequired.Appearance.Font);
            this.labelControlEnterCode.Appearance.Font = CommonUI.UIUtility.ScaleFontToDPI(this.labelControlEnterCode.Appearance.Font);
            this.labelCodeType.Appearance.Font = CommonUI.UIUtility.ScaleFontToDPI(this.labelCodeType.Appearance.Font);
            
            this.m_IsUpgrading = isUpgrading;

            this.idImage  = new Bitmap(Properties.Resources._160x192_license_id);
            this.idDownImage = new Bitmap(Properties.Resources._160x192_license_id_down);
            this.dongleImage  = new Bitmap(Properties.Resources._160x192_license_dongle);
            this.dongleDownImage = new Bitmap(Properties.Resources._160x192_license_dongle_down);
            this.cameraImage = new Bitmap(Properties.Resources._160x192_license_camera);
            this.cameraDownImage = new Bitmap(Properties.Resources._160x192_license_camera_down);
            this.tb2Image = new Bitmap(Properties.Resources._160x192_license_camera);
            this.tb2DownImage = new Bitmap(Properties.Resources._160x192_license_camera_down);

            // The font, format and brushes are created once and captured by the four Paint
            // handlers below, so they live as long as those handlers stay attached.
            Font f = new Font("Arial", 12.0f);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // White draws the caption on an unchecked button and black on a checked one, through
            // the Checked ? br2 : br1 choice in each handler.
            Brush br1 = new SolidBrush(Color.FromArgb(255, 255, 255));
            Brush br2 = new SolidBrush(Color.FromArgb(0, 0, 0));

            // One rectangle, measured from checkButtonID at construction, is used for all four
            // buttons, so they are assumed to share that size. For example, a 100x80 button gives
            // (5, 10, 90, 65): an inset of 5 on the left and right, 10 at the top and 5 at the
            // bottom.
            Rectangle bounds = new Rectangle(5, 10, this.checkButtonID.Width - 10, this.checkButtonID.Height - 10 - 5);

            // Draws the localized caption after the button's own painting, centred in bounds with
            // anti-aliasing. The other three handlers do the same with their own text and Checked
            // state.
            this.checkButtonID.Paint += delegate(object s, PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawString(Common.Resources.Messages.UI_IDKey, f, checkButtonID.Checked ? br2 : br1, bounds, format);
            };

            this.checkButtonDongle.Paint += delegate(object s, PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawString(Common.Resources.Messages.UI_DongleKey, f, checkButtonDongle.Checked ? br2 : br1, bounds, format);
            };

            this.checkButtonCamera.Paint += delegate(object s, PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawString(Common.Resources.Messages.UI_CameraKey, f, checkButtonCamera.Checked ? br2 : br1, bounds, format);
            };

            this.checkButtonHardware.Paint += delegate(object s, PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawString(Common.Resources.Messages.UI_HardwareKey, f, checkButtonHardware.Checked ? br2 : br1, bounds, format);
            };
        }

        private void FS3DLicense_Shown(object sender, EventArgs e)
        {
            // The title is the localized template with the product name substituted, and the code
            // box is prefilled with the key Melraria.UnifiedLicense currently holds.
            this.Text = String.Format(Common.Resources.Messages.UI_ProductLicense, Application.ProductName);

            this.textEditActivationCode.Text = Melraria.UnifiedLicense.key;

            // Brings visibility and label texts in line with the buttons' current check state,
            // which may be none checked.
            this.updateUI();
        }

        private void updateUI()
        {
            // state is true when any route is selected. The code entry, the hint label and the
            // Activate button are shown or enabled only then.
            bool state = checkButtonID.Checked || checkButtonDongle.Checked || checkButtonCamera.Checked || checkButtonHardware.Checked;

            this.labelControlEnterCode.Visible = state;
            this.textEditActivationCode.Visible = state;
            this.labelInternetRequired.Visible = state;

            // The first checked button, in the order ID, dongle, camera, hardware, decides the
            // prompt. With none checked, the old text stays but is hidden.
            if (checkButtonID.Checked)
            {
                this.labelControlEnterCode.Text = Common.Resources.Messages.LicenseEnterInstall;
            }
            else if (checkButtonDongle.Checked)
            {
                this.labelControlEnterCode.Text = Common.Resources.Messages.LicenseEnterDongle;
            }
            else if (checkButtonCamera.Checked)
            {
                this.labelControlEnterCode.Text = Common.Resources.Messages.LicenseEnterCamera;
            }
            else if (checkButtonHardware.Checked)
            {
                this.labelControlEnterCode.Text = Common.Resources.Messages.LicenseEnterTriggerBox;
            }

            // When the dongle route is picked and GetNumDongles reports zero or less, the hint
            // asks for a dongle instead of saying the internet is required. WndProc calls this
            // method on device changes, so the hint follows dongles being plugged in or removed.
            if (this.checkButtonDongle.Checked && Melraria.UnifiedLicense.GetNumDongles() <= 0)
	        {
                this.labelInternetRequired.Text = Common.Resources.Messages.LicenseMissingDongle;
	        }
            else
            { 
                this.labelInternetRequired.Text = Common.Resources.Messages.LicenseInternetRequired;
            }

            this.buttonActivate.Enabled = state;

            this.buttonActivate.Text = this.m_IsUpgrading ? Common.Resources.Messages.LicenseButtonUpgrade : Common.Resources.Messages.LicenseButtonActivate;
        }

        private void buttonActivate_Click(object sender, EventArgs e)
        {
            // Uses the same priority order as updateUI. If nothing is checked, m_Result keeps its
            // previous value, but the Activate button is disabled in that state.
            if (checkButtonID.Checked)
            {
                this.m_Result = RESULT.RESULT_INSTALLATION_ID;
            }
            else if (checkButtonDongle.Checked)
            {
                this.m_Result = RESULT.RESULT_ACTIVATE_DONGLE;
            }
            else if (checkButtonCamera.Checked)
            {
                this.m_Result = RESULT.RESULT_ACTIVATE_CAMERA;
            }
            else if (checkButtonHardware.Checked)
            {
                this.m_Result = RESULT.RESULT_ACTIVATE_TB2;
            }

            // Trimming here is what makes activationCode return the trimmed code. A code of only
            // spaces becomes empty and is then rejected by the empty check in ShowActivationForm.
            this.textEditActivationCode.Text = this.textEditActivationCode.Text.Trim();
            
            // Setting DialogResult and closing ends the ShowDialog call in ShowActivationForm,
            // which then acts on m_Result.
            this.DialogResult = DialogResult.OK;
            this.Close();   
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cancel makes ShowActivationForm return false without running any activation.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void checkButton_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all four check buttons.
            this.updateUI();
        }

        private void textEditActivationCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the code box runs the same path as clicking Activate.
            if (e.KeyCode == Keys.Return)
            {
                this.buttonActivate_Click(sender, e);
            }
        }

        /// <summary>
        /// The loop shows the dialog and returns false on Cancel or an empty code; otherwise it
        /// runs the selected route as a job under the progress display. On success, status keeps
        /// the OK from ShowDialog and the loop ends. On failure, the Yes/No answer replaces status:
        /// Yes shows the same dialog again, and any other answer ends the loop and the method
        /// returns false.
        /// </summary>
        static internal bool ShowActivationForm(bool isUpgrading)
        {
            DialogResult status;

            // A single instance is reused across retries, so the selected route and the typed code
            // are still there when the dialog reappears.
            LicenseForm form = new LicenseForm(isUpgrading);

            do // in case the activation fails, show the form and try again if user presses 'Retry'
            {
                status = form.ShowDialog();

                // if user declines to supply a license, abort the operation
                if (status == DialogResult.Cancel)
                {
                    // Closing the window with its title-bar button also arrives here, because
                    // WinForms reports that as Cancel for a modal form.
                    return false;
                }

                // ensure the user did supply a correct license
                if (string.IsNullOrEmpty(form.activationCode))
                {
                    // An empty code ends the whole flow here without offering a retry; this
                    // includes one that was only spaces before Activate trimmed it.
                    CommonUI.LORBELIXMsg.ShowOK(Common.Resources.Errors.UI_NoLicenseProvided);
                    return false;
                }

                // if user supplied a license activation it
                if (form.m_Result == RESULT.RESULT_INSTALLATION_ID)
                {
                    // Wrapping the call in a job lets processingProgress.perform run it under a
                    // progress display titled UI_Licensing. jobActivate.result is read right after
                    // perform, so the code relies on the job having completed by then.
                    Common.GenericJob<bool> jobActivate = new Common.GenericJob<bool>(delegate()
                        {
                            return Common.Licensing.RunInstallationIDActivationProcess(form.activationCode);
                        }
                    );

                    // The installation-ID route has its own upgrade and activate log texts. The
                    // other three routes insert a shared Upgrading or Activating word into a
                    // route-specific template instead.
                    string logMsg = isUpgrading ? Common.Resources.Messages.UI_UpgradingLicense : Common.Resources.Messages.UI_ActivatingLicense;

                    Engine.processingProgress.perform(jobActivate, Common.Resources.Messages.UI_Licensing, logMsg);

                    if (!jobActivate.result)
                    {
                        // Overwrites the OK from ShowDialog, so Yes loops back to the dialog and
                        // No leaves a status that makes the method return false.
                        status = CommonUI.LORBELIXMsg.ShowYesNo(Common.Resources.Errors.UI_ActivateIDFail);
                    }
                }
                else if (form.m_Result == RESULT.RESULT_ACTIVATE_CAMERA)
                {
                    Common.GenericJob<bool> jobActivate = new Common.GenericJob<bool>(delegate()
                        {
                            return Common.Licensing.ActivateCamera(form.activationCode);
                        }
                    );

                    string process = isUpgrading ? Common.Resources.Messages.UI_Upgrading : Common.Resources.Messages.UI_Activating;

                    Engine.processingProgress.perform(jobActivate, Common.Resources.Messages.UI_Licensing, string.Format(Common.Resources.Messages.UI_UpgradingOrActivatingCamera, process));

                    if (!jobActivate.result)
                    {
                        process = isUpgrading ? Common.Resources.Errors.UI_Upgrade : Common.Resources.Errors.UI_Activate;
                        status = CommonUI.LORBELIXMsg.ShowYesNo(string.Format(Common.Resources.Errors.UI_ActivateCameraFail, process));
                    }
                }
                else if (form.m_Result == RESULT.RESULT_ACTIVATE_DONGLE)
                {
                    Common.GenericJob<bool> jobActivate = new Common.GenericJob<bool>(delegate()
                        {
                            return Common.Licensing.ActivateDongle(form.activationCode);
                        }
                    );

                    string process = isUpgrading ? Common.Resources.Messages.UI_Upgrading : Common.Resources.Messages.UI_Activating;

                    Engine.processingProgress.perform(jobActivate, Common.Resources.Messages.UI_Licensing, string.Format(Common.Resources.Messages.UI_UpgradingOrActivatingDongle, process));

                    if (!jobActivate.result)
                    {
                        process = isUpgrading ? Common.Resources.Errors.UI_Upgrade : Common.Resources.Errors.UI_Activate;       
                        status = CommonUI.LORBELIXMsg.ShowYesNo(string.Format(Common.Resources.Errors.UI_UpgradeActivateDongleFail, process));
                    }
                }
                else if (form.m_Result == RESULT.RESULT_ACTIVATE_TB2)
                {
                    Common.GenericJob<bool> jobActivate = new Common.GenericJob<bool>(delegate()
                        {
                            return Common.Licensing.ActivateTB2(form.activationCode);
                        }
                    );

                    string process = isUpgrading ? Common.Resources.Messages.UI_Upgrading : Common.Resources.Messages.UI_Activating;

                    Engine.processingProgress.perform(jobActivate, Common.Resources.Messages.UI_Licensing, string.Format(Common.Resources.Messages.UI_UpgradingOrActivatingTriggerBox2, process));

                    if (!jobActivate.result)
                    {
                        process = isUpgrading ? Common.Resources.Errors.UI_Upgrade : Common.Resources.Errors.UI_Activate;
                        status = CommonUI.LORBELIXMsg.ShowYesNo(string.Format(Common.Resources.Errors.UI_ActivateTriggerBoxFail, process));
                    }
                }
            } while (status == DialogResult.Retry || status == DialogResult.Yes);

            // Re-apply the calibration points to get updated lines from the new limits
            if (isUpgrading && status == DialogResult.OK)
            {
                // Reached only when an upgrade attempt succeeded. The calibration update is raised
                // before the project update.
                Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.Upgrading);
                Common.EngineHandler.CallProjectUpdate();
            }

            return status == DialogResult.OK;
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Only WM_DEVICECHANGE gets extra handling, and every message, including that one,
            // still reaches base.WndProc at the end.
            switch (m.Msg)
            {
                case Common.Windows.WM_DEVICECHANGE:
                {
                    // In normal activation, a dongle present after a device change closes the
                    // dialog at once, with the dongle route and an emptied code box. In upgrade
                    // mode, or with no dongle, the form only refreshes, which updates the
                    // missing-dongle hint.
                    if (Melraria.UnifiedLicense.GetNumDongles() > 0)
                    {
                        if (!this.m_IsUpgrading)
                        {
                            this.m_Result = RESULT.RESULT_ACTIVATE_DONGLE;
                            this.textEditActivationCode.Text = null;
                            this.DialogResult = DialogResult.OK;                        
                            this.Close();
                        }
                        else
                        {
                           this.updateUI();
                        }
                    }
                    else
                    {
                        this.updateUI();
                    }

                    break;
                }
            }

            base.WndProc(ref m);
        }

        #region Code generated by Visual Studio .Net

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
            this.labelInternetRequired = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonActivate = new DevExpress.XtraEditors.SimpleButton();
            this.textEditActivationCode = new DevExpress.XtraEditors.TextEdit();
            this.labelControlEnterCode = new DevExpress.XtraEditors.LabelControl();
            this.labelCodeType = new DevExpress.XtraEditors.LabelControl();
            this.checkButtonID = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonDongle = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonCamera = new DevExpress.XtraEditors.CheckButton();
            this.checkButtonHardware = new DevExpress.XtraEditors.CheckButton();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelInternetRequired
            // 
            resources.ApplyResources(this.labelInternetRequired, "labelInternetRequired");
            this.labelInternetRequired.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelInternetRequired.Appearance.Font")));
            this.labelInternetRequired.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelInternetRequired.Appearance.ForeColor")));
            this.labelInternetRequired.Appearance.TextOptions.HAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("labelInternetRequired.Appearance.TextOptions.HAlignment")));
            this.labelInternetRequired.Appearance.TextOptions.WordWrap = ((DevExpress.Utils.WordWrap)(resources.GetObject("labelInternetRequired.Appearance.TextOptions.WordWrap")));
            this.labelInternetRequired.Name = "labelInternetRequired";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonActivate
            // 
            resources.ApplyResources(this.buttonActivate, "buttonActivate");
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // textEditActivationCode
            // 
            resources.ApplyResources(this.textEditActivationCode, "textEditActivationCode");
            this.textEditActivationCode.Name = "textEditActivationCode";
            this.textEditActivationCode.Properties.LookAndFeel.SkinName = "fs3dskin";
            this.textEditActivationCode.Properties.Mask.EditMask = resources.GetString("textEditActivationCode.Properties.Mask.EditMask");
            this.textEditActivationCode.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditActivationCode.Properties.Mask.MaskType")));
            this.textEditActivationCode.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditActivationCode.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEditActivationCode.Properties.MaxLength = 25;
            this.textEditActivationCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textEditActivationCode_KeyDown);
            // 
            // labelControlEnterCode
            // 
            resources.ApplyResources(this.labelControlEnterCode, "labelControlEnterCode");
            this.labelControlEnterCode.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlEnterCode.Appearance.Font")));
            this.labelControlEnterCode.Name = "labelControlEnterCode";
            // 
            // labelCodeType
            // 
            this.labelCodeType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCodeType.Appearance.Font")));
            resources.ApplyResources(this.labelCodeType, "labelCodeType");
            this.labelCodeType.Name = "labelCodeType";
            // 
            // checkButtonID
            // 
            this.checkButtonID.GroupIndex = 696969;
            resources.ApplyResources(this.checkButtonID, "checkButtonID");
            this.checkButtonID.Name = "checkButtonID";
            this.checkButtonID.TabStop = false;
            this.checkButtonID.CheckedChanged += new System.EventHandler(this.checkButton_CheckedChanged);
            // 
            // checkButtonDongle
            // 
            this.checkButtonDongle.GroupIndex = 696969;
            resources.ApplyResources(this.checkButtonDongle, "checkButtonDongle");
            this.checkButtonDongle.Name = "checkButtonDongle";
            this.checkButtonDongle.TabStop = false;
            this.checkButtonDongle.CheckedChanged += new System.EventHandler(this.checkButton_CheckedChanged);
            // 
            // checkButtonCamera
            // 
            this.checkButtonCamera.GroupIndex = 696969;
            resources.ApplyResources(this.checkButtonCamera, "checkButtonCamera");
            this.checkButtonCamera.Name = "checkButtonCamera";
            this.checkButtonCamera.TabStop = false;
            this.checkButtonCamera.CheckedChanged += new System.EventHandler(this.checkButton_CheckedChanged);
            // 
            // checkButtonHardware
            // 
            this.checkButtonHardware.GroupIndex = 696969;
            resources.ApplyResources(this.checkButtonHardware, "checkButtonTB2");
            this.checkButtonHardware.Name = "checkButtonTB2";
            this.checkButtonHardware.TabStop = false;
            this.checkButtonHardware.CheckedChanged += new System.EventHandler(this.checkButton_CheckedChanged);
            // 
            // LicenseForm
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkButtonHardware);
            this.Controls.Add(this.checkButtonCamera);
            this.Controls.Add(this.checkButtonDongle);
            this.Controls.Add(this.checkButtonID);
            this.Controls.Add(this.labelCodeType);
            this.Controls.Add(this.labelControlEnterCode);
            this.Controls.Add(this.textEditActivationCode);
            this.Controls.Add(this.labelInternetRequired);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.FS3DLicense_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCode.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }        

        #endregion

    }
}
