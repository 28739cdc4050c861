/*
 * Exception subclass adding no state; each constructor forwards to the matching base Exception
 * constructor.
 */
using System;

namespace VELDATIX.VirtualKeyboard.Common
{
    public class VeldatixLicenseException : Exception
    {
        public VeldatixLicenseException()
            : base()
        {
        }

        public VeldatixLicenseException(String message)
            : base(message)
        {
        }
    }
}
