namespace RenraVik.Interfases
{
    public interface DetailInfoInteface
    {
        ItemInterface GetWorks();
        ItemInterface GetParts();
        CashInterface GetCash();
        DiscountAdditionInterfaсe getDiscount();
        DiscountAdditionInterfaсe getAddition();
    }
}
