/*
 * Detail view returning single works, parts, cash, discount and addition entries, unlike
 * ListDataInterface's lists.
 */
namespace RenraVik.Interfases
{
    public interface DetailInfoInteface
    {
        ItemInterface GetWorks();
        ItemInterface GetParts();
        CashInterface GetCash();
        DiscountAdditionInterface getDiscount();
        DiscountAdditionInterface getAddition();
    }
}
