/*
 * Edit dialog model for a vehicle. It loads all clients once at construction, sorted by name, for
 * choosing the owner. Saving is allowed only when a client is chosen (ClientId not 0) and number,
 * producer and model are all non-blank.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;
using System.Linq;

namespace RenteNex.ViewModel
{
    public class VehicleWindowViewModel : EntityDialogViewModel<Vehicle>
    {

        #region Constructors

        public VehicleWindowViewModel(DataEntities context) : this(context, null){}

        public VehicleWindowViewModel(DataEntities context, int? key) : base(context, key) 
        {
            Clients = EntityRepository<Client>.GetAll(Context).OrderBy(x => x.Name).ToArray();
        }

        #endregion

        #region Properties

        public Client[] Clients { get; set; }

        protected override bool IsValid
        {
            get { return Entity.ClientId != 0 && !string.IsNullOrWhiteSpace(Entity.Number) && !string.IsNullOrWhiteSpace(Entity.Producer) && !string.IsNullOrWhiteSpace(Entity.Model); }
        }

        #endregion
    }
}
