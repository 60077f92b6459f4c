/*
 * Declares the full operation set for a cash-register driver in the FFD_105 namespace, and
 * Driver_105 implements it. Because the declaration sits in driverKKM.FFD_105, the names AtolInfo,
 * ShtrihInfo and their OFD structs resolve to that namespace's types before any root-namespace
 * types.
 */
using System;
using System.Collections.ObjectModel;

namespace driverKKM.FFD_105
{
    /// <summary>
    /// Has no access modifier, so the interface is internal. The public Driver_105 may still
    /// implement it, but code outside the assembly cannot reference it.
    /// </summary>
    interface IDriver_105
    {
        (int, string) GetResult();

        void Tune();

        String GetNumberFN();
        int GetNumberFD();
        String GetFPD();
        
        bool DeviceEnable();

        void DeviceDisable();

        bool DeviceState();

        bool DeviceInfo(ref AtolInfo Info);
        bool DeviceInfo(ref ShtrihInfo Info, string Password);

        void CashInOutCome(string Type, double Summ);

        double GetKKMMoney();

        void SetPassword(string Password);

        /// <summary>
        /// Differs from the next overload only by the payment element type, AtolPayment or
        /// ShtrihPayment.
        /// </summary>
        bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone);
        bool PrintCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<ShtrihPayment> Payments, string Email, string Phone);

        bool PrintCheckCorrection(CorrectionItem CorrectionItem);

        bool PrintElectronCheck(string CheckType, ObservableCollection<Item> Items, ObservableCollection<AtolPayment> Payments, string Email, string Phone);

        void PrintCheckFromNumber(int CheckNumber);

        void PrintCheckCopy();

        void PrintReportOnCurrentStateOfSettlement();

        void AnnulateCheck();

        void CutCheck();

        void OpenDrawer();

        bool GetSessionStatus();

        void OpenSession();

        void SessionInfo();
        void CloseSession();

        void Log(int DetaileLevel);

        void OFD(ref AtolOFDInfo OFDInfo);

        void OFD(ref ShtrihOFDInfo OFDInfo);

        void RewritePaymentTable();

        void Error();

        void CriticalError();


    }
}
