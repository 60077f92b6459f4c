// Заглушка (stand-in) COM-драйвера ККТ Штрих-М «DrvFRLib.DrvFR»: ни самой ККТ, ни драйвера здесь нет.
// Простая модель устройства с теми членами, что вызывает driverKKM: она хранит то, что в неё записано
// (режим, смену и её номер, номера чеков и фискальных документов, наличные в ящике, таблицы с названиями
// налогов и типов оплаты, непереданные в ОФД документы) и отвечает из этого. Каждый напечатанный
// документ выводится в консоль. Коды ошибок - собственные коды заглушки, не коды Штрих-М.
using System;
using System.Collections.Generic;

namespace DrvFRLib
{
    public class DrvFR
    {
        const string KKTSerial = "0012345678901234";
        const string FNSerial = "9960440300123456";

        public int Password { get; set; }
        public bool LogOn { get; set; }
        public decimal Summ1 { get; set; }
        public decimal Summ2 { get; set; }
        public decimal Summ3 { get; set; }
        public decimal Summ7 { get; set; }
        public decimal Summ9 { get; set; }
        public int RegisterNumber { get; set; }
        public int DocumentNumber { get; set; }
        public bool CutType { get; set; }
        public int DrawerNumber { get; set; }
        public int TableNumber { get; set; }
        public int RowNumber { get; set; }
        public int FieldNumber { get; set; }
        public string ValueOfFieldString { get; set; }
        public string StringForPrinting { get; set; }
        public decimal Price { get; set; }
        public double Quantity { get; set; }
        public int Department { get; set; }
        public int Tax1 { get; set; }
        public string CustomerEmail { get; set; }
        public int CorrectionType { get; set; }
        public int CalculationSign { get; set; }

        public int ResultCode { get; private set; }
        public string ResultCodeDescription { get; private set; } = "Ошибок нет";
        public bool Connected { get; private set; }
        public int ECRMode { get; private set; }
        public DateTime Date { get; private set; }
        public DateTime Time { get; private set; }
        public string SerialNumber { get; private set; }
        public int FNSessionState { get; private set; }
        public int SessionNumber { get; private set; }
        public int ReceiptNumber { get; private set; }
        public decimal ContentsOfCashRegister { get; private set; }
        public int MessageCount { get; private set; }
        public int InfoExchangeStatus { get; private set; }
        public string FiscalSignAsString { get; private set; }

        bool sessionOpened;
        int session;
        int receipts;
        decimal cash;
        readonly List<KeyValuePair<int, DateTime>> notSent = new List<KeyValuePair<int, DateTime>>();
        readonly Dictionary<int, List<string>> documents = new Dictionary<int, List<string>>();
        readonly Dictionary<string, string> tables = new Dictionary<string, string>
        {
            { "6.1.2", "НДС 18%" }, { "6.2.2", "НДС 10%" }, { "6.3.2", "НДС 0%" },
            { "6.4.2", "БЕЗ НДС" }, { "6.5.2", "НДС 18/118" }, { "6.6.2", "НДС 10/110" },
            { "5.1.1", "НАЛИЧНЫМИ" }, { "5.2.1", "КАРТОЙ" }
        };
        List<string> check;
        string checkName;
        decimal checkTotal;

        /// <summary>
        /// Writes one console line and reports success, whereas the real driver opens its settings
        /// dialog here.
        /// </summary>
        public int ShowProperties()
        {
            Console.WriteLine("[ШТРИХ] Свойства драйвера: заглушка, ККТ " + KKTSerial);
            return Ok();
        }

        public int AdminUnlockPorts()
        {
            return Ok();
        }

        /// <summary>
        /// Does nothing and reports success, whereas the real driver searches the ports for a
        /// connected cash register.
        /// </summary>
        public int FindDevice()
        {
            return Ok();
        }

        /// <summary>
        /// Always succeeds and marks the device connected, unlike the real driver, which returns an
        /// error when no cash register answers.
        /// </summary>
        public int Connect2()
        {
            Connected = true;
            return Ok();
        }

        public int Disconnect()
        {
            Connected = false;
            return Ok();
        }

        public int GetShortECRStatus()
        {
            ECRMode = check != null ? 8 : sessionOpened ? 2 : 4;
            return Ok();
        }

        public int GetECRStatus()
        {
            // Date and time come from the PC clock here, while the real driver reads them from the
            // device.
            Date = DateTime.Today;
            Time = DateTime.Now;
            return GetShortECRStatus();
        }

        public int ContinuePrint()
        {
            return Ok();
        }

        public int ReadSerialNumber()
        {
            SerialNumber = KKTSerial;
            return Ok();
        }

        public int FNGetSerial()
        {
            SerialNumber = FNSerial;
            return Ok();
        }

        public int FNGetCurrentSessionParams()
        {
            FNSessionState = sessionOpened ? 1 : 0;
            SessionNumber = session;
            ReceiptNumber = receipts;
            return Ok();
        }

        public int OpenSession()
        {
            if (sessionOpened) return Fail(-5, "Смена открыта");
            session++;
            sessionOpened = true;
            receipts = 0;
            return Fiscal("ОТЧЕТ ОБ ОТКРЫТИИ СМЕНЫ", new List<string> { "Смена " + session });
        }

        public int PrintReportWithoutCleaning()
        {
            if (!sessionOpened) return Fail(-8, "Смена закрыта");
            return Print("X-ОТЧЕТ (БЕЗ ГАШЕНИЯ)", new List<string> { "Смена " + session, "Чеков за смену: " + receipts, Money("Наличных в кассе", cash) });
        }

        public int PrintReportWithCleaning()
        {
            if (!sessionOpened) return Fail(-8, "Смена закрыта");
            sessionOpened = false;
            return Fiscal("ОТЧЕТ О ЗАКРЫТИИ СМЕНЫ", new List<string> { "Смена " + session, "Чеков за смену: " + receipts, Money("Наличных в кассе", cash) });
        }

        public int CashIncome()
        {
            return CashInOut(1, "ВНЕСЕНИЕ");
        }

        public int CashOutcome()
        {
            return CashInOut(-1, "ВЫПЛАТА");
        }

        public int GetCashReg()
        {
            // Only register 241 is known to this stub, and any other number fails with a parameter
            // error, while the real driver can read other cash registers too.
            if (RegisterNumber != 241) return Fail(-6, "Неверный параметр");
            ContentsOfCashRegister = cash;
            return Ok();
        }

        public int ReadTable()
        {
            string key = TableNumber + "." + RowNumber + "." + FieldNumber;
            if (!tables.ContainsKey(key)) return Fail(-6, "Неверный параметр");
            ValueOfFieldString = tables[key];
            return Ok();
        }

        public int WriteTable()
        {
            tables[TableNumber + "." + RowNumber + "." + FieldNumber] = ValueOfFieldString;
            return Ok();
        }

        public int Sale()
        {
            return Register("ПРИХОД");
        }

        public int ReturnSale()
        {
            return Register("ВОЗВРАТ ПРИХОДА");
        }

        public int Buy()
        {
            return Register("РАСХОД");
        }

        public int ReturnBuy()
        {
            return Register("ВОЗВРАТ РАСХОДА");
        }

        public int FNSendCustomerEmail()
        {
            // The email only becomes a line of the open receipt here, whereas the real driver
            // passes it to the fiscal drive.
            if (check == null) return Fail(-11, "Чек не открыт");
            check.Add("Покупатель: " + CustomerEmail);
            return Ok();
        }

        public int FNCloseCheckEx()
        {
            if (check == null) return Fail(-11, "Чек не открыт");
            decimal change = Summ1 + Summ2 + Summ3 - checkTotal;
            if (change < 0) return Fail(-13, "Сумма оплаты меньше итога чека");
            check.Add(Money("ИТОГ", checkTotal));
            AddPayment(check, 1, Summ1);
            AddPayment(check, 2, Summ2);
            AddPayment(check, 3, Summ3);
            if (change > 0) check.Add(Money("СДАЧА", change));
            bool moneyIn = checkName == "ПРИХОД" || checkName == "ВОЗВРАТ РАСХОДА";
            cash += (moneyIn ? 1 : -1) * (Summ1 - change);
            receipts++;
            var lines = check;
            check = null;
            return Fiscal("ЧЕК №" + receipts + " " + checkName, lines);
        }

        public int CancelCheck()
        {
            if (check == null) return Ok();
            check.Add("ЧЕК АННУЛИРОВАН");
            Print("АННУЛИРОВАНИЕ", check);
            check = null;
            return Ok();
        }

        public int FNBuildCorrectionReceipt2()
        {
            if (!sessionOpened) return Fail(-8, "Смена закрыта");
            if (CalculationSign != 1 && CalculationSign != 3) return Fail(-6, "Неверный параметр");
            var lines = new List<string> { "Тип коррекции: " + (CorrectionType == 0 ? "самостоятельно" : "по предписанию"), Money("ИТОГ", Summ1) };
            AddPayment(lines, 1, Summ2);
            AddPayment(lines, 2, Summ3);
            if (Summ9 != 0) lines.Add(Money("СУММА ПО СТАВКЕ НДС 0%", Summ9));
            cash += (CalculationSign == 1 ? 1 : -1) * Summ2;
            receipts++;
            return Fiscal(CalculationSign == 1 ? "КОРРЕКЦИЯ ПРИХОДА" : "КОРРЕКЦИЯ РАСХОДА", lines);
        }

        public int FNBuildCalculationStateReport()
        {
            var lines = new List<string> { "Непереданных ФД: " + notSent.Count };
            if (notSent.Count > 0) lines.Add("Первый непереданный ФД: " + notSent[0].Value.ToString("dd.MM.yyyy HH:mm"));
            return Fiscal("ОТЧЕТ О ТЕКУЩЕМ СОСТОЯНИИ РАСЧЕТОВ", lines);
        }

        public int FNGetInfoExchangeStatus()
        {
            MessageCount = notSent.Count;
            InfoExchangeStatus = notSent.Count > 0 ? 2 : 0;
            DocumentNumber = notSent.Count > 0 ? notSent[0].Key : 0;
            Time = notSent.Count > 0 ? notSent[0].Value : DateTime.MinValue;
            Date = Time.Date;
            return Ok();
        }

        public int FNPrintDocument()
        {
            if (!documents.ContainsKey(DocumentNumber)) return Fail(-9, "Документ не найден");
            return Print("КОПИЯ ФД №" + DocumentNumber, documents[DocumentNumber]);
        }

        public int RepeatDocument()
        {
            if (documents.Count == 0) return Fail(-9, "Документ не найден");
            return Print("КОПИЯ ФД №" + documents.Count, documents[documents.Count]);
        }

        public int CutCheck()
        {
            Console.WriteLine(CutType ? "- - - - - - - - отрезка - - - - - - - -" : "-------- полная отрезка --------");
            return Ok();
        }

        public int OpenDrawer()
        {
            Console.WriteLine("[ШТРИХ] Денежный ящик " + DrawerNumber + " открыт");
            return Ok();
        }

        int Register(string name)
        {
            if (!sessionOpened) return Fail(-8, "Смена закрыта");
            if (check == null)
            {
                check = new List<string>();
                checkName = name;
                checkTotal = 0;
            }
            else if (checkName != name) return Fail(-10, "Открыт чек другого типа");
            decimal sum = Math.Round(Price * (decimal)Quantity, 2);
            check.Add(StringForPrinting + "  " + Quantity + " x " + Price.ToString("0.00") + " = " + sum.ToString("0.00") + "  налог " + Tax1);
            checkTotal += sum;
            return Ok();
        }

        int CashInOut(int sign, string title)
        {
            if (!sessionOpened) return Fail(-8, "Смена закрыта");
            if (Summ1 <= 0) return Fail(-6, "Неверный параметр");
            if (sign < 0 && Summ1 > cash) return Fail(-12, "Недостаточно наличности в кассе");
            cash += sign * Summ1;
            return Print(title, new List<string> { Money("Сумма", Summ1), Money("Наличных в кассе", cash) });
        }

        void AddPayment(List<string> lines, int type, decimal sum)
        {
            if (sum != 0) lines.Add(Money(tables["5." + type + ".1"], sum));
        }

        int Fiscal(string title, List<string> lines)
        {
            int number = documents.Count + 1;
            DateTime now = DateTime.Now;
            notSent.Add(new KeyValuePair<int, DateTime>(number, now));
            DocumentNumber = number;
            // The fiscal sign here is only a mix of the document number and the time, not a sign
            // produced by a fiscal drive.
            FiscalSignAsString = ((uint)(number * 2654435761u ^ (uint)(now.Ticks / 600000000))).ToString("D10");
            lines.Add("ФН " + FNSerial + "  ФД " + number + "  ФП " + FiscalSignAsString);
            documents[number] = new List<string> { title };
            documents[number].AddRange(lines);
            return Print(title, lines);
        }

        int Print(string title, IEnumerable<string> lines)
        {
            Console.WriteLine("[ШТРИХ] ===== " + title + " =====");
            foreach (string line in lines) Console.WriteLine("[ШТРИХ] " + line);
            return Ok();
        }

        static string Money(string name, decimal sum)
        {
            return name + ": " + sum.ToString("0.00");
        }

        int Ok()
        {
            return Fail(0, "Ошибок нет");
        }

        int Fail(int code, string description)
        {
            ResultCode = code;
            ResultCodeDescription = description;
            return code;
        }
    }
}
