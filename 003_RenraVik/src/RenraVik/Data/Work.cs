/*
 * Catalogue work with a price and a VAT code numbered like Part's codes. GetVat translates the
 * four nonzero rates to Vat types. VAT_WITHOUT, VAT_ZERO, null and unknown codes all become
 * Vat.VAT_NONE, which gives the same zero tax and unchanged price as a zero rate.
 */
namespace RenraVik.Data
{
    public class Work
    {
        public const int VAT_WITHOUT = 1;
        public const int VAT_ZERO = 2;
        public const int VAT_TEN_WITHIN = 3;
        public const int VAT_EIGHTEEN_WITHIN = 4;
        public const int VAT_TEN_ABOVE = 5;
        public const int VAT_EIGHTEEN_ABOVE = 6;

        public int id { get; set; }
        public string name { get; set; }
        public decimal price { get; set; }
        public int catid { get; set; }
        public bool enabled { get; set; }
        public int? vat { get; set; }

        public Vat GetVat()
        {
            // Returns a new Vat on each call; a VAT_ZERO work therefore shows the no-VAT name
            // rather than "0%".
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
            }
            return Vat.BuildWithType(Vat.VAT_NONE);
        }
    }
}
