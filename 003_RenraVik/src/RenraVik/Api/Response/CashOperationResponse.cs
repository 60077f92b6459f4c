/*
 * Maps a cash operation from the API into CashOperation, turning integer flags into booleans and
 * the sum string into a decimal.
 */
using System.Globalization;
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class CashOperationResponse
    {
        public int id { get; set; }
        public int pointId { get; set; }
        public string datetime { get; set; }
        public string sum { get; set; }
        public int acttype { get; set; }
        public int actid { get; set; }
        public string comment { get; set; }
        public int userid { get; set; }
        public int? customActType { get; set; }
        public int active { get; set; }

        public CashOperation toCashOperation()
        {
            CashOperation cashOperation = new CashOperation();
            cashOperation.id = id;
            // Any non-zero pointId gives true, e.g. 7 gives true and 0 gives false.
            cashOperation.byMoney = pointId != 0;
            // The invariant culture makes "1500.50" parse as 1500.50 whatever the machine's
            // locale; a null or non-numeric sum throws.
            cashOperation.sum = decimal.Parse(sum, CultureInfo.InvariantCulture);
            cashOperation.actid = actid;
            cashOperation.acttype = acttype;
            cashOperation.customActType = customActType;
            // Only exactly 1 counts as active, so 2 gives false.
            cashOperation.active = active == 1;

            return cashOperation;
        }
    }
}
