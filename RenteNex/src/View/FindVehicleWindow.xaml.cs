using System.Windows;
using System.Windows.Controls;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for FindVehicleWindow.xaml
    /// </summary>
    public partial class FindVehicleWindow : Window {
        /// <summary>
        /// Relies on the application-wide Language default set at startup.
        /// </summary>
        public FindVehicleWindow() {
            InitializeComponent();
        }
    }
}
