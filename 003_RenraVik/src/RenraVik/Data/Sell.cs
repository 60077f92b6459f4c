/*
 * Sale document with part and work lines, payments and discounts, plus client contacts and a
 * two-state status. It implements ListDataInterface like Repair, but it has no additions and it
 * rounds. Each line group is rounded to cents away from zero, discounts are sized against that
 * rounded total, and the final amount is rounded again. Most methods loop over the lists directly,
 * so all four lists must be set before totals are read.
 */
using System;
using System.Collections.Generic;
using RenraVik.Interfases;

namespace RenraVik.Data.Sell
{
    public class Sell:ListDataInterface
    {
        /// <summary>
        /// Status 1 is an unposted sale and 2 a posted one; any other value shows as unknown.
        /// </summary>
        const int STATUS_CREATED = 1;
        const int STATUS_APPLIED = 2;

        public string clientPhone { get; set; }
        public string clientEmail { get; set; }

        public int id { get; set; }
        public int statusId { get; set; }
        public List<PartSell> PartSells { get; set; }
        public List<WorkSell> WorkSells { get; set; }
        public List<SellPayment> SellPayments { get; set; }
        public List<SellDiscount> SellDiscounts { get; set; }   
        // ИНТЕРФЕЙС
        public List<DiscountAdditionInterface> getAddition()
        {
            // Sales carry no surcharges, so a fresh empty list is returned and receipt code can
            // loop over it as usual.
            return new List<DiscountAdditionInterface>();
        }

        public List<CashInterface> GetCash()
        {
            return SellPayments.ConvertAll<CashInterface>((SellPayment x) => { return x; });
        }

        public List<DiscountAdditionInterface> getDiscount()
        {
            return SellDiscounts.ConvertAll<DiscountAdditionInterface>((SellDiscount x) => { return x; });
        }

        public List<ItemInterface> GetParts()
        {
            return PartSells.ConvertAll<ItemInterface>((PartSell x) => { return x; });
        }
        public System.Windows.Media.SolidColorBrush GetStatucColor()
        {
            System.Windows.Media.SolidColorBrush result = new System.Windows.Media.SolidColorBrush();
            switch (statusId)
            {
                case STATUS_CREATED:
                    result.Color = System.Windows.Media.Color.FromRgb(0x3e, 0x92, 0x13);
                    break;
                case STATUS_APPLIED:
                    result.Color = System.Windows.Media.Color.FromRgb(0x33, 0x7a, 0xb7);
                    break;
                default:
                    result.Color = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
                    break;
            }
            return result; 
        }

        public string GetStatusName()
        {
            switch (statusId)
            {
                case STATUS_CREATED:
                    return "Не проведено";
                case STATUS_APPLIED:
                    return "Проведено";
                default:
                    return "---";
            }
        }

        public string GetTitle()
        {
            // A sale has no separate title, so its id is used.
            return id.ToString();
        }

        public decimal GetTotal()
        {
            return getFinalTotalSum();
        }

        public string GetPhone()
        {
            if (clientPhone != null) return clientPhone; else return "";
        }

        public string GetEmail()
        {
            if (clientEmail != null) return clientEmail; else return "";
        }

        public List<ItemInterface> GetWorks()
        {
            return WorkSells.ConvertAll<ItemInterface>((WorkSell x) => { return x; });
        }

        public decimal GetPayed()
        {
            // Null-safe and unrounded, unlike getPayedSum; this is the value IsPrintAvailable
            // compares against.
            decimal result = 0;
            if (SellPayments != null && SellPayments.Count > 0)
            {
                foreach (SellPayment payment in SellPayments)
                {
                    result += payment.sum;
                }
            }
            return result;
        }

        public bool IsPrintAvailable()
        {
            // Compares the rounded final total with the unrounded sum of payments, so the payments
            // must add up to exactly the rounded amount.
            return getFinalTotalSum() == GetPayed();
        }

        public decimal getTotalSum()
        {
            return getWorkSum() + getPartSum();
        }

        public decimal getFinalTotalSum()
        {
            // Discounts do not compound, because each is sized from getTotalSum. For example, a
            // total of 99.99 with a 15% discount gives 99.99 − 14.9985 = 84.9915, which rounds to
            // 84.99.
            decimal result = getTotalSum();
            if (SellDiscounts != null && SellDiscounts.Count > 0)
            {
                foreach (SellDiscount discount in SellDiscounts)
                {
                    result -= discount.getSize(getTotalSum());
                }
            }
            
            // Rounding away from zero turns a midpoint such as 10.125 into 10.13, whereas the
            // default to-even rounding in Vat.GetVatSum gives 10.12.
            return Math.Round(result,2,MidpointRounding.AwayFromZero);
        }

        public decimal getPayedSum()
        {
            // Gives the same sum as GetPayed but rounded, and throws when SellPayments is null.
            decimal result = 0;
            foreach (SellPayment payment in SellPayments)
            {
                result += payment.sum;
            }
            return Math.Round(result, 2, MidpointRounding.AwayFromZero);
        }

        public decimal getWorkSum()
        {
            // Adds tax-inclusive line totals and rounds once for the whole group, not per line.
            decimal result = 0;
            foreach (WorkSell workSell in WorkSells)
            {
                result += workSell.totalWithVat;
            }
            return Math.Round(result, 2, MidpointRounding.AwayFromZero);
        }

        public decimal getPartSum()
        {
            decimal result = 0;
            foreach (PartSell partSell in PartSells)
            {
                result += partSell.totalWithVat;
            }
            return Math.Round(result, 2, MidpointRounding.AwayFromZero);
        }
    }
}
