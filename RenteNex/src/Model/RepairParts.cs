/*
 * Links one part to one repair. IsChecked is unmapped selection state for the screen and is never
 * stored.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace RenteNex.Model
{
    public class RepairParts
    {
        public int RepairPartsId { get; set; }

        public int RepairId { get; set; }

        public virtual Repair Repair { get; set; }

        public int PartId { get; set; }

        public virtual Part Part { get; set; }

        [NotMapped]
        public bool IsChecked { get; set; }
    }
}
