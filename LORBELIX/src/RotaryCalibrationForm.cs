/*
 * Asks the user to choose a rotary calibration method. Picking an option shows its instruction
 * text and enables Continue. Continue stores the chosen index in calibMethod and closes the form,
 * while Cancel stores -1. Geometry is preselected when the form is built.
 */
using System;
using System.Windows.Forms;
using Common;
using Common.Resources;

namespace LORBELIX
{
    public partial class RotaryCalibrationForm : CommonUI.IconnedForm
    {
        public RotaryCalibrationForm()
        {
            InitializeComponent();
            // Index 0 is Geometry, the first of the two radio items.
            radioGroupCalibrationMethod.SelectedIndex = (int)CalibrationType.Geometry;
        }

        /// <summary>
        /// -1 means no method was chosen. The field keeps -1 unless Continue is clicked, and Cancel
        /// sets it back.
        /// </summary>
        public int calibMethod = -1;

        private void radioGroupCalibrationMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While this is true, the spin-edit handlers return early instead of calling
            // UpdateValues.
            ignoreEvent = true;

            switch ((CalibrationType)radioGroupCalibrationMethod.SelectedIndex)
            {
                case CalibrationType.Geometry:
                    labelSimpleInstruction.Text = Messages.RotaryCalibrationBeginWithGeometry;
                    buttonContinue.Enabled = true;
                    break;
                case CalibrationType.CalibBoard:
                    labelSimpleInstruction.Text = Messages.RotaryCalibrationBeginWithBoard;
                    buttonContinue.Enabled = true;
                    break;
                // Any other index, such as -1 with nothing selected, disables Continue, so
                // calibMethod never gets a value outside the enum.
                default:
                    buttonContinue.Enabled = false;
                    break;
            }

            ignoreEvent = false;
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            // Stores the raw index, which equals the CalibrationType value because the enum
            // follows the item order.
            calibMethod = radioGroupCalibrationMethod.SelectedIndex;
            UpdateValues();

            this.Close();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            calibMethod = -1;
            this.Close();
        }

        private void UpdateValues()
        {
        }

        private void spinEditDegree_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvent)
            {
                return;
            }
            UpdateValues();
        }

        private void spinEditImages_EditValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvent)
            {
                return;
            }
            UpdateValues();
        }

        private bool ignoreEvent = false;

        /// <summary>
        /// The order must match the radio items, because selected indexes are cast straight to this
        /// enum.
        /// </summary>
        private enum CalibrationType
        {
            Geometry,
            CalibBoard
        };
    }
}
