// Visual Studio Team System Database Edition
// VSDBCMD, Version 9.1.60606.1

using System;
using System.Data.SqlClient;
using Microsoft.VisualStudio.TeamSystem.Data.UnitTesting;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VisualStudioTest
{
    /// <summary>
    ///Performs the one-time database setup for the tests in this assembly.
    ///</summary>
    [TestClass()]
    public class DatabaseSetup
    {
        /// <summary>
        /// Deploys the database project and generates the test data once
        /// before the tests of this assembly run.
        /// </summary>
        /// <param name="ctx"></param>
        [AssemblyInitialize()]
        public static void IntializeAssembly(TestContext ctx)
        {
            // Deployment has to come first, because the data generation that follows writes into
            // the schema it creates. If the order is swapped, the tables would be missing.
            DatabaseTestClass.TestService.DeployDatabaseProject();

            //Generate the live database with required tables 
            DatabaseTestClass.TestService.GenerateData();
        }
    }
}
