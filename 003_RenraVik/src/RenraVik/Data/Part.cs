/*
 * Catalogue part with prices, stock settings and a VAT code. The code uses this class's own
 * numbering, which GetVat translates to Vat's numbering so that price and tax arithmetic runs in
 * Vat. For example, code 3 ("ten percent within") becomes Vat.VAT_10_INTERNAL, which is 4.
 * vatString builds a label straight from the raw code.
 */
namespace RenraVik.Data
{
    public class Part
    {
        /// <summary>
        /// These are the values stored in vat. Their order differs from Vat's constants, so they
        /// must go through GetVat and never straight into Vat.BuildWithType.
        /// </summary>
        public const int VAT_WITHOUT = 1;
        public const int VAT_ZERO = 2;
        public const int VAT_TEN_WITHIN = 3;
        public const int VAT_EIGHTEEN_WITHIN = 4;
        public const int VAT_TEN_ABOVE = 5;
        public const int VAT_EIGHTEEN_ABOVE = 6;

        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public decimal price { get; set; }
        public int catid { get; set; }
        public int enabled { get; set; }
        public string cell { get; set; }
        public string file { get; set; }
        public decimal sellPrice { get; set; }
        public int? vat { get; set; }
        public object warrantDuration { get; set; }
        public int? warrantType { get; set; }
        public int? sellRewardType { get; set; }
        public object sellRewardSize { get; set; }
        public int? repairRewardType { get; set; }
        public object repairRewardSize { get; set; }
        public int? minimumAmount { get; set; }
        public string art { get; set; }


        /// <summary>
        /// Gives a label for the raw code; null or any value outside 1 to 6 shows "---".
        /// </summary>
        public string vatString
        {
            get
            {
                switch (vat)
                {
                    case VAT_WITHOUT:
                        return "Без НДС";
                    case VAT_ZERO:
                        return "0%";
                    case VAT_TEN_ABOVE:
                        return "10% сверху";
                    case VAT_TEN_WITHIN:
                        return "10% в т.ч.";
                    case VAT_EIGHTEEN_ABOVE:
                        return "18% сверху";
                    case VAT_EIGHTEEN_WITHIN:
                        return "18% в т.ч.";
                }
                return "---";
            }
        }

        /// <summary>
        /// VAT_WITHOUT, null and unknown codes all become Vat.VAT_NONE, which adds no tax. Each
        /// call builds a new Vat.
        /// </summary>
        public Vat GetVat()
        {
            switch (vat)
            {
                case VAT_TEN_ABOVE:
                    return Vat.BuildWithType(Vat.VAT_10_ABOVE);
                case VAT_TEN_WITHIN:
                    return Vat.BuildWithType(Vat.VAT_10_INTERNAL);
                case VAT_EIGHTEEN_WITHIN:
                    return Vat.BuildWithType(Vat.VAT_18_INTERNAL);
                case VAT_EIGHTEEN_ABOVE:
                    return Vat.BuildWithType(Vat.VAT_18_ABOVE);
                case VAT_ZERO:
                    return Vat.BuildWithType(Vat.VAT_0);
            }
            return Vat.BuildWithType(Vat.VAT_NONE);
        }
    }
}
