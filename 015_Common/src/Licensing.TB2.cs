using Melraria;

namespace Common
{
    // Trigger-box (TB2) part of Licensing, through LicenseTB2 and SBSDKNet
    public static partial class Licensing
    {
        static partial void TB2LicenseBlock(ref string block)
        {
            int devIndex;
            string tb2Block;
            if (new LicenseTB2().CheckTB2Licensed(out devIndex, out tb2Block))
                block = tb2Block;
        }

        public static bool ActivateTB2(string activationCode)
        {
            string block = Activate(activationCode, UnifiedLicense.Target.Device);
            if (block == null)
                return false;
            LicenseTB2 tb2 = new LicenseTB2();
            return tb2.CheckDeviceConnected() && tb2.LicenseTriggerBox(block) && Init(false) == LicenseResultMessage.Success;
        }
    }
}
