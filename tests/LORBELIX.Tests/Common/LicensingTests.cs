/*
 * Checks that licence initialisation does not succeed, that every activation call is refused, and
 * that no feature or scanner count is granted afterwards.
 */
using Common;
using Xunit;

namespace LORBELIX.Tests.Common
{
    public class LicensingTests
    {
        [Fact]
        public void InitRefusesAndGrantsNoFeature()
        {
            Melraria.UnifiedLicense.Init(Melraria.UnifiedLicense.Software.CynetecLightplane);
            Assert.NotEqual(Melraria.LicenseResultMessage.Success, Licensing.Init(false));
            Assert.False(Licensing.ActivateCamera("0001ABCD"));
            Assert.False(Licensing.ActivateInstallationID("1234-5678"));
            Assert.False(Licensing.ActivateDongle("1234-5678"));
            Assert.False(Licensing.ActivateTB2("1234-5678"));
            // Init is tried again after the refused activations, with true this time, and still
            // does not succeed.
            Assert.NotEqual(Melraria.LicenseResultMessage.Success, Licensing.Init(true));
            Assert.False(Licensing.AllowAdvance || Licensing.AllowHDI || Licensing.AllowMarkers || Licensing.AllowRotary
                || Licensing.AllowDeviation || Licensing.AllowScanExport || Licensing.IsLite || Licensing.IsTimed());
            Assert.Equal(0, Licensing.NumAdvanceScanners);
        }
    }
}
