/*
 * Repair order with client data, points, status, staff, and lists of work, parts, discounts,
 * additions and payments. It implements ListDataInterface, so lists and receipts can read its
 * title, contacts, status, totals and items without knowing the type. The total comes from the
 * work and part lines with VAT applied. Discounts are then subtracted and additions added, each
 * sized against the unadjusted total, and nothing is rounded here. Most list and sum methods loop
 * over the lists without a null check, so every list must be assigned first.
 */
using System;
using System.Collections.Generic;
using RenraVik.Interfases;

namespace RenraVik.Data
{
    public class Repair : ListDataInterface
    {

        
        public int id;
        public string Title;

        public string clientFirstName;
        public string clientMiddleName;
        public string clientLastName;
        public string clientPhone;
        public string clientEmail;

        public Point acceptedPoint;
        public Point currentPoint;

        public int statusId;
        public DateTime incomeDate;

        public User acceptor;

        public User master;

        /// <summary>
        /// These list fields start as null; whatever builds the object must assign each one.
        /// </summary>
        public List<PartRepair> partRepairs;
        public List<WorkDone> workDones;
        public List<RepairDiscount> discounts;
        public List<RepairAddition> additions;
        public List<RepairPayment> payments;

        #region РЕАЛИЗАЦИЯ ИНТЕРФЕЙСА

        public string GetTitle()
        {
            return Title;
        }

        public string GetPhone()
        {
            // A null phone becomes an empty string, so display code need not check.
            if (clientPhone != null) return clientPhone; else return "";
        }

        public string GetEmail()
        {
            if (clientEmail != null) return clientEmail; else return "";
        }

        public decimal GetTotal()
        {
            return getFinalTotalSum();
        }

        public string GetStatusName() {
            // Status ids 1 to 6 map to fixed labels; any other id shows "---". GetStatucColor uses
            // the same ids.
            switch (statusId) {
                case 1:
                    return "Принято";
                case 2:
                    return "В работе";
                case 3:
                    return "Ожидает";
                case 4:
                    return "Готово"; 
                case 5:
                    return "Выдано";
                case 6:
                    return "На соглас";
                default:
                    return "---";
            }
        }

        public System.Windows.Media.SolidColorBrush GetStatucColor() {
            // A new brush is made on each call, and its colour is chosen by the same ids as
            // GetStatusName; unknown ids get the all-zero RGB colour.
            System.Windows.Media.SolidColorBrush result = new System.Windows.Media.SolidColorBrush();
            switch (statusId) {
                case 1:
                    result.Color = System.Windows.Media.Color.FromRgb(0xff, 0x5a, 0x00);
                    break;
                case 2:
                    result.Color = System.Windows.Media.Color.FromRgb(0x33, 0x7a, 0xb7);
                    break;
                case 3:
                    result.Color = System.Windows.Media.Color.FromRgb(0xc2, 0x5e, 0x92);
                    break;
                case 4:
                    result.Color = System.Windows.Media.Color.FromRgb(0x3e, 0x92, 0x13);
                    break;
                case 5:
                    result.Color = System.Windows.Media.Color.FromRgb(0x56, 0x56, 0x56);
                    break;
                case 6:
                    result.Color = System.Windows.Media.Color.FromRgb(0xdd, 0x89, 0x2E);
                    break;
                default:
                    result.Color = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
                    break;
            }
            return result;
        } 

        public List<ItemInterface> GetWorks()
        {
            // ConvertAll builds a new list typed to the interface. Changing that list does not
            // change workDones, but the items are the same objects. It throws if workDones is
            // null.
            return workDones.ConvertAll<ItemInterface>((WorkDone x) => { return x; });
        }

        public List<ItemInterface> GetParts()
        {
            return partRepairs.ConvertAll<ItemInterface>((PartRepair x) => { return x; });
        }

        public List<CashInterface> GetCash()
        {
            return payments.ConvertAll<CashInterface>((RepairPayment x) => { return x; });
        }

        public List<DiscountAdditionInterface> getDiscount() {
            return discounts.ConvertAll<DiscountAdditionInterface>((RepairDiscount x) => { return x; });
        }

        public List<DiscountAdditionInterface> getAddition()
        {
            return additions.ConvertAll<DiscountAdditionInterface>((RepairAddition x) => { return x; });
        }

        public decimal GetPayed()
        {
            // Null or empty payments give 0, and payments with negative sums lower the result.
            decimal result = 0;
            if (payments != null && payments.Count>0)
            { 
                foreach(RepairPayment payment in payments){
                    result += payment.sum;
                }
            }
            return result;
        }

        public bool IsPrintAvailable()
        {
            // This is an exact decimal comparison, so printing is allowed only when the amount
            // paid equals the final total, neither less nor more.
            return getFinalTotalSum() == GetPayed();
        }

        #endregion


        #region РАСЧЕТЫ ПО РЕМОНТУ

        public decimal getTotalSum()
        {
            return getWorkSum() + getPartSum();
        }

        public decimal getFinalTotalSum()
        {
            // Each adjustment is sized from getTotalSum, not from the running result, so they do
            // not compound. A total of 1000 with two 10% discounts gives 1000 − 100 − 100 = 800,
            // not 810; a 5% addition on the same order adds 50.
            decimal result = getTotalSum();
            if (discounts != null && discounts.Count>0) {
                foreach (RepairDiscount discount in discounts) {
                    result -= discount.getSize(getTotalSum(), getWorkSum());
                }
            }
            if (additions != null && additions.Count > 0)
            {
                foreach (RepairAddition addition in additions)
                {
                    result += addition.getSize(getTotalSum(), getWorkSum());
                }
            }
            return result;
        }

        public decimal getPayedSum()
        {
            // Gives the same sum as GetPayed but throws when payments is null.
            decimal result = 0;
            foreach (RepairPayment payment in payments)
            {
                result += payment.sum;
            }
            return result;
        }

        public decimal getWorkSum()
        {
            // Adds tax-inclusive line totals, so "above" rates are already included here.
            decimal result = 0;
            foreach (WorkDone workDone in workDones)
            {
                result += workDone.ItemTotalWithVat;
            }
            return result;
        }

        public decimal getPartSum()
        {
            decimal result = 0;
            foreach (PartRepair partRepair in partRepairs)
            {
                result += partRepair.ItemTotalWithVat;
            }
            return result;
        }

        #endregion
    }
}
