/*
 * A service with its VAT rate and its paired net and gross prices.
 */
namespace RenteNex.Model
{
    public class Service
    {
        public int ServiceId { get; set; }

        public string Name { get; set; }

        public int VatRate { get; set; }

        public decimal Net { get; set; }

        public decimal Gross { get; set; }
    }
}
