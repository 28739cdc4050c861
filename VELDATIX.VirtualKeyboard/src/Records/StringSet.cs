/*
 * Bundles four independent string fields, named for letter cases, into one struct that is copied
 * by value.
 */
namespace Records
{
    internal struct StringSet
    {
        public string UpperCase;
        public string LowerCase;
        public string AlterCase;
        public string CapitalCase;
    }
}
