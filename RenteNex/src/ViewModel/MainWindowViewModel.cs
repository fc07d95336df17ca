/*
 * Main window view model that maps the selected tab index to a freshly built view model for that
 * tab and exposes it through TabItemViewModel. Each change of SelectedTabIndex replaces the
 * previous tab view model with a new one, in most cases with its own DataEntities context on the
 * shared connection string. The About and Config commands are created in the constructor before
 * the first tab is selected.
 */
using System.Windows.Input;
using WPFLib.MVVM;
using RenteNex.ViewModel;
using System.Windows.Controls;
using System.Windows.Threading;
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.Model;
using RenteNex.Model;
using System.Runtime.CompilerServices;
using RenteNex.View;

namespace RenteNex.ViewModel {
    public class MainWindowViewModel : BaseNotify {
        /// <summary>
        /// The switch in SetCurrentTabViewModel maps each of these values to one tab view model; an
        /// index outside 0 to 11 matches no case and leaves the previous TabItemViewModel in place.
        /// </summary>
        public const int MainIndex = 0;
        public const int ClientIndex = 1;
        public const int VehicleIndex = 2;
        public const int RepairIndex = 3;
        public const int CalcIndex = 4;
        public const int InvoiceIndex = 5;
        public const int SchedulerIndex = 6;
        public const int WarehouseIndex = 7;
        public const int PartIndex = 8;
        public const int ServiceIndex = 9;
        public const int OfferIndex = 10;
        public const int UserIndex = 11;        

        /// <summary>
        /// Commands are created first, and setting SelectedTabIndex then builds the main tab view
        /// model, which receives this instance.
        /// </summary>
        public MainWindowViewModel() {
           
            initCommands();
            SelectedTabIndex = MainIndex;
        }

        public ICommand About { get; private set; }
        public ICommand Config { get; private set; }

        public string FreeLicenseAd { get; set; }

        /// <summary>
        /// These return fixed values: IsFreeLicense is always false, IsOfferDisabled always true,
        /// and Title always the same text.
        /// </summary>
        public bool IsFreeLicense {
            get {
                return false;
            }
        }

        public bool IsOfferDisabled {
            get {
                return true;
            }
        }

        public string Title {
            get {
                return "RenteNex";
            }
        }


        private WPFLib.MVVM.BaseNotify tabItemViewModel;
        private int selectedTabIndex;
        private bool offerEnabled;
        private string title;



        /// <summary>
        /// The setter rebuilds the tab view model even when the index is unchanged;
        /// TabItemViewModel raises its own change before the index's change is raised.
        /// </summary>
        public int SelectedTabIndex {
            get { return selectedTabIndex; }
            set {
                selectedTabIndex = value;
                SetCurrentTabViewModel();
                OnPropertyChanged(() => SelectedTabIndex);
            }
        }
        public BaseNotify TabItemViewModel {
            get { return tabItemViewModel; }
            private set {
                tabItemViewModel = value;
                OnPropertyChanged(() => TabItemViewModel);
            }
        }

        /// <summary>
        /// Each call creates a new context for data tabs rather than reusing the previous tab's
        /// one.
        /// </summary>
        private void SetCurrentTabViewModel() {
            switch (SelectedTabIndex) {
                case MainIndex:
                    TabItemViewModel = new MainTabViewModel(this);
                    break;
                case ClientIndex:
                    TabItemViewModel = new ClientMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case VehicleIndex:
                    // The vehicle and calculation tab view models also get a reference back to
                    // this instance.
                    var vehicleVM = new VehicleMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    vehicleVM.MainWindowViewModel = this;
                    TabItemViewModel = vehicleVM;
                    break;
                case RepairIndex:
                    TabItemViewModel = new RepairMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case CalcIndex:
                    TabItemViewModel = new SimRepairMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    (TabItemViewModel as SimRepairMasterViewModel).MainVM = this;
                    break;
                case InvoiceIndex:
                    TabItemViewModel = new InvoiceMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case SchedulerIndex:
                    TabItemViewModel = new SchedulerMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case WarehouseIndex:
                    TabItemViewModel = new WarehouseMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case PartIndex:
                    TabItemViewModel = new PartMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case ServiceIndex:
                    TabItemViewModel = new ServiceMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
                case OfferIndex:
                    TabItemViewModel = new OfferViewModel();
                    break;
                case UserIndex:
                    TabItemViewModel = new UserMasterViewModel(new DataEntities(Configuration.Instance.ConnString));
                    break;
            }

            // Tab view models deriving from EntityViewModelBase are also handed the connection
            // string, in addition to the context they were built with.
            if (TabItemViewModel is EntityViewModelBase) {
                (TabItemViewModel as EntityViewModelBase).ConnectionString = Configuration.Instance.ConnString;
            }
        }
        
        /// <summary>
        /// About shows the about box modally, while Config uses its own command class.
        /// </summary>
        private void initCommands() {
            About = new RelayCommand(o => {
                AboutBox window = new AboutBox();
                window.ShowDialog();
            });

            Config = new UpdateConfigCommand();           
        }

        
        private int seconds;
        
    }
      
}
