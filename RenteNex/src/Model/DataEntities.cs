/*
 * EF6 context built over an SQLiteConnection made from a plain connection string. Each DbSet
 * property carries its entity's name, and with pluralizing switched off the table names match
 * those names too.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;

namespace RenteNex.Model
{
    /// <summary>
    /// The program's database: an SQLite file whose tables DbUpdater creates, one per entity,
    /// named as the entity.
    /// </summary>
    public class DataEntities : DbContext
    {
        /// <summary>
        /// Passing true hands the connection to the context, so disposing the context also disposes
        /// the SQLiteConnection created here.
        /// </summary>
        public DataEntities(string connectionString) : base(new SQLiteConnection(connectionString), true) { }

        public DbSet<Appointment> Appointment { get; set; }
        public DbSet<Client> Client { get; set; }
        public DbSet<Config> Config { get; set; }
        public DbSet<Invoice> Invoice { get; set; }
        public DbSet<InvoiceItems> InvoiceItems { get; set; }
        public DbSet<License> License { get; set; }
        public DbSet<Part> Part { get; set; }
        public DbSet<Repair> Repair { get; set; }
        public DbSet<RepairParts> RepairParts { get; set; }
        public DbSet<RepairServices> RepairServices { get; set; }
        public DbSet<RepairUsers> RepairUsers { get; set; }
        public DbSet<Service> Service { get; set; }
        public DbSet<User> User { get; set; }
        public DbSet<Vehicle> Vehicle { get; set; }
        public DbSet<Warehouse> Warehouse { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without removing this convention, EF would expect pluralized table names such as
            // Users instead of User.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // ConfigurationId is neither Id nor ConfigId, the key names EF finds on its own, so
            // Config's key has to be named here.
            modelBuilder.Entity<Config>().HasKey(x => x.ConfigurationId);
        }
    }
}
