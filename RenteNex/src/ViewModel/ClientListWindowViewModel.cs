/*
 * Backs a client picker dialog: it loads all clients sorted by name and offers a Save command that
 * confirms the chosen client.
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
    public class ClientListWindowViewModel : EntityMasterViewModel<Client>, IDialogable {

        #region IDialogable
        public ICommand Save { get; set; }
        public event EventHandler OnClientChanged;
        public Action<bool?> DialogResult { get; set; }
        #endregion
        /// <summary>
        /// ViewModel klienta
        /// </summary>
        public ClientListWindowViewModel(DbContext ctx) :
            base(ctx, true) {

            // Save stays disabled until a client is selected. When run, it raises OnClientChanged
            // before closing the dialog through DialogResult, so listeners are notified first.
            // DialogResult must be assigned before Save runs.
            Save = new RelayCommand(o => Selected != null,
                o => {
                    if (OnClientChanged != null) {
                        OnClientChanged(this, EventArgs.Empty);
                    }
                    DialogResult(true);
                }
            );
        }
        /// <summary>
        /// Endpoint do pobrania klientow
        /// </summary>
        protected override void FetchItems() {
            Items = new EntityObservableCollection<Client>(Repository.GetAll().OrderBy(x => x.Name), Context);
        }
    }

}
