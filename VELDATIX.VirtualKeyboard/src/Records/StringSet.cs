using System.Dynamic;

namespace Records
{
    /// <summary>
    /// Being a struct, assignments copy all four fields, and an unset StringSet holds four null
    /// strings.
    /// </summary>
    internal struct StringSet
    {
        public string FirstText;
        public string SecondText;
        public string ThirdText;
        public string FourthText;
    }
}
