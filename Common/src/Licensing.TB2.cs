/*
 * Adds trigger-box checks to Licensing: reading the licence block a connected TB2 reports, and
 * activating a code onto that device.
 */
using Melraria;

namespace Common
{
    // Trigger-box (TB2) part of Licensing, through LicenseTB2 and SBSDKNet
    public static partial class Licensing
    {
        /// <summary>
        /// Returns the block only when CheckTB2Licensed succeeds and null otherwise; the device
        /// index is discarded.
        /// </summary>
        private static string TB2LicenseBlock()
        {
            string block;
            int devIndex;
            return new LicenseTB2().CheckTB2Licensed(out devIndex, out block) ? block : null;
        }

        public static bool ActivateTB2(string activationCode)
        {
            string block = Activate(activationCode, UnifiedLicense.Target.Device);
            if (block == null)
                return false;
            LicenseTB2 tb2 = new LicenseTB2();
            // Each step runs only if the one before it succeeded: the device must be connected,
            // must accept the block, and Init(false) must then report Success.
            return tb2.CheckDeviceConnected() && tb2.LicenseTriggerBox(block) && Init(false) == LicenseResultMessage.Success;
        }
    }
}
