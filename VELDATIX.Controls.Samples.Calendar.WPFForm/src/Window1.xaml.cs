using System.Windows;
using System.Windows.Controls;

namespace VELDATIX.Controls.Samples.Calendar.WPFForm
{
	/// <summary>
	/// Interaction logic for Window1.xaml
	/// </summary>
	public partial class Window1 : Window
	{
		#region Public Methods

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public Window1()
		{
			// Builds the picker controls declared in Window1.xaml; the named fields stay null
			// until this runs.
			InitializeComponent();
		}
		#endregion	// Constructor

		#endregion	// Public Methods
	}
}
