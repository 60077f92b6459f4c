/*
 * Read-only view of a cash entry: description, sum and the CashByMoney flag.
 */
namespace RenraVik.Interfases
{
    public interface CashInterface
    {
        string CashDescription { get; }
        decimal CashSum { get; }
        bool CashByMoney { get;  }
    }
}
