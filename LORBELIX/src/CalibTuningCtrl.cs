using System.Windows.Forms;

namespace LORBELIX
{
    /// <summary>
    /// Calibration tuning mode: shows the scan list; its actions (global scale, clearing tune data) are the ribbon's
    /// tuning group, which FS3DMainW shows while this mode is on.
    /// </summary>
    internal class CalibTuningCtrl : IProjectState
    {
        internal CalibTuningCtrl()
        {
            Controls.Add(new Label { Text = CommonUI.Properties.Resources.Ballbar_Tuning_Text, Dock = DockStyle.Fill });
        }
    }
}
