/*
 * Holds plain field-only structs in the root namespace that carry device status and
 * fiscal-data-operator exchange results. The same-named structs in the FFD_105 namespace are
 * separate types and cannot be assigned to these.
 */
using System;

namespace driverKKM
{
    /// <summary>
    /// Keeps the device clock as separate integer parts, not as a DateTime, plus serial number,
    /// session state, session number and check number.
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
    /// Has three groups of last error, document number and error description, with the prefixes
    /// OFD_NET, OFD and OFD_FN, plus the unsent-document count and the date of the first unsent
    /// document.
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
        public int CountNotSendedDocument;
        public DateTime DateFirstNotSendedDocument;
    }
}
