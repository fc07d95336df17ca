/*
 * Window code-behind that sets Language from the current culture's IETF tag before
 * InitializeComponent, so bound numbers format with that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for SimRepairWindow.xaml
    /// </summary>
    public partial class SimRepairWindow : Window {
        public SimRepairWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
