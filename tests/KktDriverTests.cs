/*
 * Drives the ATOL_105 and SHTRIH register drivers through shifts, cash movements, sale and
 * correction receipts and reports. Results are checked through return values, GetResult codes,
 * drawer totals and printed text. Printed captures the text by redirecting Console.Out, and the
 * MessageBox replacement records the last warning so that refusals can be checked. The tests call
 * DeviceEnable first and OpenSession before fiscal documents; the shift-opening report is fiscal
 * document 1, so the first receipt is number 2. Kkt hands the shared theories either driver
 * through dynamic dispatch.
 */
using System.Collections.ObjectModel;
using System.Windows;
using driverKKM;
using driverKKM.FFD_105;
using AtolPayment = driverKKM.FFD_105.AtolPayment;
using Xunit;

namespace Tests
{
    // driverKKM на заглушках драйверов ККТ: АТОЛ (ATOL_105) и Штрих-М (SHTRIH)
    public class KktDriverTests
    {
        /// <summary>
        /// Returns dynamic because the two drivers share no shown common type, so the theories can
        /// call the same method names on either one.
        /// </summary>
        static dynamic Kkt(string vendor)
        {
            // The cast to object gives the conditional operator a single result type.
            dynamic kkt = vendor == "atol" ? new ATOL_105() : (object)new SHTRIH();
            kkt.DeviceEnable();
            kkt.SetPassword("30");
            return kkt;
        }

        static string Printed(Action action)
        {
            // The previous writer is kept and restored in finally, so a failing assertion inside
            // the action does not leave the console redirected for later tests.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ConnectsAndReconnects()
        {
            var shtrih = new SHTRIH();
            Assert.True(shtrih.DeviceEnable());
            // The test expects DeviceState to still report true after DeviceDisable.
            shtrih.DeviceDisable();
            Assert.True(shtrih.DeviceState());

            var atol = new ATOL_105();
            Assert.True(atol.DeviceEnable());
            Assert.True(atol.DeviceState());
            // Result code 0 with its description means no error.
            Assert.Equal((0, "Ошибок нет"), atol.GetResult());
        }

        [Fact]
        public void AtolDeviceInfoGivesShiftAndClock()
        {
            var atol = new ATOL_105();
            atol.DeviceEnable();
            atol.OpenSession();
            var info = new driverKKM.FFD_105.AtolInfo();
            Assert.True(atol.DeviceInfo(ref info));
            Assert.Equal("Ошибок нет", info.ResultDescription);
            Assert.NotEmpty(info.SerialNumber);
            // The first OpenSession on a new ATOL_105 gives shift number 1, and the device clock
            // is expected to read today's date.
            Assert.Equal(1, info.Session);
            Assert.True(info.SessionOpened);
            Assert.Equal(DateTime.Today, new DateTime(info.Year, info.Month, info.Day));
        }

        [Theory, InlineData("atol"), InlineData("shtrih")]
        public void ShiftOpensReportsAndCloses(string vendor)
        {
            dynamic kkt = Kkt(vendor);
            // A new driver starts with no open shift; the X report leaves the shift open and only
            // the closing report ends it.
            Assert.False(kkt.GetSessionStatus());
            kkt.OpenSession();
            Assert.True(kkt.GetSessionStatus());
            Assert.Contains("X-ОТЧЕТ", Printed(() => kkt.SessionInfo()));
            Assert.True(kkt.GetSessionStatus());
            Assert.Contains("ОТЧЕТ О ЗАКРЫТИИ СМЕНЫ", Printed(() => kkt.CloseSession()));
            Assert.False(kkt.GetSessionStatus());
        }

        [Theory, InlineData("atol"), InlineData("shtrih")]
        public void CashInAndOutMakeTheCashInDrawer(string vendor)
        {
            dynamic kkt = Kkt(vendor);
            kkt.OpenSession();
            kkt.CashInOutCome("Внесение", 1000.0);
            kkt.CashInOutCome("Выплата", 250.5);
            // Paying in 1000 and paying out 250.5 leaves 749.5.
            Assert.Equal(749.5, (double)kkt.GetKKMMoney());

            // A payout of 5000 is more than the 749.5 in the drawer: the result code becomes
            // nonzero and the drawer total stays unchanged.
            kkt.CashInOutCome("Выплата", 5000.0);
            Assert.NotEqual(0, (int)kkt.GetResult().Item1);
            Assert.Equal(749.5, (double)kkt.GetKKMMoney());
        }

        [Theory, InlineData("atol"), InlineData("shtrih")]
        public void CutsOpensDrawerAnnulsAndReportsSettlement(string vendor)
        {
            dynamic kkt = Kkt(vendor);
            kkt.OpenSession();
            Assert.Contains("отрезка", Printed(() => kkt.CutCheck()));
            Assert.Contains("ящик", Printed(() => kkt.OpenDrawer()));
            // Annulling with no receipt in progress still ends with result code 0.
            kkt.AnnulateCheck();
            Assert.Equal(0, (int)kkt.GetResult().Item1);
            string report = Printed(() => kkt.PrintReportOnCurrentStateOfSettlement());
            Assert.Contains("ОТЧЕТ О ТЕКУЩЕМ СОСТОЯНИИ РАСЧЕТОВ", report);
            // Cutting, opening the drawer and annulling add no fiscal document, so the
            // shift-opening report is the only unsent one.
            Assert.Contains("Непереданных ФД: 1", report);
        }

        [Fact]
        public void OfdStatusCountsDocumentsNotSent()
        {
            var atol = new ATOL_105();
            atol.DeviceEnable();
            atol.OpenSession();
            atol.CloseSession();
            var atolOfd = new driverKKM.FFD_105.AtolOFDInfo();
            atol.OFD(ref atolOfd);
            // Opening and closing a shift give two documents not sent to the OFD, and the first of
            // them is dated within the last two minutes.
            Assert.Equal(2, atolOfd.CountNotSendedDocument);
            Assert.Equal((0, 0, 0), (atolOfd.OFD_NET_LastError, atolOfd.OFDLastError, atolOfd.OFD_FN_LastError));
            Assert.InRange(DateTime.Now - atolOfd.DateFirstNotSendedDocument, TimeSpan.Zero, TimeSpan.FromMinutes(2));

            var shtrih = new SHTRIH();
            shtrih.DeviceEnable();
            shtrih.OpenSession();
            shtrih.CloseSession();
            var shtrihOfd = new driverKKM.ShtrihOFDInfo();
            shtrih.OFD(ref shtrihOfd);
            Assert.Equal(2, shtrihOfd.CountNotSendedDocument);
            Assert.Equal(1, shtrihOfd.OFDDocNumber);
            Assert.InRange(DateTime.Now - shtrihOfd.DateFirstNotSendedDocument, TimeSpan.Zero, TimeSpan.FromMinutes(2));
        }

        [Fact]
        public void ShtrihCheckTakesCashAndCardTogetherAndRefusesUnderpayment()
        {
            var shtrih = new SHTRIH();
            shtrih.DeviceEnable();
            shtrih.SetPassword("30");
            var items = new ObservableCollection<driverKKM.Item> { new driverKKM.Item { Name = "Ремонт телефона", Price = 2850, Quantity = 1, TaxNumber = "none" } };
            // Summ1 is the cash amount and Summ2 the card amount, as the printed lines below show;
            // 1850 + 1000 covers the 2850 item exactly.
            var cashAndCard = new ObservableCollection<driverKKM.ShtrihPayment> { new driverKKM.ShtrihPayment { Summ1 = 1850 }, new driverKKM.ShtrihPayment { Summ2 = 1000 } };
            Assert.False(shtrih.PrintCheck("Приход", items, cashAndCard, "", ""));   // смена не открыта: ККТ не закрыла чек
            Assert.StartsWith("Код ошибки", MessageBox.LastText);
            shtrih.OpenSession();
            string check = Printed(() => Assert.True(shtrih.PrintCheck("Приход", items, cashAndCard, "", "")));
            Assert.Equal(0, shtrih.GetResult().Item1);
            // Fiscal document 1 is the shift-opening report, so this receipt is number 2.
            Assert.Equal(2, shtrih.GetNumberFD());
            Assert.Contains("НАЛИЧНЫМИ: 1850.00", check);
            Assert.Contains("КАРТОЙ: 1000.00", check);
            // Only the cash part, 1850, goes into the drawer.
            Assert.Equal(1850, shtrih.GetKKMMoney());

            var underpaid = new ObservableCollection<driverKKM.ShtrihPayment> { new driverKKM.ShtrihPayment { Summ1 = 1850 } };
            // Cash alone, 1850 against 2850, is refused before anything is printed, and a warning
            // is shown instead.
            Assert.Empty(Printed(() => Assert.False(shtrih.PrintCheck("Приход", items, underpaid, "", ""))));
            Assert.StartsWith("Чек оплачен не полностью!", MessageBox.LastText);

            var cables = new ObservableCollection<driverKKM.Item> { new driverKKM.Item { Name = "Кабель", Price = 99.9, Quantity = 3, TaxNumber = "none" } };
            // A fractional price times a quantity, 99.9 × 3, paid with exactly 299.7 in cash is
            // accepted as full payment.
            Assert.True(shtrih.PrintCheck("Приход", cables, new ObservableCollection<driverKKM.ShtrihPayment> { new driverKKM.ShtrihPayment { Summ1 = 299.7 } }, "", ""));
        }

        [Fact]
        public void AtolChecksTakeTaxRowAndBuyerContactAndRefuseCardAboveTotal()
        {
            var atol = new ATOL_105();
            atol.DeviceEnable();
            var cover = new driverKKM.FFD_105.Item { Name = "Чехол", Price = 500, Quantity = 2, TaxNumber = "vat10" };
            // TypeClose 0 pays in cash and TypeClose 1 pays by card, as the drawer totals below
            // show.
            var cash = new ObservableCollection<AtolPayment> { new AtolPayment { TypeClose = 0, Summ = 1000 } };
            Assert.False(atol.PrintCheck("Приход", new ObservableCollection<driverKKM.FFD_105.Item> { cover }, cash, "", ""));   // смена не открыта: ККТ не закрыла чек
            Assert.StartsWith("Код ошибки", MessageBox.LastText);
            atol.OpenSession();
            // The last argument carries the buyer's phone, which is printed as requisite 1008.
            string check = Printed(() => Assert.True(atol.PrintCheck("Приход", new ObservableCollection<driverKKM.FFD_105.Item> { cover }, cash, "", "+79001234567")));
            // PrintCheck rewrites TaxNumber on the caller's own item, turning the name "vat10"
            // into the register's tax index.
            Assert.Equal("2", cover.TaxNumber);   // «НДС 10%»
            Assert.Contains("налог 2", check);
            Assert.Contains("Реквизит 1008: +79001234567", check);
            Assert.Equal(2, atol.GetNumberFD());
            Assert.Equal(1000, atol.GetKKMMoney());

            var diagnostics = new ObservableCollection<driverKKM.FFD_105.Item> { new driverKKM.FFD_105.Item { Name = "Диагностика", Price = 300, Quantity = 1, TaxNumber = "none" } };
            var card = new ObservableCollection<AtolPayment> { new AtolPayment { TypeClose = 1, Summ = 300 } };
            // PrintElectronCheck takes the buyer's e-mail as its fourth argument, and "none" maps
            // to tax index 4. Because this is a card payment, the drawer stays at 1000.
            string electronic = Printed(() => Assert.True(atol.PrintElectronCheck("Приход", diagnostics, card, "client@mail.example", "")));
            Assert.Contains("ПРИХОД (электронный)", electronic);
            Assert.Contains("Реквизит 1008: client@mail.example", electronic);
            Assert.Contains("налог 4", electronic);   // «без НДС»
            Assert.Equal(1000, atol.GetKKMMoney());

            var cardAboveTotal = new ObservableCollection<AtolPayment> { new AtolPayment { TypeClose = 1, Summ = 500 } };
            // A card payment of 500 against a 300 total is refused without printing anything.
            Assert.Empty(Printed(() => Assert.False(atol.PrintCheck("Приход", diagnostics, cardAboveTotal, "", ""))));
            Assert.StartsWith("Сумма оплаты картой не должна превышать", MessageBox.LastText);
        }

        [Fact]
        public void AtolCorrectionCheckLooksUpTaxAndGivesFiscalNumbers()
        {
            var atol = new ATOL_105();
            atol.DeviceEnable();
            atol.OpenSession();
            var cables = new driverKKM.FFD_105.Item { Name = "Кабель", Price = 99.9, Quantity = 3, TaxNumber = "none" };
            // This 299.7 cash sale is fiscal document 2 and fills the drawer before the
            // correction.
            Assert.True(atol.PrintCheck("Приход", new ObservableCollection<driverKKM.FFD_105.Item> { cables }, new ObservableCollection<AtolPayment> { new AtolPayment { TypeClose = 0, Summ = 299.7 } }, "", ""));
            var income = new driverKKM.FFD_105.CorrectionItem { CheckType = "Коррекция прихода", TaxNumber = "vat10", Sum = 500, PayType = 0 };
            // With PayType 0 the correction's 500 goes into the drawer, giving 299.7 + 500 =
            // 799.7. It becomes fiscal document 3, and its 10-digit fiscal sign is printed on it.
            string check = Printed(() => Assert.True(atol.PrintCheckCorrection(income)));
            Assert.Equal("2", income.TaxNumber);   // «НДС 10%» - второе название налога в ККТ
            Assert.Contains("КОРРЕКЦИЯ ПРИХОДА", check);
            Assert.Contains("налог 2", check);
            Assert.Equal(799.7, atol.GetKKMMoney());   // коррекция - одна позиция, без количества прошлого чека
            Assert.Equal(3, atol.GetNumberFD());
            Assert.Matches("^[0-9]{10}$", atol.GetFPD());
            Assert.Contains("ФП " + atol.GetFPD(), check);
            Assert.Matches("^[0-9]{16}$", atol.GetNumberFN());

            // PayType 1 is non-cash here, and the tax name "vat118" ends up as index "6".
            var outcome = new driverKKM.FFD_105.CorrectionItem { CheckType = "Коррекция расхода", TaxNumber = "vat118", Sum = 100, PayType = 1 };
            Assert.Contains("КОРРЕКЦИЯ РАСХОДА", Printed(() => atol.PrintCheckCorrection(outcome)));
            Assert.Equal("6", outcome.TaxNumber);   // такого налога в ККТ нет
            Assert.Equal(799.7, atol.GetKKMMoney());   // безналичная коррекция не трогает ящик

            // Receipt numbers count only receipts: the copy shows receipt 3, the expense
            // correction, and receipt 2 is the income correction. Fiscal document numbers also
            // count the shift report.
            Assert.Contains("КОПИЯ ЧЕКА №3", Printed(() => atol.PrintCheckCopy()));
            Assert.Contains("КОРРЕКЦИЯ ПРИХОДА", Printed(() => atol.PrintCheckFromNumber(2)));
        }

        [Fact]
        public void ShtrihCorrectionCheckUsesPaymentTable()
        {
            var shtrih = new SHTRIH();
            shtrih.DeviceEnable();
            shtrih.SetPassword("30");
            var correction = new driverKKM.CorrectionItem { CheckType = "Коррекция прихода", TaxNumber = "vat0", Sum = 300, PayType = 1 };
            Assert.False(shtrih.PrintCheckCorrection(correction));   // смена не открыта
            shtrih.OpenSession();
            shtrih.RewritePaymentTable();
            var items = new ObservableCollection<driverKKM.Item> { new driverKKM.Item { Name = "Диагностика", Price = 1000, Quantity = 1, TaxNumber = "none" } };
            // A 1000 card sale (Summ2) comes first, so the correction can show that its own
            // PayType decides the printed payment line.
            Assert.True(shtrih.PrintCheck("Приход", items, new ObservableCollection<driverKKM.ShtrihPayment> { new driverKKM.ShtrihPayment { Summ2 = 1000 } }, "", ""));
            string check = Printed(() => Assert.True(shtrih.PrintCheckCorrection(correction)));
            Assert.Contains("КОРРЕКЦИЯ ПРИХОДА", check);
            // PayType 1 prints as electronic payment, and vat0 prints as the sum at 0% VAT.
            Assert.Contains("ЭЛЕКТРОННЫМИ: 300.00", check);
            Assert.DoesNotContain("НАЛИЧНЫМИ", check);   // карта прошлого чека не переходит в коррекцию
            Assert.Contains("СУММА ПО СТАВКЕ НДС 0%: 300.00", check);
            Assert.Matches("^[0-9]{16}$", shtrih.GetNumberFN());

            Assert.Contains("ЭЛЕКТРОННЫМИ: 300.00", Printed(() => shtrih.PrintCheckCopy()));
            // The copy repeats the last document, the correction; number 1 gives the shift-opening
            // report.
            Assert.Contains("ОТЧЕТ ОБ ОТКРЫТИИ СМЕНЫ", Printed(() => shtrih.PrintCheckFromNumber(1)));
        }
    }
}
