/*
 * Defines the common base for cash register drivers: each operation is a virtual method with an
 * empty body or a neutral result (false, 0, an empty string or a zero code). A subclass overrides
 * only what its device supports, and the rest quietly do nothing. The same file holds the plain
 * data passed into those operations: check items, correction data, and the two payment shapes used
 * by the PrintCheck overloads.
 */
using System.Collections.ObjectModel;

namespace driverKKM
{
    public abstract class Driver : IDriver
    {
        /// <summary>
        /// A code of 0 with an empty message is the default result for drivers that do not report
        /// errors.
        /// </summary>
        public virtual (int, string) GetResult()
        {
            int resultCode = 0;
            string msg = "";

            return (resultCode, msg);
        }

        public virtual void Tune()
        { }
        public virtual bool DeviceEnable()
        {
            return false;
        }
        public virtual void DeviceDisable()
        { }
        public virtual bool DeviceState()
        {
            return false;
        }
        
        public virtual bool DeviceInfo(ref AtolInfo Info)
        {
            return false ;
        }

        public virtual bool DeviceInfo(ref ShtrihInfo Info, string Password)
        {
            return false;
        }

        public virtual void CashInOutCome(string Type, double Summ)
        { }
        public virtual double GetKKMMoney()
        {
            return 0;
        }
        public virtual void SetPassword(string Password)
        { }
        public virtual bool PrintCheckCorrection(CorrectionItem CorrectionItem)
        {
            return false;
        }
        /// <summary>
        /// The two PrintCheck overloads differ only in the payment collection type, so the payments
        /// a caller builds pick which overload runs.
        /// </summary>
        public virtual bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone)
        {
            return false;
        }
        public virtual bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<ShtrihPayment> Payments, string Email, string Phone)
        {
            return false;
        }
        public virtual bool PrintElectronCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone)
        {
            return false;
        }
        public virtual void PrintCheckFromNumber(int CheckNumber)
        { }
        public virtual void PrintReportOnCurrentStateOfSettlement()
        { }
        public virtual void PrintCheckCopy()
        { }
        public virtual void CutCheck()
        { }
        public virtual void OpenDrawer()
        { }
        public virtual void AnnulateCheck()
        { }
        
        public virtual bool GetSessionStatus()
        {
            return false;
        }

        public virtual void OpenSession()
        { }
        public virtual void SessionInfo()
        { }
        public virtual void CloseSession()
        { }

        public virtual void Log(int DetaileLevel)
        { }
        public virtual void OFD(ref AtolOFDInfo  OFDInfo)
        { }
        public virtual void OFD(ref ShtrihOFDInfo OFDInfo)
        { }

        public virtual void RewritePaymentTable()
        { }
        public virtual void Error()
        { }
        public virtual void CriticalError()
        {}
        public virtual string GetNumberFN()
        {
            return "";
        }
        public virtual int GetNumberFD()
        {
            return 0;
        }
        public virtual string GetFPD()
        {
            return "";
        }
    }

    /// <summary>
    /// TaxNumber starts as a symbolic code or a number in text and is rewritten in place to a
    /// numeric string by the tax mapping before printing.
    /// </summary>
    public class Item
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public string TaxNumber { get; set; }
    }

    public class CorrectionItem
    {
        public int DocNumber { get; set; }
        public string Name { get; set; }
        public System.DateTime Date { get; set; }
        public string CheckType { get; set; }
        public int CorrectionType { get; set; }
        /// <summary>
        /// Kept as decimal and converted to double when sent to a device.
        /// </summary>
        public decimal Sum { get; set; }
        public int PayType { get; set; }
        public string TaxNumber { get; set; }
    }    

    public class AtolPayment
    {
        /// <summary>
        /// Payments with TypeClose 1 are totalled by PrintCheck and must not exceed the check sum.
        /// </summary>
        public int TypeClose;
        public double Summ;
    }
    public class ShtrihPayment
    {
        public double Summ1;
        public double Summ2;
    }
}
