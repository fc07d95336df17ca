/*
 * Covers the client and vehicle dialogs and their filters. It saves a firm client and edits it
 * again, checks the rules that keep Save disabled, and tests NIP validation. It also tests the
 * case-insensitive substring matching of ClientFilter and VehicleFilter over in-memory arrays.
 */
using System.Linq;
using RenteNex.Model;
using RenteNex.ViewModel;
using Xunit;

namespace RenteNex.Tests
{
    public class ClientVehicleTests
    {
        [Fact]
        public void FirmIsCreatedWithItsNipWithoutDashesAndUpdatedLater()
        {
            TestDatabase.Create();
            var create = new ClientWindowViewModel(TestDatabase.Context());
            // A new client starts as a firm, so its identifier is checked as a NIP.
            Assert.True(create.IsFirm);
            create.Entity.Name = "Auto-Serwis";
            create.Entity.Identifier = "526-000-12-46";
            Assert.True(TestDatabase.Save(create));

            // Passing an id opens the saved client for editing in a fresh context.
            var update = new ClientWindowViewModel(TestDatabase.Context(), create.Entity.ClientId);
            Assert.Equal("5260001246", update.Entity.Identifier);
            // The note was never set, yet it comes back as an empty string rather than null.
            Assert.Equal("", update.Entity.Note);
            update.Entity.City = "Gdańsk";
            Assert.True(TestDatabase.Save(update));
            using (var context = TestDatabase.Context())
                Assert.Equal("Gdańsk", context.Set<Client>().Single().City);
        }

        [Fact]
        public void ClientDialogRefusesBadNipBadEmailAndMissingName()
        {
            TestDatabase.Create();
            var dialog = new ClientWindowViewModel(TestDatabase.Context());
            dialog.Entity.Name = "Auto-Serwis";
            // This NIP's checksum digit is wrong, so Save is disabled while the client is a firm.
            dialog.Entity.Identifier = "526-000-12-45";
            Assert.False(dialog.Save.CanExecute(null));
            // Switching to a private person relabels the identifier as PESEL, and the same
            // identifier no longer blocks Save.
            dialog.IsFirm = false;
            Assert.Equal("PESEL", dialog.IdentifierLabel);
            Assert.True(dialog.Save.CanExecute(null));
            // An address with nothing after the @ disables Save again.
            dialog.Entity.Email = "jan@";
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.Email = "jan@poczta.pl";
            dialog.Entity.Name = "";
            Assert.False(dialog.Save.CanExecute(null));
        }

        [Fact]
        public void NipIsCheckedByCountryPrefixLengthDigitsAndChecksum()
        {
            // A foreign prefix passes with no length or checksum check, while a number with the PL
            // prefix is still checksummed.
            Assert.True(Client.ValidNIP("DE123"));
            Assert.True(Client.ValidNIP("PL5260001246"));
            Assert.False(Client.ValidNIP("PL5260001245"));
            // Nine digits, eleven digits, a leading plus, a letter in place of a digit and a blank
            // all fail.
            Assert.False(Client.ValidNIP("526000124"));
            Assert.False(Client.ValidNIP("526-104-08-28-5"));
            Assert.False(Client.ValidNIP("+5261040828"));
            Assert.False(Client.ValidNIP("52600O1246"));
            Assert.False(Client.ValidNIP(" "));
        }

        [Fact]
        public void ClientFilterNarrowsByEachFilledField()
        {
            var clients = new[]
            {
                new Client { Name = "Jan Nowak", Identifier = "5260001246", City = "Gdańsk", Street = "Długa 1" },
                new Client { Name = "Anna Nowak", City = "Kraków", Street = "Długa 2" },
                new Client { Name = "Piotr Zięba", City = "Gdańsk" },
            };
            // An empty filter matches every client, and each filled field narrows the result.
            Assert.Equal(3, clients.Count(new ClientFilter().CreateQuery()));
            // NOWAK matches both clients with that surname, regardless of case.
            Assert.Equal(2, clients.Count(new ClientFilter { Client = "NOWAK" }.CreateQuery()));
            // NIP matches part of the identifier, and the clients with no identifier don't match.
            Assert.Equal("Jan Nowak", clients.Single(new ClientFilter { NIP = "526" }.CreateQuery()).Name);
            // When two fields are filled, both must match, which leaves one client.
            Assert.Equal("Jan Nowak", clients.Single(new ClientFilter { City = "gdańsk", Street = "długa" }.CreateQuery()).Name);
        }

        [Fact]
        public void VehicleNeedsOwnerNumberProducerAndModelToBeSaved()
        {
            TestDatabase.Create();
            var owner = TestDatabase.Add(new Client { Name = "Jan Nowak" });
            var dialog = new VehicleWindowViewModel(TestDatabase.Context());
            // The vehicle dialog lists the clients that an owner is chosen from.
            Assert.Equal("Jan Nowak", dialog.Clients.Single().Name);
            dialog.Entity.Number = "GD 12345";
            dialog.Entity.Producer = "Opel";
            dialog.Entity.Model = "Astra";
            // Without an owner, Save stays disabled even with the number, producer and model
            // filled.
            Assert.False(dialog.Save.CanExecute(null));
            dialog.Entity.ClientId = owner.ClientId;
            Assert.True(TestDatabase.Save(dialog));
            // Reaching the owner through the Client navigation property shows that the foreign key
            // was saved.
            using (var context = TestDatabase.Context())
                Assert.Equal("Jan Nowak", context.Set<Vehicle>().Single().Client.Name);
        }

        [Fact]
        public void VehicleFilterNarrowsByEachFilledField()
        {
            var vehicles = new[]
            {
                new Vehicle { Client = new Client { Name = "Jan Nowak" }, VIN = "WVW123", Number = "GD 1", Producer = "Opel", Model = "Astra" },
                new Vehicle { Client = new Client { Name = "Anna Kos" }, Number = "KR 2", Producer = "Opel", Model = "Corsa" },
            };
            // Producer matching ignores case, so both Opel vehicles match.
            Assert.Equal(2, vehicles.Count(new VehicleFilter { Producer = "opel" }.CreateQuery()));
            // A partial, lower-case VIN finds the only vehicle that has one.
            Assert.Equal("GD 1", vehicles.Single(new VehicleFilter { VIN = "wvw" }.CreateQuery()).Number);
            // Client, Number and Model together narrow the result to the one vehicle that matches
            // all three.
            Assert.Equal("KR 2", vehicles.Single(new VehicleFilter { Client = "kos", Number = "kr", Model = "cor" }.CreateQuery()).Number);
        }
    }
}
