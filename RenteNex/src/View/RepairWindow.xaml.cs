/*
 * Window code-behind that applies the current culture's language tag before loading its XAML, so
 * bindings format with that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for RepairWindow.xaml
    /// </summary>
    public partial class RepairWindow : Window {
        public RepairWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
