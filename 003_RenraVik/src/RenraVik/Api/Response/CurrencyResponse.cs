/*
 * Holds a currency record as deserialized from the API and converts it into the application's
 * Data.Currency model, copying all six of its fields unchanged.
 */
namespace RenraVik.Api.Response
{
    class CurrencyResponse
    {
        public int id { get; set; }
        public string countryCode { get; set; }
        public string name { get; set; }
        public string nationalName { get; set; }
        public string shortName { get; set; }
        public string unicodeChar { get; set; }

        /// <summary>
        /// Builds a new Data.Currency on each call, so later edits to the result leave this
        /// response untouched.
        /// </summary>
        public Data.Currency toCurrency()
        {
            Data.Currency currency = new Data.Currency();

            currency.id = id;
            currency.name = name;
            currency.countryCode = countryCode;
            currency.nationalName = nationalName;
            currency.shortName = shortName;
            currency.unicodeChar = unicodeChar;

            return currency;
        }
    }
}
