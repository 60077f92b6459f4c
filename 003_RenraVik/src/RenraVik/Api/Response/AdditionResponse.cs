/*
 * Deserialization shape for one repair addition. toAddition copies id, type, text and the
 * already-decimal amount into a RepairAddition, leaving repairId, userId and created_at behind.
 */
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class AdditionResponse
    {
        public int id { get; set; }
        public int type { get; set; }
        public int repairId { get; set; }
        public decimal amount { get; set; }
        public int userId { get; set; }
        public string text { get; set; }
        public string created_at { get; set; }

        public RepairAddition toAddition()
        {
            RepairAddition ra = new RepairAddition();
            ra.id = id;
            ra.type = type;
            ra.text = text;
            ra.amount = amount;
            return ra;
        }
    }
}
