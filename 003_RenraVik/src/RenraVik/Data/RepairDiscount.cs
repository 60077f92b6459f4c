/*
 * Discount on a repair, sized one of three ways: a percent of the full total, a percent of the
 * work total only, or a fixed sum. Repair.getFinalTotalSum subtracts getSize for each discount,
 * passing the unadjusted total and the work total.
 */
using System;
using RenraVik.Interfases;

namespace RenraVik.Data
{
    public class RepairDiscount : DiscountAdditionInterface
    {

        const int TYPE_FULL = 1;
        const int TYPE_AMOUNT = 2;
        const int TYPE_WORK = 3;

        public int id { get; set; }
        public int type { get; set; }
        public decimal amount { get; set; }
        
        public bool isDiscount = true;

        public string text { get; set; }    
        public DateTime created_at { get; set; }

        public decimal getSize(decimal totalSum, decimal workSum)
        {
            // Type 3 with amount 10 and a work total of 500 gives 50, whatever the parts cost.
            // Type 1 with the same amount on a full total of 800 gives 80. Unknown types give 0,
            // and nothing is rounded.
            switch (type) {
                case TYPE_FULL:
                    return totalSum * amount/100;
                case TYPE_WORK:
                    return workSum * amount/100;
                case TYPE_AMOUNT:
                    return amount;
            }
            return 0;
        }

        public decimal DAIAmount
        {
            get { return amount; }
            set { }
        }
        public bool DAIIsDiscount
        {
            get { return isDiscount; }
        }
        public string DAIDescription
        {
            get
            {
                // The label starts with the discount word while isDiscount keeps its default true;
                // the basis text follows the type, and unknown types get the unsupported-basis
                // text.
                string result = "";
                if (DAIIsDiscount) result += "Скидка"; else result += "Наценка";
                result += " ";
                if (type == TYPE_FULL) result += "(% от полной стоимости)"; else
                if (type == TYPE_WORK) result += "(% от стоимости работ)"; else
                if (type == TYPE_AMOUNT) result += "(сумма)"; else
                    result += "(неподдерживаемое основание)";
                return result;
            }
        }
    }
}
