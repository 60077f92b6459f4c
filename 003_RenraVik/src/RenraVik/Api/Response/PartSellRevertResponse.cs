/*
 * Carries one reverted part of a sale as the API sends it, with price left as a string and no
 * conversion method.
 */
using System;

namespace RenraVik.Api.Response
{
    public class PartSellRevertResponse
    {
        public int id { get; set; }
        public int sellId { get; set; }
        public int partId { get; set; }
        public int storageId { get; set; }
        public String price { get; set; }
        public int amount { get; set; }
        public String reason { get; set; }
        public int created_at { get; set; }
    }
}
