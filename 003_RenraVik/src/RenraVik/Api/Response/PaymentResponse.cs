/*
 * Converts a repair payment, parsing sum with the invariant culture and mapping the nested cash
 * operation through toCashOperation.
 */
using System.Globalization;
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class PaymentResponse
    {
        public int id { get; set; }
        public int? type { get; set; }
        public int repairId { get; set; }
        public string sum { get; set; }
        public CashOperationResponse cashOperation { get; set; }
        public int acquirer { get; set; }
        public int created_at { get; set; }

        public RepairPayment toRepairPayment()
        {
            RepairPayment repairPayment = new RepairPayment();
            repairPayment.id = id;
            repairPayment.type = type;
            repairPayment.sum = decimal.Parse(sum, CultureInfo.InvariantCulture);
            // A payment without a cashOperation object throws here, and the exception passes
            // through ConvertAll in RepairResponse.toRepair, so the whole repair fails to convert.
            repairPayment.cashOperation = cashOperation.toCashOperation();
            repairPayment.acquirer = acquirer;
            return repairPayment;
        }
    }
}
