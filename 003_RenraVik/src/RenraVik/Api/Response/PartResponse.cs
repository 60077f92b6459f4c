/*
 * Carries a catalogue part as the API sends it and converts it to Data.Part. Identity, text,
 * category, enabled, vat and art are copied, and price is parsed from its string.
 */
using System.Globalization;
using RenraVik.Data;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class PartResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int number { get; set; }
        public string price { get; set; }
        public int catid { get; set; }
        public int enabled { get; set; }
        public string cell { get; set; }
        public string file { get; set; }
        public string sellPrice { get; set; }
        public int? vat { get; set; }
        /// <summary>
        /// The object-typed fields accept any JSON value and are not read by toPart.
        /// </summary>
        public object warrantDuration { get; set; }
        public int? warrantType { get; set; }
        public int? sellRewardType { get; set; }
        public object sellRewardSize { get; set; }
        public int? repairRewardType { get; set; }
        public object repairRewardSize { get; set; }
        public int? minimumAmount { get; set; }
        public string art { get; set; }

        /// <summary>
        /// sellPrice, number, cell, file and the reward and warranty settings stay on the response;
        /// only price is converted, and a null price string throws.
        /// </summary>
        public Data.Part toPart()
        {
            Part part = new Data.Part();
            part.id = id;
            part.name = name;
            part.description = description;
            // The invariant culture keeps the dot as the decimal separator, so "249.90" parses to
            // 249.90 on any locale.
            part.price = decimal.Parse(price, CultureInfo.InvariantCulture);
            part.catid = catid;
            part.enabled = enabled;
            part.vat = vat;
            part.art = art;
            return part;
        }
    }
}
