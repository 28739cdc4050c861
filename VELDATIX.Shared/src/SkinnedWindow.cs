using System.Windows;

namespace VELDATIX.Shared
{
    /// <summary>
    /// The window base of the VELDATIX samples and dialogs; it takes its look from the current
    /// theme and adds nothing to <see cref="Window"/>.
    /// </summary>
    public class SkinnedWindow : Window
    {
    }
}
