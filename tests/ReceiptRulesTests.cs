/*
 * Loads the stock repairs and sales from a short-lived stub server and checks the money rules that
 * receipts rely on: per-item VAT, discounts and additions, the paid-in-full condition, rounding
 * and client contacts. The constructor keeps references to the SingletonData lists after the
 * server is disposed. RepairById and SellById pick records with Single, which throws if an id is
 * missing or duplicated.
 */
using RenraVik.Api;
using RenraVik.Data;
using RenraVik.Data.Sell;
using Xunit;

namespace Tests
{
    // Правила, на которых стоит чек, на ремонтах и продажах, загруженных с заглушки бэкенда
    public class ReceiptRulesTests
    {
        readonly List<Repair> repairs;
        readonly List<Sell> sells;

        public ReceiptRulesTests()
        {
            // Constructors cannot await, so the load tasks are waited on with Result while the
            // server is still running.
            using (Backend.Start(Backend.DataFile))
            {
                Assert.Equal("single_page", ApiManager.LoadRepairs(Backend.Token).Result);
                Assert.Equal("single_page", ApiManager.LoadSales(Backend.Token).Result);
            }
            repairs = SingletonData.Instance.repairs;
            sells = SingletonData.Instance.sells;
        }

        Repair RepairById(int id)
        {
            return repairs.Single(r => r.id == id);
        }

        Sell SellById(int id)
        {
            return sells.Single(s => s.id == id);
        }

        [Fact]
        public void EachVatKindGivesItsTotalAndVat()
        {
            // товары по 100: без НДС, 0%, 10% в т.ч., 18% в т.ч., 10% сверху, 18% сверху
            var parts = RepairById(101).GetParts();
            Assert.Equal(new[] { "Без НДС", "0%", "10% (в т.ч.)", "18% (в т.ч.)", "10% (сверх)", "18% (сверх)" }, parts.Select(p => p.ItemVat.VatName));
            Assert.Equal(new[] { 100m, 100m, 100m, 100m, 110m, 118m }, parts.Select(p => p.ItemTotalWithVat));
            // VAT included in a price is extracted: 100 × 10 / 110 = 9.0909 gives 9.09, and 100 ×
            // 18 / 118 = 15.254 gives 15.25. VAT on top is added to the price.
            Assert.Equal(new[] { 0m, 0m, 9.09m, 15.25m, 10m, 18m }, parts.Select(p => p.ItemTotalVat));
            // работы: 500 без НДС и 1000 с 10% сверху
            Assert.Equal(new[] { 500m, 1100m }, RepairById(101).GetWorks().Select(w => w.ItemTotalWithVat));
        }

        [Fact]
        public void DiscountsAndAdditionsMakeTheFinalTotal()
        {
            // 628 + 1600, скидка 10% от полной стоимости
            Assert.Equal(2228m, RepairById(101).getTotalSum());
            // 2228 minus 10%, which is 222.8, gives 2005.2.
            Assert.Equal(2005.2m, RepairById(101).GetTotal());

            // 3000 + 1600; скидки 25% от работ (400) и 100; наценки 5% от полной (230) и 70
            Repair repair = RepairById(102);
            // 4600 − 400 − 100 + 230 + 70 = 4400.
            Assert.Equal(4400m, repair.GetTotal());
            // по этим описаниям печать чека делит скидки на суммы и проценты
            Assert.Equal(new[] { "Скидка (% от стоимости работ)", "Скидка (сумма)" }, repair.getDiscount().Select(d => d.DAIDescription));
            Assert.Equal(new[] { "Наценка (% от полной стоимости)", "Наценка (сумма)" }, repair.getAddition().Select(a => a.DAIDescription));
        }

        [Fact]
        public void ReceiptPrintsOnlyWhenPaidInFull()
        {
            Assert.True(RepairById(101).IsPrintAvailable());

            Repair partlyPaid = RepairById(102);
            // Paying 3000 against 4400 due blocks printing; GetCash marks only the first payment
            // as cash.
            Assert.Equal(3000m, partlyPaid.GetPayed());
            Assert.False(partlyPaid.IsPrintAvailable());
            Assert.Equal(new[] { true, false }, partlyPaid.GetCash().Select(c => c.CashByMoney));

            Assert.False(RepairById(103).IsPrintAvailable());
            Assert.True(SellById(202).IsPrintAvailable());
        }

        [Fact]
        public void SaleRoundsAwayFromZeroAndTakesClientContacts()
        {
            Sell sale = SellById(201);
            // Rounding away from zero turns 10.005 into 10.01, where banker's rounding would give
            // 10.00.
            Assert.Equal(10.01m, sale.getPartSum());   // 10.005
            Assert.Equal(140.01m, sale.GetTotal());     // 160.01 - 12.5% = 140.00875
            Assert.True(sale.IsPrintAvailable());
            Assert.Equal("+79161234567", sale.GetPhone());

            Sell organisation = SellById(202);
            // 1200 plus 18% is 1416; twice that is 2832, and minus 32 gives 2800.
            Assert.Equal(2800m, organisation.GetTotal());   // 2 x (1200 + 18%) - 32
            Assert.Equal("buh@org.example", organisation.GetEmail());
        }
    }
}
