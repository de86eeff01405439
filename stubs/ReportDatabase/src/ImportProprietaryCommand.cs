// Stand-in for the report database server: the in-house import procedure IMPORT_PROPRIETARY.
// The real procedure runs on the report database server, which can't be had here. This one does
// its work on the SQLite file: a stored report (T_REPORT, by P_REPORTID and P_REVISION) is
// recorded in T_PROPRIETARY_IMPORT and the new row's ID is returned through P_RESULT; a report
// that is not stored gives -1.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace ReportDatabaseStub
{
    public class ImportProprietaryCommand : DbCommand, ICloneable
    {
        public const string ProcedureName = "IMPORT_PROPRIETARY";

        // SQLite parameters refuse the output direction, so the parameters are held in a
        // SqlClient collection, which only stores them (no server is contacted).
        private readonly SqlCommand parameterHolder = new SqlCommand();

        public override string CommandText { get { return ProcedureName; } set { } }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get { return CommandType.StoredProcedure; } set { } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameterHolder.Parameters; } }

        internal void AddParameter(string name, ParameterDirection direction)
        {
            SqlParameter parameter = new SqlParameter(name, direction == ParameterDirection.Output ? SqlDbType.Decimal : SqlDbType.NVarChar);
            parameter.Direction = direction;
            parameterHolder.Parameters.Add(parameter);
        }

        public object Clone()
        {
            ImportProprietaryCommand clone = new ImportProprietaryCommand();
            foreach (SqlParameter parameter in parameterHolder.Parameters)
            {
                clone.AddParameter(parameter.ParameterName, parameter.Direction);
            }
            return clone;
        }

        public override int ExecuteNonQuery()
        {
            decimal reportRevision = Convert.ToDecimal(Parameters["P_REVISION"].Value);
            string reportId = Parameters["P_REPORTID"].Value as string;
            decimal result = -1;

            if (Convert.ToInt64(Scalar("SELECT COUNT(*) FROM T_REPORT WHERE EXAMID = @id AND REVISION = @revision", reportId, reportRevision)) > 0)
            {
                Scalar("CREATE TABLE IF NOT EXISTS T_PROPRIETARY_IMPORT (ID INTEGER PRIMARY KEY AUTOINCREMENT, EXAMID NVARCHAR NOT NULL, REVISION INT NOT NULL, IMPORTDATE DATETIME NOT NULL)");
                result = Convert.ToDecimal(Scalar("INSERT INTO T_PROPRIETARY_IMPORT (EXAMID, REVISION, IMPORTDATE) VALUES (@id, @revision, datetime('now')); SELECT last_insert_rowid();", reportId, reportRevision));
            }
            Parameters["P_RESULT"].Value = result;
            return 1;
        }

        private object Scalar(string sql, string reportId, decimal revision)
        {
            return Scalar(sql, new object[] { "@id", reportId, "@revision", (int)revision });
        }

        /// <summary>Runs sql on the procedure's connection and transaction; values come as name, value pairs.</summary>
        private object Scalar(string sql, params object[] namesAndValues)
        {
            using (DbCommand command = DbConnection.CreateCommand())
            {
                command.Transaction = DbTransaction;
                command.CommandText = sql;
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = (string)namesAndValues[i];
                    parameter.Value = namesAndValues[i + 1] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>EF runs a function import through a reader; the procedure returns no rows.</summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            ExecuteNonQuery();
            return new DataTable().CreateDataReader();
        }

        public override object ExecuteScalar()
        {
            ExecuteNonQuery();
            return null;
        }

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
    }
}
