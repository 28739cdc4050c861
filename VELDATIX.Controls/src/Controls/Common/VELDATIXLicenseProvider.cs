using System;
using System.ComponentModel;
using VELDATIX.Wizard.Common;

namespace VELDATIX.Controls.Common
{
    public class VELDATIXLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // Checks the key, the trial or the activation for the context's usage mode; it throws
            // when the control is refused, so only a checked request gets a licence.
            LicenseValidator.CheckLicence(context.UsageMode);
            return new VELDATIXLicence(LicenseValidator.LicenceKey);
        }
    }
}
