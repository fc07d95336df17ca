/*
 * Fills report templates for a workshop's invoices and repairs, either as text with bracketed
 * placeholders or as a one-page PDF written over a template page. On the text path the caller sets
 * Template and calls GenInvoiceReport or GenRepairReport; these store the entity and run
 * GenReport, which loads the first Config row, copies Template into Report and replaces each
 * placeholder with the value RecognizeCommand returns. Save then writes Report to disk. On the PDF
 * path Template is read as the path of a PDF whose first page becomes the background, and text is
 * placed at fixed coordinates. The fields cfg, Invoice and Repair persist on the instance between
 * calls, and Template must be set before any generation.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RenteNex.Model;
using EFLib.MVVM.Model;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace RenteNex {
    /// <summary>
    /// One instance holds one result at a time: every generation overwrites Report, and the last
    /// Repair and Invoice passed in stay set for later calls.
    /// </summary>
    public class ReportGenerator {

        /// <summary>
        /// Returned by the PARTS and SERVICES placeholders when the repair has no parts or
        /// services, so the surrounding HTML table still gets one row.
        /// </summary>
        public const string EmptyRow = "<tr><td colspan=\"3\">Brak</td></tr>";

        #region Pola prywatne

        /// <summary>
        /// Workshop settings, reloaded from the first Config row at the start of every generation.
        /// The text path does not check it for null, so a missing row makes each workshop
        /// placeholder come out empty through the catch in RecognizeCommand.
        /// </summary>
        private Config cfg;
        /// <summary>
        /// Matches placeholders written as upper-case letters and underscores in square brackets,
        /// for example "[KLIENT_NAZWA]", capturing KLIENT_NAZWA in the CMD group; lower-case or
        /// digit-bearing names are not matched and stay in the output as written.
        /// </summary>
        private Regex formulaRegex;
        #endregion

        #region Konstruktor

        public ReportGenerator() {
            formulaRegex = new Regex(@"\[(?<CMD>[A-Z_]+)\]", RegexOptions.Compiled);
        }
        #endregion

        #region Właściwości publiczne
        /// <summary>
        /// Source of every repair placeholder and of the repair PDF. It is not cleared after a
        /// call, so a later invoice run still resolves repair placeholders from the last repair.
        /// </summary>
        public Repair Repair { get; set; }
        /// <summary>
        /// Source of every client, number, date, total and item placeholder and of the invoice PDF;
        /// like Repair it keeps its last value between calls.
        /// </summary>
        public Invoice Invoice { get; set; }
        /// <summary>
        /// Writes the current Report text, so GenInvoiceReport or GenRepairReport must run first.
        /// </summary>
        public void Save(string filename) {
            string path = Path.GetDirectoryName(filename);
            // A bare file name has an empty directory part, and the file then goes to the current
            // directory without creating anything.
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            File.WriteAllText(filename, Report);
        }
        #endregion

        #region Metody publiczne
        /// <summary>
        /// Stores the repair and fills the text template; read the result from Report or write it
        /// with Save.
        /// </summary>
        public void GenRepairReport(Repair repair) {
            Repair = repair;
            GenReport();
        }

        public void GenInvoiceReport(Invoice invoice) {
            Invoice = invoice;
            GenReport();
        }

        /// <summary>
        /// Returns false, before any file is created, when the Config table has no row. Template
        /// must hold the path of the PDF template here, not its text.
        /// </summary>
        public bool GenInvoiceReportPDF(Invoice invoice, string filename) {
            Invoice = invoice;
            return GenReportPDF(filename);
        }

        /// <summary>
        /// Same contract as the invoice PDF, but it lays out the vehicle, parts, services and
        /// totals of the repair.
        /// </summary>
        public bool GenRepairReportPDF(Repair repair, string filename) {
            Repair = repair;
            return GenRepairPDF(filename);
        }
        #endregion

        #region Metody prywatne
        private void GenReport() {
            // The repository is created with a new context on each call, so settings changed since
            // the last report are picked up.
            cfg = new EntityRepository<Config>(new DataEntities(Configuration.Instance.ConnString)).GetAll().FirstOrDefault();
            Report = Template;
            // Matches are collected once from the unmodified template, so text inserted by a
            // replacement value is never scanned for further placeholders.
            MatchCollection mc = formulaRegex.Matches(Report);
            string cmd = String.Empty;
            string cmdValue = String.Empty;
            foreach (Match m in mc) {
                cmd = m.Groups["CMD"].Value;
                cmdValue = RecognizeCommand(cmd);
                // Replace swaps every occurrence, so a placeholder used twice is filled at its
                // first match; its second match still calls RecognizeCommand but finds nothing
                // left to replace.
                Report = Report.Replace(m.Value, cmdValue);
            }
        }

        private bool GenReportPDF(string filename) {
            cfg = new EntityRepository<Config>(new DataEntities(Configuration.Instance.ConnString)).GetAll().FirstOrDefault();
            // Without workshop settings nothing is drawn and the output file is not opened.
            if (cfg == null) return false;
            //The following statements create three base objects. First, we create a Reader object to read our template file. Second, 
            //a rectangle object is created and we instruct it to replicate the size of the page we are reading from our template. 
            //And finally, we create a document object.
            PdfReader reader = new PdfReader(Template);
            // The new document copies the size, rotation included, of the template's first page so
            // the template can be laid onto it unscaled.
            Rectangle pagesize = reader.GetPageSizeWithRotation(1);
            Document document = new Document(pagesize);
            
            //Next, a file stream is created to create a new PDF which is being written into, then a Write object is created, and the document is opened for writing.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // FileMode.Create truncates an existing file of the same name; the writer streams the
            // document's pages into fs.
            PdfWriter writer = PdfWriter.GetInstance(document, fs);
            document.Open();
            
            // Direct content draws at absolute coordinates in points with the origin at the
            // bottom-left corner, so each y below is measured upward from the bottom edge.
            PdfContentByte cb = writer.DirectContent;
            
            //The following statements created the direct content layer object that virtually represents the document's content; we proceed by adding text to this layer.
            BaseFont bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            // CP1250 encoding lets the standard Times font show Polish letters such as ł;
            // NOT_EMBEDDED leaves the font to the viewer.
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 12);
           
            cb.BeginText();
            // Subtracting from the page height measures from the top: on a page 842 points high
            // this line sits at y 762, 80 points below the top edge, and the workshop lines step
            // down 15 points each.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, cfg.Workshop, 45, pagesize.Height - 80, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, cfg.Street, 45, pagesize.Height - 95, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0} {1}", cfg.Postal, cfg.City), 45, pagesize.Height - 110, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("NIP: {0}", cfg.NIP), 45, pagesize.Height - 125, 0);
            cb.EndText();

            cb.BeginText();
            // The client block sits 225 to 270 points below the top edge, in the same left column
            // as the workshop block.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Invoice.Client.Name, 45, pagesize.Height - 225, 0);
            cb.EndText();
            cb.BeginText();
            // A null street becomes an empty string. The postal code, city and identifier go
            // through string.Format, which renders null as empty, while Name is passed as it
            // stands.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Invoice.Client.Street ?? string.Empty, 45, pagesize.Height - 240, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0} {1}", Invoice.Client.Postal, Invoice.Client.City), 45, pagesize.Height - 255, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("NIP: {0}", Invoice.Client.Identifier), 45, pagesize.Height - 270, 0);
            cb.EndText();

            // FV Nr
            cb.SetFontAndSize(bf, 14);
            // The invoice number is drawn centred on x 430 at 14 points, and the size goes back to
            // 12 straight afterwards.
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, Invoice.Number, 430, pagesize.Height - 83, 0);
            cb.EndText();
            cb.SetFontAndSize(bf, 12);


            cb.BeginText();
            // The three dates are right-aligned to 45 points from the right edge, stepping down 15
            // points.
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatDate(Invoice.Issued), pagesize.Width - 45, pagesize.Height - 110, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatDate(Invoice.Delivered), pagesize.Width - 45, pagesize.Height - 125, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatDate(Invoice.Payment), pagesize.Width - 45, pagesize.Height - 140, 0);
            cb.EndText();

            // To zapłaty
            cb.BeginText();
            // The totals line uses a fixed y of 258 from the bottom edge rather than an offset
            // from the page height, so it keeps the same distance from the bottom on any page
            // size.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, formatMoney(Invoice.Net) + " zł.", 350, 258, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, formatMoney(Invoice.VAT) + " zł.", 420, 258, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatMoney(Invoice.Gross) + " zł.", pagesize.Width - 45, 258, 0);
            cb.EndText();
            cb.SetFontAndSize(bf, 14);
            cb.BeginText();
            // The gross amount is repeated at 14 points, 33 points lower, as the amount to pay.
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatMoney(Invoice.Gross) + " zł. ", pagesize.Width - 45, 225, 0);
            cb.EndText();
            cb.SetFontAndSize(bf, 12);

            int iPosition = 0;
            // Rows are placed downward from y 500 with no page break.
            int iTopPos = 500;
            foreach (var ir in Invoice.InvoiceItems) {
                iPosition = iPosition + 1;
                // The step comes before drawing, so item 1 sits at 482, item 2 at 464, and item 13
                // at 266; item 14 would land at 248, below the totals line at 258.
                iTopPos = iTopPos - 18;
                
                //lp
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, iPosition.ToString(), 45, iTopPos, 0);
                cb.EndText();
                //nazwa
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, ir.Title, 70, iTopPos, 0);
                cb.EndText();
                //ilość liczbowo
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, ir.Quantity.ToString(), 270, iTopPos, 0);
                cb.EndText();
                //netto
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, formatMoney(ir.Net), 300, iTopPos, 0);
                cb.EndText();
                //vat
                cb.BeginText();
                // A null rate leaves the column blank; otherwise the rate's own ToString is
                // followed by " %".
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, (ir.VatRate != null) ? ir.VatRate.ToString() + " %" : "", 350, iTopPos, 0);
                cb.EndText();
                //cena vat
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, formatMoney(ir.VAT), 400, iTopPos, 0);
                cb.EndText();
                //brutto
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, formatMoney(ir.Gross), 455, iTopPos, 0);
                cb.EndText();
                //wartość sumy pozycji
                cb.BeginText();
                // The item's total net is right-aligned to the same margin as the totals and the
                // dates.
                cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, formatMoney(ir.TotalNet), pagesize.Width - 45, iTopPos, 0);
                cb.EndText();

            }

            //The next statement gets the first page of the input document with the following statement, followed by the add template statement with the page object just created.

            PdfImportedPage page = writer.GetImportedPage(reader, 1);
            // The template's first page is placed at 0,0 at its own size, so every coordinate used
            // above lines up with the template's printed layout.
            cb.AddTemplate(page, 0, 0);
            //As a final operation, we close the just-open document, the stream, the input reader object, and the output writer object.

            document.Close();
            // Closing the document writes out the finished page before the stream and reader are
            // released.
            fs.Close();
            writer.Close();
            reader.Close();
            return true;
        }

        /// <summary>
        /// Lays out the repair report in the same way as the invoice PDF: workshop and vehicle data
        /// at fixed offsets from the top, then parts, services and totals in rows whose y moves
        /// down with the number of entries.
        /// </summary>
        private bool GenRepairPDF(string filename) {
            cfg = new EntityRepository<Config>(new DataEntities(Configuration.Instance.ConnString)).GetAll().FirstOrDefault();
            if (cfg == null) return false;
            //The following statements create three base objects. First, we create a Reader object to read our template file. Second, 
            //a rectangle object is created and we instruct it to replicate the size of the page we are reading from our template. 
            //And finally, we create a document object.
            PdfReader reader = new PdfReader(Template);
            Rectangle pagesize = reader.GetPageSizeWithRotation(1);
            Document document = new Document(pagesize);

            //Next, a file stream is created to create a new PDF which is being written into, then a Write object is created, and the document is opened for writing.
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            PdfWriter writer = PdfWriter.GetInstance(document, fs);
            document.Open();

            PdfContentByte cb = writer.DirectContent;

            //The following statements created the direct content layer object that virtually represents the document's content; we proceed by adding text to this layer.
            BaseFont bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            // The repair layout uses 11-point regular text and 12-point bold headers.
            cb.SetFontAndSize(bf, 11);

            // Wystawca
            cb.BeginText();
            // The workshop lines sit in a column at x 155, 18 points apart.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, cfg.Workshop, 155, pagesize.Height - 75, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0}, {1} {2}", cfg.Street, cfg.Postal, cfg.City), 155, pagesize.Height - 93, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0}", cfg.NIP), 155, pagesize.Height - 111, 0);
            cb.EndText();

            // Dane pojazdu
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.Client.Name, 155, pagesize.Height - 153, 0);
            cb.EndText();
            cb.BeginText();
            // Vehicle lines step down 18 points from 153 below the top edge. Only VIN is
            // null-coalesced; the other values are passed as they stand.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.VIN ?? string.Empty, 155, pagesize.Height - 153 - 18, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.Number, 155, pagesize.Height - 153 - 36, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.Producer, 155, pagesize.Height - 153 - 54, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.Model, 155, pagesize.Height - 153 - 72, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.BuildYear.ToString(), 155, pagesize.Height - 153 - 90, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, Repair.Vehicle.Mileage.ToString(), 155, pagesize.Height - 153 - 108, 0);
            cb.EndText();
            cb.BeginText();
            // The engine size is formatted into the text followed by the cm³ unit; the CP1250
            // encoding is also what has to carry the ³ character.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0} cm³", Repair.Vehicle.EngineSize), 155, pagesize.Height - 153 - 126, 0);
            cb.EndText();

            // Pozycje
            int offset = 510;
            // offset starts at 510 from the bottom and is lowered before each row. With two parts
            // the rows fall at 493 and 476, and after the 30-point gap the services header is at
            // 446.
            foreach (var part in Repair.RepairParts) {
                offset -= 17;
                // Nazwa
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, part.Part.Name, 68, offset, 0);
                cb.EndText();
                cb.BeginText();
                // N2 uses the current culture's group and decimal separators.
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, part.Part.Net.ToString("N2"), 383, offset, 0);
                cb.EndText();
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, part.Part.Gross.ToString("N2"), pagesize.Width - 45, offset, 0);
                cb.EndText();
            }
            // The header sits below the last part row, so everything after it moves down as the
            // parts list grows.
            offset -= 30;

            // Each switch between bold and regular text creates the font again and sets it on the
            // content; the fill colour is reset to black each time.
            bf = BaseFont.CreateFont(BaseFont.TIMES_BOLD, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 12);
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Usługi", 58, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Ilość", 298, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Netto", 383, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Brutto", 518, offset, 0);
            cb.EndText();
            // With the two-part example the first service row lands at 416, because this 15-point
            // gap and the 15-point step in the loop both apply.
            offset -= 15;

            bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 11);
            // Usługi
            foreach (var serv in Repair.RepairServices) {
                offset -= 15;
                // Nazwa
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, serv.Service.Name, 68, offset, 0);
                cb.EndText();
                cb.BeginText();
                // The quantity is right-aligned at x 308, so its digits end just after the "Ilość"
                // header, which starts at 298.
                cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, serv.Quantity.ToString(), 308, offset, 0);
                cb.EndText();
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, serv.Service.Net.ToString("N2"), 383, offset, 0);
                cb.EndText();
                cb.BeginText();
                cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, serv.TotalGross.ToString("N2"), pagesize.Width - 45, offset, 0);
                cb.EndText();
            }
            // Continuing the example with two services at 416 and 401, the summary header falls at
            // 371.
            offset -= 30;

            bf = BaseFont.CreateFont(BaseFont.TIMES_BOLD, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 12);
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Podsumowanie", 58, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Netto", 383, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Brutto", 518, offset, 0);
            cb.EndText();
            // The parts subtotal row follows 30 points lower; in the example it is at 341,
            // services at 321 and the total at 301.
            offset -= 30;
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Części", 68, offset, 0);
            cb.EndText();

            bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 11);
            cb.BeginText();
            // The subtotals use "0.00", which has no group separator: 1234.5 prints as "1234.50
            // zł.", while the N2 rows above would show "1,234.50" under an en-US culture.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0:0.00} zł.", Repair.RepairParts.Sum(x => x.Part.Net)), 383, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, string.Format("{0:0.00} zł.", Repair.RepairParts.Sum(x => x.Part.Gross)), pagesize.Width - 45, offset, 0);
            cb.EndText();
            offset -= 20;
            bf = BaseFont.CreateFont(BaseFont.TIMES_BOLD, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 11);
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Usługi", 68, offset, 0);
            cb.EndText();
            cb.BeginText();

            bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 11);
            // The services subtotal adds the services' total net values, so quantities are
            // included, unlike the per-part net sum above.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0:0.00} zł.", Repair.RepairServices.Sum(x => x.TotalNet)), 383, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, string.Format("{0:0.00} zł.", Repair.RepairServices.Sum(x => x.TotalGross)), pagesize.Width - 45, offset, 0);
            cb.EndText();
            offset -= 20;
            bf = BaseFont.CreateFont(BaseFont.TIMES_BOLD, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 12);
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Suma", 68, offset, 0);
            cb.EndText();
            bf = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1250, BaseFont.NOT_EMBEDDED);
            cb.SetColorFill(BaseColor.Black);
            cb.SetFontAndSize(bf, 11);
            cb.BeginText();
            // The grand total comes from Repair.Net and Repair.Gross as stored, not from adding
            // the two subtotals drawn above.
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, string.Format("{0:0.00} zł.", Repair.Net), 383, offset, 0);
            cb.EndText();
            cb.BeginText();
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, string.Format("{0:0.00} zł.", Repair.Gross), pagesize.Width - 45, offset, 0);
            cb.EndText();

            //The next statement gets the first page of the input document with the following statement, followed by the add template statement with the page object just created.
            PdfImportedPage page = writer.GetImportedPage(reader, 1);
            // The template page is added as for invoices, aligned at the origin.
            cb.AddTemplate(page, 0, 0);
            //As a final operation, we close the just-open document, the stream, the input reader object, and the output writer object.

            document.Close();
            fs.Close();
            writer.Close();
            reader.Close();

            return true;
        }

        /// <summary>
        /// Holds template markup for the text path, and the file path of a PDF template for both
        /// PDF methods.
        /// </summary>
        public string Template { get; set; }
        /// <summary>
        /// Written only by GenReport and by the POZYCJE case, which removes the item template block
        /// from it.
        /// </summary>
        public string Report { get; private set; }
        /// <summary>
        /// Maps one placeholder name to its text. Workshop fields come from cfg, client, number,
        /// date and total fields from Invoice, and the NAPRAWA_, AUTO_, PARTS and SERVICES fields
        /// from Repair.
        /// </summary>
        private string RecognizeCommand(string command) {
            try {
                switch (command.ToUpper()) {

                    case "WARSZTAT_NAZWA":
                        return cfg.Workshop;
                    case "WARSZTAT_ULICA":
                        return cfg.Street;
                    case "WARSZTAT_MIASTO":
                        return string.Format("{0} {1}", cfg.Postal, cfg.City);
                    case "WARSZTAT_ADRES":
                        return cfg.FullName;
                    case "WARSZTAT_NIP":
                        return cfg.NIP;

                    // With no invoice set, these lookups throw a NullReferenceException and the
                    // catch turns them into an empty string.
                    case "KLIENT_NAZWA":
                        return Invoice.Client.Name;
                    case "KLIENT_ULICA":
                        return Invoice.Client.Street;
                    case "KLIENT_MIASTO":
                        return string.Format("{0} {1}", Invoice.Client.Postal, Invoice.Client.City);
                    case "KLIENT_NIP":
                        return Invoice.Client.Identifier;

                    case "NUMER":
                        return Invoice.Number;
                    case "DATA_WYST":
                        return formatDate(Invoice.Issued);
                    case "DATA_DOST":
                        return formatDate(Invoice.Delivered);
                    case "DATA_PLAT":
                        return formatDate(Invoice.Payment);

                    case "SUMA_NETTO":
                        return formatMoney(Invoice.Net);
                    case "SUMA_VAT":
                        return formatMoney(Invoice.VAT);
                    case "SUMA_BRUTTO":
                        return formatMoney(Invoice.Gross);

                    // Expands the item list. The row template is the text between two
                    // {SZABLON_POZYCJE} markers; it is repeated once per invoice item with its
                    // |...| tokens filled in.
                    case "POZYCJE":
                        StringBuilder sb = new StringBuilder();
                        // The pattern is matched against Template, not Report. [^\{]+ means the
                        // row template cannot contain a '{' character.
                        Match m = Regex.Match(Template, @"\{SZABLON_POZYCJE\}([^\{]+)\{SZABLON_POZYCJE\}");
                        string template = m.Groups[1].Value;
                        int i = 0;
                        // The counter starts at 1 for the first item, so |LICZNIK| shows 1, 2, 3
                        // and so on.
                        foreach (InvoiceItems iItem in Invoice.InvoiceItems) {
                            i++;
                            string text = template;
                            text = text.Replace("|LICZNIK|", i.ToString());
                            text = text.Replace("|NAZWA|", iItem.Title);
                            text = text.Replace("|ILOSC|", iItem.Quantity.ToString());
                            text = text.Replace("|NETTO|", formatMoney(iItem.Net));
                            text = text.Replace("|STAWKA|", (iItem.VatRate != null) ? iItem.VatRate.ToString() + " %" : "");
                            text = text.Replace("|VAT|", formatMoney(iItem.VAT));
                            text = text.Replace("|BRUTTO|", formatMoney(iItem.Gross));
                            text = text.Replace("|POZ_SUM_NETTO|", formatMoney(iItem.TotalNet));
                            sb.Append(text);
                        }
                        // Removes the marker block from Report so only the filled rows remain. If
                        // the template has no block, m.Value is empty, string.Replace throws, and
                        // the catch makes the whole list an empty string.
                        Report = Report.Replace(m.Value, "");
                        return sb.ToString();

                    case "NAPRAWA_CZESCI_BRUTTO":
                        // The repair amounts use "0.00", so they have no group separator and no
                        // currency suffix, unlike the PDF.
                        return string.Format("{0:0.00}", Repair.RepairParts.Sum(x => x.Part.Gross));

                    case "NAPRAWA_USLUGI_BRUTTO":
                        return string.Format("{0:0.00}", Repair.RepairServices.Sum(x => x.TotalGross));

                    case "NAPRAWA_CZESCI_NETTO":
                        return string.Format("{0:0.00}", Repair.RepairParts.Sum(x => x.Part.Net));

                    case "NAPRAWA_USLUGI_NETTO":
                        return string.Format("{0:0.00}", Repair.RepairServices.Sum(x => x.TotalNet));

                    case "NAPRAWA_NETTO":
                        return string.Format("{0:0.00}", Repair.Net);

                    case "NAPRAWA_BRUTTO":
                        return string.Format("{0:0.00}", Repair.Gross);

                    case "AUTO_WLASCICIEL":
                        // The owner is reached through the vehicle's client; any null along this
                        // chain ends in the catch and gives an empty string.
                        return Repair.Vehicle.Client.Name;

                    case "AUTO_VIN":
                        return Repair.Vehicle.VIN;

                    case "AUTO_REJ":
                        return Repair.Vehicle.Number;

                    case "AUTO_MARKA":
                        return Repair.Vehicle.Producer;

                    case "AUTO_MODEL":
                        return Repair.Vehicle.Model;

                    case "AUTO_ROK":
                        // The year and the mileage use the default number format of the current
                        // culture.
                        return Repair.Vehicle.BuildYear.ToString();

                    case "AUTO_PRZEBIEG":
                        return Repair.Vehicle.Mileage.ToString();

                    case "AUTO_SILNIK":
                        return string.Format("{0} cm³", Repair.Vehicle.EngineSize);

                    case "PARTS":
                        // An empty parts list produces EmptyRow instead of no rows.
                        if (Repair.RepairParts.Count == 0) {
                            return EmptyRow;
                        } else {
                            string partsTable = string.Empty;
                            // Builds one three-cell row per part: name, net and gross, both in N2.
                            // The names are inserted without HTML escaping.
                            Repair.RepairParts.ToList().ForEach(x =>
                                partsTable += string.Format(@"<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                                x.Part.Name,
                                x.Part.Net.ToString("N2"),
                                x.Part.Gross.ToString("N2")
                            ));
                            return partsTable;
                        }

                    case "SERVICES":
                        if (Repair.RepairServices.Count == 0) {
                            return EmptyRow;
                        } else {
                            string servicesTable = string.Empty;
                            // Service rows have four cells: name, unit net, quantity, and total
                            // gross for that quantity.
                            Repair.RepairServices.ToList().ForEach(x => servicesTable += string.Format(@"<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
                                x.Service.Name,
                                x.Service.Net.ToString("N2"),
                                x.Quantity,
                                x.TotalGross.ToString("N2")
                            ));
                            return servicesTable;
                        }

                    default:
                        // An unknown name is replaced by this literal text, so a misspelled
                        // placeholder shows up in the output.
                        return "NIEPOPRAWNA FORMUŁA";
                }
            } catch {
                return string.Empty;
            }
        }

        private string formatMoney(decimal amount) {
            // N2 gives two decimals and group separators from the current culture, for example
            // 1234.5 becomes "1,234.50" under en-US.
            return amount.ToString("N2");
        }

        private string formatDate(DateTime date) {
            // Dates are shown as year, month and day joined by hyphens, with a four-digit year and
            // two-digit month and day; no time part is shown.
            return date.ToString("yyyy-MM-dd");
        }

        #endregion
    }
}
