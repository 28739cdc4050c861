using System.Windows;

namespace VELDATIX.Controls.Samples.Calendar.WPFForm
{
    public partial class App : Application
    {
    }
}
