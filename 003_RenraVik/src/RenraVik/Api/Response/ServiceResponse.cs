/*
 * Receives a service record from the API, with its nested currency, and maps it into Data.Service.
 */
namespace RenraVik.Api.Response
{
    class ServiceResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        public string timeZone { get; set; }
        public string smsSender { get; set; }
        public int smsSenderApproved { get; set; }
        public CurrencyResponse currency { get; set; }
        public string countryCode { get; set; }

        /// <summary>
        /// Copies the plain fields but not smsSender or currency.
        /// </summary>
        public Data.Service toService()
        {
            Data.Service service = new Data.Service();

            service.id = id;
            service.name = name;
            service.address = address;
            service.phone = phone;
            service.timeZone = timeZone;
            // The API flag is an integer: 0 gives false, while 1 or any other non-zero value gives
            // true.
            service.smsSenderApproved = smsSenderApproved != 0;
            service.countryCode = countryCode;

            return service;
        }
    }
}
