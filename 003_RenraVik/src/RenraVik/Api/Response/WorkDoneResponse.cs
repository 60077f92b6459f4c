/*
 * Describes a work performed on a repair. toWorkDone converts the nested work through toWork,
 * parses price with the invariant culture and copies amount, leaving masterid, insertUserId and
 * date behind.
 */
using System.Globalization;
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class WorkDoneResponse
    {
        public WorkResponse work { get; set; }
        public string price { get; set; }
        public int amount { get; set; }
        public int masterid { get; set; }
        public int insertUserId { get; set; }
        public string date { get; set; }

        public Data.WorkDone toWorkDone()
        {
            WorkDone wd = new WorkDone();
            wd.work = work.toWork();
            wd.price = decimal.Parse(price, CultureInfo.InvariantCulture);
            wd.amount = amount;
            return wd;
        }
    }
}
