/*
 * Receives a sale payment from the API, with its nested cash operation, and converts it into a
 * SellPayment.
 */
using RenraVik.Api.Response;
using RenraVik.Data;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class SellPaymentResponse
    {
        public int id { get; set; }
        public int type { get; set; }
        public int sellId { get; set; }
        public decimal sum { get; set; }
        public CashOperationResponse cashOperation { get; set; }
        public int acquirer { get; set; }
        public int created_at { get; set; }
        public int userId { get; set; }

        /// <summary>
        /// Copies acquirer and sum and converts the nested cash operation; a null cashOperation
        /// throws NullReferenceException, and type, ids and created_at are dropped.
        /// </summary>
        public SellPayment toSellPayment()
        {
            SellPayment sellPayment = new SellPayment();
            sellPayment.acquirer = acquirer;
            sellPayment.sum = sum;
            sellPayment.cashOperation = cashOperation.toCashOperation();
            return sellPayment;
        }
    }
}
