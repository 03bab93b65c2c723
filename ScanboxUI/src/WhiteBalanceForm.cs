/*
 * Lets the user adjust the scanner's red, green and blue gains with three slider-and-box pairs,
 * sending each edit to the scanner through SBScanner as it is made. A slider move or a validated
 * box entry first copies its value to its partner control, then SetWhiteBalance sends all three
 * slider values, and UpdateWhiteBalance reads the scanner's gains back into every control. Both
 * change handlers share the ignoreEvents flag, which keeps that reload from triggering them again.
 * The gains read in the constructor are the ones Cancel writes back, while OK re-sends the sliders
 * before hiding the form.
 */
#region

using System;
using ScanboxEngine;

#endregion

namespace ScanboxUI
{
    /// <summary>
    /// Dialog that edits the scanner's red, green and blue gains live, applying each change to the
    /// scanner as it is made.
    /// </summary>
    public class WhiteBalanceForm : CommonUI.IconnedForm
    {
        /// <summary>
        /// Gains typed into the boxes are clamped to this range; it matches the track bars'
        /// 100..398 in hundredths.
        /// </summary>
        private static double MIN_RATIO = 1.0;
        private static double MAX_RATIO = 3.98;

        /// <summary>
        /// Set only by the constructor that takes a scanner. The Auto handler returns early while
        /// it is null, but the other handlers call it directly, so the form must be built with that
        /// constructor before any control is used.
        /// </summary>
        private SBScanner sbScanner;
        /// <summary>
        /// True only while UpdateWhiteBalance writes the controls. Both change handlers return at
        /// once while it is set.
        /// </summary>
        private bool ignoreEvents;

        /// <summary>
        /// Set only by OK. While it is false, FormClosing marks the result as Cancel.
        /// </summary>
        private bool createClicked;

        /// <summary>
        /// Gains read when the dialog opens; Cancel writes these back to undo every live change.
        /// </summary>
        private double originalRed;
        private double originalGreen;
        private double originalBlue;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelGreen;
        private DevExpress.XtraEditors.LabelControl labelRed;
        private DevExpress.XtraEditors.LabelControl labelBlue;
        private DevExpress.XtraEditors.SimpleButton buttonCalculateWB;
        private DevExpress.XtraEditors.TrackBarControl redTrackBar;
        private DevExpress.XtraEditors.TextEdit redTrackBarBox;
        private DevExpress.XtraEditors.TrackBarControl greenTrackBar;
        private DevExpress.XtraEditors.TextEdit greenTrackBarBox;
        private DevExpress.XtraEditors.TrackBarControl blueTrackBar;
        private DevExpress.XtraEditors.TextEdit blueTrackBarBox;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;

        public WhiteBalanceForm()
        {
            // The designer starts each slider at 100 and each box at "1.00", a gain of 1.0, until
            // the scanner's gains are read.
            InitializeComponent();
        }

        public WhiteBalanceForm(SBScanner sbScanner) :
            this()
        {
            this.sbScanner = sbScanner;
            // Read before UpdateWhiteBalance so Cancel can restore the state from before any edit.
            sbScanner.GetWhiteBalance(out originalRed, out originalGreen, out originalBlue);
            // Loads the scanner's current gains into the controls, or disables the controls if the
            // scanner is not in colour.
            UpdateWhiteBalance();
        }

        /// <summary>
        /// Closing by any path other than OK or Cancel counts as Cancel, but the original gains are
        /// not restored here.
        /// </summary>
        private void WhiteBalanceForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!createClicked)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Hide();
            }
        }

        /// <summary>
        /// Track bar moved: mirror the value into its box, push all three gains to the scanner,
        /// then reload them so the controls show what the scanner accepted.
        /// </summary>
        private void TrackBar_EditValueChanged(object sender, EventArgs e)
        {
            // Set while UpdateWhiteBalance writes the controls, so those writes do not echo back
            // to the scanner.
            if (ignoreEvents)
            {
                return;
            }

            UpdateTrackBarBoxFromTrackBar(sender);
            SetWhiteBalance();
            UpdateWhiteBalance();
        }

        /// <summary>
        /// Wired to the boxes' Validated event, not to their value change, so it runs when focus
        /// leaves a box or Enter is pressed. Like the slider handler, it syncs the partner control,
        /// sends the gains, then reloads.
        /// </summary>
        private void TrackBarBox_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
            {
                return;
            }

            UpdateTrackBarFromTrackBarBox(sender);
            SetWhiteBalance();
            UpdateWhiteBalance();
        }

        /// <summary>
        /// Parses a typed gain, clamps it to MIN_RATIO..MAX_RATIO and moves the matching track bar,
        /// e.g. "5" becomes 3.98 and value 398, "0.5" becomes 1.00 and 100.
        /// </summary>
        private void UpdateTrackBarFromTrackBarBox(object sender)
        {
            double val;

            // Boxes are told apart by reference, and any sender that is neither the red nor the
            // green box is treated as blue.
            if (sender.Equals(redTrackBarBox))
            {
                // TryParse and the F2 formatting below both use the current culture, so the box
                // text is read and written with the user's decimal separator.
                if (Double.TryParse(redTrackBarBox.Text, out val))
                {
                    if (val > MAX_RATIO)
                    {
                        val = MAX_RATIO;
                    }
                    else if (val < MIN_RATIO)
                    {
                        val = MIN_RATIO;
                    }

                    // Rewriting the text does not come back here, since the box is applied only
                    // when it is validated.
                    redTrackBarBox.Text = val.ToString("F2");
                    // Truncates rather than rounds: 1.239 gives 123.
                    redTrackBar.Value = (int)(val * 100);
                }
                else
                {
                    // Unparsable text sets value 1, below the track bar minimum of 100.
                    redTrackBar.Value = (int)MIN_RATIO;
                }
            }
            else if (sender.Equals(greenTrackBarBox))
            {
                if (Double.TryParse(greenTrackBarBox.Text, out val))
                {
                    if (val > MAX_RATIO)
                    {
                        val = MAX_RATIO;
                    }
                    else if (val < MIN_RATIO)
                    {
                        val = MIN_RATIO;
                    }

                    // F2 rounds while the cast below truncates, so "1.239" shows as "1.24" but
                    // sets the slider to 123. The caller's reload then rewrites the box from the
                    // scanner.
                    greenTrackBarBox.Text = val.ToString("F2");
                    greenTrackBar.Value = (int)(val * 100);
                }
                else
                {
                    greenTrackBar.Value = (int)MIN_RATIO;
                }
            }
            else
            {
                if (Double.TryParse(blueTrackBarBox.Text, out val))
                {
                    if (val > MAX_RATIO)
                    {
                        val = MAX_RATIO;
                    }
                    else if (val < MIN_RATIO)
                    {
                        val = MIN_RATIO;
                    }

                    blueTrackBarBox.Text = val.ToString("F2");
                    blueTrackBar.Value = (int)(val * 100);
                }
                else
                {
                    blueTrackBar.Value = (int)MIN_RATIO;
                }
            }
        }

        private void UpdateTrackBarBoxFromTrackBar(object sender)
        {
            double val;

            // Slider values are whole hundredths from 100 to 398, so dividing by 100.0 gives gains
            // from 1.00 to 3.98. The final else covers blue and any other sender.
            if (sender.Equals(redTrackBar))
            {
                // Track bar values are gains in hundredths: 250 shows as "2.50".
                val = (double)(redTrackBar.Value / 100.0);
                redTrackBarBox.Text = val.ToString("F2");
            }
            else if (sender.Equals(greenTrackBar))
            {
                val = (double)(greenTrackBar.Value / 100.0);
                greenTrackBarBox.Text = val.ToString("F2");
            }
            else
            {
                val = (double)(blueTrackBar.Value / 100.0);
                blueTrackBarBox.Text = val.ToString("F2");
            }
        }

        /// <summary>
        /// Sends all three gains together, taken from the track bars, not the text boxes.
        /// </summary>
        private void SetWhiteBalance()
        {
            // Reading the sliders is enough because a box's text reaches the scanner only after
            // its handler has copied it to the slider.
            var red = (double)redTrackBar.Value / 100.0;
            var green = (double)greenTrackBar.Value / 100.0;
            var blue = (double)blueTrackBar.Value / 100.0;
            sbScanner.SetWhiteBalance(red, green, blue);
        }

        /// <summary>
        /// Gain controls are usable only when the scanner reports colour; otherwise they keep their
        /// old values.
        /// </summary>
        private void UpdateWhiteBalance()
        {
            // IsColor is asked on every reload, so a change of scanner mode shows up the next time
            // the constructor, a handler or the Auto button reloads the controls.
            var enable = sbScanner.IsColor();

            redTrackBar.Enabled = enable;
            redTrackBarBox.Enabled = enable;
            greenTrackBar.Enabled = enable;
            greenTrackBarBox.Enabled = enable;
            blueTrackBar.Enabled = enable;
            blueTrackBarBox.Enabled = enable;
            buttonCalculateWB.Enabled = enable;

            if (enable)
            {
                double red;
                double green;
                double blue;
                sbScanner.GetWhiteBalance(out red, out green, out blue);
                // Set before the first write and cleared after the last. The slider Value writes
                // raise EditValueChanged, and without the flag each one would send the gains and
                // reload again. The box writes would not call the box handler anyway, since it
                // runs only on validation.
                ignoreEvents = true;

                // Multiplying by 100 and truncating can lose a hundredth, so a gain read back may
                // differ slightly from the one set.
                redTrackBar.Value = (int)(red * 100);
                redTrackBarBox.Text = red.ToString("F2");

                greenTrackBar.Value = (int)(green * 100);
                greenTrackBarBox.Text = green.ToString("F2");

                blueTrackBar.Value = (int)(blue * 100);
                blueTrackBarBox.Text = blue.ToString("F2");

                ignoreEvents = false;
            }
        }

        private void buttonCalculateWB_Click(object sender, EventArgs e)
        {
            if (sbScanner == null)
            {
                return;
            }

            // The refresh is queued with BeginInvoke so the controls are reloaded on the form's
            // thread after this handler returns.
            if (sbScanner.CalculateWhiteBalance())
            {
                // The reload runs only when CalculateWhiteBalance returns true. On false the
                // controls keep showing the earlier gains.
                Action action = delegate
                {
                    UpdateWhiteBalance();
                };

                this.BeginInvoke(action);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Set before Hide so that FormClosing, if the hidden form is closed later, keeps the
            // OK result.
            createClicked = true;
            // Re-sends the track bar values in case a typed value was not yet applied.
            SetWhiteBalance();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Hide();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Restores the gains read when the dialog opened.
            sbScanner.SetWhiteBalance(originalRed, originalGreen, originalBlue);
            // createClicked stays false here, so closing the form later sets the same Cancel
            // result again.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// Disposes the designer component container if there is one, then lets the base form
        /// release the rest.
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
        /// The designer setup gives all three sliders the range 100 to 398 and one shared
        /// EditValueChanged handler. All three boxes share one Validated handler. Both handlers
        /// tell their senders apart by reference, so a new control must also be added to their
        /// branches.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelGreen = new DevExpress.XtraEditors.LabelControl();
            this.labelRed = new DevExpress.XtraEditors.LabelControl();
            this.labelBlue = new DevExpress.XtraEditors.LabelControl();
            this.buttonCalculateWB = new DevExpress.XtraEditors.SimpleButton();
            this.redTrackBar = new DevExpress.XtraEditors.TrackBarControl();
            this.greenTrackBar = new DevExpress.XtraEditors.TrackBarControl();
            this.blueTrackBar = new DevExpress.XtraEditors.TrackBarControl();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.redTrackBarBox = new DevExpress.XtraEditors.TextEdit();
            this.greenTrackBarBox = new DevExpress.XtraEditors.TextEdit();
            this.blueTrackBarBox = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBarBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBarBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBarBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelGreen
            // 
            this.labelGreen.Location = new System.Drawing.Point(8, 63);
            this.labelGreen.Name = "labelGreen";
            this.labelGreen.Size = new System.Drawing.Size(29, 13);
            this.labelGreen.TabIndex = 7;
            this.labelGreen.Text = "Green";
            // 
            // labelRed
            // 
            this.labelRed.Location = new System.Drawing.Point(14, 18);
            this.labelRed.Name = "labelRed";
            this.labelRed.Size = new System.Drawing.Size(19, 13);
            this.labelRed.TabIndex = 2;
            this.labelRed.Text = "Red";
            // 
            // labelBlue
            // 
            this.labelBlue.Location = new System.Drawing.Point(13, 107);
            this.labelBlue.Name = "labelBlue";
            this.labelBlue.Size = new System.Drawing.Size(20, 13);
            this.labelBlue.TabIndex = 3;
            this.labelBlue.Text = "Blue";
            // 
            // buttonCalculateWB
            // 
            this.buttonCalculateWB.Location = new System.Drawing.Point(8, 151);
            this.buttonCalculateWB.Name = "buttonCalculateWB";
            this.buttonCalculateWB.Size = new System.Drawing.Size(65, 20);
            this.buttonCalculateWB.TabIndex = 5;
            this.buttonCalculateWB.Text = "Auto";
            this.buttonCalculateWB.Click += new System.EventHandler(this.buttonCalculateWB_Click);
            // 
            // redTrackBar
            // 
            this.redTrackBar.EditValue = null;
            this.redTrackBar.Location = new System.Drawing.Point(47, 10);
            this.redTrackBar.Name = "redTrackBar";
            this.redTrackBar.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.redTrackBar.Properties.EditValueChangedDelay = 100;
            this.redTrackBar.Properties.Maximum = 398;
            this.redTrackBar.Properties.Minimum = 100;
            this.redTrackBar.Properties.ShowValueToolTip = true;
            this.redTrackBar.Properties.TickFrequency = 20;
            this.redTrackBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.redTrackBar.Size = new System.Drawing.Size(114, 45);
            this.redTrackBar.TabIndex = 10;
            this.redTrackBar.Value = 100;
            this.redTrackBar.EditValueChanged += new System.EventHandler(this.TrackBar_EditValueChanged);
            // 
            // greenTrackBar
            // 
            this.greenTrackBar.EditValue = null;
            this.greenTrackBar.Location = new System.Drawing.Point(47, 55);
            this.greenTrackBar.Name = "greenTrackBar";
            this.greenTrackBar.Properties.EditValueChangedDelay = 100;
            this.greenTrackBar.Properties.Maximum = 398;
            this.greenTrackBar.Properties.Minimum = 100;
            this.greenTrackBar.Properties.ShowValueToolTip = true;
            this.greenTrackBar.Properties.TickFrequency = 20;
            this.greenTrackBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.greenTrackBar.Size = new System.Drawing.Size(114, 45);
            this.greenTrackBar.TabIndex = 11;
            this.greenTrackBar.Value = 100;
            this.greenTrackBar.EditValueChanged += new System.EventHandler(this.TrackBar_EditValueChanged);
            // 
            // blueTrackBar
            // 
            this.blueTrackBar.EditValue = null;
            this.blueTrackBar.Location = new System.Drawing.Point(47, 100);
            this.blueTrackBar.Name = "blueTrackBar";
            this.blueTrackBar.Properties.EditValueChangedDelay = 100;
            this.blueTrackBar.Properties.Maximum = 398;
            this.blueTrackBar.Properties.Minimum = 100;
            this.blueTrackBar.Properties.ShowValueToolTip = true;
            this.blueTrackBar.Properties.TickFrequency = 20;
            this.blueTrackBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.blueTrackBar.Size = new System.Drawing.Size(114, 45);
            this.blueTrackBar.TabIndex = 12;
            this.blueTrackBar.Value = 100;
            this.blueTrackBar.EditValueChanged += new System.EventHandler(this.TrackBar_EditValueChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(155, 151);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(60, 20);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(84, 151);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(60, 20);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // redTrackBarBox
            // 
            this.redTrackBarBox.EditValue = "1.00";
            this.redTrackBarBox.Location = new System.Drawing.Point(165, 14);
            this.redTrackBarBox.Name = "redTrackBarBox";
            this.redTrackBarBox.Properties.DisplayFormat.FormatString = "F2";
            this.redTrackBarBox.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.redTrackBarBox.Properties.ValidateOnEnterKey = true;
            this.redTrackBarBox.Size = new System.Drawing.Size(50, 20);
            this.redTrackBarBox.TabIndex = 13;
            this.redTrackBarBox.Validated += new System.EventHandler(this.TrackBarBox_EditValueChanged);
            // 
            // greenTrackBarBox
            // 
            this.greenTrackBarBox.EditValue = "1.00";
            this.greenTrackBarBox.Location = new System.Drawing.Point(165, 59);
            this.greenTrackBarBox.Name = "greenTrackBarBox";
            this.greenTrackBarBox.Properties.DisplayFormat.FormatString = "F2";
            this.greenTrackBarBox.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.greenTrackBarBox.Properties.ValidateOnEnterKey = true;
            this.greenTrackBarBox.Size = new System.Drawing.Size(50, 20);
            this.greenTrackBarBox.TabIndex = 13;
            this.greenTrackBarBox.Validated += new System.EventHandler(this.TrackBarBox_EditValueChanged);
            // 
            // blueTrackBarBox
            // 
            this.blueTrackBarBox.EditValue = "1.00";
            this.blueTrackBarBox.Location = new System.Drawing.Point(165, 104);
            this.blueTrackBarBox.Name = "blueTrackBarBox";
            this.blueTrackBarBox.Properties.DisplayFormat.FormatString = "F2";
            this.blueTrackBarBox.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.blueTrackBarBox.Properties.ValidateOnEnterKey = true;
            this.blueTrackBarBox.Size = new System.Drawing.Size(50, 20);
            this.blueTrackBarBox.TabIndex = 13;
            this.blueTrackBarBox.Validated += new System.EventHandler(this.TrackBarBox_EditValueChanged);
            // 
            // WhiteBalanceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 184);
            this.Controls.Add(this.redTrackBarBox);
            this.Controls.Add(this.greenTrackBarBox);
            this.Controls.Add(this.blueTrackBarBox);
            this.Controls.Add(this.blueTrackBar);
            this.Controls.Add(this.greenTrackBar);
            this.Controls.Add(this.redTrackBar);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.buttonCalculateWB);
            this.Controls.Add(this.labelGreen);
            this.Controls.Add(this.labelBlue);
            this.Controls.Add(this.labelRed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WhiteBalanceForm";
            this.ShowInTaskbar = false;
            this.Text = "White Balance";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WhiteBalanceForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.redTrackBarBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.greenTrackBarBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blueTrackBarBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
