using System;
using System.ComponentModel;
using VELDATIX.Controls.Common;
using Xunit;

namespace VELDATIX.Tests
{
    public class LicenceTests
    {
        private sealed class DesignTimeContext : LicenseContext
        {
            public override LicenseUsageMode UsageMode
            {
                get { return LicenseUsageMode.Designtime; }
            }
        }

        [Fact]
        public void DesignTimeUseWithoutKeyOrTrialIsRefused()
        {
            VELDATIXLicenseProvider provider = new VELDATIXLicenseProvider();

            Exception refused = Assert.Throws<Exception>(
                () => provider.GetLicense(new DesignTimeContext(), typeof(object), null, true));

            Assert.Contains("LICENSED", refused.Message);
            Assert.False(LicenseValidator.IsLicenced);
        }

        [Fact]
        public void KeyThatDoesNotVerifyIsNotActivated()
        {
            Assert.False(LicenseValidator.ActivateLicence("bm90IGEga2V5"));
            Assert.False(LicenseValidator.ActivateLicence(null));
            Assert.False(LicenseValidator.IsLicenced);
        }
    }
}
