/*
 * Window code-behind that applies the current culture's language tag before its XAML loads, so
 * bound values follow that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for ServiceWindow.xaml
    /// </summary>
    public partial class ServiceWindow : Window {
        public ServiceWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
