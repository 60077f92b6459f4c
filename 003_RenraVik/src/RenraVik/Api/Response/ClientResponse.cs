/*
 * Plain data holder for a client record deserialized from the API, with no logic of its own.
 * SellListResponse.toSell reads its type, phone, email, contactPhone and contactEmail.
 */
namespace RenraVik.Api.Response
{
    public class ClientResponse
    {
        public int id { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public int? sourceId { get; set; }
        /// <summary>
        /// Typed as object, so whatever JSON value arrives, whether string, number or null, is kept
        /// as is and must be converted by the reader, as toSell does with email.ToString().
        /// </summary>
        public object vk { get; set; }
        public object instagram { get; set; }
        public object email { get; set; }
        public int status { get; set; }
        public int enabled { get; set; }
        public int? smsAgreement { get; set; }
        /// <summary>
        /// toSell treats 1 as using phone and email and 2 as using the contact fields; any other
        /// value leaves the sale's contact fields unset.
        /// </summary>
        public int type { get; set; }
        public string name { get; set; }
        public string inn { get; set; }
        public string kpp { get; set; }
        public string ogrn { get; set; }
        public string managerName { get; set; }
        public string managerPost { get; set; }
        public string contactName { get; set; }
        public string contactPhone { get; set; }
        public string contactEmail { get; set; }
        public object bik { get; set; }
        public object bankName { get; set; }
        public object bankAccount { get; set; }
        public object correspondAccount { get; set; }
        /// <summary>
        /// An integer here, while created_at on the repair addition and discount responses is a
        /// string.
        /// </summary>
        public int created_at { get; set; }
        public string unrestrictedPhone { get; set; }
        public object account { get; set; }
        public object repairDiscount { get; set; }
        public int repairDiscountType { get; set; }
        public string sellDiscount { get; set; }
    }
}
