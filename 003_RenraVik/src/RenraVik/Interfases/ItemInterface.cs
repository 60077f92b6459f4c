/*
 * Read-only line item, used for both works and parts, with name, amount, price, Vat and VAT
 * totals.
 */
using RenraVik.Data;

namespace RenraVik.Interfases
{
    public interface ItemInterface
    {
        string ItemName { get; }
        int ItemAmount { get; }
        decimal ItemPrice { get; }
        Vat ItemVat { get; }
        decimal ItemTotalVat { get; }
        decimal ItemTotalWithVat { get; }
    }
}
