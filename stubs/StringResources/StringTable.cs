// Stand-in for the controls' hidden string table, compiled into VELDATIX.Controls. It decodes
// nothing: each id is answered with a name made from the id itself, so ViewState registers its
// properties and LicenseRegistry runs and finds no key, signature or registry entry.
using System;
using System.Globalization;

namespace StringResources
{
    internal static class StringTable
    {
        /// <summary>
        /// Returns the name of the string <paramref name="id"/>: the id as text.
        /// </summary>
        internal static String GetString(Int32 id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
