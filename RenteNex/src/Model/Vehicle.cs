/*
 * A client's vehicle with its Number, VIN, producer, model, build year, mileage and engine size,
 * plus the repairs done on it; the constructor starts that collection empty.
 */
using System.Collections.Generic;

namespace RenteNex.Model
{
    public class Vehicle
    {
        public Vehicle()
        {
            this.Repair = new HashSet<Repair>();
        }

        public int VehicleId { get; set; }

        public int ClientId { get; set; }

        public virtual Client Client { get; set; }

        public string Number { get; set; }

        public string VIN { get; set; }

        public string Producer { get; set; }

        public string Model { get; set; }

        public int BuildYear { get; set; }

        public int Mileage { get; set; }

        public int EngineSize { get; set; }

        public virtual ICollection<Repair> Repair { get; set; }
    }
}
