/*
 * Backs the main window's navigation buttons: each command writes one of MainWindowViewModel's
 * index constants into the shared main view model's SelectedTabIndex.
 */
using System.Windows.Input;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    public class MainTabViewModel : BaseNotify
    {
        public MainTabViewModel(MainWindowViewModel vm)
        {
            MainVM = vm;

            // The indexes must match the tab order in the main window; they are not in button
            // order, so adding or moving a tab means updating MainWindowViewModel's index constants.
            ClientTab = new RelayCommand(o => goToTab(MainWindowViewModel.ClientIndex));
            VehicleTab = new RelayCommand(o => goToTab(MainWindowViewModel.VehicleIndex));
            RepairTab = new RelayCommand(o => goToTab(MainWindowViewModel.RepairIndex));
            SchedulerTab = new RelayCommand(o => goToTab(MainWindowViewModel.SchedulerIndex));
            CalcTab = new RelayCommand(o => goToTab(MainWindowViewModel.CalcIndex));
            PartTab = new RelayCommand(o => goToTab(MainWindowViewModel.PartIndex));
            ServiceTab = new RelayCommand(o => goToTab(MainWindowViewModel.ServiceIndex));
            WarehouseTab = new RelayCommand(o => goToTab(MainWindowViewModel.WarehouseIndex));
            UserTab = new RelayCommand(o => goToTab(MainWindowViewModel.UserIndex));
            InvoiceTab = new RelayCommand(o => goToTab(MainWindowViewModel.InvoiceIndex));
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

        /// <summary>
        /// MainVM is read on each call, so reassigning the public MainVM property redirects all ten
        /// commands to another main view model, and a null MainVM makes them throw.
        /// </summary>
        void goToTab(int index)
        {
            MainVM.SelectedTabIndex = index;
        }
    }
}
