using System.Windows;

namespace VELDATIX.VirtualKeyboard.Samples.VS2010.CS
{
    public partial class App : Application
    {
    }
}
