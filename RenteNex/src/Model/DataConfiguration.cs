/*
 * Sets up Entity Framework 6 to use System.Data.SQLite. It registers the provider factory and
 * provider services under the SQLite invariant name, resolves a factory from a live connection
 * object, and switches off database initialization for DataEntities.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace RenteNex.Model
{
    /// <summary>
    /// Found by EF6 beside DataEntities: registers the SQLite provider and leaves the schema to
    /// DbUpdater.
    /// </summary>
    public class DataConfiguration : DbConfiguration
    {
        public DataConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            // EF asks this resolver which factory belongs to an existing connection object, which
            // is what DataEntities hands it.
            SetProviderFactoryResolver(new FactoryResolver());
            // A null initializer makes EF neither create nor check the schema.
            SetDatabaseInitializer<DataEntities>(null);
        }

        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection) return SQLiteFactory.Instance;
                if (connection is EntityConnection) return EntityProviderFactory.Instance;
                return null;
            }
        }
    }
}
