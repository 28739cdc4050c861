/*
 * Declares a two-member enumeration: More and Fewer.
 */
namespace VELDATIX.Controls
{
    public enum ShowMode
    {
        /// <summary>
        /// Value zero, so an uninitialized ShowMode is More.
        /// </summary>
        More,
        Fewer
    }
}
