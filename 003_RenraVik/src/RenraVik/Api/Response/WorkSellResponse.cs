/*
 * Receives one sold work line from the API and converts it, with its nested work, into a WorkSell.
 */
using RenraVik.Api.Response;
using RenraVik.Data;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class WorkSellResponse
    {
        public WorkResponse work { get; set; }
        public decimal price { get; set; }
        public int amount { get; set; }
        public WorkSell toWorkSell()
        {
            WorkSell workSell = new WorkSell();
            // Throws NullReferenceException if the response has no work.
            workSell.work = work.toWork();
            workSell.amount = amount;
            workSell.price = price;
            return workSell;
        }

    }
}
