/*
 * Scheduler window code-behind that sets Language from the current culture before
 * InitializeComponent, so bound dates use that culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace RenteNex.View {
    /// <summary>
    /// Interaction logic for SchedulerWindow.xaml
    /// </summary>
    public partial class SchedulerWindow : Window {
        public SchedulerWindow() {
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            InitializeComponent();
        }
    }
}
