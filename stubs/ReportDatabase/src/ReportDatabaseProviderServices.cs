// Stand-in for the report database server: part of its SQLite replacement.
// EF6 provider services that hand every command to System.Data.SQLite's provider, except the
// in-house import procedure (a function import), which SQLite cannot run as a stored procedure:
// for it they return ImportProprietaryCommand, which does the procedure's work on the same
// connection and transaction. Registered under entityFramework/providers in the config.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite.EF6;

namespace ReportDatabaseStub
{
    public class ReportDatabaseProviderServices : DbProviderServices
    {
        /// <summary>EF reads this field to get the provider's single instance.</summary>
        public static readonly ReportDatabaseProviderServices Instance = new ReportDatabaseProviderServices();

        private readonly DbProviderServices sqlite =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbFunctionCommandTree functionTree = commandTree as DbFunctionCommandTree;
            if (functionTree != null && functionTree.EdmFunction.Name == ImportProprietaryCommand.ProcedureName)
            {
                ImportProprietaryCommand prototype = new ImportProprietaryCommand();
                foreach (var parameter in functionTree.Parameters)
                {
                    FunctionParameter functionParameter = functionTree.EdmFunction.Parameters[parameter.Key];
                    prototype.AddParameter(parameter.Key,
                        functionParameter.Mode == ParameterMode.Out ? ParameterDirection.Output : ParameterDirection.Input);
                }
                return CreateCommandDefinition(prototype);
            }
            return sqlite.CreateCommandDefinition(providerManifest, commandTree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return sqlite.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return sqlite.GetProviderManifest(manifestToken);
        }
    }
}
