/*
 * Edits one invoice in a dialog: its header fields, its client and a list of line items bound to
 * the entity's own item collection. A new invoice gets a number generated from its issue month,
 * and changing the issue date regenerates it; an existing invoice shows its stored number and
 * client name. Lines can be added blank, removed by selection, or replaced all at once by the
 * parts and services of a chosen repair. Just before saving, the header totals are recomputed from
 * the lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AccountingLib.Base;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;
using RenteNex.View;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
    public class InvoiceWindowViewModel : EntityDialogViewModel<Invoice>
    {
        private bool autoCalc;
        private String clientName;

        public InvoiceWindowViewModel(DataEntities context) : this(context, null) { }
        public InvoiceWindowViewModel(DataEntities context, int? key) : base(context, key)
        {
            // InvoiceItems must exist before AutoCalc is set below, because the AutoCalc setter
            // walks this collection.
            InvoiceItems = new EntityObservableCollection<InvoiceItems>(Entity.InvoiceItems, Context);
            AutoCalc = true;

            AddItem = new RelayCommand(o => addInvoiceItem());
            FindClient = new RelayCommand(o => findClient());
            // Loading repair items is enabled only after a client is chosen, because the repair
            // list is given the invoice's client id.
            LoadRepairItems = new RelayCommand(o => !string.IsNullOrWhiteSpace(ClientName), o => findRepair());
            DeleteItem = new RelayCommand(o => deleteInvoiceItems());

            if(CRUD == EFLib.MVVM.ViewModel.Dialogs.CRUD.Create)
            {
                genNumber();
            }
            else
            {
                // Entity.Client is read here, so an existing invoice is expected to have a client.
                ClientName = Entity.Client.Name;
            }
        }
        public ICommand AddItem { get; set; }
        public ICommand DeleteItem { get; set; }
        public ICommand FindClient { get; set; }
        public ICommand LoadRepairItems { get; set; }
        public String ClientName
        {
            get { return clientName; }
            set
            {
                clientName = value;
                OnPropertyChanged(() => ClientName);
            }
        }
        public DateTime IssuedField
        {
            get { return Entity.Issued; }
            set
            {
                Entity.Issued = value;
                OnPropertyChanged(() => IssuedField);

                // Only new invoices are renumbered, so changing the date of a saved invoice keeps
                // its number even if the month changes.
                if (CRUD == EFLib.MVVM.ViewModel.Dialogs.CRUD.Create)
                {
                    genNumber();
                }
            }
        }
        public String NumberField
        {
            get { return Entity.Number; }
            set
            {
                Entity.Number = value;
                OnPropertyChanged(() => NumberField);
            }
        }
        public EntityObservableCollection<InvoiceItems> InvoiceItems { get; set; }
        public bool AutoCalc
        {
            get { return autoCalc; }
            set
            {
                autoCalc = value;
                OnPropertyChanged(() => AutoCalc);
                // The dialog-wide switch is pushed to every current line; lines added later copy
                // it in createInvoiceItem.
                InvoiceItems.ToList().ForEach(x => x.AutoCalc = value);
            }
        }

        protected override bool IsValid
        {
            get { return !String.IsNullOrWhiteSpace(ClientName) && !String.IsNullOrWhiteSpace(Entity.Number); }
        }

        protected override void OnPreSaveDialog()
        {
            base.OnPreSaveDialog();
            // Header totals are recomputed from the line values just before saving; gross is net
            // plus VAT rather than the sum of item gross values.
            Entity.Net = InvoiceItems.Sum(x => x.TotalNet);
            // Each line's VAT is multiplied by its quantity, while TotalNet is taken as is; for
            // example, lines with VAT 2.30 × 3 and 4.60 × 1 give 11.50.
            Entity.VAT = InvoiceItems.Sum(x => x.VAT * x.Quantity);
            Entity.Gross = Entity.Net + Entity.VAT;
        }

        private void deleteInvoiceItems()
        {
            // The selected lines are copied to a list first, so the collection is not changed
            // while it is being enumerated.
            var itemsToRemove = InvoiceItems.Where(x => x.IsSelected).ToList();
            foreach (var item in itemsToRemove)
            {
                InvoiceItems.Remove(item);
            }
        }

        private void findClient()
        {
            var window = new ClientListWindow();

            window.Owner = Utility.GetActiveWindow();

            var viewModel = new ClientListWindowViewModel(Context);

            viewModel.DialogResult = window.DialogResultDelegate();
            window.DataContext = viewModel;

            // The chosen client comes back through OnClientChanged, which is attached before the
            // blocking ShowDialog call.
            viewModel.OnClientChanged += vm_OnClientChanged;
            window.ShowDialog();
        }

        private void findRepair()
        {
            var window = new RepairListWindow();

            window.Owner = Utility.GetActiveWindow();

            var viewModel = new RepairListWindowViewModel(Context);

            viewModel.DialogResult = window.DialogResultDelegate();
            window.DataContext = viewModel;

            // The repair list receives the invoice's current client id, and the handler is
            // attached before the blocking ShowDialog call.
            viewModel.ClientId = Entity.ClientId;
            viewModel.OnRepairChanged += vm_OnRepairChanged;
            window.ShowDialog();
        }

        private void vm_OnRepairChanged(object sender, EventArgs e)
        {
            var repair = (sender as RepairListWindowViewModel).Selected;

            // Existing lines are cleared first, so choosing a repair replaces every line already
            // on the invoice, including lines added by hand.
            InvoiceItems.Clear();

            foreach (var part in repair.RepairParts.Select(x => x.Part))
            {
                // A repair uses a part row once (part.Quantity is the warehouse stock). VAT is
                // recomputed from net and rate instead of taken from the part, while gross comes
                // from the part as stored.
                createInvoiceItem(part.Name, 1, part.VatRate, part.Net, Accounting.VatFromNet(part.Net, part.VatRate), part.Gross);
            }
            foreach (var repairService in repair.RepairServices)
            {
                // Services are billed as many times as the repair row records.
                var service = repairService.Service;
                createInvoiceItem(service.Name, repairService.Quantity, service.VatRate, service.Net, Accounting.VatFromNet(service.Net, service.VatRate), service.Gross);
            }
        }

        private void vm_OnClientChanged(object sender, EventArgs e)
        {
            var client = (sender as ClientListWindowViewModel).Selected;
            ClientName = client.Name;
            // Both values are needed: ClientName feeds validation and the repair command, and
            // ClientId is what the invoice stores.
            Entity.ClientId = client.ClientId;
        }

        private void genNumber()
        {
            // One above the highest sequence number (the leading digits before the first "/")
            // stored for the issue month and year. Example: "01/03/2024" and "04/03/2024" give
            // "05/03/2024"; a number without leading digits counts as 0.
            int lastNumber = Repository
                .Query(x => x.Issued.Year == Entity.Issued.Year && x.Issued.Month == Entity.Issued.Month)
                .Select(x => x.Number).ToList()
                .Select(x => new string((x ?? string.Empty).TakeWhile(char.IsDigit).ToArray()))
                .Select(x => x.Length == 0 ? 0 : int.Parse(x))
                .DefaultIfEmpty(0).Max();

            // Sequence and month are padded to two digits; a sequence of 100 or more prints in
            // full.
            NumberField = String.Format("{0:00}/{1:00}/{2}", lastNumber + 1, Entity.Issued.Month, Entity.Issued.Year);
        }

        private void addInvoiceItem()
        {
            createInvoiceItem(string.Empty, 1, 23, 0, 0, 0);            
        }

        void createInvoiceItem(string title, int quantity, int vatRate, decimal net, decimal vat, decimal gross)
        {
            var ii = new InvoiceItems();
            ii.TitleField = title;
            // AutoCalc is copied before any amount is assigned, so each following field setter
            // runs under the dialog's current mode; Invoice is set last to tie the line to this
            // invoice.
            ii.AutoCalc = AutoCalc;
            ii.QuantityField = quantity;
            ii.VatRateField = vatRate;
            ii.NetField = net;
            ii.VATField = vat;
            ii.GrossField = gross;
            ii.Invoice = Entity;
            InvoiceItems.Add(ii);
        }
    }
}
