/*
 * Links a service to a repair with a quantity.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace RenteNex.Model
{
    public class RepairServices
    {
        public int RepairServicesId { get; set; }

        public int RepairId { get; set; }

        public virtual Repair Repair { get; set; }

        public int ServiceId { get; set; }

        public virtual Service Service { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Both totals read from Service, so Service must be set before either is read; for
        /// example, net 30 times quantity 2 is 60.
        /// </summary>
        public decimal TotalNet => this.Service.Net * this.Quantity;

        public decimal TotalGross => this.Service.Gross * this.Quantity;

        [NotMapped]
        public bool IsChecked { get; set; }
    }
}
