/*
 * Checks that the licence provider refuses design-time use when there is no key or trial, and that
 * activation rejects a key that doesn't verify. Both tests end by asserting that the static
 * LicenseValidator.IsLicenced is still false.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using VELDATIX.Controls.Common;
using Xunit;

namespace VELDATIX.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Reports design-time usage, the mode the first test's refusal is checked under.
        /// </summary>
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

            // Assert.Throws needs the exact type Exception, so a derived type such as
            // LicenseException would fail the test. The last argument, allowExceptions, asks the
            // provider to throw rather than return null.
            Exception refused = Assert.Throws<Exception>(
                () => provider.GetLicense(new DesignTimeContext(), typeof(object), null, true));

            Assert.Contains("LICENSED", refused.Message);
            Assert.False(LicenseValidator.IsLicenced);
        }

        /// <summary>
        /// Calls the internal ActivateLicence as ActivationWindow does. Reflection, because Mono
        /// fails on the friend-assembly check of an assembly whose ThemeInfo needs WPF.
        /// </summary>
        private static bool ActivateLicence(string key)
        {
            // GetMethod returns null if the name or binding flags stop matching.
            MethodInfo activate = typeof(LicenseValidator).GetMethod("ActivateLicence", BindingFlags.Static | BindingFlags.NonPublic);
            return (bool)activate.Invoke(null, new object[] { key });
        }

        [Fact]
        public void KeyThatDoesNotVerifyIsNotActivated()
        {
            // Both keys must come back false; an exception thrown inside would arrive as
            // TargetInvocationException and fail the test.
            Assert.False(ActivateLicence("bm90IGEga2V5"));
            Assert.False(ActivateLicence(null));
            Assert.False(LicenseValidator.IsLicenced);
        }
    }
}
