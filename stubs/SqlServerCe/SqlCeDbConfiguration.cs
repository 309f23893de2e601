// Stands in for the SQL Server Compact 4.0 provider's Entity Framework registration: the
// invariant name System.Data.SqlServerCe.4.0 is served by SQLite (System.Data.SQLite.EF6).
// App.config names this class as the entityFramework codeConfigurationType.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace SqlServerCe
{
    public class SqlCeDbConfiguration : DbConfiguration
    {
        public const string InvariantName = "System.Data.SqlServerCe.4.0";

        private static SqlCeProviderServices mProviderServices;

        public SqlCeDbConfiguration()
        {
            // This System.Data.SQLite build does not tell EF which factory made its connections.
            SetProviderFactoryResolver(new SQLiteFactoryResolver());
            SetMigrationSqlGenerator(InvariantName, () => new SqliteMigrationSqlGenerator());

            // The provider services registered in App.config get the ntext type of SQL Server
            // Compact added to their manifest.
            Loaded += (sender, args) => args.ReplaceService<DbProviderServices>((services, key) =>
                (key as string) == InvariantName ? Wrap(services) : services);
        }

        private static DbProviderServices Wrap(DbProviderServices services)
        {
            if (services is SqlCeProviderServices)
                return services;
            if (mProviderServices == null || mProviderServices.Inner != services)
                mProviderServices = new SqlCeProviderServices(services);
            return mProviderServices;
        }

        private class SQLiteFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                    return SQLiteFactory.Instance;
                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
