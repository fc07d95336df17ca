/*
 * Master-detail list of warehouses, reloaded sorted by Name, with WarehouseWindowViewModel and
 * WarehouseWindow used to edit one entry. Removal is allowed only when the base allows it and the
 * selected warehouse holds no Part records.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using System.Linq;
using RenteNex.Model;
using System.Windows;
using RenteNex.View;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// Logika biznesowa modułu magazynowanie
    /// </summary>
    public class WarehouseMasterViewModel : EntityMasterDetailViewModel<Warehouse, WarehouseWindowViewModel, WarehouseWindow>
    {
        public WarehouseMasterViewModel(DataEntities context): base(context, true){}

        protected override bool CanRemove
        {
            get { return base.CanRemove && Selected.Part.Count == 0; }
        }

        protected override void FetchItems()
        {
            Items = new EntityObservableCollection<Warehouse>(Repository.GetAll().OrderBy(x => x.Name), Context);
        }
    }
}
