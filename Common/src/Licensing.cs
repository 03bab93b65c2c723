using Melraria;

namespace Common
{
    /// <summary>
    /// The licence state of the program. Init asks the licence library (with the licence block
    /// stored on a connected camera or trigger box, if any) and takes every feature flag from the
    /// licence it grants; without a granted licence every flag is false.
    /// </summary>
    public static partial class Licensing
    {
        public static bool AllowAdvance { get; private set; }
        public static bool AllowHDI { get; private set; }
        public static bool AllowMarkers { get; private set; }
        public static bool AllowRotary { get; private set; }
        public static bool AllowDeviation { get; private set; }
        public static bool AllowScanExport { get; private set; }
        public static bool IsLite { get; private set; }
        public static int NumAdvanceScanners { get; private set; }
        private static bool _Timed;

        public static bool IsTimed() { return _Timed; }

        /// <summary>
        /// Checks the licence and returns the licence library's result message
        /// (LicenseResultMessage.Success when granted).
        /// </summary>
        public static string Init(bool allowUI)
        {
            string result = UnifiedLicense.Check(DeviceLicenseBlock(), allowUI);
            bool granted = result == LicenseResultMessage.Success;
            NumAdvanceScanners = granted ? UnifiedLicense.GetFeature(UnifiedLicense.Feature.Advance) : 0;
            AllowAdvance = NumAdvanceScanners > 0;
            AllowHDI = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.HDI) > 0;
            AllowMarkers = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.Markers) > 0;
            AllowRotary = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.Rotary) > 0;
            AllowDeviation = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.Deviation) > 0;
            AllowScanExport = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.ScanExport) > 0;
            IsLite = granted && UnifiedLicense.GetFeature(UnifiedLicense.Feature.Lite) > 0;
            _Timed = granted && UnifiedLicense.isTimed;
            return result;
        }

        public static void Exit()
        {
            UnifiedLicense.Release();
        }

        // Licence block stored on the first licensed camera or trigger box, else null
        private static string DeviceLicenseBlock()
        {
            string block;
            uint camIndex;
            if (new LicenseCam_Basler().CheckCameraLicensed(out camIndex, out block))
                return block;
            if (new LicenseCam_PTGrey().CheckCameraLicensed(out camIndex, out block))
                return block;
            return TB2LicenseBlock();
        }

        // Command line "createLicenseKey <id>": activates this computer
        public static bool ActivateInstallationID(string installationID)
        {
            return RunInstallationIDActivationProcess(installationID);
        }

        public static bool RunInstallationIDActivationProcess(string activationCode)
        {
            return Activate(activationCode, UnifiedLicense.Target.Computer) != null;
        }

        public static bool ActivateDongle(string activationCode)
        {
            if (UnifiedLicense.GetNumDongles() <= 0)
                return false;
            return Activate(activationCode, UnifiedLicense.Target.Dongle) != null;
        }

        // The licence block from the licence library is written to the first camera that takes it
        public static bool ActivateCamera(string activationCode)
        {
            string block = Activate(activationCode, UnifiedLicense.Target.Device);
            if (block == null)
                return false;
            LicenseCam_Basler basler = new LicenseCam_Basler();
            LicenseCam_PTGrey ptGrey = new LicenseCam_PTGrey();
            bool written = (basler.CheckCameraConnected() && basler.LicenseCamera(block))
                        || (ptGrey.CheckCameraConnected() && ptGrey.LicenseCamera(block));
            return written && Init(false) == LicenseResultMessage.Success;
        }

        // Returns the licence block of an accepted activation, else null
        private static string Activate(string activationCode, UnifiedLicense.Target target)
        {
            if (string.IsNullOrEmpty(activationCode))
                return null;
            string block;
            string result = UnifiedLicense.Activate(activationCode, target, out block);
            if (result != LicenseResultMessage.Success)
            {
                using (new Report.Quiet())
                    Report.Error(result);
                return null;
            }
            return block ?? "";
        }
    }
}
