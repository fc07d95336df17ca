/*
 * Window code-behind that sets Language from the current culture's IETF tag before
 * InitializeComponent, so values bound in its XAML are formatted with that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for ClientWindow.xaml
    /// </summary>
    public partial class ClientWindow : Window {
        public ClientWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e) {

        }
    }
}
