/*
 * Defines root-namespace Shtrih status and exchange structs, and IDriver's DeviceInfo and OFD
 * overloads bind to them.
 */
using System;

namespace driverKKM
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
        /// <summary>
        /// Holds an integer exchange state alongside the unsent-document count and date.
        /// </summary>
        public int ExchangeState;
    }
}
