using System;
using System.ComponentModel;
using VELDATIX.Wizard.Common;

namespace VELDATIX.Controls.Common
{
    public class VELDATIXLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // Every request gets a new licence with LicenseValidator's key; no argument is read.
            return new VELDATIXLicence(LicenseValidator.LicenceKey);
        }
    }
}
