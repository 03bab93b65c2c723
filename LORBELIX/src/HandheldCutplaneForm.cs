/*
 * Lets the user shift a handheld cut plane along its normal by an offset. The spin editor is bound
 * to a saved setting, and each edit previews the plane at the given distance plus the offset.
 * Apply runs the apply step as a job and raises the cutplane-set event. Closing while applied is
 * false resets the preview.
 */
using System;
using System.Windows.Forms;
using Common;
using Common.Resources;

namespace LORBELIX
{
    public partial class HandheldCutplaneForm : CommonUI.IconnedForm
    {
        /// <summary>
        /// Set true inside the apply job and false by Cancel, then read on closing to choose
        /// whether the preview is reset.
        /// </summary>
        public bool applied = false;

        public HandheldCutplaneForm(float[] normal, float distance)
        {
            InitializeComponent();
            cutplaneNormal = normal;
            cutplaneDist = distance;

            // Writes each edit back into the setting as soon as the value changes, not only on
            // validation.
            spinEditOffset.DataBindings.Add(new Binding(
                "EditValue", Properties.Settings.Default,
                "_Handheld_Cutplane_Offset",
                true, DataSourceUpdateMode.OnPropertyChanged));

            spinEditOffset.EditValue = Properties.Settings.Default._Handheld_Cutplane_Offset;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Read once here, so the job uses the offset shown when Apply was clicked.
            float distOffset = (float)spinEditOffset.Value;
            GenericJob job = new GenericJob(delegate()
            {
                Registrator.REG_ApplyCutPlaneHH();
                applied = true;
                EngineHandler.CallHandScanCutplaneSetEvent(cutplaneNormal, cutplaneDist + distOffset);
            });
            Engine.processingProgress.perform(job, Messages.UI_Cutplane, Messages.UI_Cutplane_Apply);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            applied = false;
            this.Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!applied)
            {
                //Reset the preview unless the cut plane was applied.
                Registrator.REG_ResetCutPlaneHH();
            }
        }

        private void spinEditOffset_EditValueChanged(object sender, EventArgs e)
        {
            string selectedVolumeId = Common.Properties.Settings.Default._HandheldPreviewGroupID;
            float offset = (float)spinEditOffset.Value;

            // The offset is relative to the original distance rather than cumulative. For example,
            // distance 10 and offset -2 put the plane at 8.
            float planeDistanceOffset = cutplaneDist + offset;

            // Moves the preview for the volume whose id is kept in the handheld preview group
            // setting.
            Registrator.REG_CutPlaneSetDistance(selectedVolumeId, planeDistanceOffset);
        }

        float[] cutplaneNormal;
        float cutplaneDist;
    }
}
