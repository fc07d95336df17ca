using System.Windows;
using System.Windows.Controls;
using WPFLib.Utils;
using RenteNex.ViewModel;

namespace RenteNex.View
{
    /// <summary>
    /// Logika interakcji się dla LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        /// <summary>
        /// Loads the XAML only. No logic lives in this code-behind.
        /// </summary>
        public LicenseWindow()
        {
            InitializeComponent();
        }
    }
}
