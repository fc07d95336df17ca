using System.Windows;
using System.Windows.Controls;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window {
        public LoginWindow() {
            InitializeComponent();
            // Called after InitializeComponent, once LoginTextBox exists, so typing starts there.
            LoginTextBox.Focus();
        }
    }
}
