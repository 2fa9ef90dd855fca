// Stand-in for Enterprise Library Data, which no registry serves here: only the members this
// project calls. The database is the named entry of the calling program's <connectionStrings>,
// and the work is done through ADO.NET's provider factory for its providerName.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string name)
        {
            // A name missing from connectionStrings leaves settings null, so this stub fails with
            // a NullReferenceException, while Enterprise Library reports the missing database with
            // its own exception.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            return new Database(DbProviderFactories.GetFactory(settings.ProviderName), settings.ConnectionString);
        }
    }

    public class Database
    {
        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        public Database(DbProviderFactory factory, string connectionString)
        {
            _factory = factory;
            _connectionString = connectionString;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand command = _factory.CreateCommand();
            command.CommandText = query;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection connection = _factory.CreateConnection())
            {
                connection.ConnectionString = _connectionString;
                connection.Open();
                command.Connection = connection;
                DbDataAdapter adapter = _factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataSet result = new DataSet();
                adapter.Fill(result);
                return result;
            }
        }
    }
}
