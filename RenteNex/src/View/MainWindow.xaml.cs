using System.Windows;

namespace RenteNex.View
{
    /// <summary>
    /// The program's main window: its tabs show MainWindowViewModel's current tab view model.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
