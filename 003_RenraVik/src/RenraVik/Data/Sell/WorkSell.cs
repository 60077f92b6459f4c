/*
 * Represents one work line of a sale and exposes it through ItemInterface. Line totals come from
 * the unit price and amount, and VAT amounts come from the work's vat code.
 */
using System;
using RenraVik.Interfases;

namespace RenraVik.Data.Sell
{
    public class WorkSell : ItemInterface
    {
        public Work work { get; set; }
        public decimal price { get; set; }

        public int amount { get; set; }

        public DateTime date { get; set; }

        public decimal totalSum
        {
            get
            {
                // Unit price times quantity with no VAT adjustment, e.g. 150 * 2 = 300.
                return price * amount;
            }
        }

        public decimal totalWithVat
        {
            get
            {
                // Unlike vatSum, this total goes through the Vat object returned by work.GetVat()
                // and then multiplies by amount.
                return work.GetVat().GetPriceWithVat(price) * amount;
            }
        }

        public decimal vatTotal
        {
            get
            {
                return vatSum * amount;
            }
        }

        /// <summary>
        /// Per-unit VAT chosen by work.vat. For the two ABOVE codes the rate is applied to price
        /// directly; for the two WITHIN codes price is taken as already including VAT and the
        /// included share is extracted. Example: 110 under VAT_TEN_WITHIN gives 110 / 1.1 * 0.1 =
        /// 10, and 100 under VAT_TEN_ABOVE also gives 10. A null or other code gives 0.
        /// </summary>
        public decimal vatSum
        {
            get
            {
                switch (work.vat)
                {
                    case Work.VAT_TEN_ABOVE:
                        // The arithmetic runs in double and is cast back to decimal, so results
                        // may carry binary rounding digits.
                        return (decimal)((double)price * 0.1);
                    case Work.VAT_TEN_WITHIN:
                        return (decimal)((double)price / 1.1 * 0.1);
                    case Work.VAT_EIGHTEEN_WITHIN:
                        return (decimal)((double)price / 1.18 * 0.18);
                    case Work.VAT_EIGHTEEN_ABOVE:
                        return (decimal)((double)price * 0.18);
                    default:
                        return 0;
                }
            }
        }

        public string ItemName => work.name;

        public int ItemAmount => amount;

        public decimal ItemPrice => price;

        public Vat ItemVat => work.GetVat();

        public decimal ItemTotalVat => vatTotal;

        public decimal ItemTotalWithVat => totalWithVat;
    }
}
