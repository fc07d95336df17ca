/*
 * Edits a single part and keeps its sale and warehouse prices as net/gross pairs, so typing either
 * value recomputes the other at a fixed VAT rate of 23. The warehouse and part lists are loaded
 * once, sorted by name, when the dialog opens.
 */
using System.Linq;
using AccountingLib.Base;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;

namespace RenteNex.ViewModel
{
    public class PartWindowViewModel : EntityDialogViewModel<Part>
    {
        public PartWindowViewModel(DataEntities context) : this(context, null) { }
        public PartWindowViewModel(DataEntities context, int? key) : base(context, key)
        {
            Warehouses = EntityRepository<Warehouse>.GetAll(Context).OrderBy(x => x.Name).ToArray();
            Parts = EntityRepository<Part>.GetAll(Context).OrderBy(x => x.Name).ToArray();
        }

        public decimal Net
        {
            get { return Entity.Net; }
            set
            {
                Entity.Net = value;
                OnPropertyChanged(() => Net);

                // Writes Entity.Gross directly rather than through the Gross property, so the two
                // setters don't call each other in a loop; the value typed last wins and its
                // partner is derived from it.
                Entity.Gross = Accounting.GrossFromNet(Entity.Net, 23);
                OnPropertyChanged(() => Gross);
            }
        }

        public decimal Gross
        {
            get { return Entity.Gross; }
            set
            {
                Entity.Gross = value;
                OnPropertyChanged(() => Gross);

                Entity.Net = Accounting.NetFromGross(Entity.Gross, 23);
                OnPropertyChanged(() => Net);
            }
        }

        public decimal WarehouseNet
        {
            get { return Entity.WarehouseNet; }
            set
            {
                Entity.WarehouseNet = value;
                OnPropertyChanged(() => WarehouseNet);

                // The warehouse prices are paired the same way, also at the fixed rate of 23.
                Entity.WarehouseGross = Accounting.GrossFromNet(Entity.WarehouseNet, 23);
                OnPropertyChanged(() => WarehouseGross);
            }
        }

        public decimal WarehouseGross
        {
            get { return Entity.WarehouseGross; }
            set
            {
                Entity.WarehouseGross = value;
                OnPropertyChanged(() => WarehouseGross);

                Entity.WarehouseNet = Accounting.NetFromGross(Entity.WarehouseGross, 23);
                OnPropertyChanged(() => WarehouseNet);
            }
        }

        public Warehouse[] Warehouses { get; set; }
        public Part[] Parts { get; set; }

        protected override bool IsValid
        {
            // A WarehouseId of 0 counts as no warehouse chosen, so a part needs both a name and a
            // warehouse.
            get { return !string.IsNullOrWhiteSpace(Entity.Name) && Entity.WarehouseId != 0; }
        }
    }
}
