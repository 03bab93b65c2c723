/*
 * Settings form for the aperture and shutter speed of one WIA camera on a scanner. When it becomes
 * visible, updateUI fills both combos from the camera's usable-value lookups and records the
 * current values. Any combo change is sent to the camera at once. Cancel puts the recorded values
 * back, while Apply only closes. The ignoreEvents counter keeps programmatic selection changes
 * from being sent back to the camera. The form also tracks exposure changes the scanner reports
 * for this camera.
 */
using System;
using System.Windows.Forms;
using AdvanceEngine;
using Common;
using Common.Resources;
using CommonUI;

namespace AdvanceUI
{
    public partial class WIASettings : IconnedForm
    {
        private readonly AdvanceScanner scanner;
        private readonly CameraWIA camera;
        /// <summary>
        /// A counter rather than a flag, so nested suppressions stack and each one undoes only its
        /// own increment.
        /// </summary>
        private int ignoreEvents;
        /// <summary>
        /// Value read at the last updateUI; Cancel writes it back to the camera.
        /// </summary>
        private string m_OldAperture;
        /// <summary>
        /// Value Cancel restores; taken in updateUI and renewed by exposure changes that did not
        /// come from this form.
        /// </summary>
        private string m_OldShutterSpeed;

        internal WIASettings(AdvanceScanner _scanner, CameraWIA _camera)
        {
            InitializeComponent();

            camera = _camera;
            scanner = _scanner;

            VisibleChanged += (o, e) =>
            {
                if (Visible)
                    updateUI();
            };

            // The scanner outlives the form, so its event is unhooked on dispose to stop it from
            // calling a disposed form.
            Disposed += WIASettings_Disposed;
            scanner.CameraExposureChanged += scanner_CameraExposureChanged;
        }

        private void WIASettings_Disposed(object sender, EventArgs e)
        {
            scanner.CameraExposureChanged -= scanner_CameraExposureChanged;
        }

        private void scanner_CameraExposureChanged(string camID)
        {
            if (camera.cameraID != camID)
                return;

            string shutterSpeed = camera.GetShutterSpeed();
            // A nonzero count here means the change came from this form's own combo, so the value
            // from before the user's edit is kept for Cancel.
            if (ignoreEvents == 0)
                m_OldShutterSpeed = shutterSpeed;
            findAndSetSelectedIndex(comboBoxShutterSpeed, shutterSpeed);
        }

        internal void updateUI()
        {
            if (camera is null)
                return;

            // Held for the whole refill, because clearing items and setting indices would
            // otherwise raise SelectedIndexChanged and push values back to the camera.
            ignoreEvents++;
            try
            {
                Text = camera.alias;

                m_OldAperture = camera.GetAperture();
                comboBoxAperture.Properties.Items.Clear();

                var apertureLookup = camera.m_UsableApertureLookup;
                if (apertureLookup.Count > 0)
                {
                    comboBoxAperture.Properties.Items.AddRange(apertureLookup.Keys);
                    findAndSetSelectedIndex(comboBoxAperture, m_OldAperture);
                }
                else
                {
                    comboBoxAperture.Properties.Items.Add(Messages.UI_Auto);
                    comboBoxAperture.SelectedIndex = 0;
                }

                m_OldShutterSpeed = camera.GetShutterSpeed();
                comboBoxShutterSpeed.Properties.Items.Clear();

                var shutterSpeedLookup = camera.m_UsableShutterSpeedLookup;
                if (shutterSpeedLookup.Count > 0)
                {
                    comboBoxShutterSpeed.Properties.Items.AddRange(shutterSpeedLookup.Keys);
                    findAndSetSelectedIndex(comboBoxShutterSpeed, m_OldShutterSpeed);
                }
                else
                {
                    comboBoxShutterSpeed.Properties.Items.Add(Messages.UI_Auto);
                    comboBoxShutterSpeed.SelectedIndex = 0;
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even when the refill throws and the error is swallowed, which keeps the
                // counter balanced.
                ignoreEvents--;
            }
        }

        private void comboBoxAperture_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;
            if (camera is null) return;
            string value = (string)comboBoxAperture.Properties.Items[comboBoxAperture.SelectedIndex];
            camera.SetAperture(value);
        }

        private void comboBoxShutterSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents > 0) return;
            if (camera is null) return;
            string value = (string)comboBoxShutterSpeed.Properties.Items[comboBoxShutterSpeed.SelectedIndex];
            camera.SetShutterSpeed(value);
            // The scanner notification comes back into scanner_CameraExposureChanged. Raising the
            // count keeps m_OldShutterSpeed at its earlier value and stops the index reselection
            // from applying the speed a second time.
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
        /// Exact string match, and the first match wins; if nothing matches, the current selection
        /// is left as it is.
        /// </summary>
        private static void findAndSetSelectedIndex(DevExpress.XtraEditors.ComboBoxEdit comboBox, string value)
        {
            for (int i = 0; i < comboBox.Properties.Items.Count; i++)
            {
                if (value == (string)comboBox.Properties.Items[i])
                {
                    comboBox.SelectedIndex = i;
                    break;
                }
            }
        }

        private void WIASettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the form, so the same instance and its scanner subscription
            // can be shown again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void simpleButtonApply_Click(object sender, EventArgs e)
        {
            // Nothing is written here, because each selection has already been applied to the
            // camera as it changed.
            Close();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // Applies the values recorded at the last refill or external exposure change. The
            // combos then get reselected on the next show.
            if (camera != null)
            {
                camera.SetAperture(m_OldAperture);
                camera.SetShutterSpeed(m_OldShutterSpeed);
            }
            Close();
        }
    }
}
