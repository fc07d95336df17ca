/*
 * Tests ReportGenerator: invoice and repair PDFs built from template files placed beside the test
 * binaries, and a text template filled from placeholders. A PDF is checked by decoding the raw
 * content of page 1 as code page 1252 and searching for "(" followed by the expected text. In PDF
 * content, literal strings stand in parentheses, so the match finds a string operand that starts
 * with that text. The workshop's own details come from the Config row that workshop seeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using RenteNex.Model;
using Xunit;

namespace RenteNex.Tests
{
    public class ReportTests
    {
        private static string template(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        private static string pageText(string file)
        {
            // This reads raw content bytes, not extracted text, so a phrase split across several
            // text operators would not be found.
            return Encoding.GetEncoding(1252).GetString(new PdfReader(file).GetPageContent(1));
        }

        private static Invoice invoice()
        {
            var invoice = new Invoice
            {
                Number = "01/03/2024", Issued = new DateTime(2024, 3, 1), Delivered = new DateTime(2024, 3, 2), Payment = new DateTime(2024, 3, 15),
                Net = 100M, VAT = 23M, Gross = 123M, Client = new Client { Name = "Jan Nowak", Identifier = "5260001246" }
            };
            invoice.InvoiceItems.Add(new InvoiceItems { Title = "Filtr oleju", Quantity = 2, VatRate = 23, Net = 50M, VAT = 11.5M, Gross = 61.5M, TotalNet = 100M });
            // The second item has only a title and a quantity; the reports are still expected to
            // be produced.
            invoice.InvoiceItems.Add(new InvoiceItems { Title = "Robocizna", Quantity = 1 });
            return invoice;
        }

        private static void workshop()
        {
            TestDatabase.Add(new Config { Workshop = "Warsztat Zielony", Street = "Polna 1", Postal = "80-001", City = "Gdansk", NIP = "5260001246" });
        }

        [Fact]
        public void InvoicePdfIsWrittenOnlyWithWorkshopSettings()
        {
            TestDatabase.Create();
            // A unique temporary name keeps runs from reading each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            var generator = new ReportGenerator { Template = template("fv_template.pdf") };
            // With no workshop settings stored, no PDF is produced and no file is left behind.
            Assert.False(generator.GenInvoiceReportPDF(invoice(), file));
            Assert.False(File.Exists(file));

            workshop();
            Assert.True(generator.GenInvoiceReportPDF(invoice(), file));
            string text = pageText(file);
            // The gross total is formatted with the current culture's N2 pattern, so the check
            // matches whatever separators that culture uses.
            foreach (string shown in new[] { "Warsztat Zielony", "NIP: 5260001246", "Jan Nowak", "01/03/2024", "2024-03-15", "Filtr oleju", "Robocizna", "23 %", 123M.ToString("N2") + " z" })
                Assert.Contains("(" + shown, text);
        }

        [Fact]
        public void RepairPdfShowsTheVehiclePartsServicesAndTotals()
        {
            TestDatabase.Create();
            workshop();
            var repair = new Repair
            {
                Net = 250M, Gross = 309M,
                Vehicle = new Vehicle { Number = "GD 12345", Producer = "Opel", Model = "Astra", BuildYear = 2015, Mileage = 120000, EngineSize = 1600, Client = new Client { Name = "Jan Nowak" } }
            };
            repair.RepairParts.Add(new RepairParts { Part = new Part { Name = "Filtr", Net = 100M, Gross = 123M } });
            repair.RepairServices.Add(new RepairServices { Service = new Service { Name = "Wymiana", Net = 50M, Gross = 62M }, Quantity = 3 });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            Assert.True(new ReportGenerator { Template = template("repair_template.pdf") }.GenRepairReportPDF(repair, file));
            string text = pageText(file);
            // Service totals are three times the unit amounts: 3 × 50 = 150 net, 3 × 62 = 186
            // gross. The totals 250 and 309 come from the repair itself.
            foreach (string shown in new[] { "Warsztat Zielony", "GD 12345", "1600 cm", "Filtr", "Wymiana", 123M.ToString("N2"), "150.00 z", "186.00 z", "250.00 z", "309.00 z" })
                Assert.Contains("(" + shown, text.Replace(",00 z", ".00 z"));
        }

        [Fact]
        public void TextTemplateGetsItsPlaceholdersAndItemRows()
        {
            TestDatabase.Create();
            workshop();
            var generator = new ReportGenerator
            {
                Template = "[WARSZTAT_NAZWA]|[NUMER]|[KLIENT_NAZWA]|[DATA_WYST]|{SZABLON_POZYCJE}|LICZNIK|.|NAZWA|x|ILOSC|;{SZABLON_POZYCJE}[POZYCJE]|[NIEZNANE]"
            };
            generator.GenInvoiceReport(invoice());
            // The block between the two {SZABLON_POZYCJE} markers is a row pattern. Its
            // pipe-separated tokens are joined with nothing between them, repeated once per item
            // with LICZNIK counting from 1, and written at [POZYCJE]. A placeholder the generator
            // does not know becomes NIEPOPRAWNA FORMUŁA, and the issue date appears as yyyy-MM-dd.
            Assert.Equal("Warsztat Zielony|01/03/2024|Jan Nowak|2024-03-01|1.Filtr olejux2;2.Robociznax1;|NIEPOPRAWNA FORMUŁA", generator.Report);

            var repair = new Repair();
            repair.RepairServices.Add(new RepairServices { Service = new Service { Net = 50M, Gross = 62M }, Quantity = 3 });
            generator.Template = "[NAPRAWA_USLUGI_NETTO]|[NAPRAWA_USLUGI_BRUTTO]";
            generator.GenRepairReport(repair);
            // The service totals are quantity times unit price: 3 × 50 = 150 and 3 × 62 = 186.
            Assert.Equal("150.00|186.00", generator.Report.Replace(',', '.'));
        }
    }
}
