// Stand-in for the Melraria licence library (UnifiedLicense). It has no licence server, no
// dongle and no licence cache behind it: every check and every activation is refused, whatever
// key, licence block, setting or date it is given, and no feature is ever granted.
using System;

namespace Melraria
{
    // Result messages of a licence check; a check grants only on Success
    public static class LicenseResultMessage
    {
        public const string Success = "Success";
        public const string NoLicense = "No valid licence found";
        public const string InvalidActivationCode = "The activation code was not accepted";
        public const string ExceedConcurrentUseLimit = "The concurrent use limit of this licence is exceeded";
        public const string ErrorConnectingServer = "Could not connect to the licence server";
    }

    public static class UnifiedLicense
    {
        public enum Software { CynetecLightplane }
        // Where an activated licence goes: the library's cache, a dongle, or a block handed back for a device
        public enum Target { Computer, Dongle, Device }
        public enum Feature { Lite, Advance, HDI, Markers, Rotary, Deviation, ScanExport }

        static Software software;
        public static string key { get; private set; } = "";
        public static string name { get; private set; } = "";
        public static DateTime expiryDate { get; private set; } = DateTime.MinValue;
        public static bool isTimed { get { return false; } }

        public static void Init(Software s) { software = s; key = ""; name = ""; }

        // Checks the installed licence, or the licence block read from a device; always refused
        public static string Check(string deviceLicenseBlock, bool allowUI)
        {
            return LicenseResultMessage.NoLicense;
        }

        // Activates a code for the target; always refused, so no licence block is handed back
        public static string Activate(string activationCode, Target target, out string licenseBlock)
        {
            licenseBlock = null;
            return LicenseResultMessage.InvalidActivationCode;
        }

        // Value of a feature in the granted licence (a count, or 1 for on); nothing is granted
        public static int GetFeature(Feature feature) { return 0; }

        public static int GetNumDongles() { return 0; }

        // Gives back a concurrent-use seat; there is none to give back
        public static void Release() { }
    }
}
