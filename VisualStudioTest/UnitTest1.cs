using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Data;
using System.Data.Common;
using Invoice;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VisualStudioTest
{
    /// <summary>
    /// Summary description for UnitTest1
    /// </summary>
    [TestClass]
    public class UnitTest1
    {
        private TestContext testContextInstance;

        public UnitTest1()
        {

        }

        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext
        {
            get
            {
                return testContextInstance;
            }
            set
            {
                testContextInstance = value;
            }
        }


        [TestMethod]
        public void TestMethod1()
        {
            // For Unit test
            clsInvoiceCalculation objCalc = new clsInvoiceCalculation();
            // Cost is quantity times price, so 10 × 20 gives 200.
            int qty = 10;
            int prodPrice = 20;
            int result = objCalc.CalculateCost(qty, prodPrice);
            Assert.AreEqual(200, result);
        }

        /// <summary>
        /// With Sequential access, the test runs once for each row of TestProductData, in table
        /// order.
        /// </summary>
        [TestMethod]
        [DataSource("System.Data.SqlClient", "Data Source=dbserver.example;Initial Catalog=TestData;Integrated Security=True;Pooling=False", "TestProductData", DataAccessMethod.Sequential)]
        public void TestMethodDataDriven()
        {
            // Columns are read by position as quantity, unit price and expected cost. The casts to
            // int fail if a column holds another numeric type or DBNull.
            int qty = (int)TestContext.DataRow[0];
            int prodPrice = (int)TestContext.DataRow[1];
            int expectedResult = (int)TestContext.DataRow[2];
            clsInvoiceCalculation objCalc = new clsInvoiceCalculation();
            int result = objCalc.CalculateCost(qty, prodPrice);
            // For Data Driven test

            Assert.AreEqual(expectedResult, result);
        }

        [TestMethod]
        [DataSource("System.Data.SqlClient", "Data Source=dbserver.example;Initial Catalog=TestData;Integrated Security=True;Pooling=False", "Customer", DataAccessMethod.Sequential)]
        public void TestCustomerInsert() 
        {
            clsCustomer objCust = new clsCustomer();
            objCust.CustomerCode = TestContext.DataRow["CustomerCode"].ToString();
            objCust.CustomerName = TestContext.DataRow["CustomerName"].ToString();
            // The customer is read back through a separate query on the "MyConnection"
            // configuration. That check only holds if this connection and the one Add writes to
            // point at the same database.
            objCust.Add();
            DataSet result = getCustomer(objCust.CustomerCode);
            // Earlier rows or runs may have added the same code, so the added code and name are
            // looked for among all the rows read back; an empty result fails the assertion.
            Assert.IsTrue(Array.Exists(result.Tables[0].Select(), row => objCust.CustomerCode.Equals(row["CustomerCode"]) && objCust.CustomerName.Equals(row["CustomerName"])), "Customer " + objCust.CustomerCode + " " + objCust.CustomerName + " was not read back");
        }

        public DataSet getCustomer(string strCustomerCode)
        {
            Database objdatabse;
            objdatabse = DatabaseFactory.CreateDatabase("MyConnection");
            // The code is bound as a parameter and is never concatenated into the SQL text.
            DbCommand objCommand = objdatabse.GetSqlStringCommand("Select CustomerCode,CustomerName from Customer where CustomerCode=@CustomerCode");
            objdatabse.AddInParameter(objCommand, "@CustomerCode", DbType.String, strCustomerCode);
            return objdatabse.ExecuteDataSet(objCommand);
        }
    }
}
