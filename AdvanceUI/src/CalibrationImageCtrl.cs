/*
 * Extends the multi-image list for calibration images with import, delete and reset-calibration
 * buttons, and turns on extended multi-selection. It exposes the buttons' clicks as its own events
 * and provides SelectAll, which selects the whole list with the inherited ignoreEvents flag
 * raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace AdvanceUI
{
    public partial class CalibrationImageCtrl : CommonUI.MultiImageCtrl
    {
        /// <summary>
        /// Subscribers are attached directly to the button's Click, so the sender they receive is
        /// the button; a subscription made while the button is null is dropped.
        /// </summary>
        public event EventHandler ImportClicked
        {
            add { if (buttonImport != null) buttonImport.Click += value; }
            remove { if (buttonImport != null) buttonImport.Click -= value; }
        }

        public event EventHandler DeleteClicked
        {
            add { if (buttonDelete != null) buttonDelete.Click += value; }
            remove { if (buttonDelete != null) buttonDelete.Click -= value; }
        }

        public event EventHandler ResetCalibrationClicked
        {
            add { if (buttonResetCalibration != null) buttonResetCalibration.Click += value; }
            remove { if (buttonResetCalibration != null) buttonResetCalibration.Click -= value; }
        }

        public CalibrationImageCtrl()
        {
            InitializeComponent();
            CommonUI.UIUtility.SetSuperTip(buttonImport, Properties.Resources.CalibrationImageImport, Properties.Resources.CalibrationImageImport_Instruction);
            buttonDelete.Image = AdvanceUI.Properties.Resources._16x16_delete;
            buttonResetCalibration.Image = AdvanceUI.Properties.Resources._16x16_reset_calibration;
            imageListControl.SelectionMode = SelectionMode.MultiExtended;
        }

        /// <summary>
        /// ignoreEvents keeps the base class's selection handlers quiet during the bulk select and
        /// is cleared in finally even if SelectAll throws.
        /// </summary>
        public void SelectAll()
        {
            ignoreEvents = true;
            try
            {
                this.imageListControl.SelectAll();
            }
            finally
            {
                ignoreEvents = false;
            }
        }

    }
}
