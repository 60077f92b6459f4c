/*
 * Supplies a list entry's header data, totals, printability and WPF status colour, plus its works,
 * parts, cash entries, discounts and additions as lists.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace RenraVik.Interfases
{
    public interface ListDataInterface
    {
        string GetTitle();
        string GetPhone();
        string GetEmail();
        decimal GetTotal();
        decimal GetPayed();

        bool IsPrintAvailable();

        string GetStatusName(); // статус чека или продажи
        /// <summary>
        /// Returns a WPF SolidColorBrush, which ties implementers to System.Windows.Media.
        /// </summary>
        SolidColorBrush GetStatucColor();

        // чек
        List<ItemInterface> GetWorks();
        List<ItemInterface> GetParts();
        List<CashInterface> GetCash();

        List<DiscountAdditionInterface> getDiscount();
        List<DiscountAdditionInterface> getAddition();
    }
}
