using System.Windows;
using System.Windows.Controls;

namespace RenteNex.View
{
    /// <summary>
    /// Logika interakcji się dla ClientListWindow.xaml
    /// </summary>
    public partial class ClientListWindow : Window
    {
        public ClientListWindow()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Logika interakcji się dla FindInvoiceWindow.xaml
    /// </summary>
    public partial class FindInvoiceWindow : Window
    {
        public FindInvoiceWindow()
        {
            // Set before InitializeComponent so XAML bindings format dates and numbers in the
            // user's culture. Without it WPF formats them as en-US.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
            InitializeComponent();
        }
    }

    /// <summary>
    /// Logika interakcji się dla RepairListWindow.xaml
    /// </summary>
    public partial class RepairListWindow : Window
    {
        public RepairListWindow()
        {
            InitializeComponent();
        }
    }
}
