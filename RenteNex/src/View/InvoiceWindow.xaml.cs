using System.Windows;
using System.Windows.Controls;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for InvoiceWindow.xaml
    /// </summary>
    public partial class InvoiceWindow : Window {
        /// <summary>
        /// Relies on the application-wide Language default set at startup.
        /// </summary>
        public InvoiceWindow() {
            InitializeComponent();
        }
    }
}
