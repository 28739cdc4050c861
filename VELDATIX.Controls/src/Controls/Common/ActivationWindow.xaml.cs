/*
 * Modal window that takes a product key and passes it to LicenseValidator.ActivateLicence. It
 * closes only once activation succeeds or the user cancels.
 */
using System.Windows;
using VELDATIX.Controls.Common;
using Microsoft.Windows.Design;
using System.Windows.Threading;

namespace VELDATIX.Controls.Common
{
	/// <summary>
	/// Interaction logic for ActivationWindow.xaml
	/// </summary>
	[ToolboxBrowsable(false)]
	public partial class ActivationWindow : Window
	{
		internal ActivationWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ShowDialog blocks the caller until the window closes.
		/// </summary>
		internal void ShowMessage(string license)
		{
			messageText.Text = license;
			ShowDialog();
		}

		private void btnActivate_Click(object sender, RoutedEventArgs e)
		{
			// On failure the window stays open, so another key can be typed.
			if (!LicenseValidator.ActivateLicence(licenseKeyTextBox.Text))
			{
                MessageBox.Show("The Specified Product Key is Invalid");
			}
			else
			{
				Close();
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void System_ContactUs_Click(object sender, RoutedEventArgs e)
		{
			// Only reveals the details panel and leaves the window open.
			detailsPanel.Visibility = Visibility.Visible;
		}
	}
}
