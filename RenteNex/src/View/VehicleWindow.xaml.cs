/*
 * Vehicle window code-behind that sets Language from the current culture before
 * InitializeComponent, so bound numbers and dates use that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for VehicleWindow.xaml
    /// </summary>
    public partial class VehicleWindow : Window {
        public VehicleWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
