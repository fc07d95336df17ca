/*
 * Tests the repair dialog view model: saving a repair with its mechanics, parts, services and
 * costs; blocking the save on incomplete rows; editing; simulations; and RepairFilter. workshop
 * seeds a fresh database and keeps the vehicle and the mechanic in static fields. newRepair reads
 * those fields, so every test calls workshop first. newRepair then builds a dialog with one part
 * row, one service row at quantity 2 and the mechanic ticked.
 */
using System;
using System.Linq;
using RenteNex.Model;
using RenteNex.ViewModel;
using Xunit;

namespace RenteNex.Tests
{
    public class RepairTests
    {
        /// <summary>
        /// These fields are set by workshop and read by newRepair and by the assertions.
        /// </summary>
        private static Vehicle vehicle;
        private static User mechanic;

        /// <summary>
        /// A vehicle, a part at 100/123, a service at 50/61.50 and a mechanic beside the admin.
        /// </summary>
        private static void workshop()
        {
            TestDatabase.Create();
            vehicle = TestDatabase.Add(new Vehicle { Client = new Client { Name = "Jan Nowak" }, Number = "GD 1", Producer = "Opel", Model = "Astra" });
            TestDatabase.Add(new Part { Name = "Filtr", Quantity = 5, VatRate = 23, Net = 100M, Gross = 123M, Warehouse = new Warehouse { Name = "Główny" } });
            TestDatabase.Add(new Service { Name = "Wymiana", VatRate = 23, Net = 50M, Gross = 61.50M });
            mechanic = TestDatabase.Add(new User { Login = "marek", FirstName = "Marek", LastName = "Mechanik", IsActive = true });
        }

        private static RepairWindowViewModel newRepair()
        {
            var dialog = new RepairWindowViewModel(TestDatabase.Context());
            dialog.Entity.VehicleId = vehicle.VehicleId;
            dialog.AddPart.Execute(null);
            // Single means the seeded part is the only one offered.
            dialog.RepairParts[0].Part = dialog.Parts.Single();
            dialog.AddService.Execute(null);
            dialog.RepairServices[0].Service = dialog.Services.Single();
            dialog.RepairServices[0].Quantity = 2;
            // The mechanic is picked by id because the user list also holds the admin.
            dialog.Users.Single(x => x.UserId == mechanic.UserId).IsSelected = true;
            return dialog;
        }

        [Fact]
        public void RepairIsSavedWithItsMechanicsPartsServicesAndCosts()
        {
            workshop();
            var dialog = newRepair();
            // A new repair comes with a received date already set.
            Assert.NotNull(dialog.Entity.Received);
            Assert.True(TestDatabase.Save(dialog));

            using (var context = TestDatabase.Context())
            {
                var repair = context.Set<Repair>().Single();
                Assert.Equal(mechanic.UserId, repair.RepairUsers.Single().UserId);
                Assert.Equal("Filtr", repair.RepairParts.Single().Part.Name);
                Assert.Equal(2, repair.RepairServices.Single().Quantity);
                // Costs are one part plus two services: net 100 + 2 × 50 = 200, gross 123 + 2 ×
                // 61.50 = 246.
                Assert.Equal(200M, repair.Net);
                Assert.Equal(246M, repair.Gross);
                Assert.False(repair.IsSimulation);
            }
        }

        [Fact]
        public void RowsWithoutPartOrServiceBlockSaveUntilDeleted()
        {
            workshop();
            var dialog = newRepair();
            // A part row with no part chosen disables the save command.
            dialog.AddPart.Execute(null);
            Assert.False(dialog.Save.CanExecute(null));
            dialog.RepairParts[1].IsChecked = true;
            dialog.DeletePart.Execute(null);
            // Removing the blank row leaves the cost at 200, unchanged from before it was added.
            Assert.Equal(200M, dialog.Entity.Net);
            dialog.AddService.Execute(null);
            Assert.False(dialog.Save.CanExecute(null));
            dialog.RepairServices[1].IsChecked = true;
            dialog.DeleteService.Execute(null);
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Single(context.Set<RepairParts>());
        }

        [Fact]
        public void EditingARepairReplacesItsMechanicsAndRecalculatesCosts()
        {
            workshop();
            Assert.True(TestDatabase.Save(newRepair()));
            int id;
            using (var context = TestDatabase.Context())
                id = context.Set<Repair>().Single().RepairId;

            // Passing the id opens the stored repair for editing.
            var edit = new RepairWindowViewModel(TestDatabase.Context(), id);
            // The saved mechanic shows as ticked when the repair is reopened.
            Assert.True(edit.Users.Single(x => x.UserId == mechanic.UserId).IsSelected);
            edit.Users.Single(x => x.UserId == mechanic.UserId).IsSelected = false;
            edit.Users.Single(x => x.Login == "admin").IsSelected = true;
            edit.RepairServices[0].IsChecked = true;
            edit.DeleteService.Execute(null);
            // After the edit the stored mechanic is replaced by the admin rather than kept
            // alongside, and without the service the costs fall to the part alone: 100 net, 123
            // gross.
            Assert.True(TestDatabase.Save(edit));

            using (var context = TestDatabase.Context())
            {
                var repair = context.Set<Repair>().Single();
                Assert.Equal("admin", context.Set<User>().Find(repair.RepairUsers.Single().UserId).Login);
                Assert.Empty(repair.RepairServices);
                Assert.Equal(100M, repair.Net);
                Assert.Equal(123M, repair.Gross);
            }
        }

        [Fact]
        public void SimulationIsSavedWithoutReceivedDate()
        {
            workshop();
            var dialog = newRepair();
            // As SimRepairMasterViewModel.OnCreatedDialog prepares its dialog.
            dialog.Entity.IsSimulation = true;
            dialog.Entity.Received = null;
            dialog.Entity.SimulationDate = DateTime.Now;
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
            {
                var repair = context.Set<Repair>().Single();
                Assert.True(repair.IsSimulation);
                Assert.Null(repair.Received);
                Assert.NotNull(repair.SimulationDate);
            }
        }

        [Fact]
        public void RepairFilterNarrowsByClientVehicleAndInclusiveAmountBounds()
        {
            var nowak = new Vehicle { VehicleId = 1, VIN = "WVW1", Number = "GD 1", Client = new Client { Name = "Jan Nowak", Identifier = "5260001246" } };
            var kos = new Vehicle { VehicleId = 2, VIN = "TMB2", Number = "KR 2", Client = new Client { Name = "Anna Kos" } };
            var repairs = new[]
            {
                new Repair { VehicleId = 1, Vehicle = nowak, Net = 100M, Gross = 123M },
                new Repair { VehicleId = 1, Vehicle = nowak, Net = 200M, Gross = 246M },
                new Repair { VehicleId = 2, Vehicle = kos, Net = 300M, Gross = 369M },
                new Repair { VehicleId = 3, Vehicle = new Vehicle { VehicleId = 3, Number = "WA 3", Client = new Client { Name = "Ewa Lis" } }, Net = 400M, Gross = 492M },
            };
            // An empty filter matches all four repairs, including the one whose vehicle has no VIN
            // and whose client has no identifier.
            Assert.Equal(4, repairs.Count(new RepairFilter().CreateQuery()));
            Assert.Equal(2, repairs.Count(new RepairFilter { Client = "nowak", Identifier = "526" }.CreateQuery()));
            // The vehicle filter matches both repairs on that vehicle.
            Assert.Equal(2, repairs.Count(new RepairFilter { Vehicle = nowak }.CreateQuery()));
            // VIN and registration parts match regardless of case and pick out Anna Kos's repair
            // alone.
            Assert.Equal(369M, repairs.Single(new RepairFilter { VIN = "tmb", Registration = "kr" }.CreateQuery()).Gross);
            Assert.Equal(200M, repairs.Single(new RepairFilter { FromNet = 200M, ToNet = 200M }.CreateQuery()).Net);
            // Both gross bounds are inclusive, taking in 123 and 246.
            Assert.Equal(2, repairs.Count(new RepairFilter { FromGross = 123M, ToGross = 246M }.CreateQuery()));
        }
    }
}
