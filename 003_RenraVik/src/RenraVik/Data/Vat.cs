/*
 * VAT rate identified by a type code, with the arithmetic for tax and tax-inclusive price. "Above"
 * rates add tax on top of the price, "internal" rates treat the price as already containing tax
 * and extract it, and no-VAT and zero rates give no tax. Part and Work translate their own codes
 * into these types and build instances through BuildWithType.
 */
using System;

namespace RenraVik.Data
{
    public class Vat
    {
        public const int VAT_NONE = 1;
        public const int VAT_0 = 2;
        public const int VAT_10_ABOVE = 3;
        public const int VAT_10_INTERNAL = 4;
        public const int VAT_18_ABOVE = 5;
        public const int VAT_18_INTERNAL = 6;

        public static Vat BuildWithType(int type)
        {
            // The code is not checked, so an unknown type later gives zero tax and a zero
            // tax-inclusive price.
            Vat vat = new Vat();
            vat.type = type;
            return vat;
        }
        public int type { get; set; }

        public decimal GetVatSum(decimal price)
        {
            // Tax for one unit, rounded to two places with the default to-even rule: 10% above on
            // 1.25 gives 0.125, which becomes 0.12.
            decimal vat;
            switch (type)
            {
                case VAT_NONE:
                    vat = 0;
                    break;
                case VAT_0:
                    vat = 0;
                    break;
                case VAT_10_ABOVE:
                    vat = price * 10 / 100;
                    break;
                case VAT_18_ABOVE:
                    vat = price * 18 / 100;
                    break;
                // Internal tax is the price minus the price without tax. The division runs in
                // double and is converted back, and the final rounding absorbs the small error:
                // 118 at 18% within gives 118 − 100 = 18.00.
                case VAT_10_INTERNAL:
                    vat = price - Convert.ToDecimal(Convert.ToDouble(price) / 1.1);
                    break;
                case VAT_18_INTERNAL:
                    vat = price - Convert.ToDecimal(Convert.ToDouble(price) / 1.18);
                    break;
                default:
                    vat = 0;
                    break;
            }

            return Math.Round(vat, 2);
        }

        public decimal GetPriceWithVat(decimal price)
        {
            // Tax-inclusive price of one unit: unchanged for no-VAT, zero and internal rates, and
            // the price plus rounded tax for "above" rates (100 at 18% above gives 118); an
            // unknown type returns 0.
            switch (type)
            {
                case VAT_NONE:
                case VAT_0:
                case VAT_10_INTERNAL:
                case VAT_18_INTERNAL:
                    return price;
                case VAT_10_ABOVE:
                case VAT_18_ABOVE:
                    return price + GetVatSum(price);
            }
            return 0;
        }

        public string VatName
        {
            get
            {
                // Display name for the type. Its wording differs from Part.vatString, and unknown
                // types show "-".
                switch (type)
                {
                    case VAT_NONE:
                        return "Без НДС";
                    case VAT_0:
                        return "0%";
                    case VAT_10_ABOVE:
                        return "10% (сверх)";
                    case VAT_18_ABOVE:
                        return "18% (сверх)";
                    case VAT_10_INTERNAL:
                        return "10% (в т.ч.)";
                    case VAT_18_INTERNAL:
                        return "18% (в т.ч.)";
                    default:
                        return "-";
                }
                
            }
        }

    }
}
