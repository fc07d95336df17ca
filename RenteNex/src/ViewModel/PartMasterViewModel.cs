/*
 * Lists parts sorted by warehouse id, then by name, and allows removing a part only when the base
 * rules allow it and no repair references it.
 */
using System.Linq;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using RenteNex.View;

namespace RenteNex.ViewModel
{
    public class PartMasterViewModel : EntityMasterDetailViewModel<Part, PartWindowViewModel, PartWindow>
    {
        public PartMasterViewModel(DataEntities context) : base(context, true) { }

        protected override bool CanRemove
        {
            get { return base.CanRemove && Selected.RepairParts.Count == 0; }
        }

        protected override void FetchItems()
        {
            Items = new EntityObservableCollection<Part>(Repository.GetAll().OrderBy(x => x.WarehouseId).ThenBy(x => x.Name), Context);
        }
    }
}
