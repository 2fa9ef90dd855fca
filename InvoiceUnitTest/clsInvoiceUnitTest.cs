using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using NUnit.Framework;

#region Different tests.
using System.Collections;
using NUnit.Framework.Constraints;
#endregion

using Microsoft.Practices.EnterpriseLibrary.Data;
namespace InvoiceUnitTest
{
    /// <summary>
    /// This is a test class for InvoiceTest and is intended
    /// to contain all InvoiceTest Unit Tests
    /// </summary>
    /// 

    [TestFixture]
    public class clsInvoiceUnitTest
    {

        //Test function which calculates result passes as the value in the function.
        [Test]
        public void TestInvoiceCalculation()
        {
            Invoice.clsInvoiceCalculation inv = new Invoice.clsInvoiceCalculation();
            // Cost 10 times quantity 20 gives the expected total 200.
            int result = inv.CalculateCost(10, 20);
            Assert.AreEqual(200, result);
        }


        //TestInvoiceCalculation
        [Test]
        [TestCaseSource("TestCases")]
        public int TestInvoiceCalculation(int intPerProductCost, int intNumberOfProducts)
        {
            Invoice.clsInvoiceCalculation inv = new Invoice.clsInvoiceCalculation();
            return inv.CalculateCost(intPerProductCost, intNumberOfProducts);
        }

        //Testcases function which passess values to two parameters and the result that is required to the third parameter.
        //All the records are then passed to the function to test the given value.
        public static IEnumerable TestCases
        {

            get
            {

                ArrayList testCases = new ArrayList();
                // Each case supplies cost and quantity and NUnit compares the method's return
                // value with Returns, e.g. 10 × 10 = 100.
                testCases.Add(new TestCaseData(10, 10).Returns(100));
                /*TestCaseData function contain two parameters, when inserted then Returns function 
                  is required which contain a value which to be excpected out put*/

                testCases.Add(new TestCaseData(20, 20).Returns(400));
                testCases.Add(new TestCaseData(30, 30).Returns(900));
                testCases.Add(new TestCaseData(5, 5).Returns(25));
                foreach (TestCaseData testCase in testCases)
                {
                    yield return testCase;
                }
            }
        }


        //TestCustomerInsert
        [Test]
        [TestCaseSource("TestCasesCustomer")]
        public void TestCustomerInsert(string strCustomerCode, string strCustomerName, string strRefusal)
        {
            Invoice.clsCustomer cus = new Invoice.clsCustomer();
            if (strRefusal != null)
            {
                Exception ex = Assert.Throws<Exception>(delegate { cus.CustomerCode = strCustomerCode; cus.CustomerName = strCustomerName; });
                Assert.AreEqual(strRefusal, ex.Message);
                return;
            }
            cus.CustomerCode = strCustomerCode;
            cus.CustomerName = strCustomerName;
            cus.Add();
            DataSet result = getCustomer(cus.CustomerCode);
            // Earlier cases or runs may have left rows with the same code, so the added code and
            // name are looked for among all the rows read back; an empty result fails the assert.
            Assert.That(result.Tables[0].Rows, Has.Some.Matches<DataRow>(row => cus.CustomerCode.Equals(row["CustomerCode"]) && cus.CustomerName.Equals(row["CustomerName"])));
        }

        //This will test for the given parameter.
        public static IEnumerable TestCasesCustomer
        {
            get
            {
                ArrayList testCases = new ArrayList();
                // An empty code or name is refused with the message given as the third value, so
                // only "001" is added, under two names; each run adds it again, so the lookup must cope
                // with duplicate codes.
                testCases.Add(new TestCaseData("", "", "Customer Code is compulsory"));
                testCases.Add(new TestCaseData("001", "", "Customer name is compulsory"));
                testCases.Add(new TestCaseData("", "Ravi", "Customer Code is compulsory"));
                testCases.Add(new TestCaseData("001", "Ravi", null));
                testCases.Add(new TestCaseData("001", "Kiran", null));

                foreach (TestCaseData testCase in testCases)
                {
                    yield return testCase;
                }
            }
        }

        //Function which take the data from the database for the given code value.
        public DataSet getCustomer(string strCustomerCode)
        {
            // The row is looked up under the "MyConnection" configuration entry, not the
            // CustomerConnectionString setting, so both must reach the same database for the
            // read-back to see the row Add wrote.
            Database dbCustomer = DatabaseFactory.CreateDatabase("MyConnection");
            // The code is bound as a parameter, so an empty string is matched literally and no
            // quoting is needed.
            DbCommand cmdCustomer = dbCustomer.GetSqlStringCommand("Select CustomerCode,CustomerName from Customer where CustomerCode=@CustomerCode");
            dbCustomer.AddInParameter(cmdCustomer, "@CustomerCode", DbType.String, strCustomerCode);
            return dbCustomer.ExecuteDataSet(cmdCustomer);
        }
    }
}
