// Заглушка (stand-in) COM-драйвера ККТ АТОЛ «FprnM1C.FprnM45»: ни самой ККТ, ни драйвера здесь нет.
// Простая модель устройства с теми членами, что вызывает driverKKM: она хранит то, что в неё записано
// (режим, смену и её номер, номера чеков и фискальных документов, наличные в ящике, названия налогов,
// непереданные в ОФД документы) и отвечает из этого. Каждый напечатанный документ выводится в консоль.
// Коды ошибок - собственные коды заглушки, не коды АТОЛ.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FprnM1C
{
    public class FprnM45
    {
        const string FNSerial = "9999078900012345";

        public string Password { get; set; }
        public int DeviceEnableTimeout { get; set; }
        public int Mode { get; set; }
        public int AttrNumber { get; set; }
        public string AttrValue { get; set; }
        public double Summ { get; set; }
        public int RegisterNumber { get; set; }
        public int OFDLastError { get; set; }
        public int EKLZKPKNumber { get; set; }
        public int ReportType { get; set; }
        public int WriteLogFile { get; set; }
        public int ValuePurpose { get; set; }
        public int CaptionPurpose { get; set; }
        public int CheckType { get; set; }
        public int CheckMode { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; } = 1;
        public int Department { get; set; }
        public int TaxTypeNumber { get; set; }
        public int TypeClose { get; set; }

        public int ResultCode { get; private set; }
        public string ResultDescription { get; private set; } = "Ошибок нет";
        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }
        public int Year { get; private set; }
        /// <summary>
        /// Fixed value, whereas the real driver reports the serial number of the connected device.
        /// </summary>
        public string SerialNumber { get; } = "00106712345678";
        public int Session { get; private set; }
        public bool SessionOpened { get; private set; }
        public int CheckNumber { get; private set; }
        public int DocNumber { get; private set; }
        public string ECRErrorDescription { get; private set; }
        public int Count { get; private set; }
        public string InboundStream { get; private set; }
        public string FiscalSign { get; private set; }
        public string Caption { get; private set; }

        bool deviceEnabled;
        int mode;
        int documents;
        string lastSign = "";
        double cash;
        readonly List<DateTime> notSent = new List<DateTime>();
        readonly Dictionary<int, string> captions = new Dictionary<int, string>
        {
            { 202, "НДС 0%" }, { 203, "НДС 10%" }, { 204, "НДС 18%" }, { 205, "без НДС" }, { 206, "НДС 10/110" }
        };
        readonly Dictionary<int, List<string>> checks = new Dictionary<int, List<string>>();
        readonly List<string> attributes = new List<string>();
        List<string> check;
        double checkTotal;
        readonly double[] paid = new double[4];

        public bool DeviceEnabled
        {
            get { return deviceEnabled; }
            // Accepts any value and reports success, unlike the real driver, which tries to
            // connect to the device when enabled and sets an error code if none answers.
            set { deviceEnabled = value; Ok(); }
        }

        /// <summary>
        /// Writes one console line and reports success, whereas the real driver opens its settings
        /// dialog here.
        /// </summary>
        public int ShowProperties()
        {
            Console.WriteLine("[АТОЛ] Свойства драйвера: заглушка, ККТ " + SerialNumber);
            return Ok();
        }

        public int SetMode()
        {
            if (Mode < 0 || Mode > 6) return Fail(-2, "Неверный режим");
            mode = Mode;
            return Ok();
        }

        /// <summary>
        /// Only fills the clock fields, and from the PC clock, whereas the real driver reads the
        /// device's state, including its own clock.
        /// </summary>
        public int GetStatus()
        {
            SetTime(DateTime.Now);
            return Ok();
        }

        public int WriteAttribute()
        {
            string line = "Реквизит " + AttrNumber + ": " + AttrValue;
            if (check != null) check.Add(line); else attributes.Add(line);
            return Ok();
        }

        public int OpenSession()
        {
            if (mode != 1) return WrongMode();
            if (SessionOpened) return Fail(-5, "Смена открыта");
            Session++;
            SessionOpened = true;
            CheckNumber = 0;
            return Fiscal("ОТЧЕТ ОБ ОТКРЫТИИ СМЕНЫ", new List<string> { "Смена " + Session });
        }

        public int CashIncome()
        {
            return Cash(1, "ВНЕСЕНИЕ");
        }

        public int CashOutcome()
        {
            return Cash(-1, "ВЫПЛАТА");
        }

        public int GetRegister()
        {
            switch (RegisterNumber)
            {
                case 10:
                    Summ = cash;
                    break;
                case 43:
                    if (OFDLastError < 1 || OFDLastError > 3) return Fail(-6, "Неверный параметр");
                    OFDLastError = 0;
                    DocNumber = 0;
                    ECRErrorDescription = "Ошибок нет";
                    break;
                case 44:
                    Count = notSent.Count;
                    break;
                case 45:
                    if (notSent.Count == 0) return Fail(-7, "Нет непереданных документов");
                    SetTime(notSent[0]);
                    break;
                case 51:
                    DocNumber = documents;
                    FiscalSign = lastSign;
                    break;
                default:
                    return Fail(-6, "Неверный параметр");
            }
            return Ok();
        }

        public int Report()
        {
            switch (ReportType)
            {
                case 1:
                    if (mode != 3) return WrongMode();
                    if (!SessionOpened) return Fail(-8, "Смена закрыта");
                    SessionOpened = false;
                    return Fiscal("ОТЧЕТ О ЗАКРЫТИИ СМЕНЫ", new List<string> { "Смена " + Session, "Чеков за смену: " + CheckNumber, Money("Наличных в кассе", cash) });
                case 2:
                    if (mode != 2) return WrongMode();
                    if (!SessionOpened) return Fail(-8, "Смена закрыта");
                    return Print("X-ОТЧЕТ (БЕЗ ГАШЕНИЯ)", new List<string> { "Смена " + Session, "Чеков за смену: " + CheckNumber, Money("Наличных в кассе", cash) });
                case 25:
                    if (mode != 6) return WrongMode();
                    if (!checks.ContainsKey(EKLZKPKNumber)) return Fail(-9, "Документ не найден");
                    return Print("КОПИЯ ЧЕКА №" + EKLZKPKNumber, checks[EKLZKPKNumber]);
                case 42:
                    if (mode != 2) return WrongMode();
                    var lines = new List<string> { "Непереданных ФД: " + notSent.Count };
                    if (notSent.Count > 0) lines.Add("Первый непереданный ФД: " + notSent[0].ToString("dd.MM.yyyy HH:mm"));
                    return Fiscal("ОТЧЕТ О ТЕКУЩЕМ СОСТОЯНИИ РАСЧЕТОВ", lines);
            }
            return Fail(-6, "Неверный параметр");
        }

        public int PrintLastCheckCopy()
        {
            if (CheckNumber == 0 || !checks.ContainsKey(CheckNumber)) return Fail(-9, "Документ не найден");
            return Print("КОПИЯ ЧЕКА №" + CheckNumber, checks[CheckNumber]);
        }

        public int PartialCut()
        {
            Console.WriteLine("- - - - - - - - отрезка - - - - - - - -");
            return Ok();
        }

        public int OpenDrawer()
        {
            Console.WriteLine("[АТОЛ] Денежный ящик открыт");
            return Ok();
        }

        public int ReadFNParam()
        {
            if (ValuePurpose != 0) return Fail(-6, "Неверный параметр");
            InboundStream = FNSerial;
            return Ok();
        }

        public int GetCaption()
        {
            if (mode != 4) return WrongMode();
            if (!captions.ContainsKey(CaptionPurpose)) return Fail(-6, "Неверный параметр");
            Caption = captions[CaptionPurpose];
            return Ok();
        }

        public int NewDocument()
        {
            attributes.Clear();
            return Ok();
        }

        public int OpenCheck()
        {
            if (mode != 1) return WrongMode();
            if (!SessionOpened) return Fail(-8, "Смена закрыта");
            if (check != null) return Fail(-10, "Чек уже открыт");
            check = new List<string> { CheckName() + (CheckMode == 0 ? " (электронный)" : "") };
            check.AddRange(attributes);
            checkTotal = 0;
            Array.Clear(paid, 0, paid.Length);
            return Ok();
        }

        public int Registration()
        {
            if (check == null) return Fail(-11, "Чек не открыт");
            check.Add(Name + "  " + Quantity + " x " + Price.ToString("0.00") + " = " + (Price * Quantity).ToString("0.00") + "  налог " + TaxTypeNumber);
            checkTotal += Price * Quantity;
            return Ok();
        }

        public int Payment()
        {
            if (check == null) return Fail(-11, "Чек не открыт");
            if (TypeClose < 0 || TypeClose >= paid.Length) return Fail(-6, "Неверный параметр");
            paid[TypeClose] += Summ;
            return Ok();
        }

        public int CloseCheck()
        {
            if (check == null) return Fail(-11, "Чек не открыт");
            double rest = Math.Round(checkTotal - paid.Sum(), 2);
            if (rest > 0) paid[TypeClose] += rest;
            double change = Math.Round(paid.Sum() - checkTotal, 2);
            check.Add(Money("ИТОГ", checkTotal));
            for (int i = 0; i < paid.Length; i++)
                if (paid[i] != 0) check.Add(Money(i == 0 ? "НАЛИЧНЫМИ" : "БЕЗНАЛИЧНЫМИ (тип " + i + ")", paid[i]));
            if (change > 0) check.Add(Money("СДАЧА", change));
            bool moneyIn = CheckType == 1 || CheckType == 5 || CheckType == 7;
            cash += (moneyIn ? 1 : -1) * (paid[0] - change);
            CheckNumber++;
            var lines = check;
            check = null;
            checks[CheckNumber] = lines;
            return Fiscal("ЧЕК №" + CheckNumber, lines);
        }

        public int CancelCheck()
        {
            if (check == null) return Ok();
            check.Add("ЧЕК АННУЛИРОВАН");
            Print("АННУЛИРОВАНИЕ", check);
            check = null;
            return Ok();
        }

        int Cash(int sign, string title)
        {
            if (mode != 1) return WrongMode();
            if (!SessionOpened) return Fail(-8, "Смена закрыта");
            if (Summ <= 0) return Fail(-6, "Неверный параметр");
            if (sign < 0 && Summ > cash) return Fail(-12, "Недостаточно наличности в кассе");
            cash += sign * Summ;
            return Print(title, new List<string> { Money("Сумма", Summ), Money("Наличных в кассе", cash) });
        }

        string CheckName()
        {
            switch (CheckType)
            {
                case 1: return "ПРИХОД";
                case 2: return "ВОЗВРАТ ПРИХОДА";
                case 4: return "РАСХОД";
                case 5: return "ВОЗВРАТ РАСХОДА";
                case 7: return "КОРРЕКЦИЯ ПРИХОДА";
                case 9: return "КОРРЕКЦИЯ РАСХОДА";
            }
            return "ЧЕК";
        }

        int Fiscal(string title, List<string> lines)
        {
            documents++;
            DateTime now = DateTime.Now;
            notSent.Add(now);
            // The fiscal sign here is only a mix of the document count and the time, not a sign
            // produced by a fiscal drive.
            lastSign = ((uint)(documents * 2654435761u ^ (uint)(now.Ticks / 600000000))).ToString("D10");
            lines.Add("ФН " + FNSerial + "  ФД " + documents + "  ФП " + lastSign);
            return Print(title, lines);
        }

        int Print(string title, IEnumerable<string> lines)
        {
            Console.WriteLine("[АТОЛ] ===== " + title + " =====");
            foreach (string line in lines) Console.WriteLine("[АТОЛ] " + line);
            return Ok();
        }

        static string Money(string name, double sum)
        {
            return name + ": " + sum.ToString("0.00");
        }

        void SetTime(DateTime t)
        {
            Hour = t.Hour; Minute = t.Minute; Second = t.Second;
            Day = t.Day; Month = t.Month; Year = t.Year;
        }

        int WrongMode()
        {
            return Fail(-3, "Команда не поддерживается в данном режиме");
        }

        int Ok()
        {
            return Fail(0, "Ошибок нет");
        }

        int Fail(int code, string description)
        {
            ResultCode = code;
            ResultDescription = description;
            return code;
        }
    }
}
