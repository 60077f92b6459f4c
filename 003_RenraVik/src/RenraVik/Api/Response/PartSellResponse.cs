/*
 * Describes a part line of a sale. toPartSell copies amount and the already-decimal price and
 * converts the nested part and storage, so a line lacking either throws; statusId is not carried
 * over.
 */
using RenraVik.Api.Response;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class PartSellResponse
    {
        public PartResponse part { get; set; }
        public decimal price { get; set; }
        public int amount { get; set; }
        public StorageResponse storage { get; set; }
        public int statusId { get; set; }

        public PartSell toPartSell()
        {
            PartSell partSell = new PartSell();
            partSell.amount = amount;
            partSell.part = part.toPart();
            partSell.price =  price; 
            partSell.storage = storage.toStorage();
            return partSell;
        }
    }
}
