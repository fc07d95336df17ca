/*
 * The stored amounts sit in plain properties that EF maps, while edits go through the unmapped
 * *Field wrappers. Each wrapper setter stores its value, derives the related amounts through
 * AccountingLib's Accounting helpers when AutoCalc is on, and then calls changed. changed
 * recomputes TotalNet and raises PropertyChanged for every wrapper, so every bound column
 * refreshes after any single edit.
 */
using System.ComponentModel.DataAnnotations.Schema;
using AccountingLib.Base;
using WPFLib.MVVM;

namespace RenteNex.Model
{
    /// <summary>
    /// One invoice line. The grid edits it through the *Field properties: with AutoCalc on, setting
    /// one amount derives the others; TotalNet always follows net times quantity.
    /// </summary>
    public class InvoiceItems : BaseNotify
    {
        public int InvoiceItemsId { get; set; }

        public int InvoiceId { get; set; }

        public virtual Invoice Invoice { get; set; }

        public string Title { get; set; }

        public int Quantity { get; set; }

        public int? VatRate { get; set; }

        public decimal Net { get; set; }

        public decimal VAT { get; set; }

        public decimal Gross { get; set; }

        public decimal TotalNet { get; set; }

        /// <summary>
        /// IsSelected and AutoCalc hold screen state only and are never stored.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }

        [NotMapped]
        public bool AutoCalc { get; set; }

        [NotMapped]
        public string TitleField
        {
            get { return Title; }
            set { Title = value; changed(); }
        }

        [NotMapped]
        public int QuantityField
        {
            get { return Quantity; }
            set { Quantity = value; changed(); }
        }

        [NotMapped]
        public int? VatRateField
        {
            get { return VatRate; }
            set
            {
                VatRate = value;
                // A rate change recomputes VAT and gross from the current net. VatFromNet gives 0
                // for a null rate, as the tests show, so gross then equals net.
                if (AutoCalc) fromNet();
                changed();
            }
        }

        [NotMapped]
        public decimal NetField
        {
            get { return Net; }
            set
            {
                Net = value;
                if (AutoCalc) fromNet();
                changed();
            }
        }

        [NotMapped]
        public decimal VATField
        {
            get { return VAT; }
            set
            {
                VAT = value;
                // A typed VAT moves only gross; net stays as it was, so VAT need not match the
                // rate afterwards.
                if (AutoCalc) Gross = Accounting.Gross(Net, VAT);
                changed();
            }
        }

        [NotMapped]
        public decimal GrossField
        {
            get { return Gross; }
            set
            {
                Gross = value;
                if (AutoCalc)
                {
                    // Net is worked back from gross first, and VAT is then the exact difference,
                    // so net plus VAT always equals the typed gross. For example, gross 119.00 at
                    // rate 19 gives net 100.00 and VAT 19.00.
                    Net = Accounting.NetFromGross(Gross, VatRate);
                    VAT = Accounting.VatFromGross(Gross, Net);
                }
                changed();
            }
        }

        private void fromNet()
        {
            // VAT is rounded on its own and gross is the exact sum. For example, net 10.05 at rate
            // 19 gives VAT 1.91 and gross 11.96.
            VAT = Accounting.VatFromNet(Net, VatRate);
            Gross = Accounting.Gross(Net, VAT);
        }

        private void changed()
        {
            // TotalNet is recomputed on every edit, whatever AutoCalc is set to; for example, net
            // 12.50 times quantity 4 gives 50.00.
            TotalNet = Net * Quantity;
            OnPropertyChanged(() => TitleField);
            OnPropertyChanged(() => QuantityField);
            OnPropertyChanged(() => VatRateField);
            OnPropertyChanged(() => NetField);
            OnPropertyChanged(() => VATField);
            OnPropertyChanged(() => GrossField);
            OnPropertyChanged(() => TotalNet);
        }
    }
}
