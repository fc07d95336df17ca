/*
 * Repair search window code-behind that sets Language from the current culture before the XAML
 * loads, so bound values format with it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for FindRepairWindow.xaml
    /// </summary>
    public partial class FindRepairWindow : Window {
        public FindRepairWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            InitializeComponent();
        }
    }
}
