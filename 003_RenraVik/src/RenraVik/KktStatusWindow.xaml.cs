/*
 * Shows the cash register's state once, while the window is built. The Vendor setting picks the
 * Atol or Shtrih wrapper, whose driver fills a device info struct and the shared OFDInfo, and
 * ShowInfo copies both into the text fields. A driver exception goes to a message box and leaves
 * the fields unset, and a vendor other than the two names shows nothing.
 */
using System;
using System.Windows;
using driverKKM;
using static RenraVik.MainWindow;

namespace RenraVik
{
    /// <summary>
    /// Логика взаимодействия для KktStatusWindow.xaml
    /// </summary>
    public partial class KktStatusWindow : Window
    {
        public KktStatusWindow()
        {
            InitializeComponent();
            string Vendor = Properties.Settings.Default.Vendor;
            try
            {
                if (Vendor == "atol")
                {
                    KKMAtol myKKM = KKMAtol.getInstance();
                    AtolInfo Info = new AtolInfo();
                    // Both calls must finish before ShowInfo, which reads Info and the OFDInfo
                    // they fill; OFDInfo is passed by ref to the singleton's own field, so the
                    // result stays there for later callers.
                    myKKM.driver.DeviceInfo(ref Info);
                    myKKM.driver.OFD(ref myKKM.OFDInfo);
                    // The Atol date comes in separate parts, with day, month and time padded to
                    // two digits, so day 5 and month 3 give "05.03." followed by the year as it
                    // is.
                    ShowInfo(Info.ResultDescription, Info.SerialNumber,
                        string.Format("{0:00}.{1:00}.{2} {3:00}:{4:00}:{5:00}", Info.Day, Info.Month, Info.Year, Info.Hour, Info.Minute, Info.Second),
                        Info.Session, Info.SessionOpened, Info.CheckNumber,
                        myKKM.OFDInfo.CountNotSendedDocument, myKKM.OFDInfo.DateFirstNotSendedDocument);
                    OFDErrors.Text =
                        "Сеть: " + myKKM.OFDInfo.OFD_NET_LastError + " " + myKKM.OFDInfo.OFD_NET_ErrorDescription + "\n" +
                        "ОФД: " + myKKM.OFDInfo.OFDLastError + " " + myKKM.OFDInfo.OFDErrorDescription + "\n" +
                        "ФН: " + myKKM.OFDInfo.OFD_FN_LastError + " " + myKKM.OFDInfo.OFD_FN_ErrorDescription;
                }
                else if (Vendor == "shtrih")
                {
                    KKMShtrih myKKM = KKMShtrih.getInstance();
                    ShtrihInfo Info = new ShtrihInfo();
                    // The Shtrih driver needs the static kktpassword from MainWindow, reached
                    // through the using static directive.
                    myKKM.driver.DeviceInfo(ref Info, kktpassword);
                    myKKM.driver.OFD(ref myKKM.OFDInfo);
                    ShowInfo(Info.ResultDescription, Info.SerialNumber, Info.Date.ToString("dd.MM.yyyy HH:mm:ss"),
                        Info.Session, Info.SessionOpened, Info.CheckNumber,
                        myKKM.OFDInfo.CountNotSendedDocument, myKKM.OFDInfo.DateFirstNotSendedDocument);
                    OFDErrors.Text = "Статус обмена: " + myKKM.OFDInfo.ExchangeState;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
            }
        }

        private void ShowInfo(string Description, string Serial, string KktDate, int SessionNumber, bool SessionOpened, int Check, int CountNotSended, DateTime DateFirstNotSended)
        {
            ResultDescription.Text = Description;
            SerialNumber.Text = Serial;
            KktDateTime.Text = KktDate;
            Session.Text = SessionNumber + (SessionOpened ? " (открыта)" : " (закрыта)");
            CheckNumber.Text = Check.ToString();
            NotSended.Text = CountNotSended.ToString();
            // The first unsent date is shown only when at least one document is unsent; with a
            // count of 0 the field shows a dash instead.
            FirstNotSended.Text = CountNotSended > 0 ? DateFirstNotSended.ToString("dd.MM.yyyy HH:mm") : "-";
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
