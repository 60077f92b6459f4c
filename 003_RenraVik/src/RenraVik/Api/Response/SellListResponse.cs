/*
 * Mirrors one sale from shop/list and converts it to Data.Sell.Sell. id and status are copied, and
 * the client contact details are chosen by client type. The part, work, payment and discount lists
 * are converted item by item. point, partSellReverts and workSellReverts are deserialized but not
 * converted.
 */
using System.Collections.Generic;
using RenraVik.Api.Response;
using RenraVik.Data.Sell;

namespace RenraVik.Api.Response
{
    public class SellListResponse
    {
        public int id { get; set; }
        public int statusId { get; set; }
        public string datetime { get; set; }
        public PointResponse point { get; set; }
        public ClientResponse client { get; set; }
        public List<PartSellResponse> parts { get; set; }
        public List<WorkSellResponse> works { get; set; }
        public List<SellPaymentResponse> sellPayments { get; set; }
        public List<SellDiscountResponse> sellDiscounts { get; set; }
        public List<PartSellRevertResponse> partSellReverts { get; set; }
        public List<WorkSellRevertResponse> workSellReverts { get; set; }

        public Data.Sell.Sell toSell()
        {
            Data.Sell.Sell sell = new Data.Sell.Sell();
            sell.id = id;
            sell.statusId = statusId;
            // A sale without a client leaves clientPhone and clientEmail at whatever Sell holds by
            // default.
            if (client != null)
            {
                // Type 1 reads phone and email. email is typed object, so a null email makes
                // ToString() throw, and the catch stores an empty string instead.
                if (client.type == 1)
                {
                    try
                    {
                        sell.clientPhone = client.phone;
                    }
                    catch
                    {
                        sell.clientPhone = "";
                    }

                    try
                    {
                        sell.clientEmail = client.email.ToString();
                    }
                    catch
                    {
                        sell.clientEmail = "";
                    }  
                }
                else
                    if (client.type == 2)
                {
                    try
                    {
                        sell.clientPhone = client.contactPhone;
                    }
                    catch
                    {
                        sell.clientPhone = "";
                    }

                    try
                    {
                        sell.clientEmail = client.contactEmail;
                    }
                    catch
                    {
                        sell.clientEmail = "";
                    }
                }
            }
            
            // None of the four lists is null-checked, so a sale lacking any of them throws here.
            sell.PartSells = parts.ConvertAll(x => x.toPartSell());
            sell.WorkSells = works.ConvertAll(x => x.toWorkSell());
            sell.SellPayments = sellPayments.ConvertAll(x => x.toSellPayment());
            sell.SellDiscounts = sellDiscounts.ConvertAll(x => x.toSellDiscount());
            return sell;
        }
    }
}
