/*
 * Tests startup pieces: DbUpdater run again over an existing database, the licence check, and
 * saving a client through its dialog.
 */
using System.Linq;
using RenteNex.Model;
using RenteNex.ViewModel;
using Xunit;

namespace RenteNex.Tests
{
    public class StartupTests
    {
        [Fact]
        public void DbUpdaterCreatesTheSchemaAndTheAdministratorOnce()
        {
            TestDatabase.Create();
            // After a second update pass, exactly one admin exists and no invoice has been added.
            var again = new DbUpdater();
            again.Open();
            again.DoUpdate();
            again.Close();

            using (var context = TestDatabase.Context())
            {
                var admin = context.Set<User>().Single();
                Assert.Equal("admin", admin.Login);
                Assert.True(admin.IsAdmin && admin.IsActive);
                // The password is not stored as plain text, and checking it is case-sensitive.
                Assert.NotEqual("admin", admin.Password);
                Assert.True(admin.CheckPassword("admin") && !admin.CheckPassword("Admin"));
                Assert.Empty(context.Set<Invoice>().ToList());
            }
        }

        [Fact]
        public void LicenceCheckRefusesWhenItsServerCannotBeReached()
        {
            var manager = new LicenseManager { Key = "ABC" };
            // With the licence server unreachable from the test, the check is expected to return
            // Error.
            Assert.Equal(LicenseStatus.Error, manager.CheckLicense());
        }

        [Fact]
        public void ClientSavedThroughTheDialogLandsInTheDatabase()
        {
            TestDatabase.Create();
            bool? closed = null;
            var dialog = new ClientWindowViewModel(TestDatabase.Context());
            // Capturing the result shows that Save closes the dialog with true.
            dialog.DialogResult = r => closed = r;
            dialog.IsFirm = false;
            dialog.Entity.Name = "Jan Kowalski";
            dialog.Save.Execute(null);

            Assert.True(closed);
            using (var context = TestDatabase.Context())
                Assert.Equal("Jan Kowalski", context.Set<Client>().Single().Name);
        }
    }
}
