/*
 * Holds the vehicle search fields and turns them into one predicate. Each non-blank field adds a
 * case-insensitive substring test, joined with AND onto a start that accepts every vehicle. Blank
 * fields therefore add no limit, and an all-blank filter matches all vehicles. The result is
 * compiled into a plain delegate rather than left as an expression.
 */
using RenteNex.Model;
using System;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// Filtrowanie pojazdów
    /// </summary>
    public class VehicleFilter
    {
        public string Client { get; set; }
        public string VIN { get; set; }
        public string Number { get; set; }
        public string Producer { get; set; }
        public string Model { get; set; }

        public Func<Vehicle, bool> CreateQuery()
        {
            var result = PredicateBuilder.True<Vehicle>();

            if (!string.IsNullOrWhiteSpace(Client))
                result = result.And(f => 
                    f.Client.Name.IndexOf(Client, StringComparison.InvariantCultureIgnoreCase) >= 0);

            if (!string.IsNullOrWhiteSpace(VIN))
                result = result.And<Vehicle>(f => f.VIN != null && f.VIN.IndexOf(VIN, StringComparison.InvariantCultureIgnoreCase) >= 0);
            
            if (!string.IsNullOrWhiteSpace(Number))
                result = result.And(f => f.Number.IndexOf(Number, StringComparison.InvariantCultureIgnoreCase) >= 0);
            
            if (!string.IsNullOrWhiteSpace(Producer))
                result = result.And(f => f.Producer.IndexOf(Producer, StringComparison.InvariantCultureIgnoreCase) >= 0);
            
            if (!string.IsNullOrWhiteSpace(Model))
                result = result.And(f => f.Model.IndexOf(Model, StringComparison.InvariantCultureIgnoreCase) >= 0);

            return result.Compile();
        }
    }
}
