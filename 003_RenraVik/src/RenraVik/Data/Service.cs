/*
 * Plain record of the service's settings: contact data, time zone, SMS sender name and its
 * approval, currency and country code, with no logic.
 */
namespace RenraVik.Data
{
    public class Service
    {
        public int id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        public string timeZone { get; set; }
        public string smsSender { get; set; }
        public bool smsSenderApproved { get; set; }
        public Currency currency { get; set; }
        public string countryCode { get; set; }

    }
}
