/*
 * Deserialization shape for one repair discount. toDiscount copies id, type, the integer amount
 * and text into a RepairDiscount, leaving repairId, userId and created_at behind.
 */
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class DiscountResponse
    {
        public int id { get; set; }
        public int type { get; set; }
        public int repairId { get; set; }
        public int amount { get; set; }
        public int userId { get; set; }
        public string text { get; set; }
        public string created_at { get; set; }

        public RepairDiscount toDiscount()
        {
            RepairDiscount rd = new RepairDiscount();
            rd.id = id;
            rd.type = type;
            rd.amount = amount;
            rd.text = text;
            return rd;
        }
    }
}
