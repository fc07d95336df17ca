/*
 * Drives the invoice list: it loads invoices from the repository, optionally narrowed by an
 * InvoiceFilter, and sorts them by newest issue date first, then by number descending. Assigning
 * InvoiceCriteria, directly or through the filter dialog's FilterChanged event, reloads the list
 * at once. The Print command fills a PDF template for the selected invoice, writes the result
 * under a Faktury folder in the application directory and opens it through the shell.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using AccountingLib.Base;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using iTextSharp.text;
using iTextSharp.text.pdf;
using RenteNex.Model;
using RenteNex.View;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
    public class InvoiceMasterViewModel : EntityMasterDetailViewModel<Invoice, InvoiceWindowViewModel, InvoiceWindow>
    {
        InvoiceFilter activeFilter;

        public InvoiceMasterViewModel(DataEntities context)
            : base(context, true)
        {
            Filter = new RelayCommand(o => showFilterDialog());
            // The first lambda is the can-execute check, so printing is unavailable while nothing
            // is selected.
            Print = new RelayCommand(o => IsSelected, o => printInvoicePDF());
        }

        public ICommand Print { get; set; }
        public ICommand Filter { get; set; }
        public InvoiceFilter InvoiceCriteria
        {
            get { return activeFilter; }
            // Every assignment reloads Items, even when the same criteria object is set again;
            // null removes the filter.
            set
            {
                activeFilter = value;
                FetchItems();
            }
        }

        protected override void FetchItems()
        {
            IQueryable<Invoice> invoices = Repository.GetAll()
                .OrderByDescending(x => x.Issued)
                .ThenByDescending(x => x.Number);

            if (InvoiceCriteria != null)
            {
                invoices = invoices.Where(InvoiceCriteria.CreateQuery()).AsQueryable();
            }

            // The collection is rebuilt and replaced rather than updated in place.
            Items = new EntityObservableCollection<Invoice>(invoices
                .OrderByDescending(x => x.Issued)
                .ThenByDescending(x => x.Number), Context);
        }

        private void printInvoice()
        {
            string NEW_FILE = String.Format("{0}\\Faktury\\{1}.html", Directory.GetCurrentDirectory(), Selected.GUID);
            string file = File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), "faktura.html"));

            ReportGenerator repGen = new ReportGenerator();
            repGen.Template = file;
            repGen.GenInvoiceReport(Selected);
            repGen.Save(NEW_FILE);
            Process.Start(NEW_FILE);
        }

        private void printInvoicePDF()
        {
            // The timestamp, to the second, keeps repeated prints of one invoice from overwriting
            // each other: GUID_yyyyMMdd_HHmmss.pdf.
            string NEW_FILE = String.Format("{0}\\Faktury\\{1}_{2}.pdf", AppDomain.CurrentDomain.BaseDirectory, Selected.GUID, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fv_template.pdf");
            string folder = System.IO.Path.GetDirectoryName(NEW_FILE);
            // The folder is created on first use outside the try block, so a failure here is not
            // shown in the message box.
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            ReportGenerator repGen = new ReportGenerator();
            repGen.Template = file;

            try
            {
                // The file is opened only when generation reports success; UseShellExecute hands
                // it to the program the system associates with PDF files.
                if (repGen.GenInvoiceReportPDF(Selected, NEW_FILE))
                {
                    using (Process pr = new Process())
                    {
                        pr.StartInfo = new ProcessStartInfo(NEW_FILE);
                        pr.StartInfo.CreateNoWindow = false;
                        pr.StartInfo.UseShellExecute = true;
                        pr.Start();
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Err", MessageBoxButton.OK);
            }
        }

        private void showFilterDialog()
        {
            FindInvoiceWindow window = new FindInvoiceWindow();
            FindWindowViewModel<InvoiceFilter> viewModel = new FindWindowViewModel<InvoiceFilter>(InvoiceCriteria);

            window.DataContext = viewModel;
            viewModel.DialogResult = window.DialogResultDelegate();

            window.Owner = Utility.GetActiveWindow();
            // The handler is attached before ShowDialog, which blocks until the window closes, so
            // it is in place for changes made in the dialog.
            viewModel.FilterChanged += vm_FilterChanged;
            window.ShowDialog();
        }

        private void vm_FilterChanged(object sender, FilterEventArgs<InvoiceFilter> e)
        {
            InvoiceCriteria = e.Criteria;
        }
    }
}
