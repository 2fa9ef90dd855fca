// Stand-in for the database unit testing framework (Microsoft.VisualStudio.TeamSystem.Data.UnitTesting),
// which no registry serves here: only the members this project's tests use. The test program's
// configuration names the connections (connectionStrings "ExecutionContext" and "PrivilegedContext")
// and the scripts (appSettings "DatabaseProject" for the schema, "DataGeneration" for the data).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.Conditions;

namespace Microsoft.VisualStudio.TeamSystem.Data.UnitTesting
{
    public class DatabaseTestClass
    {
        public static DatabaseTestService TestService = new DatabaseTestService();

        protected ConnectionContext ExecutionContext { get; private set; }
        protected ConnectionContext PrivilegedContext { get; private set; }

        public void InitializeTest()
        {
            ExecutionContext = new ConnectionContext("ExecutionContext");
            PrivilegedContext = new ConnectionContext("PrivilegedContext");
        }

        public void CleanupTest()
        {
            ExecutionContext.Connection.Close();
            PrivilegedContext.Connection.Close();
        }
    }

    public class ConnectionContext
    {
        public readonly SqlConnection Connection;

        public ConnectionContext(string name)
        {
            Connection = new SqlConnection(ConfigurationManager.ConnectionStrings[name].ConnectionString);
            Connection.Open();
        }
    }

    public class DatabaseTestService
    {
        public void DeployDatabaseProject()
        {
            RunScript("DatabaseProject");
        }

        public void GenerateData()
        {
            RunScript("DataGeneration");
        }

        // Runs the action's script on the context and checks each enabled condition on its result sets.
        public void Execute(ConnectionContext context, ConnectionContext privilegedContext, DatabaseTestAction action)
        {
            if (action == null)
            {
                return;
            }
            // Unlike the framework's Execute, which hands back the results of running the script,
            // this stub returns nothing, so failures show up only as exceptions.
            DataSet result = new DataSet();
            new SqlDataAdapter(new SqlCommand(action.SqlScript, context.Connection)).Fill(result);
            foreach (TestCondition condition in action.Conditions)
            {
                if (condition.Enabled)
                {
                    condition.Check(result);
                }
            }
        }

        private void RunScript(string key)
        {
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key]));
            ConnectionContext context = new ConnectionContext("PrivilegedContext");
            new SqlCommand(script, context.Connection).ExecuteNonQuery();
            context.Connection.Close();
        }
    }

    public class DatabaseTestActions
    {
        public DatabaseTestAction PretestAction { get; set; }
        public DatabaseTestAction TestAction { get; set; }
        public DatabaseTestAction PosttestAction { get; set; }
    }

    public class DatabaseTestAction
    {
        public string SqlScript { get; set; }
        public readonly List<TestCondition> Conditions = new List<TestCondition>();
    }
}

namespace Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.Conditions
{
    public abstract class TestCondition
    {
        public bool Enabled { get; set; }
        public string Name { get; set; }

        public abstract void Check(DataSet result);
    }

    // Fails the test when result set ResultSet (counted from 1) holds another number of rows than RowCount.
    public class RowCountCondition : TestCondition
    {
        public int ResultSet { get; set; }
        public int RowCount { get; set; }

        public override void Check(DataSet result)
        {
            int rows = result.Tables.Count < ResultSet ? 0 : result.Tables[ResultSet - 1].Rows.Count;
            if (rows != RowCount)
            {
                throw new Exception(Name + ": result set " + ResultSet + " has " + rows + " rows, not " + RowCount);
            }
        }
    }
}
