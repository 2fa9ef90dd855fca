/*
 * Needs exactly four arguments, else exits with 2: the first two, parsed as integers, give the
 * cost that is printed, and the last two become the customer's code and name before Add is called.
 * Any exception prints its message and exits with 1; success gives 0.
 */
using System;
using Invoice;

namespace Example
{
    // The Invoice library's example: prints the cost of an order, then adds a customer.
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("Usage: mono Example.exe PerProductCost NumberOfProducts CustomerCode CustomerName");
                return 2;
            }
            try
            {
                clsInvoiceCalculation objCalc = new clsInvoiceCalculation();
                // Non-numeric or out-of-range text makes int.Parse throw, which ends in the catch
                // with exit code 1.
                Console.WriteLine("Cost: " + objCalc.CalculateCost(int.Parse(args[0]), int.Parse(args[1])));
                clsCustomer objCust = new clsCustomer();
                objCust.CustomerCode = args[2];
                objCust.CustomerName = args[3];
                objCust.Add();
                Console.WriteLine("Customer " + objCust.CustomerCode + " added");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
