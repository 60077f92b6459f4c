/*
 * Discount on a sale, either a percent of the full total or a fixed sum. Sell.getFinalTotalSum
 * subtracts getSize for each one, and receipts read it through the DAI members.
 */
using System;
using RenraVik.Interfases;

namespace RenraVik.Data.Sell
{
    public class SellDiscount : DiscountAdditionInterface
    {

        const int TYPE_PERCENT = 1;
        const int TYPE_SUM = 2;

        public int id { get; set; }
        public int type { get; set; }
        public decimal amount { get; set; }
        
        public bool isDiscount = true;
        
        public DateTime created_at { get; set; }

        public decimal getSize(decimal totalSum)
        {
            // Takes only the total, since sales have no work-only basis. Percent 10 on 250 gives
            // 25; type 2 returns amount as is; other types give 0. Sell rounds the final sum, not
            // this value.
            switch (type) {
                case TYPE_PERCENT:
                    return totalSum * amount/100;
                case TYPE_SUM:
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
                // The label is the discount word while isDiscount keeps its default true, then the
                // basis; unknown types get the unsupported-basis text.
                string result = "";
                if (DAIIsDiscount) result += "Скидка"; else result += "Наценка";
                result += " ";
                if (type == TYPE_PERCENT) result += "(% от полной стоимости)"; else
                if (type == TYPE_SUM) result += "(сумма)"; else
                    result += "(неподдерживаемое основание)";
                return result;
            }
        }
    }
}
