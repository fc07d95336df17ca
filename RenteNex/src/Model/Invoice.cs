/*
 * An invoice for a client, holding its issue, delivery and payment dates, its net, VAT and gross
 * totals and its lines. Init, from IInitable, fills in the defaults of a new invoice.
 */
using System;
using System.Collections.Generic;
using EFLib.MVVM.Model;

namespace RenteNex.Model
{
    public class Invoice : IInitable
    {
        public Invoice()
        {
            // Starting with an empty set lets lines be added to a new invoice before EF has loaded
            // or saved it.
            this.InvoiceItems = new HashSet<InvoiceItems>();
        }

        public int InvoiceId { get; set; }

        public int ClientId { get; set; }

        public virtual Client Client { get; set; }

        public string Number { get; set; }

        public DateTime Issued { get; set; }

        public DateTime Delivered { get; set; }

        public DateTime Payment { get; set; }

        public decimal Net { get; set; }

        public decimal VAT { get; set; }

        public decimal Gross { get; set; }

        public Guid GUID { get; set; }

        public virtual ICollection<InvoiceItems> InvoiceItems { get; set; }

        /// <summary>
        /// A new invoice is dated today, so its number can be generated from the issue date.
        /// </summary>
        public void Init()
        {
            this.Issued = this.Delivered = this.Payment = DateTime.Today;
            // Each new invoice gets its own random GUID, which doesn't depend on InvoiceId.
            this.GUID = Guid.NewGuid();
        }
    }
}
