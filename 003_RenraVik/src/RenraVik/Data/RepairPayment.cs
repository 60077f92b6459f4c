/*
 * Payment or refund on a repair, tied to the cash operation that records how it was paid; receipts
 * read it through CashInterface.
 */
using System;

using RenraVik.Interfases;


namespace RenraVik.Data
{
    public class RepairPayment : CashInterface
    {
        public int id { get; set; }
        public int? type { get; set; }
        public decimal sum { get; set; }
        public CashOperation cashOperation { get; set; }
        public int acquirer { get; set; }
        public DateTime created_at { get; set; }
        
        #region ИНТЕРФЕЙС ДЛЯ ЧЕКА

        public string CashDescription
        {
            get
            {
                // A positive sum reads as a payment; zero and negative sums read as a refund. The
                // payment method comes from cashOperation, which must be set or this throws.
                string result = "";
                if (sum > 0) result += "Оплата"; else result += "Возврат";
                result += " ";
                if (cashOperation.byMoney) result += "наличными"; else result += "безналично";
                return result;
            }
        }

        public decimal CashSum
        {
            get
            {
                return sum;
            }
        }

        public bool CashByMoney
        {
            get
            {
                // Reads the linked operation rather than a field of its own, so it throws if
                // cashOperation is null.
                return cashOperation.byMoney;
            }
        }

        #endregion
    }
}
