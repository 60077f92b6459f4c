/*
 * Carries one reverted work line of a sale as the API sends it, keeping price as a string.
 */
using System;

namespace RenraVik.Api.Response
{
    public class WorkSellRevertResponse
    {
        public int id { get; set; }
        public int sellId { get; set; }
        public int workId { get; set; }
        public String price { get; set; }
        public String reason { get; set; }
        public int created_at { get; set; }
        public int amount { get; set; }
    }
}
