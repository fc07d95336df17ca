/*
 * Exercises the catalogue dialogs' view models against a fresh test database. Each test builds a
 * dialog and fills its Entity step by step. It checks that Save stays disabled until every
 * required field is valid. It then saves through TestDatabase and reads the row back in a new
 * context. It also covers the admin-only settings command, the scheduler's day slots and how the
 * find dialog hands on its result.
 */
using System;
using System.Linq;
using RenteNex.Controls;
using RenteNex.Model;
using RenteNex.ViewModel;
using Xunit;

namespace RenteNex.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void WarehouseNeedsNameValidNipAndAddress()
        {
            // Create starts each test from a new database, so Single() below sees only the row
            // this test saved.
            TestDatabase.Create();
            var dialog = new WarehouseWindowViewModel(TestDatabase.Context());
            dialog.Entity.Name = "Główny";
            dialog.Entity.NIP = "5260001245";
            dialog.Entity.Street = "Polna 1";
            dialog.Entity.Postal = "80-001";
            dialog.Entity.City = "Gdańsk";
            // This NIP fails its checksum, so Save stays disabled although every field is filled;
            // changing only the last digit makes it valid.
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.NIP = "5260001246";
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Equal("Główny", context.Set<Warehouse>().Single().Name);
        }

        [Fact]
        public void PartPricesArePairedAt23PercentAndThePartNeedsAWarehouse()
        {
            TestDatabase.Create();
            var warehouse = TestDatabase.Add(new Warehouse { Name = "Główny" });
            var dialog = new PartWindowViewModel(TestDatabase.Context());
            dialog.Entity.Name = "Filtr";
            // Setting one price derives its pair at 23 percent: net 100 gives gross 123, and gross
            // 61.50 gives net 50.
            dialog.Net = 100M;
            Assert.Equal(123M, dialog.Gross);
            dialog.Gross = 61.50M;
            Assert.Equal(50M, dialog.Net);
            dialog.WarehouseGross = 246M;
            Assert.Equal(200M, dialog.WarehouseNet);
            // The warehouse prices pair the same way: net 10 gives gross 12.30, and gross 246
            // gives net 200.
            dialog.WarehouseNet = 10M;
            Assert.Equal(12.30M, dialog.WarehouseGross);
            Assert.False(dialog.Save.CanExecute(null));
            // Warehouses holds the one warehouse added above, and choosing it is what enables
            // Save.
            dialog.Entity.WarehouseId = dialog.Warehouses.Single().WarehouseId;
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Equal(warehouse.WarehouseId, context.Set<Part>().Single().WarehouseId);
        }

        [Fact]
        public void ServicePricesArePairedAt23PercentAndTheServiceNeedsAName()
        {
            TestDatabase.Create();
            var dialog = new ServiceWindowViewModel(TestDatabase.Context());
            dialog.Gross = 123M;
            Assert.Equal(100M, dialog.Net);
            // Net 0.5 at 23 percent is 0.615 gross, rounded half away from zero to 0.62, and that
            // rounded value is what gets stored.
            dialog.Net = 0.5M;
            Assert.Equal(0.62M, dialog.Gross);
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.Name = "Wymiana";
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Equal(0.62M, context.Set<Service>().Single().Gross);
        }

        [Fact]
        public void UserNeedsLoginAndBothNames()
        {
            TestDatabase.Create();
            var dialog = new UserWindowViewModel(TestDatabase.Context());
            dialog.Entity.Login = "marek";
            dialog.Entity.FirstName = "Marek";
            // With no last name Save is disabled, and adding one is enough to enable it; this test
            // never saves.
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.LastName = "Mechanik";
            Assert.True(dialog.Save.CanExecute(null));
        }

        [Fact]
        public void WorkshopSettingsNeedEveryFieldAndAreOpenedByAdminsOnly()
        {
            TestDatabase.Create();
            var dialog = new ConfigWindowViewModel(TestDatabase.Context());
            dialog.Entity.Workshop = "Warsztat";
            dialog.Entity.Street = "Polna 1";
            dialog.Entity.City = "Gdańsk";
            // The NIP is typed with dashes and stored without them, as the read-back below shows.
            dialog.Entity.NIP = "526-000-12-46";
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.Postal = "80-001";
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Equal("5260001246", context.Set<Config>().Single().NIP);

            var command = new UpdateConfigCommand();
            // The settings command reads the current user from the shared Configuration instance,
            // and it is disabled when there is no user or the user isn't an admin.
            Configuration.Instance.CurrentUser = null;
            Assert.False(command.CanExecute(null));
            Configuration.Instance.CurrentUser = new User { IsAdmin = false };
            Assert.False(command.CanExecute(null));
            Configuration.Instance.CurrentUser = new User { IsAdmin = true };
            Assert.True(command.CanExecute(null));
        }

        [Fact]
        public void BookingNeedsSubjectAndClientAndShowsAShortenedNote()
        {
            TestDatabase.Create();
            var dialog = new ScheduleWindowViewModel(TestDatabase.Context());
            // The note is left empty, so Info ends with the separator and nothing after it.
            dialog.Entity.Start = new DateTime(2024, 3, 1, 9, 30, 0);
            dialog.Entity.Subject = "Przegląd";
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.Client = "Jan Nowak";
            Assert.True(TestDatabase.Save(dialog));
            using (var context = TestDatabase.Context())
                Assert.Equal("Jan Nowak, Przegląd - ", context.Set<Appointment>().Single().Info);

            // A note longer than 50 characters is cut to its first 50 and followed by an ellipsis.
            var booking = new Appointment { Client = "Jan", Subject = "Olej", Note = new string('x', 51) };
            Assert.Equal("Jan, Olej - " + new string('x', 50) + "...", booking.Info);
        }

        [Fact]
        public void DaySlotsHoldTheBookingsOfThatDayThatStartInThem()
        {
            var day = new DateTime(2024, 3, 1);
            var early = new Appointment { Start = day.AddHours(9).AddMinutes(10) };
            var later = new Appointment { Start = day.AddHours(9).AddMinutes(30) };
            // One booking falls on the next day and mustn't appear; the three are passed out of
            // start order.
            var otherDay = new Appointment { Start = day.AddDays(1).AddHours(10) };

            var slots = TimeItem.ForDay(day, new[] { later, otherDay, early });

            // Slots run every 30 minutes from 8:00 up to the last one before 18:00, so 10 hours
            // times 2 gives 20 slots.
            Assert.Equal(20, slots.Count);
            Assert.Equal(new[] { 8, 0 }, new[] { slots[0].Hour, slots[0].Minute });
            // 9:10 falls in the 9:00 slot, while 9:30 opens a slot of its own because each slot's
            // end is exclusive.
            Assert.Same(early, slots.Single(x => x.Hour == 9 && x.Minute == 0).Appointment);
            Assert.Same(later, slots.Single(x => x.Hour == 9 && x.Minute == 30).Appointment);
            // Only two slots are filled, which shows the next-day booking was left out.
            Assert.Equal(2, slots.Count(x => x.Appointment != null));
        }

        [Fact]
        public void FindDialogHandsOnItsCriteriaOrNullAndCloses()
        {
            var criteria = new ClientFilter { City = "Gdańsk" };
            var find = new FindWindowViewModel<ClientFilter>(criteria);
            ClientFilter received = null;
            bool? closed = null;
            // The view model calls DialogResult to close itself; capturing it shows whether it
            // closed and with what result.
            find.DialogResult = r => closed = r;
            find.FilterChanged += (s, e) => received = e.Criteria;

            // Filter raises FilterChanged with the dialog's own criteria object and then closes
            // with true.
            find.Filter.Execute(null);
            Assert.Same(find.Criteria, received);
            Assert.Equal("Gdańsk", received.City);
            Assert.True(closed);

            closed = null;
            // Clear hands on null instead of the criteria and still closes with true.
            find.Clear.Execute(null);
            Assert.Null(received);
            Assert.True(closed);
            // A null constructor argument is replaced by a new criteria object.
            Assert.NotNull(new FindWindowViewModel<ClientFilter>(null).Criteria);
        }
    }
}
