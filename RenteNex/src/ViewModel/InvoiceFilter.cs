/*
 * Turns an invoice search form into one compiled predicate. Text fields match the client's name or
 * identifier as case-insensitive substrings, and optional lower and upper bounds narrow the issue
 * date, net amount and gross amount. Every condition is joined with AND, and a field left blank or
 * null adds none.
 */
using System;
using RenteNex.Model;
using WPFLib.Utils;
using System.Linq.Expressions;

namespace RenteNex.ViewModel {
    public class InvoiceFilter {
        public string Identifier { get; set; }
        public string Client { get; set; }
        public decimal? FromNet { get; set; }
        public decimal? ToNet { get; set; }
        public decimal? FromGross { get; set; }
        public decimal? ToGross { get; set; }
        public DateTime? FromIssued { get; set; }
        public DateTime? ToIssued { get; set; }

        /// <summary>
        /// Tworzenie predykatu na podstawie danych wprowadzonych w formularzu.
        /// </summary>
        public Func<Invoice, bool> CreateQuery() {
            // Beginning with an always-true predicate means an empty form keeps every invoice.
            var result = PredicateBuilder.True<Invoice>();

            if (!String.IsNullOrWhiteSpace(Client)) {
                result = result.And(f => f.Client.Name.IndexOf(Client,
                        StringComparison.InvariantCultureIgnoreCase) >= 0);
            }

            if (!String.IsNullOrWhiteSpace(Identifier)) {
                // The identifier test first skips clients with no identifier, so those clients
                // never match when this field is set.
                result = result.And(f => f.Client.Identifier != null &&
                    f.Client.Identifier.IndexOf(Identifier,
                        StringComparison.InvariantCultureIgnoreCase) >= 0);
            }

            if (this.FromIssued.HasValue) {
                // The bound is read when the delegate runs, not when the query is built. Both date
                // ends are inclusive, so an invoice issued exactly at FromIssued or ToIssued is
                // kept.
                result = result.And(f => f.Issued >= this.FromIssued);
            }

            if (this.ToIssued.HasValue) {
                result = result.And(f => f.Issued <= this.ToIssued);
            }

            if (this.FromNet.HasValue) {
                // Only bounds that have a value add a condition, and both ends are inclusive, so
                // From 100 and To 200 keep 100 and 200.
                result = result.And(f => f.Net >= this.FromNet);
            }
            if (this.ToNet.HasValue) {
                result = result.And(f => f.Net <= this.ToNet);
            }
            if (this.FromGross.HasValue) {
                result = result.And(f => f.Gross >= this.FromGross);
            }
            if (this.ToGross.HasValue) {
                result = result.And(f => f.Gross <= this.ToGross);
            }

            return result.Compile();
        }
    }
}
