/*
 * Handles sign-in. Login_Click checks the e-mail and password through ApiManager, then, for the
 * vendor named in settings, queries the register and opens a shift if none is open, and finally
 * replaces this window with OperationListWindow.
 */
using System;
using System.Windows;
using RenraVik.Api;
using RenraVik.Data.Updater;
using driverKKM;

namespace RenraVik
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml (вход в систему)
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static so KktStatusWindow can pass it to the Shtrih driver; here it is set on the driver
        /// just before a session is opened.
        /// </summary>
        public static string kktpassword = "30";

        public MainWindow()
        {
            InitializeComponent();
            // сведения об обновлениях с того же сервера, что читает Updater; без сети работаем дальше
            GlobalVariables.getInstance().LoadUpdateInfo("https://cdn1.updates.example/software/changelog.xml");
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (!ApiManager.Authenticate(Email.Text, Password.Password))
            {
                MessageBox.Show("Неверный e-mail или пароль, либо нет связи с сервером", "Ошибка входа", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Returning keeps this window open, so the user can correct the input and try
                // again.
                return;
            }

            string Vendor = Properties.Settings.Default.Vendor;
            // A driver failure is only reported; the operation list still opens, so work goes on
            // without the register.
            try
            {
                Driver driver = null;
                if (Vendor == "atol")
                    driver = KKMAtol.getInstance().driver;
                else if (Vendor == "shtrih")
                    driver = KKMShtrih.getInstance().driver;
                if (driver != null)
                {
                    driver.DeviceState();
                    if (!driver.GetSessionStatus())
                    {
                        driver.SetPassword(kktpassword);
                        driver.OpenSession();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }

            OperationListWindow operationListWindow = new OperationListWindow();
            operationListWindow.Show();
            Close();
        }
    }
}
