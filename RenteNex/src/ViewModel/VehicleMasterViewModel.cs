/*
 * Master-detail list of vehicles with three extra commands. Repairs switches the main window to
 * the repairs tab, filtered to the selected vehicle. AddRepair opens a new repair dialog for that
 * vehicle. Filter opens a search dialog whose FilterChanged event sets VehicleCriteria, and that
 * setter reloads the list at once. MainWindowViewModel must be assigned before Repairs is used,
 * and removal is blocked while the vehicle has repairs.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using RenteNex.View;
using System.Linq;
using System.Windows;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
    public class VehicleMasterViewModel: EntityMasterDetailViewModel<Vehicle, VehicleWindowViewModel, VehicleWindow>
    {
        public VehicleMasterViewModel(DataEntities context) : base(context, true)
        {
            // Repairs and AddRepair need a selected vehicle; Filter is always available.
            Repairs = new RelayCommand(o => IsSelected, o => currentVehicleRepairs());

            AddRepair = new RelayCommand(o => IsSelected, o => addRepair());

            Filter = new RelayCommand(o => showFilterDialog());
        }

        /// <summary>
        /// Null means no filter, and FetchItems then loads every vehicle.
        /// </summary>
        private VehicleFilter activeFilter;

        #region Properties

        public System.Windows.Input.ICommand Repairs { get; set; }

        public System.Windows.Input.ICommand AddRepair { get; set; }

        public System.Windows.Input.ICommand Filter { get; set; }

        public VehicleFilter VehicleCriteria
        {
            get { return activeFilter; }
            set
            {
                activeFilter = value;
                // Every assignment reloads the list, including setting the same criteria again or
                // setting null to clear the filter.
                FetchItems();   //pobranie pojazdów z nowym filtrem
            }
        }

        public MainWindowViewModel MainWindowViewModel { get; set; }

        #endregion

        protected override void FetchItems()
        {
            if (VehicleCriteria != null)
                Items = new EntityObservableCollection<Vehicle>(Repository.DynamicQuery(VehicleCriteria.CreateQuery()).OrderBy(x => x.ClientId), Context);
            else
                Items = new EntityObservableCollection<Vehicle>(Repository.GetAll().OrderBy(x => x.ClientId), Context);
        }

        protected override bool CanRemove
        {
            get { return base.CanRemove && Selected.Repair.Count == 0; }
        }

        #region Methods

        private void currentVehicleRepairs()
        {
            RepairFilter rf = new RepairFilter();
            rf.Vehicle = Selected;
            // The tab index is changed first. After that, TabItemViewModel must be a
            // RepairMasterViewModel, otherwise the as-cast yields null.
            MainWindowViewModel.SelectedTabIndex = MainWindowViewModel.RepairIndex;
            (MainWindowViewModel.TabItemViewModel as RepairMasterViewModel).RepairCriteria = rf;
        }

        private void addRepair()
        {
            RepairWindow window = new RepairWindow();
            // The repair dialog works on its own new context, and only VehicleId is preset on the
            // new repair entity.
            RepairWindowViewModel rwvm = new RepairWindowViewModel(new DataEntities(Configuration.Instance.ConnString));
            rwvm.Entity.VehicleId = Selected.VehicleId;
            rwvm.DialogResult = Ext.DialogResultDelegate(window);

            window.Owner = Utility.GetActiveWindow();
            window.DataContext = rwvm;
            window.ShowDialog();
        }

        /// <summary>
        /// Wyświetlanie okna filtrowania pojazdów
        /// </summary>
        private void showFilterDialog()
        {
            FindVehicleWindow fcw = new FindVehicleWindow();

            // The current criteria are handed in, so the search dialog can start from the previous
            // filter.
            FindWindowViewModel<VehicleFilter> fwvm = new FindWindowViewModel<VehicleFilter>(VehicleCriteria);
            fcw.DataContext = fwvm;
            fwvm.DialogResult = Ext.DialogResultDelegate(fcw);
            fcw.Owner = Utility.GetActiveWindow();

            // The handler is attached before ShowDialog because ShowDialog blocks. Each dialog
            // gets a fresh view model, so handlers do not pile up on one instance.
            fwvm.FilterChanged += vm_FilterChanged;
            fcw.ShowDialog();
        }

        void vm_FilterChanged(object sender, FilterEventArgs<VehicleFilter> e)
        {
            VehicleCriteria = e.Criteria;
        }

        #endregion
    }
}
