/*
 * Turns the four text fields of a client search form into one compiled predicate over Client. Each
 * field that is not blank adds a case-insensitive substring test joined with AND, and blank fields
 * add nothing.
 */
using System;
using RenteNex.Model;
using WPFLib.Utils;

namespace RenteNex.ViewModel {
    public class ClientFilter {

        /// <summary>
        /// Tworzenie predykatu na podstawie danych wprowadzonych w formularzu.
        /// </summary>
        public Func<Client, bool> CreateQuery() {
            // Starts from a predicate that is true for every client, so with all fields blank
            // every client passes.
            var result = PredicateBuilder.True<Client>();
            if (!String.IsNullOrWhiteSpace(Client)) {
                result = result.And(f => f.Name.IndexOf(Client.ToLower(), StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
            if (!String.IsNullOrWhiteSpace(NIP)) {
                result = result.And(f => f.Identifier != null && f.Identifier.IndexOf(NIP.ToLower(), StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
            if (!String.IsNullOrWhiteSpace(City)) {
                result = result.And(f => f.City != null && f.City.IndexOf(City, StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
            if (!String.IsNullOrWhiteSpace(Street)) {
                result = result.And(f => f.Street != null && f.Street.IndexOf(Street, StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
            // Which tests are added is fixed here, but the lambdas read the properties when the
            // delegate runs, so later edits change the search text.
            return result.Compile();
        }

        public string NIP { get; set; }
        public string Client { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
    }
}
