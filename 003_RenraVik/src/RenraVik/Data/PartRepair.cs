/*
 * A part used in a repair: unit price times amount, with tax taken from the part's VAT code
 * through Vat, and exposed to receipts through ItemInterface. Tax is rounded per unit before the
 * amount multiplies it.
 */
using System;
using RenraVik.Interfases;

namespace RenraVik.Data
{
    public class PartRepair : ItemInterface
    {
        public int id { get; set; }
        public Part part { get; set; }
        public decimal price { get; set; }
        public int amount { get; set; }
        public User master { get; set; }
        public DateTime date { get; set; }
        public Storage storage { get; set; }

        public decimal totalSum
        {
            get { return price * amount; }
        }

        public decimal totalWithVat
        {
            // Example at ten percent above: price 1.25 gives a unit tax of 0.125, which Vat rounds
            // to 0.12, so an amount of 4 gives 1.37 × 4 = 5.48. The part must be set.
            get { return part.GetVat().GetPriceWithVat(price) * amount; }
        }
        public decimal vatTotal
        {
            get {  return part.GetVat().GetVatSum(price) * amount; }
        }

        public string ItemName 
        {
            get { return part.name; }
        }

        public int ItemAmount 
        {
            get { return amount; }
        }

        public decimal ItemPrice 
        {
            get { return price; }
        }

        public Vat ItemVat
        {
            get { return part.GetVat(); }
        }

        public decimal ItemTotalVat 
        {
            get {  return vatTotal; }
        }

        public decimal ItemTotalWithVat 
        {
            get { return totalWithVat; }
        }
    }
}
