/*
 * Lets the user set aperture, shutter speed, ISO, image quality and white balance for one camera
 * through five combo boxes. Each time the form becomes visible, updateUI refills every combo from
 * the camera's usable-value lookups and records the current values; Cancel writes those values
 * back, while Apply only closes. A shared counter stops the combo handlers from writing to the
 * camera while code changes selections. The scanner's exposure-changed event keeps the shutter
 * combo and its saved value in step with changes made outside the dialog.
 */
using System;
using AdvanceEngine;
using Common.Resources;
using System.Windows.Forms;
using DevExpress.XtraBars;
using CommonUI;

namespace AdvanceUI
{
    /// <summary>
    /// Dialog for one Canon camera; each combo change is sent to the camera at once, and Cancel
    /// writes back the values read when the dialog was last shown.
    /// </summary>
    public class CanonSettings : IconnedForm
    {
        /// <summary>
        /// Subscribed to in the constructor and unsubscribed from on Disposed; the shutter handler
        /// also uses it to broadcast a change to other listeners.
        /// </summary>
        AdvanceScanner scanner;
        CameraCanon camera;

        /// <summary>
        /// Counter, not a flag, so nested updateUI calls stay guarded until the outermost one ends;
        /// while above zero, combo handlers send nothing to the camera.
        /// </summary>
        int ignoreEvents = 0;

        // Keeps the original settings in case someone wants to cancel the changes.
        string m_OldAperture;
        /// <summary>
        /// Unlike the other saved values, this one is also refreshed by
        /// scanner_CameraExposureChanged whenever the counter is zero.
        /// </summary>
        string m_OldShutterSpeed;
        string m_OldISO;
        string m_OldImageQuality;
        string m_OldWhiteBalance;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApply;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LabelControl labelAperture;
        private DevExpress.XtraEditors.LabelControl labelShutterSpeed;
        private DevExpress.XtraEditors.LabelControl labelISO;
        private DevExpress.XtraEditors.LabelControl labelImageQuality;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxAperture;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxShutterSpeed;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxISO;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxImageQuality;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxWhiteBalance;
        private DevExpress.XtraEditors.LabelControl labelWhiteBalance;

        /// <summary>
        /// InitializeComponent runs first so the combos exist before any handler can touch them.
        /// Because the scanner subscription is made here, exposure events reach the form even while
        /// it is hidden, matched against the items loaded when the form was last shown.
        /// </summary>
        internal CanonSettings(AdvanceScanner _scanner, CameraCanon _camera)
        {
            InitializeComponent();
            scanner = _scanner;
            camera = _camera;
            
            // Each time the dialog is shown it reloads the allowed values and takes a new snapshot
            // for Cancel.
            VisibleChanged += (o, e) => {  if (Visible) updateUI(); };
            Disposed += new EventHandler(CanonSettings_Disposed);
            scanner.CameraExposureChanged += new global::AdvanceEngine.AdvanceScanner.CameraExposureChangedHandler(scanner_CameraExposureChanged);
        }

        void CanonSettings_Disposed(object sender, EventArgs e)
        {
            // Unsubscribe on dispose so the scanner does not keep calling into a disposed form.
            scanner.CameraExposureChanged -= new AdvanceScanner.CameraExposureChangedHandler(scanner_CameraExposureChanged);
        }

        /// <summary>
        /// Any close reason other than UserClosing, such as application shutdown, lets the close go
        /// ahead.
        /// </summary>
        private void CanonSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Canon can return focus to pluggable scanner when user doesn't really want to, so better not destroy it
            // until explicitly required (on Apply or Cancel)

            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Closing by the user only hides the form; the instance and its snapshot survive
                // until Apply or Cancel closes it from code.
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Runs for exposure changes made elsewhere and for this dialog's own broadcast from the
        /// shutter combo; in the second case the counter is above zero.
        /// </summary>
        void scanner_CameraExposureChanged(string camID)
        {
            // The event is raised for every camera of the scanner; only this dialog's camera
            // matters.
            if (camera.cameraID != camID) return;

            // A shutter change made elsewhere becomes the new Cancel value, so Cancel will not
            // undo it.
            string shutterSpeed = camera.properties.shutterSpeed;
            // During an updateUI pass or the shutter combo's own broadcast the counter is nonzero,
            // so the saved value stays the one from before the change.
            if (ignoreEvents == 0)
                m_OldShutterSpeed = shutterSpeed;
            // This selection is not wrapped in the counter, so when the counter is zero and the
            // index moves, comboBoxShutterSpeed_SelectedIndexChanged runs and sends the value to
            // the camera as a user pick would.
            findAndSetSelectedIndex(comboBoxShutterSpeed, shutterSpeed);
        }

        /// <summary>
        /// Selects the first item equal to value; if none matches, the selection is left as it was.
        /// </summary>
        static void findAndSetSelectedIndex(DevExpress.XtraEditors.ComboBoxEdit comboBox, string value)
        {
            // Linear scan with an ordinal, case-sensitive string comparison. With items "5.6" and
            // "8", value "8" selects index 1, while "11" changes nothing.
            for (int i = 0; i < comboBox.Properties.Items.Count; i++)
            {
                if (value == (string)comboBox.Properties.Items[i])
                {
                    comboBox.SelectedIndex = i;
                    break;
                }
            }
        }


        /// <summary>
        /// Internal so other code can refresh the dialog, and it also runs on each show. All five
        /// settings follow the same steps: save the camera's current value, clear the combo, add
        /// the keys of the usable lookup, then select the saved value. If the saved value is not
        /// among the keys, no item is selected by this code.
        /// </summary>
        internal void updateUI()
        {
            // With no camera, the combos and saved values keep whatever they held before.
            if (camera == null)
                return;

            // Filling and selecting the combos raises SelectedIndexChanged; the counter stops
            // those changes from being sent back to the camera.
            ignoreEvents = ignoreEvents + 1;
            // The inner catch swallows any error from reading camera properties. A failure partway
            // leaves the later combos and their saved values as they were, and the finally still
            // lowers the counter.
            try
            {
                try
                {
                    this.Text = camera.alias;

                    m_OldAperture = camera.properties.aperture;
                    comboBoxAperture.Properties.Items.Clear();

                    if (camera.properties.m_UsableAVLookup.Count > 0)
                    {
                        comboBoxAperture.Properties.Items.AddRange(camera.properties.m_UsableAVLookup.Keys);
                        findAndSetSelectedIndex(comboBoxAperture, m_OldAperture);
                    }
                    else
                    {
                        // With no usable values the combo shows only an Auto entry, so the box is
                        // never empty.
                        comboBoxAperture.Properties.Items.Add(Messages.UI_Auto);
                        comboBoxAperture.SelectedIndex = 0;
                    }

                    m_OldShutterSpeed = camera.properties.shutterSpeed;
                    comboBoxShutterSpeed.Properties.Items.Clear();

                    if (camera.properties.m_UsableTVLookup.Count > 0)
                    {
                        comboBoxShutterSpeed.Properties.Items.AddRange(camera.properties.m_UsableTVLookup.Keys);
                        findAndSetSelectedIndex(comboBoxShutterSpeed, m_OldShutterSpeed);
                    }
                    else
                    {
                        comboBoxShutterSpeed.Properties.Items.Add(Messages.UI_Auto);
                        comboBoxShutterSpeed.SelectedIndex = 0;
                    }

                    m_OldISO = camera.properties.ISO;
                    comboBoxISO.Properties.Items.Clear();

                    if (camera.properties.m_UsableISOLookup.Count > 0)
                    {
                        comboBoxISO.Properties.Items.AddRange(camera.properties.m_UsableISOLookup.Keys);
                        findAndSetSelectedIndex(comboBoxISO, m_OldISO);
                    }
                    else
                    {
                        comboBoxISO.Properties.Items.Add(Messages.UI_Auto);
                        comboBoxISO.SelectedIndex = 0;
                    }

                    m_OldImageQuality = camera.properties.imageQuality;
                    comboBoxImageQuality.Properties.Items.Clear();

                    if (camera.properties.m_UsableImageQualityLookup.Count > 0)
                    {
                        comboBoxImageQuality.Properties.Items.AddRange(camera.properties.m_UsableImageQualityLookup.Keys);
                        findAndSetSelectedIndex(comboBoxImageQuality, m_OldImageQuality);
                    }
                    else
                    {
                        comboBoxImageQuality.Properties.Items.Add(Messages.UI_Auto);
                        comboBoxImageQuality.SelectedIndex = 0;
                    }

                    m_OldWhiteBalance = camera.properties.whiteBalance;
                    comboBoxWhiteBalance.Properties.Items.Clear();

                    if (camera.properties.m_UsableWhiteBalanceLookup.Count > 0)
                    {
                        comboBoxWhiteBalance.Properties.Items.AddRange(camera.properties.m_UsableWhiteBalanceLookup.Keys);
                        findAndSetSelectedIndex(comboBoxWhiteBalance, m_OldWhiteBalance);
                    }
                    else
                    {
                        comboBoxWhiteBalance.Properties.Items.Add(Messages.UI_Auto);
                        comboBoxWhiteBalance.SelectedIndex = 0;
                    }
                }
                catch { }
            }
            finally
            {
                ignoreEvents--;
            }
        }

        /// <summary>
        /// Writes all five saved values, including ones the user never changed, in the order
        /// aperture, shutter, ISO, quality, white balance. It does not raise the exposure-changed
        /// event. If the camera or its properties are null, nothing is written but the form still
        /// closes.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            if (camera != null && camera.properties != null)
            {
                // Writes back the snapshot taken in updateUI or the last exposure event, undoing
                // changes already sent live from the combos.
                camera.properties.SetAperture(camera.camera, m_OldAperture);
                camera.properties.SetShutterSpeed(camera.camera, m_OldShutterSpeed);
                camera.properties.SetISO(camera.camera, m_OldISO);
                camera.properties.SetImageQuality(camera.camera, m_OldImageQuality);
                camera.properties.SetWhiteBalance(camera.camera, m_OldWhiteBalance);
            }

            Close();
        }

        private void simpleButtonApply_Click(object sender, EventArgs e)
        {
            // Changes were already sent to the camera as they were picked, so Apply only has to
            // close.
            Close();
        }

        /// <summary>
        /// The counter check comes first, so selections made by updateUI return before the null
        /// checks.
        /// </summary>
        private void comboBoxAperture_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;

            if (camera == null || camera.properties == null) 
                return;

            // When the list holds only the Auto entry, that text is what is passed to SetAperture.
            string value = (string)comboBoxAperture.Properties.Items[comboBoxAperture.SelectedIndex];
            camera.properties.SetAperture(camera.camera, value);
        }

        private void comboBoxShutterSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;

            if (camera == null || camera.properties == null) 
                return;

            string value = (string)comboBoxShutterSpeed.Properties.Items[comboBoxShutterSpeed.SelectedIndex];
            camera.properties.SetShutterSpeed(camera.camera, value);

            // Tells other listeners, this dialog included, that exposure changed; the handler here
            // keeps the Cancel value for shutter speed.
            ignoreEvents++;
            try
            {
                scanner.CallCameraExposureChanged(camera.cameraID);
            }
            finally
            {
                ignoreEvents--;
            }
        }

        /// <summary>
        /// Only the shutter combo broadcasts a change; ISO, image quality and white balance changes
        /// stay between this dialog and the camera.
        /// </summary>
        private void comboBoxISO_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;

            if (camera == null || camera.properties == null) 
                return;

            string value = (string)comboBoxISO.Properties.Items[comboBoxISO.SelectedIndex];
            camera.properties.SetISO(camera.camera, value);
        }

        private void comboBoxImageQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;

            if (camera == null || camera.properties == null) 
                return;

            string value = (string)comboBoxImageQuality.Properties.Items[comboBoxImageQuality.SelectedIndex];
            camera.properties.SetImageQuality(camera.camera, value);
        }

        private void comboBoxWhiteBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;

            if (camera == null || camera.properties == null) 
                return;

            string value = (string)comboBoxWhiteBalance.Properties.Items[comboBoxWhiteBalance.SelectedIndex];
            camera.properties.SetWhiteBalance(camera.camera, value);
        }

        /// <summary>
        /// Calling base.Dispose raises Disposed, which runs CanonSettings_Disposed and detaches
        /// from the scanner event.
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
        /// Texts, sizes and positions come from the form's resources. The combos hide their text
        /// editor, so values can only be picked from the list. TopMost keeps the dialog above other
        /// windows, and FormClosing is hooked so a user close only hides it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanonSettings));
            this.simpleButtonApply = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelAperture = new DevExpress.XtraEditors.LabelControl();
            this.labelShutterSpeed = new DevExpress.XtraEditors.LabelControl();
            this.labelISO = new DevExpress.XtraEditors.LabelControl();
            this.labelImageQuality = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxAperture = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxShutterSpeed = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxISO = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxImageQuality = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxWhiteBalance = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelWhiteBalance = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxShutterSpeed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxISO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxImageQuality.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxWhiteBalance.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonApply
            // 
            resources.ApplyResources(this.simpleButtonApply, "simpleButtonApply");
            this.simpleButtonApply.Name = "simpleButtonApply";
            this.simpleButtonApply.Click += new System.EventHandler(this.simpleButtonApply_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // labelAperture
            // 
            this.labelAperture.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelAperture, "labelAperture");
            this.labelAperture.Name = "labelAperture";
            // 
            // labelShutterSpeed
            // 
            this.labelShutterSpeed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelShutterSpeed, "labelShutterSpeed");
            this.labelShutterSpeed.Name = "labelShutterSpeed";
            // 
            // labelISO
            // 
            this.labelISO.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelISO, "labelISO");
            this.labelISO.Name = "labelISO";
            // 
            // labelImageQuality
            // 
            this.labelImageQuality.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelImageQuality, "labelImageQuality");
            this.labelImageQuality.Name = "labelImageQuality";
            // 
            // comboBoxAperture
            // 
            resources.ApplyResources(this.comboBoxAperture, "comboBoxAperture");
            this.comboBoxAperture.Name = "comboBoxAperture";
            this.comboBoxAperture.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxAperture.Properties.Buttons"))))});
            this.comboBoxAperture.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxAperture.SelectedIndexChanged += new System.EventHandler(this.comboBoxAperture_SelectedIndexChanged);
            // 
            // comboBoxShutterSpeed
            // 
            resources.ApplyResources(this.comboBoxShutterSpeed, "comboBoxShutterSpeed");
            this.comboBoxShutterSpeed.Name = "comboBoxShutterSpeed";
            this.comboBoxShutterSpeed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxShutterSpeed.Properties.Buttons"))))});
            this.comboBoxShutterSpeed.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxShutterSpeed.SelectedIndexChanged += new System.EventHandler(this.comboBoxShutterSpeed_SelectedIndexChanged);
            // 
            // comboBoxISO
            // 
            resources.ApplyResources(this.comboBoxISO, "comboBoxISO");
            this.comboBoxISO.Name = "comboBoxISO";
            this.comboBoxISO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxISO.Properties.Buttons"))))});
            this.comboBoxISO.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxISO.SelectedIndexChanged += new System.EventHandler(this.comboBoxISO_SelectedIndexChanged);
            // 
            // comboBoxImageQuality
            // 
            resources.ApplyResources(this.comboBoxImageQuality, "comboBoxImageQuality");
            this.comboBoxImageQuality.Name = "comboBoxImageQuality";
            this.comboBoxImageQuality.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxImageQuality.Properties.Buttons"))))});
            this.comboBoxImageQuality.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxImageQuality.SelectedIndexChanged += new System.EventHandler(this.comboBoxImageQuality_SelectedIndexChanged);
            // 
            // comboBoxWhiteBalance
            // 
            resources.ApplyResources(this.comboBoxWhiteBalance, "comboBoxWhiteBalance");
            this.comboBoxWhiteBalance.Name = "comboBoxWhiteBalance";
            this.comboBoxWhiteBalance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxWhiteBalance.Properties.Buttons"))))});
            this.comboBoxWhiteBalance.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxWhiteBalance.SelectedIndexChanged += new System.EventHandler(this.comboBoxWhiteBalance_SelectedIndexChanged);
            // 
            // labelWhiteBalance
            // 
            this.labelWhiteBalance.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelWhiteBalance, "labelWhiteBalance");
            this.labelWhiteBalance.Name = "labelWhiteBalance";
            // 
            // CanonSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxWhiteBalance);
            this.Controls.Add(this.labelWhiteBalance);
            this.Controls.Add(this.comboBoxImageQuality);
            this.Controls.Add(this.comboBoxISO);
            this.Controls.Add(this.comboBoxShutterSpeed);
            this.Controls.Add(this.comboBoxAperture);
            this.Controls.Add(this.labelImageQuality);
            this.Controls.Add(this.labelISO);
            this.Controls.Add(this.labelShutterSpeed);
            this.Controls.Add(this.labelAperture);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonApply);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CanonSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CanonSettings_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxShutterSpeed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxISO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxImageQuality.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxWhiteBalance.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
