/*
 * Defines a System.ComponentModel.License subclass that carries no key and frees nothing on
 * Dispose, so an instance stands as a license object without any key data.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace VELDATIX
{
    namespace VirtualKeyboard.Common
    {
        // VELDATIXLicence
        public class VELDATIXLicence : System.ComponentModel.License
        {
            // Methods
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Dispose()
            {
            }


            // Properties
            public override string LicenseKey
            {
                // NoInlining keeps this getter a separate call rather than merged into callers.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Every instance reports a null key, so callers must handle null rather than a
                    // string.
                    return null;
                }
            }


            // Constructors
            [MethodImpl(MethodImplOptions.NoInlining)]
            public VELDATIXLicence()
            {
            }
        }

        
    }
}
