// Stand-in for Visual Studio's designer attribute (assembly Microsoft.Windows.Design), which no
// registry serves. It only carries the flag; no designer reads it here.
using System;

namespace Microsoft.Windows.Design
{
    /// <summary>
    /// Tells the designer whether a type is offered in the toolbox.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute with its <paramref name="browsable"/> flag.
        /// </summary>
        public ToolboxBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        /// <summary>
        /// Gets whether the type is shown in the toolbox.
        /// </summary>
        public bool Browsable { get; private set; }
    }
}
