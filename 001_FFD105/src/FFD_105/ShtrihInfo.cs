/*
 * Defines the Shtrih-side status, exchange and payment types that the FFD_105 contract uses in its
 * DeviceInfo, OFD and PrintCheck overloads.
 */
using System;
namespace driverKKM.FFD_105
{
    public struct ShtrihInfo
    {
        public string ResultDescription;
        public DateTime Date;
        public string SerialNumber;
        public int Session;
        public bool SessionOpened;
        public int CheckNumber;
    }

    public struct ShtrihOFDInfo
    {
        public int CountNotSendedDocument;
        public DateTime DateFirstNotSendedDocument;
        public int OFDDocNumber;
        public int ExchangeState;
    }

    /// <summary>
    /// Carries two payment amounts, Summ1 and Summ2, in place of AtolPayment's type-and-amount
    /// pair.
    /// </summary>
    public class ShtrihPayment
    {
        public double Summ1;
        public double Summ2;
    }

   
}
