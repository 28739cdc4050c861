namespace VELDATIX.Shared.ColorSchemes
{
    /// <summary>
    /// The colour schemes the controls can choose.
    /// </summary>
    public enum Scheme
    {
        Default,
        SystemSettings,
        Rosa2000
    }

    /// <summary>
    /// Holds the process-wide colour scheme; the controls set it from their static constructors.
    /// </summary>
    public static class ColorScheme
    {
        /// <summary>
        /// Gets/Sets the current colour scheme.
        /// </summary>
        public static Scheme Scheme { get; set; }
    }
}
