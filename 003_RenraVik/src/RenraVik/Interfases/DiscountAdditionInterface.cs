using System;

namespace RenraVik.Interfases
{
    public interface DiscountAdditionInterfaсe
    {
        Boolean DAIIsDiscount { get; }
        string DAIDescription { get; }
        decimal DAIAmount { get; set; }
    }
}
