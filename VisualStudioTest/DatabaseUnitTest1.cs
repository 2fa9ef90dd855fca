// Visual Studio Team System Database Edition
// VSDBCMD, Version 9.1.60727.39

using System;
using System.Data.SqlClient;
using Microsoft.VisualStudio.TeamSystem.Data.UnitTesting;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VisualStudioTest
{
    /// <summary>
    ///This class contains the automated database tests.
    ///</summary>
    [TestClass()]
    public class DatabaseUnitTest1 : DatabaseTestClass
    {
        /// <summary>
        /// The designer-built actions are created in the constructor, so they are ready before any
        /// TestInitialize or test method reads them.
        /// </summary>
        public DatabaseUnitTest1()
        {
            InitializeComponent();
        }

        /// <summary>
        ///This method is called before each test method in this test class is executed.
        ///</summary>
        [TestInitialize()]
        public void TestInitialize()
        {
            // This opens the contexts that the tests use as ExecutionContext and
            // PrivilegedContext. A test that runs without it has no connection to run its scripts
            // on.
            base.InitializeTest();
        }

        /// <summary>
        ///This method is called after each test method in this test class has executed.
        ///</summary>
        [TestCleanup()]
        public void TestCleanup()
        {

            base.CleanupTest();
        }

        #region Designer support code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.DatabaseTestAction SelectCustomer_TestAction;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseUnitTest1));
            this.DatabaseTest1Data = new Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.DatabaseTestActions();
            this.SelectCustomerData = new Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.DatabaseTestActions();
            SelectCustomer_TestAction = new Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.DatabaseTestAction();
            Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.Conditions.RowCountCondition rowCountCondition1 = new Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.Conditions.RowCountCondition();
            // 
            // DatabaseTest1Data
            // 
            this.DatabaseTest1Data.PosttestAction = null;
            this.DatabaseTest1Data.PretestAction = null;
            this.DatabaseTest1Data.TestAction = null;
            // 
            // SelectCustomerData
            // 
            this.SelectCustomerData.PosttestAction = null;
            this.SelectCustomerData.PretestAction = null;
            this.SelectCustomerData.TestAction = SelectCustomer_TestAction;
            SelectCustomer_TestAction.Conditions.Add(rowCountCondition1);
            resources.ApplyResources(SelectCustomer_TestAction, "SelectCustomer_TestAction");
            // 
            // rowCountCondition1
            // 
            rowCountCondition1.Enabled = true;
            rowCountCondition1.Name = "rowCountCondition1";
            rowCountCondition1.ResultSet = 1;
            rowCountCondition1.RowCount = 1;
        }

        #endregion

        /// <summary>
        ///A test for DatabaseTest1
        ///</summary>
        [TestMethod()]
        public void DatabaseTest1()
        {
            // DatabaseTest1Data has a null pre-test, test and post-test action, so each Execute
            // call below is handed null. Its trace lines are written only when an action is set.
            Microsoft.VisualStudio.TeamSystem.Data.UnitTesting.DatabaseTestActions testActions = this.DatabaseTest1Data;
            // Execute the pre-test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.PretestAction != null), "Executing pre-test script...");
            // The pre-test and post-test scripts run on the privileged context. Only the test
            // script itself runs on the execution context.
            DatabaseTestClass.TestService.Execute(PrivilegedContext, PrivilegedContext, testActions.PretestAction);
            // Execute the test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.TestAction != null), "Executing test script...");
            DatabaseTestClass.TestService.Execute(ExecutionContext, PrivilegedContext, testActions.TestAction);
            // Execute the post-test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.PosttestAction != null), "Executing post-test script...");
            DatabaseTestClass.TestService.Execute(PrivilegedContext, PrivilegedContext, testActions.PosttestAction);
        }

        /// <summary>
        ///A test for SelectCustomer
        ///</summary>
        [TestMethod()]
        public void SelectCustomer()
        {
            // The SelectCustomer script is loaded from resources, and it passes only when its
            // first result set holds exactly one row.
            DatabaseTestActions testActions = this.SelectCustomerData;
            // Execute the pre-test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.PretestAction != null), "Executing pre-test script...");
            DatabaseTestClass.TestService.Execute(PrivilegedContext, PrivilegedContext, testActions.PretestAction);
            // Execute the test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.TestAction != null), "Executing test script...");
            // The execution context runs the script, and the privileged context is passed along as
            // well for checking the conditions.
            DatabaseTestClass.TestService.Execute(ExecutionContext, PrivilegedContext, testActions.TestAction);
            // Execute the post-test script
            // 
            System.Diagnostics.Trace.WriteLineIf((testActions.PosttestAction != null), "Executing post-test script...");
            DatabaseTestClass.TestService.Execute(PrivilegedContext, PrivilegedContext, testActions.PosttestAction);
        }

        /// <summary>
        /// These fields are filled by InitializeComponent, so they are set before any test method
        /// runs.
        /// </summary>
        private DatabaseTestActions DatabaseTest1Data;
        private DatabaseTestActions SelectCustomerData;
    }
}
