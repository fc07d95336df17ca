using System.Windows;
using System.Windows.Controls;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for WarehouseWindow.xaml
    /// </summary>
    public partial class WarehouseWindow : Window {
        /// <summary>
        /// Relies on the application-wide Language default set at startup.
        /// </summary>
        public WarehouseWindow() {
            InitializeComponent();
        }
    }
}
