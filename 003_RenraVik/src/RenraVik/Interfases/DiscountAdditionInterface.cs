/*
 * Shared shape for discounts and additions, told apart by DAIIsDiscount; only DAIAmount is
 * settable.
 */
using System;

namespace RenraVik.Interfases
{
    public interface DiscountAdditionInterface
    {
        Boolean DAIIsDiscount { get; }
        string DAIDescription { get; }
        decimal DAIAmount { get; set; }
    }
}
