/*
 * Sets out the data types and the abstract base class that make up the device-driver contract in
 * the FFD_105 namespace. Items, payments and correction data go into the print methods, and device
 * state comes back through ref structs that the methods fill in. Driver_105 gives every contract
 * member a virtual default that does nothing, so a subclass overrides only what its device
 * supports. Atol-shaped and Shtrih-shaped overloads sit side by side, so one subclass normally
 * overrides just the overloads for its own device.
 */
using System;
using System.Collections.ObjectModel;

namespace driverKKM.FFD_105
{
    /// <summary>
    /// Is filled through DeviceInfo(ref AtolInfo). The root-namespace AtolInfo has the same fields
    /// but is a different type.
    /// </summary>
    public struct AtolInfo
    {
        public string ResultDescription;
        public int Hour;
        public int Minute;
        public int Second;
        public int Day;
        public int Month;
        public int Year;
        public string SerialNumber;
        public bool SessionOpened;
        public int Session;
        public int CheckNumber;
    }

    /// <summary>
    /// Is filled through OFD(ref AtolOFDInfo). Each prefix group pairs an integer error code with a
    /// text description.
    /// </summary>
    public struct AtolOFDInfo
    {
        public int OFD_NET_LastError;
        public int OFD_NET_DocNumber;
        public string OFD_NET_ErrorDescription;
        public int OFDLastError; 
        public int OFDDocNumber;
        public string OFDErrorDescription;
        public int OFD_FN_LastError;
        public int OFD_FN_DocNumber;
        public string OFD_FN_ErrorDescription;
        public int CountNotSendedDocument ;
        public DateTime DateFirstNotSendedDocument;
    }

    /// <summary>
    /// Describes one check line. Price and Quantity are double, and the tax is given as a string
    /// number, not as a numeric code.
    /// </summary>
    public class Item
    {
        public string Name { get; set; }
        public double Price { get; set; }
        public double Quantity { get; set; }
        public string TaxNumber { get; set; }
    }

   

    /// <summary>
    /// Sum is decimal, unlike the double amounts on Item and the payment classes.
    /// </summary>
    public class CorrectionItem
    {
        public int DocNumber { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string CheckType { get; set; }
        public int CorrectionType { get; set; }
        public decimal Sum { get; set; }
        public int PayType { get; set; }
        public string TaxNumber { get; set; }
    }

    /// <summary>
    /// Is one payment entry for the Atol-shaped PrintCheck and PrintElectronCheck. TypeClose
    /// selects the payment kind and Summ is its amount.
    /// </summary>
    public class AtolPayment
    {
        public int TypeClose;
        public double Summ;
    }

    /// <summary>
    /// Implements IDriver_105 with defaults only: bool members return false, numbers return 0,
    /// strings return "", and void members do nothing. Callers therefore cannot tell a default
    /// false from a real device failure.
    /// </summary>
    public abstract class Driver_105: IDriver_105
    {
        /// <summary>
        /// Returns the tuple (0, "") until a subclass reports a real result code and message.
        /// </summary>
        public virtual (int, string) GetResult()
        {
            int resultCode = 0;
            string msg = "";
            return (resultCode, msg);
        }
        public virtual void Tune()
        {

        }

        /// <summary>
        /// Returns false by default, so an unoverridden driver always reports that enabling failed.
        /// </summary>
        public virtual bool DeviceEnable()
        {
            return false;
        }

        public virtual void DeviceDisable()
        {

        }

        public virtual bool DeviceState()
        {
            return false;
        }

        /// <summary>
        /// Leaves Info untouched. Because it is a ref parameter, the caller must assign the struct
        /// (for example with default) before the call.
        /// </summary>
        public virtual bool DeviceInfo(ref AtolInfo Info)
        {
            return false;
        }
        /// <summary>
        /// The Shtrih overload also takes a password. Overload choice is made only from the struct
        /// type passed.
        /// </summary>
        public virtual bool DeviceInfo(ref ShtrihInfo Info, string Password)
        {
            return false;
        }
        public virtual void CashInOutCome(string Type, double Summ)
        {


        }
        /// <summary>
        /// Returns 0 by default, which looks the same as an empty cash drawer.
        /// </summary>
        public virtual double GetKKMMoney()
        {
            return 0;
        }

        public virtual void SetPassword(string Password)
        {


        }

        public virtual bool PrintCheckCorrection(CorrectionItem CorrectionItem)
        {
            return false;
        }

        /// <summary>
        /// The two PrintCheck overloads differ only in the payment collection's element type.
        /// Passing a bare null for Payments is ambiguous and will not compile without a cast.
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
        {

        }

        public virtual void PrintReportOnCurrentStateOfSettlement()
        {

        }

        public virtual void PrintCheckCopy()
        {


        }

        public virtual void CutCheck()
        {


        }

        public virtual void OpenDrawer()
        {


        }
        public virtual void AnnulateCheck()
        {

        }

        public virtual bool GetSessionStatus()
        {
            return false;
        }

        public virtual void OpenSession()
        {


        }

        public virtual void SessionInfo()
        {


        }
        public virtual void CloseSession()
        {


        }

        public virtual void Log(int DetaileLevel)
        {


        }
        /// <summary>
        /// Leaves OFDInfo as the caller passed it. The Shtrih overload below behaves the same way.
        /// </summary>
        public virtual void OFD(ref AtolOFDInfo OFDInfo)
        {

        }
        public virtual void OFD(ref ShtrihOFDInfo OFDInfo)
        {

        }

        public virtual void RewritePaymentTable()
        {

        }



        public virtual void Error()
        {


        }

        public virtual void CriticalError()
        {


        }

        /// <summary>
        /// The defaults "" for the FN number, 0 for the FD number and "" for the FPD mean no value
        /// was read.
        /// </summary>
        public virtual String GetNumberFN()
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
}
