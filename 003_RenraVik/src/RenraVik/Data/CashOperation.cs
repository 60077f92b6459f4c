/*
 * Cash operation record: amount, time, linked action type and id, author, an optional custom
 * action type and an active flag, plus a payment-method label for display.
 */
using System;

namespace RenraVik.Data
{
    public class CashOperation
    {
        public int id { get; set; }
        public bool byMoney { get; set; }
        public string PaymentType
        {
            get
            {
                // The label follows byMoney: true gives the cash wording, false the non-cash one.
                return byMoney ? "Наличными" : "Безналично";
            }
        }
        public DateTime datetime { get; set; }
        public decimal sum { get; set; }
        public int acttype { get; set; }    
        public int actid { get; set; }  
        public string comment { get; set; }
        public User user { get; set; }
        public int? customActType { get; set; }
        public bool active { get; set; }
    }
}
