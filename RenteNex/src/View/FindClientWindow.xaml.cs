/*
 * Client search window code-behind that sets Language from the current culture before
 * InitializeComponent, so bound values format with that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for FindClientWindow.xaml
    /// </summary>
    public partial class FindClientWindow : Window {
        public FindClientWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
