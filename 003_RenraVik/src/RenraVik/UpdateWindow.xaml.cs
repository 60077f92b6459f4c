using System;
using System.Linq;
using System.Windows;
using RenraVik.Data.Updater;

namespace RenraVik
{
    /// <summary>
    /// Логика взаимодействия для UpdateWindow.xaml: версии новее текущей и их изменения
    /// </summary>
    public partial class UpdateWindow : Window
    {
        public UpdateWindow()
        {
            InitializeComponent();
            int CurrentVersion = Convert.ToInt32(Properties.Settings.Default.version.Replace(".", ""));
            Versions.ItemsSource = GlobalVariables.getInstance().UpdateInfoCollection
                .Where(u => Convert.ToInt32(u.Version.Replace(".", "")) > CurrentVersion)
                .OrderByDescending(u => Convert.ToInt32(u.Version.Replace(".", "")))
                .ToList();
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
