using System.Reflection;
using System.Windows;

namespace RenteNex.View
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();
            VersionText.Text = "Wersja " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
