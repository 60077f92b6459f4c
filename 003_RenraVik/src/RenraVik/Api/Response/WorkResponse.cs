/*
 * Carries a work catalogue entry and converts it to Data.Work, parsing price with the invariant
 * culture and turning enabled into a boolean.
 */
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class WorkResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string price { get; set; }
        public int catid { get; set; }
        public int enabled { get; set; }
        public int? vat { get; set; }
        /// <summary>
        /// The object-typed warranty and reward fields take any JSON value and are not read by
        /// toWork.
        /// </summary>
        public object warrantDuration { get; set; }
        public object warrantType { get; set; }
        public object sellRewardType { get; set; }
        public object sellRewardSize { get; set; }
        public object repairRewardType { get; set; }
        public object repairRewardSize { get; set; }

        public Data.Work toWork()
        {
            Work work = new Data.Work();
            work.id = id;
            work.name = name;
            work.price = decimal.Parse(price, System.Globalization.CultureInfo.InvariantCulture);
            // Any non-zero value, not only 1, counts as enabled; a null price string above throws
            // before this line.
            work.enabled = enabled != 0;
            work.catid = catid;
            work.vat = vat;
            return work;
        }
    }
}
