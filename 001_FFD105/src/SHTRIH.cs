using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace driverKKM
{
    /// <summary>
    /// Wraps one DrvFR instance shared by every method. Properties set by one call (Password,
    /// Summ*, TableNumber, RowNumber) stay set for the next call, so each method must set
    /// everything its command reads.
    /// </summary>
    public class SHTRIH : Driver
    {
        DrvFRLib.DrvFR driver = new DrvFRLib.DrvFR();
        /// <summary>
        /// NumberFD and FPD change only after a receipt closes successfully. Until the first such
        /// receipt they are 0 and null, and after a failed close they keep the previous receipt's
        /// values.
        /// </summary>
        private int NumberFD;
        private string FPD;

        //Получение результата последней операции
        public override (int, string) GetResult()
        {
            int ResultCode = driver.ResultCode;
            string ResultCodeDescription = driver.ResultCodeDescription;
            return (ResultCode, ResultCodeDescription);
        }

        //установка параметра пароль для дальнейшей работы с ккм
        public override void SetPassword(string Password)
        {
            driver.Password = Convert.ToInt32(Password);
        }

        //Окно настройки драйвера
        public override void Tune()
        {
            driver.ShowProperties();
        }


        //Метод для установки взаимодействия с устройством
        public override bool DeviceEnable()
        {
            driver.AdminUnlockPorts();
            driver.Connect2();
            if (driver.ResultCode == 0)
            {
                driver.GetShortECRStatus();
                if (driver.ECRMode == 8)
                {
                    // This overrides any password given to SetPassword, and it stays in effect for
                    // every later command.
                    driver.Password = 30;
                    driver.ContinuePrint();
                    AnnulateCheck();
                }
                return true;
            }
            else
            {
                // The device is searched for only after the first connect fails, then connection
                // is retried once. Both paths return true even if ContinuePrint or CancelCheck
                // fails.
                driver.FindDevice();
                driver.AdminUnlockPorts();
                driver.Connect2();
                if (driver.ResultCode == 0)
                {
                    driver.GetShortECRStatus();
                    if (driver.ECRMode == 8)
                    {
                        driver.Password = 30;
                        driver.ContinuePrint();
                        AnnulateCheck();
                    }
                    return true;
                }
            }

            return false;
        }

        //Метод для разрыва взаимодействия с устройством
        public override void DeviceDisable()
        {
            driver.Disconnect();
            driver.AdminUnlockPorts();
        }


        //Состояние подключения
        public override bool DeviceState()
        {
            // When disconnected, one reconnect is attempted and its outcome is returned.
            if (!driver.Connected)
            {
                driver.Connect2();
                return driver.Connected;
            }
            else
                return driver.Connected;
           }
        

        //Метод для получения информации об устройстве
        public override bool DeviceInfo(ref driverKKM.ShtrihInfo Info,  string Password)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text, so the password must be
            // a decimal integer.
            driver.Password = Convert.ToInt32(Password);
            driver.GetECRStatus();
            int resultCode = driver.ResultCode;
            // The description is filled in on failure too, so callers can show why false was
            // returned.
            Info.ResultDescription = driver.ResultCodeDescription;
            if (resultCode == 0)
            {
                Info.Date = driver.Date;
                driver.ReadSerialNumber();
                Info.SerialNumber = driver.SerialNumber;
                // SessionOpened is set only in modes 2 and 4. In mode 3 and any other mode it
                // keeps whatever value the caller passed in.
                if(driver.ECRMode == 2)
                {
                    Info.SessionOpened = true;
                }
                else if (driver.ECRMode == 4)
                {
                    Info.SessionOpened = false;
                }
                else if (driver.ECRMode == 3)
                {
                    System.Windows.MessageBox.Show("Смена открыта! \nВремя открытия смены превышает 24 часа!", "ВНИМАНИЕ!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
                driver.FNGetCurrentSessionParams();
                Info.Session = driver.SessionNumber;
                Info.CheckNumber = driver.ReceiptNumber;
                return true;
            }
            else return false;
        }
        
        public override bool DeviceInfo(ref AtolInfo Info)
        {
            return false;
        }

        //внесение/выплата
        public override void CashInOutCome(string Type, double Summ)
        {
            // Only these two exact strings act. Any other Type does nothing and raises no error.
            if (Type == "Внесение")
            {
                driver.Summ1 = Convert.ToDecimal(Summ);
                driver.CashIncome();
            }
            else if (Type == "Выплата")
            {
                driver.Summ1 = Convert.ToDecimal(Summ);
                driver.CashOutcome();
            }
        }

        //получить сумму денег
        public override double GetKKMMoney()
        {
            driver.RegisterNumber = 241;
            driver.GetCashReg();
            return Convert.ToDouble(driver.ContentsOfCashRegister);
        }


        //Печать чека по номеру
        public override void PrintCheckFromNumber(int CheckNumber)
        {
            driver.DocumentNumber = CheckNumber;
            driver.FNPrintDocument();
        }

        //Печать копии чека
        public override void PrintCheckCopy()
        {
            driver.RepeatDocument();
        }

        //Отрезка чека
        public override void CutCheck()
        {
            driver.CutType = true;
            driver.CutCheck();
        }

        //Открыть ящик
        public override void OpenDrawer()
        {
            driver.DrawerNumber = 0;
            driver.OpenDrawer();
        }

        //Аннулирование чека
        public override void AnnulateCheck()
        {
            driver.CancelCheck();
        }

        //Статус смены
        public override bool GetSessionStatus()
        {
            driver.FNGetCurrentSessionParams();
            if (driver.FNSessionState == 1)
            {
                return true;
            }
            else return false;
        }


        //Открытие смены
        public override void OpenSession()
        {
            driver.OpenSession();
        }

        //Промежуточная информация о смене (X-отчет)
        public override void SessionInfo()
        {
            driver.PrintReportWithoutCleaning();
        }

        //Закрытие смены
        public override void CloseSession()
        {
            driver.PrintReportWithCleaning();

        }

        //Включение логирования
        public override void Log(int DetaileLevel)
        {
            // Only 0 and 1 are accepted. Any other value leaves logging unchanged and shows a
            // message.
            if (DetaileLevel == 1)
                driver.LogOn = true;
            else if (DetaileLevel == 0)
                driver.LogOn = false;
            else
                System.Windows.MessageBox.Show("Недопустимое значение метода Log");
        }

        //Информация об ОФД
        public override void OFD(ref AtolOFDInfo OFDInfo)
        {

        }
        public override void OFD(ref ShtrihOFDInfo OFDInfo)
        {
            
            driver.FNGetInfoExchangeStatus();
            OFDInfo.CountNotSendedDocument = driver.MessageCount;
            OFDInfo.OFDDocNumber = driver.DocumentNumber;
            // Date supplies the day and the hour, minute and second of Time are added to it, with
            // milliseconds dropped. For example, a Date at midnight and a Time of 14:05:09 give
            // that day at 14:05:09.
            DateTime t = driver.Time;
            OFDInfo.DateFirstNotSendedDocument = driver.Date;
            OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddHours(t.Hour);
            OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddMinutes(t.Minute);
            OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddSeconds(t.Second);
            OFDInfo.ExchangeState = driver.InfoExchangeStatus;
        }

        //Получение регистрационного номера ФН
        public override string GetNumberFN()
        {
            driver.FNGetSerial();
            return driver.SerialNumber;
        }

        //Фискальный номер документа
        public override int GetNumberFD()
        {
            return NumberFD;
        }

        public override string GetFPD()
        {
            return FPD;
        }

        public override void RewritePaymentTable()
        {
            driver.TableNumber = 5;
            driver.RowNumber = 2;
            driver.FieldNumber = 1;
            driver.ValueOfFieldString = "ЭЛЕКТРОННЫМИ";
            driver.WriteTable();
        }

        //Ошибка драйвера
        public override void Error()
        {
            base.Error();
        }
        //Критическая ошибка драйвера
        public override void CriticalError()
        {
            base.CriticalError();
        }

        //Печать чека
        public override bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<ShtrihPayment> Payments, string Email, string Phone)
        {
            // Must run before the items are registered. It replaces each item's code with a row
            // number, and Tax1 below parses that number with Convert.ToInt32. A code not listed in
            // GetTaxes stays as text and makes that parse throw FormatException.
            GetTaxes(Items);
            driver.GetShortECRStatus();
            if (driver.ECRMode == 8)
            {
                driver.Password = 30;
                driver.ContinuePrint();
                AnnulateCheck();
            }
            else if(driver.ECRMode != 2 && driver.ECRMode != 4)
            {
                driver.ContinuePrint();
                AnnulateCheck();
            }
                

            // ECRMode here is the value read above. Mode 3 only warns, and the receipt is still
            // printed.
            if (driver.ECRMode == 3)
            {
                System.Windows.MessageBox.Show("Смена превысила 24 часа!", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
            decimal TotalSumm = 0;
            decimal TotalPayment = 0;
            decimal TotalCard = 0;
            foreach (Item item in Items)
                TotalSumm += (decimal)item.Price * (decimal)item.Quantity;
            foreach (ShtrihPayment item in Payments)
                TotalPayment += (decimal)item.Summ1 + (decimal)item.Summ2;
            // Card total counts only non-negative Summ2, while TotalPayment adds every Summ1 and
            // Summ2. For example, items 2×50 = 100 with payment Summ1 60 and Summ2 50 give
            // TotalPayment 110 ≥ 100 and TotalCard 50 ≤ 100, so the receipt goes ahead.
            foreach (ShtrihPayment item in Payments.Where(s=>s.Summ2 >= 0))
                TotalCard += (decimal)item.Summ2;
            // At most 99 items per receipt. With 100 or more nothing is sent to the device.
            if(Items.Count < 100)
            {
                if (TotalPayment >= TotalSumm)
                {
                    if (TotalCard <= TotalSumm)
                    {
                        //Регистрируем позиции
                        foreach (Item item in Items)
                        {
                            driver.StringForPrinting = item.Name;
                            driver.Price = Convert.ToDecimal(item.Price);
                            driver.Quantity = item.Quantity;
                            driver.Department = 1;
                            driver.Tax1 = Convert.ToInt32(item.TaxNumber);
                            RegisterItem(CheckType);
                        }
                        // Email takes priority. A phone number is sent through the same
                        // CustomerEmail field when no email is given.
                        if (Email != "")
                        {
                            driver.CustomerEmail = Email;
                            driver.FNSendCustomerEmail();
                        }
                        else if (Phone != "")
                        {
                            driver.CustomerEmail = Phone;
                            driver.FNSendCustomerEmail();
                        }
                        driver.StringForPrinting = "===================================";
                        driver.Summ1 = driver.Summ2 = driver.Summ3 = driver.Summ9 = 0; //без сумм, оставшихся от чека коррекции
                        // Summ1 and Summ2 accumulate across all payments, which is why they are
                        // zeroed first.
                        foreach (ShtrihPayment Payment in Payments)
                        {
                            driver.Summ1 += Convert.ToDecimal(Payment.Summ1);
                            driver.Summ2 += Convert.ToDecimal(Payment.Summ2);
                            
                        }
                        if (driver.FNCloseCheckEx() != 0)
                        {
                            System.Windows.MessageBox.Show("Код ошибки: " + driver.ResultCode + " \"" + driver.ResultCodeDescription + "\"", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return false;
                        }

                        #region получение FPD и FDN
                        // Read only after FNCloseCheckEx returns 0, so these describe the receipt
                        // just closed.
                        NumberFD = driver.DocumentNumber;
                        FPD = driver.FiscalSignAsString;
                        #endregion
                        return true;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Сумма оплаты картой не должна превышать общую сумму чека!\nПечать чека невозможна.", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return false;
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Чек оплачен не полностью!\nПечать чека невозможна.", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return false;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Превышено допустимое число позиций в чеке", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }
        }

        //Отправка корекции
        public override bool PrintCheckCorrection(CorrectionItem CorrectionItem)
        {


            GetTaxeCorrection(CorrectionItem);
            driver.CorrectionType = CorrectionItem.CorrectionType;
            // For any other CheckType, CalculationSign keeps whatever value the previous command
            // left in it.
            if (CorrectionItem.CheckType == "Коррекция прихода")
                driver.CalculationSign = 1;
            else if (CorrectionItem.CheckType == "Коррекция расхода")
                driver.CalculationSign = 3;
            // Summ1 always carries the full sum. Summ2 or Summ3 repeats it according to PayType,
            // where 0 selects Summ2 and anything else selects Summ3.
            driver.Summ1 = CorrectionItem.Sum;
            driver.Summ2 = driver.Summ3 = driver.Summ9 = 0; //без сумм, оставшихся от прошлого чека
            if (CorrectionItem.PayType == 0)
                driver.Summ2 = CorrectionItem.Sum;
            else
                driver.Summ3 = CorrectionItem.Sum;
            if(CorrectionItem.TaxNumber == "vat0")
            {
                driver.Summ9 = CorrectionItem.Sum; //сумма расчёта по ставке НДС 0%
            }
            return driver.FNBuildCorrectionReceipt2() == 0;
        }

        void RegisterItem(string CheckType)
        {
            // Any other CheckType string registers nothing for the item, although its fields were
            // already set.
            if (CheckType == "Приход")
                driver.Sale();
            else if (CheckType == "Возврат прихода")
                driver.ReturnSale();
            else if (CheckType == "Расход")
                driver.Buy();
            else if (CheckType == "Возврат расхода")
                driver.ReturnBuy();
        }

        void GetTaxes(ObservableCollection<driverKKM.Item> Items)
        {
            List<string> Taxes = new List<string>();
            driver.TableNumber = 6;
            driver.FieldNumber = 2;
            // Reads rows 1 to 6, so list index i-1 holds row i.
            for (int i = 1; i < 7; ++i)
            {
                driver.RowNumber = i;
                driver.ReadTable();
                Taxes.Add(driver.ValueOfFieldString);
            }
            foreach (Item item in Items)
            {
                // The mapping overwrites TaxNumber in the caller's items. A second call on the
                // same items matches no case and leaves the numbers as they are.
                switch (item.TaxNumber)
                {
                    case "vat0":
                        // IndexOf + 1 turns the list position back into the row number. If "НДС
                        // 10%" is the third name read (index 2), the code becomes "3". A name not
                        // found gives IndexOf -1, so the code becomes "0".
                        item.TaxNumber = (Taxes.IndexOf("НДС 0%") + 1).ToString();
                        break;
                    case "vat10":
                        item.TaxNumber = (Taxes.IndexOf("НДС 10%") + 1).ToString();
                        break; 
                    case "vat18":
                        item.TaxNumber = (Taxes.IndexOf("НДС 18%") + 1).ToString();
                        break;
                    case "none":
                        item.TaxNumber = (Taxes.IndexOf("БЕЗ НДС") + 1).ToString();
                        break;
                    case "vat110":
                        item.TaxNumber = (Taxes.IndexOf("НДС 10/110") + 1).ToString();
                        break;
                    case "vat118":
                        item.TaxNumber = (Taxes.IndexOf("НДС 18/118") + 1).ToString();
                        break;
                }
            }
        }

        void GetTaxeCorrection(CorrectionItem CorrectionItem)
        {
            List<string> Taxes = new List<string>();
            driver.TableNumber = 6;
            driver.FieldNumber = 2;
            for (int i = 1; i < 7; ++i)
            {
                driver.RowNumber = i;
                driver.ReadTable();
                Taxes.Add(driver.ValueOfFieldString);
            }
        }
       

        //Печать текущего состояния расчетов
        public override void PrintReportOnCurrentStateOfSettlement()
        {
            driver.FNBuildCalculationStateReport();
        }
    }
}
