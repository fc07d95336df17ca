/*
 * Edit dialog model for a warehouse. Saving is allowed only when name, street, city and postal
 * code are non-blank and the NIP passes Client.ValidNIP.
 */
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;

namespace RenteNex.ViewModel
{
    public class WarehouseWindowViewModel : EntityDialogViewModel<Warehouse>
    {
        public WarehouseWindowViewModel(DataEntities context) : this(context, null){}

        public WarehouseWindowViewModel(DataEntities context, int? key) : base(context, key) { }

        protected override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(Entity.Name) && Client.ValidNIP(Entity.NIP) && !string.IsNullOrWhiteSpace(Entity.Street) && !string.IsNullOrWhiteSpace(Entity.City) && !string.IsNullOrWhiteSpace(Entity.Postal); }
        }
    }
}
