/*
 * Plain currency record: id, country code, several names and a display symbol, with no logic.
 */
namespace RenraVik.Data
{
    public class Currency
    {
        public int id { get; set; }
        public string countryCode { get; set; }
        public string name { get; set; }
        public string nationalName { get; set; }
        public string shortName { get; set; }
        public string unicodeChar { get; set; }

    }
}
