/*
 * Tests the invoice dialog view model: how numbers follow the issue month, how item amounts are
 * derived with and without AutoCalc, how totals are summed on save, how a client and a repair's
 * items are picked, and how InvoiceFilter builds its predicate. The client and repair list view
 * models are driven directly. join hooks their events to the dialog's private handlers, so a pick
 * reaches the dialog through its own handler. Saves go through TestDatabase.Save, and the results
 * are read back in a new context.
 */
using System;
using System.Linq;
using System.Reflection;
using RenteNex.Model;
using RenteNex.ViewModel;
using Xunit;

namespace RenteNex.Tests
{
    public class InvoiceTests
    {
        /// <summary>
        /// Subscribes the dialog's handler to a list view model's event, as findClient and
        /// findRepair do before they open the list window.
        /// </summary>
        private static void join(object list, string eventName, InvoiceWindowViewModel dialog, string handler)
        {
            // The handler has to be a private instance method whose signature fits the event's
            // delegate type. A wrong name leaves method null, and CreateDelegate then throws.
            var method = typeof(InvoiceWindowViewModel).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            var ev = list.GetType().GetEvent(eventName);
            // The delegate is bound to this dialog instance, so the handler updates that dialog.
            ev.AddEventHandler(list, Delegate.CreateDelegate(ev.EventHandlerType, dialog, method));
        }

        private static Client client(string name)
        {
            return TestDatabase.Add(new Client { Name = name });
        }

        [Fact]
        public void NumberFollowsTheHighestStoredNumberOfTheIssueMonth()
        {
            TestDatabase.Create();
            var owner = client("Jan Nowak");
            // 02/03/2024 was deleted; "x" has no sequence number.
            foreach (var stored in new[] { Tuple.Create("01/03/2024", new DateTime(2024, 3, 1)), Tuple.Create("03/03/2024", new DateTime(2024, 3, 31)), Tuple.Create("x", new DateTime(2024, 4, 2)) })
                TestDatabase.Add(new Invoice { ClientId = owner.ClientId, Number = stored.Item1, Issued = stored.Item2, Delivered = stored.Item2, Payment = stored.Item2, GUID = Guid.NewGuid() });

            // The issue date starts as today, and today's month is expected to hold no stored
            // number, so its numbering begins at 01.
            var dialog = new InvoiceWindowViewModel(TestDatabase.Context());
            Assert.Equal(DateTime.Today, dialog.IssuedField);
            Assert.Equal(string.Format("01/{0:00}/{1}", DateTime.Today.Month, DateTime.Today.Year), dialog.NumberField);
            dialog.IssuedField = new DateTime(2024, 3, 15);
            // March holds 01 and 03, the latter issued on the 31st. The next number is one past
            // the highest, 04, not the count plus one.
            Assert.Equal("04/03/2024", dialog.NumberField);
            dialog.IssuedField = new DateTime(2024, 4, 15);
            // April holds only "x", so numbering there starts again at 01.
            Assert.Equal("01/04/2024", dialog.NumberField);
        }

        [Fact]
        public void ItemsDeriveAmountsWithAutoCalcAndTotalsAreSummedOnSave()
        {
            TestDatabase.Create();
            var owner = client("Jan Nowak");
            var dialog = new InvoiceWindowViewModel(TestDatabase.Context());
            dialog.AddItem.Execute(null);
            var item = dialog.InvoiceItems.Single();
            // A new item starts with quantity 1 and a VAT rate of 23.
            Assert.Equal(1, item.Quantity);
            Assert.Equal(23, item.VatRate);
            item.NetField = 100M;
            // With AutoCalc on, setting the net fills the rest: 100 × 23% = 23 VAT, 123 gross.
            Assert.Equal(23M, item.VAT);
            Assert.Equal(123M, item.Gross);
            item.QuantityField = 3;
            // The total net is quantity times unit net: 3 × 100 = 300.
            Assert.Equal(300M, item.TotalNet);
            item.GrossField = 246M;
            // Entering a gross works backwards: 246 / 1.23 = 200 net, so VAT is 46.
            Assert.Equal(200M, item.Net);
            Assert.Equal(46M, item.VAT);
            item.VatRateField = null;
            // With no VAT rate, VAT is 0 and the gross equals the net.
            Assert.Equal(0M, item.VAT);
            Assert.Equal(200M, item.Gross);

            // With AutoCalc off, typed amounts are left as they are; the gross stays 0 after the
            // net and VAT are set, and setting the gross leaves the net alone.
            dialog.AutoCalc = false;
            dialog.AddItem.Execute(null);
            var typed = dialog.InvoiceItems.Last();
            typed.NetField = 10M;
            typed.VATField = 1M;
            Assert.Equal(0M, typed.Gross);
            typed.GrossField = 11M;
            Assert.Equal(10M, typed.Net);
            typed.QuantityField = 2;
            // A third item is added and then selected, so DeleteItem removes it before the save.
            dialog.AddItem.Execute(null);
            dialog.InvoiceItems.Last().IsSelected = true;
            dialog.DeleteItem.Execute(null);

            // The save command is still disabled before a client is set.
            Assert.False(dialog.Save.CanExecute(null));
            dialog.ClientName = owner.Name;
            dialog.Entity.ClientId = owner.ClientId;
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
            {
                var invoice = context.Set<Invoice>().Single();
                Assert.Equal(2, invoice.InvoiceItems.Count);
                // The expected sums are quantity times unit amounts over the two kept items: net 3
                // × 200 + 2 × 10 = 620, VAT 3 × 0 + 2 × 1 = 2, gross 3 × 200 + 2 × 11 = 622.
                Assert.Equal(620M, invoice.Net);
                Assert.Equal(2M, invoice.VAT);
                Assert.Equal(622M, invoice.Gross);
            }
        }

        [Fact]
        public void ClientIsPickedFromTheListAndTheRepairItemsReplaceTheOthers()
        {
            TestDatabase.Create();
            client("Anna Kos");
            var vehicle = TestDatabase.Add(new Vehicle { Client = new Client { Name = "Jan Nowak" }, Number = "GD 1" });
            var part = TestDatabase.Add(new Part { Name = "Filtr", Quantity = 2, VatRate = 23, Net = 100M, Gross = 123M, Warehouse = new Warehouse { Name = "Główny" } });
            var service = TestDatabase.Add(new Service { Name = "Wymiana", VatRate = 8, Net = 50M, Gross = 54M });
            var repair = new Repair { VehicleId = vehicle.VehicleId, Received = DateTime.Today };
            repair.RepairParts.Add(new RepairParts { PartId = part.PartId });
            repair.RepairServices.Add(new RepairServices { ServiceId = service.ServiceId, Quantity = 3 });
            TestDatabase.Add(repair);
            // This second repair belongs to another client key, so the repair list filtered by Jan
            // Nowak's key has to leave it out, or Single below would throw.
            TestDatabase.Add(new Repair { Vehicle = new Vehicle { ClientId = 1, Number = "KR 2" } });

            var dialog = new InvoiceWindowViewModel(TestDatabase.Context());
            // Repair items cannot be loaded until a client is chosen.
            Assert.False(dialog.LoadRepairItems.CanExecute(null));
            // The list shares the dialog's context, and its DialogResult does nothing, so Save can
            // run without a window.
            var clients = new ClientListWindowViewModel(dialog.Context) { DialogResult = r => { } };
            join(clients, "OnClientChanged", dialog, "vm_OnClientChanged");
            Assert.Equal(new[] { "Anna Kos", "Jan Nowak" }, clients.Items.Select(x => x.Name));
            clients.Selected = clients.Items[1];
            // Saving the list raises OnClientChanged; the dialog's handler then takes the client's
            // name and enables loading repair items.
            clients.Save.Execute(null);
            Assert.Equal("Jan Nowak", dialog.ClientName);
            Assert.True(dialog.LoadRepairItems.CanExecute(null));

            // A blank item is added and the repair is then picked twice. The final list below
            // holds exactly one part row and one service row, so loading replaces the existing
            // items rather than appending to them.
            dialog.AddItem.Execute(null);
            for (int i = 0; i < 2; i++)
            {
                var repairs = new RepairListWindowViewModel(dialog.Context) { DialogResult = r => { } };
                repairs.ClientId = dialog.Entity.ClientId;
                join(repairs, "OnRepairChanged", dialog, "vm_OnRepairChanged");
                repairs.Selected = repairs.Items.Single();
                repairs.Save.Execute(null);
            }

            Assert.Equal(new[] { "Filtr", "Wymiana" }, dialog.InvoiceItems.Select(x => x.Title));
            // The service's VAT is 50 net × 8% = 4.
            Assert.Equal(4M, dialog.InvoiceItems[1].VAT);
            // One part row used once, though two are in stock; the service done three times.
            Assert.Equal(new[] { 1, 3 }, dialog.InvoiceItems.Select(x => x.Quantity));
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
            {
                var invoice = context.Set<Invoice>().Single();
                Assert.Equal("Jan Nowak", invoice.Client.Name);
                Assert.Equal(new[] { "Filtr", "Wymiana" }, invoice.InvoiceItems.Select(x => x.Title).OrderBy(x => x));
            }
        }

        [Fact]
        public void InvoiceFilterNarrowsByClientDatesAndInclusiveAmounts()
        {
            var nowak = new Client { Name = "Jan Nowak", Identifier = "5260001246" };
            var invoices = new[]
            {
                new Invoice { Client = nowak, Issued = new DateTime(2024, 3, 1), Net = 100M, Gross = 123M },
                new Invoice { Client = nowak, Issued = new DateTime(2024, 3, 31), Net = 200M, Gross = 246M },
                new Invoice { Client = new Client { Name = "Anna Kos" }, Issued = new DateTime(2024, 4, 1), Net = 300M, Gross = 369M },
            };
            Assert.Equal(3, invoices.Count(new InvoiceFilter().CreateQuery()));
            // The client name matches regardless of case, and "526" matches part of the
            // identifier; Anna Kos has neither, so two remain.
            Assert.Equal(2, invoices.Count(new InvoiceFilter { Client = "NOWAK", Identifier = "526" }.CreateQuery()));
            // Both date bounds are inclusive, taking in 31 March and 1 April.
            Assert.Equal(2, invoices.Count(new InvoiceFilter { FromIssued = new DateTime(2024, 3, 31), ToIssued = new DateTime(2024, 4, 1) }.CreateQuery()));
            Assert.Equal(200M, invoices.Single(new InvoiceFilter { FromNet = 200M, ToNet = 200M }.CreateQuery()).Net);
            // The gross bounds 246 and 369 are also inclusive at both ends.
            Assert.Equal(2, invoices.Count(new InvoiceFilter { FromGross = 246M, ToGross = 369M }.CreateQuery()));
        }
    }
}
