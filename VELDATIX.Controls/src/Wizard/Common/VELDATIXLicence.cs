/*
 * Licence object returned by the provider: it keeps the key it was built with, returns it
 * unchanged from LicenseKey, and releases nothing on Dispose.
 */
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.ComponentModel;

namespace VELDATIX.Wizard.Common
{
    public class VELDATIXLicence : License
    {
        private string key;
        internal VELDATIXLicence(string key)
        {
            this.key = key;
        }

        public override void Dispose()
        {
        }

        public override string LicenseKey
        {
            get 
            {
                return key;
            }
        }
    }
}
