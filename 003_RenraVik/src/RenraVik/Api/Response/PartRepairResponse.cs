/*
 * Describes a part used in a repair. toPartRepair keeps amount, parses price with the invariant
 * culture and converts the nested part through toPart, so a null part or price throws; masterid,
 * date and storage are dropped.
 */
using System.Globalization;
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class PartRepairResponse
    {
        public PartResponse part { get; set; }
        public string price { get; set; }
        public int amount { get; set; }
        public int masterid { get; set; }
        public string date { get; set; }
        public StorageResponse storage { get; set; }


        public Data.PartRepair toPartRepair()
        {
            PartRepair pr = new PartRepair();
            pr.amount = amount;
            pr.price = decimal.Parse(price, CultureInfo.InvariantCulture);
            pr.part = part.toPart();
            return pr;
        }
    }
}
