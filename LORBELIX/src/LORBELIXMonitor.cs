using System.Windows.Forms;
using Common;

namespace LORBELIX
{
    /// <summary>
    /// The program's answers to Common's ApplicationMonitor (Utility.AppMonitor, read by UI.Exists, the progress
    /// dialog, live video and projector dimming): the UI exists while the main window does, and the program is busy
    /// while a job runs, but for live scan's wait for the object to hold still, which fires no trigger and captures
    /// nothing: that wait ends only on the live video's frames.
    /// </summary>
    internal class LORBELIXMonitor : ApplicationMonitor
    {
        public override bool UIExists()
        {
            Form form = CommonUI.UIUtility.AppForm;
            return form != null && !form.IsDisposed;
        }

        public override bool IsBusy()
        {
            return JobBase.currentRunningJob != null && !LiveScanManager.IsMotionTimerRunning;
        }
    }
}
