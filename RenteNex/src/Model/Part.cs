/*
 * A part kept in one warehouse, with its quantity, its VAT rate, two net and gross price pairs
 * (one pair named for the warehouse), and the repair rows that use it.
 */
using System.Collections.Generic;

namespace RenteNex.Model
{
    public class Part
    {
        public Part()
        {
            this.RepairParts = new HashSet<RepairParts>();
        }

        public int PartId { get; set; }

        public string Name { get; set; }

        public int WarehouseId { get; set; }

        public virtual Warehouse Warehouse { get; set; }

        public int Quantity { get; set; }

        public int VatRate { get; set; }

        public decimal Net { get; set; }

        public decimal Gross { get; set; }

        public decimal WarehouseNet { get; set; }

        public decimal WarehouseGross { get; set; }

        public virtual ICollection<RepairParts> RepairParts { get; set; }
    }
}
