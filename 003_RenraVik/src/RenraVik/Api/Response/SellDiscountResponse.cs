/*
 * Receives a sale discount from the API and maps it into a SellDiscount.
 */
using RenraVik.Api.Response;
using RenraVik.Data;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class SellDiscountResponse
    {
        public int id { get; set; }
        public int sellId { get; set; }
        public int type { get; set; }
        public decimal amount { get; set; }
        public int created_at { get; set; }
        public int userId { get; set; }

        /// <summary>
        /// Only amount and type are carried over; id, sellId, created_at and userId stay in the
        /// response.
        /// </summary>
        public SellDiscount toSellDiscount()
        {
            SellDiscount sellDiscount = new SellDiscount();
            sellDiscount.amount = amount;
            sellDiscount.type = type;
            return sellDiscount;
        }

    }
}
