/*
 * Carries out the Driver_105 operations for a cash register by passing each one to a single
 * FprnM1C.FprnM45 driver object held in a field. The driver is used as a property bag. A method
 * sets properties such as Mode, RegisterNumber, CheckType or AttrNumber, calls a command such as
 * SetMode, GetRegister, Report or OpenCheck, and then reads results back from properties, so the
 * order of assignments and calls in each method matters. Receipt printing works in stages: check
 * the totals, convert tax codes, open a check, register items, write the buyer contact, add
 * payments, then close the check. On failure it shows a message box. Status and fiscal-storage
 * queries read registers and copy the values into the caller's info structures.
 */
using FprnM1C;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace driverKKM.FFD_105
{
    public class ATOL_105 : Driver_105
    {
        /// <summary>
        /// The one driver instance shared by every method. Values set by one method, such as
        /// Password, Mode, CheckType or AttrValue, stay in place for later calls unless they are
        /// set again.
        /// </summary>
        FprnM1C.FprnM45 driver = new FprnM1C.FprnM45();
        /// <summary>
        /// Returns the code and description left by whichever driver command ran last, so it has to
        /// be called straight after the operation whose outcome is wanted.
        /// </summary>
        public override (int, String) GetResult()
        {
            int ResultCode = driver.ResultCode;
            string ResultCodeDescription = driver.ResultDescription;
            return (ResultCode, ResultCodeDescription);
        }

        /// <summary>
        /// The password set here applies to later commands until PrintCheck or PrintElectronCheck
        /// replaces it with "30".
        /// </summary>
        public override void SetPassword(string Password)
        {
            driver.Password = Password;
        }


        public override void Tune()
        {
            driver.ShowProperties();
        }

        /// <summary>
        /// Enables the device and writes CashierName as attribute 1021 only when enabling leaves
        /// ResultCode at 0. The return value reflects only the enabling step, not whether
        /// WriteAttribute succeeded.
        /// </summary>
        public bool DeviceEnable(string CashierName)
        {
            driver.DeviceEnabled = true;
            if (driver.ResultCode == 0)
            {

                driver.AttrNumber = 1021;
                driver.AttrValue = CashierName;
                driver.WriteAttribute();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when setting DeviceEnabled leaves ResultCode at 0.
        /// </summary>
        public override bool DeviceEnable()
        {

            driver.DeviceEnabled = true;
            if (driver.ResultCode == 0)
            {
                return true;
            }
            return false;
        }

        public override void DeviceDisable()
        {
            driver.DeviceEnabled = false;
        }

        public override bool DeviceState()
        {
            
            // Forces a fresh connection attempt: it shortens the enable timeout to 1, disables the
            // device, then enables it again. If the device still reports disabled, it makes one
            // more enable attempt and returns that result. The timeout stays at 1 afterwards.
            driver.DeviceEnableTimeout = 1;
            driver.DeviceEnabled = false;
            driver.DeviceEnabled = true;
            if (!driver.DeviceEnabled)
            {
                driver.DeviceEnabled = true;
                return driver.DeviceEnabled;
            }
            else return driver.DeviceEnabled;
        }


        /// <summary>
        /// Calls GetStatus and always copies ResultDescription. The clock, serial number, session
        /// and check number are copied only when ResultCode is 0. Otherwise Info keeps its earlier
        /// values and the method returns false.
        /// </summary>
        public override bool DeviceInfo(ref AtolInfo Info)
        {
            driver.GetStatus();
            int resultCode = driver.ResultCode;
            Info.ResultDescription = driver.ResultDescription;
            if (resultCode == 0)
            {

                Info.Hour = driver.Hour;
                Info.Minute = driver.Minute;
                Info.Second = driver.Second;
                Info.Day = driver.Day;
                Info.Month = driver.Month;
                Info.Year = driver.Year;
                Info.SerialNumber = driver.SerialNumber;
                Info.Session = driver.Session;
                Info.SessionOpened = driver.SessionOpened;
                Info.CheckNumber = driver.CheckNumber;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The Shtrih overload returns false and leaves Info untouched.
        /// </summary>
        public override bool DeviceInfo(ref ShtrihInfo Info, string Password)
        {
            return false;
        }

        /// <summary>
        /// Type picks the operation by exact text: "Внесение" runs CashIncome and "Выплата" runs
        /// CashOutcome, each after switching to mode 1 and setting Summ. Any other text does
        /// nothing.
        /// </summary>
        public override void CashInOutCome(string Type, double Summ)
        {
            if (Type == "Внесение")
            {
                driver.Mode = 1;
                driver.SetMode();
                driver.Summ = Summ;
                driver.CashIncome();
            }
            else if (Type == "Выплата")
            {
                driver.Mode = 1;
                driver.SetMode();
                driver.Summ = Summ;
                driver.CashOutcome();
            }
        }

        /// <summary>
        /// Selecting register 10 before GetRegister makes the driver fill Summ, which is returned.
        /// </summary>
        public override double GetKKMMoney()
        {
            driver.RegisterNumber = 10;
            driver.GetRegister();
            return driver.Summ;
        }

        /// <summary>
        /// Mode 6 and report type 25 are set, EKLZKPKNumber is loaded with CheckNumber, and then
        /// Report runs for that number.
        /// </summary>
        public override void PrintCheckFromNumber(int CheckNumber)
        {
            driver.Mode = 6;
            driver.SetMode();
            driver.ReportType = 25;
            driver.EKLZKPKNumber = CheckNumber;
            driver.Report();
        }

        public override void PrintCheckCopy()
        {
            driver.PrintLastCheckCopy();

        }

        public override void CutCheck()
        {
            driver.PartialCut();
        }

        public override void OpenDrawer()
        {
            driver.OpenDrawer();
        }

        /// <summary>
        /// PrintCheck calls this first, so any check left open is cancelled before a new one
        /// starts.
        /// </summary>
        public override void AnnulateCheck()
        {
            driver.CancelCheck();
        }

        public override bool GetSessionStatus()
        {
            // GetStatus runs first so that SessionOpened reflects a fresh status reading rather
            // than an earlier one.
            driver.GetStatus();
            return driver.SessionOpened;
        }

        public override void OpenSession()
        {
            // Mode 1 has to be set through SetMode before OpenSession is called.
            driver.Mode = 1;
            driver.SetMode();
            driver.OpenSession();
        }

        public override void SessionInfo()
        {
            // Runs report type 2 after switching to mode 2.
            driver.Mode = 2;
            driver.SetMode();
            driver.ReportType = 2;
            driver.Report();
        }

        public override void CloseSession()
        {
            // Closes the session by running report type 1 in mode 3. Mode and report type must
            // both be set before Report.
            driver.Mode = 3;
            driver.SetMode();
            driver.ReportType = 1;
            driver.Report();

        }

        public override void Log(int DetaileLevel)
        {
            // The level is passed straight to WriteLogFile.
            driver.WriteLogFile = DetaileLevel;
        }

        /// <summary>
        /// The Shtrih overload is empty and leaves OFDInfo unchanged.
        /// </summary>
        public override void OFD(ref ShtrihOFDInfo OFDInfo)
        {
        }
        //Информация об ОФД
        public override void OFD(ref AtolOFDInfo OFDInfo)
        {
            // Nothing is read unless DeviceState succeeds, so OFDInfo keeps its earlier values
            // when the device cannot be enabled.
            if (DeviceState())
            {
                // Register 43 is read three times. Before each read, OFDLastError is set to 1, 2
                // or 3 to choose which record fills OFDLastError, DocNumber and
                // ECRErrorDescription. Each group is copied only when GetRegister returns 0.
                driver.RegisterNumber = 43;
                driver.OFDLastError = 1;
                if (driver.GetRegister() == 0)
                {
                    OFDInfo.OFD_NET_LastError = driver.OFDLastError;
                    OFDInfo.OFD_NET_DocNumber = driver.DocNumber;
                    OFDInfo.OFD_NET_ErrorDescription = driver.ECRErrorDescription;

                }
                driver.RegisterNumber = 43;
                driver.OFDLastError = 2;
                if (driver.GetRegister() == 0)
                {
                    OFDInfo.OFDLastError = driver.OFDLastError;
                    OFDInfo.OFDDocNumber = driver.DocNumber;
                    OFDInfo.OFDErrorDescription = driver.ECRErrorDescription;

                }
                driver.RegisterNumber = 43;
                driver.OFDLastError = 3;
                if (driver.GetRegister() == 0)
                {
                    OFDInfo.OFD_FN_LastError = driver.OFDLastError;
                    OFDInfo.OFD_FN_DocNumber = driver.DocNumber;
                    OFDInfo.OFD_FN_ErrorDescription = driver.ECRErrorDescription;

                }
                // Register 44 fills Count. If the read fails, CountNotSendedDocument keeps its
                // previous value, and that value still decides whether register 45 is read.
                driver.RegisterNumber = 44;
                if (driver.GetRegister() == 0)
                    OFDInfo.CountNotSendedDocument = driver.Count;
                if (OFDInfo.CountNotSendedDocument > 0)
                {
                    // Register 45 fills the date and time parts of the first unsent document.
                    driver.RegisterNumber = 45;
                    if (driver.GetRegister() == 0)
                    {
                        // Builds the date as offsets from the first of January 1900: years, then
                        // months minus one, then days minus one, then hours and minutes. For
                        // example, Month 3, Day 5, Hour 14 and Minute 30 move two months to March,
                        // four days to the fifth, then to 14:30. Months are added while the day is
                        // still 1, so AddMonths never clips a day to a shorter month, and seconds
                        // stay zero.
                        OFDInfo.DateFirstNotSendedDocument = DateTime.Parse("01.01.1900");
                        OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddYears(driver.Year - 1900);
                        OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddMonths(driver.Month - 1);
                        OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddDays(driver.Day - 1);
                        OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddHours(driver.Hour);
                        OFDInfo.DateFirstNotSendedDocument = OFDInfo.DateFirstNotSendedDocument.AddMinutes(driver.Minute);
                    }
                }
            }
        }

        public override string GetNumberFN()
        {
            // ValuePurpose chooses which fiscal-storage parameter ReadFNParam reads, and the text
            // comes back in InboundStream.
            driver.ValuePurpose = 0;
            driver.ReadFNParam();
            return driver.InboundStream;
        }

        public override int GetNumberFD()
        {
            // GetNumberFD and GetFPD both read register 51: this one returns DocNumber and GetFPD
            // returns FiscalSign.
            driver.RegisterNumber = 51;
            driver.GetRegister();
            return driver.DocNumber;
        }

        public override string GetFPD()
        {
            driver.RegisterNumber = 51;
            driver.GetRegister();
            return driver.FiscalSign;
        }

        public override void RewritePaymentTable()
        {
        }

        //Ошибка драйвера
        public override void Error()
        {
            // Adds nothing to the base behaviour.
            base.Error();
        }
        //Критическая ошибка драйвера
        public override void CriticalError()
        {
            // Adds nothing to the base behaviour.
            base.CriticalError();
        }

        public override bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone)
        {
            // Tax codes are converted and any open check is cancelled before validation, so both
            // happen even when the receipt is later rejected.
            GetTaxes(Items);
            AnnulateCheck();
            // Each double is cast to decimal before summing, so totals such as Price 33.33 times
            // Quantity 3 come out at exactly 99.99 for the comparisons below.
            decimal TotalSumm = 0;
            decimal TotalPayment = 0;
            decimal TotalCard = 0;
            foreach (Item item in Items)
                TotalSumm += (decimal)item.Price * (decimal)item.Quantity;
            foreach (AtolPayment item in Payments)
                TotalPayment += (decimal)item.Summ;
            // Payments with TypeClose 1 are counted as card. All payments, card included, count
            // toward TotalPayment.
            foreach (AtolPayment item in Payments.Where(s => s.TypeClose == 1))
                TotalCard += (decimal)item.Summ;
            // Checks run in this order: at most 100 items, payments at least the item total, card
            // part no more than the item total. For example, items worth 100 paid with cash 60 and
            // card 50 pass (110 ≥ 100, 50 ≤ 100), while card 120 fails the card rule. Each failure
            // shows a message box and returns false.
            if (Items.Count <= 100)
            {
                if (TotalPayment >= TotalSumm)
                {
                    if (TotalCard <= TotalSumm)
                    {
                        // The password is fixed here and stays set for later calls, replacing any
                        // value given to SetPassword. SetMode must return 0 before the document
                        // starts.
                        driver.Password = "30";
                        driver.Mode = 1;                   

                        if (driver.SetMode() != 0)
                        {
                            System.Windows.MessageBox.Show("Код ошибки: " + driver.ResultCode + " \"" + driver.ResultDescription + "\"", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return false;
                        }

                        // A new document is started before the check type and mode are set and
                        // OpenCheck runs.
                        driver.NewDocument();

                        // Maps the receipt type text to driver check types 1, 2, 4 or 5. Any other
                        // text leaves CheckType as it was after the previous call.
                        switch (CheckType)
                        {
                            case "Приход":
                                driver.CheckType = 1;
                                break;
                            case "Возврат прихода":
                                driver.CheckType = 2;
                                break;
                            case "Расход":
                                driver.CheckType = 4;
                                break;
                            case "Возврат расхода":
                                driver.CheckType = 5;
                                break;
                        }
                        // Uses CheckMode 1 here, while PrintElectronCheck uses 0.
                        driver.CheckMode = 1;
                        driver.OpenCheck();
                        // Each item is registered with department 0 and the tax number produced by
                        // GetTaxes. A TaxNumber that is not numeric makes Convert.ToInt32 throw.
                        foreach (Item item in Items)
                        {
                            driver.Name = item.Name;
                            driver.Price = item.Price;
                            driver.Quantity = item.Quantity;
                            driver.Department = 0;
                            driver.TaxTypeNumber = Convert.ToInt32(item.TaxNumber);
                            driver.Registration();
                        }
                        // Email takes precedence: Phone goes into the same attribute 1008 only
                        // when Email is empty. With both empty, no attribute is written. Here the
                        // attribute is written after the items and before the payments.
                        if (Email != "")
                        {
                            driver.AttrNumber = 1008;
                            driver.AttrValue = Email;
                            driver.WriteAttribute();
                        }
                        else if (Phone != "")
                        {
                            driver.AttrNumber = 1008;
                            driver.AttrValue = Phone;
                            driver.WriteAttribute();
                        }
                        // Each payment is sent with its own TypeClose and Summ, and the return
                        // value of CloseCheck then decides success.
                        foreach (AtolPayment Payment in Payments)
                        {
                            driver.TypeClose = Payment.TypeClose;
                            driver.Summ = Payment.Summ;
                            driver.Payment();
                        }
                        if (driver.CloseCheck() != 0)
                        {
                            System.Windows.MessageBox.Show("Код ошибки: " + driver.ResultCode + " \"" + driver.ResultDescription + "\"", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return false;
                        }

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

        public override bool PrintElectronCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone)
        {
            // Uses the same validation and flow as PrintCheck with three differences: no
            // AnnulateCheck call first, CheckMode 0, and the contact attribute written before
            // OpenCheck rather than after the items.
            GetTaxes(Items);
            decimal TotalSumm = 0;
            decimal TotalPayment = 0;
            decimal TotalCard = 0;
            foreach (Item item in Items)
                TotalSumm += (decimal)item.Price * (decimal)item.Quantity;
            foreach (AtolPayment item in Payments)
                TotalPayment += (decimal)item.Summ;
            foreach (AtolPayment item in Payments.Where(s => s.TypeClose == 1))
                TotalCard += (decimal)item.Summ;
            if (Items.Count <= 100)
            {
                if (TotalPayment >= TotalSumm)
                {
                    if (TotalCard <= TotalSumm)
                    {
                    driver.Password = "30";
                    driver.Mode = 1;                   
                        if (driver.SetMode() != 0)
                        {
                            System.Windows.MessageBox.Show("Код ошибки: " + driver.ResultCode + " \"" + driver.ResultDescription + "\"", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return false;
                        }

                        driver.NewDocument();

                        switch (CheckType)
                        {
                            case "Приход":
                                driver.CheckType = 1;
                                break;
                            case "Возврат прихода":
                                driver.CheckType = 2;
                                break;
                            case "Расход":
                                driver.CheckType = 4;
                                break;
                            case "Возврат расхода":
                                driver.CheckType = 5;
                                break;
                        }
                        // CheckMode is set before OpenCheck so the check opens in mode 0.
                        driver.CheckMode = 0;
                        // Email again takes precedence over Phone for attribute 1008, written here
                        // while the check is not yet open.
                        if (Email != "")
                        {                        
                            driver.AttrNumber = 1008;
                            driver.AttrValue = Email;
                            driver.WriteAttribute();
                        }
                        else if (Phone != "")
                        {                         
                            driver.AttrNumber = 1008;
                            driver.AttrValue = Phone;
                            driver.WriteAttribute();
                        }
                        driver.OpenCheck();
                        foreach (Item item in Items)
                        {
                            driver.Name = item.Name;
                            driver.Price = item.Price;
                            driver.Quantity = item.Quantity;
                            driver.Department = 0;
                            driver.TaxTypeNumber = Convert.ToInt32(item.TaxNumber);
                            driver.Registration();
                        }                        
                        foreach (AtolPayment Payment in Payments)
                        {
                            driver.TypeClose = Payment.TypeClose;
                            driver.Summ = Payment.Summ;
                            driver.Payment();
                        }

                        if (driver.CloseCheck() != 0)
                        {
                            System.Windows.MessageBox.Show("Код ошибки: " + driver.ResultCode + " \"" + driver.ResultDescription + "\"", "Ошибка!", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return false;
                        }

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

        /// <summary>
        /// Rewrites each item's TaxNumber in place, turning a text code into its 1-based position
        /// in a fixed list: vat0 becomes 1, vat10 2, vat18 3, none 4, vat110 5, vat118 6. Other
        /// codes pass through unchanged, so calling it again on the same items leaves their numbers
        /// as they are.
        /// </summary>
        void GetTaxes(ObservableCollection<Item> Items)
        {
            List<string> Taxes = new List<string>() { "НДС 0%",
        "НДС 10%",
        "НДС 18%",
        "без НДС",
        "НДС 10/110",
        "НДС 18/118"};
            foreach (Item item in Items)
            {
                switch (item.TaxNumber)
                {
                    case "vat0":
                        item.TaxNumber = (Taxes.IndexOf("НДС 0%") + 1).ToString();
                        break;
                    case "vat10":
                        item.TaxNumber = (Taxes.IndexOf("НДС 10%") + 1).ToString();
                        break;
                    case "vat18":
                        item.TaxNumber = (Taxes.IndexOf("НДС 18%") + 1).ToString();
                        break;
                    case "none":
                        item.TaxNumber = (Taxes.IndexOf("без НДС") + 1).ToString();
                        break;
                    case "vat110":
                        item.TaxNumber = (Taxes.IndexOf("НДС 10/110") + 1).ToString();
                        break;
                    case "vat118":
                        item.TaxNumber = (Taxes.IndexOf("НДС 18/118") + 1).ToString();
                        break;
                }
                // A TaxNumber of 0 is replaced with 6. With the fixed list, mapping never yields
                // 0, so this happens only to a code that was already zero.
                if (Convert.ToInt32(item.TaxNumber) == 0)
                    item.TaxNumber = "6";
            }
        }

        /// <summary>
        /// Unlike GetTaxes, the label list comes from the device. The method switches to mode 4 and
        /// reads captions 202 through 206, five labels, so positions run from 1 to 5. A label that
        /// is missing gives IndexOf -1, hence "0", which the final check turns into "6". A label
        /// found at caption 203 maps to "2". The device is left in mode 4.
        /// </summary>
        void GetTaxeCorrection(CorrectionItem CorrectionItem)
        {
            List<string> Taxes = new List<string>();
            driver.Mode = 4;
            driver.SetMode();
            for (int i = 202; i < 207; ++i)
            {
                driver.CaptionPurpose = i;
                driver.GetCaption();
                Taxes.Add(driver.Caption);
            }
            switch (CorrectionItem.TaxNumber)
            {
                case "vat0":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("НДС 0%") + 1).ToString();
                    break;
                case "vat10":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("НДС 10%") + 1).ToString();
                    break;
                case "vat18":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("НДС 18%") + 1).ToString();
                    break;
                case "none":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("без НДС") + 1).ToString();
                    break;
                case "vat110":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("НДС 10/110") + 1).ToString();
                    break;
                case "vat118":
                    CorrectionItem.TaxNumber = (Taxes.IndexOf("НДС 18/118") + 1).ToString();
                    break;
                    
            }
            if (Convert.ToInt32(CorrectionItem.TaxNumber) == 0)
                CorrectionItem.TaxNumber = "6";
        }

        public override bool PrintCheckCorrection(CorrectionItem CorrectionItem)
        {


            // The tax lookup runs first because it switches the device to mode 4. Only after it
            // returns is mode 1 set for the correction check.
            GetTaxeCorrection(CorrectionItem);
            driver.Mode = 1;
            driver.SetMode();
            driver.NewDocument();
            // Only these two exact texts set CheckType 7 or 9. Any other text keeps the previous
            // CheckType.
            if (CorrectionItem.CheckType == "Коррекция прихода")
                driver.CheckType = 7;
            else if (CorrectionItem.CheckType == "Коррекция расхода")
                driver.CheckType = 9;
            driver.CheckMode = 1;
            driver.OpenCheck();
            // Attribute 1173 gets "0" or "1" from CorrectionType. Any other value leaves AttrValue
            // as it was last set.
            driver.AttrNumber = 1173;
            switch (CorrectionItem.CorrectionType)
            {
                case 0:
                    driver.AttrValue = "0";
                    break;
                case 1:
                    driver.AttrValue = "1";
                    break;
            }
            driver.WriteAttribute();
            // The correction is registered as a single line with quantity 1, price equal to Sum
            // and department 0.
            driver.Name = CorrectionItem.Name;
            driver.Price = Convert.ToDouble(CorrectionItem.Sum);
            driver.Quantity = 1;
            driver.Department = 0;
            driver.TaxTypeNumber = Convert.ToInt32(CorrectionItem.TaxNumber);
            driver.Registration();
            // PayType 0 maps to TypeClose 0 and any other value to 1. Summ is set to the full Sum,
            // and the method returns true only when CloseCheck returns 0.
            if (CorrectionItem.PayType == 0)
                driver.TypeClose = 0;
            else driver.TypeClose = 1;
            driver.Summ = Convert.ToDouble(CorrectionItem.Sum);
            return driver.CloseCheck() == 0;
        }

        public override void PrintReportOnCurrentStateOfSettlement()
        {
            // Runs report type 42 after switching to mode 2.
            driver.Mode = 2;
            driver.SetMode();
            driver.ReportType = 42;
            driver.Report();
        }
    }
}
