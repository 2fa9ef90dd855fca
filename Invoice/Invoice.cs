/*
 * Computes a cost as unit price times quantity, and holds a customer's code and name, which are
 * checked on assignment and then inserted as one row of a Customer table. The two classes share no
 * state.
 */
using System;
using System.Data.SqlClient;

namespace Invoice
{
    public class clsInvoiceCalculation
    {
        /// <summary>
        /// For example, 5 and 3 give 15.
        /// </summary>
        public int CalculateCost(int intPerProductCost,int intNumberOfProducts)
        { 
                return intPerProductCost * intNumberOfProducts;
        }
    }
    public class clsCustomer
    {        
      private string _strCustomerCode;
      private string _strCustomerName;
      public string CustomerCode
      {
         get
         {
            return _strCustomerCode;
         }
         set
         {
            // An empty string raises the message below, while a null value fails on Length first.
            if (value.Length == 0)
            {
               throw new Exception("Customer Code is compulsory");
            }
            _strCustomerCode = value;
         }
      }
      public string CustomerName
      {
         get
         {
            return _strCustomerName;
         }
         set
         {
            if (value.Length == 0)
            {
               throw new Exception("Customer name is compulsory");
            }
            _strCustomerName = value;
         }
      }
      public void Add()
      {
         SqlConnection conn = new SqlConnection(@"Data Source=localhost;
                    Initial Catalog=Customer;Integrated Security=True;Pooling=False");
         // Open runs before the try, so a failed open leaves nothing for the finally to close.
         conn.Open();
         try
         {
            // No columns are listed, so the values fill the table's columns in order.
            SqlCommand cmd = new SqlCommand("Insert into Customer values(@CustomerCode,@CustomerName)", conn);
            // A property never set is sent as an empty string, bypassing the setter's check.
            cmd.Parameters.AddWithValue("@CustomerCode", _strCustomerCode ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomerName", _strCustomerName ?? string.Empty);
            cmd.ExecuteNonQuery();
         }
         finally
         {
            conn.Close();
         }
      }
}

}
