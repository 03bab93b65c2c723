using System;
using System.Drawing;
using System.Windows.Forms;
using AdvanceEngine;
using CommonUI;
using DevExpress.XtraEditors;

namespace AdvanceUI
{
    /// <summary>
    /// Picks the camera for one of the scanner's slots: a make (remembered in Cameras_General_Type), then one of the
    /// cameras of that make found on this machine. Cameras in use by a scanner are left out unless
    /// Calibrating_AllowSameCamera allows a camera to be used more than once.
    /// </summary>
    public class CameraSelect : IconnedForm
    {
        static readonly string[] Makes = { "PTGrey", "Spinnaker", "Basler", "DShow", "Canon", "Nikon" };

        private readonly ComboBoxEdit comboType = new ComboBoxEdit();
        private readonly ListBox listCameras = new ListBox();
        private readonly SimpleButton buttonOK = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
        private readonly SimpleButton buttonCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };

        /// <summary>The chosen camera's ID, or null when none is chosen.</summary>
        public string cameraID { get; private set; }

        public CameraSelect()
        {
            Text = "Select camera";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 250);
            comboType.SetBounds(8, 8, 314, 20);
            comboType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboType.Properties.Items.AddRange(Makes);
            listCameras.SetBounds(8, 36, 314, 170);
            listCameras.FormattingEnabled = true;
            listCameras.Format += (o, e) => e.Value = ((CameraInformation)e.ListItem).description;
            buttonOK.SetBounds(162, 216, 75, 26);
            buttonCancel.SetBounds(247, 216, 75, 26);
            Controls.AddRange(new Control[] { comboType, listCameras, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            comboType.SelectedIndexChanged += (o, e) => UpdateCameraList();
            listCameras.SelectedIndexChanged += (o, e) => cameraID = (listCameras.SelectedItem as CameraInformation)?.id;
            listCameras.DoubleClick += (o, e) => { if (cameraID != null) DialogResult = DialogResult.OK; };

            int type = Array.IndexOf(Makes, Properties.Settings.Default.Cameras_General_Type);
            comboType.SelectedIndex = type < 0 ? 0 : type;
        }

        private void UpdateCameraList()
        {
            string type = comboType.SelectedItem as string;
            Properties.Settings.Default.Cameras_General_Type = type;
            listCameras.Items.Clear();
            cameraID = null;
            foreach (CameraInformation info in AdvancePlugin.GetCameraList(type))
                if (Properties.Settings.Default.Calibrating_AllowSameCamera || !CameraFactory.IsCameraBusy(info.id))
                    listCameras.Items.Add(info);
            if (listCameras.Items.Count > 0)
                listCameras.SelectedIndex = 0;
        }
    }
}
