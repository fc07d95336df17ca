/*
 * Holds the workshop's name, address and NIP. Finish normalises the NIP before it is saved.
 */
using System;
using EFLib.MVVM.Model;

namespace RenteNex.Model
{
    public class Config : IFinishable
    {
        public int ConfigurationId { get; set; }

        public string Workshop { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string Postal { get; set; }

        public string NIP { get; set; }

        public string FullName => $"{this.Street}, {this.Postal} {this.City}";

        public void Finish()
        {
            // NIP must be non-null here. "123-456-32-18" becomes "1234563218".
            this.NIP = this.NIP.Replace("-", "");
        }
    }
}
