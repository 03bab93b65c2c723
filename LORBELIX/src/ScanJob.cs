/*
 * Runs one capture into a scan group. HDR scanner state is saved and later restored, the pre- and
 * post-scan hooks are called, and any rotary angles are read first. Configured Lua functions are
 * called before and after each scanner's capture. The job succeeds only when the scan returns
 * exactly 0.
 */
using LuaInterface;
using PluggableScannerBase;
using Common;

namespace LORBELIX
{
    internal class ScanJob : JobBase
    {
        ScanGroup scanGroup;
        bool useExternalTrigger = false;
        bool useHDR = false;
        Scan.GenerateType generateType;

        internal ScanJob(ScanGroup grp)
        {
            scanGroup = grp;
        }

        internal ScanJob(ScanGroup grp, bool hdr, Scan.GenerateType type)
        {
            scanGroup = grp;
            useHDR = hdr;
            generateType = type;
        }

        internal ScanJob(ScanGroup grp, bool hdr, Scan.GenerateType type, bool externalTrigger)
        {
            scanGroup = grp;
            useHDR = hdr;
            generateType = type;
            useExternalTrigger = externalTrigger;
        }

        /// <summary>
        /// Reads up to four motor angles, calling motors by number starting at 1. It fails if the
        /// rotary is uncalibrated or a read fails. Entries with no motor stay 0.
        /// </summary>
        public static bool GetAngles(out double[] angles)
        {
            int nMotors;
            angles = new double[4];

            if (!PluggableScannerBase.ScannerManager.IsRotaryCalibrated())
            {
                return false;
            }

            if (!Common.PluginManagerRotary.GetNumMotors(out nMotors))
            {
                return false;
            }

            for (int i = 0; i < nMotors && i < 4; i++)
            {
                if (!Common.PluginManagerRotary.GetCurrAngle((i + 1), out angles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool process()
        {
            if (scanGroup == null)
                return false;

            ui.setText(Common.Resources.Messages.ScanEnteringCapture);

            // State is saved only for HDR, so that the HDR capture's settings changes can be
            // undone by RestoreState afterwards.
            if (useHDR)
            {
                ScannerManager.SaveState();
            }

            if (!ScannerManager.PreScan())
            {
                return Report.Error(Common.Resources.Errors.PreScanFail);
            }

            ui.setText(Common.Resources.Messages.UI_Scanning);

            LuaInterface.LuaFunction preFunc = ScriptManager.GetFunction(Properties.Settings.Default.Scripting_Function_PreScan);
            LuaInterface.LuaFunction postFunc = ScriptManager.GetFunction(Properties.Settings.Default.Scripting_Function_PostScan);

            double[] angles;

            // Angles are zero when no rotary mode is enabled. The return value of GetAngles is not
            // checked, so any entries it did not reach stay at 0.
            if (Properties.Settings.Default.Scanning_Rotary_Enabled || Properties.Settings.Default.Scanning_Rotary_ManualRotaryAlignment_Enabled)
            {
                GetAngles(out angles);
            }
            else
            {
                angles = new double[4];
            }
           
            // The Lua callbacks receive the scanner name and do nothing when the configured script
            // function does not exist.
            int n = ScannerManager.Scan(scanGroup, angles, useHDR, generateType,
                                     (string scannerName) => { if (preFunc != null) { preFunc.Call(scannerName); } },
                                     (string scannerName) => { if (postFunc != null) { postFunc.Call(scannerName); } },
                                     useExternalTrigger);

            // A negative result is reported, but state restore and PostScan still run before the
            // job returns.
            if (n < 0)
                Report.Error(Common.Resources.Errors.ScanFailed);

            if (useHDR)
            {
                ScannerManager.RestoreState();
            }

            if (!ScannerManager.PostScan())
            {
                return Report.Error(Common.Resources.Errors.PostScanFail);
            }

            // Any non-zero count, negative or positive, makes the job fail.
            return n == 0;
        }
    }

}
