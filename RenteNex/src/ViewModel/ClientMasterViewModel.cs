/*
 * Master list view model for clients that loads Client rows sorted by name, either all of them or
 * through the active filter's query, and opens the filter dialog on the Filter command. Assigning
 * ClientCriteria, from the dialog's FilterChanged event or directly, refetches the list at once. A
 * client that still has vehicles cannot be removed.
 */
using System.Linq;
using EFLib.MVVM.ViewModel;
using System.Data.Entity;
using RenteNex.Model;
using RenteNex.ViewModel;
using RenteNex.View;
using System.Windows.Input;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace RenteNex.ViewModel {
    public class ClientMasterViewModel : EntityMasterDetailViewModel<Client, ClientWindowViewModel, ClientWindow> {
        public ClientMasterViewModel(DataEntities context)
            : base(context, true) {
            Filter = new RelayCommand(o => showFilterDialog());
        }

        public ICommand Filter { get; set; }

        private ClientFilter activeFilter;

        /// <summary>
        /// Setting null returns FetchItems to the unfiltered list of all clients.
        /// </summary>
        public ClientFilter ClientCriteria {
            get { return activeFilter; }
            set {
                activeFilter = value;
                FetchItems();
            }
        }

        /// <summary>
        /// Adds to the base check the rule that the selected client owns no vehicles.
        /// </summary>
        protected override bool CanRemove {
            get { return base.CanRemove && Selected.Vehicle.Count == 0; }
        }

        protected override void FetchItems() {
            if (ClientCriteria != null) {
                this.Items = new EFLib.MVVM.Model.EntityObservableCollection<Client>(this.Repository.DynamicQuery(ClientCriteria.CreateQuery()).OrderBy(x => x.Name), this.Context);
            }
            else {
                this.Items = new EFLib.MVVM.Model.EntityObservableCollection<Client>(this.Repository.GetAll().OrderBy(x => x.Name), this.Context);
            }
        }

        /// <summary>
        /// The dialog starts from the current criteria and is owned by the active window; its
        /// FilterChanged event replaces ClientCriteria, which triggers a refetch.
        /// </summary>
        private void showFilterDialog() {
            var window = new FindClientWindow();
            var vm = new FindWindowViewModel<ClientFilter>(ClientCriteria);
            window.DataContext = vm;
            vm.DialogResult = Ext.DialogResultDelegate(window);
            window.Owner = WPFLib.Utils.Utility.GetActiveWindow();
            vm.FilterChanged += vm_FilterChanged;
            window.ShowDialog();
        }

        void vm_FilterChanged(object sender, FilterEventArgs<ClientFilter> e) {
            ClientCriteria = e.Criteria;
        }
    }        
}
