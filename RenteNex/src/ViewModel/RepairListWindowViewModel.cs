/*
 * Backs a dialog for picking one repair of a given client. Setting ClientId loads that client's
 * repairs, and Save confirms the selection.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using WPFLib.MVVM;

namespace RenteNex.ViewModel {
    public class RepairListWindowViewModel : EntityMasterViewModel<Repair>, IDialogable {

        #region IDialogable
        public ICommand Save { get; set; }
        public event EventHandler OnRepairChanged;
        public Action<bool?> DialogResult { get; set; }
        #endregion

        /// <summary>
        /// ViewModel wybierajacy zlecenie dla wskazanego klienta
        /// </summary>
        public RepairListWindowViewModel(DbContext ctx) :
            base(ctx, true) {

                // Save needs a selected repair. It notifies OnRepairChanged before closing the
                // dialog through DialogResult, which the view must assign beforehand.
                Save = new RelayCommand(o => Selected != null,
                    o => {
                        if (OnRepairChanged != null) {
                            OnRepairChanged(this, EventArgs.Empty);
                        }
                        DialogResult(true);
                    }
                );
        }
        /// <summary>
        /// Id Klienta dla ktorego bedzie przeprowadzony wybor zlecenia
        /// </summary>
        public int ClientId {
            get { return _clientId; }
            set { 
                _clientId = value;
                // Every assignment reloads the list, even when the value is unchanged, and
                // replaces Items with a fresh collection.
                FetchItems();
            }
        }
        private int _clientId;
        /// <summary>
        /// Endpoint do pobrania zapytan
        /// </summary>
        protected override void FetchItems() {
            // Repairs are matched through the ClientId of their vehicle and listed with the most
            // recently received first.
            Items = new EntityObservableCollection<Repair>(
                Repository.Query(x => x.Vehicle.ClientId == ClientId).OrderByDescending(x => x.Received), Context);
        }
    }

}
