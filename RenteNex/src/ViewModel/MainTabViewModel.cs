using System.Windows.Input;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// Navigation commands that switch the main window's tab by index.
    /// </summary>
    public class MainTabViewModel : BaseNotify
    {
        public MainTabViewModel(MainWindowViewModel vm)
        {
            MainVM = vm;

            // The indexes must match the tab order in the main window; they are not in button
            // order, so adding or moving a tab means updating these numbers.
            ClientTab = new RelayCommand(o => goToTab(1));
            VehicleTab = new RelayCommand(o => goToTab(2));
            RepairTab = new RelayCommand(o => goToTab(3));
            SchedulerTab = new RelayCommand(o => goToTab(6));
            CalcTab = new RelayCommand(o => goToTab(4));
            PartTab = new RelayCommand(o => goToTab(8));
            ServiceTab = new RelayCommand(o => goToTab(9));
            WarehouseTab = new RelayCommand(o => goToTab(7));
            UserTab = new RelayCommand(o => goToTab(11));
            InvoiceTab = new RelayCommand(o => goToTab(5));
        }

        public ICommand ClientTab { get; set; }
        public ICommand VehicleTab { get; set; }
        public ICommand RepairTab { get; set; }
        public ICommand SchedulerTab { get; set; }
        public ICommand CalcTab { get; set; }
        public ICommand WarehouseTab { get; set; }
        public ICommand PartTab { get; set; }
        public ICommand ServiceTab { get; set; }
        public ICommand UserTab { get; set; }
        public ICommand InvoiceTab { get; set; }

        public MainWindowViewModel MainVM { get; set; }

        void goToTab(int index)
        {
            MainVM.SelectedTabIndex = index;
        }
    }
}
