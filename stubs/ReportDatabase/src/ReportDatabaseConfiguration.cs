// Stand-in for the report database server: part of its SQLite replacement.
// EF6 code configuration named by codeConfigurationType in the config. Under Mono the
// netstandard build of SQLiteConnection names no provider factory, so this resolver answers
// SQLiteFactory for it and asks DbProviderFactories for any other connection.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace ReportDatabaseStub
{
    public class ReportDatabaseConfiguration : DbConfiguration
    {
        public ReportDatabaseConfiguration()
        {
            SetProviderFactoryResolver(new SQLiteProviderFactoryResolver());
        }

        private class SQLiteProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                {
                    return SQLiteFactory.Instance;
                }
                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
