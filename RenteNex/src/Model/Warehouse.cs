/*
 * A warehouse with its name, NIP, street, city and postal code, and the parts stored in it; that
 * collection starts empty.
 */
using System.Collections.Generic;

namespace RenteNex.Model
{
    public class Warehouse
    {
        public Warehouse()
        {
            this.Part = new HashSet<Part>();
        }

        public int WarehouseId { get; set; }

        public string Name { get; set; }

        public string NIP { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string Postal { get; set; }

        public virtual ICollection<Part> Part { get; set; }
    }
}
